/*
 * Two error outcomes that pass an empty string and Error severity to the base Outcome, then set
 * Description by filling a resource format text with a name.
 */
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Interfaces.Properties;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes 
{
    public class UnauthorizedAccessOutcome : Outcome
    {
        /// <summary>
        /// With no file name, the placeholder is filled with an empty string, so the text carries
        /// no name.
        /// </summary>
        public UnauthorizedAccessOutcome() : base(string.Empty, OutcomeSeverity.Error)
        {
            Description = string.Format(Resource.UnauthorizedAccessErrorText, string.Empty);
        }

        public UnauthorizedAccessOutcome(string fileName) : base(string.Empty, OutcomeSeverity.Error)
        {
            Description = string.Format(Resource.UnauthorizedAccessErrorText, fileName);
        }
    }
    public class PublishVectorReferenceFailedOutcome : Outcome
    {
        public PublishVectorReferenceFailedOutcome(string strComponentName)
            : base(string.Empty, OutcomeSeverity.Error)
        {
            Description = string.Format(Resource.PublishVectorReferenceFailed, strComponentName);
        }
    }
}
