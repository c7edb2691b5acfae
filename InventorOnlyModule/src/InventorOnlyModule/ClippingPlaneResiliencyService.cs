using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Services;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor;

namespace Autodesk.Catalyst.Novastar.Toolkits.InventorOnlyModule
{
    /// <summary>
    /// The Inventor translator's answer to the clipping adorners: a definition read from an
    /// Inventor file is located again by its file when the model is updated, so a clipping plane
    /// that cuts it needs resiliency; any other definition does when it has no provider information.
    /// </summary>
    public class ClippingPlaneResiliencyService : ClippingPlaneResiliencyServiceBase
    {
        public override System.Guid UniqueIdentifier
        {
            get { return new System.Guid("{9C2D6E41-5B7A-4F83-A1D0-3E6F8B2C7A15}"); }
        }

        public override bool IsResiliencyNeed(ComponentDefinition componentDefinition)
        {
            return componentDefinition.ProviderInformation == null || componentDefinition.ProviderInformation is ComponentDefinitionInformation;
        }
    }
}
