using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Modifiers
{
	/// <summary>
	/// Provides all geometry and graphics to the WitnessLineModifierComponent needed for Graphics
	/// </summary>
	class WitnessLineModifierComponentGraphics
    {
		/// <summary>
		/// DEFAULTSIZE
		/// </summary>
		internal static readonly Double DEFAULTSIZE = 6;

		private List<Geometry> mSphereGeometryList;
				
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="storageProvider">The storage provider to be used when creating display goemetry</param>
		public WitnessLineModifierComponentGraphics(IStorageProvider storageProvider)
        {
			mSphereGeometryList = new List<Geometry>();
			
			// Built at the origin; placement at the handle's position is left to whoever draws it.
			Triangles circle = Geometry.CreateSphere(storageProvider, new Point3d(0, 0, 0), DEFAULTSIZE);
			// Two-sided so the sphere renders even when its back faces point toward the viewer.
			circle.TwoSided = true;
			mSphereGeometryList.Add(circle);
		}

		/// <summary>
		/// Gets the list of geometry
		/// </summary>
		public List<Geometry> Sphere
		{
			get { return mSphereGeometryList; }
		}
    }
}
