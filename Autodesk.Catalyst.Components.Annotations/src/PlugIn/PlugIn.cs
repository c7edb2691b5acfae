namespace Autodesk.Catalyst.Components.Annotations.PlugIn
{
    using Autodesk.Catalyst.Components.Annotations.Actions;
    using Autodesk.Catalyst.Components.Annotations.Contexts;
    using Autodesk.Catalyst.Components.Annotations.Events;
    using Autodesk.Catalyst.Components.Annotations.Migrators;
    using Autodesk.Catalyst.Components.Annotations.Objects;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Contexts;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Actions;
    using Autodesk.Catalyst.Components.Interfaces.Core;
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.Model.Properties;
    using Autodesk.Catalyst.Components.Model.Selections;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Autodesk.Catalyst.Components.Annotation defines one PlugIn class that must implemened the IPlugIn interface.
    /// </summary>
    public partial class PlugIn : IPlugIn
    {
        #region Members

        internal static TableAnnotationEvents gTableAnnotationEvents;
        internal static DetailViewEvents gDetailViewEvents;
        internal static NavigationChangedEvents gNavigationChangedEvents;

        /// <summary>
        /// Application owning this plugin
        /// </summary>
        Application mApplication = null;

        #endregion

        #region IPlugIn implementation

        string IPlugIn.UniqueIdentifier
        {
            get
            {
                return Globals.UniqueIdentifier;
            }
        }

        PlugInFlags IPlugIn.Flags
        {
            get
            {
                return PlugInFlags.CrossPlatform;
            }
        }

        void IPlugIn.OnActivate(
            IApplication application
            )
        {
            mApplication = application as Application;
            // The exact handler removed on deactivation must match what is added here, or the
            // subscription stays alive after the plug-in is gone.
            mApplication.EventManager.SnapshotEvents.OnSnapshotActivated += new SnapshotConfigurationEventHandler(SnapshotEvents_OnSnapshotActivated);

            ContextMenuEvents contextMenuEvents = mApplication.EventManager.ContextMenuEvents;
            contextMenuEvents.OnContextMenuEventQuerySource += new ContextMenuEventQuerySourceContextHandler(contextMenuEvents_OnContextMenuEventQuerySource);

            // Just to make sure these get up and running after we simply opened the document
            mApplication.EventManager.DocumentEvents.OnDocumentEventActivated += new DocumentEventContextHandler(DocumentEvents_OnDocumentEventActivated);

            // Trail tracking is started here but is not stopped on deactivation.
            TrailManager.Instance.Advise();

            ActionTypeManager actionTypeManager = Singletons.ActionTypeManager;
            actionTypeManager.RegisterType(ComponentInstanceChangeTransformationActionType.Instance);
            actionTypeManager.RegisterType(AnnotationChangeVisibilityActionType.Instance);
            actionTypeManager.RegisterType(TrailAnnotationChangeVisibilityActionType.Instance);
            // Each type registered here is unregistered on deactivation; add or remove types in
            // both places together.
            actionTypeManager.RegisterType(CIOChangeTransformationActionType.Instance);


            // These event objects are static so other plug-in code can raise through them; they
            // are replaced on every activation.
            gTableAnnotationEvents = new TableAnnotationEvents(mApplication);
            gDetailViewEvents = new DetailViewEvents(mApplication);
            gNavigationChangedEvents = new NavigationChangedEvents(mApplication);

            mApplication.EventManager.Add(gTableAnnotationEvents);
            mApplication.EventManager.Add(gDetailViewEvents);
            mApplication.EventManager.Add(gNavigationChangedEvents);
        }

        void IPlugIn.OnDeactivate()
        {
            // Shuts down the text size renderer first, before the handlers and event objects are
            // removed.
            TextBlock.ShutdownTextSizeRenderer();

            mApplication.EventManager.SnapshotEvents.OnSnapshotActivated -= new SnapshotConfigurationEventHandler(SnapshotEvents_OnSnapshotActivated);

            ContextMenuEvents contextMenuEvents = mApplication.EventManager.ContextMenuEvents;
            contextMenuEvents.OnContextMenuEventQuerySource -= new ContextMenuEventQuerySourceContextHandler(contextMenuEvents_OnContextMenuEventQuerySource);

            // Just to make sure we can run thru all our document operations before we close
            mApplication.EventManager.DocumentEvents.OnDocumentEventActivated -= new DocumentEventContextHandler(DocumentEvents_OnDocumentEventActivated);

            ActionTypeManager actionTypeManager = Singletons.ActionTypeManager;
            actionTypeManager.UnregisterType(ComponentInstanceChangeTransformationActionType.Instance);
            actionTypeManager.UnregisterType(AnnotationChangeVisibilityActionType.Instance);
            actionTypeManager.UnregisterType(TrailAnnotationChangeVisibilityActionType.Instance);
            actionTypeManager.UnregisterType(CIOChangeTransformationActionType.Instance);

            mApplication.EventManager.Remove(gDetailViewEvents);
            mApplication.EventManager.Remove(gTableAnnotationEvents);
            mApplication.EventManager.Remove(gNavigationChangedEvents);
        }

        void IPlugIn.OnCreateCommands()
        {
        }

        void IPlugIn.OnDestroyCommands()
        {
        }

        void IPlugIn.OnCreateUI()
        {
        }
        void IPlugIn.OnDestroyUI()
        {
        }

        Interfaces.Types.RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            get
            {
                Interfaces.Types.RegisteredTypeFactories factories = new Interfaces.Types.RegisteredTypeFactories();
                factories.Add(Factory.Instance);

                return factories;
            }
        }

        void IPlugIn.OnCreatePropertiesUI(
            Interfaces.Framework.IPropertyUI propUI
            )
        {}

        IFrameworkSettings IPlugIn.Settings
        {
            get
            {
                return null;
            }
        }

        #endregion

        #region SnapshotEvents handlers

        private void SnapshotEvents_OnSnapshotActivated(
            SnapshotEventContext context
            )
        {
        }
        #endregion

        #region ContextMenuEvents handlers
        /// <summary>
        /// In this context menu handler (formely known as right click) we want to determine if we should be displaying the Leader/Annotations context menu. If so
        /// then the first thing we have to do is set context.Source to the proper value. Leave it as it is to let all and any system spawn there
        /// context menu items, or set it to one of this plug-in's own context menu sources.
        /// </summary>
        /// <param name="context"></param>
        void contextMenuEvents_OnContextMenuEventQuerySource(ContextMenuEventQuerySourceContext context)
        {
            // First Does a detail view command need to be displayed?
            EvaluateAnnotationSource(context);

            // Do we need to display leader related commands?
            EvaluateLeaderSource(context);
        }

        private void EvaluateAnnotationSource(ContextMenuEventQuerySourceContext context)
        {
            // With nothing selected the menu is left unchanged.
            if (0 == context.Window.Document.SelectionSet.Count)
                return;

            // Are we working with a component context menu item?
            if (context.Source is ContextMenuComponentInstanceSource || context.Source is ContextMenuComponentInstancesSource)
            {
                //For these cases we want to do nothing and just show regular commands.
                return;
            }

            // Are we working with the default, no selectio context menu
            if (context.Source is ContextMenuHeadsUpDisplayItemSource || context.Source is ContextMenuHeadsUpDisplaySource)
            {
                //For these cases we want to do nothing and just show regular commands.
                return;
            }

            if(context.Source is ContextMenuModifierSource)
            {
                //For these cases we want to do nothing and just show regular commands.
                return;
            }

            // Figure out what kind of objects are in the selection set.
            Set<Type> uniqueSelectionSetTypes = context.Window.Document.SelectionSet.Types;

            // Do we have any of these types: Leader, TrailAnnotation
            // if we do then we dont want the annotation source.
            Type annotationType = typeof(Annotation);
            Type annotationsType = typeof(Annotations);
            Type leaderType = typeof(Leader);
            Type trailType = typeof(TrailAnnotation);


            // A selection made only of leaders and trails is left for the leader step; the
            // annotation source is not used.
            if (uniqueSelectionSetTypes.All(uniqueType => 
                leaderType.IsAssignableFrom(uniqueType) || trailType.IsAssignableFrom(uniqueType)))
            {
                return;
            }


            // Every selected type must be an annotation, leader or annotations group; one other
            // type keeps the default menu.
            if (!uniqueSelectionSetTypes.All(uniqueType => 
                annotationType.IsAssignableFrom(uniqueType) ||
                leaderType.IsAssignableFrom(uniqueType) ||
                annotationsType.IsAssignableFrom(uniqueType)                
                ))
            {
                // Not all of the contents of the selection set are subclasses of Annoation. 
                // Leave the context menu source alone and don't display any of the detail view commands.
                return;
            }

            // Create the ContextMenuAnnotationSource object to query the selection set and
            // return the ContextMenuSource for the Get Detail view, Clear all Detail Views, etc.
            ContextMenuSource source = CreateAnnotationSource(context);
            // When no source can be built, the existing source is kept rather than set to null.
            if (null == source)
                return;

            // replace the ContextMenuSource with our new object
            context.Source = source;
        }

        private void EvaluateLeaderSource(ContextMenuEventQuerySourceContext context)
        {
            // The same early exits as the annotation step are repeated here so this step does not
            // override system or component menus.
            if (0 == context.Window.Document.SelectionSet.Count)
                return;

            // Are we working with a component context menu item?
            if (context.Source is ContextMenuComponentInstanceSource || context.Source is ContextMenuComponentInstancesSource)
            {
                //For these cases we want to do nothing and just show regular commands.
                return;
            }

            // Are we working with the default, no selectio context menu
            if (context.Source is ContextMenuHeadsUpDisplayItemSource || context.Source is ContextMenuHeadsUpDisplaySource)
            {
                //For these cases we want to do nothing and just show regular commands.
                return;
            }

            // Are we working with a detail view, clear all detail views, etc context menu item?
            if (    context.Source is ContextMenuAnnotationSource || 
                    context.Source is ContextMenuAnnotationsSource ||
                    context.Source is ContextMenuTableAnnotationSource)
            {
                //For these cases we want to do nothing and just show regular commands.
                return;
            }

            // Are we working with any source like a modifier?
            if (context.Source is ContextMenuModifierSource)
            {
                //For these cases we want to do nothing and just show regular commands.
                return;
            }
            // Figure out what kind of objects are in the selection set.
            Set<Type> uniqueSelectionSetTypes = context.Window.Document.SelectionSet.Types;

            // Do we have only one leader in the selection set? if we do
            // then lets set the context.Source to our new item.
            Type leaderType = typeof(Leader);
            // Needs exactly one distinct type in the selection, not exactly one object. Several
            // leaders of the same type still qualify.
            if (1 == uniqueSelectionSetTypes.Count && leaderType.IsAssignableFrom(uniqueSelectionSetTypes.GetAt(0)))
            {
                // The whole selection set is passed, so every selected leader is covered.
                ContextMenuLeaderSource source = new ContextMenuLeaderSource(context.Window.Document.SelectionSet);
                context.Source = source;
            }
        }
        #endregion

        #region DocumentEvents handlers


        /// <summary>
        /// Builds the delayed table previews once a model document has finished opening and has a
        /// window to show them in.
        /// </summary>
        private void DocumentEvents_OnDocumentEventActivated(DocumentEventContext context)
        {

            // Do nothing during the 'Before' to the model finish opening
            if(context.Timing == EventContextTiming.Before ||
               null == context.Document)
            { return; }

            // The 'as' cast gives null for a document that is not a model document, and such a
            // document is skipped.
            Model.Objects.ModelDocument modelDoc = context.Document as Model.Objects.ModelDocument;

            // Do nothing if we don't have a default window yet.  This would occur if we are opening a model that does not have
            // any document windows to restore.
            if (null == modelDoc || modelDoc.DefaultWindow == null)
                return;

            // Preview images are built only once a window exists to render them.
            TableAnnotationMigratorBuildDelayedThumbnails.Instance.BuildPreviewImages();

            return;

        }

        #endregion

    }
}
