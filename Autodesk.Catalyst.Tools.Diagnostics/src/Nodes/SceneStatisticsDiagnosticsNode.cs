/*
 * Counts the active scene's nodes, groups, geometry, vertices and triangles, each as a total and
 * as a unique figure. LoadChildren resets the counters and hands the scene a visitor context that
 * wraps this object; the scene then calls Visit for each object it reaches. Afterwards, ten label
 * nodes show the results. Totals rise on every visit, so a mesh or node reached twice counts
 * twice, while unique figures use sets to count each object or vertex buffer once.
 */
namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
    using System.Collections.Generic;

    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Display.Scene;
    using Autodesk.Catalyst.Components.Interfaces.Core;
    using Autodesk.Catalyst.Components.Interfaces.Display;

    public class SceneStatisticsDiagnosticsNode : DiagnosticsNode, IVisitor
    {
        /// <summary>
        /// A unique counter rises only on a first sighting, while its total rises on every visit.
        /// Within one reload, a unique figure therefore never exceeds its total.
        /// </summary>
        ulong mUniqueVertices = 0;
        ulong mTotalVertices = 0;

        ulong mUniqueTriangles = 0;
        ulong mTotalTriangles = 0;

        ulong mUniqueNodes = 0;
        ulong mTotalNodes = 0;

        ulong mUniqueGroups = 0;
        ulong mTotalGroups = 0;

        ulong mUniqueGeometry = 0;
        ulong mTotalGeometry = 0;

        /// <summary>
        /// These sets decide first sightings. They are created fresh on each reload, and the two
        /// object sets are released to null once the counts are read.
        /// </summary>
        Set<IBaseMesh> mUniqueGeometrySet = null;
        Set<Components.Display.Scene.Node> mUniqueNodeSet = null;
        /// <summary>
        /// A HashSet of arrays compares them by reference, so equal contents held in separate
        /// arrays count as two buffers.
        /// </summary>
        HashSet<float[]> mUniqueVtxBuffers = null;

        public SceneStatisticsDiagnosticsNode()
            : base("Scene Statistics")
        {
        }

        public override void LoadChildren()
        {
            // The counters are reset so every reload reports the current scene only.
            mUniqueVertices = mTotalVertices = mUniqueTriangles = mTotalTriangles = mUniqueNodes = 0;
            mTotalNodes = mUniqueGroups = mTotalGroups = mUniqueGeometry = mTotalGeometry = 0;
            this.Nodes.Clear();

            mUniqueGeometrySet = new Set<IBaseMesh>();
            mUniqueNodeSet = new Set<Components.Display.Scene.Node>();
            mUniqueVtxBuffers = new HashSet<float[]>();

            // With no document, the children stay empty and all counters remain zero.
            if (this.ModelDocument != null)
            {
                IVisitable visitableScene = this.ModelDocument.ActiveModelSheet.Scene;

                VisitorContext visitorContext = new VisitorContext(this);
                visitableScene.Accept(visitorContext);

                mUniqueGeometrySet = null;
                mUniqueNodeSet = null;

                DiagnosticsNode uniqueNodesNode = new DiagnosticsNode("Nodes (Unique): " + this.mUniqueNodes);
                DiagnosticsNode totalNodesNode = new DiagnosticsNode("Nodes (Total): " + this.mTotalNodes);

                DiagnosticsNode uniqueGroupsNode = new DiagnosticsNode("Group Nodes (Unique): " + this.mUniqueGroups);
                DiagnosticsNode totalGroupsNode = new DiagnosticsNode("Group Nodes (Total): " + this.mTotalGroups);

                DiagnosticsNode uniqueVerticesNode = new DiagnosticsNode("Vertices (Unique): " + this.mUniqueVertices);
                DiagnosticsNode totalVerticesNode = new DiagnosticsNode("Vertices (Total): " + this.mTotalVertices);

                DiagnosticsNode uniqueTrianglesNode = new DiagnosticsNode("Triangles (Unique): " + this.mUniqueTriangles);
                DiagnosticsNode totalTrianglesNode = new DiagnosticsNode("Triangles (Total): " + this.mTotalTriangles);

                DiagnosticsNode uniqueGeometryNode = new DiagnosticsNode("Geometry (Unique): " + this.mUniqueGeometry);
                DiagnosticsNode totalGeometryNode = new DiagnosticsNode("Geometry (Total): " + this.mTotalGeometry);

                this.Nodes.Add(uniqueNodesNode);
                this.Nodes.Add(totalNodesNode);
                this.Nodes.Add(uniqueGroupsNode);
                this.Nodes.Add(totalGroupsNode);
                this.Nodes.Add(uniqueVerticesNode);
                this.Nodes.Add(totalVerticesNode);
                this.Nodes.Add(uniqueTrianglesNode);
                this.Nodes.Add(totalTrianglesNode);
                this.Nodes.Add(uniqueGeometryNode);
                this.Nodes.Add(totalGeometryNode);
            }
        }

        void IVisitor.Visit(object o)
        {
            // Records whether this visit is the mesh's first, so its triangles join the unique
            // count only once.
            bool bNewlyAddedGeometry = false;

            IBaseMesh baseMesh = o as IBaseMesh;
            if (baseMesh != null)
            {
                // Positions holds three floats per vertex: a 300-float array gives 100 vertices,
                // and a null array gives 0.
                ulong nMeshTotalVertices = baseMesh.Positions == null ? 0 : (ulong)baseMesh.Positions.Length / 3;

                if (!this.mUniqueGeometrySet.Contains(baseMesh))
                {
                    bNewlyAddedGeometry = true;

                    mUniqueGeometry += 1;
                }

                // Record memory-based statistics.
                if (baseMesh.Positions != null)
                {
                    // Vertex uniqueness follows the buffer, not the mesh. One mesh with a
                    // 300-float buffer visited twice gives 100 unique and 200 total vertices. Two
                    // distinct meshes sharing one buffer add twice to unique geometry but only
                    // once to unique vertices.
                    if (!this.mUniqueVtxBuffers.Contains(baseMesh.Positions))
                    {
                        mUniqueVertices += nMeshTotalVertices;
                    }

                    this.mUniqueVtxBuffers.Add(baseMesh.Positions);
                }

                mTotalVertices += nMeshTotalVertices;

                mTotalGeometry += 1;

                ITriangleMesh triangleMesh = o as ITriangleMesh;
                if (triangleMesh != null)
                {
                    // Unique triangles follow the mesh object, so meshes that share a vertex
                    // buffer still each add their own triangles.
                    if (bNewlyAddedGeometry)
                    {
                        this.mUniqueTriangles += (ulong)triangleMesh.PrimitiveCount;
                    }

                    this.mTotalTriangles += (ulong)triangleMesh.PrimitiveCount;
                }

                this.mUniqueGeometrySet.Add(baseMesh);
            }
            
            // Checked independently of the mesh test, so an object that is both a mesh and a scene
            // node updates both sets of counts.
            Components.Display.Scene.Node node = o as Components.Display.Scene.Node;
            if (node != null)
            {
                // Group nodes go to the group counters and all other nodes to the node counters,
                // never both.
                bool bIsGroup = node is Group;

                if (!this.mUniqueNodeSet.Contains(node))
                {
                    if (bIsGroup)
                    {
                        this.mUniqueGroups++;
                    }
                    else
                    {
                        this.mUniqueNodes++;
                    }
                }

                this.mUniqueNodeSet.Add(node);

                if (bIsGroup)
                {
                    this.mTotalGroups++;
                }
                else
                {
                    this.mTotalNodes++;
                }
            }
        }
    }
}
