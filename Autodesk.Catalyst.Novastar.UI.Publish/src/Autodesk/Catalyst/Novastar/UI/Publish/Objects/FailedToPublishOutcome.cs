using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.UI.Publish.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Publish.Objects
{
    /// <summary>
    /// Reports that a publish failed, naming the kind of publication, e.g. "Failed to publish AVI".
    /// </summary>
    public class FailedToPublishOutcome : Outcome
    {
        public FailedToPublishOutcome(string publisherType)
            : base(Resources.FailedToPublish, new object[] { publisherType }, OutcomeSeverity.Error)
        {
        }
    }
}
