/*
 * Persists a block record by handing all stored data to EntityInformation, adding no fields of its
 * own. Save and Load each wrap the base call in a PushBase/PopBase pair named "EntityInformation",
 * so the base data sits in its own section of the stream. Load reads nothing unless the stored
 * object version is 0.
 */
using Autodesk.Catalyst.Novastar.PlugIns.Providers.PlugIn;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Providers;

namespace Autodesk.Catalyst.Novastar.PlugIns.Providers.FusionDWG
{
    public class BlockInformation : EntityInformation
    {
        public BlockInformation(IStorageProvider provider)
            : base(provider)
        {
        }

        public BlockInformation(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("EntityInformation");
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        public override void Load(IStorageContext context)
        {
            // Only a stored version of 0 is read; any other version returns early and leaves the
            // object as constructed.
            if (0 != context.CurrentObject.StorageObjectVersion)
                return;

            context.CurrentStream.PushBase("EntityInformation");
            base.Load(context);
            context.CurrentStream.PopBase();
        }
    }
}
