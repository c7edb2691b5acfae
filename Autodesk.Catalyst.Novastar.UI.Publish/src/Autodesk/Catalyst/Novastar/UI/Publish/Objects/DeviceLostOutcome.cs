using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.UI.Publish.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Publish.Objects
{
    /// <summary>
    /// Tells that the graphics device is lost, so a window draws no usable image until it returns;
    /// the publishers draw again while it is among the outcomes.
    /// </summary>
    public class DeviceLostOutcome : Outcome
    {
        public static readonly DeviceLostOutcome Instance = new DeviceLostOutcome();

        private DeviceLostOutcome()
            : base(Resources.DeviceLost, OutcomeSeverity.Warning)
        {
        }
    }
}
