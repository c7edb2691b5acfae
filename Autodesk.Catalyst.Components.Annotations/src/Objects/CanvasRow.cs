/*
 * Keeps one table row's canvas state: the row's cells, its on-canvas position and its height, tied
 * to a row of the table annotation's view by row ID. Cells are held as storage handles, one per
 * canvas column, and are created either all at once at construction or lazily when a column's cell
 * is first asked for, with each new cell attached to the graphics tree through this row's graphics
 * factory. Height lives in a trait; a trait value at or below DEFAULT_HEIGHT means the table's own
 * row height is used instead, and a change to the trait makes the table reposition its cells.
 * Deleting or restoring the row cascades that storage state to every held cell, and Save writes
 * the field layout that Load reads as version 3.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Annotations.Migrators;
using static Autodesk.Catalyst.Components.Annotations.Traits.CanvasRowTraits;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Utils;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// Represents a row in the canvas
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("RowID: {RowID}")]
    public class CanvasRow : StorageObjectIdentified, IDisplayNode, ITraitOwner
    {
        /// <summary>
        /// Never assigned in this class, so it keeps the int default; any height trait value not
        /// above it counts as "no explicit height" in Height and OriginalHeight.
        /// </summary>
        private static int DEFAULT_HEIGHT;

        private StorageObjectHandle<TableAnnotation> mTableAnnotation;
        /// <summary>
        /// Held in creation order, not column order; lookups scan by ColumnID, and Cells gives
        /// column order by walking the table's columns instead.
        /// </summary>
        private List<StorageObjectHandle<CanvasCell>> mCanvasCells;
        /// <summary>
        /// Index into the table annotation's TableView; ViewRow resolves it on every access.
        /// </summary>
        private int mViewRowID = -1;
        /// <summary>
        /// Null until the graphics system assigns a cache through IDisplayNode.GraphicsCache.
        /// </summary>
        private StorageObjectHandle<IStorageObject> mGraphicsCache;
        private Point2d mPosition;
        private TraitDictionary mTraits;
        private CanvasRowHeightTrait mHeightTrait;

        /// <summary>Constructor</summary>
        public CanvasRow(TableAnnotation tableAnnotation, int nViewRowID)
            : base(tableAnnotation._StorageProvider)
        {
            mTableAnnotation = tableAnnotation;
            mViewRowID = nViewRowID;

            // Initial height is the thumbnail height when the table shows visual parts and this
            // row has a thumbnail, otherwise DEFAULT_HEIGHT so Height falls back to the table's
            // row height.
            mTraits = new TraitDictionary(this);
            int height = DEFAULT_HEIGHT;
            if (tableAnnotation.VisualPartsList && this.ViewRow.HasThumbnail())
            {
                height = tableAnnotation.ThumbnailProperties.Height;
            }
            // The height trait has to exist before InitCells, because CreateCellRepresentor reads
            // and may raise mHeightTrait for thumbnail columns.
            mHeightTrait = new CanvasRowHeightTrait(this, height);

            InitCells( this.ViewRow );
        }

        /// <summary>
        /// Constructor from existing CanvasRow object
        /// </summary>
        public CanvasRow (TableAnnotation tableAnnotation, CanvasRow row)
            : base(tableAnnotation._StorageProvider)
        {
            mTableAnnotation = tableAnnotation;
            // The copy keeps the source row's view row ID and its explicit height value.
            mViewRowID = row.RowID;

            mTraits = new TraitDictionary(this);
            mHeightTrait = new CanvasRowHeightTrait(this, row.mHeightTrait.ActiveValue);

            mCanvasCells = new List<StorageObjectHandle<CanvasCell>>();
            int viewRowID = this.ViewRow.RowID;
            foreach (var canvasColumn in row.TableAnnotation.CanvasColumns.Children)
            {
                // GetCell on the source row creates the source's cell for this column if it has
                // none, so copying can add cells to the source row.
                var sourceCell = row.GetCell(canvasColumn.ColumnID);
                // Each copied cell is built from the source cell with this row's table annotation;
                // no representor is assigned here, unlike InitCells and GetCell.
                CanvasCell cell = new CanvasCell(tableAnnotation, sourceCell);
                mCanvasCells.Add(cell);
            }
        }

        /// <summary>Constructor for activation only</summary>
        public CanvasRow(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Replaces the cell list with one fresh cell per current canvas column, each given a
        /// representor for its column type; no graphics attach is requested here.
        /// </summary>
        private void InitCells(ViewRow viewRow)
        {
            mCanvasCells = new List<StorageObjectHandle<CanvasCell>>();

            int viewRowID = viewRow.RowID;
            foreach (var canvasColumn in this.TableAnnotation.CanvasColumns.Children)
            {
                CanvasCell cell = new CanvasCell(mTableAnnotation, canvasColumn.ColumnID, viewRowID);
                cell.Representor = CreateCellRepresentor(cell);
                mCanvasCells.Add(cell);
            }
        }

        /// <summary>
        /// Gets an enumerable of cells for this row
        /// </summary>
        public IEnumerable<CanvasCell> Cells
        {
            // Goes through GetCell, so enumerating creates, stores and attaches a cell for any
            // column added since the row was built, and yields one cell per column in the table's
            // column order.
            get
            {
                foreach (var canvasColumn in mTableAnnotation.Target.CanvasColumns.Children)
                {
                    yield return GetCell(canvasColumn.ColumnID);
                }
            }
        }

        /// <summary>
        /// Gets the table annotation that contains this <see cref="CanvasRow"/>
        /// </summary>
        public TableAnnotation TableAnnotation 
        { 
            get
            {
                return mTableAnnotation.Target;
            }
        }

        /// <summary>
        /// Gets the row ID for the row within the TableView that this 
        /// CanvasRow represents
        /// </summary>
        public int RowID 
        { 
            get
            {
                return mViewRowID;
            }
        }

        /// <summary>
        /// Returns the <see cref="ViewRow"/> this CanvasRow represents
        /// </summary>
        public ViewRow ViewRow
        {
            get
            {
                // The second argument's meaning is defined by TableView.GetRow; this row only
                // forwards its stored ID.
                return mTableAnnotation.Target.TableView.GetRow(mViewRowID, true);
            }
        }

        /// <summary>
        /// Gets the cell at the given column index.
        /// </summary>
        /// <param name="nColID">the columnID of the cell to get</param>
        /// <returns>the CanvasCell if one exists</returns>
        public CanvasCell GetCell(int nColID)
        {
            // Linear scan through the cell list; with no match a new cell is built, stored and
            // attached, so repeated calls for the same column return the same cell.
            CanvasCell existingCell = GetExistingCell(nColID);
            if (existingCell != null)
            {
                return existingCell;
            }

            CanvasCell cell = new CanvasCell(mTableAnnotation, nColID, mViewRowID);
            cell.Representor = CreateCellRepresentor(cell);
            mCanvasCells.Add(cell);

            //when a new cell is added we need to lock the active graphics until 
            //we finish processing
            mTableAnnotation.Target.IsAttachCells = true;
            TypedPathedObject<IDisplayNode, IDisplayNode> parentPath = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            TypedPathedObject<IDisplayNode, IDisplayNode> childPath = new TypedPathedObject<IDisplayNode, IDisplayNode>(cell);
            DisplayNodeGraphicsFactoryAttachRequest request = new DisplayNodeGraphicsFactoryAttachRequest(parentPath, childPath);
            // Attach goes through this row's factory with the row as parent path and the new cell
            // as child path, placing the cell under this row in the display tree.
            parentPath.Object.GraphicsFactory.Attach(request);
            mTableAnnotation.Target.IsAttachCells = false;

            return cell;
        }

        /// <summary>
        /// Gets an exisitng CanvasCell only, or null
        /// </summary>
        /// <param name="nColID">The ColumnID whose cell to get</param>
        /// <returns>the cell, if it exists, null if no cell exists</returns>
        public CanvasCell GetExistingCell(int nColID)
        {
            // Returns the first cell whose ColumnID matches; null when none exists, including on
            // an empty list.
            foreach (CanvasCell cell in mCanvasCells)
            {
                if (cell.ColumnID == nColID)
                    return cell;
            }
            return null;
        }

        /// <summary>
        /// Deletes all canvas cells belonging to this row
        /// </summary>
        public void DeleteCells()
        {
            // Only empties the list; the removed cells' storage state is not changed here, and a
            // later GetCell or Cells call recreates cells for the columns.
            mCanvasCells.Clear();
        }

        /// <summary>
        /// Gets the first component instance reference in this row
        /// </summary>
        public PathedObject GetFirstReferencedComponentInstance()
        {
            return TableUtility.GetFirstReferencedComponentInstance(this.ViewRow);
        }

        #region StorageObject methods

        /// <summary>
        /// Represents the logic that happens BEFORE the active <see cref="StorageState"/> is changed to Deleted
        /// <para>You must call the base implementation of this method if you override it.</para>
        /// </summary>
        protected override void _StorageStateChangedToDeleted()
        {
            base._StorageStateChangedToDeleted();

            // Mark Children as Deleted
            foreach (StorageObjectHandle<CanvasCell> canvasCellHandle in mCanvasCells)
            {
                CanvasCell child = canvasCellHandle;
                child._StorageChangeState(StorageObjectStates.Deleted);
            }
        }

        /// <summary>
        /// Represents the logic that happens BEFORE the active <see cref="StorageState"/> is changed From Deleted
        /// <para>You must call the base implementation of this method if you override it.</para>
        /// </summary>
        protected override void _StorageStateChangedFromDeleted()
        {
            base._StorageStateChangedFromDeleted();

            // Mark Children as Normal
            foreach (StorageObjectHandle<CanvasCell> canvasCellHandle in mCanvasCells)
            {
                CanvasCell child = canvasCellHandle;
                child._StorageChangeState(StorageObjectStates.Normal);
            }
        }

        #endregion

        #region IDisplayNode
        IStorageObject IDisplayNode.GraphicsCache
        {
            get
            {
                // A null handle means no cache was ever assigned or it was cleared.
                if (mGraphicsCache == null)
                {
                    return null;
                }
                return mGraphicsCache.Target;
            }

            set
            {
                if (value == null)
                {
                    if (mGraphicsCache != null)
                    {
                        mGraphicsCache = null;
                    }
                }
                else
                {
                    // A new handle is made only when there is none or it points elsewhere;
                    // assigning the same cache again keeps the existing handle.
                    if (mGraphicsCache == null || mGraphicsCache.Target != value)
                    {
                        mGraphicsCache = new StorageObjectHandle<IStorageObject>(value);
                    }
                }
            }
        }

        IDisplayNodeGraphicsFactory IDisplayNode.GraphicsFactory
        {
            // Every row shares the single CanvasRowGraphicsFactory instance; GetCell, Position and
            // RefreshVisibility send their requests through it.
            get { return CanvasRowGraphicsFactory.Instance; }
        }
        #endregion

        /// <summary>
        /// Gets or sets the Position (2D Parametric representation of the table) of this object
        /// </summary>
        public Point2d Position
        {
            get
            {
                return mPosition;
            }
            set
            {
                mPosition = value;

                // We need to notify others to Update if we are currently updating
                if (mTableAnnotation.Target.IsUpdating)
                {
                    var pathThis = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                    var request = new DisplayNodeGraphicsFactoryUpdateRequest(pathThis, UpdateFlags.Position);
                    pathThis.Object.GraphicsFactory.Update(request);
                }

                // Each cell recomputes its own position after the row moves; enumerating Cells can
                // create missing cells first.
                foreach (var cell in this.Cells)
                    cell.UpdatePosition();
            }
        }

        public void UpdatePixelScaling()
        {
            foreach (var cell in this.Cells)
                cell.UpdatePixelScaling();
        }

        /// <summary>
        /// Comes straight from the table's row height for this RowID, with no scaling and no trait
        /// value.
        /// </summary>
        public int MinHeight
        {
            get
            {
                return mTableAnnotation.Target.RowHeight(this.RowID);
            }
        }

        /// <summary>
        /// Gets or sets the Height (1D Representation in 3D space) of this Canvas Row
        /// </summary>
        public float Height
        {
            get
            {
                // Example: trait 0 with table row height 20 and SizeScale.Height 1.5 gives 30; a
                // trait of 64 returns 64 with no scaling.
                float height = mHeightTrait.ActiveValue;
                if (height > DEFAULT_HEIGHT)
                    return height;
                else
                    return this.TableAnnotation.RowHeight(this.RowID) * this.TableAnnotation.SizeScale.Height;
            }
            set
            {
                // Setting writes the trait; OnTraitChanged reacts when a Post change for this
                // trait type reaches it.
                mHeightTrait.ActiveValue = value;
            }
        }

        /// <summary>
        /// Same rule as Height but without the SizeScale factor, so the fallback is the table's
        /// unscaled row height.
        /// </summary>
        public float OriginalHeight
        {
            get
            {
                float height = mHeightTrait.ActiveValue;
                if (height > DEFAULT_HEIGHT)
                    return height;
                else
                    return mTableAnnotation.Target.RowHeight(this.RowID);
            }
        }

        public void RefreshVisibility()
        {
            // Sends a Visibility-only update request for this row through its graphics factory.
            var pathThis = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            var request = new DisplayNodeGraphicsFactoryUpdateRequest(pathThis, UpdateFlags.Visibility);
            pathThis.Object.GraphicsFactory.Update(request);
        }

        /// <summary>
        /// Gets the current ModelDocument this instance belongs to
        /// </summary>
        public ModelDocument ModelDocument
        {
            get
            {
                return mTableAnnotation.Target.Document;
            }
        }

        /// <summary>
        /// Saves this <see cref="CanvasRow"/>
        /// </summary>
        public override void Save(IStorageContext context)
        {
            // Base fields go inside a "StorageObjectIdentified" base block so Load can read them
            // back through the same PushBase/PopBase pair.
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveHandle("TableAnnotation", mTableAnnotation);
            context.CurrentStream.SaveHandle("GraphicsCache", mGraphicsCache);
            // The cell list is stored under the key "CanvasRows"; Load reads the same key, so the
            // name has to stay as it is.
            context.CurrentStream.SaveListHandles("CanvasRows", mCanvasCells);
            context.CurrentStream.SaveInt32("RowID", mViewRowID);
            // Writes the version 3 layout: handles, cell list, row ID, then the height trait, with
            // no visibility flag.
            context.CurrentStream.SaveTrait("Height", mHeightTrait);
        }

        /// <summary>
        /// Loads this <see cref="CanvasRow"/>
        /// </summary>
        public override void Load(IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;

            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            // Only versions 0 to 3 read fields after the base; for any other version the fields
            // keep their activation values.
            if (version <= 3)
            {
                if (version == 0)
                {
                    context.CurrentStream.LoadHandle("TableAnnotation", out mTableAnnotation);
                    context.CurrentStream.LoadHandle("GraphicsCache", out mGraphicsCache);
                    context.CurrentStream.LoadListHandles("CanvasRows", out mCanvasCells);
                    context.CurrentStream.LoadInt32("RowID", out mViewRowID);

                    bool val;
                    // Versions 0 and 1 stored a visibility flag; it is read to move past it and
                    // then dropped.
                    context.CurrentStream.LoadBoolean("Visibility", out val);

                    //..Height trait was not stored in this version
                    this.mHeightTrait = new CanvasRowHeightTrait(this, DEFAULT_HEIGHT);

                    // Versions 0, 1 and 2 request RemoveWildCanvasRowMigrator; version 3 loads
                    // without a migration.
                    context.RequiresMigration(RemoveWildCanvasRowMigrator.Instance);
                }
                else if (version == 1)
                {
                    context.CurrentStream.LoadHandle("TableAnnotation", out mTableAnnotation);
                    context.CurrentStream.LoadHandle("GraphicsCache", out mGraphicsCache);
                    context.CurrentStream.LoadListHandles("CanvasRows", out mCanvasCells);
                    context.CurrentStream.LoadInt32("RowID", out mViewRowID);

                    bool val;
                    context.CurrentStream.LoadBoolean("Visibility", out val);
                    context.CurrentStream.LoadTrait("Height", out mHeightTrait);

                    context.RequiresMigration(RemoveWildCanvasRowMigrator.Instance);
                }
                else if (version == 2)
                {
                    context.CurrentStream.LoadHandle("TableAnnotation", out mTableAnnotation);
                    context.CurrentStream.LoadHandle("GraphicsCache", out mGraphicsCache);
                    context.CurrentStream.LoadListHandles("CanvasRows", out mCanvasCells);
                    context.CurrentStream.LoadInt32("RowID", out mViewRowID);
                    context.CurrentStream.LoadTrait("Height", out mHeightTrait);

                    context.RequiresMigration(RemoveWildCanvasRowMigrator.Instance);
                }
                else if (version == 3)
                {
                    context.CurrentStream.LoadHandle("TableAnnotation", out mTableAnnotation);
                    context.CurrentStream.LoadHandle("GraphicsCache", out mGraphicsCache);
                    context.CurrentStream.LoadListHandles("CanvasRows", out mCanvasCells);
                    context.CurrentStream.LoadInt32("RowID", out mViewRowID);
                    context.CurrentStream.LoadTrait("Height", out mHeightTrait);
                }
            }
        }

        public virtual void OnTraitChanged(TraitChangedContext context)
        {
            // Acts only after the value changed, only once the height trait exists, and only for a
            // trait of the height trait's type.
            if (context.Timing == ValueChangedTiming.Post && mHeightTrait != null && context.Trait.Type == mHeightTrait.Type)
            {
                // Height of a row has changed, we should update other rows to
                // not overlap
                mTableAnnotation.Target.RepositionCells(false, true);
            }
        }

        public virtual TraitSystem TraitSystem
        { 
            get
            {
                return TraitSystem.GetTraitSystem(this);
            }
        }

        public virtual TraitDictionary Traits
        {
            get
            {
                // Built lazily when null, as after the activation constructor and Load, and then
                // holds the height trait if one is loaded.
                if (mTraits == null)
                {
                    mTraits = new TraitDictionary(this);
                    if (mHeightTrait != null)
                        mTraits.Add(mHeightTrait);
                }
                return mTraits;
            }
        }

        /// <summary>
        /// Picks a representor from the cell's view column: a preview for thumbnail columns, a text
        /// block holding the view's cell value otherwise.
        /// </summary>
        public ICanvasCellRepresentor CreateCellRepresentor(CanvasCell cell)
        {
            ICanvasCellRepresentor output = null;
            CanvasColumn col = cell.CanvasColumn;
            TableAnnotation tableAnnotation = this.TableAnnotation;
            Size thumbnailProperties = new Size(tableAnnotation.ThumbnailProperties.Width, tableAnnotation.ThumbnailProperties.Height);

            if (col.ViewColumn.IsThumbnail)
            {
                // A thumbnail column on a row without a thumbnail gets no representor, so the
                // cell's Representor ends up null.
                if (!ViewRow.HasThumbnail())
                    return null;

                output = new CanvasCellPreviewDetailViewRepresentor(cell, this, thumbnailProperties);
                // expand rows to thumbnail height
                float height = mHeightTrait.ActiveValue;
                // Rows only grow to fit the thumbnail: with a trait of 0 and a thumbnail height of
                // 64 the trait becomes 64, while a trait of 80 is left alone.
                if (height < thumbnailProperties.Height)
                    mHeightTrait.ActiveValue = thumbnailProperties.Height;
            }
            else
            {
                // The text is read once from the table view when the representor is made, for this
                // row ID and the cell's column ID.
                var text = mTableAnnotation.Target.TableView.GetCellValue(RowID, col.ColumnID);
                output = new CanvasCellTextBlockReprensentor(cell, text);
            }

            return output;
        }
    }
}
