// Stand-in for the renderer: hands the lines and triangles of a scene, in the normalized device space of
// the scene's view, to a two-dimensional target (an exporter), as the renderer's vector output would.
// Nothing is drawn.

using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using DisplayScene = Autodesk.Catalyst.Components.Display.Scene.Scene;

namespace Autodesk.Catalyst.Components.Display.Renderer
{
    /// <summary>
    /// Takes the display lists of a scene, one frame at a time.
    /// </summary>
    public interface ISceneConsumer
    {
        void BeforeCompile(DisplayScene scene);

        void BeginConsumption();

        void Consume(DisplayList list);

        void EndConsumption();
    }

    public class Scalable2DGenerator
    {
        private DisplayScene mScene;
        private IScalable2DTarget mTarget;

        public byte DepthLayer { get; set; }

        public void BeginCompile(DisplayScene scene)
        {
            mScene = scene;
        }

        public void BeginFrame(IScalable2DTarget target)
        {
            mTarget = target;
        }

        public void EndFrame()
        {
            mTarget = null;
        }

        /// <summary>
        /// Gives the target each visible mesh of the list's scene and of its items.
        /// </summary>
        public void Generate(DisplayList list)
        {
            if (mTarget == null || list == null)
            {
                return;
            }
            DisplayScene scene = list.Scene ?? mScene;
            Matrix3d worldToDevice = scene != null && scene.View != null
                ? scene.View.ViewToNormalizedDevice * scene.View.WorldToView : Matrix3d.Identity;
            if (scene != null)
            {
                Generate(scene.TopNode, worldToDevice);
            }
            foreach (DisplayListItem item in list.Items)
            {
                Emit(item.Geometry, worldToDevice);
            }
            foreach (DisplayList inner in list.Lists)
            {
                Generate(inner);
            }
        }

        private void Generate(Node node, Matrix3d parentToDevice)
        {
            VisibilityAttribute visibility = node.Attributes.VisibilityAttribute;
            if (visibility != null && !visibility.Visible)
            {
                return;
            }
            Matrix3d toDevice = parentToDevice * node.Attributes.Transform;
            Instance instance = node as Instance;
            if (instance != null)
            {
                Emit(instance.Geometry, toDevice);
            }
            Group group = node as Group;
            if (group != null)
            {
                foreach (Node child in group.GetChildrenList())
                {
                    Generate(child, toDevice);
                }
            }
        }

        private void Emit(Geometry.Geometry geometry, Matrix3d toDevice)
        {
            BaseMesh mesh = geometry as BaseMesh;
            if (mesh == null || !mesh.HasPositions)
            {
                return;
            }
            float[] positions = new float[mesh.Positions.Length];
            for (int i = 0; i + 2 < positions.Length; i += 3)
            {
                Point3d p = toDevice.transform(new Point3d(mesh.Positions[i], mesh.Positions[i + 1], mesh.Positions[i + 2]));
                positions[i] = (float)p.x;
                positions[i + 1] = (float)p.y;
                positions[i + 2] = (float)p.z;
            }
            Lines lines = mesh as Lines;
            if (lines != null)
            {
                Lines copy = new Lines(lines._StorageProvider, lines.Format, lines.PrimitiveCount, positions, lines.Indices);
                copy.Colors = lines.Colors;
                mTarget.Accept(copy);
                return;
            }
            Triangles triangles = mesh as Triangles;
            if (triangles != null)
            {
                Triangles copy = new Triangles(triangles._StorageProvider, triangles.Format);
                copy.Positions = positions;
                copy.Indices = triangles.Indices;
                copy.PrimitiveCount = triangles.PrimitiveCount;
                copy.Colors = triangles.Colors;
                copy.TwoSided = triangles.TwoSided;
                mTarget.Accept(copy);
            }
        }
    }
}
