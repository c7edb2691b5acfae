/*
 * Holds a source file's internal and full names, an optional context blob, an optional map from
 * pathed storage objects to reference-key bytes, and the source file's last-modify time, all
 * written below a nested "ProviderInformation" base section. Each optional part is saved as a
 * boolean flag followed by its data only when the flag is true, and Load uses that flag to decide
 * whether to read further. Save always writes the modify time at the end; Load reads it only for
 * version 1 and also accepts version 0 data, which lacks it.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor
{
    using Autodesk.Catalyst.Components.Interfaces.Providers;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Types;
    using System;
    using System.Collections.Generic;

    public class ReferenceKeyManagerInformation : ProviderInformation
    {
        private string mInternalName = string.Empty;
        /// <summary>
        /// Cache refreshed from mContext by the HasContext getter and filled from storage by Load.
        /// </summary>
        private bool mHasContext;
        private byte[] mContext;
        private bool mHasMapping;
        /// <summary>
        /// Null means there is no mapping at all; an empty dictionary still counts as a mapping and
        /// is saved with a count of zero.
        /// </summary>
        private Dictionary<PathedStorageObject, byte[]> mDictPathedObjectToProviderInformation;
        private string mFullFileName = string.Empty;
        /// <summary>
        /// Not touched when version 0 data is loaded, so a newly constructed object keeps its
        /// default of 0.
        /// </summary>
        private long mSourceFileModifyTimeUtc;

        public ReferenceKeyManagerInformation(IStorageProvider provider)
            : base(provider)
        {
        }

        public ReferenceKeyManagerInformation(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public string InternalName
        {
            get { return this.mInternalName; }
            set { this.mInternalName = value; }
        }

        public string FullFileName
        {
            get { return this.mFullFileName; }
            set { this.mFullFileName = value; }
        }

        public byte[] Context
        {
            get { return this.mContext; }
            set { this.mContext = value; }
        }

        public bool HasContext
        {
            get
            {
                if (null != this.mContext)
                {
                    this.mHasContext = true;
                }
                else
                {
                    this.mHasContext = false;
                }

                return this.mHasContext;
            }
        }

        public bool HasRefKeyMapping
        {
            get
            {
                // Reports presence, not content: a mapping with zero entries returns true.
                if (null != this.mDictPathedObjectToProviderInformation)
                {
                    this.mHasMapping = true;
                }
                else
                {
                    this.mHasMapping = false;
                }

                return this.mHasMapping;
            }
        }

        public Dictionary<PathedStorageObject, byte[]> PathedObjectToProviderInformationMapping
        {
            get { return this.mDictPathedObjectToProviderInformation; }
            set { this.mDictPathedObjectToProviderInformation = value; }
        }

        public long SourceFileLastModifyTimeUtc
        {
            get { return this.mSourceFileModifyTimeUtc; }
            set { this.mSourceFileModifyTimeUtc = value; }
        }

        public override void Save(IStorageContext context)
        {
            // Push base
            context.CurrentStream.PushBase("ProviderInformation");
            base.Save(context);
            context.CurrentStream.PopBase();

            // Save data
            context.CurrentStream.SaveString("InternalName", this.mInternalName);
            context.CurrentStream.SaveString("FullFileName", this.mFullFileName);
            // Calling the getter first keeps mHasContext in step with mContext before the flag is
            // written.
            bool hasContext = this.HasContext;
            context.CurrentStream.SaveBoolean("HasContext", hasContext);
            if (hasContext)
            {
                context.CurrentStream.SaveByteArray("Context", this.mContext);
            }

            bool hasMapping = this.HasRefKeyMapping;
            context.CurrentStream.SaveBoolean("HasMapping", hasMapping);
            if (hasMapping)
            {
                // The count goes ahead of the pairs so that Load knows how many PathedObject and
                // ReferenceKey pairs to read.
                context.CurrentStream.SaveInt32("Count", this.mDictPathedObjectToProviderInformation.Count);
                foreach (KeyValuePair<PathedStorageObject, byte[]> data in this.mDictPathedObjectToProviderInformation)
                {
                    // Every key must really be a
                    // TypedPathedStorageObject<IStorageObjectIdentified>; any other
                    // PathedStorageObject subtype makes this cast throw InvalidCastException.
                    context.CurrentStream.SavePathedObject("PathedObject", (TypedPathedStorageObject<IStorageObjectIdentified>)data.Key);
                    context.CurrentStream.SaveByteArray("ReferenceKey", data.Value);
                }
            }

            // Written last and unconditionally; the version 0 branch of Load does not read it.
            context.CurrentStream.SaveInt64("SourceFileLastModifyTime", this.mSourceFileModifyTimeUtc);
        }

        public override void Load(IStorageContext context)
        {
            // The two layouts differ in that version 1 drops entries whose object is missing and
            // reads the trailing modify time. Any other version reads nothing.
            if (0 == context.CurrentObject.StorageObjectVersion)
            {
                // Pop base
                context.CurrentStream.PushBase("ProviderInformation");
                base.Load(context);
                context.CurrentStream.PopBase();

                // Load data
                context.CurrentStream.LoadString("InternalName", out this.mInternalName);
                context.CurrentStream.LoadString("FullFileName", out this.mFullFileName);
                context.CurrentStream.LoadBoolean("HasContext", out this.mHasContext);
                if (this.mHasContext)
                {
                    context.CurrentStream.LoadByteArray("Context", out this.mContext);
                }

                context.CurrentStream.LoadBoolean("HasMapping", out this.mHasMapping);
                if (this.mHasMapping)
                {
                    int count = 0;
                    context.CurrentStream.LoadInt32("Count", out count);
                    this.mDictPathedObjectToProviderInformation = new Dictionary<PathedStorageObject, byte[]>(count);
                    for (int index = 0; index < count; ++index)
                    {
                        TypedPathedStorageObject<IStorageObjectIdentified> identified = null;
                        byte[] b = null;
                        context.CurrentStream.LoadPathedObject("PathedObject", out identified);
                        context.CurrentStream.LoadByteArray("ReferenceKey", out b);
                        // Entries go in unfiltered; a repeated key keeps the last value read, and
                        // a null key makes the Dictionary indexer throw ArgumentNullException.
                        this.mDictPathedObjectToProviderInformation[identified] = b;
                    }
                }
            }
            else if (1 == context.CurrentObject.StorageObjectVersion)
            {
                // Pop base
                context.CurrentStream.PushBase("ProviderInformation");
                base.Load(context);
                context.CurrentStream.PopBase();

                // Load data
                context.CurrentStream.LoadString("InternalName", out this.mInternalName);
                context.CurrentStream.LoadString("FullFileName", out this.mFullFileName);
                context.CurrentStream.LoadBoolean("HasContext", out this.mHasContext);
                if (this.mHasContext)
                {
                    context.CurrentStream.LoadByteArray("Context", out this.mContext);
                }

                context.CurrentStream.LoadBoolean("HasMapping", out this.mHasMapping);
                if (this.mHasMapping)
                {
                    int count = 0;
                    context.CurrentStream.LoadInt32("Count", out count);
                    // Entries are gathered in a temporary dictionary first so that the kept map
                    // can be sized to the surviving entries rather than to the stored count; a
                    // count of 5 with 2 missing objects gives a final map sized for 3.
                    Dictionary<PathedStorageObject, byte[]> mapping = new Dictionary<PathedStorageObject, byte[]>(count);
                    for (int index = 0; index < count; ++index)
                    {
                        TypedPathedStorageObject<IStorageObjectIdentified> identified = null;
                        byte[] b = null;
                        // Both values are read even for entries that are then dropped, so every
                        // stored pair is consumed whether or not it is kept.
                        context.CurrentStream.LoadPathedObject("PathedObject", out identified);
                        context.CurrentStream.LoadByteArray("ReferenceKey", out b);

                        if (identified != null && identified.Object != null)
                        {
                            // Since there is no way to check whether identified is valid or not at the time of loading, check the object validity for now not to have PathedStorageObject with null object
                            mapping[identified] = b;
                        }
                    }

                    // Let the main dictionary be sized up to the count of valid data
                    this.mDictPathedObjectToProviderInformation = new Dictionary<PathedStorageObject, byte[]>(mapping.Count);
                    foreach (PathedStorageObject identified in mapping.Keys)
                    {
                        this.mDictPathedObjectToProviderInformation[identified] = mapping[identified];
                    }
                }

                context.CurrentStream.LoadInt64("SourceFileLastModifyTime", out this.mSourceFileModifyTimeUtc);
            }
        }
    }
}
