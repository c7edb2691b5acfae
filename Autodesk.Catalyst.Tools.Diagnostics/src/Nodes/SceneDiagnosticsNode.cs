/*
 * Supplies the "Scene" branch of a diagnostics tree and a set of test operations run against the
 * active model document. LoadChildren rebuilds the child nodes from the active sheet's scene each
 * time, then appends the viewport nodes kept in mViewports so they survive a reload. Viewport
 * nodes are added through OnDemoViewport and dropped through Remove. The other operations add test
 * content under the scene's top node (a labelled quadrant grid or an 8x8x8 set of boxes) or strip
 * render-style attributes recursively, and each then asks the document to redraw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Interfaces.Display;
using System.Windows.Forms;
using Attribute = Autodesk.Catalyst.Components.Display.Attributes.Attribute;

namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
    public class SceneDiagnosticsNode : DiagnosticsNode
    {
        /// <summary>
        /// LoadChildren clears Nodes but not this list, so these viewport nodes are added back
        /// after every reload.
        /// </summary>
        private List<ViewportDiagnosticNode> mViewports = new List<ViewportDiagnosticNode>();

        public SceneDiagnosticsNode()
            : base("Scene")
        {
        }

        public override void LoadChildren()
        {
            // When Document is not a ModelDocument, the branch is left empty.
            Nodes.Clear();
            ModelDocument md = Document as ModelDocument;
            if (md != null)
            {
                SceneNodeDiagnosticsNode nodes = new SceneNodeDiagnosticsNode(md.ActiveModelSheet.Scene.TopNode);
                nodes.Text = "Graph Root";
                Nodes.Add(nodes);

                SceneTreeNodeDiagnosticsNode tnodes = new SceneTreeNodeDiagnosticsNode(md.ActiveModelSheet.Scene.TreeNode);
                tnodes.Text = "Tree Root";
                Nodes.Add(tnodes);

                SceneStatisticsDiagnosticsNode stats = new SceneStatisticsDiagnosticsNode();
                Nodes.Add(stats);

                AttributeGroupsDiagnosticNode groups = new AttributeGroupsDiagnosticNode(md.ActiveModelSheet.Scene);
                Nodes.Add(groups);

                foreach (ViewportDiagnosticNode viewport in mViewports)
                    Nodes.Add(viewport);

            }
        }

        /// <summary>
        /// Each operation pairs resource or literal display text with a handler on this node, and
        /// the base operations come first in the list.
        /// </summary>
        public override void GetOperations(List<DiagnosticNodeOperation> operations)
        {
            base.GetOperations(operations);
            {
                DiagnosticNodeOperation op = new DiagnosticNodeOperation();
                op.DisplayText = Properties.Resources.CreateTestViewport;
                op.Callback = OnDemoViewport;
                operations.Add(op);
            }
            {
                DiagnosticNodeOperation op = new DiagnosticNodeOperation();
                op.DisplayText = Properties.Resources.CreateTestText;
                op.Callback = OnDemoText;
                operations.Add(op);
            }
            {
                DiagnosticNodeOperation op = new DiagnosticNodeOperation();
                op.DisplayText = "Cleanup All Rendering Styles";
                op.Callback = OnCleanStyles;
                operations.Add(op);
            }
            {
                DiagnosticNodeOperation op = new DiagnosticNodeOperation();
                op.DisplayText = "Lots of Blocks: 8x8x8";
                op.Callback = OnLotsOfBlocks;
                operations.Add(op);
            }
        }

        /// <summary>
        /// Returns null when the document is not a ModelDocument, so callers must check.
        /// </summary>
        internal Autodesk.Catalyst.Components.Display.Scene.Scene Scene
        {
            get { 
                ModelDocument md = Document as ModelDocument;
                if (md!=null)
                    return md.ActiveModelSheet.Scene;
                return null;
            }
        }

        /// <summary>
        /// Removing from both collections keeps the viewport from staying visible and from coming
        /// back on the next LoadChildren.
        /// </summary>
        internal void Remove(ViewportDiagnosticNode node)
        {
            mViewports.Remove(node);
            Nodes.Remove(node);
        }

        private void OnDemoViewport(object sender, EventArgs e)
        {
            ViewportDiagnosticNode vpn = new ViewportDiagnosticNode(this);
            // A viewport node that reports it was not created is discarded and never listed.
            if(vpn.Created)
            {
                mViewports.Add(vpn);
                Nodes.Add(vpn);
            }
        }

        private void OnDemoText(object sender, EventArgs e)
        {
            ModelDocument md = Document as ModelDocument;
            if (md != null)
            {
                // A non-3D active sheet has no scene to draw into, so nothing is created.
                ModelSheet3D ms = md.ActiveSheet as ModelSheet3D;
                if (ms == null)
                    return;

                Scene scene = ms.Scene;

                Group marks = new Group(scene._StorageProvider);
                scene.TopNode.AddNode(marks);

                int[] ends = new int[] {1, 1,  1,-1,  -1,-1,  -1,1}; // x,y signs of each quadrant
                Color[] csets = new Color[]{Color.Yellow, Color.Orange, Color.Red, Color.Green}; 

                // create a grid of lines in each of the four quadrants
                for(int line = 0; line < 4; line++)
                {
                    Lines lines = new Lines(scene._StorageProvider, LineFormat.Fat);
                    float[] pos = new float[3 * 4 * 40]; // ( 3 x,y,z points) * (4 points per line) * (40 lines)
                    for(int ix = 0; ix < 40; ix++)
                    {
                        int dist = (ix+1) * 20;
                        int ex = ends[line*2];
                        int ey = ends[line*2+1];

                        float[] p1 = new float[] { ex * dist, 0,           0 };
                        float[] p2 = new float[] { ex * dist, ey * 801,    0 };
                        float[] p3 = new float[] { 0,          ey * dist,  0 };
                        float[] p4 = new float[] { ex * 801,   ey * dist,  0 };

                        Array.Copy(p1, 0, pos, ix * 12 + 0, 3);
                        Array.Copy(p2, 0, pos, ix * 12 + 3, 3);
                        Array.Copy(p3, 0, pos, ix * 12 + 6, 3);
                        Array.Copy(p4, 0, pos, ix * 12 + 9, 3);
                    }
                    lines.Positions = pos;
                    // 40 passes of two lines each give 80 primitives, and the 160 indices simply
                    // number the 160 points in order as consecutive pairs.
                    lines.PrimitiveCount = 80;

                    int[] idx = new int[160];
                    for(int i = 0; i < idx.Length; i++)
                        idx[i] = i;

                    lines.Indices = idx;
                    Instance inst = new Instance(lines);
                    inst.Attributes.SetLineAppearance(new LineAppearance(scene._StorageProvider, csets[line]), 0);
                    marks.AddNode(inst);
                }

                // create an xy axis
                {
                    // The axes reach ±801, the same extent as the grid lines, so they span the
                    // whole grid.
                    Lines lines = new Lines(scene._StorageProvider, LineFormat.Fat);
                    lines.Positions = new float[] { 
                        -801, 0, 0,
                        801, 0, 0,
                        0, -801, 0,
                        0,  801, 0
                    };
                    lines.Indices = new int[] { 0, 1, 2, 3 };
                    lines.PrimitiveCount = 2;

                    Instance inst = new Instance(lines);
                    // The axes get 17 while the labels below get 18, so the labels take the higher
                    // depth priority.
                    inst.Attributes.SetDepthPriority(17, 0);

                    marks.AddNode(inst);
                }
                {
                    float maxdist = 800.0f;
                    float[] vals = new float[] { 0, 0, maxdist / 2.0f, maxdist / 2.0f, -maxdist / 2.0f, -maxdist / 2.0f};
                    // vals holds x,y pairs, so with 6 values ix runs from 0 to 2 and labels are
                    // placed at (0,0), (400,400) and (-400,-400).
                    for(int ix = 0; ix * 2 < vals.Length; ix++)
                    {
                        float x = vals[ix*2];
                        float y = vals[ix*2+1];
                        Autodesk.Catalyst.Components.Display.Geometry.Text text = new Autodesk.Catalyst.Components.Display.Geometry.Text(scene._StorageProvider, string.Format("({0},{1})", x, y));
                        text.Typeface = "SegoeUI";
                        text.Position = new Point3d(x,y,0);
                        text.FontSize = 20;
                        text.Alignment = Autodesk.Catalyst.Components.Display.Geometry.Text.TextAlignment.Center;
                        text.VerticalAlignment = Autodesk.Catalyst.Components.Display.Geometry.Text.VerticalTextAlignment.Below;
                        text.Color = Color.Black;
                        Instance ti = new Instance(text);
                        ti.Attributes.SetDepthPriority(18, 0);
                        marks.AddNode(ti);
                    }
                }

                // The new nodes show only after the redraw requested here.
                md.DrawLater();
            }

        }

        private void OnCleanStyles(object sender, EventArgs e)
        {
            ModelDocument md = Document as ModelDocument;
            if (md != null)
            {
                ModelSheet3D ms = md.ActiveSheet as ModelSheet3D;
                if (ms != null)
                {
                    ResetStyleAttributes(ms.Scene.TopNode);
                }
                // A redraw is requested even when the active sheet is not 3D and nothing was
                // changed.
                md.DrawLater();
            }
        }

        /// <summary>
        /// Centers idx in a row of max cells spaced 3 units apart. Example with max 8: idx 0 gives
        /// (-3.5+0)*3 = -10.5 and idx 7 gives 10.5, so the row is symmetric about zero.
        /// </summary>
        private float calcOffset(int idx, int max)
        {
            return (-((float)max - 1.0f) / 2.0f + idx) * 3.0f;
        }

        private void OnLotsOfBlocks(object sender, EventArgs e)
        {
            ModelDocument md = Document as ModelDocument;
            if (md != null)
            {
                Scene scene = md.ActiveModelSheet.Scene;
                int dim = 8;
                // create a shared geometry for a box outline
                Geometry box = Geometry.CreateBox(scene._StorageProvider, Point3d.kOrigin, 2);
                {
                    float[] pos = new float[]{
                        -1.0f, -1.0f, -1.0f
                        , -1.0f,  1.0f, -1.0f
                        ,  1.0f, -1.0f, -1.0f
                        ,  1.0f,  1.0f, -1.0f
                        , -1.0f, -1.0f,  1.0f
                        , -1.0f,  1.0f,  1.0f
                        ,  1.0f, -1.0f,  1.0f
                        ,  1.0f,  1.0f,  1.0f
                    };
                    int[] indices = new int[]{
                        0, 1,  2, 3,  0, 2,  1, 3, // Cap 0
                        4, 5,  6, 7,  4, 6,  5, 7, // Cap 1
                        0, 4,  1, 5,  2, 6,  3, 7  // post
                    };
                    new Lines(scene._StorageProvider, LineFormat.Fat, indices.Length/2, pos, indices);
                }
                // All boxes go under one new group, so the whole set sits as a single child of the
                // top node.
                Group container = new Group(scene._StorageProvider);
                scene.TopNode.AddNode(container);

                for (int iz = 0; iz < dim; iz++)
                {
                    float z = calcOffset(iz, dim);
                    for (int y = 0; y < dim; y++)
                    {
                        float y1 = calcOffset(y, dim);
                        for (int zz = 0; zz < dim; zz++)
                        {
                            // Each box gets its own group carrying the translation, while every
                            // Instance shares the single box geometry; 8*8*8 gives 512 groups.
                            Group objlevel = new Group(scene._StorageProvider);
                            container.AddNode(objlevel);

                            Matrix3d m1 = new Matrix3d(true);
                            // The innermost index sets x, the middle one sets y and the outer one
                            // sets z, each through calcOffset.
                            m1.setTranslation(new Vector3d(calcOffset(zz,dim), y1, z));
                            objlevel.Attributes.SetTransform(m1, 0);

                            objlevel.AddNode(new Instance(box));
                        }
                    }
                }

                md.DrawLater();
            }
        }

        /// <summary>
        /// Works depth first from the given node. It removes the node's RenderStyle attributes,
        /// then drops disabled attributes that match Shaded or RenderStyle, then repeats for every
        /// child when the node is a Group.
        /// </summary>
        private void ResetStyleAttributes(Node n)
        {
            DisabledAttribute da = new DisabledAttribute((byte)AttributeIDs.Shaded);
            DisabledAttribute da2 = new DisabledAttribute((byte)AttributeIDs.RenderStyle);

            n.Attributes.RemoveByClientId((byte)AttributeIDs.RenderStyle);
            // Only attributes resolved with the Shaded disabled attribute are examined, and each
            // of them is then tested against both disabled ids.
            var c= n.Attributes.GetAttributesResolvedWith(da);
            foreach(Attribute attr in c)
            {
                if(da.Matches(attr as DisabledAttribute))
                    n.Attributes.Remove(attr);
                else if(da2.Matches(attr as DisabledAttribute))
                    n.Attributes.Remove(attr);
            }
            Group g = n as Group;
            if (g != null)
            {
                foreach(Node c2 in g)
                    ResetStyleAttributes(c2);
            }
        }
    }
}
