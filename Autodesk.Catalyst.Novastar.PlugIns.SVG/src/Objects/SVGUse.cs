/*
 * Writes the attributes of an SVG use element, which points at another element by id and places it
 * at x,y. Width and height default to -1, and a negative value leaves that attribute out entirely.
 */
using System.Globalization;
using System.Xml;

namespace Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects
{
	public class SVGUse : SVGElement
	{
		private string mIRI;

		private float mX;

		private float mY;

		private float mWidth;

		private float mHeight;

		public SVGUse(SVGFile file, string strIRI, float x = 0f, float y = 0f, float width = -1f, float height = -1f) : base("use", file)
		{
			this.mIRI = strIRI;
			this.mX = x;
			this.mY = y;
			this.mWidth = width;
			this.mHeight = height;
		}

		protected override void SaveAttributes(XmlWriter writer)
		{
			CultureInfo culture = new CultureInfo("en-US");
			// The IRI is expected as a bare id: "icon" is written as "#icon".
			writer.WriteAttributeString("xlink:href", "#" + this.mIRI);
			writer.WriteAttributeString("x", this.mX.ToString(culture));
			writer.WriteAttributeString("y", this.mY.ToString(culture));
			// Zero counts as set and is written; only negative sizes are skipped.
			if (this.mWidth >= 0f)
			{
				writer.WriteAttributeString("width", this.mWidth.ToString(culture));
			}
			if (this.mHeight >= 0f)
			{
				writer.WriteAttributeString("height", this.mHeight.ToString(culture));
			}
			// Style attributes are written after the reference and position attributes.
			base.SaveStyleInformation(writer);
		}
	}
}
