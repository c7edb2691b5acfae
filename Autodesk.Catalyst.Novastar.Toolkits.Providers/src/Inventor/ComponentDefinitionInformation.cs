/*
 * Extends the reference-key record with a geometry version string, a save-counter string and an
 * optional byte key, and decides which kinds of refresh an incoming file needs. Save nests the
 * base record under "ReferenceKeyManagerInformation" before writing its own fields, and Load reads
 * them back in that same order for each stored version. GetUpdateApproach reports changes only
 * when the incoming internal name matches the inherited InternalName; then a changed geometry
 * version outranks a changed save counter.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor
{
    using Autodesk.Catalyst.Components.Interfaces.Providers;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Types;

    // This class doesn't have any direct AuthorDocument provider type dependency.
    public class ComponentDefinitionInformation : ReferenceKeyManagerInformation
    {
        /// <summary>
        /// Cache of whether mKey is set; the HasRefKey getter rewrites it on every read, and Load
        /// fills it from storage.
        /// </summary>
        private bool mHasRefKey;
        private byte[] mKey;
        /// <summary>
        /// Starts empty so GetUpdateApproach compares against "" rather than null until a value is
        /// set or loaded.
        /// </summary>
        private string mModelerGeometryVersion = string.Empty;
        /// <summary>
        /// Keeps its empty start value after loading version 0 data, which stores no counter.
        /// </summary>
        private string mFileSaveCounter = string.Empty;

        public ComponentDefinitionInformation(IStorageProvider provider)
            : base(provider)
        {
        }

        public ComponentDefinitionInformation(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public byte[] RefKey
        {
            get { return this.mKey; }
            set { this.mKey = value; }
        }

        public bool HasRefKey
        {
            // Refreshes mHasRefKey from mKey on each read, so an empty but non-null array still
            // counts as a key.
            get
            {
                if (null != this.mKey)
                {
                    this.mHasRefKey = true;
                }
                else
                {
                    this.mHasRefKey = false;
                }

                return this.mHasRefKey;
            }
        }

        public string ModelerGeometryVersion
        {
            get { return this.mModelerGeometryVersion; }
            set { this.mModelerGeometryVersion = value; }
        }

        public string FileSaveCounter
        {
            get { return this.mFileSaveCounter; }
            set { this.mFileSaveCounter = value; }
        }

        /// <summary>
        /// Flags to compare with the current file property
        /// </summary>
        [System.Flags]
        public enum UpdateApproach : short
        {
            None     = 0x00,
            Material = 0x01,
            Camera   = 0x02,
            Geometry = 0x04,
            /// <summary>
            /// All sets every bit of the low byte (0xFF); GetUpdateApproach never returns it, its
            /// widest result being Geometry | Camera | Material = 0x07.
            /// </summary>
            All      = 0xFF
        }

        public UpdateApproach GetUpdateApproach(string incomingInternalName, string incomingFileName, string incomingModelerGeometryVersion, string incomingFileSaveCount)
        {
            UpdateApproach update = UpdateApproach.None;
            // The name match ignores case, so "Bracket" and "BRACKET" count as the same file; any
            // other name leaves the result at None.
            if (string.Compare(incomingInternalName, this.InternalName, true) == 0)
            {
                // A changed geometry version selects everything: versions "1" and "2" give 0x07.
                // This compare is case-sensitive, and string.Compare treats null as less than any
                // string, so a null incoming value differs from the empty default.
                if (string.Compare(incomingModelerGeometryVersion, this.ModelerGeometryVersion) != 0)
                {
                    update |= UpdateApproach.Geometry;
                    update |= UpdateApproach.Camera;
                    update |= UpdateApproach.Material;
                }
                else if (string.Compare(incomingFileSaveCount, this.FileSaveCounter) != 0)
                {
                    // Reached only when the geometry versions match; a differing save counter,
                    // e.g. "5" against "6", yields Material | Camera = 0x03 without Geometry.
                    update |= UpdateApproach.Material;
                    update |= UpdateApproach.Camera;
                }
            }

            return update;
        }

        /// <summary>
        /// Uses the same case-insensitive test that gates GetUpdateApproach.
        /// </summary>
        public bool IsSameFile(string incomingInternalName)
        {
            // return true if the current name is the same as the incoming name
            return (string.Compare(incomingInternalName, this.InternalName, true) == 0);
        }

        /// <summary>
        /// Always true for this type and for subclasses that do not override it.
        /// </summary>
        public override bool SupportUpdate
        {
            get { return true; }
        }

        public override void Save(IStorageContext context)
        {
            // Push base
            context.CurrentStream.PushBase("ReferenceKeyManagerInformation");
            base.Save(context);
            context.CurrentStream.PopBase();

            // Save data
            context.CurrentStream.SaveString("ModelerGeometryVersion", this.mModelerGeometryVersion);
            context.CurrentStream.SaveString("FileSaveCounter", this.mFileSaveCounter);
            // Reading HasRefKey first refreshes mHasRefKey, so the flag written next matches
            // mKey's current state; Load relies on that flag to know whether "Key" follows.
            bool hasRefKey = this.HasRefKey;
            context.CurrentStream.SaveBoolean("HasRefKey", this.mHasRefKey);
            if (hasRefKey)
            {
                context.CurrentStream.SaveByteArray("Key", this.mKey);
            }
        }

        public override void Load(IStorageContext context)
        {
            // Version 0 stores no FileSaveCounter, so it keeps its current value, while version 1
            // reads it between the geometry version and the flag. Any other version reads nothing
            // and leaves every field as it was.
            switch (context.CurrentObject.StorageObjectVersion)
            {
                case 0:
                    {
                        // Pop base
                        context.CurrentStream.PushBase("ReferenceKeyManagerInformation");
                        base.Load(context);
                        context.CurrentStream.PopBase();

                        // Load data
                        context.CurrentStream.LoadString("ModelerGeometryVersion", out this.mModelerGeometryVersion);
                        // mKey is read only when the stored flag is true; otherwise it keeps
                        // whatever it held before Load.
                        context.CurrentStream.LoadBoolean("HasRefKey", out this.mHasRefKey);
                        if (this.mHasRefKey)
                        {
                            context.CurrentStream.LoadByteArray("Key", out this.mKey);
                        }
                    }

                    break;
                case 1:
                    {
                        // Pop base
                        context.CurrentStream.PushBase("ReferenceKeyManagerInformation");
                        base.Load(context);
                        context.CurrentStream.PopBase();

                        // Load data
                        context.CurrentStream.LoadString("ModelerGeometryVersion", out this.mModelerGeometryVersion);
                        context.CurrentStream.LoadString("FileSaveCounter", out this.mFileSaveCounter);
                        context.CurrentStream.LoadBoolean("HasRefKey", out this.mHasRefKey);
                        if (this.mHasRefKey)
                        {
                            context.CurrentStream.LoadByteArray("Key", out this.mKey);
                        }
                    }

                    break;
            }
        }
    }
}
