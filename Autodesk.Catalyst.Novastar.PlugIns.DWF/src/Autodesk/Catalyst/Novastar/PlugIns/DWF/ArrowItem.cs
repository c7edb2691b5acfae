/*
 * Holds the drawing data of one annotation arrow: its placement matrix, fill and line colours,
 * border flag, 3D outline points, fill-triangle indices and border index lists. Initialize fills
 * every one of these fields from an Arrow in a single pass, and callers then read them back
 * through the getters. The integer index is the one field Initialize leaves alone, so it must be
 * set separately with setIndexInHoops. Dispose releases nothing itself.
 */
using System.Collections.Generic;
using System;
using Autodesk.Catalyst.Components.Annotations.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.DWF
{
    class ArrowItem : System.IDisposable
    {
		public ArrowItem() { }

        /// <summary>
        /// Takes the arrow as the trait system shows it: its placement, colours and border, and
        /// its shape's outline in the arrow's plane as points, the triangles that fill it and the
        /// point indices of each border line.
        /// </summary>
        public void Initialize(Autodesk.Catalyst.Components.Interfaces.Traits.TraitLayer traitLayer, Arrow arrow)
        {
            List<Autodesk.Catalyst.Components.Core.Math.Point2d> outline;
            List<List<int>> borders;
            List<int> triangles;
            // Fills all three out lists from one discretization, so the points, triangles and
            // borders set below share one vertex numbering.
            arrow.Shape.Profile.GetDiscretization(out outline, out borders, out triangles, 32);

            setArrowObject(arrow);
            setMatrix(arrow.Transform);
            setColor(arrow.FillColor);
            setLineColor(arrow.LineColor);
            // The stored flag is the inverse of the arrow's NoBorder, so it is true when a border
            // should be drawn.
            setHasBorder(!arrow.NoBorder);
            // Lifts each 2D point onto the z = 0 plane, so (1.5, 2) becomes (1.5, 2, 0).
            // ConvertAll keeps the order, so the triangle and border indices still name the same
            // vertices.
            setPoints(outline.ConvertAll(point => new Autodesk.Catalyst.Components.Core.Math.Point3d(point.x, point.y, 0)));
            setIndeces(triangles);
            setLinePointIndices(borders);
        }

    private Autodesk.Catalyst.Components.Core.Math.Matrix3d mMatrix;
    
	private System.Drawing.Color mColor;
    
	private System.Drawing.Color mLineColor;
    
	private bool mHasBorder;
    
	private Autodesk.Catalyst.Components.Annotations.Objects.Arrow mArrowObject;
    
	private System.Collections.Generic.List<Autodesk.Catalyst.Components.Core.Math.Point3d> mPoints;
    
	/// <summary>
	/// Starts at 0 and stays there until setIndexInHoops is called, because Initialize does not set
	/// it.
	/// </summary>
	private int mIndexInHoops;
    
	private System.Collections.Generic.List<int> mIndeces;
    
	private System.Collections.Generic.List<System.Collections.Generic.List<int>> mLinePointIndices;
        
        
        public void setIndexInHoops(int index)
        {
			mIndexInHoops = index;
		}
        
        public int indexInHoops()
        {
			return mIndexInHoops;
		}
        
        public void setMatrix(Autodesk.Catalyst.Components.Core.Math.Matrix3d matrix)
        {
			mMatrix = matrix;
		}
        
        public Autodesk.Catalyst.Components.Core.Math.Matrix3d matrix()
        {
			return mMatrix;
		}
        
        public void setColor(System.Drawing.Color color)
        {
			mColor = color;
		}
        
        public System.Drawing.Color color()
        {
			return mColor;
		}
        
        /// <summary>
        /// Stores the caller's list reference without copying it, so later changes to that list
        /// also show through points(). The other list setters behave the same way.
        /// </summary>
        public void setPoints(System.Collections.Generic.List<Autodesk.Catalyst.Components.Core.Math.Point3d> points)
        {
			mPoints = points;
		}
        
        public System.Collections.Generic.List<Autodesk.Catalyst.Components.Core.Math.Point3d> points()
        {
			return mPoints;
		}
        
        public void setIndeces(System.Collections.Generic.List<int> indeces)
        {
			mIndeces = indeces;
		}
        
        public System.Collections.Generic.List<int> indeces()
        {
			return mIndeces;
		}
        
        public void setLineColor(System.Drawing.Color color)
        {
			mLineColor = color;
		}
        
        public System.Drawing.Color lineColor()
        {
			return mLineColor;
		}
        
        public void setHasBorder(bool hasBorder)
        {
			mHasBorder = hasBorder;
		}
        
        public bool hasBorder()
        {
			return mHasBorder;
		}
        
        public void setLinePointIndices(System.Collections.Generic.List<System.Collections.Generic.List<int>> pointIndices)
        {
			mLinePointIndices = pointIndices;
		}
        
        public System.Collections.Generic.List<System.Collections.Generic.List<int>> linePointIndices()
        {
			return mLinePointIndices;
		}
        
        public void setArrowObject(Autodesk.Catalyst.Components.Annotations.Objects.Arrow arrow)
        {
			mArrowObject = arrow;
		}
        
        public Autodesk.Catalyst.Components.Annotations.Objects.Arrow arrowObject()
        {
			return mArrowObject;
		}
        
		/// <summary>
		/// Has no body here, so a derived class has to override it to release anything.
		/// </summary>
		protected virtual void Dispose(bool disposing) { }

		public void Dispose()
		{
			Dispose(true);
			// Calls Dispose(true) first, then tells the runtime to skip finalization of this
			// object.
			System.GC.SuppressFinalize(this);
		}
    }
}
