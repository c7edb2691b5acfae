/*
 * Represents one cell of a table annotation, identified by column and row IDs, and hands its
 * value, size, position and drawing data to a pluggable representor. Row and column geometry is
 * looked up through the owning table annotation. UpdatePosition and UpdateSize copy that geometry
 * into the representor, then ask the graphics factory of the representor's display node for a
 * position or size update while the table is updating. Deleting or restoring the cell carries the
 * same state change to the representor when that representor is a storage object. Save writes the
 * table handle, IDs, graphics cache handle and representor, and Load reads three stored versions,
 * queuing the wild-cell migrator for the two oldest.
 */
using System;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Display.Geometry;
using static Autodesk.Catalyst.Components.Display.Geometry.Text;
using TextAlignment = Autodesk.Catalyst.Components.Display.Geometry.Text.TextAlignment;
using System.Diagnostics;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Annotations.Properties;
using Autodesk.Catalyst.Components.Annotations.Migrators;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// Class used to store string values for canvas cells
    /// </summary>
    [DebuggerDisplay("Column: {CanvasColumn.DisplayName}, RowID: {RowID}")]
    public class CanvasCell : StorageObjectIdentified, IDisplayNode
    {
        /// <summary>
        /// Default size if initial drawing is null or width and height are zero.
        /// </summary>
        static System.Drawing.Size DEFAULT_SIZE = new System.Drawing.Size(4, 4);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tableAnnotation">Table Annotation</param>
        /// <param name="nColumnID">Column number</param>
        /// <param name="nRowID">Row number</param>
        public CanvasCell(TableAnnotation tableAnnotation, int nColumnID, int nRowID)
            : base(tableAnnotation._StorageProvider)
        {
            // The IDs are the keys later used to look up the column and row in CanvasColumn,
            // CanvasRow and UpdateSize.
            mColumnID = nColumnID;
            mRowID = nRowID;
            mTableAnnotation = tableAnnotation;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tableAnnotation">Table Annotation</param>
        /// <param name="cell">Canvas Cell</param>
        public CanvasCell(TableAnnotation tableAnnotation, CanvasCell cell)
            : base(tableAnnotation._StorageProvider)
        {
            // The copy takes the source cell's IDs but belongs to the given table annotation,
            // which may differ from the source's; the graphics cache handle is not copied.
            mColumnID = cell.ColumnID;
            mRowID = cell.RowID;
            mTableAnnotation = tableAnnotation;

            if (cell.Representor != null)
            {
                // The representor is cloned with this cell as its owner, so the copy gets its own
                // representor instead of sharing the source's; a source without a representor
                // yields a copy without one.
                mRepresentor = cell.Representor.Clone(this);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context">Activation context</param>
        public CanvasCell(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Gets the column ID
        /// </summary>
        public int ColumnID
        {
            get
            {
                return mColumnID;
            }
        }

        /// <summary>
        /// Get the row ID
        /// </summary>
        public int RowID 
        {
            get
            {
                return mRowID;
            }
        }

        /// <summary>
        /// Get/Sets the cell's value
        /// </summary>
        public object Value
        {
            get
            {
                // With no representor the value reads as null, and the setter drops any assigned
                // value.
                if (mRepresentor != null)
                {
                    return mRepresentor.CellValue;
                }

                return null;
            }

            set
            {
                if (mRepresentor != null)
                {
                    mRepresentor.CellValue = value;
                }
            }
        }

        /// <summary>
        /// Get the canvas row for this cell
        /// </summary>
        public CanvasRow CanvasRow
        {
            get
            {
                // Returns null when the table has no CanvasRows collection; otherwise the row is
                // found by RowID through the collection's indexer.
                CanvasRows rows = mTableAnnotation.Target.CanvasRows;

                if (rows == null)
                {
                    return null;
                }
                else
                {
                    return rows[RowID];
                }
            }
        }

        /// <summary>
        /// Get the canvas column for this cell
        /// </summary>
        public CanvasColumn CanvasColumn
        {
            get
            {
                return mTableAnnotation.Target.CanvasColumns[ColumnID];
            }
        }

        /// <summary>
        /// Gets whether or not the cell is visible in the table view
        /// </summary>
        public bool Visible
        {
            get
            {
                // Visibility is decided by the table annotation rather than by the cell itself.
                return mTableAnnotation.Target.IsVisible(this);
            }
        }

        /// <summary>
        /// Gets the table annotation
        /// </summary>
        public TableAnnotation TableAnnotation
        {
            get
            {
                return mTableAnnotation;
            }
        }

        /// <summary>
        /// Gets or set the cell Representor
        /// </summary>
        public ICanvasCellRepresentor Representor
        {
            get
            {
                return mRepresentor;
            }

            set
            {
                mRepresentor = value;
            }
        }

        /// <summary>
        /// This function updates the cell value
        /// </summary>
        public void UpdateValue()
        {
            // A cell without a representor has nothing to refresh, so the update is skipped.
            if (Representor == null)
            {
                return;
            }

            Representor.Update();
        }

        /// <summary>
        /// This function updates the cell value with the removed instance
        /// </summary>
        /// <param name="removedInstance"></param>
        public void UpdateWithRemovedInstance(ComponentInstance removedInstance)
        {
            if (Representor == null)
            {
                return;
            }

            // The removed component instance is forwarded to the representor, which does the
            // refresh.
            Representor.UpdateWithRemovedInstance(removedInstance);
        }

        #region IStorageObject
        /// <summary>
        /// This function is called when the object's state is changed to deleted
        /// </summary>
        protected override void _StorageStateChangedToDeleted()
        {
            base._StorageStateChangedToDeleted();

            // Deletion cascades to the representor only when it is itself a storage object,
            // keeping its state in step with the cell's.
            IStorageObject obj = mRepresentor as IStorageObject;
            if (obj != null)
            {
                obj.ChangeState(StorageObjectStates.Deleted);
            }
        }

        /// <summary>
        /// This function is called when the object's is changed from a delete state to some other state.
        /// </summary>
        protected override void _StorageStateChangedFromDeleted()
        {
            base._StorageStateChangedFromDeleted();

            IStorageObject obj = mRepresentor as IStorageObject;
            if (obj != null)
            {
                // Restoring the cell sets the representor back to the None state, mirroring the
                // cascade in the deleted handler.
                obj.ChangeState(StorageObjectStates.None);
            }
        }
        #endregion
        #region IDisplayNode Members
        /// <summary>
        /// Explicit interface implementation: the cache is reachable only through an IDisplayNode
        /// reference, and it is held through a storage handle whose Target is returned.
        /// </summary>
        IStorageObject IDisplayNode.GraphicsCache
        {
            get
            {
                if (mGraphicsCache == null)
                {
                    return null;
                }

                return mGraphicsCache.Target;
            }

            set
            {
                // Assigning null clears the handle, and a new handle is created only when the
                // target actually changes, so assigning the same object again keeps the existing
                // handle.
                if (value == null)
                {
                    if (mGraphicsCache != null)
                    {
                        mGraphicsCache = null;
                    }
                }
                else
                {
                    if (mGraphicsCache == null || mGraphicsCache.Target != value)
                    {
                        mGraphicsCache = new StorageObjectHandle<IStorageObject>(value);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets the IDisplayGraphicsFacory
        /// </summary>
        public virtual IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get
            {
                // Every cell returns the single shared CanvasCellGraphicsFactory instance; the
                // property is virtual so a subclass can return another factory.
                return CanvasCellGraphicsFactory.Instance;
            }
        }

        /// <summary>
        /// This function is called when the cell position is updated.
        /// </summary>
        internal void UpdatePosition()
        {
            if (mRepresentor == null)
            {
                return;
            }

            // Text-block representors are placed according to the column's text alignment; any
            // other representor is centred in the cell.
            CanvasCellTextBlockReprensentor represonter = mRepresentor as CanvasCellTextBlockReprensentor;
            double DisplayXPosition, DisplayYPosition;

            // Calculate the nominal position based on cell's alignment mode
            if (represonter != null)
            {
                // Starting both coordinates at zero means that an alignment outside the three
                // handled cases leaves that coordinate at 0.
                DisplayXPosition = 0.0;
                DisplayYPosition = 0.0;

                // Horizontal anchor, for example with column x = 100 and width 40: Left gives 100,
                // Center gives 120 and Right gives 140.
                if (CanvasColumn.TextBlock.Text.Alignment == TextAlignment.Left)
                {
                    DisplayXPosition = CanvasColumn.Position.x;
                }
                else if (CanvasColumn.TextBlock.Text.Alignment == TextAlignment.Center)
                {
                    DisplayXPosition = CanvasColumn.Position.x + CanvasColumn.Width / 2.0f;
                }
                else if (CanvasColumn.TextBlock.Text.Alignment == TextAlignment.Right)
                {
                    DisplayXPosition = CanvasColumn.Position.x + CanvasColumn.Width;
                }

                // The vertical alignment comes from the column's text block, but the text height
                // comes from the representor's; with row y = 10, height 20 and text height 6, Top
                // gives 10 - 10 + 3 = 3, Center gives 10 + 10 = 20 and Bottom gives 10 + 30 - 3 =
                // 37.
                if (CanvasColumn.TextBlock.Text.VerticalAlignment == VerticalTextAlignment.Top)
                {
                    DisplayYPosition = CanvasRow.Position.y - CanvasRow.Height / 2.0f + represonter.TextBlock.Size.Height / 2;
                }
                else if (CanvasColumn.TextBlock.Text.VerticalAlignment == VerticalTextAlignment.Center)
                {
                    DisplayYPosition = CanvasRow.Position.y + CanvasRow.Height / 2.0f;
                }
                else if (CanvasColumn.TextBlock.Text.VerticalAlignment == VerticalTextAlignment.Bottom)
                {
                    DisplayYPosition = CanvasRow.Position.y + CanvasRow.Height * 3.0f / 2.0f - represonter.TextBlock.Size.Height / 2;
                }

                // Set the Representer's position
                mRepresentor.Position = new Point2d(DisplayXPosition, DisplayYPosition);
            }
            else
            {
                // Other representors are placed at the cell centre, for example column x 100 and
                // width 40 with row y 10 and height 20 give (120, 20).
                Representor.Position = new Point2d(CanvasColumn.Position.x + CanvasColumn.Width / 2.0f,
                        CanvasRow.Position.y + CanvasRow.Height / 2.0f);
            }

            // The graphics factory is asked to redraw only while the owning table reports
            // IsUpdating; otherwise the new position is only stored on the representor.
            if (mTableAnnotation.Target.IsUpdating)
            {
                const Interfaces.Display.UpdateFlags UPDATE_FLAGS = Interfaces.Display.UpdateFlags.Position;

                // The request targets the representor's display node rather than this cell and
                // carries only the Position flag.
                TypedPathedObject<IDisplayNode, IDisplayNode> thisObj =
                    new TypedPathedObject<IDisplayNode, IDisplayNode>(mRepresentor.DisplayNode);

                DisplayNodeGraphicsFactoryUpdateRequest request =
                    new DisplayNodeGraphicsFactoryUpdateRequest(thisObj, UPDATE_FLAGS);

                thisObj.Object.GraphicsFactory.Update(request);
            }
        }

        /// <summary>
        /// This function is called when the the cell size is updated.
        /// </summary>
        public void UpdateSize()
        {
            if (mRepresentor == null)
            {
                return;
            }

            // Unlike the CanvasRow property, this indexes CanvasRows directly, so it requires the
            // table to have a rows collection.
            TableAnnotation TA = (TableAnnotation)mTableAnnotation;
            CanvasRow row = TA.CanvasRows[RowID];
            CanvasColumn column = TA.CanvasColumns[ColumnID];

            // The casts truncate width and height to whole units, so a column 40.9 wide and a row
            // 20.5 high give a 40 by 20 size.
            mRepresentor.Size = new System.Drawing.Size((int)column.Width, (int)row.Height);

            if (mTableAnnotation.Target.IsUpdating)
            {
                const Interfaces.Display.UpdateFlags UPDATE_FLAGS = Interfaces.Display.UpdateFlags.Size;

                TypedPathedObject<IDisplayNode, IDisplayNode> thisObj = 
                    new TypedPathedObject<IDisplayNode, IDisplayNode>(mRepresentor.DisplayNode);

                DisplayNodeGraphicsFactoryUpdateRequest request = 
                    new DisplayNodeGraphicsFactoryUpdateRequest(thisObj, UPDATE_FLAGS);

                // After the Size update, a view placement attribute is added to the representor's
                // cached graphics when that cache is a Group.
                thisObj.Object.GraphicsFactory.Update(request);

                Group group = mRepresentor.DisplayNode.GraphicsCache as Group;
                if (group != null)
                {
                    group.Attributes.Add(new ViewPlacementAttribute());
                }
            }
        }

        /// <summary>
        /// This function updates the value's pixel scaling if needed
        /// and also updates the representation.
        /// </summary>
        public void UpdatePixelScaling()
        {
            if (mRepresentor == null)
            {
                return;
            }

            // Pixel scaling is handled entirely by the representor.
            mRepresentor.UpdatePixelScaling();
        }

        /// <summary>
        /// This function gets the representor size
        /// </summary>
        /// <returns>Size object</returns>
        internal System.Drawing.Size GetSize()
        {
            // Without a representor the cell reports the 4 by 4 DEFAULT_SIZE.
            if (mRepresentor != null)
            {
                return mRepresentor.Size;
            }
            else
            {
                return DEFAULT_SIZE;
            }
        }

        /// <summary>
        /// This function gets the representor mini size
        /// </summary>
        /// <returns>Size object</returns>
        internal System.Drawing.Size GetMiniSize()
        {
            // The mini size falls back to the same 4 by 4 DEFAULT_SIZE when there is no
            // representor.
            if (mRepresentor != null)
            {
                return mRepresentor.MiniSize;
            }
            else
            {
                return DEFAULT_SIZE;
            }
        }

        #region Update Stuff Here
        /// <summary>
        /// Saves the cell to the stream
        /// </summary>
        /// <param name="context"></param>
        public override void Save(
                IStorageContext context)
        {
            // The base object's data is written inside its own named base section, and Load must
            // open the same section before reading it.
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            // The field names and their order here match what Load reads for versions 1 and 2.
            context.CurrentStream.SaveHandle<TableAnnotation>("TableAnnotation", mTableAnnotation);
            context.CurrentStream.SaveInt32("ColumnID", mColumnID);
            context.CurrentStream.SaveInt32("RowID", mRowID);

            context.CurrentStream.SaveHandle<IStorageObject>("GraphicsCache", mGraphicsCache);
            // The representor is written as an unknown object, so whichever concrete representor
            // type is stored can be read back through LoadUnknownObject.
            context.CurrentStream.SaveUnknownObject("Representor", mRepresentor);
        }

        /// <summary>
        /// Loads the cell from the stream
        /// </summary>
        /// <param name="context"></param>
        public override void Load(
                IStorageContext context)
        {
            // The stored object version selects which field layout is read.
            ulong current_version = context.CurrentObject.StorageObjectVersion;

            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            // An unrecognised version reads nothing past the base data, leaving both IDs at -1 and
            // the table handle, cache handle and representor null.
            switch (current_version)
            {
                case 0:
                    {
                        context.CurrentStream.LoadHandle<TableAnnotation>("TableAnnotation", out mTableAnnotation);
                        context.CurrentStream.LoadInt32("ColumnID", out mColumnID);
                        context.CurrentStream.LoadInt32("RowID", out mRowID);

                        context.CurrentStream.LoadHandle<IStorageObject>("GraphicsCache", out mGraphicsCache);
                        // Version 0 stored a TextBlock directly, and it is wrapped here in a new
                        // CanvasCellTextBlockReprensentor for this cell.
                        TextBlock textBlock;
                        context.CurrentStream.LoadStorageObject<TextBlock>("TextBlock", out textBlock);
                        string value;
                        context.CurrentStream.LoadString("Value", out value);
                        mRepresentor = new CanvasCellTextBlockReprensentor(this, textBlock);
                        // Cells loaded from versions 0 and 1 are queued for
                        // RemoveWildCanvasCellMigrator, which marks a cell deleted when its
                        // table's GetCell for the same IDs returns a different cell.
                        context.RequiresMigration(RemoveWildCanvasCellMigrator.Instance);
                        break;
                    }
                case 1:
                    {
                        context.CurrentStream.LoadHandle<TableAnnotation>("TableAnnotation", out mTableAnnotation);
                        context.CurrentStream.LoadInt32("ColumnID", out mColumnID);
                        context.CurrentStream.LoadInt32("RowID", out mRowID);
                        context.CurrentStream.LoadHandle<IStorageObject>("GraphicsCache", out mGraphicsCache);
                        object representor;
                        context.CurrentStream.LoadUnknownObject("Representor", out representor);
                        // The loaded object is cast directly, so a stored object that does not
                        // implement ICanvasCellRepresentor throws an InvalidCastException here.
                        mRepresentor = (ICanvasCellRepresentor)representor;
                        context.RequiresMigration(RemoveWildCanvasCellMigrator.Instance);
                        break;
                    }
                case 2:
                    {
                        // Version 2 reads the same layout as version 1 but does not queue the
                        // wild-cell migrator.
                        context.CurrentStream.LoadHandle<TableAnnotation>("TableAnnotation", out mTableAnnotation);
                        context.CurrentStream.LoadInt32("ColumnID", out mColumnID);
                        context.CurrentStream.LoadInt32("RowID", out mRowID);

                        context.CurrentStream.LoadHandle<IStorageObject>("GraphicsCache", out mGraphicsCache);
                        object representor;
                        context.CurrentStream.LoadUnknownObject("Representor", out representor);
                        mRepresentor = (ICanvasCellRepresentor)representor;
                        break;
                    }
            }
        }
        #endregion

        #region Members
        private StorageObjectHandle<TableAnnotation> mTableAnnotation = null;
        /// <summary>
        /// IDs start at -1 and keep that value only if neither a constructor nor Load assigns them.
        /// </summary>
        int mColumnID = -1;
        int mRowID = -1;

        /// <summary>
        /// The cache is kept as a handle so that Save and Load store it as a reference through
        /// SaveHandle and LoadHandle.
        /// </summary>
        private StorageObjectHandle<IStorageObject> mGraphicsCache;
        private ICanvasCellRepresentor mRepresentor;
        #endregion
    }
}
