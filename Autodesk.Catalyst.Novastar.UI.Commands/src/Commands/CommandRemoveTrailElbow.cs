/*
 * Removes the last elbow point of trails. The base trail-elbow command drives execution and calls
 * DoActionForTrail for each trail, which pops that trail's last point.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Edit;
namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
	public class CommandRemoveTrailElbow : CommandForTrailElbow
	{
		public CommandRemoveTrailElbow( Application application )
			: base( application )
		{
		}

        public override string UniqueIdentifier
        {
            get
            {
                return PlugIn.Globals.CommandRemoveTrailElbow;
            }
        }

		protected override void OnExecute()
		{
			base.OnExecute();

			// Afterwards, an active AreaSelectionInteractor is ended with reason Unknown and begun
			// again. Any other interactor, or none, is left alone.
			Interactor interactor = Application.ActiveDocument.Interactors.ActiveInteractor;
			if ( null!=interactor && (interactor is AreaSelectionInteractor))
			{
				interactor.OnEnd( Interactor.ReasonsForEnding.Unknown );
				interactor.OnBegin();
			}
		}

		protected override void DoActionForTrail( TrailAnnotation trail )
		{
			trail.PopLastTrailPoint();
		}
	}
}
