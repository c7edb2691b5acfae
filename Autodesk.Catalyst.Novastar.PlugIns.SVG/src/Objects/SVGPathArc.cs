/*
 * Builds the text of a relative SVG elliptical arc command (lowercase "a") from two radii, a
 * direction flag and an offset from the arc's start to its end. The numbers are formatted with the
 * en-US culture so decimals always use a dot, whatever the machine's locale. The x-axis rotation
 * and the large-arc flag are always written as 0.
 */
using System.Globalization;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects
{
	internal class SVGPathArc : SVGPathElement
	{
		private const string mIdentify = "a";

		private float mLongRadius;

		private float mShortRadius;

		private bool mClockwise;

		private Vector2d mStart2End;

		public float LongRadius
		{
			get
			{
				return this.mLongRadius;
			}
			set
			{
				this.mLongRadius = value;
			}
		}

		public float ShortRadius
		{
			get
			{
				return this.mShortRadius;
			}
			set
			{
				this.mShortRadius = value;
			}
		}

		public bool Clockwise
		{
			get
			{
				return this.mClockwise;
			}
			set
			{
				this.mClockwise = value;
			}
		}

		public Vector2d Start2End
		{
			get
			{
				return this.mStart2End;
			}
			set
			{
				this.mStart2End = value;
			}
		}

		public override string ExportString
		{
			get
			{
				CultureInfo culture = new CultureInfo("en-US");
				// When Clockwise is true the sweep flag is "0", otherwise "1". For example, radii
				// 2.5 and 1, Clockwise true and offset (3,-4) give "a2.5,1 0 0,0 3,-4".
				return string.Concat(new string[]
				{
					"a",
					this.mLongRadius.ToString(culture),
					",",
					this.mShortRadius.ToString(culture),
					" 0 0,",
					this.mClockwise ? "0" : "1",
					" ",
					this.mStart2End.x.ToString(culture),
					",",
					this.mStart2End.y.ToString(culture)
				});
			}
		}
	}
}
