using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
	/// <summary>
    /// Perspective projection command for view command <seealso cref="CommandViewProjection"/>.
    /// Mesh is being projected and distort view based on distance from the view.
    /// </summary>
    internal class CommandViewPerspective : CommandViewProjection
    {
        /// <summary>
        /// Clicking this while parallel switches to perspective. Clicking it when already in
        /// perspective only clears flat-faces mode.
        /// </summary>
        public CommandViewPerspective(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandViewPerspective;
            }
        }
    }
}
