/*
 * Declares the repeatable help command identified by Names.Commands.CommandTutorials, built on the
 * base Command class with the application passed through its constructor.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.Properties;
using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Common.Commands.Help
{
    #region CommandTutorials

    internal class CommandTutorials : Command
    {
        public CommandTutorials(Application application)
            : base( application )
        {
        }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandTutorials; }
        }

        public override bool Repeatable
        {
            get { return true; }
        }

        protected override void OnExecute()
        {
        }
    }

    #endregion
}
