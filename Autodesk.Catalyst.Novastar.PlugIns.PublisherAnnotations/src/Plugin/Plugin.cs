/*
 * Adds 2D view annotations to illustration documents. Activation subscribes handlers to
 * context-menu, document, style-manager and annotation events, and deactivation unsubscribes the
 * same handlers. The host also calls it to register commands, build the ribbon page and selection
 * category, and supply a type factory. The control context and ribbon page built in OnCreateUI are
 * read later, when a selection refills the style gallery, so OnCreateUI must run before
 * GetContextualRibbonPage. Annotation add and remove events keep a keyed asset count on the
 * document, and a removed view is flagged so that its next visibility change forces a full
 * graphics rebuild.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Shapes.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using Autodesk.Catalyst.Novastar.Components.Documents.Events;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Commands;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Events;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Menus;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Ribbon.Categories;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Ribbon.Context;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Commands.Ribbons;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Profiles.Objects;
using Autodesk.Catalyst.Components.Interfaces.Types;

using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Core.Utility;


namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Plugin
{
    /// <summary>
    /// Host entry point, used through explicit IPlugIn members; a static reference to the activated
    /// instance is kept so other code can reach it.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        #region Public Properties

        /// <summary>
        /// Set in OnActivate before the application check, so it points at this instance even when
        /// activation then throws.
        /// </summary>
        internal static PlugIn PluginInstance { get; private set; }
        /// <summary>
        /// Created fresh on every activation and registered with the event manager; OnDeactivate
        /// removes this same instance.
        /// </summary>
        internal static TwoDViewEvents TwoDViewEventsInstance;
        #endregion
        #region Public Methods
        /// <summary>
        /// Assigned in OnCreateUI and passed to UpdateStyleGallery whenever a selection contains a
        /// 2D view.
        /// </summary>
        internal RibbonPage PageViewContext { get; private set; }
        /// <summary>
        /// Returned by GetContextualRibbonPage and removed from the ribbon's page categories when a
        /// document is closed or deactivated.
        /// </summary>
        private RibbonPageCategory CategoryViewSelection { get; set; }
        #endregion

        #region IPlugIn Members

        string IPlugIn.UniqueIdentifier { get { return Globals.UniqueIdentifier; } }

        PlugInFlags IPlugIn.Flags { get { return PlugInFlags.CatalystPlugin; } }


        /// <summary>
        /// Only a concrete Application is accepted; any other IApplication makes the cast yield
        /// null and activation throws before any handler is attached.
        /// </summary>
        void IPlugIn.OnActivate(IApplication application)
        {

            this._application = application as Application;
            PluginInstance = this;

            if (this._application == null)
            {
                throw new NullReferenceException();
            }

            // Create event instance first.
            TwoDViewEventsInstance = new TwoDViewEvents(_application);
            _application.EventManager.Add(TwoDViewEventsInstance);

            _application.EventManager.ContextMenuEvents.OnContextMenuEventQueryContents += new ContextMenuEventQueryContentsContextHandler(contextMenuEvents_OnContextMenuEventQueryContents);
            _application.EventManager.ContextMenuEvents.OnContextMenuEventShow += new ContextMenuEventShowContextHandler(contextMenuEvents_OnContextMenuEventShow);
            _application.EventManager.ContextMenuEvents.OnContextMenuEventQuerySource += new ContextMenuEventQuerySourceContextHandler(ContentMenuQuerySource);
            // The closed event is wired to the handler that acts only on AFTER timing, and the
            // deactivated event to the one that acts on every call.
            _application.EventManager.DocumentEvents.OnDocumentEventClosed += new DocumentEventContextHandler(DocumentEvents_OnDocumentEventDeActivated);
            _application.EventManager.DocumentEvents.OnDocumentEventDeactivated += new DocumentEventContextHandler(DocumentEvents_OnDocumentEventClosed);

            StaticStyleManagerEvents.Instance.OnManagerInitialized += OnStyleManagerInitialized;

            EventManager em = _application.EventManager;
            // The annotation events are looked up by string key; if nothing is registered under
            // it, or the entry has another type, the four annotation handlers are never attached.
            AnnotationEvents annotationEvents = em["Catalyst-Events-Annotation"] as AnnotationEvents;
            if (null != annotationEvents)
            {
                annotationEvents.OnAdded += new BaseEventContextHandler<AnnotationEventContexts>(annotationEvents_OnAdded);
                annotationEvents.OnRemoved += new BaseEventContextHandler<AnnotationEventContexts>(annotationEvents_OnRemoved);
                annotationEvents.OnSourceUpdate += new BaseEventContextHandler<AnnotationEventContexts>(annotationEvents_OnSourceUpdate);
                annotationEvents.OnVisibilityChanged += new BaseEventContextHandler<AnnotationEventContexts>(annotationEvents_OnVisibilityChanged);
            }
        }

        void IPlugIn.OnDeactivate()
        {

            _application.EventManager.Remove(TwoDViewEventsInstance);

            ContextMenuEvents contextMenuEvents = _application.EventManager.ContextMenuEvents;

            // Removal with a new delegate works because delegates for the same method on the same
            // target compare equal.
            contextMenuEvents.OnContextMenuEventQuerySource -= new ContextMenuEventQuerySourceContextHandler(ContentMenuQuerySource);
            contextMenuEvents.OnContextMenuEventShow -= new ContextMenuEventShowContextHandler(contextMenuEvents_OnContextMenuEventShow);
            contextMenuEvents.OnContextMenuEventQueryContents -= new ContextMenuEventQueryContentsContextHandler(contextMenuEvents_OnContextMenuEventQueryContents);

            _application.EventManager.DocumentEvents.OnDocumentEventClosed -= new DocumentEventContextHandler(DocumentEvents_OnDocumentEventDeActivated);
            _application.EventManager.DocumentEvents.OnDocumentEventDeactivated -= new DocumentEventContextHandler(DocumentEvents_OnDocumentEventClosed);

            StaticStyleManagerEvents.Instance.OnManagerInitialized -= OnStyleManagerInitialized;

            // The same keyed lookup as in activation; when it returns null nothing was attached,
            // so skipping removal leaves nothing behind.
            EventManager em = _application.EventManager;
            AnnotationEvents annotationEvents = em["Catalyst-Events-Annotation"] as AnnotationEvents;
            if (null != annotationEvents)
            {
                annotationEvents.OnAdded -= new BaseEventContextHandler<AnnotationEventContexts>(annotationEvents_OnAdded);
                annotationEvents.OnRemoved -= new BaseEventContextHandler<AnnotationEventContexts>(annotationEvents_OnRemoved);
                annotationEvents.OnSourceUpdate -= new BaseEventContextHandler<AnnotationEventContexts>(annotationEvents_OnSourceUpdate);
                annotationEvents.OnVisibilityChanged -= new BaseEventContextHandler<AnnotationEventContexts>(annotationEvents_OnVisibilityChanged);
            }
        }

        void IPlugIn.OnCreateCommands()
        {
            // Sixteen commands are registered, each built with the same application; none are
            // removed in OnDestroyCommands.
            var commands = _application.CommandManager.Commands;
            commands.Add(new CommandForTest2D(_application));
            commands.Add(new CommandForToggleLineStyles(_application));
            commands.Add(new CommandForDebugData(_application));
            commands.Add(new CommandForLayersColor(_application));
            commands.Add(new CommandForLayerType(_application));
            commands.Add(new CommandForLayerWeight(_application));
            commands.Add(new CommandForLayerVisiblity(_application));
            commands.Add(new CommandStartLayerManager(_application));
            commands.Add(new CommandCommitLayerManager(_application));
            commands.Add(new CommandForLayerOpacity(_application));
            commands.Add(new CommandCancelLayerManager(_application));
            commands.Add(new Command2DViewInsert(_application));
            commands.Add(new Command2DViewUpdate(_application));
            commands.Add(new Command3DComponentInsert(_application));
            commands.Add(new CommandEditLayers(_application));
            commands.Add(new CommandForPadding(_application));            
        }

        void IPlugIn.OnDestroyCommands()
        {
        }

        void IPlugIn.OnCreateUI()
        {
            // The control context is looked up by another plug-in's identifier, and the result is
            // stored in a static field that UpdateStyleGallery reads.
            mControlContext = _application.ControlManager.ControlContexts[Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals.UniqueIdentifier];

            PageViewContext = View2DContext.Create(mControlContext, _application);

            CategoryViewSelection = TwoDViewSelectionCategory.Create(mControlContext, _application);

            GeneralUI.Create2DViewButton(mControlContext.ControlDefinitions, _application);

        }

        void IPlugIn.OnDestroyUI()
        {
        }

        /// <summary>
        /// Each read builds a new collection holding the single shared factory instance.
        /// </summary>
        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            get
            {
                RegisteredTypeFactories registeredTypeFactories = new RegisteredTypeFactories();
                registeredTypeFactories.Add(Factory.Instance);
                return registeredTypeFactories;
            }
        }

        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUi)
        {

        }

        /// <summary>
        /// Returning null reports that the plug-in has no framework settings.
        /// </summary>
        IFrameworkSettings IPlugIn.Settings
        {
            get { return null; }
        }

        #endregion


        #region Private Methods


        private void ContentMenuQuerySource(ContextMenuEventQuerySourceContext context)
        {
        }

        /// <summary>
        /// Picks the contextual ribbon category for a selection. IsAssignableFrom is true when the
        /// selected type is TwoDViewInstance itself or one of its base types or interfaces, so a
        /// set holding only object also matches. Once a type matches, the flag stops further
        /// checks, so the gallery is refilled at most once per call. With a match the selection
        /// category is returned, otherwise null.
        /// </summary>
        internal RibbonPageCategory GetContextualRibbonPage(Set<Type> uniqueTypes)
        {
            bool ribbonCategoryUpdated = false;

            foreach (Type type in uniqueTypes)
            {
                if (!ribbonCategoryUpdated)
                {
                    // Adding Tab to Core Selection,
                    if (type.IsAssignableFrom(typeof(TwoDViewInstance)))
                    {
                        ribbonCategoryUpdated = true;

                        UpdateStyleGallery(PageViewContext, typeof(TwoDViewInstance));

                    }
                }
            }

            if (ribbonCategoryUpdated)
            {
                return CategoryViewSelection;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Bound to the document-closed event. The category is removed only in the AFTER phase, and
        /// only when the ribbon has at least one page category.
        /// </summary>
        void DocumentEvents_OnDocumentEventDeActivated(DocumentEventContext context)
        {
            if (context.Timing == EventContextTiming.AFTER)
            {
                if (Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Count > 0)
                {
                    Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Remove(CategoryViewSelection);
                }
            }
        }


        /// <summary>
        /// Rebuilds the style gallery for the active illustration document. The gallery is found by
        /// group name and control name on the given page; if there is no illustration document or
        /// no gallery control, nothing changes.
        /// </summary>
        private void UpdateStyleGallery(RibbonPage ribbonPage, Type type)
        {
            var document = _application.ActiveDocument as Novastar.Components.Documents.Objects.IllustrationDocument;
            if (document == null)
            {
                return;
            }

            string boundName = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals.RibbonGroupAnnotationContext;
            string attachedName = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.CommandSetStyleFromGalleryItem;
            RibbonControlGallery ribbonControlGallery = ribbonPage.Groups[boundName].Controls[attachedName] as RibbonControlGallery;

            if (ribbonControlGallery == null)
            {
                return;
            }

            // The first gallery group is emptied before the style lookup, so a type without a
            // style collection ends up with an empty gallery rather than stale items.
            ribbonControlGallery.Groups[0].Items.Clear();

            var styleHandleCollection = document.StyleManager.GetStyleHandleCollection(type);
            if (styleHandleCollection == null)
            {
                return;
            }

            RibbonControlGalleryItem newControlGalleryItem;
            foreach (IStyleHandle styleHandle in styleHandleCollection)
            {
                // One gallery item is made per style handle, in collection order, and the handle
                // is stored in the item's Tag.
                newControlGalleryItem = Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.CreateControlForStyle(mControlContext.ControlDefinitions, styleHandle);
                newControlGalleryItem.Tag = styleHandle;
                ribbonControlGallery.Groups[0].Items.Add(newControlGalleryItem);
            }
        }


        // Add stylehandle to style collection after stylemanager has been initialized.
        private void OnStyleManagerInitialized(Autodesk.Catalyst.Components.Framework.Events.EventContext context)
        {
            // Only the active illustration document gets the default 2D view styles; events for
            // other or inactive documents are ignored.
            IllustrationDocument document = context.Document as IllustrationDocument;

            if (null == document)
            {
                return;
            }
            if (document != _application.ActiveDocument)
            {
                return;
            }

            Type t = context.Sender as Type;

            // The sender type is compared by simple name only, so any type named TwoDViewInstance
            // matches whatever its namespace.
            if (t != null && t.Name == typeof(TwoDViewInstance).Name)
            {
                document.StyleManager.AddStyleHandleCollection(TwoDViewStyleHandleCollection.CreateDefaultStyles(document.StyleManager));
            }

        }

        /// <summary>
        /// Runs only when both document and annotation are set and the active sheet is an
        /// illustration sheet; other annotation kinds pass through untouched.
        /// </summary>
        void annotationEvents_OnAdded(AnnotationEventContexts context)
        {
            if (null == context.Document || null == context.Annotation)
            {
                return;
            }
            IllustrationSheet activeSheet = context.Document.ActiveSheet as IllustrationSheet;
            if (null == activeSheet)
            {
                return;
            }
            
            if(context.Annotation is TwoDViewInstance)
            {
                IllustrationDocument doc = context.Document as IllustrationDocument;
                TwoDViewInstance view = context.Annotation as TwoDViewInstance;
                // Increments the document's count for the view's key, with a factory that supplies
                // the view's asset to IncrementKeyedAsset.
                doc.IncrementKeyedAsset<AnnotationAsset>(view.Key, () => { return view.Asset; }, context.Annotation);
                
            }
        }

        /// <summary>
        /// Mirrors annotationEvents_OnAdded, with the same guards.
        /// </summary>
        void annotationEvents_OnRemoved(AnnotationEventContexts context)
        {
            if (null == context.Document || null == context.Annotation)
            {
                return;
            }
            IllustrationSheet activeSheet = context.Document.ActiveSheet as IllustrationSheet;
            if (null == activeSheet)
            {
                return;
            }
            
            if(context.Annotation is TwoDViewInstance)
            {
                IllustrationDocument doc = context.Document as IllustrationDocument;
                TwoDViewInstance view = context.Annotation as TwoDViewInstance;
                // The flag is read by annotationEvents_OnVisibilityChanged; setting it here lets a
                // later visibility change, such as an undo, trigger a full rebuild.
                view.beenDeleted = true;
                // Decrements the keyed asset count for the view's key, undoing the increment made
                // when the view was added.
                doc.DecrementKeyedAsset<AnnotationAsset>(view.Key, context.Annotation);
                
            }                   
        }

        /// <summary>
        /// Bound to the document-deactivated event. It removes the selection category in every
        /// event phase once the ribbon has any categories.
        /// </summary>
        void DocumentEvents_OnDocumentEventClosed(DocumentEventContext context)
        {
            if (Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Count > 0)
            {
                Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Remove(CategoryViewSelection);
            }
        }

        /// <summary>
        /// Fills a layer-style context menu with color, line weight, opacity and line type
        /// controls, a separator and a recently-used list. If the first layer style is not a
        /// TwoDStyleInstance, nothing is added, and the show handler then has no controls from this
        /// plug-in.
        /// </summary>
        void contextMenuEvents_OnContextMenuEventQueryContents(ContextMenuEventQueryContentsContext context)
        {
            if (context.Source is ContextMenuLayerStyleSource)
            {
                ContextMenuLayerStyleSource layerStyleSource = context.Source as ContextMenuLayerStyleSource;
                TwoDStyleInstance layerStyle = layerStyleSource.LayerStyle.First as TwoDStyleInstance;

                if (null == layerStyle)
                    return;

                // Color Button.
                context.RibbonControls.Add(LayerContext.GetColorButtons(_application, layerStyle, null, layerStyleSource.ViewInstance as TwoDViewInstance));
                // Line Weight.
                context.RibbonControls.Add(LayerContext.GetLineWeightSplitButton(_application, layerStyle, layerStyleSource.ViewInstance as TwoDViewInstance));
                // Opacity Weight.
                context.RibbonControls.Add(LayerContext.GetOpacityButtons(_application, layerStyle, layerStyleSource.ViewInstance as TwoDViewInstance));
                // Line Type.
                context.RibbonControls.Add(LayerContext.GetLineTypeButtons(_application, layerStyle, layerStyleSource.ViewInstance as TwoDViewInstance));
                // Seperator.
                context.RibbonControls.Add(LayerContext.GetSeperator());
                // most recently used
                context.RibbonControls.Add(LayerContext.GetLineTypeRecentlyUsed(_application, layerStyle, layerStyleSource.ViewInstance as TwoDViewInstance));
            }
        }

        /// <summary>
        /// Shows the layer-style menu. It is placed at the parent rectangle when one is given,
        /// otherwise at the mouse position. Other sources leave the menu null, so nothing is shown.
        /// </summary>
        void contextMenuEvents_OnContextMenuEventShow(ContextMenuEventShowContext context)
        {
            MenuWindow menu = null;
            if (context.Source is ContextMenuLayerStyleSource)
            {
                ContextMenuLayerStyleSource layerStyleSource = context.Source as ContextMenuLayerStyleSource;

                if (context.ParentRectangle != Rectangle.Empty)
                {
                    menu = new LayerStyleMenu(context, layerStyleSource.LayerStyle, context.ParentRectangle);
                }
                else
                {
                    menu = new LayerStyleMenu(context, layerStyleSource.LayerStyle, context.MouseEventContext.MouseEventArgs.Location);
                }
            }
            if (null != menu)
            {
                ContextMenuEvents eventManager = _application.EventManager.ContextMenuEvents;
                RibbonControls ribbonControls = new RibbonControls();
                // A fresh control list is handed to every query-contents subscriber, including
                // contextMenuEvents_OnContextMenuEventQueryContents, and they fill it in place.
                ContextMenuEventQueryContentsContext queryContext = new ContextMenuEventQueryContentsContext(ribbonControls, context.Source, context.Trigger, context.Window);
                eventManager.FireQueryContents(queryContext);

                // An empty result means no subscriber contributed, and the menu is left unshown.
                if (ribbonControls.Count > 0)
                {
                    menu.SetRibbonControls(ribbonControls);
                    menu.Show();
                }
            }
        }


        /// <summary>
        /// Refreshes a 2D view's browser after its source changes. The annotation node is removed,
        /// model-node sick states are recomputed, and then the annotation is added back so its node
        /// reflects the new state. Finally the browser is invalidated and the document redrawn. A
        /// view without a browser is skipped.
        /// </summary>
        void annotationEvents_OnSourceUpdate(AnnotationEventContexts context)
        {
            TwoDViewInstance view = context.Annotation as TwoDViewInstance;
            if (null != view)
            {
                if (view.Browser != null)
                {
                    view.Browser.BrowserTree.AnnotationRootNode.RemoveAnnotation(context.Annotation);

                    // Update sick states because of changes 
                    view.Browser.BrowserTree.ModelRootNode.UpdateNodeSickState();

                    view.Browser.BrowserTree.AnnotationRootNode.AddAnnotation(context.Annotation);
                    view.Browser.Invalidate();
                    view.Browser.Document.Draw();
                }
            }
        }

        // Only here to fix broken Toggling when Deleting then undoing
        // Alternative is to Toggle Off, Move, Toggle On.
        void annotationEvents_OnVisibilityChanged(AnnotationEventContexts context)
        {
            // if we are undoing a delete, then we need to redraw just to fix stuff properly
            if (context.Annotation is TwoDViewInstance)
            {
                TwoDViewInstance view = context.Annotation as TwoDViewInstance;
                // True only after annotationEvents_OnRemoved flagged this view. The flag is
                // cleared first, so the forced rebuild happens once per removal.
                if (view.beenDeleted == true)
                {
                    view.beenDeleted = false;
                    
                    // The annotation is wrapped as a display-node path, and its graphics factory
                    // gets a ForceFull update request, which rebuilds its graphics in full.
                    TypedPathedObject<IDisplayNode, IDisplayNode> input = new TypedPathedObject<IDisplayNode, IDisplayNode>(context.Annotation);
                    DisplayNodeGraphicsFactoryUpdateRequest request_ToppNode = 
                        new DisplayNodeGraphicsFactoryUpdateRequest(input, UpdateFlags.ForceFull);
                    input.Object.GraphicsFactory.Update(request_ToppNode);
                    
                    
                }
                
            }
        }

        #endregion

        /// <summary>
        /// Set once in OnActivate. Every later member uses it without a null check, so they rely on
        /// activation having succeeded.
        /// </summary>
        private Application _application;
        /// <summary>
        /// Static and shared across instances. It stays null until OnCreateUI runs, and
        /// UpdateStyleGallery reads its control definitions.
        /// </summary>
        private static ControlContext mControlContext  = null;
    }
}
