/*
 * Starts interactive placement of straight or circular arrows. An abstract base fixes, for both
 * kinds, that the command is exclusive and repeatable. Each subclass only sets its button text and
 * identifier. When executed, a subclass builds the matching interactor from the application, the
 * current model document and itself, then begins it. The interactor does the placing, so the
 * command returns as soon as the interaction has started.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    /// <summary>
    /// Base of the commands that make arrows; each runs on its own and may be repeated.
    /// </summary>
    public abstract class CommandCreateArrow : CommandForModel
    {
        protected CommandCreateArrow(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Answered here rather than in the subclasses, so any new arrow command inherits the same
        /// exclusive and repeatable behaviour.
        /// </summary>
        public override bool IsExclusive()
        {
            return true;
        }

        public override bool Repeatable
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Places straight arrows (see CommandLinearArrowInteractor).
    /// </summary>
    public class CommandCreateLinearArrow : CommandCreateArrow
    {
        public CommandCreateLinearArrow(Application application)
            : base(application)
        {
            UserName = Resources.LinearArrowButtonText;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandCreateLinearArrow; }
        }

        protected override void OnExecute()
        {
            // Each run makes a new interactor, and the command keeps no reference to it.
            new CommandLinearArrowInteractor(Application, ModelDocument, this).Begin();
        }
    }

    /// <summary>
    /// Places circular arrows (see CommandCircularArrowInteractor).
    /// </summary>
    public class CommandCreateCircularArrow : CommandCreateArrow
    {
        public CommandCreateCircularArrow(Application application)
            : base(application)
        {
            UserName = Resources.CircularArrowButtonText;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandCreateCircularArrow; }
        }

        protected override void OnExecute()
        {
            new CommandCircularArrowInteractor(Application, ModelDocument, this).Begin();
        }
    }
}
