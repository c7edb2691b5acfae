/*
 * Adds a 2D view insert button to an existing split button on the ribbon. Create2DViewButton first
 * looks up the control context registered under Globals.UniqueIdentifier, then the split button
 * under Globals.CommandImageLableSpiltBtn. It returns without change if either is missing, so it
 * has to run after both have been registered.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Properties;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using GlobalPlugin = Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Plugin.Globals;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Ribbon.Context
{
    public static class GeneralUI
    {
        #region General
        internal static void Create2DViewButton(ControlDefinitions controlDefinitions, Application application)
        {
            var mControlId = Globals.UniqueIdentifier;
            if (application.ControlManager.ControlContexts.Contains(mControlId))
            {
                var mCtrlContext = application.ControlManager.ControlContexts[mControlId];
                var btnImgLable = Globals.CommandImageLableSpiltBtn;

                // The as cast gives null when the control is not a RibbonControlSplitButton, and
                // the next check then treats it as absent.
                RibbonControlSplitButton btnImgLableGroup = mCtrlContext.ControlDefinitions.RibbonControls[btnImgLable] as RibbonControlSplitButton;
                
                if (btnImgLableGroup != null)
                {
                    var command2DViewInsert = GlobalPlugin.Command2DViewInsert;

                    // The button is created from the passed controlDefinitions, not from the
                    // context's own definitions, yet it is added to the context's split button.
                    var viewButton = controlDefinitions.CreateRibbonControlButton(command2DViewInsert);
                    viewButton.Text = Resources.Command2DViewText;
                    viewButton.Description = Resources.Command2DViewDescription;
                    viewButton.Icon = GlobalPlugin.DwgBlocks;
                    // The handler is looked up at this point from the command registered under the
                    // same id the button was created with.
                    viewButton.Handler = application.CommandManager.Commands[command2DViewInsert];


                    btnImgLableGroup.Items.Add(viewButton);
                }
            }

        }        
        #endregion
    }
}
