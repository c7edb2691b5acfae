/*
 * Error outcome carrying the no-license resource text; it takes no arguments.
 */
using Autodesk.Catalyst.Components.Interfaces.Properties;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
    public class NoLicenseAvailableoutcome : Outcome
    {
        public NoLicenseAvailableoutcome()
            : base(Resource.NoLicenseAvailable,OutcomeSeverity.Error)
        {
        }
    }
}
