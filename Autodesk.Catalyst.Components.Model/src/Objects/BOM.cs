/*
 * Builds a flat bill of materials from the model on a document's active 3D sheet. Populate walks
 * every component instance below the root definition depth-first, pushing onto a single shared
 * path stack, and calls Add for each descendant with the instance's Number as its part number. Add
 * groups occurrences by that part number. The first occurrence creates a BOMItem whose Number is
 * its 1-based position in the list. Every occurrence, the first included, adds a path built from
 * the current stack and raises Quantity by one. Blank part numbers are treated as "Part" both when
 * stored and when looked up, so they all fall into one item.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using System;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public class BOMItem
    {
        // Items in the parts list need to know several things:
        // 1. What the item/part in the part list actually IS:
        //    place to look: component, etc.

        // 2. How many of that type of item exist.
        // 3. Its ItemNumber in this bill of materials.

        // Also, we need to know how to get there to count.


        private ComponentDefinition mComponent;
        /// <summary>
        /// Occurrence count. It starts at 0 and BOM.Add raises it once per call, so an item created
        /// there holds 1 after its first Add.
        /// </summary>
        private long mQuantity;
        private string mPartNo;
        private string mNumber;

        /// <summary>
        /// Holds one owner-to-child path per occurrence, so the same definition reached through
        /// different parents stays distinguishable.
        /// </summary>
        List<TypedPathedStorageObject<ComponentDefinition>> mPaths;

        /// <summary>
        /// Shared initialiser that every constructor calls. It is an ordinary public method, so
        /// calling it later resets Quantity to 0 and replaces the path list, dropping any recorded
        /// paths.
        /// </summary>
        public void _BOMItem()
        {
            this.mQuantity = 0;
            this.mPaths = new List<TypedPathedStorageObject<ComponentDefinition>>();
        }

        public BOMItem()
        {
            this._BOMItem();
        }

        public BOMItem(ComponentDefinition component)
        {
            this._BOMItem();
            this.mComponent = component;
        }

        /// <summary>
        /// Quantity stays 0 here even though one path is recorded; the caller is expected to
        /// increment it.
        /// </summary>
        public BOMItem(ComponentDefinition component, String partno, TypedPathedStorageObject<ComponentDefinition> ownerToChildPath)
        {
            this._BOMItem();
            this.Component = component;
            this.PartNo = partno;
            this.Paths.Add(ownerToChildPath);
        }

        public long Quantity
        {
            get
            { return this.mQuantity; }
            set
            { this.mQuantity = value; }
        }

        public ComponentDefinition Component
        {
            get
            { return this.mComponent; }
            set
            { this.mComponent = value; }
        }

        public String PartNo
        {
            get
            {
                return this.mPartNo;
            }
            set
            {
                String ret = value;

                // Whitespace-only input such as "  " is stored as "Part". GetByItemNo applies the
                // same rule, so lookups on blank numbers find this item.
                if (ret.Trim() == "")
                {
                    this.mPartNo = "Part";
                    return;
                }
                this.mPartNo = ret;
            }
        }

        public String Number
        {
            get
            { return this.mNumber; }
            set
            { this.mNumber = value; }
        }

        /// <summary>
        /// Returns the live list, so changes through it or Add also change what BOM reports.
        /// </summary>
        public List<TypedPathedStorageObject<ComponentDefinition>> Paths
        {
            get
            {
                return this.mPaths;
            }
            set
            {
                this.mPaths = value;
            }
        }

        public void Add(TypedPathedStorageObject<ComponentDefinition> path){
            this.mPaths.Add(path);
        }
    }

    public class BOM
    {
        private List<BOMItem> mBOMList;

        public BOM()
        {
            mBOMList = new List<BOMItem>();
        }

        public List<BOMItem> BOMItems
        {
            get { return mBOMList; }
        }

        /// <summary>
        /// Returns true in every case. The new TypedPathedStorageObject is built from the caller's
        /// path on each call because Populate keeps pushing and popping that same object after Add
        /// returns.
        /// </summary>
        public bool Add(ComponentDefinition component, String sPartNumber, TypedPathedStorageObject<ComponentDefinition> ownerToChildPath){

            BOMItem item = this.GetByItemNo(sPartNumber);
            TypedPathedStorageObject<ComponentDefinition> pane = new TypedPathedStorageObject<ComponentDefinition>(ownerToChildPath);
            if (item == null)
            {
                item = new BOMItem(component, sPartNumber, pane);
                this.mBOMList.Add(item);
                // Number is the list count right after insertion, so the third distinct part
                // number gets "3". Later occurrences keep that number.
                long c = this.mBOMList.Count;
                item.Number = c.ToString();
            }
            else
            {
                item.Add(pane);
            }

            // Quantity grows once per call, so for items built only here it matches the number of
            // paths added.
            item.Quantity++;

            return true;
        }

        /// <summary>
        /// Compares against PartNo by linear scan and returns the first match, or null when none
        /// matches.
        /// </summary>
        public BOMItem GetByItemNo(String sPartNo)
        {
            String stem = sPartNo;
            if (stem.Trim() == "")
            {
                stem = "Part";
            }

            foreach (BOMItem item in this.mBOMList)
            {
                if (item.PartNo == stem)
                {
                    return item;
                }
            }

            return null;
        }

        public void Populate(ModelDocument doc)
        {
            // Any other kind of sheet makes Populate return without touching the list.
            ModelSheet3D model_sheet3d = doc.ActiveModelSheet as ModelSheet3D;
            if (model_sheet3d == null)
            {
                return;
            }

            ModelBlock mb = model_sheet3d.Model;
            ComponentDefinition root = mb.ComponentDefinition;
            // The path starts at the document. Each level then pushes an instance followed by its
            // definition, and the two Pops after recursion restore the stack for the next sibling.
            TypedPathedStorageObject<ComponentDefinition> path = new TypedPathedStorageObject<ComponentDefinition>(doc._StorageProvider);
            path.Push(doc);

            // Each inserted model's subtree is counted. The model's instance itself is never
            // added; only its descendants, the parts, are.
            foreach (ComponentInstance ci in root.ReferencedComponentInstances)
            {
                ComponentDefinition dchild = ci.Child;
                path.Push(ci);
                path.Push(dchild);
                PopulateChildren(dchild, path);
                path.Pop();
                path.Pop();
            }
        }

    /// <summary>
    /// Every descendant at every depth is added, including sub-assemblies and not only leaves. For
    /// a root instance A containing B, which contains C, A is skipped while B and C are each
    /// counted once.
    /// </summary>
    private void PopulateChildren(ComponentDefinition compdef, TypedPathedStorageObject<ComponentDefinition> ownerToChildPath)
    {
        foreach (ComponentInstance ci in compdef.ReferencedComponentInstances)
        {
            ComponentDefinition child = ci.Child;

            ownerToChildPath.Push(ci);
            ownerToChildPath.Push(child);

            // The path passed here already ends at the instance and its child definition, so each
            // recorded path leads to this occurrence.
            this.Add(child, ci.Number, ownerToChildPath);

            PopulateChildren(child, ownerToChildPath);

            ownerToChildPath.Pop();
            ownerToChildPath.Pop();
        }
    }

        public void TestPopulate()
        { 

        }
    }
}
