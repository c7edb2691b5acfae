/*
 * Serializable mesh records: a face carries integer vertex indices, an optional material (RGBA
 * integers plus a texture string) and an opacity; XmlSerializer maps fields to attributes or
 * elements.
 */
using System.Collections;
using System.Xml.Serialization;

namespace SketchUpServer {


	[XmlRoot("MeshMaterial")]
	public class SketchUpMaterial {
		[XmlAttribute("R")]
		public int R;
		[XmlAttribute("G")]
		public int G;
		[XmlAttribute("B")]
		public int B;
		[XmlAttribute("A")]
		public int A;
		[XmlAttribute("Texture")]
		public string mTexture;


		#region Construction
		public SketchUpMaterial () {
			mTexture = null;
		}
		#endregion
	}

	[XmlRoot("MeshFace")]
	public class SketchUpFace {
		[XmlArray("Indices")]
		[XmlArrayItem("Index",typeof(int))]
		public ArrayList mIndices;
		[XmlElement("Material")]
	    public SketchUpMaterial mMaterial;
		[XmlAttribute("Opacity")]
		public float mOpacity;


		#region Construction
		public SketchUpFace () {

			mMaterial = null;

			// Starts empty, not null.
			mIndices = new ArrayList();
		}
		#endregion
	}

}
