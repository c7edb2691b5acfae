using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Materials.Objects;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.UI.Common.Commands.Materials
{
    /// <summary>
    /// Transaction Class
    /// </summary>
    class ApplyMaterialTransaction : Transaction
    {
        /// <summary>
        /// The lists are parallel by index: mOldMaterials[i] belongs to mPathedObjects[i].
        /// Materials are kept by name and resolved again on every undo and redo.
        /// </summary>
        private List<PathedObject> mPathedObjects;
        private List<string> mOldMaterials;
        private List<string> mNewMaterials;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="txnMgr">TransactionManager</param>
        /// <param name="doc">Document</param>
        public ApplyMaterialTransaction(
            TransactionManager txnMgr,
            Document doc,
            List<PathedObject> objects,
            List<string> oldMaterials,
            List<string> newMaterials
            )
            : base(txnMgr, doc)
        {
            mPathedObjects = objects;
            mOldMaterials = oldMaterials;
            mNewMaterials = newMaterials;
        }

        /// <summary>
        /// A null or empty name, or a name not in the global library, resolves to null, and null is
        /// then assigned as the material.
        /// </summary>
        private Material GetMaterial(string materialName)
        {
            if (string.IsNullOrEmpty(materialName))
            {
                return null;
            }

            // Find the material in the global library
            Material value = null;
            MaterialDefinition materialDef = MaterialLibrary.Instance.MaterialDefinitions.Find(materialName);
            // Check for correct Material
            if (materialDef != null)
            {
                // The library definition is turned into a Material for this transaction's document
                // on every call.
                value = materialDef.GetMaterialForDocument(Document);
            }
            return value;
        }


        /// <summary>
        /// Reverses what Redo did - restores old values
        /// </summary>
        public override void Undo()
        {
            // i walks mOldMaterials in step with mPathedObjects, so it must hold at least one name
            // per path.
            int i = 0;
            foreach (PathedObject pathedObject in mPathedObjects)
            {
                Material material = GetMaterial(mOldMaterials[i]);
                object objComponent = pathedObject.Object;

                //
                // go through list of object paths and restore original material settings of selected objects
                //
                if (objComponent is ComponentDefinition)
                {
                    ComponentDefinition compDefinition = objComponent as ComponentDefinition;
                    compDefinition.Material = material;
                }
                else if (objComponent is ComponentInstance)
                {
                    ComponentInstance instance = objComponent as ComponentInstance;
                    // Instances take the material as a trait value that receives the whole path;
                    // definitions, meshes and bodies set their own Material property. Any other
                    // object type is skipped but still advances i.
                    instance.SetTraitValue(ComponentInstanceTraitName.Material, pathedObject, material);
                }
                else if (objComponent is Mesh)
                {
                    Mesh meshComponent = objComponent as Mesh;
                    meshComponent.Material = material;
                }
                else if (objComponent is Body)
                {
                    Body bodyComponent = objComponent as Body;
                    bodyComponent.Material = material;
                }
                ++i;
            }
        }

        /// <summary>
        /// reverses what Redo did - restores old values.
        /// </summary>
        /// <remarks>used when user pressed Esc or reran a command (i.e. cancels out a transaction)</remarks>
        public override void UndoForDiscard()
        {
            // Discarding reverts in the same way as undo.
            Undo();
        }

        /// <summary>
        /// What needs to happen to each selected object upon Redo
        /// </summary>
        public override void Redo()
        {
            // One new name means every object gets that material, resolved once; with more names,
            // mNewMaterials[i] pairs with mPathedObjects[i]. For example, 3 paths and ["Steel"]
            // set Steel three times, while 3 paths with 2 names would read past the end at index
            // 2. Index 0 is read before the loop, so the list must not be empty.
            bool bMultiMaterialMode = mNewMaterials.Count > 1;
            Material material = GetMaterial(mNewMaterials[0]);
            int i = 0;

            foreach (PathedObject pathedObject in mPathedObjects)
            {
                if (bMultiMaterialMode)
                {
                    material = GetMaterial(mNewMaterials[i]);
                }

                object objComponent = pathedObject.Object;

                //
                // go through list of object paths and set the new material to the selected objects
                //
                if (objComponent is ComponentDefinition)
                {
                    ComponentDefinition compDefinition = objComponent as ComponentDefinition;
                    compDefinition.Material = material;
                }
                else if (objComponent is ComponentInstance)
                {
                    ComponentInstance instance = objComponent as ComponentInstance;
                    instance.SetTraitValue(ComponentInstanceTraitName.Material, pathedObject, material);
                }
                else if (objComponent is Mesh)
                {
                    Mesh meshComponent = objComponent as Mesh;
                    meshComponent.Material = material;
                }
                else if (objComponent is Body)
                {
                    Body bodyComponent = objComponent as Body;
                    bodyComponent.Material = material;
                }
                ++i;
            }
        }

        /// <summary>
        /// Amount of memory used by the transaction.
        /// <remarks>The transaction manager has a preset max amount of memory for undo/redo</remarks>
        /// </summary>
        public override uint Size
        {
            get
            {
                // A fixed estimate charged against the manager's undo memory limit, no matter how
                // many objects are in the lists.
                return 100;
            }
        }

        /// <summary>
        /// Commits the transaction to the undo/redo history so that the transaction is recorded
        /// and shows up as a named state in the history panel.
        ///                 
        /// <remarks>
        /// Commit() is also used to link a number of transactions
        /// together so that one undo for a group of linked transactions results in all the transactions
        /// in the link being undone/redone as if it was one transaction.  Typically you would get the
        /// link id using TransactionManager.StartMultiTransaction() before you call the StartTransaction's in
        /// a group.  N.B. You must have at least two transactions in the group for this to work.  N.B.  No
        /// other transactional operations should occur between the start/end of the multi transaction. 
        /// i.e. other operations that are transactional.
        /// 
        /// </remarks>
        /// </summary>
        public override void Commit()
        {
            this.TransactionManager.CommitTransaction(this);
        }

        /// <summary>
        /// Rolls back the current transaction to its start state.
        /// </summary>
        public override void Abort()
        {
            this.TransactionManager.AbortTransaction(this);
        }
    }
}
