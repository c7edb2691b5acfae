/*
 * Declares the view command identified by Names.Commands.CommandCameraNew, built on the base
 * Command class with the application passed through its constructor.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.Properties;
using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    #region CommandCameraNew

    internal class CommandCameraNew : Command
    {
        public CommandCameraNew(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandCameraNew; }
        }
        protected override void OnExecute()
        {
        }
    }

    #endregion
}
