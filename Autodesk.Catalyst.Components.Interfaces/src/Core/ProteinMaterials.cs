using System;
using System.Collections;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
    /// <summary>
    /// This class holds the list of ProteinMaterials that belong to an owning storage object.
    /// </summary>
    public class ProteinMaterials : StorageObject, IEnumerable<ProteinMaterial>
    {
        /// <summary>
        /// Constructor used by the type activation system.
        /// </summary>
        /// <param name="context">IRegisteredTypeActivationContext</param>
        public ProteinMaterials(IRegisteredTypeActivationContext context)
            : base(context)
        {
            // Owner stays unassigned on this path until Load reads it.
            mProteinMaterials = new LinkedList<StorageObjectHandle<ProteinMaterial>>();
        }

        /// <summary>
        /// Creates a new list of materials for the given owner.
        /// </summary>
        /// <param name="owner">IStorageObject</param>
        public ProteinMaterials(IStorageObject owner)
            : base(owner.StorageProvider)
        {
            // owner must not be null. Its StorageProvider becomes this object's provider.
            mOwner = new StorageObjectHandle<IStorageObject>(owner);
            mProteinMaterials = new LinkedList<StorageObjectHandle<ProteinMaterial>>();
        }

        /// <summary>
        /// The storage object owning this list.
        /// </summary>
        public IStorageObject Owner
        {
            get
            {
                return mOwner;
            }
        }

        /// <summary>
        /// Appends a material to the list.
        /// </summary>
        /// <param name="proteinMaterial">ProteinMaterial</param>
        public void Add(ProteinMaterial proteinMaterial)
        {
            // There is no duplicate check, so the same material can be appended twice. UseSimilar
            // avoids adding an equivalent one.
            mProteinMaterials.AddLast((StorageObjectHandle<ProteinMaterial>)proteinMaterial);
        }

        internal void Remove(ProteinMaterial proteinMaterial)
        {
            // LinkedList.Remove drops only the first matching entry and ignores a missing one.
            mProteinMaterials.Remove((StorageObjectHandle<ProteinMaterial>)proteinMaterial);
        }

        /// <summary>
        /// Returns a similar material of the list, or adds and returns the given one if none is found.
        /// </summary>
        /// <param name="proteinMaterial">ProteinMaterial</param>
        /// <returns>ProteinMaterial</returns>
        public ProteinMaterial UseSimilar(ProteinMaterial proteinMaterial)
        {
            // The lookup precedes Add, so an existing similar material is reused rather than
            // stored again. Callers must use the returned instance, not their argument.
            ProteinMaterial retVal = FindSimilar(proteinMaterial);
            if (retVal == null)
            {
                Add(proteinMaterial);
                retVal = proteinMaterial;
            }

            return retVal;
        }

        /// <summary>
        /// Finds the first material of the list that is similar to the given one.
        /// </summary>
        /// <param name="proteinMaterial">ProteinMaterial</param>
        /// <returns>ProteinMaterial or null</returns>
        public ProteinMaterial FindSimilar(ProteinMaterial proteinMaterial)
        {
            ProteinMaterial retVal = null;
            // Linear scan in insertion order. The first similar match wins, and an empty list
            // yields null.
            foreach (ProteinMaterial material in (IEnumerable<ProteinMaterial>)this)
            {
                if (material.IsSimilar(proteinMaterial))
                {
                    retVal = material;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Finds the first material with the given asset definition name that has no asset instance.
        /// </summary>
        /// <param name="assetDefinitionName">string</param>
        /// <returns>ProteinMaterial or null</returns>
        public ProteinMaterial FindByAssetDefinitionName(string assetDefinitionName)
        {
            ProteinMaterial retVal = null;
            foreach (ProteinMaterial material in (IEnumerable<ProteinMaterial>)this)
            {
                // Only materials without an asset instance (IntPtr.Zero) match. The name
                // comparison is ordinal and case-sensitive.
                if (material.AssetDefinitionName == assetDefinitionName && material.AssetInstance == IntPtr.Zero)
                {
                    retVal = material;
                    break;
                }
            }

            return retVal;
        }

        #region IEnumerable<ProteinMaterial> Members

        IEnumerator<ProteinMaterial> IEnumerable<ProteinMaterial>.GetEnumerator()
        {
            StorageObjectHandleEnumerator<ProteinMaterial> retVal = new StorageObjectHandleEnumerator<ProteinMaterial>(mProteinMaterials.GetEnumerator());
            return retVal;
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            StorageObjectHandleEnumerator<ProteinMaterial> retVal = new StorageObjectHandleEnumerator<ProteinMaterial>(mProteinMaterials.GetEnumerator());
            return retVal;
        }

        #endregion

        /// <summary>
        /// Saves the owner and the material list.
        /// </summary>
        /// <param name="context">IStorageContext</param>
        public override void Save(IStorageContext context)
        {
            // The field names "Owner" and "ProteinMaterials" must match the names read in Load.
            context.CurrentStream.SaveHandle<IStorageObject>("Owner", mOwner);
            context.CurrentStream.SaveLinkedListHandles<ProteinMaterial>("ProteinMaterials", mProteinMaterials);
        }

        /// <summary>
        /// Loads the owner and the material list.
        /// </summary>
        /// <param name="context">IStorageContext</param>
        public override void Load(IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;
            // Only version 0 is read. Any other version leaves the fields as the constructor set
            // them.
            if (0 == version)
            {
                context.CurrentStream.LoadHandle<IStorageObject>("Owner", out mOwner);
                context.CurrentStream.LoadLinkedListHandles<ProteinMaterial>("ProteinMaterials", out mProteinMaterials);
            }
        }

        private StorageObjectHandle<IStorageObject> mOwner;
        private LinkedList<StorageObjectHandle<ProteinMaterial>> mProteinMaterials;
    }
}
