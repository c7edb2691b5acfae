/*
 * Camera orientation command that, when executed, turns the view to the East preset by passing
 * CameraView.East to the inherited Orient method, and reports the CommandOrientEast identifier.
 */
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    internal class CommandOrientEast : CommandOrientCamera
    {
        public CommandOrientEast(Components.Framework.Objects.Application application) : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandOrientEast;
            }
        }

        protected override void OnExecute()
        {
            this.Orient(CameraView.East);
        }
    }
}
