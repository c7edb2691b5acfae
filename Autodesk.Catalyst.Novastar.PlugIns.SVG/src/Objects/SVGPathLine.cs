/*
 * Produces an absolute SVG line-to command ending at TargetPoint, with en-US formatting so
 * coordinates use a dot as decimal separator.
 */
using System.Globalization;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects
{
	public class SVGPathLine : SVGPathElement
	{
		private const string mIdentify = "L";

		private Point2d mTargetPoint;

		public Point2d TargetPoint
		{
			get
			{
				return this.mTargetPoint;
			}
			set
			{
				this.mTargetPoint = value;
			}
		}

		public override string ExportString
		{
			get
			{
				CultureInfo culture = new CultureInfo("en-US");
				// A target of (10, 2.5) yields "L 10 2.5".
				return string.Concat(new string[]
				{
					"L ",
					this.mTargetPoint.x.ToString(culture),
					" ",
					this.mTargetPoint.y.ToString(culture)
				});
			}
		}
	}
}
