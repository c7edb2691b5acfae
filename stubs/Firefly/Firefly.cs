// Stand-in for the firefly publish engine (Novastar.PlugIns.Firefly): it keeps the scene that the plug-in's native half gives it
// (meshes, the nodes that place them in their parents, their motion and visibility in each frame, a frame for
// each published snapshot with its camera, the annotations and arrows) and writes it as the mobile scene
// (.fysc) or as the web's O3D scene with its page. It renders nothing; both files are plain XML and JSON of
// what was given. The engine's native types are held through pointers: opaque blocks of one handle to the
// scene's object they stand for (CScene, CNode, SMesh, SAnnotationKey, CPartData, TextureUtility, CMaterial),
// or plain structs of values (STransform, SMaterial, the frames of the firefly namespace).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Linq;

namespace firefly_publish
{
    /// <summary>
    /// The objects behind the opaque blocks: a block holds one handle to its object.
    /// </summary>
    public static unsafe class Native
    {
        public static T* New<T>(object target) where T : unmanaged
        {
            T* block = (T*)Marshal.AllocHGlobal(Math.Max(sizeof(T), IntPtr.Size));
            *(IntPtr*)block = target == null ? IntPtr.Zero : GCHandle.ToIntPtr(GCHandle.Alloc(target));
            return block;
        }

        public static TTarget Get<TTarget>(void* block) where TTarget : class
        {
            if (block == null || *(IntPtr*)block == IntPtr.Zero)
                return null;
            return GCHandle.FromIntPtr(*(IntPtr*)block).Target as TTarget;
        }

        public static void Delete(void* block)
        {
            if (block == null)
                return;
            if (*(IntPtr*)block != IntPtr.Zero)
                GCHandle.FromIntPtr(*(IntPtr*)block).Free();
            Marshal.FreeHGlobal((IntPtr)block);
        }
    }

    [StructLayout(LayoutKind.Sequential)] public struct CScene { private IntPtr mHandle; }
    [StructLayout(LayoutKind.Sequential)] public struct CNode { private IntPtr mHandle; }
    [StructLayout(LayoutKind.Sequential)] public struct SMesh { private IntPtr mHandle; }
    [StructLayout(LayoutKind.Sequential)] public struct SAnnotationKey { private IntPtr mHandle; }

    /// <summary>
    /// A transform: a row-major 4x4 matrix.
    /// </summary>
    public unsafe struct STransform
    {
        public fixed double Matrix[16];
    }

    /// <summary>
    /// A material: its colours (ARGB) and opacity.
    /// </summary>
    public struct SMaterial
    {
        public int Ambient;
        public int Diffuse;
        public int Specular;
        public int Emissive;
        public float Glossiness;
        public float Opacity;
    }

    /// <summary>
    /// A triangle mesh: positions (x, y, z each), the corners of its triangles and its colour.
    /// </summary>
    public class FireflyMesh
    {
        public FireflyMesh(string name, float[] positions, int[] indices, Color color)
        {
            Name = name;
            Positions = positions;
            Indices = indices;
            Color = color;
        }

        public string Name { get; private set; }
        public float[] Positions { get; private set; }
        public int[] Indices { get; private set; }
        public Color Color { get; set; }
    }

    /// <summary>
    /// A node placed in its parent (null for the top) by a row-major 4x4 transform, showing its meshes;
    /// the frames it is hidden in and its transforms and colours of given frames.
    /// </summary>
    public class FireflyNode
    {
        public FireflyNode(string name, FireflyNode parent, double[] transform)
        {
            Name = name;
            Parent = parent;
            Transform = transform;
            Meshes = new List<FireflyMesh>();
            Motion = new SortedDictionary<int, double[]>();
            Colors = new SortedDictionary<int, Color>();
        }

        public string Name { get; private set; }
        public FireflyNode Parent { get; private set; }
        public double[] Transform { get; private set; }
        public IList<FireflyMesh> Meshes { get; private set; }
        public IDictionary<int, double[]> Motion { get; private set; }
        public IDictionary<int, Color> Colors { get; private set; }
    }

    /// <summary>
    /// A snapshot of the scene: when it is reached, how long it is held, the nodes it hides and its camera
    /// (eye, target and up vector).
    /// </summary>
    public class FireflyFrame
    {
        public FireflyFrame(string name, double time, double duration, string description)
        {
            Name = name;
            Time = time;
            Duration = duration;
            Description = description ?? string.Empty;
            Hidden = new List<FireflyNode>();
        }

        public string Name { get; private set; }
        public double Time { get; private set; }
        public double Duration { get; private set; }
        public string Description { get; private set; }
        public IList<FireflyNode> Hidden { get; private set; }
        public double[] Camera { get; set; }
    }

