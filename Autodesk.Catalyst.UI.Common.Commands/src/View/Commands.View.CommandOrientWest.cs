/*
 * Executing this command calls the inherited CommandOrientCamera Orient method with
 * CameraView.West. The command is identified by Names.Commands.CommandOrientWest and takes its
 * application through the base constructor.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.Properties;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    #region CommandOrientWest

    internal class CommandOrientWest : CommandOrientCamera
    {
        public CommandOrientWest(Application application)
            : base( application )
        {
        }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandOrientWest; }
        }

        protected override void OnExecute()
        {
            this.Orient(CameraView.West);
        }
    }

    #endregion
}
