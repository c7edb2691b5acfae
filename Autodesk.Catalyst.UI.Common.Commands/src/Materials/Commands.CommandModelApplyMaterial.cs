/*
 * Applies a material from the material library to the selected model objects, using a preview
 * cycle driven by ApplyMaterialOption. ApplyPreview assigns the material at once and remembers
 * each object's previous material name by selection index. The next run first reverts that
 * preview: CancelPreview only reverts it, while BeginPreview commits an outstanding preview, or
 * applies and commits directly when none is pending. ApplyToDefault resets bodies, meshes and
 * component instances to default materials instead. Each commit records the objects with their old
 * and new material names in an ApplyMaterialTransaction and then clears all command state.
 */
namespace Autodesk.Catalyst.UI.Common.Commands.Materials {
    #region Namespace Include

    using System;
    using Autodesk.Catalyst.Components.Interfaces.Core;
    using Autodesk.Catalyst.Components.Body.Objects;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Interfaces.Names;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.UI.Common.Commands.Base;
    using Autodesk.Catalyst.Components.Core;
	using Autodesk.Catalyst.Components.Model;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.Materials.Objects;
    using Autodesk.Catalyst.UI.Common.Properties;
    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// /////////////////////////////////////////////////////////////////////////
    /// MATERIAL COMMANDS
    /// /////////////////////////////////////////////////////////////////////////
    /// </summary>
    /// 
    public class CommandModelApplyMaterial : CommandForModel {
        public CommandModelApplyMaterial(Application application) : base(application) { }

        /// <summary>
        /// One flag per selection index telling whether that object's original material was
        /// recorded. While this array and m_oldMaterialInternalNames are non-null, the next
        /// OnExecute treats the earlier state as a pending preview and either reverts it or commits
        /// it.
        /// </summary>
        bool[] m_oldMaterialsSaved = null;
        /// <summary>
        /// Original material internal names, indexed like m_oldMaterialsSaved; an entry stays null
        /// when the object had no material.
        /// </summary>
        string[] m_oldMaterialInternalNames = null;

        /// <summary>
        /// Objects touched by the most recent ApplyPreview, in selection order; they are reverted
        /// by position against the saved-material arrays.
        /// </summary>
        List<PathedObject> m_lastPreviewObjects = new List<PathedObject>();
        /// <summary>
        /// Material resolved from mMaterialInternalName on the last run; it is null when the name
        /// is not in the library, and objects are then given a null material.
        /// </summary>
        Material m_appliedMaterial = null;
        string mMaterialInternalName = string.Empty;
        /// <summary>
        /// Set back to BeginPreview after every commit and every default apply, but ApplyPreview
        /// and CancelPreview stay in effect until the caller changes them.
        /// </summary>
        ApplyMaterialOption mOption = ApplyMaterialOption.BeginPreview;
        ApplyMaterialTransaction mTransaction = null;

        public override string UniqueIdentifier {
            get { return Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandModelApplyMaterial; }
        }

        /// <summary>
        /// OnExecute returns early when this is null or empty, except for CancelPreview,
        /// ApplyToDefault and the commit of a pending preview; every commit clears it.
        /// </summary>
        public string MaterialInternalName {
            get { return mMaterialInternalName; }
            set { mMaterialInternalName = value; }
        }

        public ApplyMaterialOption ApplyMaterialOption {
            get { return mOption; }
            set { mOption = value; }
        }

        public void ExecuteForAppearanceForm() {
            // Runs the command logic directly with whatever MaterialInternalName and
            // ApplyMaterialOption were set beforehand.
            this.OnExecute();
        }

        /// <summary>
        ///  this method looks up the material definition in the material library
        ///  and returns its material for the model document
        /// </summary>
        /// <param name="materialName"></param> 
        /// <returns></returns>
        private Material GetMaterial(string materialName) {

            // A saved slot holding null (an object that had no material) resolves to null here, so
            // restoring such an object clears its material.
            if (string.IsNullOrEmpty(materialName)) {
                return null;
            }
            Material mat = null;
            // Finds the definition by name and asks it for the Material instance that belongs to
            // this model document; an unknown name gives null.
            MaterialDefinition materialDef = MaterialLibrary.Instance.MaterialDefinitions.Find(materialName);
            if (materialDef != null) {
                mat = materialDef.GetMaterialForDocument(ModelDocument);
            }
            return mat;
        }


