/*
 * Runs interactive editing of one table annotation. While it is active, a drag modifier moves the
 * table, and a table modifier resizes a column, a row, the header or the whole table by scale.
 * Each drag runs inside a document transaction that Escape can abort. OnBegin subscribes the
 * handlers, shows the HUD and applies highlights; OnEnd removes them, and OnSuspend and OnResume
 * switch the visual parts off and on in between. Position drags are forwarded to every other
 * annotation manipulator in the document. Resize begin stores the old sizes in fields that every
 * drag move reads and drag end resets, so begin must come before any move.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Annotations.Events;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Adorners;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Utils;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.HUDs;
using Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.UI.Common.Utility;
using Annotation=Autodesk.Catalyst.Components.Model.Objects.Annotation;
using CAPoint2d=Autodesk.Catalyst.Components.Core.Math.Point2d;

#endregion

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Manipulators
{
    #region

    using IAnnotationManipulator=Autodesk.Catalyst.Novastar.UI.Annotations.Interfaces.IAnnotationManipulator;
    using Node = Autodesk.Catalyst.Components.Display.Scene.Node;
using Autodesk.Catalyst.Components.Adorners.Adorners;

    #endregion

    /// <summary>
    /// AnnotationManipulator for table annotations, responsible for handling mouse
    /// events over a table annotation, and implementing table functionality.
    /// </summary>
    public class ManipulatorForTableAnnotation : Manipulator, IAnnotationManipulator
    {
        #region Constants

        /// <summary>
        /// Undo descriptions for database.
        /// </summary>
        public static readonly string UNDOFORPOSITION = Properties.Resources.UndoReposition;
        /// <summary>
        /// Undo name for the transaction that ModifierEvents_OnModifierEventDragBegin opens around
        /// a resize drag, covering every size change until the drag ends.
        /// </summary>
        public static readonly string UNDOFORSIZE = Properties.Resources.UndoReSize;
        /// <summary>
        /// Undo name for the transaction that NavigationChangedEvents_OnNavigationChanged opens
        /// around a single change of the current page.
        /// </summary>
        public static readonly string UNDOFORPAGEINDEX = Properties.Resources.UndoTableAnnotationPageNaviagtion;

        #endregion

        #region Fields

        /// <summary>
        /// Table annotation associated with this manipulator.
        /// </summary>
        private TableAnnotation mTableAnnotation;

        /// <summary>
        /// DragModifier, used to move the location of the table annotation.
        /// </summary>
        private DragModifier mDragModifier;
        /// <summary>
        /// TableAnnotationModifier, used to resize the table annotation.
        /// </summary>
        private TableAnnotationModifier mTableAnnotationModifier;

        /// <summary>
        /// Point2d for caching the start position of dragging.
        /// </summary>
        private CAPoint2d mDragBeginPos = CAPoint2d.kOrigin;

        /// <summary>
        /// resized row, resized canvaseCol, or the whole anntotation
        /// </summary>
        private object mResizingObject;

        /// <summary>
        /// Set by StartMultiTransaction and cleared by EndMultiTransaction or
        /// DocumentAbortTransaction. The Escape handler aborts only while it is true, so Escape
        /// outside a drag does nothing here.
        /// </summary>
        private bool mbDocumentTransactionBegun;

        /// <summary>
        /// Set only when ReSizeDragBeginForTables has incremented the message queue pause count.
        /// ReSizeDragEndForTables then decrements it once and only in that case. A resize begin
        /// that returns early with no active component never sets it.
        /// </summary>
        private bool mbResizePaused;

        /// <summary>
        /// The current row that needs highlight.
        /// </summary>
        private CanvasRow mCurrentRow;
        /// <summary>
        /// Old width/height, used when resize
        /// </summary>
        private float mOldWidth = -1;

        /// <summary>
        /// Base height stored at resize begin: a row height, the header height, or the table's
        /// OriginalHeight for corner drags. ReSizeDragEndForTables resets it to -1.
        /// </summary>
        private float mOldHeight = -1;

        /// <summary>
        /// Old scaledHeight/scaledWidth
        /// </summary>
        private float mOldScaledWidth = -1;

        /// <summary>
        /// Scaled table height stored at resize begin. The bottom-edge boundary test and the corner
        /// scaling ratios read it.
        /// </summary>
        private float mOldScaledHeight = -1;

        /// <summary>
        /// Header height at scale 1, computed at corner-drag begin as HeaderHeight divided by the
        /// vertical scale. For example, a header of 30 at scale 1.5 is stored as 20, and a new
        /// scale of 2 gives 40.
        /// </summary>
        private float mHeaderHeight;
        /// <summary>
        /// Old record of column widths and row heights
        /// </summary>
        private Dictionary<CanvasColumn, float> mColumnWidthDB;
        
        /// <summary>
        /// Row heights at scale 1, keyed by each row listed in RowsVisibilityIndex at corner-drag
        /// begin. These dictionaries are null until the first corner drag, so ScaleTableAnnoation
        /// must only run after one.
        /// </summary>
        private Dictionary<CanvasRow, float> mRowHeightDB;
        #region HUD Members

        /// <summary>
        /// The hud for this TableManipulator.
        /// </summary>
        private TableAnnotationHUD mTableHUD;
        #endregion

        #region Mouse-over Tooltip Members
        /// <summary>
        /// The Control that holds tooltips specifically for preview detail view.
        /// </summary>
        private Autodesk.Catalyst.Components.Controls.Objects.ToolTips mTooltips;
        /// <summary>
        /// Maintains the state of whether or not a toolip is showing for preview detail view.
        /// </summary>
        private bool mbTooltipsShowing;
        #endregion

        #region boolean functions
        /// <summary>
        /// When false, OnBegin, OnEnd and Advise skip the modifiers, HUD, navigation, keyboard,
        /// camera and window handling. Only the outline highlight, mouse-move tooltips and layout
        /// updates remain. The value must not change between OnBegin and OnEnd, or UnAdvise removes
        /// a different set of handlers than Advise added.
        /// </summary>
        private bool mbCanOperate = true;

        /// <summary>
        /// True between Advise and UnAdvise. The mouse-move handler ignores events while it is
        /// false.
        /// </summary>
        private bool bAdvised;
        #endregion

        #region private events
        /// <summary>
        /// Adorners currently outlining the model components that match the highlighted row.
        /// UnHighlightCurrentRow ends and clears them, and HighlightCurrentRow rebuilds them only
        /// when the set is empty.
        /// </summary>
        private Set<ComponentInstanceAdorner> mAssociatedObjects = new Set<ComponentInstanceAdorner>();
        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new TableAnnotationManipulator.
        /// </summary>
        /// <param name="tableAnnotation">The table annotation associated with this manipulator.</param>
        public ManipulatorForTableAnnotation(TableAnnotation tableAnnotation) : base(tableAnnotation.Document)
        {
            // All state is tied to this one annotation; every handler below reads mTableAnnotation
            // or the document it belongs to.
            mTableAnnotation = tableAnnotation;
            // Both modifiers are bound to the same document and annotation. The resize modifier is
            // the one exposed through the Modifier property.
            mTableAnnotationModifier =
                new TableAnnotationModifier(tableAnnotation.Document, tableAnnotation);
            mDragModifier = new DragModifier(tableAnnotation.Document, tableAnnotation);

            // Mouse-over tooltip for previse detail view.
            mTooltips = new ToolTips("Table Annotation Tooltips");
            // A single full tooltip carrying the preview detail view title.
            // MouseEvents_OnMouseEventMove shows it and HiddenPDVTooltip closes it.
            FullToolTip tooltipForPreivewDetailView = new FullToolTip();
            tooltipForPreivewDetailView.Title = Properties.Resources.EditPreivewDetailView_Tooltip;
            mTooltips.Add(tooltipForPreivewDetailView);
        }

        #endregion

        #region property functions
        /// <summary>
        /// If the manipulator has the permission to operate the table
        /// annotation. No any operation if the property is set false.
        /// </summary>
        public bool CanOperate
        {
            get { return mbCanOperate; }
            set { mbCanOperate = value; }
        }

        #endregion

        #region Manipulator Members

        /// <summary>
        /// Gets the modifier for this manipulator.
        /// </summary>
        public override Modifier Modifier
        {
            // Exposes only the resize modifier. The drag modifier is driven through its own event
            // subscriptions made in Advise.
            get { return mTableAnnotationModifier; }
        }

        /// <summary>
        /// Called when the manipulator is first created.
        /// </summary>
        public override void OnBegin()
        {
            // Handlers are subscribed before the modifiers are enabled, so the first drag event
            // already has a receiver. Advise reads CanOperate the same way this method does.
            Advise();

            if (CanOperate)
            {
                //Enable two modifiers.
                mDragModifier.Enabled = true;
                mTableAnnotationModifier.Enabled = true;

                //Begin highlighting the current row.
                Autodesk.Catalyst.Components.Framework.Events.MouseEventContext ctx = mTableAnnotation.Application.EventManager.MouseEvents.ActiveMouseEventContext;
                //Show a highlight row.
                if (ctx != null)
                {
                    // Uses the active mouse context rather than waiting for a move event. This
                    // lets the row under the cursor at activation become the highlighted row.
                    Point2d myPosition = new Point2d(ctx.MouseEventArgs.X, ctx.MouseEventArgs.Y);
                    TableAnnotation.HitTestInfo hitInfo = mTableAnnotation.HitTest(myPosition);

                    //Without this highlight will not appear until after the mouse moves to a new row
                    if (hitInfo != null)
                    {
                        // Switches only to a different, non-null row. The previous row's highlight
                        // and adorners are removed first, and the cleared adorner set lets
                        // HighlightCurrentRow rebuild the component outlines. This is the only
                        // place mCurrentRow is assigned.
                        if (mCurrentRow != hitInfo.CanvasRow && hitInfo.CanvasRow != null)
                        {
                            UnHighlightCurrentRow();
                            mCurrentRow = hitInfo.CanvasRow;
                            mAssociatedObjects.Clear();
                        }
                    }
                }
                
                // The HUD is created once and reused across later OnBegin and OnEnd cycles of this
                // manipulator.
                if (mTableHUD == null)
                {
                    mTableHUD = new TableAnnotationHUD(mTableAnnotation.Application, Document, mTableAnnotation);
                }
                ShowTableHUD();

                // The navigation event source is looked up by string key. OnEnd looks it up with
                // the same key and removes this same handler.
                NavigationChangedEvents eventsForNavigation =
                                                 mTableAnnotation.Application.EventManager["Catalyst-Events-NavigationChangedEvents"] as NavigationChangedEvents;
                eventsForNavigation.OnNavigationChanged += NavigationChangedEvents_OnNavigationChanged;
            }
            // Outline and row highlight are applied whether or not CanOperate is set.
            // HighlightCurrentRow does nothing when no row was hit, or when the row is not
            // visible.
            AddHightlight();
            HighlightCurrentRow();
        }

        /// <summary>
        /// Called when this manipulator loses active status.
        /// </summary>
        public override void OnSuspend()
        {
            // Mirrors OnResume in reverse. The row highlight, modifier state and HUD are touched
            // only under CanOperate, while the tooltip is closed in every case.
            RemoveHighlight();
            if (CanOperate)
            {
                UnHighlightCurrentRow();
                mTableAnnotationModifier.OnSuspend(true);
                HideTableHUD();
            }
            HiddenPDVTooltip();
        }

        /// <summary>
        /// Called when this manipulator is again made active.
        /// </summary>
        public override void OnResume()
        {
            // Restores what OnSuspend removed: the outline always, and the row highlight, modifier
            // and HUD only under CanOperate.
            AddHightlight();
            if (CanOperate)
            {
                HighlightCurrentRow();
                mTableAnnotationModifier.OnResume();
                ShowTableHUD();
            }
        }

        /// <summary>
        /// Called when the manipulator is dismissed.
        /// </summary>
        public override void OnEnd()
        {
            // Unsubscribes first so no drag, key or mouse event reaches this manipulator during
            // teardown. This relies on CanOperate still having the value it had in OnBegin.
            UnAdvise();

            if (CanOperate)
            {
                //Disable two modifiers.
                mDragModifier.Enabled = false;
                mTableAnnotationModifier.Enabled = false;

                UnHighlightCurrentRow();
                //Hide the HUD
                HideTableHUD();

                NavigationChangedEvents eventsForNavigation =
                                                 mTableAnnotation.Application.EventManager["Catalyst-Events-NavigationChangedEvents"] as NavigationChangedEvents;
                // Removes the navigation handler added in OnBegin, so page changes from the HUD
                // stop reaching this annotation.
                eventsForNavigation.OnNavigationChanged -= NavigationChangedEvents_OnNavigationChanged;
            }
            RemoveHighlight();
            // Closes the preview tooltip if it is open, since the mouse-move handler that would
            // hide it is no longer subscribed.
            HiddenPDVTooltip();
        }

        /// <summary>
        /// Called when the mouse is dragged for moving.
        /// </summary>
        /// <param name="context">The ModifierEventDragContext for the drag.</param>
        private void ModifierEvents_OnModifierEventDragMove_mDragModifier(ModifierEventDragContext context)
        {
            // Moves this annotation and then every other annotation manipulator by the same screen
            // delta. Each target applies the delta to its own cached begin position, so all of
            // them keep their relative offsets. UpdateGeometry then refreshes the resize handles.
            PositionDragMove(mDragModifier.DragDelta);
            ForwardPositionDragMove(mDragModifier.DragDelta);
            if (mTableAnnotationModifier != null)
            {
                mTableAnnotationModifier.UpdateGeometry();
            }
        }
          
        /// <summary>
        /// Called when the mouse button is released for moving.
        /// </summary>
        /// <param name="context">The ModifierEventDragContext for the end of the drag.</param>
        private void ModifierEvents_OnModifierEventDragEnd_mDragModifier(ModifierEventDragContext context)
        {
            // Restores the HUD and ends every forwarded drag before closing the transaction. This
            // way the moves of all annotations fall into the one undo step opened at drag begin.
            PositionDragEnd();
            ForwardPositionDragEnd();
            EndMultiTransaction();
           
        }

        /// <summary>
        /// Called when the mouse button is pressed for moving.
        /// </summary>
        /// <param name="context"></param>
        private void ModifierEvents_OnModifierEventDragBegin_mDragModifier(ModifierEventDragContext context)
        {
            // The transaction is opened before any position changes. The whole drag, including
            // forwarded moves of other annotations, therefore becomes a single UNDOFORPOSITION
            // entry.
            StartMultiTransaction(UNDOFORPOSITION); 
            PositionDragBegin();
            ForwardPositionDragBegin();
           
        }

        /// <summary>
        /// Called when any keys are pressed down.
        /// Used for detecting the "ESC" key. Abort transactions if it is pressed.
        /// </summary>
        /// <param name="context"></param>
        private void KeyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
        { 
            // Escape aborts only while a drag transaction is open. This discards every change made
            // since StartMultiTransaction.
            if (context.KeyEventArgs.KeyCode == Keys.Escape)
            {
                if (mbDocumentTransactionBegun)
                {
                    DocumentAbortTransaction();                 
                }
              
            }
        }

        private void OnCameraEventChange(CameraEventContext context)
        {
            // Only illustration documents are handled. For them the resize handles are recomputed
            // so they follow the new view.
            IllustrationDocument doc = context.Document as IllustrationDocument;
            if (doc == null)
                return;
            mTableAnnotationModifier.UpdateGeometry();
        }

        private void windowEvents_OnWindowEventSizeChanged(WindowEventContext ctx)
        {
            // After a window resize, both the row-highlight fills and the resize handles are
            // rebuilt from current sizes.
            IllustrationDocument doc = ctx.Document as IllustrationDocument;
            if (doc == null)
                return;

            UpdateHighlightion();
            mTableAnnotationModifier.UpdateGeometry();
        }
        private void tableAnnotationEvents_OnLayOutChange(AnnotationEventContexts context)
        {
            // The layout event is shared by all table annotations, so changes to other tables are
            // ignored.
            if (context.Annotation != mTableAnnotation)
                return;

            // Row fills, HUD state and handles are refreshed after a layout change so they match
            // the new cell sizes.
            UpdateHighlightion();

            if (mTableHUD != null)
                mTableHUD.RefreshState();     
            mTableAnnotationModifier.UpdateGeometry();
 
        }
        #region IAnntoationManipulator Members

        /// <summary>
        /// Iterates all manipulators of the document and calls PositionDragMove on each annotation
        /// manipulator except this one, which has already moved itself.
        /// </summary>
        internal void ForwardPositionDragMove(Vector2d screenDelta)
        {
            foreach (Manipulator m in Document.Manipulators)
            {
                if ((m is IAnnotationManipulator) && m != this)
                {
                    (m as IAnnotationManipulator).PositionDragMove(screenDelta);
                }
            }
        }

        /// <summary>
        /// Drag move of an annotation, update position of this annotation blindly
        /// </summary>
        /// <param name="screenDelta">The drag offset</param>
        public void PositionDragMove(Vector2d screenDelta)
        {
            // The position is absolute, computed from the cached begin position, rather than
            // incremental. For example, begin (100, 50) and delta (10, -5) give (110, 45) no
            // matter how many move events came before. PositionDragBegin must run first to set
            // mDragBeginPos.
            mTableAnnotation.WindowPosition = mDragBeginPos + screenDelta;
            if (mTableAnnotationModifier != null)
            {
                mTableAnnotationModifier.UpdateGeometry();
            }
            //Clear entire device context and Draw it again. Regardless of the COLDED sta te of the model port in the Document.
             Document.Draw();
        }

        /// <summary>
        /// Prepare for drag move, mainly to cache old position, before moving 
        /// </summary>
        public void PositionDragBegin()
        {
            // Caches the start position that every later PositionDragMove adds its delta to, and
            // hides the HUD while the table moves.
            mDragBeginPos = mTableAnnotation.WindowPosition;
            HideTableHUD();

            // The pause increment is conditioned on VisualPartsList, and PositionDragEnd
            // decrements under the same condition. The property must not change during a drag, or
            // the pause count ends up unbalanced.
            if (mTableAnnotation.VisualPartsList)
            {
                mTableAnnotation.Document.DefaultWindow.MessageQueue.IncrementPauses();
            }
        }

        /// <summary>
        /// Calls PositionDragBegin on every other annotation manipulator, so each caches its own
        /// start position before the first forwarded move.
        /// </summary>
        internal void ForwardPositionDragBegin()
        {
            foreach (Manipulator m in Document.Manipulators)
            {
                if (m is IAnnotationManipulator && m != this)
                {
                    (m as IAnnotationManipulator).PositionDragBegin();
                }
            }
            
        }

        /// <summary>
        /// Finish dragging, i.e end of move
        /// </summary>
        public void PositionDragEnd()
        {
            // Shows the HUD again unless an explode command is active, and releases the
            // message-queue pause taken at drag begin.
            ShowTableHUD();

            if (mTableAnnotation.VisualPartsList)
            {
                mTableAnnotation.Document.DefaultWindow.MessageQueue.DecrementPauses();
            }
        }

        public void ReSizeDragMove(Vector2d sizeDelta, Vector2d positionDelta, Modifiers.SizeModifierComponent.Identify operatingId)
        {
            
        }

        /// <summary>
        /// Ends the forwarded drag on every other annotation manipulator, letting each restore its
        /// HUD and pause count.
        /// </summary>
        internal void ForwardPositionDragEnd()
        {
            foreach (Manipulator m in Document.Manipulators)
            {
                if (m is IAnnotationManipulator && m != this)
                {
                    (m as IAnnotationManipulator).PositionDragEnd();
                }
            }
        }

        /// <summary>
        /// A transaction is opened only for illustration documents. In any other document the flag
        /// stays false, and later End or Abort calls do nothing.
        /// </summary>
        private void StartMultiTransaction(string username)
        {
            IllustrationDocument doc = mTableAnnotation.Document as IllustrationDocument;
            if (doc != null)
            {
                doc.BeginTransaction(username, true);
                mbDocumentTransactionBegun = true;
            }

        }

        /// <summary>
        /// The flag is cleared before EndTransaction, so an Escape handled afterwards does not try
        /// to abort a closed transaction.
        /// </summary>
        private void EndMultiTransaction()
        {
            IllustrationDocument doc = mTableAnnotation.Document as IllustrationDocument;
            if (doc != null)
            {
                mbDocumentTransactionBegun = false;
                doc.EndTransaction();
            }
        }

        /// <summary>
        /// Used only by the Escape handler, and only while a transaction is open.
        /// </summary>
        private void DocumentAbortTransaction()
        {
            IllustrationDocument doc = mTableAnnotation.Document as IllustrationDocument;
            if (doc != null)
            { 
              // Re-shows the graphics hidden under id 184 at resize begin. An aborted resize never
              // reaches ModifierEvents_OnModifierEventDragEnd, which would otherwise restore them.
              Group group = mTableAnnotation.GraphicsCache as Group;
              group.Attributes.SetVisibility(true, 184);
              mbDocumentTransactionBegun = false;
              doc.AbortTransaction();
            }
        }
        #endregion

        /// <summary>
        /// Adds callback methods for mouse movement
        /// </summary>
        private void Advise()
        {
            // Subscriptions fall into two groups. The modifier, keyboard, camera and window
            // handlers are added only under CanOperate, while the mouse-move and table-layout
            // handlers are added always. UnAdvise removes them using the same split.
            EventManager em = mTableAnnotation.Application.EventManager;
            if (CanOperate)
            {
                mTableAnnotationModifier.ModifierEvents.OnModifierEventDragBegin += ModifierEvents_OnModifierEventDragBegin;
                mTableAnnotationModifier.ModifierEvents.OnModifierEventDragMove += ModifierEvents_OnModifierEventDragMove;
                mTableAnnotationModifier.ModifierEvents.OnModifierEventDragEnd += ModifierEvents_OnModifierEventDragEnd;

                mDragModifier.ModifierEvents.OnModifierEventDragBegin += ModifierEvents_OnModifierEventDragBegin_mDragModifier;
                mDragModifier.ModifierEvents.OnModifierEventDragEnd += ModifierEvents_OnModifierEventDragEnd_mDragModifier;
                mDragModifier.ModifierEvents.OnModifierEventDragMove += ModifierEvents_OnModifierEventDragMove_mDragModifier;


                em.KeyboardEvents.OnKeyboardEventKeyDown += KeyboardEvents_OnKeyboardEventKeyDown;
                // The camera and table-layout event sources are fetched from the event manager by
                // string key and cast with as. UnAdvise fetches them with the same keys.
                Autodesk.Catalyst.Components.Model.Events.CameraEvents cameraEvents =
                                  em["Catalyst-Events-Camera"] as Autodesk.Catalyst.Components.Model.Events.CameraEvents;
                cameraEvents.OnCameraEventChange += OnCameraEventChange;
                em.WindowEvents.OnWindowEventSizeChanged += windowEvents_OnWindowEventSizeChanged;
            }
            em.MouseEvents.OnMouseEventMove += MouseEvents_OnMouseEventMove;


            TableAnnotationEvents tableAnnotationEvents = em["Catalyst-Events-TableAnnotationEvents"] as TableAnnotationEvents;
            tableAnnotationEvents.OnLayOutChange += tableAnnotationEvents_OnLayOutChange;
            // Marks the manipulator as subscribed. MouseEvents_OnMouseEventMove checks this flag
            // before doing any hit testing.
            bAdvised = true;
        }

        /// <summary>
        /// Removes callback methods for mouse movement
        /// </summary>
        private void UnAdvise()
        {
            // Mirrors Advise exactly, so every handler added there is removed here, provided
            // CanOperate has not changed in between.
            EventManager em = mTableAnnotation.Application.EventManager;
            if (CanOperate)
            {
                mTableAnnotationModifier.ModifierEvents.OnModifierEventDragBegin -= ModifierEvents_OnModifierEventDragBegin;
                mTableAnnotationModifier.ModifierEvents.OnModifierEventDragMove -= ModifierEvents_OnModifierEventDragMove;
                mTableAnnotationModifier.ModifierEvents.OnModifierEventDragEnd -= ModifierEvents_OnModifierEventDragEnd;

                mDragModifier.ModifierEvents.OnModifierEventDragBegin -= ModifierEvents_OnModifierEventDragBegin_mDragModifier;
                mDragModifier.ModifierEvents.OnModifierEventDragEnd -= ModifierEvents_OnModifierEventDragEnd_mDragModifier;
                mDragModifier.ModifierEvents.OnModifierEventDragMove -= ModifierEvents_OnModifierEventDragMove_mDragModifier;


                em.KeyboardEvents.OnKeyboardEventKeyDown -= KeyboardEvents_OnKeyboardEventKeyDown;
                Autodesk.Catalyst.Components.Model.Events.CameraEvents cameraEvents =
                             em["Catalyst-Events-Camera"] as Autodesk.Catalyst.Components.Model.Events.CameraEvents;
                cameraEvents.OnCameraEventChange -= OnCameraEventChange;
                em.WindowEvents.OnWindowEventSizeChanged -= windowEvents_OnWindowEventSizeChanged;
            }
            em.MouseEvents.OnMouseEventMove -= MouseEvents_OnMouseEventMove;

            TableAnnotationEvents tableAnnotationEvents = em["Catalyst-Events-TableAnnotationEvents"] as TableAnnotationEvents;
            tableAnnotationEvents.OnLayOutChange -= tableAnnotationEvents_OnLayOutChange;
            // After this, any mouse-move event still in flight is ignored by the bAdvised check.
            bAdvised = false;
        }

        /// <summary>
        /// Start drag of an annotation
        /// </summary>
        /// <param name="context"></param>
        private void ModifierEvents_OnModifierEventDragBegin(ModifierEventDragContext context)
        {
            // Opens the size transaction first, then hides the annotation graphics tagged 184, the
            // same id HighlightCurrentRow gives its attributes. It then records old sizes before
            // any move arrives. The visibility is restored at drag end or on Escape abort.
            StartMultiTransaction(UNDOFORSIZE);
           Group group = mTableAnnotation.GraphicsCache as Group;
           group.Attributes.SetVisibility(false, 184);  
            ReSizeDragBeginForTables();
        }

        /// <summary>
        /// Handle continuing dragging
        /// </summary>
        /// <param name="context"></param>
        private void ModifierEvents_OnModifierEventDragMove(ModifierEventDragContext context)
        {
            // Passes the modifier's current size and position deltas, which are measured from the
            // drag start and not from the previous move.
            ReSizeDragMoveForTable(mTableAnnotationModifier.SizeDelta, mTableAnnotationModifier.PositionDelta, mTableAnnotationModifier.OperatingIdentify);
        }

        /// <summary>
        /// Handle end of dragging
        /// </summary>
        /// <param name="context"></param>
        private void ModifierEvents_OnModifierEventDragEnd(ModifierEventDragContext context)
        {

            // UI state is refreshed and thumbnails are updated before the hidden graphics are
            // re-shown. The transaction is closed last, so thumbnail changes are part of the same
            // undo step.
            Document.Application.CommandManager.UpdateUI();
            ReSizeDragEndForTables();
            Group group = mTableAnnotation.GraphicsCache as Group;
            group.Attributes.SetVisibility(true, 184); 
            EndMultiTransaction();
        }

        /////////////////////////////////////////////////////////////////////
        ////Begin of Code Segment for reSize.

        /// <summary>
        /// Drag move for resizing
        /// </summary>
        internal void ReSizeDragMoveForTable(Vector2d sizeDelta, Vector2d positionDelta, TableAnnotationModifierComponent.Identify operatingId)
        {
            // Applies the new size and then moves the resize handles to the changed outline.
            UpdateSize(sizeDelta, positionDelta, operatingId);
            mTableAnnotationModifier.UpdateGeometry();
        }

        /// <summary>
        /// Drag move for resizing
        /// </summary>
        internal void ReSizeDragMove(Vector2d sizeDelta, Vector2d positionDelta, TableAnnotationModifierComponent.Identify operatingId)
        {

        }

        /// <summary>
        /// update size of the annotation
        /// </summary>
        /// <param name="sizeDelta"></param>
        private void UpdateSize(Vector2d sizeDelta, Vector2d positionDelta, TableAnnotationModifierComponent.Identify operatingId)
        {
            // Gives up when the active handle is not a table component or has no annotation. A
            // zero delta also returns early without touching the highlight.
            TableAnnotationModifierComponent activeComponent = mTableAnnotationModifier.ActiveComponent as TableAnnotationModifierComponent;
            if (activeComponent == null)
            {
                return;
            }

            TableAnnotation tableAnnotation = activeComponent.TableAnnotation;
            if (tableAnnotation == null)
            {
                return;
            }
             
            if (sizeDelta.x == 0 && sizeDelta.y == 0)
            {
                return;
            }
          
            // Position starts as the current window position and is written back only when
            // needMoveAnnotation is set. Only the TopRight and BottomLeft branches actually change
            // it.
            Point2d position = tableAnnotation.WindowPosition;
            bool needMoveAnnotation = false;
            switch (operatingId)
            {
                case TableAnnotationModifierComponent.Identify.Right:
                case TableAnnotationModifierComponent.Identify.Left:
                   

                    // Edge handles on a column resize that column alone. Without a column nothing
                    // changes, and needMoveAnnotation stays false.
                    CanvasColumn column = activeComponent.CanvasColumn;
                    if (column != null)
                    {
                        if (operatingId == TableAnnotationModifierComponent.Identify.Left)
                        {
                            // Stops if dragging the left edge would bring it inside the margin
                            // from the window's left side.
                            if (mDragBeginPos.x + sizeDelta.x < TableAnnotation.TABLE_ANNOTATION_MARGIN)
                            {
                                return;
                            }
                           
                            // Dragging left, with a negative delta, widens the column. For
                            // example, old width 80 and delta -15 give 95. The width is applied
                            // only if the truncated integer exceeds the column's MinWidth.
                            int temp = (int)(mOldWidth - sizeDelta.x);
                            if (temp > column.MinWidth)
                            {
                                column.Width = (float)(mOldWidth - sizeDelta.x);

                            }
                        }
                        else
                        {
                            //abort when right drag will exceed the document boundary
                            if (mDragBeginPos.x + sizeDelta.x + mOldScaledWidth > tableAnnotation.Document.DefaultModelWindow.Size.Width - TableAnnotation.TABLE_ANNOTATION_MARGIN)
                                return;
                            
                            // Dragging right adds the delta: old width 80 and delta 15 give 95.
                            // This is applied only above MinWidth, after the right-boundary check
                            // against the model window width minus the margin.
                            int temp = (int)(mOldWidth + sizeDelta.x);
                            if (temp > column.MinWidth)
                            {
                                column.Width = (float)temp;
                                //because reposition not resize this time
                                needMoveAnnotation = true;
                            }
                            
                        }

                        
                    }
                    break;
                case TableAnnotationModifierComponent.Identify.Top:
                case TableAnnotationModifierComponent.Identify.Bottom:


                    //because maually position change in the PositionDragMove(), thus the position
                    //comparison here should not count in original position + sizeDelta , but sizeDelta only!
                     if (operatingId == TableAnnotationModifierComponent.Identify.Top)
                     {
                         // The top edge only checks that its new position stays below the margin.
                         // The row or header size change follows below.
                         if (mDragBeginPos.y + sizeDelta.y < TableAnnotation.TABLE_ANNOTATION_MARGIN)
                         {
                             return;
                         }
                     }
                     else
                     {
                         //abort when bottom drag will exceed the document boundary
                         if (mDragBeginPos.y + sizeDelta.y + mOldScaledHeight > tableAnnotation.Document.DefaultModelWindow.Size.Height - TableAnnotation.TABLE_ANNOTATION_MARGIN)
                             return;
                     } 
                    // With a row, the height is old height plus delta for both Top and Bottom,
                    // applied only above the row's MinHeight.
                    CanvasRow row = activeComponent.CanvasRow;

                    if (row != null)
                    {
                        int temp = (int)(mOldHeight + sizeDelta.y);
                        if (temp > row.MinHeight)
                        {
                            row.Height = (float)temp;
                            needMoveAnnotation = true;
                        }
                    }
                    else
                    {
                        // Without a row, the header is resized. Top subtracts the delta and Bottom
                        // adds it, so header 30 with a top delta of -10 gives 40. The result is
                        // applied only above MinHeaderHeight.
                        int temp = 0;
                        if (operatingId == TableAnnotationModifierComponent.Identify.Top)
                        {
                            temp = (int)(mOldHeight - sizeDelta.y);
                            needMoveAnnotation = false;

                        }
                        else
                        {
                            temp = (int)(mOldHeight + sizeDelta.y);
                            needMoveAnnotation = true;
                        }
                        if (temp > tableAnnotation.MinHeaderHeight)
                        {
                            tableAnnotation.HeaderHeight =  (float)temp;
                        }                        
                    }
                    break;

                case TableAnnotationModifierComponent.Identify.TopLeft:
                    {
                        // Corner handles rescale the whole table. Each axis ratio is the new
                        // scaled size over the unscaled original size. For example, original width
                        // 200, scaled 300 (ratio 1.5) and delta -50 give (300+50)/200 = 1.75. An
                        // axis keeps its previous ratio if the new size would not exceed the table
                        // minimum.
                        SizeF scaleRatio = tableAnnotation.SizeScale;
                        float newScaleWidth = scaleRatio.Width;
                        if (mOldScaledWidth - sizeDelta.x > tableAnnotation.MinWidth)
                            newScaleWidth = (float)((mOldScaledWidth - sizeDelta.x) / mOldWidth);

                        float newScaleHeight = scaleRatio.Height;
                        if (mOldScaledHeight - sizeDelta.y > tableAnnotation.MinHeight)
                            newScaleHeight = (float)((mOldScaledHeight - sizeDelta.y) / mOldHeight);

                        SizeF newRatio = new SizeF(newScaleWidth, newScaleHeight);

                        // An unchanged ratio returns before any write, so neither the annotation
                        // nor the highlight is touched.
                        if (newRatio == scaleRatio)
                        {
                            return;
                        }
                        tableAnnotation.SizeScale = newRatio;
                        needMoveAnnotation = false;
                        ScaleTableAnnoation(tableAnnotation);
                    }
                    break;
                case TableAnnotationModifierComponent.Identify.TopRight:
                    {
                        // TopRight grows width with a positive x delta and height with a negative
                        // y delta. The top edge is moved to begin y plus delta only when the
                        // height change is accepted.
                        SizeF scaleRatio = tableAnnotation.SizeScale;
                        float newScaleWidth = scaleRatio.Width;
                        if (mOldScaledWidth + sizeDelta.x > tableAnnotation.MinWidth)
                            newScaleWidth = (float)( (mOldScaledWidth + sizeDelta.x) / mOldWidth);

                        float newScaleHeight = scaleRatio.Height;
                        if (mOldScaledHeight - sizeDelta.y > tableAnnotation.MinHeight)
                        {
                            newScaleHeight = (float)((mOldScaledHeight - sizeDelta.y) / mOldHeight);
                            position.y = mDragBeginPos.y + sizeDelta.y;
                        }


                        SizeF newRatio = new SizeF(newScaleWidth, newScaleHeight);

                        if (newRatio == scaleRatio)
                        {
                            return;
                        }
                        tableAnnotation.SizeScale = newRatio;

                        needMoveAnnotation = true;
                        ScaleTableAnnoation(tableAnnotation);
                    }
                    break;
                case TableAnnotationModifierComponent.Identify.BottomLeft:
                    {
                        // BottomLeft grows width with a negative x delta and moves the left edge
                        // to begin x plus delta. Height grows with a positive y delta.
                        SizeF scaleRatio = tableAnnotation.SizeScale;
                        float newScaleWidth = scaleRatio.Width;
                        if (mOldScaledWidth - sizeDelta.x > tableAnnotation.MinWidth)
                        {
                            newScaleWidth = (float)( (mOldScaledWidth - sizeDelta.x) / mOldWidth);
                            position.x = mDragBeginPos.x + sizeDelta.x;
                        }

                        float newScaleHeight = scaleRatio.Height;
                        if (mOldScaledHeight + sizeDelta.y > tableAnnotation.MinHeight)
                            newScaleHeight = (float)((mOldScaledHeight + sizeDelta.y) / mOldHeight);

                        SizeF newRatio = new SizeF(newScaleWidth, newScaleHeight);

                        if (newRatio == scaleRatio)
                        {
                            return;
                        }
                        tableAnnotation.SizeScale = newRatio;

                        needMoveAnnotation = true;
                        ScaleTableAnnoation(tableAnnotation);
                    }
                         
                    break;
                case TableAnnotationModifierComponent.Identify.BottomRight:
                    {
                        // BottomRight grows both axes with positive deltas and does not change the
                        // position.
                        SizeF scaleRatio = tableAnnotation.SizeScale;
                        float newScaleWidth = scaleRatio.Width;
                        if (mOldScaledWidth + sizeDelta.x > tableAnnotation.MinWidth)
                            newScaleWidth = (float)((mOldScaledWidth + sizeDelta.x) / mOldWidth);

                        float newScaleHeight = scaleRatio.Height;
                        if (mOldScaledHeight + sizeDelta.y > tableAnnotation.MinHeight)
                            newScaleHeight = (float)((mOldScaledHeight + sizeDelta.y) / mOldHeight);

                        SizeF newRatio = new SizeF(newScaleWidth, newScaleHeight);

                        if (newRatio == scaleRatio)
                        {
                            return;
                        }
                        tableAnnotation.SizeScale = newRatio;

                        needMoveAnnotation = true;
                        ScaleTableAnnoation(tableAnnotation);
                    }
                    break;
                


            }

            // Writes the position back after the switch. For branches that did not edit it, this
            // reassigns the current value.
            if (needMoveAnnotation)
            {
                tableAnnotation.WindowPosition = position;
            }
            // The row-highlight fill is rebuilt from the new sizes, since the highlighted row may
            // have changed height or width.
            UpdateHighlightion();
        }


        private void ScaleTableAnnoation(TableAnnotation ta)
        {
            // Cell repositioning is held off while every size is written, then run once through
            // RepositionCells after IsInRepositionCells is cleared.
            ta.IsInRepositionCells = true;
            SizeF ratio = ta.SizeScale;

            // Every size is the current ratio times its scale-1 snapshot from corner-drag begin.
            // Repeated moves therefore never compound: a snapshot of 100 at ratio 1.75 always
            // gives 175.
            ta.HeaderHeight = ratio.Height * mHeaderHeight;

            // Only rows and columns captured at drag begin are resized. Rows that were not in
            // RowsVisibilityIndex then keep their current height.
            foreach (KeyValuePair<CanvasRow, float> pair in mRowHeightDB)
            {
                pair.Key.Height = ratio.Height * pair.Value;
            }


            //update the column width after the row height update, for each row height update
            //would erase the previous segment.
            foreach (KeyValuePair<CanvasColumn, float> pair in mColumnWidthDB)
            {
                pair.Key.Width = ratio.Width * pair.Value;
            }

            ta.IsInRepositionCells = false;
            ta.RepositionCells(false, true);
        }
        /// <summary>
        /// Begin Drag move
        /// </summary>
        public void ReSizeDragBegin()
        {

        }

        /// <summary>
        /// Begin Drag move
        /// </summary>
        internal void ReSizeDragBeginForTables()
        {
            // The HUD is hidden and the begin position cached even if no handle is active,
            // matching what the move handlers read.
            HideTableHUD();
            mDragBeginPos = mTableAnnotation.WindowPosition;


            TableAnnotationModifierComponent activeComponent = mTableAnnotationModifier.ActiveComponent as TableAnnotationModifierComponent;
            if (activeComponent == null)
            {
                return;
            }
            // The pause is taken before the sizes are recorded, and mbResizePaused records it so
            // the end handler releases it exactly once.
            if (mTableAnnotation.VisualPartsList)
            {
                mTableAnnotation.Document.DefaultWindow.MessageQueue.IncrementPauses();
                mbResizePaused = true;
            }
           
            switch (activeComponent.Id)
            {
                case TableAnnotationModifierComponent.Identify.Right:
                case TableAnnotationModifierComponent.Identify.Left:
                    CanvasColumn column = activeComponent.CanvasColumn;
                    if (column != null)
                    {
                        // Records the column's width when there is one. The table's scaled width
                        // is recorded regardless, for the right-boundary test.
                        mOldWidth = column.Width;
                    }
                    mOldScaledWidth = activeComponent.TableAnnotation.ScaledWidth;
                    // The column, possibly null, is stored so ReSizeDragEndForTables can decide
                    // which thumbnails to refresh.
                    mResizingObject = column;
                    break;
                case TableAnnotationModifierComponent.Identify.Top :
                    // The Top handle records only the header height. UpdateSize's Top branch uses
                    // it when no row is attached.
                    mOldHeight =activeComponent.TableAnnotation.HeaderHeight;
                   break;
                case TableAnnotationModifierComponent.Identify.Bottom:
                    // Bottom records the row height, or the header height when no row is attached,
                    // plus the scaled table height used by the bottom boundary test.
                    CanvasRow row = activeComponent.CanvasRow;
                    if (row != null)
                    {
                        mOldHeight = row.Height;
                    }
                    else
                        mOldHeight = activeComponent.TableAnnotation.HeaderHeight;
                    mResizingObject = row;
                    mOldScaledHeight = activeComponent.TableAnnotation.ScaledHeight;
                    break;
                case TableAnnotationModifierComponent.Identify.TopLeft:
                case TableAnnotationModifierComponent.Identify.TopRight:
                case TableAnnotationModifierComponent.Identify.BottomRight:
                case TableAnnotationModifierComponent.Identify.BottomLeft:
                    {
                        TableAnnotation ta = activeComponent.TableAnnotation;
                        // Corner drags divide by the original, unscaled size, so the ratios
                        // computed in UpdateSize are absolute rather than relative to the current
                        // scale.
                        mOldWidth = ta.OriginalWidth;
                        mOldHeight = ta.OriginalHeight;
                        mOldScaledWidth = ta.ScaledWidth;
                        mOldScaledHeight = ta.ScaledHeight;
                        mHeaderHeight = ta.HeaderHeight / ta.SizeScale.Height;
                        // Fresh snapshot dictionaries of the sizes at SizeScale 1 are made for each
                        // corner drag. ScaleTableAnnoation reads them on every move.
                        mColumnWidthDB = new Dictionary<CanvasColumn, float>();
                        mRowHeightDB = new Dictionary<CanvasRow, float>();
                        foreach (CanvasColumn cc in ta.SortedVisibleCanvasColumns())
                        {
                            // Each visible column width is stored at scale 1. For example, width
                            // 150 at scale 1.5 is stored as 100.
                            mColumnWidthDB.Add(cc, cc.Width / ta.SizeScale.Width);
                        }

                        // Rows are taken from the keys of RowsVisibilityIndex and looked up by
                        // index in CanvasRows.
                        foreach (int i in ta.RowsVisibilityIndex.Keys)
                        {
                            CanvasRow cr = ta.CanvasRows.GetRow(i);
                            mRowHeightDB.Add(cr, cr.Height / ta.SizeScale.Height);
                        }

                        // The annotation itself is stored, signalling the end handler to refresh
                        // the whole thumbnail column.
                        mResizingObject = ta;
                    }
                    break;
            }

        }

        /// <summary>
        /// Finish dragging, i.e end of resize, mainly update the preview thumbnails
        /// </summary>
        internal void ReSizeDragEndForTables()
        {
           
            // The HUD is restored first. The thumbnail refresh that follows runs only when
            // VisualPartsList is set.
            ShowTableHUD();
            if (mTableAnnotation.VisualPartsList)
            {
                // Creates a busy cursor for the document before the preview images are updated.
                new AnimatedBusyCursor(Document);
                // Only one of these casts can succeed, depending on what ReSizeDragBeginForTables
                // stored in mResizingObject.
                TableAnnotation ta = mResizingObject as TableAnnotation;
                CanvasRow cr = mResizingObject as CanvasRow;
                CanvasColumn cc = mResizingObject as CanvasColumn;

                List<CanvasCellPreviewDetailViewRepresentor> cpRepresentors = new List<CanvasCellPreviewDetailViewRepresentor>();

                if (ta != null)
                {
                    // For a whole-table rescale, every row's cell in the thumbnail column is
                    // collected if it holds a preview representor.
                    if (ta.ScaledWidth != mOldWidth || ta.ScaledHeight != mOldHeight)
                    {
                        //fetch all the Representors.
                        int thumbnailColumnID = mTableAnnotation.TableView.ThumbnailColumn.ColumnID;
                        foreach (CanvasRow row in mTableAnnotation.CanvasRows.Children)
                        {
                            CanvasCell cell = row.GetCell(thumbnailColumnID);
                            CanvasCellPreviewDetailViewRepresentor cpRepr = cell.Representor as CanvasCellPreviewDetailViewRepresentor;
                            if (cpRepr != null)
                            {
                                cpRepresentors.Add(cpRepr);
                            }
                        }
                    }
                }
                else if (cr != null)
                {
                    // For a row resize, only the first preview representor in that row is
                    // collected, and only if the row height changed.
                    if (cr.Height != mOldHeight)
                    {
                        foreach (CanvasCell c in cr.Cells)
                        {
                            CanvasCellPreviewDetailViewRepresentor cpRepr = c.Representor as CanvasCellPreviewDetailViewRepresentor;
                            if (cpRepr != null)
                            {
                                cpRepresentors.Add(cpRepr);
                                break;
                            }
                        }
                    }
                }
                else if (cc != null)
                {
                    // For a column resize, cells are collected from every row, but only when that
                    // column is the thumbnail column and its width changed.
                    if (cc.ViewColumn.IsThumbnail && cc.Width != mOldWidth)
                    {
                        foreach (CanvasRow row in mTableAnnotation.CanvasRows.Children)
                        {
                            CanvasCell cell = row.GetCell(cc.ColumnID);
                            CanvasCellPreviewDetailViewRepresentor cpRepr = cell.Representor as CanvasCellPreviewDetailViewRepresentor;
                            if (cpRepr != null)
                            {
                                cpRepresentors.Add(cpRepr);
                            }
                        }
                    }

                }
                #region Update Thumbnail Height for Preview detail view.

                // The status bar text is saved and restored around the update. The progress bar
                // counts from 1 to the number of collected representors.
                if (cpRepresentors.Count > 0)
                {
                    string oldText = mTableAnnotation.Application.StatusBarText;
                    mTableAnnotation.Application.StatusBarText = Properties.Resources.StatusBarTextForUpdateThumbnails;
                    //progress bar to show the progress.
                    Autodesk.Catalyst.Components.Controls.Objects.ProgressBar progressBar = mTableAnnotation.Application.ControlManager.ProgressBar;
                    progressBar.Visible = true;
                    progressBar.Current = 0;
                    progressBar.Count = cpRepresentors.Count;
                    int i = 0;
                    foreach (CanvasCellPreviewDetailViewRepresentor cpRepr in cpRepresentors)
                    {
                        progressBar.Current = ++i;  //drive progress
                        // Regenerates each collected preview image so it matches its new cell
                        // size.
                        cpRepr.UpdatePreviewImage(false, true, false);
                    }

                    //hide progress bar 
                    progressBar.Current = cpRepresentors.Count;//full
                    mTableAnnotation.Application.StatusBarText = oldText;
                    progressBar.Visible = false;
                }
                #endregion
                // The resizing object is cleared only inside the VisualPartsList branch.
                mResizingObject = null;



            }
            // The old sizes are reset to -1 on every resize end, whether or not thumbnails were
            // refreshed.
            mOldHeight = -1;
            mOldWidth = -1;

            // Releases the pause taken at resize begin, using the flag rather than rechecking
            // VisualPartsList.
            if (mbResizePaused)
            {
                mbResizePaused = false;
                mTableAnnotation.Document.DefaultWindow.MessageQueue.DecrementPauses();
            }
        }

        /// <summary>
        /// Used by manipulator to end dragging
        /// </summary>
        public void ReSizeDragEnd()
        {

        }
        /////////////////////////////////////////////////////////////////////
        ////End of Code Segment for reSize.


        /// <summary>
        /// Highlight the table annotation when the manipulator is active.
        /// </summary>
        private void AddHightlight()
        {
            
            // Does nothing when the annotation has no graphics group yet. RemoveHighlight applies
            // the same guard.
            Group annotationGroup = mTableAnnotation.GraphicsCache as Group;
            if (annotationGroup == null)
                return;

            if (CanOperate)
            {
                // An operable table hides its first child under id 188. RemoveHighlight drops that
                // same id to show it again.
                annotationGroup.FirstChild.Attributes.SetVisibility(false, 188);
            }
            else //must add, for others to display highlights
            {
                // A non-operable table gets a solid screen-space outline, two units heavier than
                // the table's line weight and in its line color. It is tagged 187 so
                // RemoveHighlight can find it again.
                Node firstChild = (annotationGroup.FirstChild as Group).FirstChild;
                LineAppearance style = new LineAppearance(mTableAnnotation._StorageProvider);
                style.Weight = mTableAnnotation.LineWeight + 2;
                style.Style = LineAppearance.LineStyle.Solid;
                style.Space = LineAppearance.WeightSpace.ScreenSpace;
                LineAppearanceAttribute lineAppearanceAttribute = new LineAppearanceAttribute(style);
                style.Color = mTableAnnotation.LineColor;
                lineAppearanceAttribute.ClientId = 187;
                firstChild.Attributes.Add(lineAppearanceAttribute );
            }
            
           
        }

        /// <summary>
        /// Remove the table annotation highlight when the manipulator is not active.
        /// </summary>
        private void RemoveHighlight()
        {
            Group annotationGroup = mTableAnnotation.GraphicsCache as Group;
            if (annotationGroup == null)
                return;
            if (CanOperate)
                annotationGroup.FirstChild.Attributes.RemoveByClientId(188);
            else
            {
                Node firstChild = (annotationGroup.FirstChild as Group).FirstChild;
                firstChild.Attributes.RemoveByClientId(187);
            }
        }

        /// <summary>
        /// Undoes HighlightCurrentRow: ends the component adorners, resets text to the table font
        /// color, and removes the row-highlight groups. mCurrentRow itself is kept, so a later
        /// HighlightCurrentRow redraws the same row.
        /// </summary>
        private void UnHighlightCurrentRow()
        {
            if (mCurrentRow != null)
            {
                foreach (ComponentInstanceAdorner cia in mAssociatedObjects)
                {
                    cia.End(Document.Adorners);
                }

                mAssociatedObjects.Clear();
                foreach (CanvasCell cell in mCurrentRow.Cells)
                {
                    // Only text-block cells had their color changed, so only those are reset.
                    if (cell.Representor is CanvasCellTextBlockReprensentor)
                    {
                        (cell.Representor as CanvasCellTextBlockReprensentor).TextBlock.Text.Color = mTableAnnotation.FontColor;
                    }
                }
                Group rG = mTableAnnotation.GraphicsCache as Group;
                if (rG == null)
                    return;
                // Highlight groups are found by their CanvasRow UserData and removed after
                // enumeration has finished.
                List<Node> toRemove = new List<Node>();
                foreach (Node node in rG.GetChildrenList())
                {
                    if (node.UserData is CanvasRow)
                        toRemove.Add(node);
                }
                foreach (Node node in toRemove)
                {
                    rG.RemoveNode(node);
                }
            }
        }

        private void HighlightCurrentRow()
        {

            // Nothing is drawn for a missing row or for one the table reports as not visible, for
            // example on another page.
            if (mCurrentRow != null && mCurrentRow.TableAnnotation.IsVisible(mCurrentRow))
            {
                #region Create a new Group and add highlight appereance & zoom-indepedent billboard to it.
                // The highlight group is placed at the table's window position with view
                // placement, billboarding and pixel scaling 1. This keeps it in screen space at
                // any zoom, with depth priority and appearance priority set on it and a system
                // highlight color.
                Group cellGroup = new Group(mCurrentRow._StorageProvider);
                Matrix3d pMatrix = Matrix3d.Identity;
                pMatrix.setTranslation((Point3d)mTableAnnotation.WindowPosition);
                TransformAttribute transformAttribute = new TransformAttribute(pMatrix);
                transformAttribute.ClientId = 184;
                cellGroup.Attributes.Add(transformAttribute);
                cellGroup.Attributes.Add(new ViewPlacementAttribute());
                cellGroup.Attributes.Add(new BillboardingAttribute());
                cellGroup.Attributes.Add(new PixelScalingAttribute(1));
                cellGroup.Attributes.Add(new DepthPriorityAttribute(15));
                AppearanceAttribute appearanceAttribute = new AppearanceAttribute(new StdMaterial(mTableAnnotation._StorageProvider)
                { DiffuseColor = SystemColors.Highlight });
                appearanceAttribute.ClientId = 184;
                appearanceAttribute.Priority = 12;
                cellGroup.Attributes.Add(appearanceAttribute);
                #endregion

                // Fill geometry is built in table-local coordinates, so the group's translation
                // puts it over the row.
                cellGroup.AddNode(TransferFillArea(mCurrentRow));
                // The CanvasRow UserData marks the group, so UnHighlightCurrentRow and
                // UpdateHighlightion can find it.
                cellGroup.UserData = mCurrentRow;
                (mTableAnnotation.GraphicsCache as Group).AddNode(cellGroup);

                // Text in the highlighted row switches to the system highlight text color so it
                // stays readable on the fill.
                foreach (CanvasCell cell in mCurrentRow.Cells)
                {
                    if (cell.Representor is CanvasCellTextBlockReprensentor)
                    {
                        (cell.Representor as CanvasCellTextBlockReprensentor).TextBlock.Text.Color = SystemColors.HighlightText;
                    }
                }

                // Component adorners are built only when none exist. Resuming therefore does not
                // duplicate outlines that were never ended.
                if (mAssociatedObjects.Count == 0)
                {
                    HighlightAssociatedComponentInstances();
                }
            }
        }

        private void HighlightAssociatedComponentInstances()
        {
            // Builds a scene path from the sheet's top node through the active sheet and component
            // instance down to that instance's definition. HighlightCI walks it from there.
            IllustrationDocument doc = Document as IllustrationDocument;
            PathedObject pathedCD = new PathedObject();
            ComponentInstance ci = doc.ActiveComponentInstance;
            ComponentDefinition cd = ci.Child;
            Document doc2 = cd.Document;
            ModelSheet ms = doc.ActiveModelSheet;
            Group mainScene = ms.Scene.TopNode;
            pathedCD.Push(mainScene);
            pathedCD.Push(ms);
            pathedCD.Push(ci);
            pathedCD.Push(cd);
            // Document-type rows have no component to match, so no adorners are created for them.
            if (mCurrentRow.ViewRow.RowType != ViewRow.ViewRowType.Document)
            {
                HighlightCI(pathedCD);
            }
        }

        /// <summary>
        /// Walks the referenced component instances depth-first, keeping pathedCD as the current
        /// scene path. Every Push is matched by a Pop, so the path is back in its entry state when
        /// each call returns.
        /// </summary>
        private void HighlightCI(PathedObject pathedCD)
        {
            ComponentDefinition ciParentCD = (pathedCD.Object as ComponentDefinition);
            pathedCD.Push(ciParentCD.ReferencedComponentInstances);
            foreach (ComponentInstance referencedCi in ciParentCD.ReferencedComponentInstances)
            {
                pathedCD.Push(referencedCi);
                // pathedPCD ends at the instance and is used for the instance match. pathedRCD
                // also includes the instance's child definition and is used for the definition
                // match.
                PathedObject pathedPCD = new PathedObject(pathedCD);
                PathedObject pathedRCD = new PathedObject(pathedCD);
                pathedRCD.Push(referencedCi.Child);
                // The definition match is tried first. The instance match is checked only if it
                // fails, so one instance never gets two adorners.
                if (TableUtility.MatchReferencedCD(mCurrentRow.ViewRow, pathedRCD))
                {
                    // The adorner gets its own copy of the path, since pathedCD keeps changing
                    // during the walk.
                    ComponentInstanceAdorner cia = new ComponentInstanceAdorner(new PathedObject(pathedCD), ComponentInstanceAdornerStyles.HighlightWithRectangle);
                    cia.Begin(Document.Adorners);
                    mAssociatedObjects.Add(cia);

                }
                else if (TableUtility.MatchReferencedCI(mCurrentRow.ViewRow, pathedPCD))
                {
                    ComponentInstanceAdorner cia = new ComponentInstanceAdorner(new PathedObject(pathedCD), ComponentInstanceAdornerStyles.HighlightWithRectangle);

                    cia.Begin(Document.Adorners);
                    mAssociatedObjects.Add(cia);
                }

                // Recurses only into child definitions that reference further instances, pushing
                // the definition for the deeper level and popping it afterwards.
                if (referencedCi.Child.ReferencedComponentInstances != null && referencedCi.Child.ReferencedComponentInstances.Count > 0)
                {
                    pathedCD.Push(referencedCi.Child);
                    HighlightCI(pathedCD);
                    pathedCD.Pop();
                }
                pathedCD.Pop();
            }
            pathedCD.Pop();
        }

        /// <summary>
        /// Creates an instance that fills the CanvasRow.
        /// </summary>
        /// <param name="cr"></param>
        /// <returns></returns>
        private static Instance TransferFillArea(CanvasRow cr)
        {
            // Converts the row's position to table-local coordinates by subtracting the window
            // position. For example, window (100, 40) and row (100, 70) give (0, 30).
            TableAnnotation ta = cr.TableAnnotation;
            Point3d strokeCenter = (Point3d)cr.Position;
            strokeCenter.x = strokeCenter.x - ta.WindowPosition.x;
            strokeCenter.y = strokeCenter.y - ta.WindowPosition.y;


            // The remaining corners span the full scaled table width and the row height. With
            // width 300 and height 20, the example row gives the quad (0,30), (300,30), (300,50),
            // (0,50).
            Point3d right = new Point3d(ta.ScaledWidth, strokeCenter.y, 0);
            Point3d rightTop = new Point3d(ta.ScaledWidth, strokeCenter.y + cr.Height, 0);
            Point3d leftTop = new Point3d(0, rightTop.y, 0);
            Triangles strokeTriangles = Geometry.CreatePlane(ta._StorageProvider,
                                               strokeCenter, right, rightTop, leftTop);
            // Two-sided, so the fill shows whichever way the plane's winding faces.
            strokeTriangles.TwoSided = true;
            Instance fillInstance = new Instance(strokeTriangles);

            return fillInstance;
        }
        /// <summary>
        /// Rebuilds the fill areas of the highlighted rows.
        /// </summary>
        private void UpdateHighlightion()
        {
            // Keeps each highlight group and its attributes, and replaces only the fill geometry
            // so it matches current row height and table width.
            Group cellGroup = mTableAnnotation.GraphicsCache as Group;
            if (cellGroup == null)
            { 
                return;
              }
            List<Node> toRemove = new List<Node>();
            foreach (Node node in cellGroup.GetChildrenList())
            {
                if (node.UserData is CanvasRow)
                    toRemove.Add(node);
            }
            foreach (Node node in toRemove)
            {
                Group group = node as Group;
                if (group != null)
                {
                    group.ClearNodes();
                    group.AddNode(TransferFillArea(node.UserData as CanvasRow));
                }
            }
        }

        #endregion
        /// <summary>
        /// Handle Page navigation.
        /// </summary>
        /// <param name="sender">The HUD sent the event.</param>
        /// <param name="e">Event Arguments.</param>
        private void NavigationChangedEvents_OnNavigationChanged(object sender, NavigationChangedEventsAgrs e)
        {
            // Navigation events are shared, so only those sent by this manipulator's own HUD are
            // handled.
            HeadsUpDisplay hud = sender as HeadsUpDisplay;
            if (hud == null)
            {
                return;
            }
            if (hud != mTableHUD)
            {
                return;
            }
            
             // Each page change is its own UNDOFORPAGEINDEX transaction, closed right after the
             // new page is set.
             StartMultiTransaction(UNDOFORPAGEINDEX);
            switch (e.ChangedState)
            {
                case NavigationChangedState.Home:
                    {
                        // Home goes to page 1, End to PageCount, Next and Previous step by one,
                        // and SpecificValue uses the value carried by the event.
                        mTableAnnotation.CurrentPage = 1;
                    }
                    break;
                case NavigationChangedState.End:
                    {
                        mTableAnnotation.CurrentPage = mTableAnnotation.PageCount;
                    }
                    break;
                case NavigationChangedState.Next:
                    {
                        mTableAnnotation.CurrentPage = mTableAnnotation.CurrentPage + 1;
                    }
                    break;
                case NavigationChangedState.Previous:
                    {
                        mTableAnnotation.CurrentPage = mTableAnnotation.CurrentPage - 1;
                    }
                    break;
                case NavigationChangedState.SpecificValue:
                    {
                        mTableAnnotation.CurrentPage = e.SetValue;
                    }
                    break;
            }

              EndMultiTransaction();
        }
        /// <summary>
        /// Mouse events to highlight and dis-highlight the detail view button for preview.
        /// </summary>
        /// <param name="context">The event Context.</param>
        private void MouseEvents_OnMouseEventMove(MouseEventContext context)
        {
            // Ignores moves that arrive while the manipulator is not subscribed.
            if (!bAdvised)
                return;
            TableAnnotation.HitTestInfo hitInfo = null;
            // Hit testing uses the event manager's active mouse context rather than the context
            // argument. Without an active context, hitInfo stays null and the tooltip is hidden.
            Autodesk.Catalyst.Components.Framework.Events.MouseEventContext ctx = mTableAnnotation.Application.EventManager.MouseEvents.ActiveMouseEventContext;
            if (ctx != null)
            {
                Point2d myPosition = new Point2d(ctx.MouseEventArgs.X, ctx.MouseEventArgs.Y);
                hitInfo = mTableAnnotation.HitTest(myPosition);
            }
            // The tooltip opens only over a thumbnail-column cell in a non-document row, and only
            // while the preview detail view command exists and is enabled. Every other hit hides
            // it.
            if ((hitInfo != null) && ((hitInfo.CanvasColumn) != null))
            {
                if ((hitInfo.CanvasColumn.ViewColumn.IsThumbnail == true) && (hitInfo.CanvasRow != null))
                {
                    if (hitInfo.CanvasRow.ViewRow.RowType != ViewRow.ViewRowType.Document)
                    {
                        Command command = mTableAnnotation.Application.CommandManager.Commands[Globals.CommandAcivatePreviewDetailView];
                        if (command != null)
                        {
                            if (command.Enabled == true)
                            {
                                mTooltips.Show();
                                mbTooltipsShowing = true;
                            }
                        }
                    }
                    else
                    {
                        HiddenPDVTooltip();
                    }
                }
                else
                {
                    HiddenPDVTooltip();
                }
            }
            else
            {
                HiddenPDVTooltip();
            }
        }

        private void HiddenPDVTooltip()
        {
            // The flag makes repeated hide calls cheap, because Close is called only when the
            // tooltip was actually shown.
            if (mbTooltipsShowing)
            {
                mbTooltipsShowing = false;
                mTooltips.Close();
            }

        }

        /// <summary>
        /// Show TableHUD.
        /// </summary>
        private void ShowTableHUD()
        {
            // There is nothing to show before OnBegin has created the HUD.
            if (mTableHUD == null)
                return;

            if (Document.Interactors.ActiveInteractor != null)
            {
                string commandID = Document.Interactors.ActiveInteractor.Command.UniqueIdentifier;
                // The HUD stays hidden while either explode command is the active interactor, even
                // at the end of a drag or resize.
                if (commandID == "Autodesk.Catalyst.Novastar.UI.Explode.CommandExplodeAllParts" || commandID == "Autodesk.Catalyst.Novastar.UI.Explode.CommandExplodeDirectChildren")
                {
                    return;
                }
            }


            mTableHUD.Show();
        }
        /// <summary>
        /// Hide the HUD.
        /// </summary>
        private void HideTableHUD()
        {
            // Safe to call before the HUD exists, since the null check skips it.
            if (mTableHUD != null)
                mTableHUD.Hide();
        }
    }
}
