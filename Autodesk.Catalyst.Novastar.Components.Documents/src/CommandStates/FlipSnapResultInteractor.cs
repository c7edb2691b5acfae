using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Novastar.Components.Documents.CommandStates
{
    /// <summary>
    /// The state of a snapping command that offers to flip the part it just snapped.
    /// </summary>
    public abstract class FlipSnapResultInteractor : Interactor
    {
        protected FlipSnapResultInteractor(Application application, Document document, Command command)
            : base(application, document, command)
        {
        }

        /// <summary>
        /// Turns the snapped part over on the face it was snapped to.
        /// </summary>
        public abstract void FlipSnapResult();
    }
}
