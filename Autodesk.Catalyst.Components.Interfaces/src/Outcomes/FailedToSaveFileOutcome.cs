/*
 * Error outcome whose description is the failed-save resource text formatted with the file name.
 */
using Autodesk.Catalyst.Components.Interfaces.Properties;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
    public class FailedToSaveFileOutcome : Outcome
    {
        public FailedToSaveFileOutcome(string filename)
            : base(string.Empty, OutcomeSeverity.Error)
        {
            Description = string.Format(Resource.FailedToSaveFileErrorText, filename);
        }
    }
}
