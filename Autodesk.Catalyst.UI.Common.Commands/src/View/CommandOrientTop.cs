/*
 * Orients the view to the top by passing CameraView.Top to the Orient method inherited from
 * CommandOrientCamera. The subclass supplies only that view and its identifier.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    internal class CommandOrientTop : CommandOrientCamera
    {
        public CommandOrientTop(Application application) : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandOrientTop; }
        }

        protected override void OnExecute()
        {
            Orient(CameraView.Top);
        }
    }
}
