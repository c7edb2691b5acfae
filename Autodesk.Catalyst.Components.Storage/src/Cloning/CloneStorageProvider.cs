using System;
using System.Collections.Generic;
using System.IO;

using Autodesk.Catalyst.Components.Interfaces.Cloning;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Storage.Binary;

namespace Autodesk.Catalyst.Components.Storage.Cloning
{
    /// <summary>
    /// A storage provider that copies objects within the running program. Saving writes the
    /// objects prepared for cloning as records; any other object they refer to is written as a
    /// reference to the object itself, so that the copies loaded back share it with the originals.
    /// The copies belong to the provider of the originals.
    /// </summary>
    public class CloneStorageProvider : StorageProvider
    {
        /// <summary>
        /// The providers that clone images were saved from, by image identifier.
        /// </summary>
        static Dictionary<Guid, WeakReference> gSources = new Dictionary<Guid, WeakReference>();

        ClonePreparationContext mPreparation;
        IStorageProvider mSource;

        /// <summary>
        /// Saves copies of the objects of <paramref name="source"/> that
        /// <paramref name="preparation"/> holds.
        /// </summary>
        public CloneStorageProvider(StorageProvider source, StorageContext context, BinaryWriter writer, ClonePreparationContext preparation)
            : base(source, context, writer)
        {
            mPreparation = preparation;
            mSource = source;
        }

        /// <summary>
        /// Loads the copies saved by a clone provider.
        /// </summary>
        public CloneStorageProvider(StorageContext context, BinaryReader reader)
            : base(context, reader)
        {
            WeakReference source;
            lock (gSources)
            {
                gSources.TryGetValue(((IStorageProvider)this).UniqueIdentifier, out source);
            }
            mSource = source == null ? null : source.Target as IStorageProvider;
        }

        internal override IStorageProvider ActivationProvider
        {
            get { return mSource ?? this; }
        }

        internal override bool WriteExternal(IStorageObject storageObject)
        {
            if (mPreparation == null || (mPreparation.IsObjectProcessedForClone(storageObject) && !mPreparation.IsCutOff(storageObject)))
            {
                return false;
            }
            WriteExternalReference(storageObject);
            return true;
        }

        public override void Close()
        {
            if (IsWriting && mSource != null)
            {
                lock (gSources)
                {
                    gSources[((IStorageProvider)this).UniqueIdentifier] = new WeakReference(mSource);
                }
            }
            base.Close();
        }
    }
}
