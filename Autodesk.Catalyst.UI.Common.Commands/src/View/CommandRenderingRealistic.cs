/*
 * Defines two display-mode commands on CommandDisplayBase. One switches to the Realistic display
 * option of ModelSheet3D and the other to HiddenLine, each through the base class's SetDisplay and
 * under its own command identifier. Enablement and everything else come from the base class.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    internal class CommandRenderingRealistic : CommandDisplayBase
    {
        public CommandRenderingRealistic(Application application)
            : base(application) { }
        public override string UniqueIdentifier { get { return Names.Commands.CommandRenderingRealistic; } }
        protected override void OnExecute()
        {
            SetDisplay(Components.Model.Objects.ModelSheet3D.DisplayOptions.Realistic);
        }
    }

    internal class CommandRenderingHiddenLine : CommandDisplayBase
    {
        public CommandRenderingHiddenLine(Application application)
            : base(application) { }
        public override string UniqueIdentifier { get { return Names.Commands.CommandRenderingHiddenLine; } }

        protected override void OnExecute()
        {
            SetDisplay(Components.Model.Objects.ModelSheet3D.DisplayOptions.HiddenLine);
        }
    }
}
