/*
 * Holds the rows of a table annotation's canvas as storage handles and acts as a display node,
 * attaching and detaching each row's graphics through a shared factory. Rows are created up front
 * for the visible rows on the table's current page, or on demand when the indexer is asked for a
 * row ID not yet held. That on-demand path builds the row from the table view and attaches its
 * graphics while flags on the parent table are set. Deleting or restoring this object moves every
 * held row into the same storage state. Save and Load handle the parent, the graphics cache and
 * the row list in one fixed order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Annotations.Graphics;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
	public class CanvasRows : StorageObjectIdentified, IDisplayNode, IEnumerable<CanvasRow>
	{
        private StorageObjectHandle<TableAnnotation> mParent;
        private StorageObjectHandle<IStorageObject> mGraphicsCache;
        /// <summary>
        /// Rows are stored as handles; CanvasRow values are added directly and read back by foreach
        /// casts, so the handle type converts both ways.
        /// </summary>
        private List<StorageObjectHandle<CanvasRow>> mCanvasRows;

        public CanvasRows(TableAnnotation tableAnnotation) : base(tableAnnotation._StorageProvider)
        {
            mParent = tableAnnotation;

            InitRows(tableAnnotation);
        }

        /// <summary>
        /// All fields stay null until Load fills them, so Count, enumeration and lookups need Load
        /// to have run first.
        /// </summary>
        public CanvasRows(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        /// <summary>
        /// Each source row is copied into a new CanvasRow tied to the new table; the graphics cache
        /// is not copied and starts null.
        /// </summary>
        public CanvasRows(TableAnnotation tableAnnotation, CanvasRows canvasRows) : base(tableAnnotation._StorageProvider)
        {
            mParent = tableAnnotation;
            
            mCanvasRows = new List<StorageObjectHandle<CanvasRow>>();
            foreach(CanvasRow cr in canvasRows.Children)
            {
                CanvasRow newcr = new CanvasRow(tableAnnotation, cr);
                mCanvasRows.Add(newcr);
            }
        }

        IStorageObject IDisplayNode.GraphicsCache
        {
            get
            {
                if (mGraphicsCache == null)
                    return null;
                else
                    return mGraphicsCache.Target;
            }

            set
            {
                if(value == null)
                {
                    if (mGraphicsCache != null)
                        mGraphicsCache = null;
                }
                else
                {
                    // A new handle is made only when the target object changes, so setting the
                    // same cache again keeps the existing handle.
                    if (mGraphicsCache == null || mGraphicsCache.Target != value)
                        mGraphicsCache = new StorageObjectHandle<IStorageObject>(value);
                }
            }
        }

        IDisplayNodeGraphicsFactory IDisplayNode.GraphicsFactory
        {
            get
            {
                return CanvasRowsGraphicsFactory.Instance;
            }
        }

        public IEnumerable<CanvasRow> Children
        {
	        get 
	        {
                // This iterates the live list; calling the indexer for a row not yet held adds to
                // the list during iteration, and List<T> then throws InvalidOperationException.
                foreach (CanvasRow cr in mCanvasRows)
                    yield return cr;
	        }
        }

        public CanvasRow GetRow(int nRowID)
        {
            // This goes through the indexer, so it may create and attach a row; GetExistingRow
            // below never creates one and returns null when the ID is not held.
            return this[nRowID];
        }

        public int Count
        {
            get
            {
                return mCanvasRows.Count;
            }
        }

        public CanvasRow GetExistingRow(int nRowID)
        {
            foreach (CanvasRow cr in mCanvasRows)
            {
                if (cr.RowID == nRowID)
                    return cr;
            }

            return null;
        }

        public CanvasRow GetRow(ComponentDefinition refcompDef)
        {
            foreach (CanvasRow cr in mCanvasRows)
            {
                // The search is linear and returns the first row whose data row references the
                // definition; rows without a data row are skipped, and null is returned when
                // nothing matches.
                if (cr.ViewRow.DataRow == null)
                    continue;

                List<ComponentDefinition> compDefs = cr.ViewRow.DataRow.GetReferencedComponentDefinitions();
                if (compDefs.Contains(refcompDef))
                    return cr;
            }

            return null;
        }

        public CanvasRow GetRow(ComponentInstance refcompInst)
        {
            foreach (CanvasRow cr in mCanvasRows)
            {
                if (cr.ViewRow.DataRow == null)
                    continue;

                List<ComponentInstance> compDefs = cr.ViewRow.DataRow.GetReferencedComponentInstances();
                if (compDefs.Contains(refcompInst))
                    return cr;
            }

            return null;
        }

        public void DeleteRow(int nRowID)
        {
            foreach (CanvasRow cr in mCanvasRows)
            {
                if (cr.RowID == nRowID)
                {
                    // Graphics are detached before the row leaves the list and is marked deleted.
                    // Returning straight after Remove stops the loop before the changed list is
                    // enumerated again. An unknown ID changes nothing.
                    var thisNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                    var childNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(cr);
                    var detach = new DisplayNodeGraphicsFactoryDetachRequest(thisNode, childNode);
                    thisNode.Object.GraphicsFactory.Detach(detach);

                    mCanvasRows.Remove(cr);
                    cr._StorageChangeState(StorageObjectStates.Deleted);
                    return;
                }
            }
        }
        public CanvasRow this[int nRowID]
        {
            get
            {
                foreach (CanvasRow cr in mCanvasRows)
                {
                    if (cr.RowID == nRowID)
                        return cr;
                }

                // A row not yet held is built only if the table view supplies one for this ID;
                // otherwise null is returned and nothing is added.
                ViewRow vr = mParent.Target.TableView.GetRow(nRowID, true);
                if (vr == null)
                    return null;

                // The cells of the row raise its height while it is made, before it is held: the
                // table is not placed meanwhile, or it would ask for the row again.
                bool wasInRepositionCells = mParent.Target.IsInRepositionCells;
                mParent.Target.IsInRepositionCells = true;
                CanvasRow newcr = new CanvasRow(mParent, nRowID);
                // The earlier value is restored instead of false, so a caller that was already
                // inside repositioning keeps the flag set.
                mParent.Target.IsInRepositionCells = wasInRepositionCells;
                mCanvasRows.Add(newcr);

                // IsAttachCells stays true only while the new row's graphics are attached below.
                mParent.Target.IsAttachCells = true;

                var thisNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                var childNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(newcr);
                var attach = new DisplayNodeGraphicsFactoryAttachRequest(thisNode, childNode);
                thisNode.Object.GraphicsFactory.Attach(attach);

                mParent.Target.IsAttachCells = false;

                return newcr;
            }
        }

        protected override void _StorageStateChangedToDeleted()
        {
            // Deletion cascades to every held row, and restoring from deleted below sets each row
            // back to Default.
            base._StorageStateChangedToDeleted();

            foreach (CanvasRow cr in mCanvasRows)
            {
                cr._StorageChangeState(StorageObjectStates.Deleted);
            }
        }

        protected override void _StorageStateChangedFromDeleted()
        {
            base._StorageStateChangedFromDeleted();

            foreach (CanvasRow cr in mCanvasRows)
            {
                cr._StorageChangeState(StorageObjectStates.Default);
            }
        }

        private void InitRows(TableAnnotation tableAnnotation)
        {
            mCanvasRows = new List<StorageObjectHandle<CanvasRow>>();
            // Each index entry's key is used as the row ID, and its value decides whether the row
            // lies on the current page.
            foreach (var entry in tableAnnotation.RowsVisibilityIndex)
            {
                // filtering the pages
                if (!tableAnnotation.IsContainedInCurrentPage(entry.Value))
                    continue;
                mCanvasRows.Add(new CanvasRow(tableAnnotation, entry.Key));
            }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();


            // These three handles must be read back in this order by Load, inside the same base
            // scope.
            context.CurrentStream.SaveHandle<TableAnnotation>("TableAnnotation", mParent);
            context.CurrentStream.SaveHandle<IStorageObject>("GraphicsCache", mGraphicsCache);
            context.CurrentStream.SaveListHandles<CanvasRow>("CanvasRows", mCanvasRows);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.LoadHandle<TableAnnotation>("TableAnnotation", out mParent);
            context.CurrentStream.LoadHandle<IStorageObject>("GraphicsCache", out mGraphicsCache);
            context.CurrentStream.LoadListHandles<CanvasRow>("CanvasRows", out mCanvasRows);

        }

        #region IEnumerable<CanvasRow> Members

        public IEnumerator<CanvasRow> GetEnumerator()
        {
            // The list's enumerator is wrapped so that callers receive CanvasRow objects instead
            // of handles.
            return new StorageObjectHandleEnumerator<CanvasRow>(mCanvasRows.GetEnumerator());
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
