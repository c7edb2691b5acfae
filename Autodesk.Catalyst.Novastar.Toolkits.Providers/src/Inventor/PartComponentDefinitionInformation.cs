/*
 * Adds no fields of its own: it wraps the component-definition record one level deeper, under the
 * base name "ComponentDefinitionInformation", on save and load. Load unwraps it only for stored
 * version 0; for any other version nothing, not even the base data, is read.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor
{
    using Autodesk.Catalyst.Components.Interfaces.Providers;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Types;

    public class PartComponentDefinitionInformation : ComponentDefinitionInformation
    {
        public PartComponentDefinitionInformation(IStorageProvider provider)
            : base(provider)
        {
        }

        public PartComponentDefinitionInformation(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public override void Save(IStorageContext context)
        {
            // Push base
            context.CurrentStream.PushBase("ComponentDefinitionInformation");
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        public override void Load(IStorageContext context)
        {
            // The push and pop must mirror Save, so that the base reads its fields from the same
            // nested section they were written to.
            if (0 == context.CurrentObject.StorageObjectVersion)
            {
                // Pop base
                context.CurrentStream.PushBase("ComponentDefinitionInformation");
                base.Load(context);
                context.CurrentStream.PopBase();
            }
        }
    }
}
