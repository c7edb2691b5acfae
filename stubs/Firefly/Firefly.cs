// Stand-in for the firefly publish engine (020): it keeps the scene that the publisher gives it
// (meshes, the nodes that place them in their parents, and a frame for each published snapshot) and
// writes it as the mobile scene (.fysc) or as the web's O3D scene with its page. It renders nothing;
// both files are plain XML and JSON of what was given.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace firefly_publish
{
    /// <summary>
    /// A triangle mesh: positions (x, y, z each), the corners of its triangles and its colour.
    /// </summary>
    public class SMesh
    {
        public SMesh(string name, float[] positions, int[] indices, Color color)
        {
            Name = name;
            Positions = positions;
            Indices = indices;
            Color = color;
        }

        public string Name { get; private set; }
        public float[] Positions { get; private set; }
        public int[] Indices { get; private set; }
        public Color Color { get; private set; }
    }

    /// <summary>
    /// A node placed in its parent (null for the top) by a row-major 4x4 transform, showing its meshes.
    /// </summary>
    public class CNode
    {
        private readonly List<SMesh> mMeshes = new List<SMesh>();

        public CNode(string name, CNode parent, double[] transform)
        {
            Name = name;
            Parent = parent;
            Transform = transform;
        }

        public string Name { get; private set; }
        public CNode Parent { get; private set; }
        public double[] Transform { get; private set; }
        public IList<SMesh> Meshes { get { return mMeshes; } }
    }

    /// <summary>
    /// A snapshot of the scene: when it is reached, how long it is held, and the nodes it hides.
    /// </summary>
    public class CFrame
    {
        private readonly List<CNode> mHidden = new List<CNode>();

        public CFrame(string name, double time, double duration, string description)
        {
            Name = name;
            Time = time;
            Duration = duration;
            Description = description ?? string.Empty;
        }

        public string Name { get; private set; }
        public double Time { get; private set; }
        public double Duration { get; private set; }
        public string Description { get; private set; }
        public IList<CNode> Hidden { get { return mHidden; } }
    }

    public class CScene
    {
        private readonly List<CNode> mNodes = new List<CNode>();
        private readonly List<CFrame> mFrames = new List<CFrame>();

        public string Title { get; set; }
        public IList<CNode> Nodes { get { return mNodes; } }
        public IList<CFrame> Frames { get { return mFrames; } }

        public int Triangles
        {
            get { return mNodes.SelectMany(node => node.Meshes).Sum(mesh => mesh.Indices.Length / 3); }
        }

        public int Vertices
        {
            get { return mNodes.SelectMany(node => node.Meshes).Sum(mesh => mesh.Positions.Length / 3); }
        }

        /// <summary>
        /// The mobile scene.
        /// </summary>
        public void Save(string fileName)
        {
            new XElement("Scene", new XAttribute("title", Title ?? string.Empty),
                mNodes.Select(node => new XElement("Node", new XAttribute("name", node.Name), new XAttribute("parent", node.Parent == null ? string.Empty : node.Parent.Name),
                    new XAttribute("transform", Join(node.Transform)),
                    node.Meshes.Select(mesh => new XElement("Mesh", new XAttribute("name", mesh.Name), new XAttribute("color", mesh.Color.ToArgb()),
                        new XElement("Positions", Join(mesh.Positions)), new XElement("Indices", Join(mesh.Indices)))))),
                mFrames.Select(frame => new XElement("Frame", new XAttribute("name", frame.Name), new XAttribute("time", frame.Time), new XAttribute("duration", frame.Duration),
                    new XAttribute("description", frame.Description), frame.Hidden.Select(node => new XElement("Hidden", node.Name))))).Save(fileName);
        }

        /// <summary>
        /// The web package: the O3D scene (scene.json) and the page that shows it (index.html).
        /// </summary>
        public void SaveO3D(string folder)
        {
            Directory.CreateDirectory(folder);
            StringBuilder json = new StringBuilder("{\"title\":" + Quote(Title) + ",\"nodes\":[");
            json.Append(string.Join(",", mNodes.Select(node => "{\"name\":" + Quote(node.Name) + ",\"parent\":" + Quote(node.Parent == null ? null : node.Parent.Name)
                + ",\"transform\":[" + Join(node.Transform, ",") + "],\"meshes\":[" + string.Join(",", node.Meshes.Select(mesh => "{\"name\":" + Quote(mesh.Name)
                + ",\"color\":[" + Join(new[] { mesh.Color.R / 255.0, mesh.Color.G / 255.0, mesh.Color.B / 255.0, mesh.Color.A / 255.0 }, ",")
                + "],\"positions\":[" + Join(mesh.Positions, ",") + "],\"indices\":[" + Join(mesh.Indices, ",") + "]}")) + "]}")));
            json.Append("],\"frames\":[");
            json.Append(string.Join(",", mFrames.Select(frame => "{\"name\":" + Quote(frame.Name) + ",\"time\":" + Join(new[] { frame.Time }, ",")
                + ",\"duration\":" + Join(new[] { frame.Duration }, ",") + ",\"description\":" + Quote(frame.Description)
                + ",\"hidden\":[" + string.Join(",", frame.Hidden.Select(node => Quote(node.Name))) + "]}")));
            json.Append("]}");
            File.WriteAllText(Path.Combine(folder, "scene.json"), json.ToString(), Encoding.UTF8);
            File.WriteAllText(Path.Combine(folder, "index.html"), "<html><head><title>" + System.Security.SecurityElement.Escape(Title ?? string.Empty)
                + "</title><script type=\"text/javascript\" src=\"o3djs/base.js\"></script></head><body><div id=\"o3d\" data-scene=\"scene.json\"></div></body></html>\n", Encoding.UTF8);
        }

        private static string Join<T>(IEnumerable<T> values, string separator = " ")
        {
            return string.Join(separator, values.Select(value => Convert.ToString(value, CultureInfo.InvariantCulture)));
        }

        private static string Quote(string text)
        {
            if (text == null)
                return "null";
            StringBuilder quoted = new StringBuilder("\"");
            foreach (char c in text)
            {
                if (c == '"' || c == '\\')
                    quoted.Append('\\').Append(c);
                else if (c < ' ')
                    quoted.AppendFormat("\\u{0:x4}", (int)c);
                else
                    quoted.Append(c);
            }
            return quoted.Append('"').ToString();
        }
    }
}
