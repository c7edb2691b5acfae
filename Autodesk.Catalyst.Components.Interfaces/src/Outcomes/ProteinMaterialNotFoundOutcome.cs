using System.Collections.Generic;

using Autodesk.Catalyst.Components.Interfaces.Properties;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
	/// <summary>
	/// Warns that materials applied from the library were not found in it.
	/// </summary>
	public class ProteinMaterialNotFoundOutcome : Outcome
	{
		public ProteinMaterialNotFoundOutcome(List<string> missingMaterials)
			: base(string.Empty, OutcomeSeverity.Warning)
		{
			Description = string.Format(Resource.ProteinMaterialNotFoundErrorText, string.Join(", ", missingMaterials));
		}
	}
}