        protected override void OnExecute() {
            int index = 0;

            if (ModelDocument == null) {
                return;
            }

            // Non-null arrays mean an earlier run left preview state behind, such as an
            // ApplyPreview whose material is still on the objects. That state must be committed or
            // undone before anything else happens.
            if (m_oldMaterialsSaved != null && m_oldMaterialInternalNames != null) // revert back the preview object
            {
                // BeginPreview after a preview commits what is already shown: the objects keep the
                // previewed material, and mMaterialInternalName is not consulted.
                if (mOption == ApplyMaterialOption.BeginPreview && m_lastPreviewObjects.Count > 0) {
                    List<PathedObject> lastPreviewObj = new List<PathedObject>();
                    List<string> appliedMaterial = new List<string>();
                    appliedMaterial.Add(m_appliedMaterial == null ? null : m_appliedMaterial.InternalName);
                    foreach (PathedObject pathObj in m_lastPreviewObjects) {
                        lastPreviewObj.Add(pathObj);
                    }
                    List<string> oldmats = new List<string>();
                    // Copies the saved names in selection-index order; the entries for objects
                    // that had no material stay null.
                    foreach (string str in m_oldMaterialInternalNames) {
                        oldmats.Add(str);
                    }
                    // The material changes are already on the objects, so the transaction only
                    // records them, paired with their old names and the applied name, as one step
                    // labelled with the resource string.
                    mTransaction = new ApplyMaterialTransaction(Application.TransactionManager, ModelDocument, lastPreviewObj, oldmats, appliedMaterial);
                    mTransaction.UserName = Properties.Resources.IDS_APPLY_APPEARENCE;
                    Application.TransactionManager.StartTransaction(ModelDocument, mTransaction);
                    if (mTransaction != null)
                        mTransaction.Commit();
                    // Clearing all preview state lets the next run start a fresh cycle with
                    // nothing pending.
                    m_oldMaterialsSaved = null;
                    m_oldMaterialInternalNames = null;
                    m_appliedMaterial = null;
                    mMaterialInternalName = string.Empty;
                    m_lastPreviewObjects.Clear();
                    mOption = ApplyMaterialOption.BeginPreview;
                    return;
                } else {
                    // Any other option reverts each previewed object to its saved original,
                    // matched by its position in m_lastPreviewObjects.
                    foreach (PathedObject lastPathedObj in m_lastPreviewObjects) {
                        CancelMaterialPreviewToSelection(lastPathedObj, index);
                        index++;
                    }
                    // Dropping the arrays makes the code below capture fresh originals, because
                    // the objects carry their original materials again.
                    m_oldMaterialsSaved = null;
                    m_oldMaterialInternalNames = null;
                }
            }

            //if cancel preview is clicked because mouse moves, then we clear the last preview object
            if (ApplyMaterialOption.CancelPreview == mOption) {
                // Any outstanding preview was already reverted above, so this only forgets the
                // objects and redraws; mOption stays CancelPreview.
                m_lastPreviewObjects.Clear();
                ModelDocument.Draw();
                return;
            }

            // Every remaining path works on the selection, so an empty selection does nothing.
            if (ModelDocument.SelectionSet.Count < 1) {
                return;
            }


            if (ApplyMaterialOption.ApplyToDefault == mOption) {
                // ApplyMaterial indexes these arrays, so they are sized to the selection even
                // though the default apply discards them afterwards.
                m_oldMaterialsSaved = new bool[ModelDocument.SelectionSet.Count]; // need to revert back the material preview
                m_oldMaterialInternalNames = new string[ModelDocument.SelectionSet.Count]; // using internalname instead of full blown material
                ApplyDefaultMaterial();
                m_oldMaterialsSaved = null;
                m_oldMaterialInternalNames = null;
                m_appliedMaterial = null;
                mMaterialInternalName = string.Empty;
                mOption = ApplyMaterialOption.BeginPreview;
                ModelDocument.Draw();
                return;
            }


            // material not specified.
            if (string.IsNullOrEmpty(mMaterialInternalName)) {
                return;
            }

             
            // The selection set is only used as the list of objects, so it must not highlight them.
            ModelDocument.SelectionSet.HighlightSelections = false;

            if (mOption == ApplyMaterialOption.BeginPreview || ApplyMaterialOption.ApplyPreview == mOption) {

                // Allocates one slot per selected object so that ApplyMaterial can record each
                // original material the first time it touches that object.
                if (m_oldMaterialInternalNames == null || m_oldMaterialsSaved == null) {
                    // we need to save the numbers of object before going any further
                    m_oldMaterialsSaved = new bool[ModelDocument.SelectionSet.Count]; // default would be false.
                    m_oldMaterialInternalNames =
                        new string[ModelDocument.SelectionSet.Count];
                }
            }

            // Resolved once for the whole selection; an unknown name gives null, and ApplyMaterial
            // then assigns that null.
            m_appliedMaterial = GetMaterial(mMaterialInternalName);
            List<PathedObject> currentPreviewObjects = new List<PathedObject>();
            List<string> oldMaterials = new List<string>();

            index = 0;

            // The index is the position in the selection set and keys the saved originals. Objects
            // of types other than the four handled ones are neither changed nor recorded.
            foreach (PathedObject pathedObj in ModelDocument.SelectionSet) {
                ApplyMaterial(m_appliedMaterial, pathedObj, true, index, currentPreviewObjects, oldMaterials);
                index++;
            }
            // Remembers what this preview touched, so the next run can revert it or commit it.
            if (ApplyMaterialOption.ApplyPreview == mOption) {
                if (currentPreviewObjects.Count > 0) {
                    m_lastPreviewObjects.Clear();
                    foreach (PathedObject currPreviewobj in currentPreviewObjects) {
                        m_lastPreviewObjects.Add(currPreviewobj);
                    }
                }
            }
            // Officially ended preview and do actual modification
            if (mOption == ApplyMaterialOption.BeginPreview) {

                // When no preview is pending, BeginPreview applies the material and commits
                // immediately. If nothing was recorded, the arrays remain set and count as pending
                // on the next run.
                if (currentPreviewObjects.Count > 0 && oldMaterials.Count > 0) {
                    //save a transaction here, so we can undo
                    List<string> appliedMaterial = new List<string>();
                    appliedMaterial.Add(m_appliedMaterial == null ? null : m_appliedMaterial.InternalName);
                    mTransaction = new ApplyMaterialTransaction(Application.TransactionManager, ModelDocument, currentPreviewObjects, oldMaterials, appliedMaterial);
                    mTransaction.UserName = Properties.Resources.IDS_APPLY_APPEARENCE;
                    Application.TransactionManager.StartTransaction(ModelDocument, mTransaction);
                    if (mTransaction != null)
                        mTransaction.Commit();
                    m_oldMaterialsSaved = null;
                    m_oldMaterialInternalNames = null;
                    m_appliedMaterial = null;
                    mMaterialInternalName = string.Empty;
                    m_lastPreviewObjects.Clear();
                    mOption = ApplyMaterialOption.BeginPreview;
                }
                
            }
            
            // Redraws so that previewed or committed materials become visible.
            ModelDocument.Draw();
        }

