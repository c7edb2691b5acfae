/*
 * Builds the ribbon controls for the explode commands. Each button is tied to the command
 * registered under the same name through CreateButton. Create places the Pull button and the Auto
 * Explode split button into a sub group of the modeling context's Modify group.
 * CreateRibbonControls fills the shared list that GetRibbonButtonsForPullMenu hands out, so
 * callers see the pull menu buttons only after it has run.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Novastar.UI.Explode.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Explode.Properties;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Ribbons
{
    /// <summary>
    /// The explode controls: the Pull button and the Auto Explode split button (all parts, direct
    /// children) in the auto-explode sub group of the model's Modify group, and the buttons of the
    /// pull tool's menu.
    /// </summary>
    internal static class Component
    {
        /// <summary>
        /// Starts as a fresh collection, so GetRibbonButtonsForPullMenu returns a collection rather
        /// than null before CreateRibbonControls runs.
        /// </summary>
        private static RibbonControls mPullMenuButtons = new RibbonControls();

        /// <summary>
        /// Puts the controls into the modeling plug-in's auto-explode sub group, when it is there.
        /// </summary>
        internal static void Create(ControlContext controlContext, Application application)
        {
            ControlDefinitions definitions = controlContext.ControlDefinitions;
            // The controls are created in the given context even when the sub group below is
            // missing and they are never placed.
            RibbonControlButton pull = CreateButton(definitions, application, Globals.CommandPull, Resources.Pull, Resources.Pull_32);
            pull.RibbonControlSize = RibbonControlSize.Large;
            pull.KeyTip = "PL";

            RibbonControlSplitButton autoExplode = definitions.CreateRibbonControlSplitButton(Globals.CommandAutoExplode);
            autoExplode.Text = Resources.AutoExplode;
            autoExplode.LargeImage = Resources.AutoExplodeAllParts_32;
            autoExplode.IsSynchronizedWithCurrentItem = true;
            autoExplode.IsSplit = true;
            autoExplode.KeyTip = "AE";
            autoExplode.Items.Add(CreateButton(definitions, application, Globals.CommandExplodeAllParts, Resources.AutoExplodeAllParts, Resources.AutoExplodeAllParts_32));
            autoExplode.Items.Add(CreateButton(definitions, application, Globals.CommandExplodeDirectChildren, Resources.AutoExplodeDirectChildren, Resources.AutoExplodeDirectChildren_32));
            // Pressing the split button itself runs the all-parts command, the same command as its
            // first item.
            autoExplode.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[Globals.CommandExplodeAllParts];

            string modelingContextId = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.UniqueIdentifier;
            // Without the modeling context, the controls built above stay unplaced.
            if (!application.ControlManager.ControlContexts.Contains(modelingContextId))
                return;
            RibbonPage homePage = application.ControlManager.ControlContexts[modelingContextId].ControlDefinitions.RibbonPages["Catalyst-Page-Model-Home"];
            // Each lookup checks the previous result for null, so a missing page, group or sub
            // group ends without placing anything; the as cast also gives null when that key holds
            // a control of another kind.
            RibbonPageGroup modifyGroup = null != homePage ? homePage.Groups["Catalyst-Group-Model-Modify"] : null;
            RibbonPageSubGroup explodeGroup = null != modifyGroup ? modifyGroup.Controls[Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.AutoExplodeForModel] as RibbonPageSubGroup : null;
            if (null != explodeGroup)
            {
                // Pull is added first, so it sits before Auto Explode in the sub group.
                explodeGroup.Controls.Add(pull);
                explodeGroup.Controls.Add(autoExplode);
            }
        }

        /// <summary>
        /// Makes the buttons of the pull tool's menu.
        /// </summary>
        internal static void CreateRibbonControls(ControlContext controlContext, Application application)
        {
            ControlDefinitions definitions = controlContext.ControlDefinitions;
            // Each call replaces the list rather than appending, so calling twice does not
            // duplicate the menu buttons.
            mPullMenuButtons = new RibbonControls();
            // The default and set-direction buttons share one image and differ only in text.
            mPullMenuButtons.Add(CreateButton(definitions, application, Globals.CommandPullDefault, Resources.PullDefault, Resources.PullByGeneral_16));
            mPullMenuButtons.Add(CreateButton(definitions, application, Globals.CommandPullAutoSeparate, Resources.PullAutoSeparateText, Resources.PullAutoSeparate_16));
            mPullMenuButtons.Add(CreateButton(definitions, application, Globals.CommandPullSetDirection, Resources.PullSetDirection, Resources.PullByGeneral_16));
        }

        internal static RibbonControls GetRibbonButtonsForPullMenu()
        {
            return mPullMenuButtons;
        }

        /// <summary>
        /// The command name serves both as the control's identifier and as the key of its handler.
        /// </summary>
        private static RibbonControlButton CreateButton(ControlDefinitions definitions, Application application, string commandName, string text, System.Drawing.Bitmap image)
        {
            RibbonControlButton button = definitions.CreateRibbonControlButton(commandName);
            button.Text = text;
            button.Image = image;
            // The one bitmap is used for both sizes.
            button.LargeImage = image;
            button.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[commandName];
            return button;
        }
    }
}
