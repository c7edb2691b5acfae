using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Profiles;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// This is the list of columns for the table.
    /// </summary>
    public class CanvasColumns : StorageObjectIdentified, IDisplayNode,
        IEnumerable<CanvasColumn>
    {
        private StorageObjectHandle<TableAnnotation> mParent;
        private StorageObjectHandle<IStorageObject> mGraphicsCache;
        private List<StorageObjectHandle<CanvasColumn>> mCanvasColumns;

        /// <summary>
        /// Constructs a new canvas columns and its children
        /// </summary>
        /// <param name="tableAnnotation">The table annotation that owns the columns.</param>
        public CanvasColumns(TableAnnotation tableAnnotation)
            : base(tableAnnotation._StorageProvider)
        {
            mParent = tableAnnotation;
            InitColumns(tableAnnotation);
        }

        /// <summary>
        /// copies the canvas columns and all their children into a new object
        /// </summary>
        /// <param name="ta">The table annotation that owns the new columns.</param>
        /// <param name="original">The canvas columns to copy.</param>
        public CanvasColumns(TableAnnotation ta, CanvasColumns original)
            : base(ta._StorageProvider)
        {
            mParent = ta;
            mCanvasColumns = new List<StorageObjectHandle<CanvasColumn>>();
            // Each child is deep-copied against the new owner ta, so the copy shares no column
            // objects with original. The graphics cache is not copied and starts out null.
            foreach (CanvasColumn cc in original.Children)
            {
                CanvasColumn newCC = new CanvasColumn(ta, cc);
                mCanvasColumns.Add(newCC);
            }
        }


        /// <summary>
        /// Constructs a new CanvasColumns from an activation context.
        /// </summary>
        /// <param name="context">The activation context.</param>
        public CanvasColumns(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        #region IDisplayNode Members

        /// <summary>
        /// Returns the graphics cache for this node if available.  If it has been deleted, will return null.
        /// </summary>
        IStorageObject IDisplayNode.GraphicsCache
        {
            get
            {
                // The handle is null when no cache has been assigned or it was cleared. The getter
                // returns null in that case instead of throwing.
                if (mGraphicsCache == null)
                    return null;
                return mGraphicsCache.Target;
            }
            set
            {
                if (value == null)
                {
                    // Setting null clears the handle, so the getter then returns null.
                    if (mGraphicsCache != null)
                        mGraphicsCache = null;
                    return;
                }

                // A new handle is made only when the target really changes. Setting the same cache
                // again keeps the existing handle.
                if (mGraphicsCache == null || mGraphicsCache.Target != value)
                    mGraphicsCache = new StorageObjectHandle<IStorageObject>(value);
            }
        }



        /// <summary>
        /// Returns the display node graphics factory for this class.
        /// </summary>
        IDisplayNodeGraphicsFactory IDisplayNode.GraphicsFactory
        {
            get { return CanvasColumnsGraphicsFactory.Instance; }
        }

        #endregion

        /// <summary>
        /// Gets an enumerator to iterate through the elements of the column.
        /// </summary>
        public IEnumerable<CanvasColumn> Children
        {
            get
            {
                // The handle converts implicitly to the column, so callers get columns in list
                // order, and missing IDs are not created here.
                foreach (StorageObjectHandle<CanvasColumn> column in mCanvasColumns)
                {
                    CanvasColumn cc = column;
                    yield return cc;
                }
            }
        }

        /// <summary>
        /// Gets the CanvasColumn object from its associated column ID.
        /// </summary>
        /// <param name="nColID">The column ID of the desired column</param>
        /// <returns>The desired column object</returns>
        public CanvasColumn this[int nColID]
        {
            get
            {
                foreach (StorageObjectHandle<CanvasColumn> column in mCanvasColumns)
                {
                    // Target is dereferenced without a null check, so every stored handle must
                    // still resolve to a column.
                    CanvasColumn cc = column.Target;
                    if (cc.ColumnID == nColID)
                        return cc;
                }

                //In this case we didn't find the specified column so we create a new one.
                CanvasColumn newCol = new CanvasColumn(mParent.Target, nColID);
                mCanvasColumns.Add(newCol);

                // In  most cases, if there is no canvasColumn there is no overriden values
                // in the cells
                mParent.Target.IsAttachCells = true;
                //We also need to attach the canvas column graphic to the canvas columns display tree
                TypedPathedObject<IDisplayNode, IDisplayNode> nodeParent =
                    new TypedPathedObject<IDisplayNode, IDisplayNode>(this);

                TypedPathedObject<IDisplayNode, IDisplayNode> nodeChild =
                    new TypedPathedObject<IDisplayNode, IDisplayNode>(newCol);

                // The request pairs this node with the new column so the factory hangs the column
                // graphic under the columns graphic instead of building a separate tree.
                DisplayNodeGraphicsFactoryAttachRequest request =
                    new DisplayNodeGraphicsFactoryAttachRequest(nodeParent, nodeChild);
                nodeParent.Object.GraphicsFactory.Attach(request);
                // IsAttachCells is only true while the new column's graphics are attached. It is
                // reset here, but an exception thrown by Attach would leave it set.
                mParent.Target.IsAttachCells = false;
                return newCol;

            }
        }

        /// <see cref="StorageObject._StorageStateChangedToDeleted"/>
        protected override void _StorageStateChangedToDeleted()
        {
            // Base state handling runs first, then each child is marked Deleted, so the children
            // follow the parent into the deleted state.
            base._StorageStateChangedToDeleted();

            foreach (StorageObjectHandle<CanvasColumn> column in mCanvasColumns)
            {
                CanvasColumn cc = column;
                cc._StorageChangeState(StorageObjectStates.Deleted);
            }
        }

        /// <see cref="StorageObject._StorageStateChangedFromDeleted"/>
        protected override void _StorageStateChangedFromDeleted()
        {
            // Undoing a delete returns every child to Normal. This mirrors the delete path and
            // keeps parent and children in step.
            base._StorageStateChangedFromDeleted();
            foreach (StorageObjectHandle<CanvasColumn> column in mCanvasColumns)
            {
                CanvasColumn cc = column;
                cc._StorageChangeState(StorageObjectStates.Normal);
            }
        }

        //Sets up the list of canvas column based on a table annotation.
        private void InitColumns(TableAnnotation tableAnnotation)
        {
            mCanvasColumns = new List<StorageObjectHandle<CanvasColumn>>();
            // One column is created per key of ColumnsVisibilityIndex. An empty index gives an
            // empty set, and later columns come from the indexer on demand.
            foreach (int columnID in tableAnnotation.ColumnsVisibilityIndex.Keys)
            {
                CanvasColumn cc = new CanvasColumn(tableAnnotation, columnID);
                mCanvasColumns.Add(cc);
            }
        }

        #region Storage Implementation

        /// <summary>
        /// The storage saving function for this class.
        /// </summary>
        /// <param name="context">The storage context for the save process.</param>
        public override void Save(IStorageContext context)
        {
            // The base state is written inside a "StorageObjectIdentified" section. Load must push
            // the same name in the same order, or the fields below are read from the wrong place.
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveHandle<TableAnnotation>("TableAnnotation", mParent);
            context.CurrentStream.SaveHandle("GraphicsCache", mGraphicsCache);
            // The names and order used here must match Load exactly: TableAnnotation,
            // GraphicsCache, CanvasColumns.
            context.CurrentStream.SaveListHandles("CanvasColumns", mCanvasColumns);

        }

        /// <summary>
        /// The storage loading function for this class.
        /// </summary>
        /// <param name="context">The storage context for the load process.</param>
        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.LoadHandle<TableAnnotation>("TableAnnotation",
                out mParent);
            context.CurrentStream.LoadHandle("GraphicsCache", out mGraphicsCache);
            context.CurrentStream.LoadListHandles("CanvasColumns", out mCanvasColumns);
        }
        #endregion

        #region IEnumerable Implementation
        public IEnumerator<CanvasColumn> GetEnumerator()
        {
            // The enumerator works over the live list, so adding a column through the indexer
            // while enumerating would invalidate it.
            return new StorageObjectHandleEnumerator<CanvasColumn>(mCanvasColumns.GetEnumerator());
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (System.Collections.IEnumerator)
                  GetEnumerator();
        }

        #endregion

    }



}