        public override bool IsExclusive() {
            return false;
        }


        #region Default Apply Methods
        /// <summary>
        /// Collects the selected objects that need resetting together with the material each should
        /// get, applies those materials, and commits the result as one transaction.
        /// </summary>
        private void ApplyDefaultMaterial() {
            List<PathedObject> currentPreviewObjects = new List<PathedObject>();
            List<Material> defaultMaterial = new List<Material>();
            
            List<string> internalNames = new List<string>();


            // Three lists are kept parallel: the object, the material to assign, and the internal
            // name recorded as its new material.
            foreach (PathedObject pathedObj in ModelDocument.SelectionSet) {
                // Component instances always qualify and get null as both their material and their
                // new name.
                if (pathedObj.Object is ComponentInstance) {
                    currentPreviewObjects.Add(pathedObj);
                    defaultMaterial.Add(null);
                    internalNames.Add(null);
                } else if (pathedObj.Object is Body) {
                    Body body = pathedObj.Object as Body;
                    if (body != null) {
                        // A body qualifies only if it has no material or one whose internal name
                        // differs from its physical property's default. For example, a body with
                        // material A and default B is reset to B, while a body already on B is
                        // skipped.
                        if (body.Material == null || false == body.Material.InternalName.Equals(body.PhysicalProperty.DefaultMaterialInternalName))
                        {
                            currentPreviewObjects.Add(pathedObj);
                            defaultMaterial.Add(GetMaterial(body.PhysicalProperty.DefaultMaterialInternalName));
                            internalNames.Add(body.PhysicalProperty.DefaultMaterialInternalName);
                        }                       
                    }
                } else if (pathedObj.Object is Mesh) {
                    Mesh mesh = pathedObj.Object as Mesh;
                    // A mesh is judged against the default of the body that owns its payload;
                    // meshes without such a body are skipped.
                    Body body = mesh.Payload.Body;
                    if (body != null) {
                        if (mesh.Material == null || false == mesh.Material.InternalName.Equals(body.PhysicalProperty.DefaultMaterialInternalName)) {
                            currentPreviewObjects.Add(pathedObj);
                            defaultMaterial.Add(GetMaterial(body.PhysicalProperty.DefaultMaterialInternalName));
                            internalNames.Add(body.PhysicalProperty.DefaultMaterialInternalName);
                        }
                    }
                }
            }
            if(currentPreviewObjects.Count > 0)
            {
                List<string> oldMaterials = new List<string>();
                List<PathedObject> pathedObjects = new List<PathedObject>();
                // This index counts candidates, not selection positions, and picks the matching
                // entry of defaultMaterial. It stays within the saved-material arrays because
                // there are never more candidates than selected objects.
                int index = 0;
                foreach (PathedObject pathedObj in currentPreviewObjects)
                {
                    // Qualifying meshes are given a null material rather than the body default,
                    // while bodies and instances get the entry collected above.
                    if (pathedObj.Object is Mesh)
                    {
                        ApplyMaterial(null, pathedObj, true, index, pathedObjects, oldMaterials);
                    }
                    else
                    {
                        ApplyMaterial(defaultMaterial[index], pathedObj, true, index, pathedObjects, oldMaterials);
                    }
                    index++;
                }
                if (pathedObjects.Count > 0)
                {
                    //save a transaction here, so we can undo
                    mTransaction = new ApplyMaterialTransaction(Application.TransactionManager, ModelDocument, pathedObjects, oldMaterials, internalNames);
                    mTransaction.UserName = Properties.Resources.IDS_APPLY_APPEARENCE;
                    Application.TransactionManager.StartTransaction(ModelDocument, mTransaction);
                    if (mTransaction != null)
                        mTransaction.Commit();
                }
                m_oldMaterialsSaved = null;
                m_oldMaterialInternalNames = null;
                m_appliedMaterial = null;
                mMaterialInternalName = string.Empty;
                mOption = ApplyMaterialOption.BeginPreview;
            }                      
        }
        #endregion
     
