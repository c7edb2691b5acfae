/*
 * Switches an already running triad interactor into align mode. The command is exclusive but not
 * interrupting, and starts no interactor of its own.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Commands.Edit;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
	class CommandReorientTriad : CommandForModel
	{
		public CommandReorientTriad( Application application )
			: base( application )
		{
		}

		#region Command overrides

		public override bool IsExclusive()
		{
			return true;
		}

		public override bool IsInterrupting()
		{
			return false;
		}

		#endregion

		#region CommandForModel overrides

		public override string UniqueIdentifier
		{
			get { return Globals.CommandReorientTriad; }
		}

		protected override void OnExecute()
		{
			// When the model document's active interactor is not a CommandTriadInteractor,
			// execution does nothing.
			CommandTriadInteractor interactor = ModelDocument.Interactors.ActiveInteractor as CommandTriadInteractor;
			if ( null != interactor )
			{
				interactor.AlignMode = true;
			}
		}
		#endregion
	}
}
