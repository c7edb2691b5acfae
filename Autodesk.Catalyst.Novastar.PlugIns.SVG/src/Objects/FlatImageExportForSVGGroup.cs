/*
 * Converts line meshes from a 2D generator into SVG line, polyline and polygon elements, but adds
 * them as children of a group supplied by the caller instead of writing them to the file. It opens
 * and closes no tags, so the elements reach the output only when that group is saved. The scene
 * callbacks run in order: BeforeCompile starts compilation, BeginConsumption starts a frame with
 * this object as target, Consume records the view and generates each display list, and
 * EndConsumption ends the frame. Accept maps vertex positions from normalized device coordinates
 * to window pixels before it builds each element.
 */
using System;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Core.Math;
using System.Linq;

namespace Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects
{
    /// <summary>
    /// Addition exporter which provides required function to export flat image to exsist SVGGroup
    /// Without export flat image style information to SVG file.
    /// </summary>
    public class FlatImageExportForSVGGroup : IScalable2DTarget, ISceneConsumer
    {
        private Scalable2DGenerator _generator;
        private SVGFile mSVGFile;
        private TranslatorExportOptions _options;
        private IView _view;
        /// <summary>
        /// The caller's group, which collects every accepted element in arrival order; nothing here
        /// writes it out.
        /// </summary>
        private SVGGroup mSVGGeometryGroup;
        private SVGGroup mSVGGeometryGroupWithStyle;

        public FlatImageExportForSVGGroup(Scalable2DGenerator gen, TranslatorExportOptions options, SVGFile svgFile, SVGGroup svgGroup)
        {
            this._generator = gen;
            this._options = options;
            this.mSVGFile = svgFile;
            // The SVG file is used only as a constructor argument for new elements.
            this.mSVGGeometryGroup = svgGroup;
        }

        #region ISceneConsumer Members
        /// <summary>
        /// Init state, and collect all the scene list.
        /// </summary>
        void ISceneConsumer.BeforeCompile(Scene scene)
        {
            this._generator.BeginCompile(scene);
        }

        void ISceneConsumer.BeginConsumption()
        {
            // No group tags are opened here, because output goes into the caller's group.
            this._generator.BeginFrame(this);
        }

        void ISceneConsumer.EndConsumption()
        {
            this._generator.EndFrame();
        }

        /// <summary>
        /// Consume function, occurs in traverse the scene list.
        /// </summary>
        /// <param name="list"></param>
        public void Consume(DisplayList list)
        {
            // The view is recorded before generating, because NormalizedDeviceToWindow reads its
            // dimensions.
            this._view = list.Scene.View;
            this._generator.DepthLayer = 128;
            this._generator.Generate(list);
        }
        #endregion

        #region IScalable2DTarget Members

