/*
 * Abstract base for the license service. It registers under a fixed service-type GUID and supplies
 * neutral defaults (empty strings, UNKNOWN, zero) for every license property, so a subclass
 * overrides only what its licensing source provides.
 */
using System;

using Autodesk.Catalyst.Components.Interfaces.Framework.Services;
using Autodesk.Catalyst.Components.Framework.Utilities;

namespace Autodesk.Catalyst.Components.Framework.Services
{
    public abstract class LicenseService : Autodesk.Catalyst.Components.Interfaces.Framework.Services.Service
    {
        public static Guid LicenseServiceType = new Guid("{26E1D713-E7B5-4d12-9675-8AA1CC91C238}");

        /// <summary>
        /// The values are explicit and UNKNOWN is zero, so a default EnumUsageType reads as
        /// UNKNOWN. Keep the numbers unchanged wherever they are stored or compared as integers.
        /// </summary>
        public enum EnumUsageType
        {
            UNKNOWN = 0,
            COMMERCIAL = 1,
            EDU = 2,
            EMR = 3,
            NFR = 4,
            REQ_INSTALLATION = 5,
            TRIAL = 6,
        }

        public override Guid ServiceType { get { return LicenseServiceType; } }

        public virtual string BehaviorType { get { return string.Empty; } }
        public virtual string ExpirationDate { get { return string.Empty; } }
        public virtual string ProductCode { get { return string.Empty; } }
        public virtual string SerialNumber { get { return string.Empty; } }
        public virtual string UsageType { get { return string.Empty; } }

        public virtual EnumUsageType UsageTypeEnum { get { return EnumUsageType.UNKNOWN; } }

        public virtual int BehaviorTypeInt { get { return 0; } }
        public virtual int ExpirationStateInt { get { return 0; } }

        public virtual string FeatureName { get { return string.Empty; } }
        public virtual string FeatureVersion { get { return string.Empty; } }

        /// <summary>
        /// Does nothing by default; subclasses may react to a crash here.
        /// </summary>
        public virtual void OnCrash()
        {
        }
    }
}
