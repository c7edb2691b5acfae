/*
 * Defines the XML layout of the converter's dump, which SketchUpImporter reads with XmlSerializer.
 * A model holds a flat list of components and one root instance. Each component holds bodies and
 * child instances, and instances refer to their component by the string in MeshComponentId rather
 * than by nesting. Bodies carry flat float lists whose triples the importer reads as vertices,
 * normals and homogeneous UVs.
 */
using System;
using System.Xml.Serialization;
using System.Collections;

namespace SketchUpServer
{
    #region Root
    /// <summary>
    /// Because this is the type given to XmlSerializer, this root name is what the dump's document
    /// element must be.
    /// </summary>
    [XmlRoot("MeshComponentInstance")]
    public class SketchUpModel
    {
        public SketchUpModel()
        {
            mComponents = new ArrayList();
            mRoot = null;
        }

        /// <summary>
        /// Components are read from the "MeshComponent" array, with each item named
        /// "TransformationCoordinate".
        /// </summary>
        [XmlArray("MeshComponent")]
        [XmlArrayItem("TransformationCoordinate", typeof(SketchUpComponent))]
        public ArrayList mComponents = null;

        [XmlElement("MeshComponentInstance")]
        public SketchUpComponentInstance mRoot = null;
    }
    #endregion

    #region MeshComponentInstance
    [XmlRoot("MeshComponentInstance")]
    public class SketchUpComponentInstance
    {
        public SketchUpComponentInstance()
        {
            mTransform = new ArrayList();
        }

        [XmlElement("MeshComponentId")]
        public string mComponentID = null;

        /// <summary>
        /// Sixteen doubles are applied as a row-major matrix; any other count makes the importer
        /// use the identity.
        /// </summary>
        [XmlArrayItem("TransformationCoordinate", typeof(double))]
        [XmlArray("Transformation")]
        public ArrayList mTransform = null;

        [XmlAttribute("Name")]
        public string mName = null;

        [XmlElement("Material")]
        public SketchUpMaterial mMaterial = null;

        /// <summary>
        /// Defaults to fully opaque when the dump has no Opacity attribute.
        /// </summary>
        [XmlAttribute("Opacity")]
        public float mOpacity = 1;

        /// <summary>
        /// Defaults to visible; only a false value makes the importer save a visibility override.
        /// </summary>
        [XmlElement("Visibility")]
        public bool mVisibility = true;
    }
    #endregion

    #region MeshComponent
    [XmlRoot("MeshComponent")]
    public class SketchUpComponent
    {
        public SketchUpComponent()
        {
            mBodies = new ArrayList();
            mComponentInstances = new ArrayList();
            // Each new component gets a fresh GUID string as its ID; a MeshComponentId element in
            // the dump replaces it during deserialization.
            mID = Guid.NewGuid().ToString();
        }

        [XmlArray("Bodies")]
        [XmlArrayItem("Body", typeof(SketchUpBody))]
        public ArrayList mBodies = null;

        [XmlArrayItem("ComponentInstance", typeof(SketchUpComponentInstance))]
        [XmlArray("ComponentInstances")]
        public ArrayList mComponentInstances = null;

        [XmlAttribute("Name")]
        public string mName = null;

        [XmlElement("MeshComponentId")]
        public string mID = null;
    }
    #endregion

    #region MeshBody
    [XmlRoot("MeshBody")]
    public class SketchUpBody
    {
        public SketchUpBody()
        {
            mFaces = new ArrayList();
            mVertices = new ArrayList();
            mNormals = new ArrayList();
            mUVs = new ArrayList();
        }

        [XmlArray("Faces")]
        [XmlArrayItem("Face", typeof(SketchUpFace))]
        public ArrayList mFaces = null;		// SketchUpFace

        /// <summary>
        /// x, y, z of each vertex in turn; face indices count whole vertices, not single floats.
        /// </summary>
        [XmlArrayItem("VertexCoordinate", typeof(float))]
        [XmlArray("Vertices")]
        public ArrayList mVertices = null;		// float

        [XmlArray("Normals")]
        [XmlArrayItem("NormalCoordinate", typeof(float))]
        public ArrayList mNormals = null;		// float

        /// <summary>
        /// Three values per entry; the importer divides the first two by the third.
        /// </summary>
        [XmlArray("UVs")]
        [XmlArrayItem("UVCoordinate", typeof(float))]
        public ArrayList mUVs = null;	// float
    }
    #endregion
}
