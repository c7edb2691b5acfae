/*
 * Defines a camera position command whose OnExecute is empty. Its IsExclusive returns false, so it
 * is reported as non-exclusive.
 */
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    internal class CommandCameraPosition : Command
    {
        public CommandCameraPosition(Application application) : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandCameraPosition; }
        }

        protected override void OnExecute()
        {
        }

        public override bool IsExclusive()
        {
            return false;
        }
    }
}
