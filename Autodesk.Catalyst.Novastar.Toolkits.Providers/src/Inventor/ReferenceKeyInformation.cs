/*
 * Adds a raw byte-array reference key to ProviderInformation and persists it. Save stores the base
 * data inside a "ProviderInformation" section and then the key under "Key". Load reads them back
 * in the same order, but only when the stored object version is 0. Otherwise it returns early and
 * the key stays null.
 */
using Autodesk.Catalyst.Novastar.PlugIns.Providers.PlugIn;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Providers;

namespace Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor
{
    public class ReferenceKeyInformation : ProviderInformation
    {
        /// <summary>
        /// The property hands out and takes this same array instance with no copy, so a caller
        /// changing the array's bytes changes the key held here.
        /// </summary>
        byte[] mReferenceKey;

        public ReferenceKeyInformation(IStorageProvider provider)
            : base(provider)
        {
        }

        public ReferenceKeyInformation(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public byte[] ReferenceKey
        {
            get
            {
                return mReferenceKey;
            }
            set
            {
                mReferenceKey = value;
            }
        }
        
        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("ProviderInformation");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveByteArray("Key", mReferenceKey);
        }

        public override void Load(IStorageContext context)
        {
            // Only version 0 is read, which matches InventorReferenceKeyInformation having Initial
            // as its Current version.
            if (0 != context.CurrentObject.StorageObjectVersion)
                return;

            context.CurrentStream.PushBase("ProviderInformation");
            base.Load(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.LoadByteArray("Key", out mReferenceKey);
        }
    }
}
