/*
 * Represents a named block as a layer that also collects drawing entities, nested child blocks and
 * a growing bounding box, and belongs to a ViewDataModel reached through a storage handle.
 * Entities live in one list, and the text entities are mirrored in a second list that AddEntity
 * and RemoveEntity keep in step and Load rebuilds. Child blocks and the model are held as
 * StorageObjectHandle values and resolved through Target when read. Save writes the layer data in
 * a nested scope, then the box, a child-block flag with optional handles, the entities and the
 * model handle, and Load reads them back in that order.
 */
using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Novastar.PlugIns.Providers.Views
{
    public class ViewBlockData : ViewLayerData
    {
        /// <summary>
        /// Created lazily: the BoundingBox getter makes an empty box, while ExtendBounds starts the
        /// box from the first point it receives.
        /// </summary>
        private BoundBlock3d mBoundingBox = null;

        /// <summary>
        /// Null until ChildBlocks is read, AddBlock or RemoveBlock runs, or Load finds saved
        /// children. Blocks iterates this field directly, so the list must exist before Blocks is
        /// enumerated.
        /// </summary>
        private List<StorageObjectHandle<ViewBlockData>> mChildBlocks;
        private List<ViewEntityData> mEntities;
        /// <summary>
        /// Holds only the ViewTextData items that are also in mEntities.
        /// </summary>
        private List<ViewTextData> mTextEntities;

        private StorageObjectHandle<ViewDataModel> mModel;

        /// <summary>
        /// Gives every block the same layer look: black, line width 20.0, the "Continuous" line
        /// type and full opacity. The child block list is left null here.
        /// </summary>
        public ViewBlockData(ViewDataModel model, string name, string description, bool visible)
            : base(model._StorageProvider, name, description, System.Drawing.Color.Black, 20.0, "Continuous", visible, 1.0f)
        {
            mModel = new StorageObjectHandle<ViewDataModel>(model);
            mEntities = new List<ViewEntityData>();
            mTextEntities = new List<ViewTextData>();
        }

        /// <summary>
        /// Leaves the lists, the model handle and the box null; only Load fills them.
        /// </summary>
        public ViewBlockData(IRegisteredTypeActivationContext context)
            : base(context)
        { }

        public BoundBlock3d BoundingBox
        {
            get
            {
                if (mBoundingBox == null)
                {
                    mBoundingBox = new BoundBlock3d();
                }

                return mBoundingBox;
            }
        }

        /// <summary>
        /// Combines the model's file path with this block's name through BuildKeyString, so two
        /// blocks with the same name in different files get different keys.
        /// </summary>
        public string BlockKey
        {
            get { return BuildKeyString(Model.FilePath, Name); }
        }

        /// <summary>
        /// Every entity goes into mEntities, and a text entity also goes into mTextEntities. Adding
        /// the same entity twice stores it twice in each list.
        /// </summary>
        public void AddEntity(ViewEntityData entity)
        {
            mEntities.Add(entity);
            if (entity is ViewTextData)
                mTextEntities.Add(entity as ViewTextData);
        }

        /// <summary>
        /// List.Remove drops only the first match from each list, which mirrors AddEntity.
        /// </summary>
        public void RemoveEntity(ViewEntityData entity)
        {
            mEntities.Remove(entity);
            if (entity is ViewTextData)
                mTextEntities.Remove(entity as ViewTextData);
        }

        /// <summary>
        /// Iterates lazily. Adding or removing entities while a caller is still enumerating makes
        /// the list enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerable<ViewEntityData> GetEntityEnumerator()
        {
            foreach (ViewEntityData entity in mEntities)
            {
                yield return entity;
            }
        }

        public IEnumerator<ViewTextData> GetTextEnumerator()
        {
            foreach (ViewTextData entity in mTextEntities)
            {
                yield return entity;
            }
        }

        /// <summary>
        /// The setter ignores null and replaces only mEntities; mTextEntities is not rebuilt from
        /// the new list.
        /// </summary>
        protected List<ViewEntityData> Entities
        {
            get { return mEntities; }
            set
            {
                if (value == null)
                    return;
                mEntities = value;
            }
        }

        /// <summary>
        /// False both when the list was never created and when it is empty. Save uses this flag to
        /// decide whether to write child handles.
        /// </summary>
        public bool HasChildBlocks
        {
            get { return mChildBlocks != null && mChildBlocks.Count > 0; }
        }

        public IEnumerable<ViewBlockData> Blocks
        {
            get
            {
                foreach (StorageObjectHandle<ViewBlockData> handle in mChildBlocks)
                {
                    yield return handle.Target;
                }
            }
        }

        public ViewDataModel Model
        {
            get { return mModel.Target; }
        }

        public List<StorageObjectHandle<ViewBlockData>> ChildBlocks
        {
            get
            {
                if (mChildBlocks == null)
                {
                    mChildBlocks = new List<StorageObjectHandle<ViewBlockData>>();
                }

                return mChildBlocks;
            }
        }

        /// <summary>
        /// Keeps only the file-name part of the path and lowercases both parts with the current
        /// culture. For example, "C:\Drawings\Plan.DWG" and "Door" give "plan.dwg.door".
        /// </summary>
        public static string BuildKeyString(string fileName, string blockName)
        {
            return System.IO.Path.GetFileName(fileName).ToLower() + "." + blockName.ToLower();
        }
        /// <summary>
        /// Goes through the ChildBlocks getter, which creates the list on first use, and the block
        /// is converted to a StorageObjectHandle to fit the list's element type.
        /// </summary>
        public void AddBlock(ViewBlockData newBlock)
        {
            ChildBlocks.Add(newBlock);
        }

        public void RemoveBlock(ViewBlockData deleteBlock)
        {
            ChildBlocks.Remove(deleteBlock);
        }

        /// <summary>
        /// The first point gives a zero-size box at that point, and later points are passed to
        /// extend. If the BoundingBox getter ran first, points are added to the empty box it
        /// created instead.
        /// </summary>
        public void ExtendBounds(Point3d point)
        {
            if (mBoundingBox == null)
            {
                mBoundingBox = new BoundBlock3d(point, point);
            }
            else
            {
                mBoundingBox.extend(point);
            }
        }

        /// <summary>Saves the instance to the specified context.</summary>
        /// <param name="context">Context in which the object is to be saved.</param>
        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("ViewLayerData");
            base.Save(context);
            context.CurrentStream.PopBase();

            // Reads through the getter, so a block that never received a point still writes an
            // empty box rather than null.
            context.CurrentStream.SaveBoundBlock3d("BoundingBox", BoundingBox);

            context.CurrentStream.SaveBoolean("HasChildBlocks", HasChildBlocks);
            if (HasChildBlocks)
            {
                // Save handles for child blocks.
                context.CurrentStream.SaveListHandles<ViewBlockData>("ChildBlocks", mChildBlocks);
            }

            // Only mEntities is stored; mTextEntities is not written and is rebuilt from it on Load.
            context.CurrentStream.SaveList<ViewEntityData>("Entities", mEntities);

            context.CurrentStream.SaveHandle<ViewDataModel>("Model", mModel);
        }

        /// <summary>Loads the instance from the specified context.</summary>
        /// <param name="context">Context from which the object is to be loaded.</param>
        public override void Load(IStorageContext context)
        {
            // Only version 0 is read; any other version leaves every field of this class and of
            // its base classes unset.
            switch (context.CurrentObject.StorageObjectVersion)
            {
                case 0:
                    bool bHasChildBlocks = false;

                    context.CurrentStream.PushBase("ViewLayerData");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadBoundBlock3d("BoundingBox", out mBoundingBox);

                    context.CurrentStream.LoadBoolean("HasChildBlocks", out bHasChildBlocks);

                    // When the flag is false, mChildBlocks stays null, just as it was for a block
                    // with no children when it was saved.
                    if (bHasChildBlocks)
                    {
                        context.CurrentStream.LoadListHandles<ViewBlockData>("ChildBlocks", out mChildBlocks);
                    }

                    context.CurrentStream.LoadList<ViewEntityData>("Entities", out mEntities);

                    // Filters the loaded entities by type so that the text list matches what
                    // AddEntity would have built.
                    mTextEntities = new List<ViewTextData>();
                    foreach (ViewEntityData entity in mEntities)
                    {
                        if (entity is ViewTextData)
                            mTextEntities.Add(entity as ViewTextData);
                    }

                    context.CurrentStream.LoadHandle<ViewDataModel>("Model", out mModel);
                    break;
                default:
                    break;
            }
        }
    }
}
