/*
 * Stores an owner's traits keyed by trait type, so at most one trait per ITraitType is kept. As a
 * StorageObject it writes a count followed by each trait under its index, and reads them back in
 * the same shape. During cloning and pasting it hands each trait to the given context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Interfaces.Events;
using Autodesk.Catalyst.Components.Interfaces.Cloning;
using Autodesk.Catalyst.Components.Interfaces.Properties;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;


namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
	public class TraitDictionary : StorageObject, IEnumerable<ITrait>, IStorageObjectCloneable
    {
        
        private Dictionary<ITraitType, ITrait> mDict = new Dictionary<ITraitType, ITrait>();

        internal TraitDictionary(IRegisteredTypeActivationContext context)
            : base(context)
        { }
        


        public TraitDictionary(ITraitOwner owner)
                : base(owner.StorageProvider)
        {
        }

        public void Add(ITrait trait)
        {
            // Uses indexer assignment rather than Dictionary.Add, so adding a second trait of the
            // same type replaces the first instead of throwing.
            mDict[trait.Type] = trait;
        }

        public ITrait this[ITraitType traitType]
        {
            get
            {
                // A missing type yields null instead of the KeyNotFoundException the inner
                // dictionary would throw.
                if (!Contains(traitType))
                {
                    return null;
                }

                return mDict[traitType];
            }
        }

        public bool Contains(ITraitType traitType)
        {
            return mDict.ContainsKey(traitType);
        }

        public bool TryGetValue(ITraitType traitType, out ITrait trait)
        {
            return mDict.TryGetValue(traitType, out trait);
        }

		#region IEnumerable<Trait> Members
        IEnumerator<ITrait> IEnumerable<ITrait>.GetEnumerator()
        {
            return mDict.Values.GetEnumerator();
        }

		#endregion

		#region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mDict.Values.GetEnumerator();
        }

        #endregion
        #region IStorageObject Members

        public int Count
        {
            get
            {
                return mDict.Count;
            }
        }

        public override void Save(IStorageContext context)
        {
            // The count is written first and the traits follow under the keys "0", "1" and so on,
            // matching what Load reads. Their order is the dictionary's enumeration order.
            context.CurrentStream.SaveInt32("Count", mDict.Count);

            int traitIndex = 0;
            foreach (ITrait trait in mDict.Values)
            {
                context.CurrentStream.SaveUnknownObject((traitIndex++).ToString(), trait);
            }
        }

        public override void Load(IStorageContext context)
        {
            int traitCount = 0;
            context.CurrentStream.LoadInt32("Count", out traitCount);

            // Load replaces the whole dictionary, so traits added before loading are dropped; the
            // saved count only presets the capacity.
            mDict = new Dictionary<ITraitType, ITrait>(traitCount);
            for (int traitIndex = 0; traitIndex < traitCount; traitIndex++)
            {
                ITrait trait = null;
                object t = null;
                context.CurrentStream.LoadUnknownObject(traitIndex.ToString(), out t);
                trait = t as ITrait;
                // Each trait is keyed again by its own Type, so if two stored traits report the
                // same type, the later index wins.
                mDict[trait.Type] = trait;
            }
        }

        #endregion
        public void PrepareForCloning(ClonePreparationContext context)
        {
            // Forwards every trait to the context one by one; PostPasteFixup below does the same
            // after a paste.
            foreach (ITrait trait in mDict.Values)
            {
                context.PrepareForCloning(trait);
            }
        }

        public void PostPasteFixup(PasteContainerContext context)
        {
            foreach (ITrait trait in mDict.Values)
            {
                context.PostPasteFixup(trait);
            }
        }
    }
}
