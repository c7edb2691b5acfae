/*
 * Acts as the dictionary key that identifies a trait by its owner, its type's unique identifier
 * and its parent layer's context, so distinct trait instances sharing those three parts map to one
 * entry. The key value is a hash mixed from those parts, fixed at construction, saved beside the
 * trait handle and recomputed on load.
 */
using System;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
    internal class TraitKey : StorageObject
    {
        private StorageObjectHandle<ITrait> mTrait;
        private int mKey;

        public TraitKey(IRegisteredTypeActivationContext ctx)
            : base(ctx)
        {
        }

        /// <summary>
        /// Each key is created in the global storage provider, whatever provider the trait uses.
        /// </summary>
        public TraitKey(ITrait trait)
            : base(GlobalStorageProvider.Instance)
        {
            mTrait = new StorageObjectHandle<ITrait>(trait);
            mKey = ComputeKey(trait);
        }

        internal static TraitKey GetKeyForTrait(ITrait trait)
        {
            TraitKey ret = new TraitKey(trait);
            return ret;
        }

        private int ComputeKey(ITrait trait)
        {
            int hash = HashUtil.MixCodes(trait.Owner.GetHashCode(), trait.Type.UniqueIdentifier.GetHashCode());
            // A trait with no parent layer, or whose parent has no context, mixes in 0 for this
            // part.
            hash = HashUtil.MixCodes(hash, (trait.Parent != null && trait.Parent.Context != null) ? trait.Parent.Context.GetHashCode() : 0);
            return hash;
        }

        public int Key
        {
            get
            {
                return this.mKey;
            }
        }

        public ITrait Trait
        {
            get
            {
                return this.mTrait.Target;
            }
        }

        public override int GetHashCode()
        {
            return this.mKey;
        }
        public override bool Equals(object obj)
        {
            TraitKey otherKey = obj as TraitKey;
            if (otherKey == null)
                return false;
            // Different cached hashes reject quickly; equal hashes may still collide, so the
            // owner, type identifier and context are then compared directly, with context taken as
            // null when there is no parent or parent context.
            if (GetHashCode() != otherKey.GetHashCode())
                return false;

            var trait = Trait;
            var otherTrait = otherKey.Trait;
            IStorageObject context = (trait.Parent != null && trait.Parent.Context != null) ? trait.Parent.Context : null;
            IStorageObject otherContext = (otherTrait.Parent != null && otherTrait.Parent.Context != null) ? otherTrait.Parent.Context : null;
            return trait.Owner == otherTrait.Owner && trait.Type.UniqueIdentifier == otherTrait.Type.UniqueIdentifier && context == otherContext;
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveHandle("Trait", this.mTrait);
            context.CurrentStream.SaveInt32("Key", this.mKey);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.LoadHandle("Trait", out this.mTrait);
            context.CurrentStream.LoadInt32("Key", out this.mKey);

            // The saved key is replaced by a freshly computed one only when the trait's owner is a
            // StorageObject reporting itself valid; otherwise the loaded value stays.
            bool isValid = true;
            StorageObject so = this.Trait.Owner as StorageObject;
            isValid = so != null && so._IsValid;

            if (isValid)
            {
                mKey = ComputeKey(this.Trait);
            }
        }
    }
}
