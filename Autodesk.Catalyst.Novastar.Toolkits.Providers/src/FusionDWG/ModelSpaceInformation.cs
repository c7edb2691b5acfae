/*
 * Extends EntityInformation with a source file's full path and its last-modified time, and reports
 * that it supports update. Save writes the base data inside a "ProviderInformation" section, then
 * "FullFileName", then "LastModifiedTime". Load reads them back in that same order, so the two
 * methods must be changed together. Load does nothing unless the stored object version is 0, so an
 * object with any other version keeps its empty path and default time.
 */
using System;

using Autodesk.Catalyst.Novastar.PlugIns.Providers.PlugIn;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Providers;

namespace Autodesk.Catalyst.Novastar.PlugIns.Providers.FusionDWG
{
    public class ModelSpaceInformation : EntityInformation
    {
        string mFullFileName = "";

        /// <summary>
        /// Kept as a DateTime; SourceFileLastModifyTimeUtc converts it to and from a UTC Windows
        /// file-time count.
        /// </summary>
        System.DateTime mLastModifiedTime;

        public ModelSpaceInformation(IStorageProvider provider)
            : base(provider)
        {
        }

        public ModelSpaceInformation(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public String FullFileName
        {
            get
            {
                return mFullFileName;
            }
            set
            {
                mFullFileName = value;
            }
        }

        /// <summary>
        /// The setter uses FromFileTimeUtc, so the stored DateTime has Kind Utc and the getter's
        /// ToFileTimeUtc returns the same count that was set.
        /// </summary>
        public long SourceFileLastModifyTimeUtc
        {
            get
            {
                return mLastModifiedTime.ToFileTimeUtc();
            }
            set
            {
                mLastModifiedTime = System.DateTime.FromFileTimeUtc(value);
            }
        }

        public override bool SupportUpdate
        {
            get
            {
                return true;
            }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("ProviderInformation");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveString("FullFileName", mFullFileName);

            context.CurrentStream.SaveDateTime("LastModifiedTime", mLastModifiedTime);
        }

        public override void Load(IStorageContext context)
        {
            // A nonzero version skips the base data as well as both fields below.
            if (0 != context.CurrentObject.StorageObjectVersion)
                return;

            context.CurrentStream.PushBase("ProviderInformation");
            base.Load(context);
            context.CurrentStream.PopBase();

            // Read order must match Save: base section, then path, then time.
            context.CurrentStream.LoadString("FullFileName", out mFullFileName);

            context.CurrentStream.LoadDateTime("LastModifiedTime", out mLastModifiedTime);
        }
    }
}
