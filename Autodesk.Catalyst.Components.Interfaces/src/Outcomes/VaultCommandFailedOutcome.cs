namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
	/// <summary>
	/// Reports that a vault command failed; the outcomes of its failure are pushed beneath it.
	/// </summary>
	public class VaultCommandFailedOutcome : Outcome
	{
		public VaultCommandFailedOutcome(string commandName)
			: base(Properties.Resource.VaultCommandFailedErrorText, OutcomeSeverity.Error)
		{
			CommandName = commandName;
		}

		/// <summary>
		/// The name of the command that failed, as its outcome dialog shows it.
		/// </summary>
		public string CommandName { get; private set; }
	}
}
