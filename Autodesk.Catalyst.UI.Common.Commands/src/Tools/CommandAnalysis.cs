/*
 * Registers an analysis command under its identifier. OnExecute is empty, so executing it does
 * nothing beyond the base Command's own handling.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Common.Commands.Tools
{
    internal class CommandAnalysis : Command
    {
        public CommandAnalysis(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandAnalysis; }
        }

        protected override void OnExecute()
        {
        }
    }
}
