/*
 * Records an integer handler and a GUID for an entity on top of the provider data it inherits, and
 * persists both through the storage stream. Save writes the base data, the handler and the GUID.
 * Load reads the base data and the handler for stored version 0, and also reads the GUID for
 * version 1, so a version 0 record loads with an empty GUID.
 */
using System;
using Autodesk.Catalyst.Components.Interfaces.Providers;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Novastar.PlugIns.Providers.FusionDWG
{
    public class EntityInformation : ProviderInformation
    {
        int mHandler;

        /// <summary>
        /// Starts as Guid.Empty in both constructors, because field initializers run before either
        /// body. That value is what a version 0 load leaves, since that layout holds no GUID.
        /// </summary>
        Guid mGuid = Guid.Empty;
        
        public EntityInformation(IStorageProvider provider)
            : base(provider)
		{
		}

        public EntityInformation(IRegisteredTypeActivationContext context)
            : base(context)
		{
           // do nothing
		}

        public int Handler
        {
            get
            {
                return mHandler;
            }

            set
            {
                mHandler = value;
            }
        }

        public Guid EntityGuid
        {
            get
            {
                return mGuid;
            }

            set
            {
                mGuid = value;
            }
        }

        /// <summary>
        /// Saving
        /// </summary>
        /// <param name="context"></param>
        public override void Save(IStorageContext context)
        {
            // The base class data goes into its own section named "ProviderInformation". Load
            // pushes the same name before calling base.Load, so the two names must stay equal.
            context.CurrentStream.PushBase("ProviderInformation");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveInt32("Handler", mHandler);
            context.CurrentStream.SaveGuid("Guid", mGuid);
        }

        /// <summary>
        /// load
        /// </summary>
        /// <param name="context"></param>
        public override void Load(IStorageContext context)
        {
            var version = context.CurrentObject.StorageObjectVersion;
            // Any version other than 0 or 1 reads nothing, not even the base data, so the handler
            // stays 0 and the GUID stays empty.
            if (0 == version)
            {
                // load data
                context.CurrentStream.PushBase("ProviderInformation");
                base.Load(context);
                context.CurrentStream.PopBase();

                context.CurrentStream.LoadInt32("Handler", out mHandler);
            }
            else if (1 == version)
            {
                // load data
                context.CurrentStream.PushBase("ProviderInformation");
                base.Load(context);
                context.CurrentStream.PopBase();

                context.CurrentStream.LoadInt32("Handler", out mHandler);
                context.CurrentStream.LoadGuid("Guid", out mGuid);
            }
        }
    }
}
