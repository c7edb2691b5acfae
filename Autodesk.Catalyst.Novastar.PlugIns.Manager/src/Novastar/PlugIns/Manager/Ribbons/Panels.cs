/*
 * Adds a panel-visibility dropdown to a model-view ribbon page that belongs to another plug-in's
 * control context. CreateRibbonGroup finds that context and page by name, then reuses or creates
 * the panels group. It then builds a check-list split button that holds two toggle buttons, one
 * for the browser and one for the storyboard editor, each wired to a command registered under this
 * plug-in's Globals names. If the context or the page is missing, nothing is added.
 */
using System;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Model.Objects;

using names = Autodesk.Catalyst.Components.Interfaces.Names;

namespace Autodesk.Catalyst.Novastar.PlugIns.Manager.Ribbons
{   
    class Panels
    {
        internal static void CreateRibbonGroup(
            ControlContext context, Application application)
        {
            // New controls come from the caller's context, while the page is looked up in a
            // possibly different context below.
            ControlDefinitions mControlDefinitions = context.ControlDefinitions;

            // This is the UI Commands plug-in's identifier, not this manager's
            // Globals.UniqueIdentifier, so the page is searched for in that plug-in's context.
            string strName = Novastar.UI.Commands.PlugIn.Globals.UniqueIdentifier;
            // If that context is not registered, the method returns without adding anything.
            if (application.ControlManager.ControlContexts.Contains(strName))
            {
                ControlContext theControlContext =
                    application.ControlManager.ControlContexts[strName];

                // Find the page to attach the ribbon group to.
                String strRibbonPageNameGroupGeometry = "Catalyst-Page-Model-View";
                RibbonPage currentRibbonPage =
                    theControlContext.ControlDefinitions.RibbonPages[strRibbonPageNameGroupGeometry];

                // The code treats a missing page as null, and then it creates no group or buttons.
                if (null != currentRibbonPage)
                {
                    String strRibbonPageGroupNameDisplay = "Catalyst-Group-View-Panels";
                    RibbonPageGroup xRibbonGroupDisplayPanels = currentRibbonPage.Groups[strRibbonPageGroupNameDisplay];

                    // An existing group with this name is reused as it is; only a newly created
                    // group gets its text and key tip and is added to the page.
                    if (null == xRibbonGroupDisplayPanels)
                    {
                        xRibbonGroupDisplayPanels =
                            mControlDefinitions.CreateRibbonPageGroup(strRibbonPageGroupNameDisplay);

                        xRibbonGroupDisplayPanels.Text = Novastar.PlugIns.Manager.Properties.Resources.RibbonGroupPanels;
                        xRibbonGroupDisplayPanels.KeyTip = "PN";

                        currentRibbonPage.Groups.Add(xRibbonGroupDisplayPanels);
                    }

                    // Initialise the check list visibility button.
                    RibbonControlCheckListButton xCheckListVisibilityButton =
                        mControlDefinitions.CreateRibbonControlSplitButton(
                            Novastar.PlugIns.Manager.PlugIn.Globals.CommandPanelVisibility,
                            RibbonListButtonStyle.SplitDropDownList) as RibbonControlCheckListButton;

                    // The "as" cast gives null if the factory returns some other type, and this
                    // assignment would then throw.
                    xCheckListVisibilityButton.IsSynchronizedWithCurrentItem = false;
                    xCheckListVisibilityButton.IsSplit = false;
                    xCheckListVisibilityButton.RibbonControlSize = RibbonControlSize.Large;
                    xCheckListVisibilityButton.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
                    // Spaces become line breaks so the label stacks under the large vertical icon;
                    // a two-word label shows on two lines.
                    xCheckListVisibilityButton.Text = Novastar.PlugIns.Manager.Properties.Resources.CheckListButton.Replace(" ", "\n");
                    xCheckListVisibilityButton.Icon = Novastar.PlugIns.Manager.Properties.Resources.view_palettes_32x32;
                    // The parent button's own handler is the empty model command; the child
                    // buttons' handlers do the actual toggling.
                    xCheckListVisibilityButton.Handler =
                        application.CommandManager.Commands[names.Commands.CommandEmptyForModel];
                    xCheckListVisibilityButton.KeyTip = "PV";

                    // Initialise the visibility toggle for the browser.
                    RibbonControlButton xBrowserVisibilityButton =
                        mControlDefinitions.CreateRibbonControlButton(
                            Novastar.PlugIns.Manager.PlugIn.Globals.CommandBrowserVisibility);

                    xBrowserVisibilityButton.Text = Novastar.PlugIns.Manager.Properties.Resources.RibbonItemCanvas;

                    // The handler is looked up under the same name used to create the button, so
                    // that command must already be registered with the command manager.
                    xBrowserVisibilityButton.Handler =
                        application.CommandManager.Commands[Novastar.PlugIns.Manager.PlugIn.Globals.CommandBrowserVisibility];
                    xBrowserVisibilityButton.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
                    // The button starts checked; this sets the check state directly and does not
                    // read it from the browser.
                    xBrowserVisibilityButton.IsChecked = true;
                    xBrowserVisibilityButton.ShowImage = false;

                    // Initialise the visibility toggle for the storyboard editor.
                    RibbonControlButton xStoryboardEditorVisibilityButton =
                        mControlDefinitions.CreateRibbonControlButton(
                            Novastar.PlugIns.Manager.PlugIn.Globals.CommandStoryboardEditorVisibility);

                    xStoryboardEditorVisibilityButton.Text = Novastar.PlugIns.Manager.Properties.Resources.RibbonItemStorboardEditor;

                    xStoryboardEditorVisibilityButton.Handler =
                        application.CommandManager.Commands[Novastar.PlugIns.Manager.PlugIn.Globals.CommandStoryboardEditorVisibility];
                    // This also starts checked and is likewise not read from the editor's current
                    // visibility.
                    xStoryboardEditorVisibilityButton.IsChecked = true;
                    xStoryboardEditorVisibilityButton.ShowImage = false;
                    xStoryboardEditorVisibilityButton.Orientation = RibbonControlButton.LayOutOrientation.Vertical;

                    // Add the control definitions to the display panels group.
                    xCheckListVisibilityButton.Items.Add(xBrowserVisibilityButton);
                    xCheckListVisibilityButton.Items.Add(xStoryboardEditorVisibilityButton);

                    // Only the split button goes into the group; the two toggles can be reached
                    // through its dropdown list.
                    xRibbonGroupDisplayPanels.Controls.Add(xCheckListVisibilityButton);
                }
            }
        }
    }
}
