// Stand-in for the U3D SDK (IFX) behind the U3D translator (Novastar.PlugIns.U3D): its component system must be
// initialized before a scene is written or read; a scene is nodes placed by transforms, the model
// resources (meshes with a colour) they show, and motions (key frames of node transforms). The real
// SDK writes and reads binary .u3d files; this one writes a plain XML file of its own and reads back
// only such files.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace U3D
{
    public static class IFXCOM
    {
        public const int IFX_OK = 0;
        public const int IFX_E_NOT_INITIALIZED = unchecked((int)0x80000002);

        private static int sInitializations;

        public static bool Initialized
        {
            get { return sInitializations > 0; }
        }

        public static int Initialize()
        {
            sInitializations++;
            return IFX_OK;
        }

        public static int Uninitialize()
        {
            if (sInitializations == 0)
                return IFX_E_NOT_INITIALIZED;
            sInitializations--;
            return IFX_OK;
        }
    }

    public class U3DException : Exception
    {
        public U3DException(string message) : base(message) { }
    }

    public class U3DMesh
    {
        public U3DMesh(string name, float[] positions, int[] faces, Color color)
        {
            Name = name;
            Positions = positions;
            Faces = faces;
            Color = color;
        }

        public string Name { get; private set; }
        /// <summary>x, y, z of each position in turn.</summary>
        public float[] Positions { get; private set; }
        /// <summary>Three position indices a face.</summary>
        public int[] Faces { get; private set; }
        public Color Color { get; private set; }
    }

    public class U3DNode
    {
        public U3DNode(string name, string parent, double[] transform, string model)
        {
            Name = name;
            Parent = parent;
            Transform = transform;
            Model = model;
        }

        public string Name { get; private set; }
        /// <summary>The parent node's name; "" for the world.</summary>
        public string Parent { get; private set; }
        /// <summary>The 16 values of the node's matrix, row by row.</summary>
        public double[] Transform { get; private set; }
        /// <summary>The model resource the node shows; null for a group.</summary>
        public string Model { get; private set; }
    }

    public class U3DKeyFrame
    {
        public U3DKeyFrame(string node, double time, double[] transform, bool visible)
        {
            Node = node;
            Time = time;
            Transform = transform;
            Visible = visible;
        }

        public string Node { get; private set; }
        public double Time { get; private set; }
        public double[] Transform { get; private set; }
        public bool Visible { get; private set; }
    }

    public class U3DMotion
    {
        private readonly List<U3DKeyFrame> mKeyFrames = new List<U3DKeyFrame>();

        public U3DMotion(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public IList<U3DKeyFrame> KeyFrames { get { return mKeyFrames; } }
    }

    public class U3DScene
    {
        private readonly List<U3DMesh> mModels = new List<U3DMesh>();
        private readonly List<U3DNode> mNodes = new List<U3DNode>();
        private readonly List<U3DMotion> mMotions = new List<U3DMotion>();

        public IList<U3DMesh> Models { get { return mModels; } }
        public IList<U3DNode> Nodes { get { return mNodes; } }
        public IList<U3DMotion> Motions { get { return mMotions; } }

        public void Write(string fileName)
        {
            CheckInitialized();
            new XElement("U3D",
                mModels.Select(m => new XElement("Model", new XAttribute("name", m.Name), new XAttribute("color", m.Color.ToArgb()),
                    new XElement("Positions", Join(m.Positions)), new XElement("Faces", Join(m.Faces)))),
                mNodes.Select(n => new XElement("Node", new XAttribute("name", n.Name), new XAttribute("parent", n.Parent ?? ""),
                    new XAttribute("transform", Join(n.Transform)), n.Model != null ? new XAttribute("model", n.Model) : null)),
                mMotions.Select(motion => new XElement("Motion", new XAttribute("name", motion.Name),
                    motion.KeyFrames.Select(k => new XElement("Key", new XAttribute("node", k.Node),
                        new XAttribute("time", k.Time.ToString("R", CultureInfo.InvariantCulture)),
                        new XAttribute("transform", Join(k.Transform)), new XAttribute("visible", k.Visible))))))
                .Save(fileName);
        }

        public static U3DScene Read(string fileName)
        {
            CheckInitialized();
            XElement root;
            try
            {
                root = XElement.Load(fileName);
            }
            catch (System.Xml.XmlException)
            {
                throw new U3DException("Not a U3D file: " + fileName);
            }
            if (root.Name != "U3D")
                throw new U3DException("Not a U3D file: " + fileName);

            U3DScene scene = new U3DScene();
            foreach (XElement m in root.Elements("Model"))
                scene.mModels.Add(new U3DMesh((string)m.Attribute("name"), Split((string)m.Element("Positions"), float.Parse),
                    Split((string)m.Element("Faces"), int.Parse), Color.FromArgb((int)m.Attribute("color"))));
            foreach (XElement n in root.Elements("Node"))
                scene.mNodes.Add(new U3DNode((string)n.Attribute("name"), (string)n.Attribute("parent"),
                    Split((string)n.Attribute("transform"), double.Parse), (string)n.Attribute("model")));
            foreach (XElement motionElement in root.Elements("Motion"))
            {
                U3DMotion motion = new U3DMotion((string)motionElement.Attribute("name"));
                foreach (XElement k in motionElement.Elements("Key"))
                    motion.KeyFrames.Add(new U3DKeyFrame((string)k.Attribute("node"), double.Parse((string)k.Attribute("time"), CultureInfo.InvariantCulture),
                        Split((string)k.Attribute("transform"), double.Parse), (bool)k.Attribute("visible")));
                scene.mMotions.Add(motion);
            }
            return scene;
        }

        private static void CheckInitialized()
        {
            if (!IFXCOM.Initialized)
                throw new U3DException("The IFX component system is not initialized.");
        }

        private static string Join<T>(IEnumerable<T> values) where T : IFormattable
        {
            return string.Join(" ", values.Select(value => value.ToString(typeof(T) == typeof(int) ? null : "R", CultureInfo.InvariantCulture)));
        }

        private static T[] Split<T>(string text, Func<string, IFormatProvider, T> parse)
        {
            return (text ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(value => parse(value, CultureInfo.InvariantCulture)).ToArray();
        }
    }
}