    /// <summary>
    /// An annotation: its text, its shape and end style codes, the node it is attached to, where it
    /// stands, and the frames it shows in.
    /// </summary>
    public class FireflyAnnotation
    {
        public string Text { get; set; }
        public int Shape { get; set; }
        public int EndStyle { get; set; }
        public FireflyNode Node { get; set; }
        public double[] Position { get; set; }
        public Size Size { get; set; }
        public SortedSet<int> Frames = new SortedSet<int>();
    }

    /// <summary>
    /// An arrow: its kind and colour, placed by its transform in each frame it shows in.
    /// </summary>
    public class FireflyArrow
    {
        public string Name { get; set; }
        public int Color { get; set; }
        public SortedDictionary<int, double[]> Frames = new SortedDictionary<int, double[]>();
    }

    /// <summary>
    /// The parts' geometry, kept by part.
    /// </summary>
    public class FireflyPartData
    {
        public Dictionary<string, List<FireflyMesh>> Parts = new Dictionary<string, List<FireflyMesh>>();
    }

    public class FireflyScene
    {
        public FireflyScene()
        {
            Nodes = new List<FireflyNode>();
            Frames = new List<FireflyFrame>();
            Annotations = new List<FireflyAnnotation>();
            Arrows = new List<FireflyArrow>();
        }

        public string Title { get; set; }
        public IList<FireflyNode> Nodes { get; private set; }
        public IList<FireflyFrame> Frames { get; private set; }
        public IList<FireflyAnnotation> Annotations { get; private set; }
        public IList<FireflyArrow> Arrows { get; private set; }

        public int Triangles
        {
            get { return Nodes.SelectMany(node => node.Meshes).Sum(mesh => mesh.Indices.Length / 3); }
        }

        public int Vertices
        {
            get { return Nodes.SelectMany(node => node.Meshes).Sum(mesh => mesh.Positions.Length / 3); }
        }

        /// <summary>
        /// The mobile scene.
        /// </summary>
        public void Save(string fileName)
        {
            new XElement("Scene", new XAttribute("title", Title ?? string.Empty),
                Nodes.Select(node => new XElement("Node", new XAttribute("name", node.Name), new XAttribute("parent", node.Parent == null ? string.Empty : node.Parent.Name),
                    new XAttribute("transform", Join(node.Transform)),
                    node.Meshes.Select(mesh => new XElement("Mesh", new XAttribute("name", mesh.Name), new XAttribute("color", mesh.Color.ToArgb()),
                        new XElement("Positions", Join(mesh.Positions)), new XElement("Indices", Join(mesh.Indices)))),
                    node.Motion.Select(motion => new XElement("Motion", new XAttribute("frame", motion.Key), new XAttribute("transform", Join(motion.Value)))),
                    node.Colors.Select(color => new XElement("Color", new XAttribute("frame", color.Key), new XAttribute("color", color.Value.ToArgb()))))),
                Frames.Select(frame => new XElement("Frame", new XAttribute("name", frame.Name), new XAttribute("time", frame.Time), new XAttribute("duration", frame.Duration),
                    new XAttribute("description", frame.Description), frame.Camera == null ? null : new XAttribute("camera", Join(frame.Camera)),
                    frame.Hidden.Select(node => new XElement("Hidden", node.Name)))),
                Annotations.Select(annotation => new XElement("Annotation", new XAttribute("text", annotation.Text ?? string.Empty), new XAttribute("shape", annotation.Shape),
                    new XAttribute("endStyle", annotation.EndStyle), new XAttribute("node", annotation.Node == null ? string.Empty : annotation.Node.Name),
                    new XAttribute("position", Join(annotation.Position ?? new double[0])), new XAttribute("size", annotation.Size.Width + " " + annotation.Size.Height),
                    new XAttribute("frames", Join(annotation.Frames)))),
                Arrows.Select(arrow => new XElement("Arrow", new XAttribute("name", arrow.Name ?? string.Empty), new XAttribute("color", arrow.Color),
                    arrow.Frames.Select(frame => new XElement("Frame", new XAttribute("index", frame.Key), new XAttribute("transform", Join(frame.Value))))))).Save(fileName);
        }

