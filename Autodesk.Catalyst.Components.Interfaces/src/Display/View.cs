using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Interfaces.Display
{
	/// <summary>
	/// Render modes.
	/// </summary>
	public enum DisplayMode
    {
		/// <summary>
		/// Shaded
		/// </summary>
        Shaded = 1,
		/// <summary>
		/// Wire frame
		/// </summary>
        Wireframe,
		/// <summary>
		/// Textures
		/// </summary>
        Textures,
		/// <summary>
		/// Hidden line
		/// </summary>
        HiddenLine,
		/// <summary>
		/// Flat
		/// </summary>
        Flat,
		/// <summary>
		/// Toon
		/// </summary>
        Toon,
		/// <summary>
		/// Monochrome
		/// </summary>
        Monochrome,
		/// <summary>
		/// Markup1
		/// </summary>
        Markup1 = 1001,
		/// <summary>
		/// Markup2
		/// </summary>
        Markup2 = 1002,
		/// <summary>
		/// Illustration1
		/// </summary>
        Illustration1 = 1003,
		/// <summary>
		/// Illustration2
		/// </summary>
        Illustration2 = 1004,
		/// <summary>
		/// Illustration3
		/// </summary>
        Illustration3 = 1005,
		/// <summary>
		/// Presentation1
		/// </summary>
        Presentation1 = 1006
    }

	/// <summary>
	/// Projection modes.
	/// </summary>
	public enum ProjectionMode
	{
		/// <summary>
		/// Perspective
		/// </summary>
        Perspective = 0,
		/// <summary>
		/// Orthographic
		/// </summary>
        Orthographic = 1
    };
    
    /// <summary>
    /// Interface for a view.
    /// </summary>
	/// <remarks>A view defines position of a camera in world space.  View class also provides the
	/// ability for calculating pixel sizes, and worldtoWindow and viceVersa.</remarks>
    public interface IView
    {
		/// <summary>
		/// Gets or sets the position of the eyepoint.
		/// </summary>
		/// <value>The position.</value>
        Point3d Position { get;set;}

		/// <summary>
		/// Gets or sets the target of this view.
		/// </summary>
		/// <value>The target.</value>
        Point3d Target { get;set;}

		/// <summary>
		/// Gets the direction.
		/// </summary>
		/// <value>The direction.</value>
		Vector3d Direction { get;}

		/// <summary>
		/// Gets or sets the up direction.
		/// </summary>
		/// <value>The up.</value>
        Vector3d Up { get;set;}

		/// <summary>
		/// Gets or sets the width of the view.
		/// </summary>
		/// <value>The width.</value>
        double Width { get;set;}

		/// <summary>
		/// Gets or sets the height of the view.
		/// </summary>
		/// <value>The height.</value>
        double Height { get;set;}

		/// <summary>
		/// Gets or sets the projection.
		/// </summary>
		/// <value>The projection.</value>
        ProjectionMode Projection { get;set;}

		/// <summary>
		/// Gets or sets the near clip.
		/// </summary>
		/// <value>The near clip.</value>
        double NearClip { get;set;}

		/// <summary>
		/// Gets the safe near clip.  Use this value when clipping geometry.
		/// </summary>
		/// <value>The safe near clip.</value>
		double SafeNearClip {get;}
		
		/// <summary>
		/// Gets or sets the far clip.
		/// </summary>
		/// <value>The far clip.</value>
        double FarClip { get;set;}

		/// <summary>
		/// Gets or sets the dimensions of the view, in pixels.
		/// </summary>
		/// <value>The dimensions.</value>
        Size Dimensions { get;set;}

		/// <summary>
		/// Gets the view to world matrix.
		/// </summary>
		/// <value>The view to world.</value>
        Matrix3d ViewToWorld { get;}

		/// <summary>
		/// Gets the world to view matrix.
		/// </summary>
		/// <value>The world to view.</value>
        Matrix3d WorldToView { get;}

		/// <summary>
		/// Gets the view to normalized device matrix.
		/// </summary>
		/// <value>The view to normalized device.</value>
        Matrix3d ViewToNormalizedDevice { get;}

		/// <summary>
		/// Gets or sets the background of the view.
		/// </summary>
		/// <value>The background.</value>
        IBackground Background { get;set;}

        /// <summary>
        /// Returns the size in world space of a pixel at the given point
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        double GetPixelSize(Point3d pt);

        /// <summary>
        /// Returns the size in world space of a pixel at a given distance from the camera
        /// </summary>
        /// <param name="dDistance">The distance from the viewport to the point you are interested in.</param>
        /// <returns>A double indicating the pixel size in world units</returns>
        double GetPixelSize(double dDistance);
        /// <summary>
        /// Pixel sizes at the safe near and far clip depths, as floats, in contrast to the double
        /// GetPixelSize overloads.
        /// </summary>
        float SafeNearZPixelSize { get; }
        float FarZPixelSize { get; }

        /// <summary>
        /// WorldToWindow maps a world point to a 2D window point, and WindowToWorld maps back to a
        /// 3D point; the depth of that point is the implementation's choice.
        /// </summary>
        Point2d WorldToWindow(Point3d pt);
        Point3d WindowToWorld(Point2d ptWindow);

        /// <summary>
        /// After changing view state, call SetDirty; ClearDirty resets it once the view has been
        /// handled.
        /// </summary>
        void ClearDirty();
        void SetDirty();
    }
}