        /// <summary>
        /// Accept a line mesh, convert to SVG Element.
        /// </summary>
        /// <param name="mesh"></param>
        /// <returns></returns>
        public AcceptanceResult Accept(ILineMesh mesh)
        {
            if (mesh.Format == LineFormat.Segments)
            {
                // Index pairs form separate lines; with an odd count, the last index is dropped.
                int v_primitiveCount = mesh.Indices.Count() / 2;

                for (int i = 0; i < v_primitiveCount; ++i)
                {
                    int v_v1 = mesh.Indices[2 * i];
                    int v_v2 = mesh.Indices[2 * i + 1];

                    // Vertices are x,y,z triples in Positions; only x and y are kept.
                    Point2d v_p1_NDC = new Point2d(mesh.Positions[3 * v_v1], mesh.Positions[3 * v_v1 + 1]);
                    Point2d v_p2_NDC = new Point2d(mesh.Positions[3 * v_v2], mesh.Positions[3 * v_v2 + 1]);

                    Point2d v_p1 = NormalizedDeviceToWindow(v_p1_NDC);
                    Point2d v_p2 = NormalizedDeviceToWindow(v_p2_NDC);

                    SVGLine v_line = new SVGLine((float)v_p1.x, (float)v_p1.y,
                        (float)v_p2.x, (float)v_p2.y, mSVGFile);
                    v_line.SavingStyleInformation = false;
                    v_line.Container = mSVGGeometryGroup;
                    // AddElement also sets Container to the group, so the previous assignment is
                    // repeated there.
                    mSVGGeometryGroup.AddElement(v_line);
                }
            }
            else if (mesh.Format == LineFormat.Strip)
            {
                SVGElement v_element = null;
                int v_primitiveCount = mesh.Indices.Count();
                // Holds the number of indices: fewer than 2 returns Ignored, and exactly 2 makes
                // one line.
                if (v_primitiveCount < 3)
                {
                    if (v_primitiveCount < 2)
                    {
                        // Just ignore for SVG
                        return AcceptanceResult.Ignored;
                    }
                    // Line
                    Point2d v_p1_NDC = new Point2d(mesh.Positions[3 * mesh.Indices[0]], mesh.Positions[3 * mesh.Indices[0] + 1]);
                    Point2d v_p2_NDC = new Point2d(mesh.Positions[3 * mesh.Indices[1]], mesh.Positions[3 * mesh.Indices[1] + 1]);

                    Point2d v_p1 = NormalizedDeviceToWindow(v_p1_NDC);
                    Point2d v_p2 = NormalizedDeviceToWindow(v_p2_NDC);

                    v_element = new SVGLine((float)v_p1.x, (float)v_p1.y,
                        (float)v_p2.x, (float)v_p2.y, mSVGFile);
                    v_element.SavingStyleInformation = false;
                }
                else
                {
                    // Line strip or closed
                    int v_firstIndex = mesh.Indices[0];
                    int v_lastIndex = mesh.Indices[v_primitiveCount - 1];

                    bool v_isClosed = false;
                    // Equal first and last indices mean a closed loop, so 2,5,8,2 gives a polygon
                    // through 2,5,8.
                    if (v_firstIndex == v_lastIndex)
                    {
                        v_isClosed = true;
                        v_element = new SVGPolygon(mSVGFile);
                        v_element.SavingStyleInformation = false;
                        v_element.StrokeColor = System.Drawing.Color.Black;
                    }
                    else
                    {
                        v_isClosed = false;
                        v_element = new SVGPolyline(mSVGFile);
                        v_element.SavingStyleInformation = false;
                        v_element.StrokeColor = System.Drawing.Color.Black;
                    }

                    // Counts the vertices handled, so a closed loop stops before its repeated last
                    // vertex.
                    int index = 0;
                    foreach (int i in mesh.Indices)
                    {
                        // v_vertex_NDC - Position in Normalized device coordinates.
                        Point2d v_vertex_NDC = new Point2d(mesh.Positions[3 * i], mesh.Positions[3 * i + 1]);
                        Point2d v_vertex = NormalizedDeviceToWindow(v_vertex_NDC);
                        if (v_isClosed)
                        {
                            if (index == v_primitiveCount - 1)
                            {
                                break;
                            }
                            else
                            {
                                ((SVGPolygon)v_element).AddPoint(v_vertex);
                            }
                        }
                        else
                        {
                            ((SVGPolyline)v_element).AddPoint(v_vertex);
                        }
                        index++;
                    }
                }

                // The strip element joins the group after any earlier elements.
                v_element.Container = mSVGGeometryGroup;
                mSVGGeometryGroup.AddElement(v_element);
            }
            else
            {
                // Any other format is ignored and nothing is added.
                return AcceptanceResult.Ignored;
            }

            return AcceptanceResult.Accepted;
        }

        /// <summary>
        /// Triangle meshes, transforms and single segments add nothing to the group.
        /// </summary>
        public AcceptanceResult Accept(ITriangleMesh mesh)
        {
            return AcceptanceResult.Ignored;
        }

        public AcceptanceResult Accept(Matrix3d transform)
        {
            return AcceptanceResult.Ignored;
        }

        public AcceptanceResult AcceptSegment(Point3d begin, Point3d end)
        {
            return AcceptanceResult.Ignored;
        }
        #endregion

        /// <summary>
        /// Converts a point from normalized device space to Window device space.
        /// </summary>
        private Point2d NormalizedDeviceToWindow(Point2d point)
        {
            Point2d result = Point2d.kOrigin;
            // NDC -1..1 maps to 0..width with y flipped; with height 600, y = 0.5 gives 0.5 * 0.5
            // * 600 = 150.
            result.x = 0.5 * (1.0 + point.x) * _view.Dimensions.Width;
            result.y = 0.5 * (1.0 - point.y) * _view.Dimensions.Height;
            return result;
        }
    }


}