        /// <summary>
        /// The web package: the O3D scene (scene.json) and the page that shows it (index.html).
        /// </summary>
        public void SaveO3D(string folder)
        {
            Directory.CreateDirectory(folder);
            StringBuilder json = new StringBuilder("{\"title\":" + Quote(Title) + ",\"nodes\":[");
            json.Append(string.Join(",", Nodes.Select(node => "{\"name\":" + Quote(node.Name) + ",\"parent\":" + Quote(node.Parent == null ? null : node.Parent.Name)
                + ",\"transform\":[" + Join(node.Transform, ",") + "],\"meshes\":[" + string.Join(",", node.Meshes.Select(mesh => "{\"name\":" + Quote(mesh.Name)
                + ",\"color\":[" + Join(new[] { mesh.Color.R / 255.0, mesh.Color.G / 255.0, mesh.Color.B / 255.0, mesh.Color.A / 255.0 }, ",")
                + "],\"positions\":[" + Join(mesh.Positions, ",") + "],\"indices\":[" + Join(mesh.Indices, ",") + "]}"))
                + "],\"motion\":{" + string.Join(",", node.Motion.Select(motion => Quote(motion.Key.ToString(CultureInfo.InvariantCulture)) + ":[" + Join(motion.Value, ",") + "]")) + "}}")));
            json.Append("],\"frames\":[");
            json.Append(string.Join(",", Frames.Select(frame => "{\"name\":" + Quote(frame.Name) + ",\"time\":" + Join(new[] { frame.Time }, ",")
                + ",\"duration\":" + Join(new[] { frame.Duration }, ",") + ",\"description\":" + Quote(frame.Description)
                + ",\"camera\":" + (frame.Camera == null ? "null" : "[" + Join(frame.Camera, ",") + "]")
                + ",\"hidden\":[" + string.Join(",", frame.Hidden.Select(node => Quote(node.Name))) + "]}")));
            json.Append("],\"annotations\":[");
            json.Append(string.Join(",", Annotations.Select(annotation => "{\"text\":" + Quote(annotation.Text) + ",\"shape\":" + annotation.Shape + ",\"endStyle\":" + annotation.EndStyle
                + ",\"node\":" + Quote(annotation.Node == null ? null : annotation.Node.Name) + ",\"position\":[" + Join(annotation.Position ?? new double[0], ",")
                + "],\"frames\":[" + Join(annotation.Frames, ",") + "]}")));
            json.Append("],\"arrows\":[");
            json.Append(string.Join(",", Arrows.Select(arrow => "{\"name\":" + Quote(arrow.Name) + ",\"frames\":{" + string.Join(",", arrow.Frames.Select(frame => Quote(frame.Key.ToString(CultureInfo.InvariantCulture)) + ":[" + Join(frame.Value, ",") + "]")) + "}}")));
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

namespace firefly
{
    /// <summary>
    /// An annotation's key in a frame: whether it shows there.
    /// </summary>
    public struct CFrame
    {
        public int Index;
        public bool Visible;
    }

    /// <summary>
    /// A node's visibility in a frame.
    /// </summary>
    public struct COccluderFrame
    {
        public int Index;
        public bool Visible;
    }

    /// <summary>
    /// A node's transform in a frame.
    /// </summary>
    public unsafe struct CStaticTransformFrame
    {
        public int Index;
        public firefly_publish.STransform* Transform;
    }

    /// <summary>
    /// A node's material in a frame.
    /// </summary>
    public unsafe struct CMaterialFrame
    {
        public int Index;
        public firefly_publish.SMaterial* Material;
    }

    /// <summary>
    /// An arrow's placement in a frame.
    /// </summary>
    public struct CPolyLineAnimator
    {
        public int Index;
        public firefly_publish.STransform Transform;
    }
}

namespace std
{
    /// <summary>
    /// The runtime's vector: a list of values, behind one handle.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct vector<T> where T : unmanaged
    {
        private IntPtr mHandle;

        public static vector<T>* New()
        {
            return firefly_publish.Native.New<vector<T>>(new List<T>());
        }

        public static List<T> Items(vector<T>* vector)
        {
            return firefly_publish.Native.Get<List<T>>(vector);
        }

        public static void Delete(vector<T>* vector)
        {
            firefly_publish.Native.Delete(vector);
        }
    }
}

/// <summary>
/// The engine's counted reference to one of its objects.
/// </summary>
public unsafe struct ptr_ref<T> where T : unmanaged
{
    public T* Pointer;
}

/// <summary>
/// The part geometry the engine shares between the nodes that show it.
/// </summary>
[StructLayout(LayoutKind.Sequential)] public struct CPartData { private IntPtr mHandle; }

/// <summary>
/// The engine's converter of images to its textures.
/// </summary>
[StructLayout(LayoutKind.Sequential)] public struct TextureUtility { private IntPtr mHandle; }

/// <summary>
/// The engine's material of a mesh.
/// </summary>
[StructLayout(LayoutKind.Sequential)] public struct CMaterial { private IntPtr mHandle; }
