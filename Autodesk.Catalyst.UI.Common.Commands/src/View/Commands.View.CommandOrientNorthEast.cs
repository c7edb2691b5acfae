/*
 * Executing this command calls the inherited CommandOrientCamera Orient method with
 * CameraView.NorthEast. The command is identified by Names.Commands.CommandOrientNorthEast and
 * takes its application through the base constructor.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.Properties;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    #region CommandOrientNorthEast

    internal class CommandOrientNorthEast : CommandOrientCamera
    {
        public CommandOrientNorthEast(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandOrientNorthEast; }
        }
        protected override void OnExecute()
        {
            this.Orient(CameraView.NorthEast);
        }
    }

    #endregion
}
