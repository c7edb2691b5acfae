/*
 * Limits selection to Line objects whose curve is a circular arc (CircArc3d), and exposes a shared
 * Instance for callers.
 */
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Novastar.Components.Dimensions.Selections
{
	public class RadiusDimensionSelectionMode : FilterSelectionMode
	{
		#region Constructors and Destructors

		public RadiusDimensionSelectionMode()
		{
		}

		#region Overrides

		public override bool IsAllowed(object pathEntry)
		{
			//Only allow Line Objects with a CircArc as the BaseCurve
			Line line = pathEntry as Line;
			if (line == null)
				return false;

			// A line with a null curve also fails this test and is rejected.
			if (!(line.Curve is CircArc3d))
				return false;

			return true;
		}

		#endregion

		#endregion

		public static RadiusDimensionSelectionMode Instance = new RadiusDimensionSelectionMode();
	}
}
