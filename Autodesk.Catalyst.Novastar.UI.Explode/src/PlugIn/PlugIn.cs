/*
 * Plug-in entry point that wires the explode feature into the host application. OnActivate keeps
 * the application and subscribes handlers to context-menu and document events, and OnDeactivate
 * removes the same handlers. OnCreateCommands registers the pull and explode commands, and
 * OnCreateUI builds a control context holding the components and ribbon controls. At menu time,
 * the show handler opens the pull tool menu for pull tool sources, and the query-contents handler
 * adds the auto-explode ribbon control to background and component-instance menus in model
 * documents. Both callbacks rely on static state set earlier, so activation must come first and UI
 * creation must come before any query-contents call.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Selections;
using Autodesk.Catalyst.Novastar.UI.Explode.Commands;
using Autodesk.Catalyst.Novastar.UI.Explode.Contexts;
using Autodesk.Catalyst.Novastar.UI.Explode.Menus;
using Autodesk.Catalyst.Novastar.UI.Explode.Ribbons;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.UI.Explode.PlugIn
{
    /// <summary>
    /// Explode Plugin Entry Point.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        /// <summary>
        /// Static and set only in OnActivate; every other member reads it, so OnActivate must run
        /// before them.
        /// </summary>
        static Application mApplication = null;
        /// <summary>
        /// Created in OnCreateUI and read by the query-contents handler to find the auto-explode
        /// control.
        /// </summary>
        static ControlContext mControlContext = null;

        #region IPlugIn Members

        string IPlugIn.UniqueIdentifier => Globals.UniqueIdentifier;

        PlugInFlags IPlugIn.Flags => PlugInFlags.AppInit;

        void IPlugIn.OnActivate(IApplication application)
        {
            // The event and command managers used below are reached through the concrete framework
            // Application, not the interface.
            mApplication = application as Application;

            // register context menu event handler
            ContextMenuEvents contextMenuEvents = mApplication.EventManager.ContextMenuEvents;
            // Only the show and query-contents handlers do work; the query-source handler and both
            // document handlers are empty.
            contextMenuEvents.OnContextMenuEventQuerySource += new ContextMenuEventQuerySourceContextHandler(contextMenuEvents_OnContextMenuEventQuerySource);
            contextMenuEvents.OnContextMenuEventShow += new ContextMenuEventShowContextHandler(contextMenuEvents_OnContextMenuEventShow);
            contextMenuEvents.OnContextMenuEventQueryContents += new ContextMenuEventQueryContentsContextHandler(contextMenuEvents_OnContextMenuEventQueryContents);

            //Register Document Events:
            DocumentEvents docEvents = mApplication.EventManager.DocumentEvents;
            docEvents.OnDocumentEventOpened += new DocumentOpenEventContextHandler(documentEvents_OnDocumentEventOpened);
            docEvents.OnDocumentEventClosed += new DocumentEventContextHandler(documentEvents_OnDocumentEventClosed);
        }

        void IPlugIn.OnDeactivate()
        {
            // unregister context menu event handler
            ContextMenuEvents contextMenuEvents = mApplication.EventManager.ContextMenuEvents;
            // A new delegate built from the same instance method compares equal to the one added
            // in OnActivate, so this unsubscribes it.
            contextMenuEvents.OnContextMenuEventQuerySource -= new ContextMenuEventQuerySourceContextHandler(contextMenuEvents_OnContextMenuEventQuerySource);
            contextMenuEvents.OnContextMenuEventShow -= new ContextMenuEventShowContextHandler(contextMenuEvents_OnContextMenuEventShow);
            contextMenuEvents.OnContextMenuEventQueryContents -= new ContextMenuEventQueryContentsContextHandler(contextMenuEvents_OnContextMenuEventQueryContents);

            DocumentEvents docEvents = mApplication.EventManager.DocumentEvents;
            docEvents.OnDocumentEventOpened -= new DocumentOpenEventContextHandler(documentEvents_OnDocumentEventOpened);
            docEvents.OnDocumentEventClosed -= new DocumentEventContextHandler(documentEvents_OnDocumentEventClosed);
        }
        
        void IPlugIn.OnCreateCommands()
        {
            // Add commands here. Use _identifier appended with '.' to begin command identifier
            Autodesk.Catalyst.Components.Framework.Objects.Commands commands = mApplication.CommandManager.Commands;
            // Four pull commands, then two explode commands, each given the stored application.
            commands.Add(new CommandPull(mApplication));
            commands.Add(new CommandPullDefault(mApplication));
            commands.Add(new CommandPullAutoSeparate(mApplication));
            commands.Add(new CommandPullSetDirection(mApplication));

            commands.Add(new CommandExplodeAllParts(mApplication));
            commands.Add(new CommandExplodeDirectChildren(mApplication));
        }

        void IPlugIn.OnDestroyCommands()
        {

        }

        void IPlugIn.OnCreateUI()
        {
            // The context is keyed by the plug-in identifier; its control definitions are later
            // searched for the auto-explode control.
            mControlContext = mApplication.ControlManager.ControlContexts.Create(Globals.UniqueIdentifier);
            Component.Create(mControlContext, mApplication);
            Component.CreateRibbonControls(mControlContext, mApplication);
        }

        void IPlugIn.OnDestroyUI()
        {

        }

        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            get
            {
                // The plug-in registers no type factories.
                return null;
            }
        }

        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {

        }

        IFrameworkSettings IPlugIn.Settings => null;

        #endregion

        #region Document Events

        private void documentEvents_OnDocumentEventClosed(DocumentEventContext context)
        {

        }

        private void documentEvents_OnDocumentEventOpened(DocumentOpenEventContext context)
        {

        }

        #endregion

        #region Context Menu
        private void contextMenuEvents_OnContextMenuEventQuerySource(ContextMenuEventQuerySourceContext context)
        {

        }

        private void contextMenuEvents_OnContextMenuEventShow(ContextMenuEventShowContext context)
        {
            // Menus with any other source are left untouched by this handler.
            if (context.Source is ContextMenuPullToolSource)
            {
                PullToolContextMenu popupMenu = new PullToolContextMenu(context);

                //Set the ribbons for the list delivered by the Explode Context Menu Ribbon Component.
                RibbonControls rdm2 = Component.GetRibbonButtonsForPullMenu();
                // The menu gets the pull menu ribbon buttons supplied by Component before it is
                // shown.
                popupMenu.SetRibbonControls(rdm2);

                //Show the Context Menu.
                popupMenu.Show();
            }
        }

        private void contextMenuEvents_OnContextMenuEventQueryContents(ContextMenuEventQueryContentsContext context)
        {
            // Only background and single or multiple component-instance menus get the auto-explode
            // entry; any other source returns early.
            if (!(context.Source is ContextMenuEmptySource || // only for drawing background
                  context.Source is ContextMenuComponentInstanceSource ||
                  context.Source is ContextMenuComponentInstancesSource))
                return;

            ModelDocument doc = context.Document as ModelDocument;
            // Menus in documents that are not model documents get nothing added.
            if (doc == null)
                return;

            // The control is looked up by command identifier in the context built by OnCreateUI,
            // so it must already be registered there.
            RibbonControl btn = mControlContext.ControlDefinitions.RibbonControls[Globals.CommandAutoExplode];
            context.RibbonControls.Add(btn);
        }
        #endregion
    }
}
