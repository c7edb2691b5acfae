/*
 * Connects the SketchBook plug-in to the host application. On activation it keeps the concrete
 * Application and listens for context-menu queries. It then creates the edit and sandwich
 * commands, adds ribbon controls under the annotations plug-in's control context, and exposes the
 * shared type factory. When a context menu opens on a raster annotation, the ribbon buttons bound
 * to the enabled edit commands are added to it. OnActivate must run before the other callbacks,
 * because they use the application it stores.
 */
using System;
using Autodesk.Catalyst.Components.Annotations.Contexts;
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Commands;
using Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Ribbon;

namespace Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Plugin
{
    #region PlugIn
    public class PlugIn : IPlugIn
    {
        private Application mApplication;

        string IPlugIn.UniqueIdentifier
        {
            get { return Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Plugin.Globals.UniqueIdentifier; }
        }

        PlugInFlags IPlugIn.Flags
        {
            get { return PlugInFlags.PackageManaged; }
        }

        void IPlugIn.OnActivate(IApplication application)
        {
            // Only the concrete Application type is accepted. Any other IApplication makes
            // activation fail with an exception.
            mApplication = application as Application;
            if (mApplication == null)
            {
                throw new NullReferenceException();
            }
            mApplication.EventManager.ContextMenuEvents.OnContextMenuEventQueryContents += ContextMenuEvents_OnContextMenuEventQueryContents;
        }

        void IPlugIn.OnDeactivate()
        {
            // Removes the same handler added in OnActivate, so the event no longer calls into this
            // plug-in.
            mApplication.EventManager.ContextMenuEvents.OnContextMenuEventQueryContents -= ContextMenuEvents_OnContextMenuEventQueryContents;
        }

        void IPlugIn.OnCreateCommands()
        {
            var commands = mApplication.CommandManager.Commands;
            // AddContentsForRasterAnnoation and the ribbon utility look these commands up by their
            // Globals names, so they must exist before OnCreateUI builds the controls.
            commands.Add(new CommandEditImageInSbp(mApplication));
            commands.Add(new CommandCreateSandwich(mApplication));
            commands.Add(new CommandEditImageInSbd(mApplication));
        }

        void IPlugIn.OnDestroyCommands()
        {
        }

        void IPlugIn.OnCreateUI()
        {
            var uniqueIdentifier = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals.UniqueIdentifier;

            // Controls go into the annotations plug-in's control context, so the SketchBook group
            // lands on that plug-in's image ribbon pages.
            var ctx = mApplication.ControlManager.ControlContexts[uniqueIdentifier];
            Utility.CreateSbpGroup(ctx.ControlDefinitions, mApplication);
            Utility.CreateSandwichButton(ctx.ControlDefinitions, mApplication);
        }

        void IPlugIn.OnDestroyUI()
        {
        }

        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            get
            {
                // A new collection is returned on each read, always holding the one shared
                // Factory.Instance.
                return new RegisteredTypeFactories() {Factory.Instance};
            }
        }

        void IPlugIn.OnCreatePropertiesUI(Autodesk.Catalyst.Components.Interfaces.Framework.IPropertyUI propUi)
        {
        }

        IFrameworkSettings IPlugIn.Settings
        {
            get { return null; }
        }

        private void ContextMenuEvents_OnContextMenuEventQueryContents(Autodesk.Catalyst.Components.Framework.Contexts.ContextMenuEventQueryContentsContext context)
        {
            // Only context menus opened on an annotation whose object is a raster annotation get
            // extra items.
            if (context.Source is ContextMenuAnnotationSource)
            {
                var source = context.Source as ContextMenuAnnotationSource;
                if (source.Annotation.Object is IRasterAnnotation)
                {
                    AddContentsForRasterAnnoation(context.RibbonControls);
                }
            }
        }

        private void AddContentsForRasterAnnoation(RibbonControls container)
        {
            // Each edit command is offered only when it is enabled and a ribbon button is found
            // for it. CreateSbpGroup creates those buttons only for installed SketchBook editions.
            var sbpCmd = mApplication.CommandManager.Commands[Globals.CommandEditImageInSbp];
            if (sbpCmd.Enabled)
            {               
                var menuItem = mApplication.ControlManager.LookUpRibbonControlByCommand(sbpCmd) as RibbonControlButton;                                
                if (menuItem != null)
                {
                    container.Add(menuItem);
                }
            }

            var sbdCmd = mApplication.CommandManager.Commands[Globals.CommandEditImageInSbd];
            if (sbdCmd.Enabled)
            {
                var menuItem = mApplication.ControlManager.LookUpRibbonControlByCommand(sbdCmd) as RibbonControlButton;                
                if (menuItem != null)
                {
                    container.Add(menuItem);
                }
            }            
        }
        #region Constructor
        public PlugIn()
        {
        }
        #endregion Constructor
    }
    #endregion PlugIn
}
