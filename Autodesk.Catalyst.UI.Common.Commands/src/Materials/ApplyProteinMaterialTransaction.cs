/*
 * Records a material change on a list of pathed objects so that it can be undone and redone. Redo
 * assigns the single new material to every object. Undo restores each object's own previous
 * material by matching positions in the two lists, so the old-materials list must line up one to
 * one with the objects list. Each object is handled by its runtime type: component definitions,
 * meshes and bodies have their ProteinMaterial property set, while component instances take the
 * material as a trait value. Objects of any other type are skipped by both.
 */
#region Using directives

using System.Collections.Generic;

using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Model.Objects;

#endregion

namespace Autodesk.Catalyst.UI.Common.Commands.Materials
{
    /// <summary>
    /// <see cref="Transaction"/> wrapper for applying a <see cref="ProteinMaterial"/> to objects.
    /// </summary>
    public class ApplyProteinMaterialTransaction : Transaction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApplyProteinMaterialTransaction"/> class.
        /// </summary>
        /// <param name="txnMgr">
        /// Transaction Manager.
        /// </param>
        /// <param name="doc">
        /// Model Document.
        /// </param>
        /// <param name="objects">
        /// List of objects the material is applied to.
        /// </param>
        public ApplyProteinMaterialTransaction(TransactionManager txnMgr, Document doc, System.Collections.Generic.List<PathedObject> objects, List<ProteinMaterial> oldMaterials, ProteinMaterial newMaterial)
            : base(txnMgr, doc)
        {
            // The lists are stored by reference, so later changes the caller makes to them show up
            // in Undo and Redo.
            mPathedObjects = objects;
            mOldMaterials = oldMaterials;
            mNewMaterial = newMaterial;
        }

        #region Transaction Members

        /// <inheritdoc/>
        public override void Undo()
        {
            // index tracks the position in mPathedObjects, so mOldMaterials[index] is that
            // object's earlier material; for example, the third object gets mOldMaterials[2].
            int index = 0;
            foreach (var pathedObject in this.mPathedObjects)
            {
                object obj = pathedObject.Object;
                if (obj is ComponentDefinition)
                {
                    ComponentDefinition def = obj as ComponentDefinition;
                    def.ProteinMaterial = mOldMaterials[index];
                }
                else if (obj is ComponentInstance)
                {
                    ComponentInstance instance = obj as ComponentInstance;
                    // Instances are not set through a property: the material goes through a trait
                    // value that is also passed the pathed object.
                    instance.SetTraitValue(ComponentInstanceTraitName.ProteinMaterial, pathedObject, mOldMaterials[index]);
                }
                else if (obj is Mesh)
                {
                    Mesh mesh = obj as Mesh;
                    mesh.ProteinMaterial = mOldMaterials[index];
                }
                else if (obj is Autodesk.Catalyst.Components.Body.Objects.Body)
                {
                    Autodesk.Catalyst.Components.Body.Objects.Body body = obj as Autodesk.Catalyst.Components.Body.Objects.Body;
                    body.ProteinMaterial = mOldMaterials[index];
                }
                // Incremented for every object, including those of no handled type, so positions
                // stay aligned with mOldMaterials.
                ++index;
            }
        }

        /// <inheritdoc/>
        public override void UndoForDiscard()
        {
            // Discarding reverts the change exactly as an ordinary undo does.
            Undo();
        }

        /// <inheritdoc/>
        public override void Redo()
        {
            // Unlike Undo, no index is needed because every object receives the same mNewMaterial.
            foreach (var pathedObject in this.mPathedObjects)
            {
                object obj = pathedObject.Object;
                if (obj is ComponentDefinition)
                {
                    ComponentDefinition def = obj as ComponentDefinition;
                    def.ProteinMaterial = mNewMaterial;
                }
                else if (obj is ComponentInstance)
                {
                    ComponentInstance instance = obj as ComponentInstance;
                    instance.SetTraitValue(ComponentInstanceTraitName.ProteinMaterial, pathedObject, mNewMaterial);
                }
                else if (obj is Mesh)
                {
                    Mesh mesh = obj as Mesh;
                    mesh.ProteinMaterial = mNewMaterial;
                }
                else if (obj is Autodesk.Catalyst.Components.Body.Objects.Body)
                {
                    Autodesk.Catalyst.Components.Body.Objects.Body body = obj as Autodesk.Catalyst.Components.Body.Objects.Body;
                    body.ProteinMaterial = mNewMaterial;
                }
            }
        }

        /// <inheritdoc/>
        public override uint Size
        {
            get
            {
                // A fixed size of 100 is reported, no matter how many objects the transaction
                // holds.
                return 100;
            }
        }

        /// <inheritdoc/>
        public override void Commit()
        {
            // Commit hands the transaction to its manager; Abort below leaves all objects
            // untouched.
            TransactionManager.CommitTransaction(this);
        }

        /// <inheritdoc/>
        public override void Abort()
        {
        }
        #endregion

        #region Protected Fields
        /// <summary>
        /// The objects whose material is changing.
        /// </summary>
        protected List<PathedObject> mPathedObjects;
        /// <summary>
        /// The previous material for each entry of mPathedObjects, in the same order; Undo reads it
        /// by position.
        /// </summary>
        protected List<ProteinMaterial> mOldMaterials;
        /// <summary>
        /// The one material that Redo gives every object.
        /// </summary>
        protected ProteinMaterial mNewMaterial;

        #endregion
    }
}