        #region SetMaterial Set Cancel Preview Apply Materials
        /// <summary>
        /// Save the original material of the pathedobject.
        /// </summary>
        /// <param name="originalMaterial"></param>
        /// <param name="index"></param>
        void SaveOriginalMaterial(Material originalMaterial, int index) {
            // Only the first original per index is kept, so repeated applies during one preview
            // keep the true original. A null material leaves the name null but still marks the
            // slot as saved.
            if (m_oldMaterialsSaved[index] == false) {
                if (originalMaterial != null)
                    m_oldMaterialInternalNames[index] = originalMaterial.InternalName;
                m_oldMaterialsSaved[index] = true;
            }
        }

        /// <summary>
        /// this method will try to set the material to a mesh, component definition, component instance or body
        /// the original material is saved and the changed objects and their old materials are collected for undo purpose
        ///    
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="pathedObj"></param>
        /// <param name="newMaterial"></param>
        /// <param name="index"></param>
        void ApplyMaterial(Material mat, PathedObject pathedObj, bool newMaterial, int index ,List<PathedObject> pathedObjects, List<string> oldMaterials) {
            object modelObj = pathedObj.Object;
            // Meshes always try to save their original, while the other types also require an
            // empty saved name; SaveOriginalMaterial's own flag check still keeps only the first
            // value.
            if (modelObj is Mesh) {
                Mesh mesh = modelObj as Mesh;
                Material orginalMaterial = mesh.Material;
                if (newMaterial) {
                    this.SaveOriginalMaterial(orginalMaterial, index);
                }
                // The material is assigned only when it differs. Either way the object and its
                // previous internal name (null if it had none) are appended, so the lists cover
                // every handled object, changed or unchanged.
                if (orginalMaterial != mat) {
                    mesh.Material = mat;
                    if (pathedObjects != null)
                        pathedObjects.Add(pathedObj);
                    if (oldMaterials != null)
                        if (orginalMaterial != null)
                            oldMaterials.Add(orginalMaterial.InternalName);
                        else
                            oldMaterials.Add(null);
                } else if (pathedObjects != null) {
                    pathedObjects.Add(pathedObj);
                    if (oldMaterials != null)
                        oldMaterials.Add(orginalMaterial == null ? null : orginalMaterial.InternalName);
                }
            }
            else if (modelObj is ComponentDefinition) {
                ComponentDefinition compDef = modelObj as ComponentDefinition;
                Material orginalMaterial = compDef.Material;
                if (newMaterial && string.IsNullOrEmpty(m_oldMaterialInternalNames[index])) {
                    this.SaveOriginalMaterial(orginalMaterial, index);
                }
                if (orginalMaterial != mat) {
                    compDef.Material = mat;
                    if (pathedObjects != null)
                        pathedObjects.Add(pathedObj);
                    if (oldMaterials != null)
                        if (orginalMaterial != null)
                            oldMaterials.Add(orginalMaterial.InternalName);
                        else
                            oldMaterials.Add(null);
                } else if (pathedObjects != null) {
                    pathedObjects.Add(pathedObj);
                    if (oldMaterials != null)
                        oldMaterials.Add(orginalMaterial == null ? null : orginalMaterial.InternalName);
                }
            }
            else if (modelObj is ComponentInstance) {
                ComponentInstance compInst = modelObj as ComponentInstance;
                // An instance's material is read and written through the Material trait for this
                // specific path, not as a single value on the instance.
                Material orginalMaterial = compInst.GetTraitValue(ComponentInstanceTraitName.Material, pathedObj) as Material;
                if (newMaterial && string.IsNullOrEmpty(m_oldMaterialInternalNames[index])) {
                    this.SaveOriginalMaterial(orginalMaterial, index);
                }
                if (orginalMaterial != mat) {
                    compInst.SetTraitValue(ComponentInstanceTraitName.Material, pathedObj, mat);
                    if (pathedObjects != null)
                        pathedObjects.Add(pathedObj);
                    if (oldMaterials != null)
                        if (orginalMaterial != null)
                            oldMaterials.Add(orginalMaterial.InternalName);
                        else
                            oldMaterials.Add(null);
                } else if (pathedObjects != null) {
                    pathedObjects.Add(pathedObj);
                    if (oldMaterials != null)
                        oldMaterials.Add(orginalMaterial == null ? null : orginalMaterial.InternalName);
                }
            }
            else if (modelObj is Body) {
                Body body = modelObj as Body;
                Material orginalMaterial = body.Material;
                if (newMaterial && string.IsNullOrEmpty(m_oldMaterialInternalNames[index])) {
                    this.SaveOriginalMaterial(orginalMaterial, index);
                }
                // Follows the same rule as the other types: assign when the material differs, and
                // record the object in both cases.
                if (orginalMaterial != mat)
                {
                    body.Material = mat;
                    if (pathedObjects != null)
                        pathedObjects.Add(pathedObj);
                    if (oldMaterials != null)
                        if (orginalMaterial != null)
                            oldMaterials.Add(orginalMaterial.InternalName);
                        else
                            oldMaterials.Add(null);
                }
                else if (pathedObjects != null) {
                    pathedObjects.Add(pathedObj);
                    if (oldMaterials != null)
                        oldMaterials.Add(orginalMaterial == null ? null : orginalMaterial.InternalName);
                }
            }
        }

