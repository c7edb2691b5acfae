/*
 * Applies a protein material, named by asset definition and library, to each mesh, component
 * definition, component instance or body in the model selection, with ApplyMaterialOption choosing
 * the step. Preview records each object's original material by selection position and applies the
 * material live; PreviewContinue swaps in another preview material; OK commits a transaction from
 * the recorded originals and the preview material; Cancel writes the originals back and clears
 * that state. NoPreview applies and commits in one step. OK and Cancel read the arrays by
 * position, so Preview must come first and the selection order must not change.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.ProteinMaterialUI;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Properties;

namespace Autodesk.Catalyst.UI.Common.Commands.Materials
{
  public class CommandModelApplyProteinMaterial : CommandForModel
  {
    #region Public Methods
    public CommandModelApplyProteinMaterial(Application application)
      : base(application)
    {
    }
    #endregion

    #region Commmand overrides
    public override string UniqueIdentifier
    {
      get { return Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandModelApplyProteinMaterial; }
    }

    /// <summary>
    /// Read by GetMaterial together with LibraryName; both must be non-empty or no material is
    /// found.
    /// </summary>
    public string AssetDefinitionName
    {
      get { return mAssetDefinitionName; }
      set { mAssetDefinitionName = value; }
    }

    public string LibraryName
    {
      get { return mLibraryName; }
      set { mLibraryName = value; }
    }

    public ApplyProteinMaterialOption ApplyMaterialOption
    {
      get
      {
        return mOption;
      }
      set
      {
        mOption = value;
      }
    }

    protected override void OnExecute()
    {
      if (mOption == ApplyProteinMaterialOption.Cancel)
      {
        // Cancel restores by position: the n-th selected object gets m_oldMaterials[n], so the
        // selection may not be longer than when Preview sized the arrays.
        int index = 0;
        foreach (PathedObject selectedObject in ModelDocument.SelectionSet)
        {
          CancelMaterialToSelection(selectedObject, m_oldMaterials[index]);
          index++;
        }
        // Names, arrays and materials are all cleared, so a new Preview has to run before another
        // OK or Cancel.
        mAssetDefinitionName = string.Empty;
        mLibraryName = string.Empty;
        m_oldMaterialsSaved = null;
        m_oldMaterials = null;
        m_appliedMaterial = null;
        m_previewMaterial = null;
      } else
      {
        // Selection highlighting is turned off before any material change and is not turned back
        // on in this method.
        ModelDocument.SelectionSet.HighlightSelections = false;
        List<PathedObject> pathedObjs = new List<PathedObject>();
        List<ProteinMaterial> oldMaterials = new List<ProteinMaterial>();
        int count = 0;
        if (mOption == ApplyProteinMaterialOption.Preview)
        {
          // One slot per selected object. With three selected objects, count runs 0, 1, 2 and
          // fills slots 0 to 2. count also advances for objects of unsupported types, so slot
          // numbers stay matched to selection positions.
          m_oldMaterialsSaved = new bool[ModelDocument.SelectionSet.Count];
          m_oldMaterials = new ProteinMaterial[ModelDocument.SelectionSet.Count];

          m_previewMaterial = GetMaterial(mAssetDefinitionName, mLibraryName);
          foreach (PathedObject selectedObject in ModelDocument.SelectionSet)
          {
            ApplyMaterialToSelection(selectedObject, m_previewMaterial, true, count, pathedObjs, oldMaterials);
            count++;
          }
        } else if (mOption == ApplyProteinMaterialOption.PreviewContinue)
        {
          // Only the live material is swapped; originals recorded by Preview are kept and nothing
          // is gathered for a transaction.
          m_previewMaterial = GetMaterial(mAssetDefinitionName, mLibraryName);
          foreach (PathedObject selectedObject in ModelDocument.SelectionSet)
          {
            PreviewMaterialToSelection(selectedObject, m_previewMaterial, count, pathedObjs);
            count++;
          }
        } else if (mOption == ApplyProteinMaterialOption.OK)
        {
          // The two lists cover the whole selection and every recorded original, including objects
          // whose material never changed, and stay matched by position.
          foreach (PathedObject pathedObject in ModelDocument.SelectionSet)
          {
            pathedObjs.Add(pathedObject);
          }
          foreach (ProteinMaterial oldMaterial in m_oldMaterials)
          {
            oldMaterials.Add(oldMaterial);
          }
          CreateTransaction(pathedObjs, oldMaterials, m_previewMaterial);

          mTransaction.UserName = Properties.Resources.IDS_APPLY_PROTEIN_MATERIAL;

          // The transaction is started on the manager before it is committed.
          Application.TransactionManager.StartTransaction(ModelDocument, mTransaction);

          if (null != mTransaction)
          {
            mTransaction.Commit();
          }
        } else if (mOption == ApplyProteinMaterialOption.NoPreview)
        {
          m_oldMaterialsSaved = new bool[ModelDocument.SelectionSet.Count];
          m_oldMaterials = new ProteinMaterial[ModelDocument.SelectionSet.Count];
          m_appliedMaterial = GetMaterial(mAssetDefinitionName, mLibraryName);
          foreach (PathedObject selectedObject in ModelDocument.SelectionSet)
          {
            ApplyMaterialToSelection(selectedObject, m_appliedMaterial, true, count, pathedObjs, oldMaterials);
            count++;
          }
          // Here the lists hold only objects whose material actually changed. If every selected
          // object already uses a similar material, no transaction is created.
          if (pathedObjs.Count > 0)
          {
            CreateTransaction(pathedObjs, oldMaterials, m_appliedMaterial);

            mTransaction.UserName = Properties.Resources.IDS_APPLY_PROTEIN_MATERIAL;

            Application.TransactionManager.StartTransaction(ModelDocument, mTransaction);

            if (null != mTransaction)
            {
              mTransaction.Commit();
            }
          }
        }
      }
      // The document is redrawn after every option, Cancel included.
      ModelDocument.Draw();
    }

    public override bool IsExclusive()
    {
      return false;
    }

    /// <summary>
    /// Gets current ProteinMaterial if exist. Otherwise creates a new one.
    /// </summary>
    /// <param name="assetDefinitionName"></param>
    /// <param name="libraryName"></param>
    /// <returns></returns>
    protected ProteinMaterial GetMaterial(string assetDefinitionName, string libraryName)
    {
      // If either name is empty, null is returned and callers then apply null as the material.
      if (string.IsNullOrEmpty(assetDefinitionName) || string.IsNullOrEmpty(libraryName))
      {
        return null;
      }

      ProteinMaterial material = null;
      // The lookup uses the asset definition name alone; the library name is only used when a new
      // material is built.
      material = ModelDocument.ProteinMaterials.FindByAssetDefinitionName(assetDefinitionName);
      if (material != null)
      {
        return material;
      }

      material = new ProteinMaterial(ModelDocument.ProteinMaterials, assetDefinitionName, libraryName);
      // The constructed material is passed to UseSimilar, and its result is returned in place of
      // the constructed object.
      return ModelDocument.ProteinMaterials.UseSimilar(material);
    }

    private void SaveOriginalMaterial(ProteinMaterial originalMaterial, int index)
    {
      // Only the first material recorded at an index is kept; later calls for that index change
      // nothing, so the original cannot be overwritten.
      if (false == m_oldMaterialsSaved[index])
      {
        m_oldMaterials[index] = originalMaterial;
        m_oldMaterialsSaved[index] = true;
      }
    }

    /// <summary>
    /// Apply current active ProteinMaterial to selected object
    /// </summary>
    /// <param name="pathedObj">Selected object.</param>
    /// <param name="material">Material to Apply</param>
    /// <param name="newMaterial">New material or not</param>
    /// <param name="index">The order of object applied material</param>
    /// <param name="pathedObjects">Objects has been applied material</param>
    /// <param name="oldMaterials">Object old material</param>
    protected void ApplyMaterialToSelection(PathedObject pathedObj, ProteinMaterial material, bool newMaterial, int index, List<PathedObject> pathedObjects, List<ProteinMaterial> oldMaterials)
    {
      object objectInSet = pathedObj.Object;

      // Each supported type follows the same steps: read the old material, record it when
      // newMaterial is set, and only if it is not similar to the new one assign the new material
      // and append the object and its old material. The two lists therefore stay parallel, and
      // either may be null. The original is recorded before the similarity check, so unchanged
      // objects still get a slot for Cancel.
      if (objectInSet is Mesh)
      {
        var mesh = objectInSet as Mesh;
        ProteinMaterial oldMaterial = mesh.ProteinMaterial;
        // save the original material
        if (newMaterial)
        {
          SaveOriginalMaterial(oldMaterial, index);
        }
        if (!ProteinMaterial.AreSimilar(oldMaterial, material))
        {
          mesh.ProteinMaterial = material;
          pathedObjects?.Add(pathedObj);
          oldMaterials?.Add(oldMaterial);
        }
      } else if (objectInSet is ComponentDefinition)
      {
        var componentDefinition = objectInSet as ComponentDefinition;
        ProteinMaterial oldMaterial = componentDefinition.ProteinMaterial;
        // save the original material
        if (newMaterial && null == m_oldMaterials[index])
        {
          // Unlike the mesh case, this branch also requires the slot to be null, so a slot that
          // already holds a material is skipped before SaveOriginalMaterial checks its flag.
          SaveOriginalMaterial(oldMaterial, index);
        }
        if (!ProteinMaterial.AreSimilar(oldMaterial, material))
        {
          componentDefinition.ProteinMaterial = material;
          pathedObjects?.Add(pathedObj);
          oldMaterials?.Add(oldMaterial);
        }
      } else if (objectInSet is ComponentInstance)
      {
        var instance = objectInSet as ComponentInstance;
        // The instance material is read and written as a trait value for this specific path, not
        // as a property of the instance.
        var oldMaterial = instance.GetTraitValue(ComponentInstanceTraitName.ProteinMaterial, pathedObj) as ProteinMaterial;
        // save the original material
        if (newMaterial && null == m_oldMaterials[index])
        {
          SaveOriginalMaterial(oldMaterial, index);
        }
        if (!ProteinMaterial.AreSimilar(oldMaterial, material))
        {
          instance.SetTraitValue(ComponentInstanceTraitName.ProteinMaterial, pathedObj, material);
          pathedObjects?.Add(pathedObj);
          oldMaterials?.Add(oldMaterial);
        }
      } else if (objectInSet is Body)
      {
        Body body = objectInSet as Body;
        ProteinMaterial oldMaterial = body.ProteinMaterial;
        // save the original material
        if (newMaterial && null == m_oldMaterials[index])
        {
          SaveOriginalMaterial(oldMaterial, index);
        }
        if (!ProteinMaterial.AreSimilar(oldMaterial, material))
        {
          body.ProteinMaterial = material;
          pathedObjects?.Add(pathedObj);
          oldMaterials?.Add(oldMaterial);
        }
      }
    }

    /// <summary>
    /// Uses the same type dispatch as ApplyMaterialToSelection but records no originals and
    /// collects no old materials; only objects that changed are added.
    /// </summary>
    private void PreviewMaterialToSelection(PathedObject pathedObj, ProteinMaterial material, int index, List<PathedObject> pathedObjects)
    {
      object objectInSet = pathedObj.Object;

      if (objectInSet is Mesh)
      {
        var mesh = objectInSet as Mesh;
        ProteinMaterial oldMaterial = mesh.ProteinMaterial;
        if (!ProteinMaterial.AreSimilar(oldMaterial, material))
        {
          mesh.ProteinMaterial = material;
          pathedObjects?.Add(pathedObj);
        }
      } else if (objectInSet is ComponentDefinition)
      {
        var componentDefinition = objectInSet as ComponentDefinition;
        ProteinMaterial oldMaterial = componentDefinition.ProteinMaterial;
        if (!ProteinMaterial.AreSimilar(oldMaterial, material))
        {
          componentDefinition.ProteinMaterial = material;
          pathedObjects?.Add(pathedObj);
        }
      } else if (objectInSet is ComponentInstance)
      {
        var instance = objectInSet as ComponentInstance;
        var oldMaterial = instance.GetTraitValue(ComponentInstanceTraitName.ProteinMaterial, pathedObj) as ProteinMaterial;
        if (!ProteinMaterial.AreSimilar(oldMaterial, material))
        {
          instance.SetTraitValue(ComponentInstanceTraitName.ProteinMaterial, pathedObj, material);
          pathedObjects?.Add(pathedObj);
        }
      } else if (objectInSet is Body)
      {
        Body body = objectInSet as Body;
        ProteinMaterial oldMaterial = body.ProteinMaterial;
        if (!ProteinMaterial.AreSimilar(oldMaterial, material))
        {
          body.ProteinMaterial = material;
          pathedObjects?.Add(pathedObj);
        }
      }
    }

    /// <summary>
    /// Restores the given material on the selected object.
    /// </summary>
    /// <param name="pathedObj"></param>
    /// <param name="material"></param>
    protected void CancelMaterialToSelection(PathedObject pathedObj, ProteinMaterial material)
    {
      object objectInSet = pathedObj.Object;

      // Assigns without any similarity check, so a recorded null original is written back as null.
      if (objectInSet is Mesh)
      {
        var mesh = objectInSet as Mesh;
        mesh.ProteinMaterial = material;
      } else if (objectInSet is ComponentDefinition)
      {
        var componentDefinition = objectInSet as ComponentDefinition;
        componentDefinition.ProteinMaterial = material;
      } else if (objectInSet is ComponentInstance)
      {
        var instance = objectInSet as ComponentInstance;

        instance.SetTraitValue(ComponentInstanceTraitName.ProteinMaterial, pathedObj, material);
      } else if (objectInSet is Body)
      {
        Body body = objectInSet as Body;
        body.ProteinMaterial = material;
      }
    }

    /// <summary>
    /// Must set mTransaction, because both callers set its UserName right after this returns; an
    /// override can build a different transaction.
    /// </summary>
    protected virtual void CreateTransaction(List<PathedObject> pathedObjects, List<ProteinMaterial> oldMaterials, ProteinMaterial appliedMaterial)
    {
      mTransaction = new ApplyProteinMaterialTransaction(Application.TransactionManager, ModelDocument, pathedObjects, oldMaterials, appliedMaterial);
    }

    /// <summary>
    /// Does nothing here; it is a virtual hook for derived commands.
    /// </summary>
    public virtual void OnMaterialBrowserClosed()
    {
    }
    #endregion

    #region member variables
    /// <summary>
    /// One flag per selection position that tells whether m_oldMaterials at that position has been
    /// recorded; Preview and NoPreview allocate both arrays and Cancel sets them to null.
    /// </summary>
    protected bool[] m_oldMaterialsSaved;
    protected ProteinMaterial[] m_oldMaterials;
    protected ProteinMaterial m_appliedMaterial;
    /// <summary>
    /// The material set by Preview or PreviewContinue, which OK commits as the applied material.
    /// </summary>
    protected ProteinMaterial m_previewMaterial;
    protected string mAssetDefinitionName = string.Empty;
    protected string mLibraryName = string.Empty;
    /// <summary>
    /// Starts as Cancel until a caller sets ApplyMaterialOption.
    /// </summary>
    protected ApplyProteinMaterialOption mOption = ApplyProteinMaterialOption.Cancel;
    protected Transaction mTransaction;
    #endregion
  }
}
