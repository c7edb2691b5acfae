/*
 * Drag handles for resizing and moving a table annotation in a model view. TableAnnotationModifier
 * owns a list of TableAnnotationModifierComponent handles. Initialize builds eight table-wide
 * handles, a Bottom handle per visible row and a Left handle per visible column, and OnResume adds
 * handles for rows and columns that are still missing one. Drag events reach the modifier, which
 * passes them to the first selected handle from its own list. That handle records the mouse-down
 * point and becomes the ActiveComponent, then on each move writes the mouse offset into the
 * modifier's SizeDelta and PositionDelta, fires the modifier events and redraws the document.
 * While suspended, the modifier drops drag events until OnResume finishes.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers
{
    #region Using Directives

    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Autodesk.Catalyst.Components.Annotations.Objects;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Novastar.UI.Annotations.Graphics;

    #endregion

    #region TableAnnotationModifierComponent :public ModelModifierComponent

    internal class TableAnnotationModifierComponent : ModelModifierComponent
    {
        /// <summary>
        /// Which part of the table a handle stands for. When a row is attached, only Top and Bottom
        /// move the handle in LocalPosition. When a column is attached, only Left and Right do. All
        /// other ids stay at the table's window position.
        /// </summary>
        internal enum Identify
        {
            TopLeft = 0,
            Top = 1,
            TopRight = 2,
            Right = 3,
            BottomRight = 4,
            Bottom = 5,
            BottomLeft = 6,
            Left = 7,
            HaloLines = 8
        }

        #region Fields
        /// <summary>
        /// Comes from the modifier or from the row or column passed in. LocalPosition reads this
        /// field, while the TableAnnotation property goes through the modifier instead.
        /// </summary>
        private TableAnnotation mTableAnnotation;
        /// <summary>
        /// Every constructor overwrites this default with its id argument.
        /// </summary>
        private Identify mId = Identify.Top;
        private CanvasRow mCanvasRow;
        /// <summary>
        /// Null for table-wide and row handles. LocalPosition tests it before mCanvasRow, while
        /// Cursor tests the row first.
        /// </summary>
        private CanvasColumn mCnavasColumn;
        /// <summary>
        /// Mouse location captured in OnDragBegin. OnUpdate measures offsets from it, and OnDragEnd
        /// puts it back to the origin.
        /// </summary>
        private Point2d mDragBeginPos = Point2d.kOrigin;
        #endregion

        #region Constructors

        public TableAnnotationModifierComponent(TableAnnotationModifier modifier, Identify id)
            : base(modifier)
        {
            // Turned off for every handle. TableAnnotationModifier's drag overrides forward events
            // to the selected handle themselves.
            EventsHandledDirectly = false;
            mId = id;
            mTableAnnotation = modifier.TableAnnotation;
        }

        public TableAnnotationModifierComponent(TableAnnotationModifier modifier, CanvasRow canvasRow, Identify id)
            : base(modifier)
        {
            EventsHandledDirectly = false;
            mId = id;
            mCanvasRow = canvasRow;
            // Row handles take their table from the row, not from the modifier.
            mTableAnnotation = mCanvasRow.TableAnnotation;
        }

        public TableAnnotationModifierComponent(TableAnnotationModifier modifier, CanvasColumn canvasColumn, Identify id)
            : base(modifier)
        {
            EventsHandledDirectly = false;
            mId = id;
            mCnavasColumn = canvasColumn;
            mTableAnnotation = mCnavasColumn.TableAnnotation;
        }
        #endregion


        public TableAnnotation TableAnnotation
        {
            get
            {
                return TableAnnotationModifier.TableAnnotation;
            }
        }

        public CanvasRow CanvasRow
        {
            get
            {
                return mCanvasRow;
            }
        }

        public CanvasColumn CanvasColumn
        {
            get
            {
                // A Right handle with no column of its own resolves to the last visible column, so
                // IsVisible and OnResume can compare it. Last() throws InvalidOperationException
                // when the table has no visible columns.
                if (mId == Identify.Right && mCnavasColumn == null)
                {
                    return TableAnnotation.SortedVisibleCanvasColumns().Last();
                }
                return mCnavasColumn;
            }
        }

        public TableAnnotationModifier TableAnnotationModifier
        {
            get
            {
                return Modifier as TableAnnotationModifier;
            }
        }

        /// <summary>
        /// Anchor point of the handle, built from the table's WindowPosition plus offsets that
        /// depend on the id and on any attached row or column.
        /// </summary>
        public Point3d LocalPosition
        {
            get
            {
                Point2d pos = mTableAnnotation.WindowPosition;

                if (mCnavasColumn != null)
                {
                    // A column handle sits on the column's left or right x, at half the table's
                    // scaled height below the table's y.
                    switch (mId)
                    {
                        case Identify.Right:
                            pos.x = mCnavasColumn.Position.x + mCnavasColumn.Width;
                            pos.y = pos.y + mTableAnnotation.ScaledHeight / 2.0f;
                            break;

                        case Identify.Left:
                            pos.x = mCnavasColumn.Position.x;
                            pos.y = pos.y + mTableAnnotation.ScaledHeight / 2.0f;
                            break;
                        default:
                            break;
                    }
                }
                else if (mCanvasRow != null)
                {
                    // A row handle sits at the table's mid-width, on the row's top y or on its top
                    // y plus its height. For example, a row at y 120 with height 25 puts a Bottom
                    // handle at y 145.
                    switch (mId)
                    {
                        case Identify.Top:
                            pos.x = pos.x + mTableAnnotation.ScaledWidth / 2.0f;
                            pos.y = mCanvasRow.Position.y;
                            break;
                        case Identify.Bottom:
                            pos.x = pos.x + mTableAnnotation.ScaledWidth / 2.0f;
                            pos.y = mCanvasRow.Position.y + mCanvasRow.Height;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Example: with WindowPosition (100, 50), ScaledWidth 200 and ScaledHeight 80,
                    // the Right handle lands at (300, 90), Bottom at (200, 130), TopRight at (300,
                    // 50) and BottomRight at (300, 130).
                    switch (mId)
                    {
                        // Left and HaloLines fall to the default here and stay at the table origin.
                        case Identify.TopLeft: break;
                        case Identify.Right: pos.x = pos.x + mTableAnnotation.ScaledWidth; pos.y = pos.y + mTableAnnotation.ScaledHeight / 2.0f; break;
                        case Identify.Bottom: pos.x = pos.x + mTableAnnotation.ScaledWidth / 2.0f; pos.y = pos.y + mTableAnnotation.ScaledHeight; break;
                        case Identify.Top: pos.x = pos.x + mTableAnnotation.ScaledWidth / 2.0f; break;
                        case Identify.TopRight: pos.x = pos.x + mTableAnnotation.ScaledWidth; break;
                        case Identify.BottomLeft: pos.y = pos.y + mTableAnnotation.ScaledHeight; break;
                        case Identify.BottomRight: pos.x = pos.x + mTableAnnotation.ScaledWidth; pos.y = pos.y + mTableAnnotation.ScaledHeight; break;
                        default: break;
                    }
                }
                return (Point3d)pos;
            }
        }

        public Identify Id
        {
            get
            {
                return mId;
            }
        }
        public override Cursor Cursor
        {
            get
            {
                // check for to see if we disabled
                // if so we show a normal arrowcursor
                if (!TableAnnotationModifier.Enabled)
                {
                    return base.Cursor;
                }

                // Whenever the modifier is enabled, row handles get the north-south cursor and
                // column handles get the east-west cursor, whatever their id.
                if (mCanvasRow != null)
                {
                    return Cursors.SizeNS;
                }
                if (mCnavasColumn != null)
                {
                    return Cursors.SizeWE;
                }
                switch (mId)
                {
                    case Identify.Top: return Cursors.SizeNS;
                    case Identify.TopLeft:
                    case Identify.BottomRight: return Cursors.SizeNWSE;
                    case Identify.TopRight:
                    case Identify.BottomLeft: return Cursors.SizeNESW;
                    case Identify.Bottom: return Cursors.SizeNS;
                    case Identify.Right:
                    case Identify.Left: return Cursors.SizeWE;
                    // HaloLines ends up here and gets the four-way move cursor.
                    default:
                        return Cursors.SizeAll;
                }
            }
        }


        public override void OnDragBegin(DragEventContext context)
        {
            base.OnDragBegin(context);

            // Stored in mouse-event coordinates, which are the same units OnDragMove reads, so the
            // two points can be subtracted directly.
            mDragBeginPos = new Point2d(context.MouseEventContext.MouseEventArgs.Location);

            var view = (TableAnnotationModifier.Document.ActiveSheet as ModelSheet).Scene.View;

            // This handle becomes the ActiveComponent before DragBegin fires, so listeners can
            // read OperatingIdentify while handling the event.
            TableAnnotationModifier.ActiveComponent = this;

            var modifierEventDragContext = new ModifierEventDragContext(context.Application, this,
                                                                        context, TableAnnotationModifier);
            TableAnnotationModifier.ModifierEvents.FireDragBegin(modifierEventDragContext);
        }

        public override void OnDragMove(DragEventContext context)
        {
            base.OnDragMove(context);

            var mousePos = new Point2d(context.MouseEventContext.MouseEventArgs.Location);

            // The deltas are updated before DragMove fires, so listeners see the current offset.
            // The document is redrawn after the listeners run.
            OnUpdate(mousePos);

            var modifierEventDragContext = new ModifierEventDragContext(context.Application, this,
                                                                        context, TableAnnotationModifier);
            TableAnnotationModifier.ModifierEvents.FireDragMove(modifierEventDragContext);


            TableAnnotationModifier.Document.Draw();
        }

        public override void OnDragEnd(DragEventEndContext context)
        {
            base.OnDragEnd(context);

            var modifierEventDragContext =
                new ModifierEventDragContext(context.Application, this, context, TableAnnotationModifier);
            // DragEnd fires while this handle is still the ActiveComponent and the start point is
            // still set.
            TableAnnotationModifier.ModifierEvents.FireDragEnd(modifierEventDragContext);

            context.ClearAfterDrag = false;

            mDragBeginPos = Point2d.kOrigin;

            // After this line OperatingIdentify has no handle to read. The as-cast yields null and
            // reading Id throws.
            TableAnnotationModifier.ActiveComponent = null;
        }

        private void OnUpdate(Point2d dragEndPos)
        {
            // Both deltas get the same offset from the press point. For example, a press at (40,
            // 30) and a mouse at (55, 22) give (15, -8) for size and position alike.
            TableAnnotationModifier.SizeDelta = dragEndPos - mDragBeginPos;
            TableAnnotationModifier.PositionDelta = dragEndPos - mDragBeginPos;
        }

        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get
            {
                // All handles share one graphics factory instance.
                return TableAnnotationModifierComponentGraphicsFactory.Instance;
            }
        }

        /// <summary>
        /// Only Bottom, Right and column Left handles can be hidden. A Bottom handle with no row is
        /// always shown, while a Right handle without a column uses the last visible column.
        /// </summary>
        internal bool IsVisible()
        {
            if (mId == Identify.Bottom)
            {
                if (CanvasRow == null)
                {
                    return true;
                }
                return TableAnnotation.IsVisible(CanvasRow);
            }
            // A Left handle with no column is never hidden.
            if (mId == Identify.Right || (mId == Identify.Left && CanvasColumn != null))
            {
                return TableAnnotation.IsVisible(CanvasColumn);
            }
            return true;
        }
    }
    #endregion

    #region public class TableAnnotationModifier :public ModelModifier
    /// <summary>
    /// Holds the table, the full handle list, the shared drag deltas and the suspend flag. Handles
    /// read the table through it and report their drags back to it.
    /// </summary>
    public class TableAnnotationModifier : ModelModifier
    {

        #region Fields

        //table annotation
        protected TableAnnotation mTableAnnotation;
        /// <summary>
        /// Every handle of this modifier. It is returned by ModifierComponents and checked before a
        /// selected handle receives a forwarded drag.
        /// </summary>
        protected ModifierComponents mModifierComponentsAll;

        private TableAnnotationModifierComponentGraphics mTableAnnotationMCG;

        /// <summary>
        /// Set in OnSuspend and cleared at the end of OnResume. While it is true, all three drag
        /// overrides return before calling the base class.
        /// </summary>
        protected bool mSuspened;

        // These deltas represent the current state of the dragging 
        // gesture, relative to the position where the drag began.

        protected Vector2d mSizeDelta = Vector2d.kZeroVec;
        protected Vector2d mPositionDelta = Vector2d.kZeroVec;

        #endregion

        #region Constructors

        //Constructors
        public TableAnnotationModifier(ModelDocument modelDocument, TableAnnotation tableAnnotation)
            : base(modelDocument)
        {
            mTableAnnotation = tableAnnotation;
            mModifierComponentsAll = new ModifierComponents();

            // Initialize runs last because it reads TableAnnotation and fills the list. Since it
            // is virtual, an override in a derived class runs before that derived constructor's
            // body.
            Initialize();
        }

        public Point3d Position
        {
            get
            {
                return mTableAnnotation.Position;
            }
        }

        public SizeF Size
        {
            get
            {
                BoundingBox2d rect = mTableAnnotation.BoundingBox;

                return (SizeF)rect;
            }
        }

        public Matrix3d Transform
        {
            get
            {
                return new Matrix3d(TableAnnotation.Position);
            }
        }

        public Vector2d SizeDelta
        {
            get
            {
                return mSizeDelta;
            }
            set
            {
                mSizeDelta = value;
            }
        }


        public Vector2d PositionDelta
        {
            get
            {
                return mPositionDelta;
            }
            set
            {
                mPositionDelta = value;
            }
        }

        internal TableAnnotationModifierComponentGraphics TableAnnotationModifierComponentGraphics
        {
            get
            {
                return mTableAnnotationMCG;
            }
            set
            {
                mTableAnnotationMCG = value;
            }
        }

        public TableAnnotation TableAnnotation
        {
            get { return mTableAnnotation; }
        }

        /// <summary>
        /// The same Children-flag update that StaticUtils.RedrawRaster uses, applied to the
        /// modifier's own display node so the handle graphics follow changes to the handle list.
        /// </summary>
        public void UpdateGeometry()
        {
            var path = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);

            var request = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.Children);

            path.Object.GraphicsFactory.Update(request);
        }

        internal TableAnnotationModifierComponent.Identify OperatingIdentify
        {
            get
            {
                // Valid only between a handle's OnDragBegin and OnDragEnd. At other times
                // ActiveComponent is null or not a table handle, and reading Id throws
                // NullReferenceException.
                return (ActiveComponent as TableAnnotationModifierComponent).Id;
            }
        }

        #endregion


        public override ModifierComponents ModifierComponents
        {
            get
            {
                return mModifierComponentsAll;
            }
        }

        #region OnDrag events
        // fired by the core graphics manipulation when we pass our
        // graphic structures along. 
        public override void OnDragBegin(DragEventContext context)
        {
            // While suspended, even the base class's drag handling is skipped.
            if (mSuspened)
            {
                return;
            }

            base.OnDragBegin(context);

            // With no selections the event ends after the base handling.
            if (context.Selections == null)
            {
                return;
            }

            foreach (var selection in context.Selections)
            {
                if (selection.PathedObject.Object is TableAnnotationModifierComponent)
                {
                    var modifierComponent = selection.PathedObject.Object as TableAnnotationModifierComponent;
                    // The Contains check stops handles that belong to another modifier of this
                    // type from being driven here. The break means at most one handle receives
                    // each event.
                    if (modifierComponent != null && mModifierComponentsAll.Contains(modifierComponent))
                    {
                        modifierComponent.OnDragBegin(context);
                        break;
                    }
                }
            }
        }

        // fired by the core graphics manipulation when we pass our
        // graphic structures along. 
        public override void OnDragMove(DragEventContext context)
        {
            if (mSuspened)
            {
                return;
            }

            base.OnDragMove(context);

            if (context.Selections == null)
            {
                return;
            }

            foreach (var selection in context.Selections)
            {
                if (selection.PathedObject.Object is TableAnnotationModifierComponent)
                {
                    var modifierComponent = selection.PathedObject.Object as TableAnnotationModifierComponent;
                    // Matches the selection rule in OnDragBegin, so the handle that started the
                    // drag also receives the moves when the selection is unchanged.
                    if (modifierComponent != null && mModifierComponentsAll.Contains(modifierComponent))
                    {
                        modifierComponent.OnDragMove(context);
                        break;
                    }
                }
            }
        }

        public override void OnDragEnd(DragEventEndContext context)
        {
            if (mSuspened)
            {
                return;
            }

            base.OnDragEnd(context);

            if (context.Selections == null)
            {
                return;
            }

            foreach (var selection in context.Selections)
            {
                if (selection.PathedObject.Object is TableAnnotationModifierComponent)
                {
                    var modifierComponent = selection.PathedObject.Object as TableAnnotationModifierComponent;
                    // Forwarding the end lets the handle fire DragEnd, reset its start point and
                    // clear ActiveComponent.
                    if (modifierComponent != null && mModifierComponentsAll.Contains(modifierComponent))
                    {
                        modifierComponent.OnDragEnd(context);
                        break;
                    }
                }
            }
        }
        #endregion

        public override void OnSuspend(bool forceHide)
        {
            base.OnSuspend(forceHide);

            // The flag is raised after the base suspend, so drag events arriving from this point
            // on are ignored.
            mSuspened = true;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Handles are only added here, never removed. A row or column that became hidden keeps
            // its handle, and that handle's IsVisible reports the current state.
            var visableRows = TableAnnotation.SortedVisibleCanvasRows(true);
            foreach (var row in visableRows)
            {
                if (row.TableAnnotation.IsVisible(row))
                {
                    bool exist = false;
                    foreach (var modifierComponent in mModifierComponentsAll)
                    {
                        var tableAnnotationModifierComponent = modifierComponent as TableAnnotationModifierComponent;
                        // Row handles are matched against the mCanvasRow field, so the table-wide
                        // handles, whose row is null, never match a real row.
                        if (tableAnnotationModifierComponent != null && tableAnnotationModifierComponent.CanvasRow == row)
                        {
                            exist = true;
                            break;
                        }
                    }
                    if (!exist)
                    {
                        mModifierComponentsAll.Add(new TableAnnotationModifierComponent(this, row, TableAnnotationModifierComponent.Identify.Bottom));
                    }
                }
            }
            var cols = TableAnnotation.SortedVisibleCanvasColumns();
            foreach (var col in cols)
            {
                if (col.TableAnnotation.IsVisible(col))
                {
                    bool exist = false;
                    foreach (var modifierComponent in mModifierComponentsAll)
                    {
                        var tableAnnotationModifierComponent = modifierComponent as TableAnnotationModifierComponent;
                        // This reads the CanvasColumn property, so the table-wide Right handle
                        // compares as the last visible column. That column counts as already
                        // having a handle, and no Left handle is added for it here.
                        if (tableAnnotationModifierComponent != null && tableAnnotationModifierComponent.CanvasColumn == col)
                        {
                            exist = true;
                            break;
                        }
                    }
                    if (!exist)
                    {
                        // Handles added on resume use Left, as Initialize does for columns.
                        mModifierComponentsAll.Add(new TableAnnotationModifierComponent(this, col, TableAnnotationModifierComponent.Identify.Left));
                    }
                }
            }
            // The display children are rebuilt so any handles just added get graphics before drags
            // are accepted again.
            UpdateGeometry();

            // ok, we safely back to normal
            mSuspened = false;
        }


        #region Add, RemoveVisualization

        //
        // called when the modifier is added to the document's
        // list of modifiers.

        public override void AddVisualization()
        {
            base.AddVisualization();

        }

        //
        // called when the modifier is removed from the document's
        // list of modifiers.
        public override void RemoveVisualization()
        {
            base.RemoveVisualization();
        }

        #endregion

        #region Initialize
        //
        // Initialize the list of modifier components for the
        // corners, edges, rows and columns of the table.
        //
        protected virtual void Initialize()
        {
            // The eight table-wide handles come first, one for each Identify value except Left.
            // The table's left edge therefore has handles only for visible columns.
            mModifierComponentsAll.Add(new TableAnnotationModifierComponent(this, TableAnnotationModifierComponent.Identify.TopLeft));
            mModifierComponentsAll.Add(new TableAnnotationModifierComponent(this, TableAnnotationModifierComponent.Identify.TopRight));
            mModifierComponentsAll.Add(new TableAnnotationModifierComponent(this, TableAnnotationModifierComponent.Identify.BottomLeft));
            mModifierComponentsAll.Add(new TableAnnotationModifierComponent(this, TableAnnotationModifierComponent.Identify.BottomRight));
            mModifierComponentsAll.Add(new TableAnnotationModifierComponent(this, TableAnnotationModifierComponent.Identify.Top));
            mModifierComponentsAll.Add(new TableAnnotationModifierComponent(this, TableAnnotationModifierComponent.Identify.Bottom));
            mModifierComponentsAll.Add(new TableAnnotationModifierComponent(this, TableAnnotationModifierComponent.Identify.Right));
            mModifierComponentsAll.Add(new TableAnnotationModifierComponent(this, TableAnnotationModifierComponent.Identify.HaloLines));

            // Each visible row gets a Bottom handle on its lower edge, at the table's mid-width.
            var visableRows = TableAnnotation.SortedVisibleCanvasRows(true);
            foreach (var row in visableRows)
            {
                if (row.TableAnnotation.IsVisible(row))
                {
                    mModifierComponentsAll.Add(new TableAnnotationModifierComponent(this, row, TableAnnotationModifierComponent.Identify.Bottom));
                }
            }
            var cols = TableAnnotation.SortedVisibleCanvasColumns();
            foreach (var col in cols)
            {
                if (col.TableAnnotation.IsVisible(col))
                {
                    // Each visible column gets a Left handle on its left x, at half the table's
                    // scaled height.
                    mModifierComponentsAll.Add(new TableAnnotationModifierComponent(this, col, TableAnnotationModifierComponent.Identify.Left));
                }
            }
        }
        #endregion

        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            // The modifier's own graphics come from a shared factory instance, separate from the
            // one its handles use.
            get { return TableAnnotationModifierGraphicsFactory.Instance; }
        }
    }
    #endregion
}
