/*
 * Registers the diagnostics tool as a plug-in that is created when the application starts.
 * Activation stores the concrete application and a static instance. UI creation then docks a split
 * view in the left toolbox panel, with the diagnostics tree on top and a read-only text box below.
 * Other code reaches that text box through Instance, WriteLine and ClearDiagnosticOutput, so
 * output works only after OnCreateUI has built it and until deactivation clears Instance.
 */
namespace Autodesk.Catalyst.Tools.Diagnostics.PlugIn
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using Components.Controls.Objects;
    using Components.Display;
    using Components.Framework.Objects;
    using Components.Interfaces.Framework;
    using Components.Interfaces.Types;
    using Tools.Diagnostics.UI;

    /// <summary>
    /// Manages the integration into Inventor.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        #region Private Members

        private Components.Framework.Objects.Application mApplication = null;
        private TextBox _textOutput = null;
        /// <summary>
        /// Set on activation and reset to null on deactivation; callers of Instance must handle
        /// null outside that window.
        /// </summary>
        private static PlugIn _kInstance = null;

        #endregion

        #region IPlugIn Members

        string IPlugIn.UniqueIdentifier
        {
            get { return Globals.UniqueIdentifier; }
        }

        PlugInFlags IPlugIn.Flags
        {
            get { return PlugInFlags.CreateWhenApplicationStarts; }
        }

        /// <summary>
        /// Completes all integration necessary for this plug-in for a given runtime environment.
        /// </summary>
        /// <param name="application"></param>
        void IPlugIn.OnActivate(IApplication application)
        {
            _kInstance = this;
            // The cast requires the concrete framework Application; any other IApplication throws
            // InvalidCastException here.
            this.mApplication = (Components.Framework.Objects.Application)application;
        }

        void IPlugIn.OnDeactivate()
        {
            _kInstance = null;
        }

        void IPlugIn.OnCreateCommands()
        {
            //no commands to create.
        }

        void IPlugIn.OnDestroyCommands()
        {
            //no commands to destroy.
        }

        void IPlugIn.OnCreateUI()
        {
            // Without a left toolbox panel, nothing is built and the output box stays null.
            var leftPanel = this.mApplication.ControlManager.ToolboxPanels.GetLeftToolboxPanel();
            if (leftPanel != null)
            {
                var splittContainer = new SplitContainer();
                var panel = new UI.Diagnostics(this.mApplication);
                panel.Dock = DockStyle.Fill;
                splittContainer.Orientation = Orientation.Horizontal;
                splittContainer.Dock = DockStyle.Fill;
                splittContainer.Panel1.Controls.Add(panel);
                // The top half keeps at least 200 pixels for the tree, while the output half may
                // collapse to nothing.
                splittContainer.Panel1MinSize = 200;
                _textOutput = new TextBox();
                _textOutput.Dock = DockStyle.Fill;
                _textOutput.ReadOnly = true;
                _textOutput.Multiline = true;
                _textOutput.WordWrap = false;
                _textOutput.Font = new Font("Consolas", 10.0f);
                _textOutput.ScrollBars = ScrollBars.Both;
                splittContainer.Panel2.Controls.Add(_textOutput);
                splittContainer.Panel2MinSize = 0;
                splittContainer.SplitterWidth = 6;
                // The pane is added under a fixed identifier and then given its display name and
                // icon from the resources.
                var pane = leftPanel.Panes.Add(splittContainer, "Catalyst-ToolboxPane-Diagnostics", 65536);
                pane.DisplayName = Properties.Resources.ToolboxPaneName;
                pane.Icon = Properties.Resources.ToolboxPaneIcon;
                // A headless client has no control support to show the panels with.
                if (this.mApplication.MDIParent.ControlSupport != null)
                    this.mApplication.MDIParent.ControlSupport.SupportForToolboxPanels.Visible = true;
            }
        }

        void IPlugIn.OnDestroyUI()
        {
            //no UI to destroy.
        }

        /// <summary>
        /// A collection of factories that manage type-specific integration behavior.
        /// </summary>
        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            get
            {
                // A new collection holding only this tool's factory is built on every read.
                var factories = new RegisteredTypeFactories();
                factories.Add(Factory.Instance);
                return factories;
            }
        }

        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }

        IFrameworkSettings IPlugIn.Settings
        {
            // The plug-in exposes no settings; null is returned on every read.
            get { return null; }
        }

        #endregion
        #region Internal Methods

        internal static PlugIn Instance
        {
            get { return _kInstance; }
        }

        internal void ClearDiagnosticOutput()
        {
            _textOutput.Clear();
        }

        internal void WriteLine(string s)
        {
            // Focus moves to the box before appending. After each line, a zero-length selection
            // places the caret near the end of the text and scrolls it into view, so the latest
            // output stays visible.
            _textOutput.Select();
            _textOutput.AppendText(s);
            _textOutput.AppendText(Environment.NewLine);
            _textOutput.Select(_textOutput.Text.Length - 1, 0); // selects, but doesn't highlight

            _textOutput.ScrollToCaret();
        }

        #endregion
    }

}
