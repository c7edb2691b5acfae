/*
 * Places the application's toolbox panels on a form. For each ToolboxPanel from the control
 * manager that has allowable panes, it builds once a docked container Panel holding a
 * Utility.Panel created by the raw toolbox panel support, and stores both under the panel
 * identifier. Setting Visible to true builds any missing panels, then shows or hides every
 * container. UpdateContents refreshes the built panels in place. The ISupportForControl members
 * answer with constant values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using StringIdentifier = System.String;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Controls.Support.Internal
{
    public class SupportForToolboxPanels
        : ISupportForToolboxPanels
        , ISupportForControl
    {
        Support mSupport;
        Application mApplication;
        /// <summary>
        /// The form that receives the docked containers.
        /// </summary>
        Form mForm;

        /// <summary>
        /// Both dictionaries are keyed by ToolboxPanel.Identifier and filled together, so an
        /// identifier present in one is present in the other. mPanelContainers holds the outer
        /// docked Panel, and mToolboxPanels holds the inner panel placed in it.
        /// </summary>
        Dictionary<StringIdentifier, Panel> mPanelContainers;
        Dictionary<StringIdentifier, UI.Controls.Utility.Panel> mToolboxPanels;

        public SupportForToolboxPanels(Support support, Application application, Form form)
        {
            mApplication = application;
            mForm = form;
            mSupport = support;

            mPanelContainers = new Dictionary<StringIdentifier, Panel>();
            mToolboxPanels = new Dictionary<StringIdentifier, UI.Controls.Utility.Panel>();
        }

        internal Support Support
        {
            get
            {
                return mSupport;
            }
        }

        /// <summary>
        /// Only adds panels: a panel already in mPanelContainers is skipped, and nothing is removed
        /// or redocked. Layout is suspended so the form lays out once after all additions.
        /// </summary>
        void UpdatePanels()
        {
            mForm.SuspendLayout();
            foreach (ToolboxPanel toolboxPanel in mApplication.ControlManager.ToolboxPanels)
            {
                var panelesToUse = toolboxPanel.Panes.AllowablePanes;

                // A panel with no allowable panes gets no container yet; a later call builds it
                // once it has panes.
                if (panelesToUse.Count < 1)
                    continue;

                Panel toolboxPanelContainer = null;

                if (!mPanelContainers.TryGetValue(toolboxPanel.Identifier, out toolboxPanelContainer))
                {
                    toolboxPanelContainer = new Panel();
                    // Left and Right containers are 200 wide, Top and Bottom are 200 high. Index 0
                    // puts the container at the front of the z-order, and WinForms docks front
                    // controls last, inside space taken by those already docked. Top uses index 1,
                    // so it sits just behind the control at the front. Any other dock style value
                    // leaves the container off the form, but it is still stored.
                    switch (toolboxPanel.DockStyle)
                    {
                        case Autodesk.Catalyst.Components.Controls.Objects.ToolboxPanels.DockStyle.Left:
                            toolboxPanelContainer.Width = 200;
                            toolboxPanelContainer.Dock = System.Windows.Forms.DockStyle.Left;
                            mForm.Controls.Add(toolboxPanelContainer);
                            mForm.Controls.SetChildIndex(toolboxPanelContainer, 0);
                            break;
                        case Autodesk.Catalyst.Components.Controls.Objects.ToolboxPanels.DockStyle.Right:
                            toolboxPanelContainer.Width = 200;
                            toolboxPanelContainer.Dock = System.Windows.Forms.DockStyle.Right;
                            mForm.Controls.Add(toolboxPanelContainer);
                            mForm.Controls.SetChildIndex(toolboxPanelContainer, 0);
                            break;
                        case Autodesk.Catalyst.Components.Controls.Objects.ToolboxPanels.DockStyle.Top:
                            toolboxPanelContainer.Height = 200;
                            toolboxPanelContainer.Dock = System.Windows.Forms.DockStyle.Top;
                            mForm.Controls.Add(toolboxPanelContainer);
                            mForm.Controls.SetChildIndex(toolboxPanelContainer, 1);
                            break;
                        case Autodesk.Catalyst.Components.Controls.Objects.ToolboxPanels.DockStyle.Bottom:
                            toolboxPanelContainer.Height = 200;
                            toolboxPanelContainer.Dock = System.Windows.Forms.DockStyle.Bottom;
                            mForm.Controls.Add(toolboxPanelContainer);
                            mForm.Controls.SetChildIndex(toolboxPanelContainer, 0);
                            break;
                    }

                    // Handlers are attached only when the panel is first built, so repeated
                    // UpdatePanels calls never attach them twice.
                    SupportForToolboxPanel rawToolboxPanelsSupport = mSupport.RawSupportForToolboxPanel;
                    UI.Controls.Utility.Panel actualPanel = rawToolboxPanelsSupport.CreateToolboxPanel(toolboxPanel);
                    actualPanel.AutoHideButtonClick +=
                   new EventHandler(actualPanel_AutoHideButtonClick);
                    actualPanel.CloseButtonClick +=
                        new EventHandler(actualPanel_CloseButtonClick);
                    toolboxPanelContainer.Controls.Add(actualPanel);

                    // A second ToolboxPanel with an identifier already stored is caught by the
                    // TryGetValue check above, so these Add calls do not meet duplicate keys.
                    mPanelContainers.Add(toolboxPanel.Identifier, toolboxPanelContainer);
                    mToolboxPanels.Add(toolboxPanel.Identifier, actualPanel);
                }
            }
            mForm.ResumeLayout();
        }
        #region ISupportForToolboxPanels Members

        bool ISupportForToolboxPanels.Visible
        {
            get
            {
                // No containers built yet reads as hidden.
                if (mPanelContainers.Count < 1) return false;

                // Reports the first container in dictionary order. The setter gives every
                // container the same value, so one stands for all.
                var enumerator = mPanelContainers.GetEnumerator();
                enumerator.MoveNext();
                return enumerator.Current.Value.Visible;
            }
            set
            {
                // Showing builds missing panels first; hiding builds nothing and only hides
                // existing containers.
                if (value) { UpdatePanels(); }

                foreach (Panel panelContainer in mPanelContainers.Values)
                {
                    panelContainer.Visible = value;
                }
            }
        }

        void ISupportForToolboxPanels.UpdateContents()
        {
            // Only panels already built are refreshed. A ToolboxPanel with no stored panel is
            // skipped, and none are created here.
            if (mToolboxPanels.Count > 0)
            {
                foreach (ToolboxPanel toolboxPanel in mApplication.ControlManager.ToolboxPanels)
                {
                    if (mToolboxPanels.ContainsKey(toolboxPanel.Identifier))
                    {
                        mSupport.RawSupportForToolboxPanel.UpdateToolboxPanel(mToolboxPanels[toolboxPanel.Identifier], toolboxPanel);
                    }
                }
            }

        }
        #endregion

        #region ISupportForControl Members

        bool ISupportForControl.GetEnabled(IControl control)
        {
            return false;
        }

        void ISupportForControl.SetEnabled(IControl control, bool bEnabled)
        {
        }


        #endregion

        void actualPanel_CloseButtonClick(object sender, EventArgs e)
        {
            // The cast check ignores events from senders that are not Utility.Panel.
            UI.Controls.Utility.Panel panel = sender as UI.Controls.Utility.Panel;
            if (null != panel)
            {
                MessageBox.Show(panel.CaptionText + " will be closed!");
            } // if (null != panel)
        } // void actualPanel_CloseButtonClick(object sender, EventArgs e)

        void actualPanel_AutoHideButtonClick(object sender, EventArgs e)
        {
            UI.Controls.Utility.Panel panel = sender as UI.Controls.Utility.Panel;
            if (null != panel)
            {
                // Reports the panel's current IsAutoHide value as it is read when the click event
                // is handled.
                MessageBox.Show(panel.CaptionText + " AutoHide is " + panel.IsAutoHide.ToString());
            } // if (null != panel)
        } // void actualPanel_AutoHideButtonClick(object sender, EventArgs e)




        #region ISupportForControl Members

        /// <summary>
        /// These members ignore the control: getters return false or null, and setters have no
        /// effect.
        /// </summary>
        public bool GetVisible(IControl control)
        {
            return false;
        }

        public void SetVisible(IControl control, bool bVisibled)
        {
        }

        public string GetText(IControl control)
        {
            return null;
        }

        public void SetText(IControl control, string text)
        {
        }

        public void SetIcon(IControl control, System.Drawing.Icon icon)
        {
        }

        #endregion
    }
}
