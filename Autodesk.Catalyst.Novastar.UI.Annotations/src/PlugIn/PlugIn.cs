/*
 * Connects the annotations feature to the host application through the IPlugIn contract: it
 * reports a fixed identifier and flags, hooks its handlers to host events on activation, unhooks
 * them on deactivation, and fills the host's command collection. OnActivate stores the host in
 * mApplication, and OnDeactivate and OnCreateCommands both read that field, so OnActivate has to
 * run first. Events come from two sources: typed properties on the event manager and the
 * application, and string-keyed lookups in the event manager for annotation, detail-view and
 * component-instance events. Every handler added in OnActivate has a matching removal in
 * OnDeactivate.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Annotations;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Annotations.Events;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Novastar.UI.Annotations.Commands;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Shapes;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Modifiers;
using Autodesk.Catalyst.Components.OverlayControls;
using Autodesk.Catalyst.Novastar.Components.Documents;
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Novastar.UI.Commands;
using Autodesk.Catalyst.Novastar.Components.Dimensions;
namespace Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn
{
    /// <summary>
    /// Annotations plug-in.
    /// </summary>
    public partial class PlugIn : IPlugIn
    {
        #region IPlugIn Members


        /// <summary>
        /// Explicit interface implementation, so the host reaches it only through an IPlugIn
        /// reference; it hands back the shared Globals value rather than holding its own copy.
        /// </summary>
        string IPlugIn.UniqueIdentifier
        {
            get
            {
                return Globals.UniqueIdentifier;
            }
        }


        /// <summary>
        /// Returns the same flag value on every call; nothing in the plug-in's state changes it.
        /// </summary>
        PlugInFlags IPlugIn.Flags
        {
            get
            {
                return PlugInFlags.Smart;
            }
        }


        /// <summary>
        /// Keeps the host in mApplication and subscribes every handler the plug-in needs; each
        /// subscription here has a counterpart in OnDeactivate, so adding one means adding its
        /// removal there as well.
        /// </summary>
        void IPlugIn.OnActivate(IApplication application)
        {
            // The as cast yields null when the host is not an Application, and the first
            // subscription below then throws a NullReferenceException, so only an Application host
            // can activate this plug-in.
            mApplication = application as Application;
            // Selection, mouse, context-menu, clipboard, delete and document events are reached
            // through typed properties, so no lookup can fail here once mApplication is set.
            mApplication.EventManager.SelectionEvents.OnSelectionEventSelectPermitted += new SelectionEventQueryContextHandler(SelectionEvents_OnSelectionEventSelectPermitted);
            mApplication.EventManager.SelectionEvents.OnSelectionEventQueryRibbonCategories += new SelectionEventQueryRibbonCategoriesHandler(SelectionEvents_OnSelectionEventQueryRibbonCategories);
            mApplication.EventManager.SelectionEvents.OnSelectionEventDragPermitted += new DragEventQueryContextHandler(SelectionEvents_OnSelectionEventDragPermitted);
            mApplication.EventManager.MouseEvents.OnMouseEventDoubleClick += new MouseEventContextHandler(MouseEvents_OnMouseEventDoubleClick);
            mApplication.EventManager.SelectionEvents.OnSelectionEventPreSelect += new SelectionEventContextHandler(SelectionEvents_OnSelectionEventPreSelect);
            mApplication.EventManager.ContextMenuEvents.OnContextMenuEventQueryContents += new ContextMenuEventQueryContentsContextHandler(ContextMenuEvents_OnContextMenuEventQueryContents);
            mApplication.EventManager.ContextMenuEvents.OnContextMenuEventShow += new ContextMenuEventShowContextHandler(ContextMenuEvents_OnContextMenuEventShow);
            mApplication.EventManager.SelectionEvents.OnSelectionEventQueryHighlightAdorner += new SelectionEventQueryAdornerHandler(SelectionEvents_OnSelectionEventQueryHighlightAdorner);
            mApplication.EventManager.SelectionEvents.OnSelectionEventQuerySelectionAdorner += new SelectionEventQueryAdornerHandler(SelectionEvents_OnSelectionEventQuerySelectionAdorner);
            mApplication.ApplicationEvents.OnApplicationEventClipboardCopy += new ApplicationEventClipboardCopyContextHandler(ApplicationEvents_OnApplicationEventClipboardCopy);
            mApplication.ApplicationEvents.OnApplicationEventClipboardPaste += new ApplicationEventClipboardPasteContextHandler(ApplicationEvents_OnApplicationEventClipboardPaste);
            mApplication.ApplicationEvents.OnApplicationEventDelete += new ApplicationEventDeleteContextHandler(ApplicationEvents_OnApplicationEventDelete);
            mApplication.ApplicationEvents.OnApplicationEventDeletePermitted += new ApplicationEventDeleteQueryContextHandler(ApplicationEvents_OnApplicationEventDeletePermitted);
            mApplication.EventManager.DocumentEvents.OnDocumentEventActivated += new DocumentEventContextHandler(DocumentEvents_OnDocumentEventActivated);
            mApplication.EventManager.DocumentEvents.OnDocumentEventDeactivated += new DocumentEventContextHandler(DocumentEvents_OnDocumentEventDeActivated);
            mApplication.EventManager.DocumentEvents.OnDocumentEventClosed += new DocumentEventContextHandler(DocumentEvents_OnDocumentEventClosed);
            mApplication.EventManager.DocumentEvents.OnDocumentEventUpdated += new DocumentUpdateEventContextHandler(documentEvents_OnDocumentEventUpdated);
            mApplication.EventManager.DocumentEvents.OnDocumenteEventNewReady += new DocumentNewEventContextHandler(DocumentEvents_OnDocumentEventNewReady);
            // This event set is read through the static Application.ApplicationInstance rather
            // than mApplication, by string key; if the key is absent the as cast gives null and
            // the next line throws.
            ComponentInstanceEvents componentInstanceEvents = Application.ApplicationInstance.EventManager["Catalyst-Events-ComponentInstance"] as ComponentInstanceEvents;
            componentInstanceEvents.OnComponentInstanceEventRemoved += new ComponentInstanceEventContextHandler(componentInstanceEvents_OnComponentInstanceEventRemoved);


            // Local alias for the event manager used by the keyed lookups and the window event
            // below.
            EventManager em = mApplication.EventManager;
            // Keyed lookup of annotation events; the key has to match the one used in
            // OnDeactivate, or the removal there would act on a different object.
            AnnotationEvents ans = em["Catalyst-Events-Annotation"] as AnnotationEvents;
            ans.OnAdded += new BaseEventContextHandler<AnnotationEventContexts>(annotationEvents_OnAdded);
            ans.OnRemoved += new BaseEventContextHandler<AnnotationEventContexts>(annotationEvents_OnRemoved);

            // Detail-view snapshot creation and deletion are hooked here, under a key distinct
            // from the annotation one.
            DetailViewEvents dve = em["Catalyst-Events-DetailViewEvents"] as DetailViewEvents;
            dve.DetailViewSnapshotCreated += new BaseEventContextHandler<DetailViewEventContexts>(detailViewEvents_DetailViewSnapshotCreated);
            dve.DetailViewSnapshotDeleted += new BaseEventContextHandler<DetailViewEventContexts>(detailViewEvents_DetailViewSnapshotDeleted);

            // Window resize is the last subscription; it comes through a typed property, unlike
            // the two keyed sets above.
            em.WindowEvents.OnWindowEventSizeChanged += new WindowEventContextHandler(windowEvents_OnWindowEventSizeChanged);
        }


        /// <summary>
        /// Detaches every handler attached in OnActivate; it relies on mApplication from that call,
        /// so running it without a prior activation throws.
        /// </summary>
        void IPlugIn.OnDeactivate()
        {
            // Removing with a freshly built delegate works because C# delegate equality compares
            // target and method, so it matches the one added earlier; the order of removals
            // differs from OnActivate and does not matter.
            mApplication.EventManager.SelectionEvents.OnSelectionEventQueryRibbonCategories -= new SelectionEventQueryRibbonCategoriesHandler(SelectionEvents_OnSelectionEventQueryRibbonCategories);
            mApplication.EventManager.SelectionEvents.OnSelectionEventSelectPermitted -= new SelectionEventQueryContextHandler(SelectionEvents_OnSelectionEventSelectPermitted);
            mApplication.EventManager.SelectionEvents.OnSelectionEventDragPermitted -= new DragEventQueryContextHandler(SelectionEvents_OnSelectionEventDragPermitted);
            mApplication.EventManager.MouseEvents.OnMouseEventDoubleClick -= new MouseEventContextHandler(MouseEvents_OnMouseEventDoubleClick);
            mApplication.EventManager.SelectionEvents.OnSelectionEventPreSelect -= new SelectionEventContextHandler(SelectionEvents_OnSelectionEventPreSelect);
            mApplication.EventManager.SelectionEvents.OnSelectionEventQueryHighlightAdorner -= new SelectionEventQueryAdornerHandler(SelectionEvents_OnSelectionEventQueryHighlightAdorner);
            mApplication.EventManager.SelectionEvents.OnSelectionEventQuerySelectionAdorner -= new SelectionEventQueryAdornerHandler(SelectionEvents_OnSelectionEventQuerySelectionAdorner);
            mApplication.EventManager.ContextMenuEvents.OnContextMenuEventQueryContents -= new ContextMenuEventQueryContentsContextHandler(ContextMenuEvents_OnContextMenuEventQueryContents);
            mApplication.EventManager.ContextMenuEvents.OnContextMenuEventShow -= new ContextMenuEventShowContextHandler(ContextMenuEvents_OnContextMenuEventShow);
            mApplication.ApplicationEvents.OnApplicationEventClipboardCopy -= new ApplicationEventClipboardCopyContextHandler(ApplicationEvents_OnApplicationEventClipboardCopy);
            mApplication.ApplicationEvents.OnApplicationEventClipboardPaste -= new ApplicationEventClipboardPasteContextHandler(ApplicationEvents_OnApplicationEventClipboardPaste);
            mApplication.ApplicationEvents.OnApplicationEventDelete -= new ApplicationEventDeleteContextHandler(ApplicationEvents_OnApplicationEventDelete);
            mApplication.ApplicationEvents.OnApplicationEventDeletePermitted -= new ApplicationEventDeleteQueryContextHandler(ApplicationEvents_OnApplicationEventDeletePermitted);
            mApplication.EventManager.DocumentEvents.OnDocumentEventActivated -= new DocumentEventContextHandler(DocumentEvents_OnDocumentEventActivated);
            mApplication.EventManager.DocumentEvents.OnDocumentEventDeactivated -= new DocumentEventContextHandler(DocumentEvents_OnDocumentEventDeActivated);
            mApplication.EventManager.DocumentEvents.OnDocumentEventClosed -= new DocumentEventContextHandler(DocumentEvents_OnDocumentEventClosed);
            mApplication.EventManager.DocumentEvents.OnDocumentEventUpdated -= new DocumentUpdateEventContextHandler(documentEvents_OnDocumentEventUpdated);
            mApplication.EventManager.DocumentEvents.OnDocumenteEventNewReady -= new DocumentNewEventContextHandler(DocumentEvents_OnDocumentEventNewReady);
            // Looked up again by the same key and through the same static instance as in
            // OnActivate, so the removal reaches the object that received the subscription.
            ComponentInstanceEvents componentInstanceEvents = Application.ApplicationInstance.EventManager["Catalyst-Events-ComponentInstance"] as ComponentInstanceEvents;
            // The qualified name resolves to the same delegate type used at subscription; the
            // spelling differs but the handler matches.
            componentInstanceEvents.OnComponentInstanceEventRemoved -= new Catalyst.Components.Model.Events.ComponentInstanceEventContextHandler(componentInstanceEvents_OnComponentInstanceEventRemoved);


            // Same alias and keyed lookups as in OnActivate; each key must stay identical in both
            // methods for the handlers to come off.
            EventManager em = mApplication.EventManager;
            AnnotationEvents ans = em["Catalyst-Events-Annotation"] as AnnotationEvents;
            ans.OnAdded -= new BaseEventContextHandler<AnnotationEventContexts>(annotationEvents_OnAdded);
            ans.OnRemoved -= new BaseEventContextHandler<AnnotationEventContexts>(annotationEvents_OnRemoved);

            // Both snapshot handlers are removed from the detail-view event set found under the
            // same key.
            DetailViewEvents dve = em["Catalyst-Events-DetailViewEvents"] as DetailViewEvents;
            dve.DetailViewSnapshotCreated -= new BaseEventContextHandler<DetailViewEventContexts>(detailViewEvents_DetailViewSnapshotCreated);
            dve.DetailViewSnapshotDeleted -= new BaseEventContextHandler<DetailViewEventContexts>(detailViewEvents_DetailViewSnapshotDeleted);

            // Final removal, mirroring the final subscription in OnActivate.
            em.WindowEvents.OnWindowEventSizeChanged -= new WindowEventContextHandler(windowEvents_OnWindowEventSizeChanged);
        }


        /// <summary>
        /// Builds one instance of each annotation command, passing mApplication to each
        /// constructor, and adds it to the host's command collection; it depends on OnActivate
        /// having set mApplication.
        /// </summary>
        void IPlugIn.OnCreateCommands()
        {
            CommandManager manager = mApplication.CommandManager;
            // Written with its full name because inside this namespace the bare word Commands
            // resolves to the plug-in's own Commands namespace, as the Halo entries below show,
            // not to this collection type.
            Autodesk.Catalyst.Components.Framework.Objects.Commands commands = manager.Commands;
            // Creation commands for callouts, labels, image annotations, detail views and arrows
            // come first; the formatting, layout and editing commands follow.
            commands.Add(new CommandCallout(mApplication));
            commands.Add(new CommandForCreateLabel(mApplication));
            commands.Add(new CommandImageLabel(mApplication));
            commands.Add(new CommandImageCallout(mApplication));
            commands.Add(new CommandCreateDetailView(mApplication));
            commands.Add(new CommandCreateLinearArrow(mApplication));
            commands.Add(new CommandCreateCircularArrow(mApplication));
            commands.Add(new CommandCreateArrowForMotion(mApplication));
            commands.Add(new CommandDelete(mApplication));
            commands.Add(new CommandHorizontalAlignment(mApplication));
            commands.Add(new CommandVerticalAlignment(mApplication));
            commands.Add(new CommandAutoFit(mApplication));
            commands.Add(new CommandAutoAnnotateHorizontal(mApplication));
            commands.Add(new CommandAutoAnnotateVertical(mApplication));
            commands.Add(new CommandAutoAnnotateSquare(mApplication));
            commands.Add(new CommandEditArrowhead(mApplication));
            commands.Add(new CommandEditHeadShape(mApplication));
            commands.Add(new CommandEditLeader(mApplication));
            // Font, line and fill commands each receive the same application reference as the
            // rest.
            commands.Add(new CommandFontBold(mApplication));
            commands.Add(new CommandFontItalic(mApplication));
            commands.Add(new CommandFontUnderline(mApplication));
            commands.Add(new CommandFontFamilys(mApplication));
            commands.Add(new CommandFontSizes(mApplication));
            commands.Add(new CommandFontColors(mApplication));
            commands.Add(new CommandLineWeight(mApplication));
            commands.Add(new CommandLineColor(mApplication));
            commands.Add(new CommandLineBorder(mApplication));
            commands.Add(new CommandFillColor(mApplication));
            commands.Add(new CommandForAssociateProperty(mApplication));
            commands.Add(new CommandAutoLayoutHorizontal(mApplication));
            commands.Add(new CommandAutoLayoutVertical(mApplication));
            commands.Add(new CommandAutoLayoutSquare(mApplication));
            commands.Add(new CommandEditText(mApplication));
            commands.Add(new CommandReSize(mApplication));
            commands.Add(new CommandChangeImage(mApplication));
            commands.Add(new CommandLockAspectRatio(mApplication));
            // Detail-view activation, exit, focus locking, association, sync and scaling are
            // separate commands, each added once.
            commands.Add(new CommandActivateDetailView(mApplication));
            commands.Add(new CommandExitDetailView(mApplication));
            commands.Add(new CommandLockDetailViewFocalPoint(mApplication));
            commands.Add(new CommandAssociateDetailView(mApplication));
            commands.Add(new CommandSyncDetailView(mApplication));
            commands.Add(new CommandScaleDetailView(mApplication));
            commands.Add(new CommandKeepOnTop(mApplication));
            commands.Add(new CommandLockPosition(mApplication));
            commands.Add(new CommandFlipDirection(mApplication));
            commands.Add(new CommandArrowPosition(mApplication));
            commands.Add(new CommandArrowAlign(mApplication));
            commands.Add(new CommandArrowDoubleHead(mApplication));
            // Parts-list creation is registered twice, as distinct command classes, one named for
            // the context menu and one for the ribbon.
            commands.Add(new CommandCreatePartsListForContextMenu(mApplication));
            commands.Add(new CommandCreatePartsListForRibbon(mApplication));
            commands.Add(new CommandEditTableAnnotation(mApplication));
            commands.Add(new CommandAutoBalloon(mApplication));
            commands.Add(new CommandPublishOffCanvas(mApplication));
            commands.Add(new CommandExportTableAnnotation(mApplication));
            commands.Add(new CommandActivePreviewDetailView(mApplication));
            commands.Add(new CommandExitPreviewDetailView(mApplication));
            commands.Add(new CommandTableAnnotationAlignment(mApplication));
            // Commands.Halo is resolved relative to the enclosing namespace, so it names a
            // sub-namespace of the plug-in's own Commands namespace.
            commands.Add(new Commands.Halo.CommandHalo(mApplication));
            commands.Add(new Commands.Halo.CommandHaloGap(mApplication));
            // Qualified path starting at Novastar, which resolves through the enclosing Autodesk
            // namespace to the plug-in's own Commands namespace.
            commands.Add(new Novastar.UI.Annotations.Commands.CommandShowAssetForm(mApplication));
            commands.Add(new Novastar.UI.Annotations.Commands.CommandImagesReplace(mApplication));
            commands.Add(new CommandAssetRedefine(mApplication));
            // After registration, the cut command is fetched by its shared name from the same
            // collection; the indexer can give null, so the flag is only cleared when the command
            // exists.
            Command command = mApplication.CommandManager.Commands[Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandCut];
            if (command != null)
                command.Suspended = false;
        }


        /// <summary>
        /// Does no work; commands added in OnCreateCommands are not removed here.
        /// </summary>
        void IPlugIn.OnDestroyCommands()
        {
        }

        #endregion
    }
}
