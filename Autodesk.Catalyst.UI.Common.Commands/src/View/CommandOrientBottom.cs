/*
 * View command that orients the camera to the Bottom standard view by passing CameraView.Bottom to
 * the Orient method inherited from CommandOrientCamera. All the orienting work itself is left to
 * that base class.
 */
using CameraView = Autodesk.Catalyst.Components.Model.Objects.CameraView;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    internal class CommandOrientBottom : CommandOrientCamera
    {
        public CommandOrientBottom(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandOrientBottom;
            }
        }

        protected override void OnExecute()
        {
            this.Orient(CameraView.Bottom);
        }
    }
}
