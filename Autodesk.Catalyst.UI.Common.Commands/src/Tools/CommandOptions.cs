/*
 * Defines the command registered under the Options command identifier; its OnExecute body is
 * empty, so executing it performs no action of its own beyond what the base Command does.
 */
namespace Autodesk.Catalyst.UI.Common.Commands.Tools
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces;
    using Autodesk.Catalyst.Components.Controls.Objects;

    internal class CommandOptions : Command
    {
        public CommandOptions(Application application) : base(application)
        {
        }

        #region Properties

        public override string UniqueIdentifier
        {
            get { return global::Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandOptions; }
        }

        #endregion Properties

        #region Implementation

        protected override void OnExecute()
        {
        }

        #endregion
        
    }
}
