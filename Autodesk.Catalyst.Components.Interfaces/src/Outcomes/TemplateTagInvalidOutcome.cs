using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
    /// <summary>
    /// This class is used to report an invalid template tag.
    /// </summary>
	public class TemplateTagInvalidOutcome : Outcome
    {
		/// <summary>
		/// The base receives empty text; Description is then filled from the resource.
		/// </summary>
		public TemplateTagInvalidOutcome()
            : base(string.Empty, OutcomeSeverity.kError ) 
		{
            // Without a tag name, the placeholder is filled with an empty string.
            Description = string.Format(Properties.Resource.TemplateTagInvalidText, string.Empty);
		}

        /// <param name="tagName"></param>
		public TemplateTagInvalidOutcome(string tagName)
			: base(string.Empty, OutcomeSeverity.kError )
        {
            Description = string.Format(Properties.Resource.TemplateTagInvalidText, tagName);
        }
	}
}
