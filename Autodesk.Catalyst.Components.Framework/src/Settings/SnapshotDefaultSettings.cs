/*
 * Holds one document's default snapshot values: duration, visibility, display name and
 * description. SetAsDefault copies them from an existing snapshot, ApplyDefault writes them onto
 * another, and Save and Load persist them. Base settings are stored first, inside a
 * "DocumentSettings" base section, followed by the four values, and they are read back in the same
 * order.
 */
using System;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Framework.Properties;

namespace Autodesk.Catalyst.Components.Framework.Settings
{
    public class SnapshotDefaultSettings : DocumentSettings
    {
        public override string UniqueIdentifier
        {
            get { return "Catalyst-Settings-SnapshotDefaultSettings"; }
        }

        #region Constructors
        public SnapshotDefaultSettings(Document doc)
            : base(doc)
        { }

        public SnapshotDefaultSettings(IRegisteredTypeActivationContext context)
            :base(context)
        { }
        #endregion

        #region Default Snapshot feature properties
        /// <summary>
        /// These stay in force until SetAsDefault or Load replaces them; of the four, only Duration
        /// is exposed as a property.
        /// </summary>
        private double mDuration = 0.25;	//Default System Snapshot duration is 0.25s
        private bool mVisiableState = true; //Default visibility is true
        /// <summary>
        /// The initial name is read from the resources when the object is created.
        /// </summary>
        private String mName = Resources.SnapshotName; //Default system Snapshot Name: Snapshot
        private String mDescription = String.Empty;
        #endregion

        #region SetDefaultSnapshotSetting(Snapshot), 
        /// <summary>
        /// Store the properties of the given snapshot as the default snapshot properties
        /// </summary>
        /// <param name="snapShot"></param>
        public void SetAsDefault(Snapshot snapShot)
        {
            // Copies values only: strings are immutable and the rest are value types, so later
            // edits to snapShot leave these defaults unchanged.
            mDuration = snapShot.Duration;
            mVisiableState = snapShot.Visible;
            mName = snapShot.DisplayName;
            mDescription = snapShot.Description;
        }

        #region ApplyDefaultSnapshotSetting(Snapshot), Apply the default Snapshot properties
        /// <summary>
        /// Apply the properties to the target snapshot
        /// </summary>
        /// <param name="snapShot"></param>
        public void ApplyDefault(Snapshot snapShot)
        {
            // Overwrites all four properties of the target, the display name included.
            snapShot.Duration = mDuration;
            snapShot.Visible = mVisiableState;
            snapShot.DisplayName = mName;
            snapShot.Description = mDescription;
        }
        #endregion
        #endregion

        #region Properties
        public double Duration
        {
            get
            {
                return mDuration;
            }
        }
        #endregion

        #region Loading and Saving
        /// <summary>
        /// Save setting properties to context
        /// </summary>
        /// <param name="context"></param>
        public override void Save(IStorageContext context)
        {
            // Writes the base settings inside a "DocumentSettings" base section so Load finds them
            // under the same name; PushBase and PopBase must stay paired.
            context.CurrentStream.PushBase("DocumentSettings");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveDouble("mDuration", mDuration);
            // The key is "mVisiableStatus", not the field name, and Load must read the same key.
            context.CurrentStream.SaveBoolean("mVisiableStatus", mVisiableState);
            context.CurrentStream.SaveString("mName", mName);
            context.CurrentStream.SaveString("mDescription", mDescription);
        }

        /// <summary>
        /// Load setting properties from context
        /// </summary>
        /// <param name="context"></param>
        public override void Load(IStorageContext context)
        {
            // Only version 0 is read. Any other stored version leaves every field, base settings
            // included, at its constructor value.
            ulong storageObjectVersion = context.CurrentObject.StorageObjectVersion;

            //Version 1
            if (0 == storageObjectVersion)
            {
                context.CurrentStream.PushBase("DocumentSettings");
                base.Load(context);
                context.CurrentStream.PopBase();

                // Keys and order match Save exactly.
                context.CurrentStream.LoadDouble("mDuration", out mDuration);
                context.CurrentStream.LoadBoolean("mVisiableStatus", out mVisiableState);
                context.CurrentStream.LoadString("mName", out mName);
                context.CurrentStream.LoadString("mDescription", out mDescription);
            }
        }
        #endregion
    }
}
