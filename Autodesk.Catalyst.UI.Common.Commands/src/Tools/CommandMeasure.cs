/*
 * Defines a Command subclass that takes its identifier from Names.Commands.CommandMeasure and adds
 * no work of its own when executed.
 */
namespace Autodesk.Catalyst.UI.Common.Commands.Tools
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Names;

    /// <summary>
    /// Registers the measure identifier. Running it does nothing itself.
    /// </summary>
    internal class CommandMeasure : Command
    {
        public CommandMeasure(Application application) : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                // The shared constant keeps this identifier equal to every other use of
                // Names.Commands.CommandMeasure.
                return Names.Commands.CommandMeasure;
            }
        }

        protected override void OnExecute()
        {
        }
    }
}
