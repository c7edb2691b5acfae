using DD = Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
    /// <summary>
    /// Interface for objects that wish to understand background objects.
    /// </summary>
    public interface IBackgroundVisitor
    {
		/// <summary>
		/// Visit a solid background.
		/// </summary>
		/// <param name="solidBackground">The solid background.</param>
        void Visit(DD.ISolidBackground solidBackground);

		/// <summary>
		/// Visit a gradient background.
		/// </summary>
		/// <param name="gradientBackground">The gradient background.</param>
        void Visit(DD.IGradientBackground gradientBackground);

		/// <summary>
		/// Visit an image background.
		/// </summary>
		/// <param name="imageBackground">The image background.</param>
        void Visit(DD.IImageBackground imageBackground);

		/// <summary>
		/// Visit an environment background.
		/// </summary>
		/// <param name="environmentBackground">The environment background.</param>
        void Visit(DD.IEnvironmentBackground environmentBackground);
    }
}
