/*
 * Command registered under Names.Commands.CommandAnimate. Its OnExecute has an empty body, so
 * invoking it leaves the application and the document unchanged.
 */
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Command = Autodesk.Catalyst.Components.Framework.Objects.Command;

namespace Autodesk.Catalyst.UI.Common.Commands.Tools
{
    internal class CommandAnimate : Command
    {
        public CommandAnimate(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandAnimate;
            }
        }

        /// <summary>
        /// Executes the command when the user invokes the command.
        /// </summary>
        protected override void OnExecute()
        {
        }
    }
}
