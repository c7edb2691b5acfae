using System;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Services
{
    /// <summary>
    /// A translator registers a service of this type to tell the clipping adorners which component
    /// definitions need resiliency keys, the ones it can locate again when the model is updated.
    /// Without such a service a definition needs resiliency when it has no provider information.
    /// </summary>
    public abstract class ClippingPlaneResiliencyServiceBase : Service
    {
        /// <summary>
        /// The identifier by which the service is looked up.
        /// </summary>
        public static Guid ClippingPlaneResiliencyServiceType = new Guid("{4F0B2E7A-93C5-4D61-8A2E-1B7D5C3F9E06}");

        public override Guid ServiceType
        {
            get { return ClippingPlaneResiliencyServiceType; }
        }

        /// <summary>
        /// Returns true when a clipping plane that cuts the given definition needs resiliency.
        /// </summary>
        public abstract bool IsResiliencyNeed(ComponentDefinition componentDefinition);
    }
}
