using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    /// <summary>
    /// The execute body is empty, so running this changes nothing; only the non-exclusive flag has
    /// any effect.
    /// </summary>
    internal class CommandViewMeshToolBar : Command
    {
        public CommandViewMeshToolBar(Application application)
            : base(application) { }
        public override string UniqueIdentifier { get { return Names.Commands.CommandViewMeshToolBar; } }
        protected override void OnExecute()
        {
        }
        /// <summary>
        /// Returning false keeps it runnable during suspension, the same as the other view toggles.
        /// </summary>
        public override bool IsExclusive() { // Ignore if deactivated due to suspension so as to allow execution while suspended
            return false;
        }
    }
}
