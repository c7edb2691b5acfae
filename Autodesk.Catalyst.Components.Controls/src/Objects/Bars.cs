/*
 * Models the status bar, the progress bar and the docked toolbox panels of the main window as
 * plain objects. StatusBar and ProgressBar keep their values in fields. On each change they look
 * up the current support through Control.ControlSupport and push the value to it when one exists.
 * StatusBar also fires an update through the StatusBarEvents it registered at construction.
 * ToolboxPanels holds ToolboxPanel objects, each owning a ToolboxPanes list that is filtered and
 * sorted on demand.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using Autodesk.Catalyst.Components.Controls.Events;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;

using WindowsControl = System.Windows.Forms.Control;

namespace Autodesk.Catalyst.Components.Controls.Objects
{
    /// <summary>
    /// The status bar of the main window; a new text fires StatusBarEvents.OnStatusBarUpdated.
    /// </summary>
    public class StatusBar
    {
        private string mText;
        private bool mVisible = true;
        private StatusBarEvents mEvents;

        /// <summary>
        /// Creates the status bar and registers its events with the running application.
        /// </summary>
        public StatusBar(string text)
        {
            mText = text;
            // With no running application, mEvents stays null: the bar still stores text and
            // updates its support, but no update event is ever fired. The initial text is only
            // stored, not sent or fired.
            IApplication application = Singletons.Application;
            if (application != null)
            {
                mEvents = new StatusBarEvents(application);
                application.EventManager.Add(mEvents);
            }
        }

        public string Text
        {
            get { return mText; }
            set
            {
                // Stores first, then pushes to the support, then fires, so a handler that reads
                // this Text already sees the new value.
                mText = value;
                ISupportForStatusBar support = Support;
                if (support != null)
                {
                    support.Text = value;
                }
                if (mEvents != null)
                {
                    mEvents.FireStatusBarUpdated(new StatusBarEventContext(value));
                }
            }
        }

        public bool Visible
        {
            get { return mVisible; }
            set
            {
                mVisible = value;
                ISupportForStatusBar support = Support;
                if (support != null)
                {
                    support.Visible = value;
                }
            }
        }

        /// <summary>
        /// Resolved anew on every access rather than cached, so values go to whatever support is
        /// current; values set while it is null live only in the fields.
        /// </summary>
        private static ISupportForStatusBar Support
        {
            get
            {
                ISupport support = Control.ControlSupport;
                return (support == null) ? null : support.SupportForStatusBar;
            }
        }
    }

    /// <summary>
    /// The progress bar of the main window: Current of Count steps.
    /// </summary>
    public class ProgressBar
    {
        private bool mVisible;
        private int mCount = 100;
        private int mCurrent;

        /// <summary>
        /// Only Text is set here; Visible, Count and Current reach the support only when their
        /// setters run.
        /// </summary>
        public ProgressBar(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Kept on this object only; it is never passed to the support.
        /// </summary>
        public string Text { get; set; }

        public bool Visible
        {
            get { return mVisible; }
            set
            {
                mVisible = value;
                if (Support != null)
                {
                    Support.Visible = value;
                }
            }
        }

        /// <summary>
        /// The number of steps; 100 unless set, so Current is then a percentage.
        /// </summary>
        public int Count
        {
            get { return mCount; }
            set
            {
                // Not checked against Current, zero or negatives; the value is stored and
                // forwarded as given. Current 50 of Count 200 is a quarter of the steps.
                mCount = value;
                if (Support != null)
                {
                    Support.Count = value;
                }
            }
        }

        public int Current
        {
            get { return mCurrent; }
            set
            {
                mCurrent = value;
                if (Support != null)
                {
                    Support.Current = value;
                }
            }
        }

        private static ISupportForProgressBar Support
        {
            get
            {
                ISupport support = Control.ControlSupport;
                return (support == null) ? null : support.SupportForProgressBar;
            }
        }
    }

    /// <summary>
    /// A window control shown as a tab of a toolbox panel.
    /// </summary>
    public class ToolboxPane
    {
        /// <summary>
        /// Order is read only by ToolboxPanes.AllowablePanes for sorting; DisplayName and Icon
        /// start null and are set after construction.
        /// </summary>
        public ToolboxPane(WindowsControl control, string identifier, uint order)
        {
            Control = control;
            Identifier = identifier;
            Order = order;
        }

        public WindowsControl Control { get; private set; }

        public string Identifier { get; private set; }

        public uint Order { get; private set; }

        public string DisplayName { get; set; }

        public Icon Icon { get; set; }
    }

    /// <summary>
    /// The panes of a toolbox panel.
    /// </summary>
    public class ToolboxPanes
    {
        private List<ToolboxPane> mPanes = new List<ToolboxPane>();

        /// <summary>
        /// Appends without looking for an existing identifier, so adding one twice keeps both
        /// panes; the returned pane is the stored one, so setting its DisplayName or Icon changes
        /// the list's entry.
        /// </summary>
        public ToolboxPane Add(WindowsControl control, string identifier, uint order)
        {
            ToolboxPane pane = new ToolboxPane(control, identifier, order);
            mPanes.Add(pane);
            return pane;
        }

        /// <summary>
        /// The panes that have a control to show, by Order.
        /// </summary>
        public List<ToolboxPane> AllowablePanes
        {
            get
            {
                // Builds a new list on each call, so changing it leaves the stored panes alone.
                // Example: panes with Order 3, 1 and 2, where the Order 2 pane has no control,
                // come back as 1 then 3. List.Sort is not stable, so equal Orders may come back in
                // either order.
                List<ToolboxPane> panes = mPanes.FindAll(pane => pane.Control != null);
                panes.Sort((a, b) => a.Order.CompareTo(b.Order));
                return panes;
            }
        }
    }

    /// <summary>
    /// A panel docked at one side of the main window, holding panes.
    /// </summary>
    public class ToolboxPanel
    {
        private ToolboxPanes mPanes = new ToolboxPanes();

        public ToolboxPanel(string identifier, ToolboxPanels.DockStyle dockStyle)
        {
            Identifier = identifier;
            DockStyle = dockStyle;
        }

        public string Identifier { get; private set; }

        public ToolboxPanels.DockStyle DockStyle { get; private set; }

        public ToolboxPanes Panes
        {
            // Returns the panel's own collection, so panes added through it belong to this panel.
            get { return mPanes; }
        }
    }

    /// <summary>
    /// The toolbox panels of the main window.
    /// </summary>
    public class ToolboxPanels : IEnumerable<ToolboxPanel>
    {
        public enum DockStyle
        {
            Left,
            Right,
            Top,
            Bottom,
        }

        private List<ToolboxPanel> mPanels = new List<ToolboxPanel>();

        public ToolboxPanels(IApplication application)
        {
            // Exactly one panel, the left one, is created, and nothing in this class adds more, so
            // GetLeftToolboxPanel always returns it.
            mPanels.Add(new ToolboxPanel("Catalyst-ToolboxPanel-Left", DockStyle.Left));
        }

        public ToolboxPanel GetLeftToolboxPanel()
        {
            return mPanels.Find(panel => panel.DockStyle == DockStyle.Left);
        }

        public IEnumerator<ToolboxPanel> GetEnumerator()
        {
            return mPanels.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
