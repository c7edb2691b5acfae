/*
 * Cancels the model command running in the active document by passing the request to the active
 * interactor. OnExecute and Enabled both act only when that interactor is a
 * CommandForModelInteractor. With no active document or any other interactor, executing does
 * nothing and Enabled is false.
 */
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.PlugIn;
using Autodesk.Catalyst.UI.Controls;


namespace Autodesk.Catalyst.UI.Common.Commands.Context
{
	internal class CommandCancel : Command
	{
		public CommandCancel( Application application ) :
			base( application )
		{
		}
		public override string UniqueIdentifier
		{
			get { return Names.Commands.CommandCancel; }
		}

		protected override void OnExecute()
		{
			Document document = Application.ActiveDocument;

			if ( null == document )
				return;

            //use OnCancel routine now so that we can scrap items properly in inherited classes .
			if ( ( null != document.Interactors.ActiveInteractor ) && ( document.Interactors.ActiveInteractor is CommandForModelInteractor ) )
            {
                    CommandForModelInteractor interactor = document.Interactors.ActiveInteractor as CommandForModelInteractor;
                    interactor.OnCancel();
            }
		}

		public override bool Enabled
		{
			get
			{
				Document document = Application.ActiveDocument;

				if ( null == document )
					return false;

				if ( ( null != document.Interactors.ActiveInteractor ) && ( document.Interactors.ActiveInteractor is CommandForModelInteractor ) )
				{
					CommandForModelInteractor interactor = document.Interactors.ActiveInteractor as CommandForModelInteractor;

					// Masks the state down to the cancel bit and compares. A state holding
					// IS_CANCEL_ENABLE plus any other flags gives true, and a state without that
					// bit gives false.
					return Interactor.UIInteractButtonStates.IS_CANCEL_ENABLE == ( interactor.UIInteractButtonState & Interactor.UIInteractButtonStates.IS_CANCEL_ENABLE );
				}

				return false;
			}
		}

		/// <summary>
		/// Reports false, so running cancel is not treated as interrupting the active command.
		/// </summary>
		public override bool IsInterrupting()
		{
			return false;
		}
	}

}
