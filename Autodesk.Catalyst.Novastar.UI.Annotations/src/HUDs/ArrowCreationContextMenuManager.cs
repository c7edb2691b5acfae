/*
 * Adds arrow commands to a context menu while its contents are being queried. Advice subscribes
 * the handler to the query event and UnAdvice removes it, so calls should be paired; each extra
 * Advice adds another subscription. The handler acts only for menus whose source is an
 * arrow-creation source, and only when this plug-in's control context is registered. It looks up
 * each listed id as both a command and a ribbon control, and adds the control when both are found
 * and the command is enabled.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Contexts;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.HUDs
{
    /// <summary>
    /// Fills the menu of an arrow's option button with the arrow commands that can run now.
    /// </summary>
    internal class ArrowCreationContextMenuManager
    {
        /// <summary>
        /// These ids name both the command and its ribbon control, and their order is the order in
        /// which the controls are added to the menu.
        /// </summary>
        private static readonly string[] msCommands =
        {
            Globals.CommandFlipDirection, Globals.CommandArrowDoubleHead, Globals.CommandArrowAlign,
            Globals.CommandArrowPosition, Globals.CommandCreateArrowForMotion
        };

        private readonly Application mApplication;

        public ArrowCreationContextMenuManager(Application application)
        {
            mApplication = application;
        }

        public void Advice()
        {
            mApplication.EventManager.ContextMenuEvents.OnContextMenuEventQueryContents += contextMenuEvents_OnContextMenuEventQueryContents;
        }

        public void UnAdvice()
        {
            mApplication.EventManager.ContextMenuEvents.OnContextMenuEventQueryContents -= contextMenuEvents_OnContextMenuEventQueryContents;
        }

        private void contextMenuEvents_OnContextMenuEventQueryContents(ContextMenuEventQueryContentsContext context)
        {
            // Menus from other sources are left unchanged. Without the registered control context
            // there are no definitions in which to find the controls.
            if (!(context.Source is ContextMenuArrowCreationSource) || !mApplication.ControlManager.ControlContexts.Contains(Globals.UniqueIdentifier))
            {
                return;
            }
            ControlDefinitions definitions = mApplication.ControlManager.ControlContexts[Globals.UniqueIdentifier].ControlDefinitions;
            foreach (string id in msCommands)
            {
                Command command = mApplication.CommandManager.Commands[id];
                RibbonControl control = definitions.RibbonControls[id];
                // An id whose command or control comes back null, or whose command is disabled, is
                // skipped. The menu may therefore receive none of these controls.
                if (command != null && control != null && command.Enabled)
                {
                    context.RibbonControls.Add(control);
                }
            }
        }
    }
}
