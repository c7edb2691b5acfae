/*
 * Keeps the browser heads-up display's tree in step with its document by handling selection,
 * model, annotation, dimension, section, saved-selection, snapshot, window, asset and file events.
 * Begin calls Advise, which hooks every handler once behind a flag, and UnAdvise detaches them
 * again. Most handlers drop events for other documents, then edit the matching tree nodes or
 * repopulate the tree, clear or invalidate the HUD and redraw. A suspend counter, raised by
 * PushSuspend and lowered by PopSuspend, mutes many handlers during nested work. After a document
 * update, UpdateBrowserTree marks nodes added, changed or removed, and ResetTreeNodeIcon later
 * restores plain icons and prunes cleared nodes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.Browser.PlugIn;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.Commands;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Names;
using TreeNode = Autodesk.Catalyst.Components.OverlayControls.Controls.TreeNode;

namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    /// <summary>
    /// The behavior of BrowserHUD
    /// </summary>
    public class BrowserHUDBehavior : HeadsUpDisplayBehavior
    {
        #region Private Members
        /// <summary>
        /// the BrowserHUD which this behavior used to
        /// </summary>
        private BrowserHUD mBrowserHUD = null;

        /// <summary>
        /// the count of suspension
        /// </summary>
        private int mSuspendCount = 0;

        /// <summary>
        /// registered events
        /// </summary>
        private bool mRegisteredEvents = false;

        #endregion

        #region Construtor
        /// <summary>
        /// the construction function
        /// </summary>
        /// <param name="browser">a BrowserHUD parameter</param>
        public BrowserHUDBehavior(BrowserHUD browser)
            : base(browser)
        {
            // The HUD is kept with its concrete BrowserHUD type so the handlers can reach
            // BrowserTree, ClearCache, Invalidate, Window and OnResize directly. The same object
            // is also handed to the base constructor, and the handlers use the base's
            // HeadsUpDisplay.IsShowing to decide whether to act.
            mBrowserHUD = browser;
        }
        #endregion

        #region Internal Interfaces
        /// <summary>
        /// Get whether is suspended
        /// </summary>
        internal bool Suspended
        {
            get
            {
                // Suspension is a count rather than a flag, so nested suspensions compose. For
                // example, two PushSuspend calls raise the count to 2, and one PopSuspend leaves
                // it at 1, which still reads as suspended. Only the second pop brings the count
                // back to 0 and lets the handlers that test this property react again.
                return mSuspendCount > 0;
            }
        }

        /// <summary>
        /// Plus one in suspend count
        /// </summary>
        public void PushSuspend()
        {
            // Each PushSuspend is meant to be undone by a matching PopSuspend. In this class they
            // are paired in three places: around SelectionSet.Add in the select handler, across
            // the Before and After timings of a hidden file open, and across a snapshot being
            // deactivated and the next one being activated.
            ++mSuspendCount;
        }

        /// <summary>
        /// Minus one in suspend count
        /// </summary>
        public void PopSuspend()
        {
            // The count is not clamped. Suspended reads true only while the count stays above
            // zero.
            --mSuspendCount;
        }

        /// <summary>
        /// Advise
        /// </summary>
        private void Advise()
        {
            // The flag makes Advise idempotent. A second Begin therefore adds no duplicate
            // subscriptions; a multicast delegate that held the same handler twice would run it
            // twice for every event.
            if (mRegisteredEvents)
            {
                return;
            }
            // Most event sources are looked up by string key in the application's event manager
            // and cast with as. UnAdvise repeats the same lookups, so it detaches from the same
            // source objects that this method attaches to.
            EventManager eventManager = mBrowserHUD.Document.Application.EventManager;
            Autodesk.Catalyst.Components.Model.Events.AnnotationEvents annotationEvents = eventManager["Catalyst-Events-Annotation"] as Autodesk.Catalyst.Components.Model.Events.AnnotationEvents;
            Autodesk.Catalyst.Components.Model.Events.ComponentInstanceEvents componentInstanceEvents = eventManager["Catalyst-Events-ComponentInstance"] as Autodesk.Catalyst.Components.Model.Events.ComponentInstanceEvents;
            Autodesk.Catalyst.Components.Framework.Events.SelectionEvents SelectionEvents = eventManager.SelectionEvents;
            Autodesk.Catalyst.Components.Model.Events.SectionPlaneEvents sectionplaneEvents = eventManager["Catalyst-Events-SectionPlane"] as Autodesk.Catalyst.Components.Model.Events.SectionPlaneEvents;
            Autodesk.Catalyst.Components.Model.Events.SectionGroupEvents sectiongroupEvents = eventManager["Catalyst-Events-SectionGroup"] as Autodesk.Catalyst.Components.Model.Events.SectionGroupEvents;
            Autodesk.Catalyst.Components.Model.Events.SectionGroupIncludedInstanceEvents instanceEvents = eventManager["Catalyst-Events-SectionGroupIncludedInstance"] as Autodesk.Catalyst.Components.Model.Events.SectionGroupIncludedInstanceEvents;
            Autodesk.Catalyst.Components.Model.Events.TableViewEvents tableViewEvents = eventManager[Autodesk.Catalyst.Components.Model.PlugIn.Globals.RegisteredEvents.TableViewEvents.UniqueId] as Autodesk.Catalyst.Components.Model.Events.TableViewEvents;
            Autodesk.Catalyst.Components.Annotations.Events.TableAnnotationEvents tableAnnotationEvents = eventManager["Catalyst-Events-TableAnnotationEvents"] as Autodesk.Catalyst.Components.Annotations.Events.TableAnnotationEvents;
            Autodesk.Catalyst.Components.Interfaces.Events.SickObjectEvents sickObjectEvents = eventManager["Catalyst-Events-SickObjects"] as Autodesk.Catalyst.Components.Interfaces.Events.SickObjectEvents;
            Autodesk.Catalyst.Components.Model.Events.DimensionEvents dimensionEvents = eventManager["Catalyst-Events-Dimension"] as Autodesk.Catalyst.Components.Model.Events.DimensionEvents;

            // Every subscription uses a new delegate instance. UnAdvise can still remove them with
            // fresh instances, because delegate removal matches on target object and method, not
            // on the delegate instance itself.
            SelectionEvents.OnSelectionEventSelect += new SelectionEventContextHandler(selectionEvents_OnSelectionEventSelect);
            SelectionEvents.OnSelectionEventUnSelect += new SelectionEventContextHandler(selectionEvents_OnSelectionEventUnSelect);
            SelectionEvents.OnSelectionEventPreSelect += new SelectionEventContextHandler(selectionEvents_OnSelectionEventPreSelect);
            SelectionEvents.OnSelectionEventUnPreSelect += new SelectionEventContextHandler(selectionEvents_OnSelectionEventUnPreSelect);
            SelectionEvents.OnSelectionEventUnPreSelectPermitted += new SelectionEventQueryContextHandler(selectionEvents_OnSelectionEventUnPreSelectPermitted);
            SelectionEvents.OnSelectionEventQueryMultiselect += new SelectionEventQueryMultiselectContextHandler(selectionEvents_OnSelectionEventQueryMultiselect);
            SelectionEvents.OnSelectionEventSelectEmpty += new SelectionEventContextHandler(selectionEvents_OnSelectionEventSelectEmpty);
            componentInstanceEvents.OnComponentInstanceEventAdded += new Autodesk.Catalyst.Components.Model.Events.ComponentInstanceEventContextHandler(componentInstanceEvents_OnComponentInstanceEventAdded);
            componentInstanceEvents.OnComponentInstanceEventRemoved += new Autodesk.Catalyst.Components.Model.Events.ComponentInstanceEventContextHandler(componentInstanceEvents_OnComponentInstanceEventRemoved);
            componentInstanceEvents.OnComponentInstanceEventVisibilityChanged += new Autodesk.Catalyst.Components.Model.Events.ComponentInstanceEventContextHandler(componentInstanceEvents_OnComponentInstanceEventVisibilityChanged);
            componentInstanceEvents.OnComponentInstanceEventSourceFileStateChanged += new Autodesk.Catalyst.Components.Model.Events.ComponentInstanceEventContextHandler(componentInstanceEvents_OnComponentInstanceEventSourceFileStateChanged);
            annotationEvents.OnAdded += new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.AnnotationEventContexts>(annotationEvents_OnAdded);
            annotationEvents.OnRemoved += new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.AnnotationEventContexts>(annotationEvents_OnRemoved);
            annotationEvents.OnVisibilityChanged += new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.AnnotationEventContexts>(annotationEvents_OnVisibilityChanged);
            dimensionEvents.OnAdded += new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.DimensionEventContexts>(dimensionEvents_OnAdded);
            dimensionEvents.OnRemoved += new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.DimensionEventContexts>(dimensionEvents_OnRemoved);
            tableAnnotationEvents.OnPublishOffCanvas += new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.AnnotationEventContexts>(annotationEvents_OnPublishOffCanvas);
            (mBrowserHUD.Document as Components.Documents.Objects.IllustrationDocument).AssetEvents.OnAssetUpdated += new Components.Documents.Events.AssetEventHandler(AssetEvents_OnAssetUpdated);
            eventManager.WindowEvents.OnWindowEventSizeChanged += new WindowEventContextHandler(windowEvents_OnWindowEventSizeChanged);
            mBrowserHUD.Application.EventManager.SnapshotEvents.OnSnapshotActivated += new SnapshotConfigurationEventHandler(SnapshotEvents_OnViewActivated);
            mBrowserHUD.Application.EventManager.SnapshotEvents.OnSnapshotDeactivated += new SnapshotConfigurationEventHandler(SnapshotEvents_OnSnapshotDeactivated);
            eventManager.DocumentEvents.OnDocumentEventFileTranslation += new DocumentTranslationContextHandler(DocumentEvents_OnDocumentEventFileTranslation);
            eventManager.DocumentEvents.OnDocumentEventUpdated += new DocumentUpdateEventContextHandler(DocumentEvents_OnDocumentEventUpdated);
            
            Autodesk.Catalyst.Components.Framework.Events.SavedSelectionEvents savedSelectionEvents = eventManager.SavedSelectionEvents;
            savedSelectionEvents.OnSavedSelectionAdded += new SavedSelectionSetEventHandler(savedSelectionEvents_OnSavedSelectionAdded);
            savedSelectionEvents.OnSavedSelectionRemoved += new SavedSelectionSetEventHandler(savedSelectionEvents_OnSavedSelectionRemoved);
            savedSelectionEvents.OnSavedSelectionActivated += new SavedSelectionSetEventHandler(savedSelectionEvents_OnSavedSelectionActivated);
            savedSelectionEvents.OnSavedSelectionRefined += new SavedSelectionSetEventHandler(savedSelectionEvents_OnSavedSelectionRefined);
            savedSelectionEvents.OnSavedSelectionItemAdded += new SavedSelectionSetEventHandler(savedSelectionEvents_OnSavedSelectionItemAdded);
            savedSelectionEvents.OnSavedSelectionItemRemoved += new SavedSelectionSetEventHandler(savedSelectionEvents_OnSavedSelectionItemRemoved);
            sectionplaneEvents.OnAdded += new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.SectionPlaneEventContexts>(sectionPlaneEvents_OnAdded);
            sectionplaneEvents.OnRemoved += new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.SectionPlaneEventContexts>(sectionPlaneEvents_OnRemoved);
            sectionplaneEvents.OnVisibilityChanged += new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.SectionPlaneEventContexts>(sectionPlaneEvents_OnVisibilityChanged);
            sectiongroupEvents.OnAdded += new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.SectionGroupEventContexts>(sectionGroupEvents_OnAdded);
            sectiongroupEvents.OnRemoved += new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.SectionGroupEventContexts>(sectionGroupEvents_OnRemoved);
            sectiongroupEvents.OnVisibilityChanged += new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.SectionGroupEventContexts>(sectionGroupEvents_OnVisibilityChanged);
            instanceEvents.OnInstancesChanged += new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.SectionGroupIncludedInstanceContext>(sectionGroupInstanceEvents_OnInstancesChanged);
            sickObjectEvents.OnSickObjectSickStateChanged += new Autodesk.Catalyst.Components.Interfaces.Events.SickObjectEventHandler(SickObjectEvents_OnSickObjectSickStateChanged);
            
            // UnAdvise reads this flag to decide whether there is anything to detach. The flag is
            // set only after the last subscription line has run.
            mRegisteredEvents = true;
        }

        /// <summary>
        /// UnAdvise
        /// </summary>
        internal void UnAdvise()
        {
            // If Advise never ran, or UnAdvise already ran, the method returns here and touches no
            // event source.
            if (!mRegisteredEvents)
            {
                return;
            }
            EventManager eventManager = mBrowserHUD.Document.Application.EventManager;
            Autodesk.Catalyst.Components.Model.Events.AnnotationEvents annotationEvents = eventManager["Catalyst-Events-Annotation"] as Autodesk.Catalyst.Components.Model.Events.AnnotationEvents;
            Autodesk.Catalyst.Components.Model.Events.ComponentInstanceEvents componentInstanceEvents = eventManager["Catalyst-Events-ComponentInstance"] as Autodesk.Catalyst.Components.Model.Events.ComponentInstanceEvents;
            Autodesk.Catalyst.Components.Framework.Events.SelectionEvents SelectionEvents = eventManager.SelectionEvents;
            Autodesk.Catalyst.Components.Model.Events.SectionPlaneEvents sectionplaneEvents = eventManager["Catalyst-Events-SectionPlane"] as Autodesk.Catalyst.Components.Model.Events.SectionPlaneEvents;
            Autodesk.Catalyst.Components.Model.Events.SectionGroupEvents sectiongroupEvents = eventManager["Catalyst-Events-SectionGroup"] as Autodesk.Catalyst.Components.Model.Events.SectionGroupEvents;
            Autodesk.Catalyst.Components.Model.Events.SectionGroupIncludedInstanceEvents instanceEvents = eventManager["Catalyst-Events-SectionGroupIncludedInstance"] as Autodesk.Catalyst.Components.Model.Events.SectionGroupIncludedInstanceEvents;
            Autodesk.Catalyst.Components.Model.Events.TableViewEvents tableViewEvents = eventManager[Autodesk.Catalyst.Components.Model.PlugIn.Globals.RegisteredEvents.TableViewEvents.UniqueId] as Autodesk.Catalyst.Components.Model.Events.TableViewEvents;
            Autodesk.Catalyst.Components.Annotations.Events.TableAnnotationEvents tableAnnotationEvents = eventManager["Catalyst-Events-TableAnnotationEvents"] as Autodesk.Catalyst.Components.Annotations.Events.TableAnnotationEvents;
            Autodesk.Catalyst.Components.Interfaces.Events.SickObjectEvents sickObjectEvents = eventManager["Catalyst-Events-SickObjects"] as Autodesk.Catalyst.Components.Interfaces.Events.SickObjectEvents;
            Autodesk.Catalyst.Components.Model.Events.DimensionEvents dimensionEvents = eventManager["Catalyst-Events-Dimension"] as Autodesk.Catalyst.Components.Model.Events.DimensionEvents;

            // Each -= here mirrors a += in Advise. A handler that is added there but not removed
            // here keeps this behavior referenced by its event source and keeps firing.
            SelectionEvents.OnSelectionEventSelect -= new SelectionEventContextHandler(selectionEvents_OnSelectionEventSelect);
            SelectionEvents.OnSelectionEventUnSelect -= new SelectionEventContextHandler(selectionEvents_OnSelectionEventUnSelect);
            SelectionEvents.OnSelectionEventPreSelect -= new SelectionEventContextHandler(selectionEvents_OnSelectionEventPreSelect);
            SelectionEvents.OnSelectionEventUnPreSelect -= new SelectionEventContextHandler(selectionEvents_OnSelectionEventUnPreSelect);
            SelectionEvents.OnSelectionEventUnPreSelectPermitted -= new SelectionEventQueryContextHandler(selectionEvents_OnSelectionEventUnPreSelectPermitted);
            SelectionEvents.OnSelectionEventQueryMultiselect -= new SelectionEventQueryMultiselectContextHandler(selectionEvents_OnSelectionEventQueryMultiselect);
            SelectionEvents.OnSelectionEventSelectEmpty -= new SelectionEventContextHandler(selectionEvents_OnSelectionEventSelectEmpty);
            componentInstanceEvents.OnComponentInstanceEventAdded -= new Autodesk.Catalyst.Components.Model.Events.ComponentInstanceEventContextHandler(componentInstanceEvents_OnComponentInstanceEventAdded);
            componentInstanceEvents.OnComponentInstanceEventRemoved -= new Autodesk.Catalyst.Components.Model.Events.ComponentInstanceEventContextHandler(componentInstanceEvents_OnComponentInstanceEventRemoved);
            componentInstanceEvents.OnComponentInstanceEventVisibilityChanged -= new Autodesk.Catalyst.Components.Model.Events.ComponentInstanceEventContextHandler(componentInstanceEvents_OnComponentInstanceEventVisibilityChanged);
            componentInstanceEvents.OnComponentInstanceEventSourceFileStateChanged -= new Autodesk.Catalyst.Components.Model.Events.ComponentInstanceEventContextHandler(componentInstanceEvents_OnComponentInstanceEventSourceFileStateChanged);
            annotationEvents.OnAdded -= new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.AnnotationEventContexts>(annotationEvents_OnAdded);
            annotationEvents.OnRemoved -= new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.AnnotationEventContexts>(annotationEvents_OnRemoved);
            annotationEvents.OnVisibilityChanged -= new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.AnnotationEventContexts>(annotationEvents_OnVisibilityChanged);
            dimensionEvents.OnAdded -= new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.DimensionEventContexts>(dimensionEvents_OnAdded);
            dimensionEvents.OnRemoved -= new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.DimensionEventContexts>(dimensionEvents_OnRemoved);
            tableAnnotationEvents.OnPublishOffCanvas -= new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.AnnotationEventContexts>(annotationEvents_OnPublishOffCanvas);

            eventManager.WindowEvents.OnWindowEventSizeChanged -= new WindowEventContextHandler(windowEvents_OnWindowEventSizeChanged);
            (mBrowserHUD.Document as Components.Documents.Objects.IllustrationDocument).AssetEvents.OnAssetUpdated -= new Components.Documents.Events.AssetEventHandler(AssetEvents_OnAssetUpdated);

            mBrowserHUD.Application.EventManager.SnapshotEvents.OnSnapshotActivated -= new SnapshotConfigurationEventHandler(SnapshotEvents_OnViewActivated);
            mBrowserHUD.Application.EventManager.SnapshotEvents.OnSnapshotDeactivated -= new SnapshotConfigurationEventHandler(SnapshotEvents_OnSnapshotDeactivated);
            eventManager.DocumentEvents.OnDocumentEventFileTranslation -= new DocumentTranslationContextHandler(DocumentEvents_OnDocumentEventFileTranslation);
            eventManager.DocumentEvents.OnDocumentEventUpdated -= new DocumentUpdateEventContextHandler(DocumentEvents_OnDocumentEventUpdated);
            
            Autodesk.Catalyst.Components.Framework.Events.SavedSelectionEvents savedSelectionEvents = eventManager.SavedSelectionEvents;
            savedSelectionEvents.OnSavedSelectionAdded -= new SavedSelectionSetEventHandler(savedSelectionEvents_OnSavedSelectionAdded);
            savedSelectionEvents.OnSavedSelectionRemoved -= new SavedSelectionSetEventHandler(savedSelectionEvents_OnSavedSelectionRemoved);
            savedSelectionEvents.OnSavedSelectionActivated -= new SavedSelectionSetEventHandler(savedSelectionEvents_OnSavedSelectionActivated);
            savedSelectionEvents.OnSavedSelectionItemAdded -= new SavedSelectionSetEventHandler(savedSelectionEvents_OnSavedSelectionItemAdded);
            savedSelectionEvents.OnSavedSelectionItemRemoved -= new SavedSelectionSetEventHandler(savedSelectionEvents_OnSavedSelectionItemRemoved);
            savedSelectionEvents.OnSavedSelectionRefined -= new SavedSelectionSetEventHandler(savedSelectionEvents_OnSavedSelectionRefined);
            sectionplaneEvents.OnAdded -= new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.SectionPlaneEventContexts>(sectionPlaneEvents_OnAdded);
            sectionplaneEvents.OnRemoved -= new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.SectionPlaneEventContexts>(sectionPlaneEvents_OnRemoved);
            sectionplaneEvents.OnVisibilityChanged -= new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.SectionPlaneEventContexts>(sectionPlaneEvents_OnVisibilityChanged);
            sectiongroupEvents.OnAdded -= new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.SectionGroupEventContexts>(sectionGroupEvents_OnAdded);
            sectiongroupEvents.OnRemoved -= new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.SectionGroupEventContexts>(sectionGroupEvents_OnRemoved);
            sectiongroupEvents.OnVisibilityChanged -= new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.SectionGroupEventContexts>(sectionGroupEvents_OnVisibilityChanged);
            instanceEvents.OnInstancesChanged -= new Autodesk.Catalyst.Components.Model.Events.BaseEventContextHandler<Autodesk.Catalyst.Components.Model.Events.SectionGroupIncludedInstanceContext>(sectionGroupInstanceEvents_OnInstancesChanged);
            sickObjectEvents.OnSickObjectSickStateChanged -= new Autodesk.Catalyst.Components.Interfaces.Events.SickObjectEventHandler(SickObjectEvents_OnSickObjectSickStateChanged);

            
            // Clearing the flag lets a later Begin call Advise and subscribe all handlers again.
            mRegisteredEvents = false;
            return;
        }

        /// <summary>
        /// Begin
        /// </summary>
        public override void Begin()
        {
            // Subscription happens when the behavior begins. End does nothing, so the handlers
            // stay attached until the internal UnAdvise is called.
            Advise();
        }

        /// <summary>
        /// End
        /// </summary>
        public override void End()
        {
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Event handler.
        /// </summary>
        /// <param name="context"></param>
        private void selectionEvents_OnSelectionEventQueryMultiselect(SelectionEventQueryMultiselectContext context)
        {
            // The framework asks whether a pick should extend the current selection. Only picks on
            // tree node text are changed here. For those, holding Ctrl with at least one item
            // already selected switches the answer to MultiSelect. In every other case the
            // context's default behavior is left as it is.
            if (context.Document != mBrowserHUD.Document || Suspended)
            {
                return;
            }
            if (context.Selection.PathedObject.Object is TreeNodeText)
            {
                // The keyboard modifier state is read live from Windows Forms when the event is
                // handled; the event context does not supply it.
                bool isControlDown = (System.Windows.Forms.Control.ModifierKeys & Keys.Control) == Keys.Control;
                if (!isControlDown)
                {
                    return;
                }
                int count = context.Document.SelectionSet.Count;
                // For example, with Ctrl held and 2 items selected, the count is 2, which is at
                // least 1, so the new pick is added to the selection. With nothing selected, the
                // default behavior stands.
                if(count >= 1)
                {
                    context.MultiselectBehavior = SelectionEventQueryMultiselectContext.Behavior.MultiSelect;
                }
            }
        }
        
        /// <summary>
        /// unpre select action
        /// </summary>
        /// <param name="context"></param>
        private void selectionEvents_OnSelectionEventUnPreSelect(SelectionEventContext context)
        {
            // if the tree view is invisible,ignore
            if (context.Document != mBrowserHUD.Document || Suspended)
            {
                return;
            }
            // Hover highlighting is skipped while the HUD is not shown, so no tree node changes or
            // redraws happen for an invisible browser.
            if (!this.HeadsUpDisplay.IsShowing())
            {
                return;
            }
            // The picked object's path is mapped to its node in the browser tree. If the object
            // has no node in the tree, this gives null and nothing is changed or redrawn.
            ModelNode node = mBrowserHUD.BrowserTree.FindNodeByGivenPath(context.Selection.PathedObject);
            if (node != null)
            {
                // The flag change and the cache clear sit between DrawSuspend and DrawResume.
                // Drawing is held until both are done, and the cache is already cleared when
                // drawing resumes.
                mBrowserHUD.Document.DrawSuspend();

                node.Preselected = false;

                mBrowserHUD.ClearCache();
                mBrowserHUD.Document.DrawResume(true);
            }
        }

        /// <summary>
        /// pre select action
        /// </summary>
        /// <param name="context"></param>
        private void selectionEvents_OnSelectionEventPreSelect(SelectionEventContext context)
        {
            // if the tree view is invisible,ignore
            if (context.Document != mBrowserHUD.Document || Suspended)
            {
                return;
            }
            if (!this.HeadsUpDisplay.IsShowing())
            {
                return;
            }
            ModelNode node = mBrowserHUD.BrowserTree.FindNodeByGivenPath(context.Selection.PathedObject);
            if (node != null)
            {
                mBrowserHUD.Document.DrawSuspend();

                node.Preselected = true;

                mBrowserHUD.ClearCache();
                mBrowserHUD.Document.DrawResume(true);
            }
        }

        /// <summary>
        /// unselect action
        /// </summary>
        /// <param name="context"></param>
        private void selectionEvents_OnSelectionEventUnSelect(SelectionEventContext context)
        {
            // if the tree view is invisible,ignore
            if (context.Document != mBrowserHUD.Document || Suspended)
            {
                return;
            }
            // Ctrl-unselect also removes the object from the one targeted saved selection, unless
            // the active interactor is the redefine saved selection interactor. Unlike the
            // preselect handlers, this handler does not test IsShowing, so node selection follows
            // the document selection even while the HUD is hidden.
            bool isControlDown = (System.Windows.Forms.Control.ModifierKeys & Keys.Control) == Keys.Control;

            if (isControlDown && !(mBrowserHUD.Document.Interactors.ActiveInteractor is CommandRedefineSavedSelectionInteractor))
            {
                ChangeSavedSelectionItems(context, true);
            }
            ModelNode node = mBrowserHUD.BrowserTree.FindNodeByGivenPath(context.Selection.PathedObject);
            if (node != null)
            {
                mBrowserHUD.Document.DrawSuspend();

                node.Selected = false;

                mBrowserHUD.ClearCache();
                mBrowserHUD.Document.DrawResume(true);
            }
        }

        /// <summary>
        /// select action
        /// </summary>
        /// <param name="context"></param>
        private void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {            
            // if the tree view is invisible,ignore
            if (context.Document != mBrowserHUD.Document || Suspended)
            {
                return;
            }

            // Shift and Ctrl are sampled once at the start. The same values then decide both the
            // saved-selection update and the mock node cleanup below.
            bool isShiftDown = (System.Windows.Forms.Control.ModifierKeys & Keys.Shift) == Keys.Shift;
            bool isControlDown = (System.Windows.Forms.Control.ModifierKeys & Keys.Control) == Keys.Control;

            // Ctrl-select adds the object to the one targeted saved selection, unless the active
            // interactor is the redefine saved selection interactor.
            if (isControlDown && !(mBrowserHUD.Document.Interactors.ActiveInteractor is CommandRedefineSavedSelectionInteractor ))
            {
                ChangeSavedSelectionItems(context, false);
            }

            ModelNode node = mBrowserHUD.BrowserTree.FindNodeByGivenPath(context.Selection.PathedObject);
            if (node != null)
            {
                mBrowserHUD.Document.DrawSuspend();
                if (!isShiftDown && !isControlDown)
                {
                    // A plain click, with neither Shift nor Ctrl held, while any mock node is
                    // selected first unselects those mock nodes. It then makes sure the clicked
                    // object is in the document selection set.
                    if (mBrowserHUD.BrowserTree.SelectedNodes.OfType<MockNode>().Any(mockNode => mockNode.Selected))
                    {
                        UnSelectMockNodes();
                        if (mBrowserHUD.Document.SelectionSet.Contains(context.Selection.PathedObject) == false)
                        {
                            // The add is bracketed by PushSuspend and PopSuspend. Any selection
                            // event that the add raises is then ignored by the selection handlers
                            // here, which all test Suspended, and does not re-enter this method.
                            PushSuspend();
                            mBrowserHUD.Document.SelectionSet.Add(context.Selection.PathedObject);
                            PopSuspend();
                        }                        
                    }
                }
                // The node is marked selected whatever modifiers are held. Shift and Ctrl only
                // decide whether mock nodes are cleared first.
                node.Selected = true;

                mBrowserHUD.ClearCache();
                mBrowserHUD.Document.DrawResume(true);
            }
        }

        /// <summary>
        /// unpre select Permitted action
        /// </summary>
        /// <param name="context"></param>
        private void selectionEvents_OnSelectionEventUnPreSelectPermitted(SelectionEventQueryContext context)
        {
            // This handler can veto removing a hover highlight. It refuses while the mouse is
            // still over the node, or over a saved-selection proxy of the same node. Unlike the
            // other selection handlers, it does not test Suspended.
            if (context.Document != mBrowserHUD.Document)
            {
                return;
            }

            if (!this.HeadsUpDisplay.IsShowing())
            {
                return;
            }

            ModelNode node = mBrowserHUD.BrowserTree.FindNodeByGivenPath(context.Selection.PathedObject);
            if (node == null)
            {
                return;
            }
            // Without a mouse context there is no pointer location to test, so the default
            // permission stands.
            if (context.MouseEventContext == null)
            {
                return;
            }

            System.Drawing.Point mouseLocation = context.MouseEventContext.MouseEventArgs.Location;

            // For example, a highlighted node whose Extents rectangle contains the cursor point
            // keeps its highlight. Once the pointer leaves that rectangle, the unpreselect is
            // allowed unless a proxy check below vetoes it.
            if (node.Preselected == true)
            {
                if (node.Extents.Contains(mouseLocation) == true)
                {
                    context.IsPermitted = false;
                    return;
                }
            }

            // removing from saved selection doesnt work properly if the item is still selected   
            foreach (TreeNode savedSelectionNode in mBrowserHUD.BrowserTree.SavedSelectionGroupNode.Children)
            {
                // Proxy children of each saved selection node whose RealNode is this node count as
                // the same item on screen. Hovering any such proxy also blocks the unpreselect.
                IEnumerable<ProxyNode> semiNodes = savedSelectionNode.Children.OfType<ProxyNode>().Where(proxyNode => proxyNode.RealNode == node);
                if (semiNodes.Any(treeNode => treeNode.Extents.Contains(mouseLocation)) == true)
                {
                    context.IsPermitted = false;
                    return;
                 }
            }
        }

        /// <summary>
        /// select empty action
        /// </summary>
        /// <param name="context"></param>
        private void selectionEvents_OnSelectionEventSelectEmpty(SelectionEventContext context)
        {
            // if the tree view is invisible,ignore
            if (context.Document != mBrowserHUD.Document || Suspended)
            {
                return;
            }

            if (!this.HeadsUpDisplay.IsShowing())
            {
                return;
            }

            // Clicking empty space acts only when at least one of the selected tree nodes is a
            // mock node. Otherwise the tree selection is left untouched.
            if (mBrowserHUD.BrowserTree.SelectedNodes.Count > 0)
            {
                if (mBrowserHUD.BrowserTree.SelectedNodes.Any(node => node is MockNode))
                {
                    mBrowserHUD.Document.DrawSuspend();
                    // The null chain guards each step down to the active command. The active
                    // interactor is ended only when the running command is the redefine saved
                    // selection command, and this happens before the mock nodes are cleared.
                    if (mBrowserHUD.Document != null
                                    && mBrowserHUD.Document.Interactors != null
                                    && mBrowserHUD.Document.Interactors.ActiveInteractor != null
                                    && mBrowserHUD.Document.Interactors.ActiveInteractor.Command != null
                                    && mBrowserHUD.Document.Interactors.ActiveInteractor.Command.UniqueIdentifier == UI.Commands.PlugIn.Globals.CommandRedefineSavedSelection)
                    {
                        mBrowserHUD.Document.Interactors.ActiveInteractor.End();// quit the redefine saved selection command
                    }
                    UnSelectMockNodes();
                    mBrowserHUD.ClearCache();
                    mBrowserHUD.Document.DrawResume(true);
                    // An explicit Draw follows the resume, so the document is repainted after the
                    // mock node cleanup and the cache clear.
                    mBrowserHUD.Document.Draw();
                }
            }
        }

        /// <summary>
        /// Private helper to unselect mock nodes
        /// </summary>
        private void UnSelectMockNodes()
        {
            // The selected mock nodes are first copied into a list, so the loop does not enumerate
            // SelectedNodes while UnSelectNode may change it.
            List<MockNode> selectedMockNodes = mBrowserHUD.BrowserTree.SelectedNodes.OfType<MockNode>().Where(node => node.Selected).ToList();
            foreach (MockNode node in selectedMockNodes)
            {
                // Selected is tested again before each call. A node that is no longer selected by
                // the time the loop reaches it is skipped.
                if (node.Selected)
                {
                    mBrowserHUD.BrowserTree.SelectController.UnSelectNode(node);
                }
            }
        }

        /// <summary>
        /// Event handler.
        ///     ComponentInstanceEvents.OnComponentInstanceEventRemoved:
        /// </summary>
        /// <param name="context"></param>
        private void componentInstanceEvents_OnComponentInstanceEventRemoved(Autodesk.Catalyst.Components.Model.Events.ComponentInstanceEventContext context)
        {
            // Only the Before timing is acted on. Any other timing of the same removal returns at
            // once, so the node is removed a single time.
            if (context.Document == null || context.Document != mBrowserHUD.Document || context.Timing != EventContextTiming.Before)
            {
                return;
            }
            mBrowserHUD.BrowserTree.ModelRootNode.RemoveComponent(context.Instance);
            mBrowserHUD.Invalidate();
        }
        
         /// <summary>
        /// Event handler.
        ///     ComponentInstanceEvents.OnComponentInstanceEventAdded:
        /// </summary>
        /// <param name="context"></param>
        private void componentInstanceEvents_OnComponentInstanceEventAdded(Autodesk.Catalyst.Components.Model.Events.ComponentInstanceEventContext context)
        {
            // Unlike removal, this handler does not filter on timing.
            if (context.Document == null || context.Document != mBrowserHUD.Document)
            {
                return;
            }
            // While the model root is not built yet, the whole tree is populated instead of adding
            // one node.
            if (mBrowserHUD.BrowserTree.ModelRootNode == null)
            {
                mBrowserHUD.BrowserTree.PopulateTreeView(true);
                mBrowserHUD.Invalidate();
                return;
            }
            mBrowserHUD.BrowserTree.ModelRootNode.AddComponent(context.Instance);
            mBrowserHUD.Invalidate();
        }
                
        /// <summary>
        /// Event handler.
        ///     ComponentInstanceEvents.OnComponentInstanceEventVisibilityChanged:
        /// </summary>
        /// <param name="context"></param>
        private void componentInstanceEvents_OnComponentInstanceEventVisibilityChanged(Autodesk.Catalyst.Components.Model.Events.ComponentInstanceEventContext context)
        {
            // The document test here uses IsInDocumentTree instead of the equality used by the
            // other handlers. Any document for which that call returns true passes.
            if (context.Document == null || !context.Document.IsInDocumentTree(mBrowserHUD.Document) || Suspended)
            {
                return;
            }
            // if the tree view is invisible,ignore
            if (!this.HeadsUpDisplay.IsShowing())
            {
                return;
            }

            // A visibility change repopulates the whole tree instead of updating one node. It then
            // redraws the document.
            mBrowserHUD.ClearCache();
            mBrowserHUD.BrowserTree.PopulateTreeView();
            mBrowserHUD.Document.Draw();
        }

        /// <summary>
        /// Event handler.
        ///     ComponentInstanceEvents.OnComponentInstanceEventSourceFileStateChanged:
        /// </summary>
        /// <param name="context"></param>
        private void componentInstanceEvents_OnComponentInstanceEventSourceFileStateChanged(Autodesk.Catalyst.Components.Model.Events.ComponentInstanceEventContext context)
        {
            if (context == null || context.Instance == null || context.Document != mBrowserHUD.Document)
            {
                return;
            }

            ComponentInstance instance = context.Instance;
                
            if(instance == null)
            {
                return;
            }
            
            // Only the node for this instance is refreshed from its source file state. The HUD is
            // then invalidated so it repaints.
            mBrowserHUD.BrowserTree.ModelRootNode.UpdateComponentNodeBySourceFileState(instance);
            mBrowserHUD.Invalidate();            
        }

        /// <summary>
        /// Event handler.
        ///     AnnotationEvents.OnRemoved:
        /// </summary>
        /// <param name="context"></param>
        private void annotationEvents_OnRemoved(Autodesk.Catalyst.Components.Model.Events.AnnotationEventContexts context)
        {
            if (context == null || context.Annotation == null || context.Document != mBrowserHUD.Document)
            {
                return;
            }
                
            // After the annotation node is removed, sick state is recomputed across the model
            // tree.
            mBrowserHUD.BrowserTree.AnnotationRootNode.RemoveAnnotation(context.Annotation);
            mBrowserHUD.BrowserTree.ModelRootNode.UpdateNodeSickState();
            mBrowserHUD.Invalidate();
        }

        /// <summary>
        /// Event handler.
        ///     AnnotationEvents.OnAdded:
        /// </summary>
        /// <param name="context"></param>
        private void annotationEvents_OnAdded(Autodesk.Catalyst.Components.Model.Events.AnnotationEventContexts context)
        {
            if (context == null || context.Annotation == null || context.Document != mBrowserHUD.Document)
            {
                return;
            }
            // If either root that this handler needs is missing, the tree is rebuilt in full and
            // the incremental add below is skipped.
            if (mBrowserHUD.BrowserTree.ModelRootNode == null || mBrowserHUD.BrowserTree.AnnotationRootNode == null)
            {
                mBrowserHUD.BrowserTree.PopulateTreeView(true);
                mBrowserHUD.Invalidate();
                return;
            }
            mBrowserHUD.BrowserTree.AnnotationRootNode.AddAnnotation(context.Annotation);
            mBrowserHUD.Invalidate();

            mBrowserHUD.Document.Draw();
        }

        /// <summary>
        /// Event handler.
        ///     AnnotationEvents.OnPublishOffCanvas:
        /// </summary>
        /// <param name="context"></param>
        private void annotationEvents_OnPublishOffCanvas(Autodesk.Catalyst.Components.Model.Events.AnnotationEventContexts context)
        {
            if (context == null || context.Annotation == null || context.Document != mBrowserHUD.Document)
            {
                return;
            }
            // Only table annotations get an icon update when published off canvas. Every other
            // annotation type is ignored.
            Autodesk.Catalyst.Components.Annotations.Objects.TableAnnotation tableAnnotation = context.Annotation as Autodesk.Catalyst.Components.Annotations.Objects.TableAnnotation;
            if (tableAnnotation == null)
            {
                return;
            }
            mBrowserHUD.BrowserTree.AnnotationRootNode.UpdateTableAnnotationNodeIcon(tableAnnotation);
            mBrowserHUD.Invalidate();
        }

        /// <summary>
        /// Event handler.
        ///     AnnotationEvents.OnVisibilityChanged:
        /// </summary>
        /// <param name="context"></param>
        private void annotationEvents_OnVisibilityChanged(Autodesk.Catalyst.Components.Model.Events.AnnotationEventContexts context)
        {
            if (context.Document == null || context.Document != mBrowserHUD.Document)
            {
                return;
            }

            // if the tree view is invisible,ignore
            if (!this.HeadsUpDisplay.IsShowing())
            {
                return;
            }

            // The annotation is null-checked only after the showing test. An event with no
            // annotation is therefore dropped whatever the HUD's state.
            if (context.Annotation == null)
            {
                return;
            }

            mBrowserHUD.ClearCache();
            mBrowserHUD.BrowserTree.PopulateTreeView();
            mBrowserHUD.Document.Draw();
        }

        /// <summary>
        /// Event handler.
        ///     DimensionEvents.OnRemoved:
        /// </summary>
        /// <param name="context"></param>
        private void dimensionEvents_OnRemoved(Autodesk.Catalyst.Components.Model.Events.DimensionEventContexts context)
        {
            if (context == null || context.Dimension == null || context.Document != mBrowserHUD.Document)
            {
                return;
            }

            // This handler adds or removes no dimension node. Removing a dimension only recomputes
            // sick state across the model tree.
            mBrowserHUD.BrowserTree.ModelRootNode.UpdateNodeSickState();
            mBrowserHUD.Invalidate();
            }

        /// <summary>
        /// Event handler.
        ///     DimensionEvents.OnAdded:
        /// </summary>
        /// <param name="context"></param>
        private void dimensionEvents_OnAdded(Autodesk.Catalyst.Components.Model.Events.DimensionEventContexts context)
        {
            if (context == null || context.Dimension == null || context.Document != mBrowserHUD.Document)
            {
                return;
            }
            // A missing model root triggers a full rebuild. Otherwise, as with removal, adding a
            // dimension only recomputes sick state.
            if (mBrowserHUD.BrowserTree.ModelRootNode == null)
            {
                mBrowserHUD.BrowserTree.PopulateTreeView(true);
                mBrowserHUD.Invalidate();
                return;
            }
            mBrowserHUD.BrowserTree.ModelRootNode.UpdateNodeSickState();
            mBrowserHUD.Invalidate();
        }

        /// <summary>
        /// refresh the tree after an asset is updated.
        /// </summary>
        /// <param name="context">asset update context</param>
        private void AssetEvents_OnAssetUpdated(Components.Documents.Events.AssetEventContext context)
        {
            // The subscription is on this HUD's own illustration document, so no document test is
            // needed. The tree is repopulated only after the update completes and only while the
            // HUD is shown.
            if (context.Timing == EventContextTiming.After)
            {
                if (this.HeadsUpDisplay.IsShowing())
                {
                    mBrowserHUD.BrowserTree.PopulateTreeView();
                    mBrowserHUD.Invalidate();
                }
            }
        }
        #endregion
        
        #region Event Handler
        /// <summary>
        /// Event handler.
        /// </summary>
        /// <param name="context"></param>
        private void savedSelectionEvents_OnSavedSelectionAdded(SavedSelectionSetEventContext context)
        {
            // Saved-selection events are acted on at the After timing only, once the saved
            // selection set itself has changed.
            if (context.Document != mBrowserHUD.Document || Suspended)
            {
                return;
            }
            if (context.Timing == EventContextTiming.After)
            {
                // With no saved selection group node yet, the tree is rebuilt in full, and that
                // rebuild takes the place of adding one node.
                if (mBrowserHUD.BrowserTree.SavedSelectionGroupNode == null)
                {
                    mBrowserHUD.BrowserTree.PopulateTreeView(true);
                    mBrowserHUD.Invalidate();
                    return;
                }
                mBrowserHUD.BrowserTree.SavedSelectionGroupNode.AddSavedSelection(context.SavedSelection);
                mBrowserHUD.ClearCache();
                mBrowserHUD.Document.Draw();
            }
        }

        /// <summary>
        /// Event handler.
        /// </summary>
        /// <param name="context"></param>
        private void savedSelectionEvents_OnSavedSelectionRemoved(SavedSelectionSetEventContext context)
        {
            if (context.Document != mBrowserHUD.Document || Suspended)
            {
                return;
            }
            if (context.Timing == EventContextTiming.After)
            {
                // Here SavedSelectionGroupNode is used without a null test, so this handler relies
                // on the tree having been populated.
                mBrowserHUD.BrowserTree.SavedSelectionGroupNode.RemoveSavedSelection(context.SavedSelection);
                mBrowserHUD.ClearCache();
                mBrowserHUD.Document.Draw();
            }
        }

        /// <summary>
        /// Event handler.
        /// </summary>
        /// <param name="context"></param>
        private void savedSelectionEvents_OnSavedSelectionActivated(SavedSelectionSetEventContext context)
        {
            if (context.Document != mBrowserHUD.Document || Suspended)
            {
                return;
            }
            if (context.Timing == EventContextTiming.After)
            {
                // Activation selects the tree node that holds this saved selection. If no child
                // node holds it, nothing is selected.
                SavedSelectionNode node = mBrowserHUD.BrowserTree.SavedSelectionGroupNode.Children.OfType<SavedSelectionNode>().FirstOrDefault(node1 => node1.SavedSelection == context.SavedSelection);
                if (node != null)
                {
                    mBrowserHUD.BrowserTree.SelectNode(node);
                }
            }
        }

         /// <summary>
        /// Event handler.
        /// </summary>
        /// <param name="context"></param>
        private void savedSelectionEvents_OnSavedSelectionItemAdded(SavedSelectionSetEventContext context)
        {
            if (context.Document != mBrowserHUD.Document || Suspended)
            {
                return;
            }
            if (context.Timing == EventContextTiming.After)
            {
                // The saved selection may belong to a section group's included instances rather
                // than to the saved selection group. When no group child matches,
                // GetSectionGroupNode finds or creates that instances node.
                SavedSelectionNode savedSelectionNode = mBrowserHUD.BrowserTree.SavedSelectionGroupNode.Children.OfType<SavedSelectionNode>().FirstOrDefault(node => node.SavedSelection == context.SavedSelection);
                if (savedSelectionNode == null)
                {
                    savedSelectionNode = GetSectionGroupNode(context);
                }
                if (savedSelectionNode != null)
                {
                    // The item path is carried only by the narrower SavedSelectionEventContext. A
                    // context of any other type carries no item and is ignored.
                    Autodesk.Catalyst.Components.Framework.Events.SavedSelectionEventContext savedSelectionContext = context as Autodesk.Catalyst.Components.Framework.Events.SavedSelectionEventContext;
                    if (savedSelectionContext != null)
                    {
                        savedSelectionNode.AddPathedStorageObject(savedSelectionContext.PathedStorageObject);
                        mBrowserHUD.ClearCache();
                        mBrowserHUD.Document.Draw();
                    }
                }
            }
        }

        /// <summary>
        /// Event handler.
        /// </summary>
        /// <param name="context"></param>
        private void savedSelectionEvents_OnSavedSelectionItemRemoved(SavedSelectionSetEventContext context)
        {
            // Unlike the add handler, this handler and the refine handler do not test Suspended.
            // Removals and refinements still update the tree during a suspension.
            if (context.Document != mBrowserHUD.Document)
            {
                return;
            }
            if (context.Timing == EventContextTiming.After)
            {
                SavedSelectionNode savedSelectionNode = mBrowserHUD.BrowserTree.SavedSelectionGroupNode.Children.OfType<SavedSelectionNode>().FirstOrDefault(node => node.SavedSelection == context.SavedSelection);
                if (savedSelectionNode == null)
                {
                    savedSelectionNode = GetSectionGroupNode(context);
                }
                if (savedSelectionNode != null)
                {
                    Autodesk.Catalyst.Components.Framework.Events.SavedSelectionEventContext savedSelectionContext = context as Autodesk.Catalyst.Components.Framework.Events.SavedSelectionEventContext;
                    if (savedSelectionContext != null)
                    {
                        savedSelectionNode.RemovePathedStorageObject(savedSelectionContext.PathedStorageObject);
                        mBrowserHUD.ClearCache();
                        mBrowserHUD.Document.Draw();
                    }
                }
            }
        }

        /// <summary>
        /// Event handler.
        /// </summary>
        /// <param name="context"></param>
        private void savedSelectionEvents_OnSavedSelectionRefined(SavedSelectionSetEventContext context)
        {
            if (context.Document != mBrowserHUD.Document)
            {
                return;
            }
            if (context.Timing == EventContextTiming.After)
            {
                SavedSelectionNode savedSelectionNode = mBrowserHUD.BrowserTree.SavedSelectionGroupNode.Children.OfType<SavedSelectionNode>().FirstOrDefault(node => node.SavedSelection == context.SavedSelection);
                if (savedSelectionNode == null)
                {
                    savedSelectionNode = GetSectionGroupNode(context);
                }
                if (savedSelectionNode != null)
                {
                    Autodesk.Catalyst.Components.Framework.Events.SavedSelectionEventContext savedSelectionContext = context as Autodesk.Catalyst.Components.Framework.Events.SavedSelectionEventContext;
                    if (savedSelectionContext != null)
                    {
                        // Refine passes the whole saved selection to the node, which brings its
                        // children in line with the set.
                        savedSelectionNode.Refine(savedSelectionContext.SavedSelection);
                        mBrowserHUD.ClearCache();
                        mBrowserHUD.Document.Draw();
                    }
                }
            }
        }
        #endregion


        /// <summary>
        /// Viewactivated event
        /// </summary>
        /// <param name="context"></param>
        private void SnapshotEvents_OnViewActivated(SnapshotEventContext context)
        {
            // This pairs with the push in SnapshotEvents_OnSnapshotDeactivated. While one snapshot
            // is left and the next is applied, the handlers that test Suspended ignore events.
            // After activation the count drops and the tree is repopulated once. Both the push and
            // the pop run only while the HUD is showing.
            if (context.Timing == EventContextTiming.After)
            {
                if (this.HeadsUpDisplay.IsShowing())
                {
                    this.PopSuspend();

                    mBrowserHUD.BrowserTree.PopulateTreeView();
                    mBrowserHUD.Invalidate();
                }
            }
        }

        /// <summary>
        /// OnSnapShotDeactivated event
        /// </summary>
        /// <param name="context"></param>
        private void SnapshotEvents_OnSnapshotDeactivated(SnapshotEventContext context)
        {
            // The push happens at the Before timing of deactivation, so events raised while the
            // snapshot changes are already muted.
            if (context.Timing == EventContextTiming.Before)
            {
                if (this.HeadsUpDisplay.IsShowing())
                {
                    this.PushSuspend();
                }
            }
        }
        
        /// <summary>
        /// Translation event
        /// </summary>
        /// <param name="context"></param>
        private void DocumentEvents_OnDocumentEventFileTranslation(DocumentTranslationContext context)
        {
            // This handler filters on the application's active document rather than on a document
            // carried by the context.
            if (context.Application.ActiveDocument != mBrowserHUD.Document)
            {
                return;
            }

            TranslatorOpenOptions openOptions = context.Options as TranslatorOpenOptions;
            TranslatorExportOptions exportOptions = context.Options as TranslatorExportOptions;
            TranslatorSaveOptions saveOptions = context.Options as TranslatorSaveOptions;
                        
            // Before an export or save, each top-level component node gets its plain part or
            // assembly icon back. Nodes whose instance was cleared by an earlier update are pruned
            // from the tree and from saved selections.
            if (exportOptions != null || saveOptions != null)
            {
                if (context.Timing == EventContextTiming.Before)
                {                    
                    if (mBrowserHUD.BrowserTree.ModelRootNode != null)
                    {
                        foreach (TreeNode treeNode in mBrowserHUD.BrowserTree.ModelRootNode.Children)
                        {
                            ComponentNode componentNode = treeNode as ComponentNode;
                            ResetTreeNodeIcon(componentNode);
                        }
                    }
                    mBrowserHUD.Invalidate();
                }
            }
            else if (openOptions != null)
            {
                if (openOptions.OpenVisibly)
                {
                    // update the tree view in its own update event if open visibly
                    return;
                }
                // A hidden open pushes at Before and pops at After. Handlers that test Suspended
                // therefore ignore events raised while the file loads.
                if (context.Timing == EventContextTiming.Before)
                {
                        PushSuspend();
                }
                else if (context.Timing == EventContextTiming.After)
                {
                        PopSuspend();

                }
            }
        }
                
        /// <summary>
        /// Document update event
        /// </summary>
        /// <param name="context"></param>
        private void DocumentEvents_OnDocumentEventUpdated(DocumentUpdateEventContext context)
        {
            if (context.Application.ActiveDocument != mBrowserHUD.Document)
            {
                return;
            }

            // Before an update starts, the node for the document being updated has its icons reset
            // and its cleared nodes pruned. Marks from an earlier update do not carry over.
            if (context.Timing == EventContextTiming.Before)
            {
                TranslatorUpdateOptions options = context.Options as TranslatorUpdateOptions;

                if (options != null)
                {
                    ComponentNode currentNode = GetBaseNodeOfDocument(options.Document as Document);
                    if (currentNode != null)
                    {
                        ResetTreeNodeIcon(currentNode);
                    }
                    
                    mBrowserHUD.Invalidate();
                    mBrowserHUD.Document.Draw();
                    return;
                }
            }

            // At other timings the update results are applied. Results of another type, or results
            // listing no documents, leave the tree unchanged.
            TranslatorUpdateResults results = context.Results as TranslatorUpdateResults;
            if (results == null)
            {
                return;
            }
            if (0 >= results.Documents.Count)
            {
                return;
            }

            if (mBrowserHUD.BrowserTree.ModelRootNode == null)
            {
                mBrowserHUD.BrowserTree.PopulateTreeView(true);
                mBrowserHUD.Invalidate();
                return;
            }

            // A path is built from the active 3D sheet down to the root definition's instance
            // collection: [sheet3D, rootInstance, rootDefinition, referencedInstances].
            // UpdateBrowserTree expects this shape and extends it one child instance at a time.
            PathedStorageObject instancePath = new PathedStorageObject();

            Autodesk.Catalyst.Components.Model.Objects.ModelDocument modelDocument = mBrowserHUD.Document as Autodesk.Catalyst.Components.Model.Objects.ModelDocument;
            Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D sheet3D = modelDocument.ActiveModelSheet as Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D;

            if (sheet3D != null)
            {
                instancePath.Push(sheet3D);
                instancePath.Push(sheet3D.Model.ComponentInstance);
                instancePath.Push(sheet3D.Model.ComponentInstance.Child);
                instancePath.Push(sheet3D.Model.ComponentInstance.Child.ReferencedComponentInstances);
            }
            foreach (IDocument document in results.Documents)
            {
                // A result that is not a Document casts to null. GetBaseNodeOfDocument then
                // returns null for it.
                Document doc = document as Document;
                ComponentNode currentNode = GetBaseNodeOfDocument(doc);
                if (currentNode == null)
                {
                    // A document with no matching top-level node is skipped, and the remaining
                    // documents are still processed.
                    continue;
                }
                // Each document's base instance is pushed and popped around its update, so the
                // shared path is back at the sheet prefix for the next document.
                instancePath.Push(currentNode.ComponentInstance);
                UpdateBrowserTree(results, instancePath, mBrowserHUD.BrowserTree.ModelRootNode, currentNode);
                instancePath.Pop();
            }
            mBrowserHUD.Invalidate();
            // After all documents are applied, the document is marked dirty and redrawn along with
            // the HUD.
            mBrowserHUD.Document.Dirty();
            mBrowserHUD.Document.Draw();
        }

        /// <summary>
        /// Event handler
        /// </summary>
        /// <param name="ctx">window event context</param>
        private void windowEvents_OnWindowEventSizeChanged(WindowEventContext ctx)
        {
            Document doc = ctx.Document;         
            if (doc != mBrowserHUD.Document)
                return;   

            // Any size change of this document's window invalidates the HUD so it repaints at the
            // new size.
            mBrowserHUD.Invalidate();
            
            // only needed for child browsers, to capture MDI parent/child events
            if (mBrowserHUD.Window.MDIChild != null)
                mBrowserHUD.OnResize();
        }

        #region EventsForSectionPlane

        /// <summary>
        /// Event handler.
        /// </summary>
        /// <param name="context"></param>
        private void sectionPlaneEvents_OnAdded(Autodesk.Catalyst.Components.Model.Events.SectionPlaneEventContexts context)
        {
            if (context == null || context.SectionPlane == null || context.Document != mBrowserHUD.Document)
            {
                return;
            }
            if (mBrowserHUD.BrowserTree.ModelRootNode == null || mBrowserHUD.BrowserTree.SectionPlaneRootNode == null)
            {
                mBrowserHUD.BrowserTree.PopulateTreeView(true);
                mBrowserHUD.Invalidate();
                return;
            }
            // The true argument asks for the group node to be created if the plane's parent has
            // none yet. Removal passes false and skips the plane when no group node exists.
            SectionGroupNode sectionGroupNode = mBrowserHUD.BrowserTree.SectionPlaneRootNode.GetSectionGroupNode(context.SectionPlane.Parent, true);
            sectionGroupNode.AddSectionPlane(context.SectionPlane);
            mBrowserHUD.Invalidate();
            
            mBrowserHUD.Document.Draw();
        }

        /// <summary>
        /// Event Handler
        /// </summary>
        /// <param name="context"></param>
        private void sectionPlaneEvents_OnRemoved(Autodesk.Catalyst.Components.Model.Events.SectionPlaneEventContexts context)
        {
            if (context == null || context.SectionPlane == null || context.Document != mBrowserHUD.Document)
            {
                return;
            }
            SectionGroupNode sectionGroupNode = mBrowserHUD.BrowserTree.SectionPlaneRootNode.GetSectionGroupNode(context.SectionPlane.Parent, false);
            if(sectionGroupNode != null)
            {
            sectionGroupNode.RemoveSectionPlane(context.SectionPlane);
            }
            mBrowserHUD.Invalidate();
        }

        /// <summary>
        /// Event Handler
        /// </summary>
        /// <param name="context"></param>
        private void sectionPlaneEvents_OnVisibilityChanged(Autodesk.Catalyst.Components.Model.Events.SectionPlaneEventContexts context)
        {
            if (context.Document == null || context.Document != mBrowserHUD.Document || Suspended)
            {
                return;
            }


            if (!this.HeadsUpDisplay.IsShowing())
            {
                return;
            }

            if (context.SectionPlane == null)
            {
                return;
            }

            // A section plane visibility change repopulates the whole tree and redraws the
            // document. It runs only while the HUD is shown and the behavior is not suspended.
            mBrowserHUD.ClearCache();
            mBrowserHUD.BrowserTree.PopulateTreeView();
            mBrowserHUD.Document.Draw();
            }
    #endregion
        #region EventsForSectionGroup
        
        /// <summary>
        /// Event handler.
        /// </summary>
        /// <param name="context"></param>
        private void sectionGroupEvents_OnAdded(Autodesk.Catalyst.Components.Model.Events.SectionGroupEventContexts context)
        {
            if (context == null || context.SectionGroup == null || context.Document != mBrowserHUD.Document)
            {
                return;
            }
            if (mBrowserHUD.BrowserTree.ModelRootNode == null || mBrowserHUD.BrowserTree.SectionPlaneRootNode == null)
            {
                mBrowserHUD.BrowserTree.PopulateTreeView(true);
                mBrowserHUD.Invalidate();
                return;
            }
            // A new section group becomes a new child of the section plane root. A missing root
            // triggers a full rebuild instead.
            mBrowserHUD.BrowserTree.SectionPlaneRootNode.AddSectionGroup(context.SectionGroup);
            mBrowserHUD.Invalidate();

            mBrowserHUD.Document.Draw();
        }

        /// <summary>
        /// Event Handler
        /// </summary>
        /// <param name="context"></param>
        private void sectionGroupEvents_OnRemoved(Autodesk.Catalyst.Components.Model.Events.SectionGroupEventContexts context)
        {
            if (context == null || context.SectionGroup == null || context.Document != mBrowserHUD.Document)
            {
                return;
            }
            mBrowserHUD.BrowserTree.SectionPlaneRootNode.RemoveSectionGroup(context.SectionGroup);
            mBrowserHUD.Invalidate();
        }

        /// <summary>
        /// Event Handler
        /// </summary>
        /// <param name="context"></param>
        private void sectionGroupEvents_OnVisibilityChanged(Autodesk.Catalyst.Components.Model.Events.SectionGroupEventContexts context)
        {
            if (context.Document == null || context.Document != mBrowserHUD.Document || Suspended)
            {
                return;
            }


            if (!this.HeadsUpDisplay.IsShowing())
            {
                return;
            }

            if (context.SectionGroup == null)
            {
                return;
            }

            // A section group visibility change, like a plane's, rebuilds the whole tree rather
            // than one node.
            mBrowserHUD.ClearCache();
            mBrowserHUD.BrowserTree.PopulateTreeView();
            mBrowserHUD.Document.Draw();
            }
        #endregion

        #region EventsForSectionGroupInclude
        /// <summary>
        /// Event handler.
        /// </summary>
        /// <param name="context"></param>
        private void sectionGroupInstanceEvents_OnInstancesChanged(Autodesk.Catalyst.Components.Model.Events.SectionGroupIncludedInstanceContext context)
        {
            if (context == null || context.SectionGroup == null || context.Document != mBrowserHUD.Document)
            {
                return;
            }
            if (mBrowserHUD.BrowserTree.ModelRootNode == null || mBrowserHUD.BrowserTree.SectionPlaneRootNode == null)
            {
                mBrowserHUD.BrowserTree.PopulateTreeView(true);
                mBrowserHUD.Invalidate();
                return;
            }

            // The true argument gives the handler a group node even when the group is not yet in
            // the tree.
            SectionGroupNode sectionGroupNode = mBrowserHUD.BrowserTree.SectionPlaneRootNode.GetSectionGroupNode(context.SectionGroup, true);

            // Include adds each listed path to the group's instances node. ExcludeAll and
            // IncludeAll act on the instances node as a whole, and are skipped when the group has
            // none.
            switch (context.OperaType)
            {
                case Autodesk.Catalyst.Components.Model.Events.SectionGroupIncludedInstanceContext.OperationType.Include:
                    foreach (PathedStorageObject path in context.Instances)
                    {                        
                        sectionGroupNode.InstancesNode.AddPathedStorageObject(path);
                    }

                    break;
                case Autodesk.Catalyst.Components.Model.Events.SectionGroupIncludedInstanceContext.OperationType.ExcludeAll:  
                    if (sectionGroupNode.InstancesNode != null)
                    {
                        sectionGroupNode.InstancesNode.ExcludeAll();
                    }
                    break;
                case Autodesk.Catalyst.Components.Model.Events.SectionGroupIncludedInstanceContext.OperationType.IncludeAll:
                    if (sectionGroupNode.InstancesNode != null)
                    {
                        sectionGroupNode.InstancesNode.IncludeAll();
                    }
                        break;
                case Autodesk.Catalyst.Components.Model.Events.SectionGroupIncludedInstanceContext.OperationType.Exclude:
                        break;
            }
            mBrowserHUD.Invalidate();
            
            mBrowserHUD.Document.Draw();
        }

        #endregion


        #region ProtectedHudMember
        /// <summary>
        /// Detail views and dimensions recompute sick state across the model tree. Callouts update
        /// only their own annotation node. Any other sick object type just invalidates the HUD.
        /// </summary>
        void SickObjectEvents_OnSickObjectSickStateChanged(Autodesk.Catalyst.Components.Interfaces.Events.SickObjectEventContext context)
        {
            if (context.Document == null || context.Document != mBrowserHUD.Document || Suspended)
            {
                return;
            }

            // if the tree view is invisible,ignore
            if (!this.HeadsUpDisplay.IsShowing())
            {
                return;
            }

            if (context.SickObject is Autodesk.Catalyst.Components.Annotations.Objects.DetailView || context.SickObject is Dimension)
            {
                mBrowserHUD.BrowserTree.ModelRootNode.UpdateNodeSickState();
            }
            else if (context.SickObject is Autodesk.Catalyst.Components.Annotations.Objects.Callout)
            {
                Autodesk.Catalyst.Components.Annotations.Objects.Callout callout = context.SickObject as Autodesk.Catalyst.Components.Annotations.Objects.Callout;
                mBrowserHUD.BrowserTree.AnnotationRootNode.UpdateCalloutNodeSickState(callout);
            }
            mBrowserHUD.Invalidate();
        }
        #endregion
        #region Private Helpers
        /// <summary>
        /// Recursive pass over one instance path. Returns false when the path, the instance or the
        /// node cannot be resolved, and true otherwise. For an added instance, a node is created
        /// under a non-part parent. For a changed instance, each child is recursed into and the
        /// icon and text are refreshed. For a removed or deleted instance, the subtree is marked
        /// and its instance links are cleared.
        /// </summary>
        private bool UpdateBrowserTree(TranslatorUpdateResults results, PathedStorageObject instancePath, TreeNode parent, TreeNode current)
        {
            if (null == instancePath || null == parent)
            {
                return false;
            }
            // The instance is the last element pushed onto the path. If that element is anything
            // other than a component instance, this branch ends with false.
            Autodesk.Catalyst.Components.Model.Objects.ComponentInstance instance = (instancePath.Object as Autodesk.Catalyst.Components.Model.Objects.ComponentInstance);
            if (instance == null)
            {
                return false;
            }
            ComponentNode currentNode = current as ComponentNode;
            // The update state is looked up by the full path, so the same instance reached through
            // different parents can carry different states.
            TranslatorUpdateResults.UpdateState state = results.GetInstanceUpdateState(instancePath);
            // An added instance has no node yet, so the search is skipped for it. For any other
            // state, a child node with the same instance is searched for under the parent; if none
            // is found, this branch returns false.
            if (null == currentNode && TranslatorUpdateResults.UpdateState.Added != state)
            {
                foreach (TreeNode tNode in parent.Children)
                {
                    ComponentNode tParent = tNode as ComponentNode;
                    if (tParent != null && tParent.ComponentInstance == instance)
                    {
                        currentNode = tParent;
                        break;
                    }
                }
                if (currentNode == null)
                {
                    return false;
                }
            }
            if (TranslatorUpdateResults.UpdateState.Added == state)
            {
                ComponentNode parentNode = parent as ComponentNode;
                if (parentNode == null)
                {
                    return false;
                }
                // No child node is added under a part node. The call returns false instead.
                if (parentNode.IsPart)
                {
                    return false;
                }

                // The added icon goes on the new node itself, and UpdateAllSubNodesState then
                // marks each component node below it as added.
                currentNode = parentNode.AddComponent(instance);
                if (currentNode.IsPart)
                {
                    currentNode.Icon = Properties.Resource.IconPartAdded;
                }
                else
                {
                    currentNode.Icon = Properties.Resource.IconAssemblyAdded;
                }
                UpdateAllSubNodesState(currentNode, state);
            }
            else if (TranslatorUpdateResults.UpdateState.Changed == state)
            {
                // IsPart is derived again from the current definition's type. The icon chosen
                // below then matches the updated definition, for example a part that became an
                // assembly.
                currentNode.IsPart = 
                    instance.Child.Type == Autodesk.Catalyst.Components.Interfaces.Names.ComponentDefinitions.Part
                    ;

                Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition definition = instance.Child;
                if (definition != null)
                {
                    // The definition and its instance collection are pushed so each child's path
                    // ends definition, instances, child, the same shape as the root path built in
                    // the update handler.
                    instancePath.Push(definition);
                    instancePath.Push(definition.ReferencedComponentInstances);
                    foreach (Autodesk.Catalyst.Components.Model.Objects.ComponentInstance childInstance in definition.ReferencedComponentInstances)
                    {
                        instancePath.Push(childInstance);
                        // Each child is passed with no node, so it is looked up by instance under
                        // currentNode. A false from any child ends this call with false, and the
                        // remaining siblings are not visited.
                        if (false == UpdateBrowserTree(results, instancePath, currentNode, null))
                        {
                            return false;
                        }
                        instancePath.Pop();
                    }
                    instancePath.Pop();
                    instancePath.Pop();
                }

                if (currentNode.IsPart)
                {
                    currentNode.Icon = Properties.Resource.IconPartChanged;
                }
                else
                {
                    currentNode.Icon = Properties.Resource.IconAssemblyChanged;
                }
                // The name prefers the instance name and falls back to the definition name. For
                // example, an empty instance name with a definition named Bracket gives Bracket.
                // Text changes only when the name is non-empty and differs from the current text.
                string name = null;
                if (!string.IsNullOrEmpty(instance.Name))
                {
                    name = instance.Name;
                }
                else if (instance.Child != null)
                {
                    name = instance.Child.Name;
                }
                if (!string.IsNullOrEmpty(name) && !name.Equals(currentNode.Text))
                {
                    currentNode.Text = name;
                }
            }
            else if (TranslatorUpdateResults.UpdateState.Removed == state
                        || TranslatorUpdateResults.UpdateState.Deleted == state
                        )
            {
                if (currentNode.IsPart)
                {
                    currentNode.Icon = Properties.Resource.IconPartRemoved;
                }
                else
                {
                    currentNode.Icon = Properties.Resource.IconAssemblyRemoved;
                }
                // Descendants are marked before the instance is cleared, because
                // UpdateAllSubNodesState returns at once for a node with no instance.
                UpdateAllSubNodesState(currentNode, state);
                // Clearing ComponentInstance marks the node for pruning. The next
                // ResetTreeNodeIcon pass collects such nodes and removes them from the tree and
                // from saved selections.
                currentNode.ComponentInstance = null;
            }
            return true;
        }

        /// <summary>
        /// Update all sub nodes state.
        /// </summary>
        /// <param name="parent">parent TreeNode</param>
        private void UpdateAllSubNodesState(ComponentNode parent, TranslatorUpdateResults.UpdateState parentUpdateState)
        {
            // Recursively copies a parent's Added, Removed or Deleted mark onto the icon of each
            // component descendant. Changed and any other state return with nothing changed.
            if (parent == null)
            {
                return;
            }
            if (parent.Children == null || parent.Children.Count <= 0)
            {
                return;
            }
            // A node whose instance is already cleared is not descended into.
            if (parent.ComponentInstance == null)
            {
                return;
            }
            if (parentUpdateState != TranslatorUpdateResults.UpdateState.Added &&
                parentUpdateState != TranslatorUpdateResults.UpdateState.Removed &&
                parentUpdateState != TranslatorUpdateResults.UpdateState.Deleted)
            {
                return;
            }

            foreach (TreeNode treeNode in parent.Children)
            {
                ComponentNode node = treeNode as ComponentNode;
                if (node == null)
                {
                    continue;
                }
                if (node.IsPart)
                {
                    if (TranslatorUpdateResults.UpdateState.Removed == parentUpdateState ||
                        TranslatorUpdateResults.UpdateState.Deleted == parentUpdateState)
                    {
                        node.Icon = Properties.Resource.IconPartRemoved;
                    }
                    else if (TranslatorUpdateResults.UpdateState.Added == parentUpdateState)
                    {
                        node.Icon = Properties.Resource.IconPartAdded;
                    }
                }
                else
                {
                    if (TranslatorUpdateResults.UpdateState.Removed == parentUpdateState ||
                        TranslatorUpdateResults.UpdateState.Deleted == parentUpdateState)
                    {
                        node.Icon = Properties.Resource.IconAssemblyRemoved;
                    }
                    else if (TranslatorUpdateResults.UpdateState.Added == parentUpdateState)
                    {
                        node.Icon = Properties.Resource.IconAssemblyAdded;
                    }
                }
                // The child is recursed into before its instance is cleared. Because of the
                // instance check at the top, clearing first would leave the grandchildren
                // unmarked.
                UpdateAllSubNodesState(node, parentUpdateState);
                if (TranslatorUpdateResults.UpdateState.Removed == parentUpdateState ||
                    TranslatorUpdateResults.UpdateState.Deleted == parentUpdateState)
                {
                    node.ComponentInstance = null;
                }
            }
        }

        /// <summary>
        /// Restores plain icons on a subtree, then prunes the nodes whose instance an earlier
        /// update cleared. Their items are removed from saved selections first, then the nodes are
        /// detached from their parents, and the HUD is invalidated only when something was pruned.
        /// </summary>
        private void ResetTreeNodeIcon(ComponentNode current)
        {
            if (current == null)
            {
                return;
            }
            // A root with no instance is left alone entirely. Through this entry point only
            // descendants can be pruned, never the node passed in.
            if (current.ComponentInstance == null)
            {
                return;
            }
            List<ComponentNode> removedTreeNodeList = new List<ComponentNode>();            
            ResetTreeNodeIcon(current, ref removedTreeNodeList);
            if (removedTreeNodeList.Count == 0)
                return;

            //find models nodes and remove them from the savedSelectionNode
            RemoveSavedSelectionNodes(removedTreeNodeList);

            //Remove from treenode
            foreach (ComponentNode node in removedTreeNodeList)
            {
                node.Parent.RemoveChild(node);
            }

            mBrowserHUD.Invalidate();
        }

        private void ResetTreeNodeIcon(ComponentNode current, ref List<ComponentNode> removedNodeList)
        {
            if (current == null)
            {
                return;
            }
            Autodesk.Catalyst.Components.Model.Objects.ComponentInstance instance = current.ComponentInstance;
            if (instance == null)
            {
                // A node with no instance is collected, and its children are not visited. For
                // example, a removed assembly with three removed parts adds one entry, and only
                // that one node is detached.
                removedNodeList.Add(current);
                return;
            }

            if (current.IsPart)
            {
                // These are the plain icons from the plug-in statics. They replace the added,
                // changed and removed icons set by UpdateBrowserTree.
                current.Icon = PlugIn.Statics.IconPart;
            }
            else
            {
                current.Icon = PlugIn.Statics.IconAssembly;
            }
            

            if (current.Children != null)
            {
                foreach (TreeNode treeNode in current.Children)
                {
                    ComponentNode node = treeNode as ComponentNode;
                    ResetTreeNodeIcon(node, ref removedNodeList);
                }
            }
        }

        /// <summary>
        /// Works in two passes. It first collects each saved selection item node whose RealNode is
        /// a pruned component node, without changing anything. It then removes each collected
        /// item's path from the saved selections.
        /// </summary>
        private void RemoveSavedSelectionNodes(List<ComponentNode> removedTreeNodeList)
        {
            List<SavedSelectionItemNode> removedSavedSelectionNodeList = new List<SavedSelectionItemNode>();
            foreach (TreeNode savedSelectionNode in mBrowserHUD.BrowserTree.SavedSelectionGroupNode.Children)
            {
                SavedSelectionNode selectionNode = savedSelectionNode as SavedSelectionNode;
                if (selectionNode != null)
                {
                    foreach (TreeNode savedSelectionItemTreeNode in selectionNode.Children)
                    {
                        SavedSelectionItemNode node = savedSelectionItemTreeNode as SavedSelectionItemNode;
                        if (node != null)
                        {
                            ComponentNode savedSelectionItemNode = node.RealNode as ComponentNode;
                            if (savedSelectionItemNode != null)
                            {
                                if (removedTreeNodeList.Contains(savedSelectionItemNode))
                                {
                                    removedSavedSelectionNodeList.Add(node);
                                }
                            }
                        }
                    }
                }
            }

            foreach (SavedSelectionItemNode node in removedSavedSelectionNodeList)
            {
                // Query returns every saved selection that holds the path, so an item shared by
                // several sets is removed from each of them.
                List<Autodesk.Catalyst.Components.Framework.Objects.SavedSelection> savedSelectionList = mBrowserHUD.Document.SavedSelectionSet.Query(new List<Autodesk.Catalyst.Components.Core.Utility.PathedObject>() { node.PathedStroageObject });
                if (savedSelectionList != null && savedSelectionList.Count > 0)
                {
                    foreach (Autodesk.Catalyst.Components.Framework.Objects.SavedSelection savedSelection in savedSelectionList)
                    {
                        savedSelection.Remove(node.PathedStroageObject);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the top-level node whose instance refers to the same definition as the document's
        /// active root instance. Matching is by definition, so the first such node wins. Returns
        /// null when the tree is not built, the document is not a model document, or it has no
        /// active instance.
        /// </summary>
        private ComponentNode GetBaseNodeOfDocument(Document doc)
        {
            if (mBrowserHUD.BrowserTree.ModelRootNode == null)
            {
                return null;
            }
            Autodesk.Catalyst.Components.Model.Objects.ModelDocument modelDoc = doc as Autodesk.Catalyst.Components.Model.Objects.ModelDocument;
            if (modelDoc == null)
            {
                return null;
            }
            Autodesk.Catalyst.Components.Model.Objects.ComponentInstance rootInstance = modelDoc.ActiveComponentInstance;
            if (rootInstance == null)
            {
                return null;
            }
            ComponentNode currentNode = null;
            foreach (TreeNode treeNode in mBrowserHUD.BrowserTree.ModelRootNode.Children)
            {
                ComponentNode node = treeNode as ComponentNode;
                if (node != null && node.ComponentInstance != null && node.ComponentInstance.Child == rootInstance.Child)
                {
                    currentNode = node;
                    break;
                }
            }
            return currentNode;
        }


        /// <summary>
        /// True when both paths are the same object, or when the parent path's last object appears
        /// anywhere in the child path. For example, parent [sheet, asm] and child [sheet, asm,
        /// part] give true because asm is found. Elements are compared as object, that is, by
        /// reference.
        /// </summary>
        private bool IsParent(Autodesk.Catalyst.Components.Core.Utility.PathedObject parent, Autodesk.Catalyst.Components.Core.Utility.PathedObject child)
        {
            if ((null == parent) || (child == null))
            {
                return false;
            }

            if (parent == child)
            {
                return true;
            }

            object[] childObjectArray = child.ToArray();
            object[] parentObjectArray = parent.ToArray();

            foreach (object objChild in childObjectArray)
            {
                if (objChild == parent.Object)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Helper to find the section group node of the instance inclusion node
        /// </summary>
        /// <param name="context">the context for the saved selection set event for which the context is being searched</param>
        /// <returns></returns>
        private SavedSelectionNode GetSectionGroupNode(SavedSelectionSetEventContext context)
        {
            // Looks for the section group whose included-instances saved selection is the one in
            // the event. An existing instances node holding it is returned at once. Otherwise, a
            // group whose SectionGroup.IncludedInstances matches gets an instances node created as
            // its first child. Returns null when nothing matches or the section tree is not
            // loaded.
            if (context == null || context.SavedSelection == null)
            {
                return null;
            }

            SavedSelectionNode groupIncludeNode = null;

            //make sure the tree view has loaded before quering
            if (mBrowserHUD.BrowserTree != null && mBrowserHUD.BrowserTree.SectionPlaneRootNode != null && 
                mBrowserHUD.BrowserTree.SectionPlaneRootNode.Children != null && mBrowserHUD.BrowserTree.SectionPlaneRootNode.Children.Count > 0)
            {
                // The foreach casts each child of the section plane root to SectionGroupNode, so
                // that root is expected to hold only such nodes.
                foreach (SectionGroupNode sectionGroupNode in mBrowserHUD.BrowserTree.SectionPlaneRootNode.Children)
                {
                    //try to find a match for our nodes ctx.SavedSlection, if so then this is the correct section group node
                    if (sectionGroupNode.InstancesNode != null && sectionGroupNode.InstancesNode.SavedSelection == context.SavedSelection)
                    {
                        groupIncludeNode = sectionGroupNode.InstancesNode;
                        break;
                    }
                       

                    //if we did not find a match, than perhaps the section group node is there but it doesnt have an instance inclusion node, 
                    //lets create one since this tells us that the savedselection is the instance node selection
                    if (sectionGroupNode.SectionGroup.IncludedInstances == context.SavedSelection)
                    {
                        if (sectionGroupNode.InstancesNode == null)
                        {
                            // insert a child for the instances above the sectionPlaneNodes
                            sectionGroupNode.AddFirst(new SectionGroupIncludedInstancesNode(mBrowserHUD, sectionGroupNode.SectionGroup.IncludedInstances));
                        }

                        groupIncludeNode = sectionGroupNode.InstancesNode;
                        break;
                    }
                        
                }
            }
            return groupIncludeNode;
        }

        /// <summary>
        /// Change saved selection
        /// </summary>
        /// <param name="context"></param>
        /// <param name="isRemoving"></param>
        private void ChangeSavedSelectionItems(SelectionEventContext context, bool isRemoving)
        {
            //we shouldnt allow to add object into savedselsect is it's already selected it
            if (mBrowserHUD.BrowserTree.SavedSelectionGroupNode.Selected)
            {
                // While the saved selection group node itself is selected, no item is added to or
                // removed from any saved selection.
                return;
            }

            // Exactly one target is required: first among the selected saved selection nodes,
            // otherwise the selected section plane's affected instances node. For example, two
            // selected saved selection nodes give a count of 2 and the method returns. With none
            // selected and one instances node found, that node is used with isSelectedByTreeView
            // set to false.
            List<TreeNode> savedSelectionNodes = mBrowserHUD.BrowserTree.SavedSelectionGroupNode.Children.Where(selectionNode => selectionNode.Selected).ToList();

            bool isSelectedByTreeView = true;
            if (savedSelectionNodes == null || savedSelectionNodes.Count == 0)
            {
                savedSelectionNodes = PlugIn.PlugIn.GetSelectedSectionPlaneAffectedInstancesNode(mBrowserHUD.BrowserTree);
                if (savedSelectionNodes != null && 0 < savedSelectionNodes.Count)
                {
                    isSelectedByTreeView = false;
                }
            }


            if (savedSelectionNodes.Count == 0 || savedSelectionNodes.Count > 1)
            {
                return;
            }
            List<PathedStorageObject> itemPathedStorageObjects = new List<PathedStorageObject>();
            // The single target must be a SavedSelectionNode holding a saved selection. Otherwise
            // nothing is changed.
            SavedSelectionNode savedSelectionNode = savedSelectionNodes[0] as SavedSelectionNode;
            if (savedSelectionNode == null)
            {
                return;
            }
            else
            {
                Autodesk.Catalyst.Components.Framework.Objects.SavedSelection savedElements = savedSelectionNode.SavedSelection;

                if (savedElements == null)
                {
                    return;
                }

                Autodesk.Catalyst.Components.Core.Utility.PathedObject itemPathedObject = context.Selection.PathedObject;
                // Which objects qualify depends on the source. An instances node takes only
                // component instances, while a saved selection chosen in the tree also takes
                // annotations and annotative dimensions. Because && binds tighter than ||, the
                // first clause reads (!isSelectedByTreeView && instance).
                if (!isSelectedByTreeView && itemPathedObject.Object is Autodesk.Catalyst.Components.Model.Objects.ComponentInstance
                    || (isSelectedByTreeView //from the tree hud both components and callouts can be selected, dimensions are not allowed
                    && (itemPathedObject.Object is Autodesk.Catalyst.Components.Model.Objects.ComponentInstance
                    || itemPathedObject.Object is Autodesk.Catalyst.Components.Model.Objects.Annotation
                    || itemPathedObject.Object is AnnotativeDimension)))//only component instances may be deleted from the include collection
                {
                    //check if the mixed path can be added into shared savedSelection
                    Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject state =
                    Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject.FromPathedObject(mBrowserHUD.Document.ActiveSheet, itemPathedObject);
                    // The path is converted to storage form against the active sheet before the
                    // membership test, so it compares with the stored items.
                    bool isAllReadyExist = savedElements.Contains(state);

                    //if you find any include grouop that ownes the object than exit
                    if (!isAllReadyExist && itemPathedObject.Object is Autodesk.Catalyst.Components.Model.Objects.ComponentInstance)
                    {
                            // A component instance that is not yet stored is refused when any
                            // stored path is its parent by IsParent. For example, a stored [sheet,
                            // asm] already covers [sheet, asm, part], so Ctrl-selecting the part
                            // changes nothing.
                            foreach (Autodesk.Catalyst.Components.Interfaces.Storage.TypedPathedStorageObject<Autodesk.Catalyst.Components.Interfaces.Storage.IStorageObjectIdentified> pathed in savedElements)
                            {
                                if (IsParent(pathed, itemPathedObject))
                                {
                                    return;
                                }
                            }
                    }


                    {               

                        // An item is removed only if present and added only if absent, so a
                        // repeated add or a remove of a missing item creates no transaction. The
                        // set is changed first; the transaction is then started within a
                        // multi-transaction named after its UserName, committed, and the
                        // multi-transaction ended.
                        Autodesk.Catalyst.Components.Framework.Objects.TransactionManager manager = Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.TransactionManager;

                        Autodesk.Catalyst.Components.Framework.Transactions.TransactionForRemoveSavedSelecionItem removeItemTransaction = null;
                        if (isRemoving && savedElements.Contains(state))
                        {                              
                            removeItemTransaction = new Autodesk.Catalyst.Components.Framework.Transactions.TransactionForRemoveSavedSelecionItem(manager, savedElements, state);
                            removeItemTransaction.UserName = Browser.Properties.Resource.SavedSelectionRemoveItem;
                            savedElements.Remove(state);
                        }
                        else if (!isRemoving && !savedElements.Contains(state))
                        {
                            removeItemTransaction = new Autodesk.Catalyst.Components.Framework.Transactions.TransactionForAddSavedSelectionItem(manager, savedElements, state);
                            removeItemTransaction.UserName = Browser.Properties.Resource.SavedSelectionAddItem;
                            savedElements.Add(state);
                        }

                        if (removeItemTransaction != null)
                        {
                            manager.StartMultiTransaction(mBrowserHUD.Document, removeItemTransaction.UserName, null);
                            manager.StartTransaction(mBrowserHUD.Document, removeItemTransaction);
                            removeItemTransaction.Commit();
                            manager.EndMultiTransaction();
                        }
                    }
                }
            }
        }
        #endregion
        #region implicit operators
        /// <summary>
        /// Lets a composite behavior be used where a BrowserHUDBehavior is expected. Returns the
        /// first BrowserHUDBehavior found among the composite's members, or null if it holds none.
        /// For example, a composite of [other, browser] converts to the browser behavior.
        /// </summary>
        public static implicit operator BrowserHUDBehavior(HeadsUpDisplayCompositeBehavior composite)
        {
            BrowserHUDBehavior browserBehavior = null;
            foreach (HeadsUpDisplayBehavior behavior in composite)
            {
                browserBehavior = behavior as BrowserHUDBehavior;

                if (null != browserBehavior)
                {
                    break;
                }
            }

            return browserBehavior;
        }
        #endregion
    }
}
