using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    /// <summary>
    /// Orthographic projection command. This projection view is a parallel projection with no distortion.
    /// </summary>
    internal class CommandViewOrthographic : CommandViewProjection
    {
        /// <summary>
        /// Clicking this in perspective switches to parallel. Clicking it when already parallel
        /// only clears flat-faces mode.
        /// </summary>
        public CommandViewOrthographic(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandViewOrthographic;
            }
        }
    }
}