        /// <summary>
        /// cancel the material preview and apply back to the original material
        /// </summary>
        /// <param name="pathedObj"></param>
        /// <param name="index"></param>
        void CancelMaterialPreviewToSelection(PathedObject pathedObj, int index) {
            Material originalMat = null;
            //only apply while we saved them, if not, we know they are null as new created.
            if (m_oldMaterialsSaved[index] == true) {
                // A saved null name also resolves to null through GetMaterial, so an object that
                // had no material is cleared again.
                originalMat = GetMaterial(m_oldMaterialInternalNames[index]);
            }
            // index must be the position used when the original was saved; OnExecute passes each
            // object's position within m_lastPreviewObjects.
            object modelObj = pathedObj.Object;

            if (modelObj is Mesh) {
                Mesh mesh = modelObj as Mesh;
                mesh.Material = originalMat;
            }
            else if (modelObj is ComponentDefinition) {
                ComponentDefinition compDef = modelObj as ComponentDefinition;
                compDef.Material = originalMat;
            }
            else if (modelObj is ComponentInstance) {
                ComponentInstance compInst = modelObj as ComponentInstance;
                // Instances are restored through the same path-specific trait that was used when
                // previewing.
                compInst.SetTraitValue(ComponentInstanceTraitName.Material, pathedObj, originalMat);
            }
            else if (modelObj is Body) {
                Body body = modelObj as Body;
                body.Material = originalMat;
            }
        }
        #endregion
    }
}
