/*
 * Adds a "Document" node to the diagnostics tree whose children are scene, rendering and materials
 * nodes. Its operations menu runs test actions on the current model document: a single async
 * render, inserting one test cube or an 8×8×8 grid of instances of one cube definition, and
 * dumping the face/edge links of the first body found. The menu also pushes, pops and reports a
 * test context trait layer. Both cube actions build their geometry through InsertBlockBody, which
 * makes each face with _FaceFromBoundedPlane. The context-layer actions share one ContextSettings
 * object kept in the document settings under ContextSettings._uid, and a Snapshot layer attached
 * as a supplement of the top trait layer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Tools.Diagnostics.Objects;
using System.Drawing.Drawing2D;
using Autodesk.Catalyst.Components.Environments;
using Autodesk.Catalyst.Components.Display;


namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
    public class DocumentDiagnosticsNode : DiagnosticsNode
    {
        public DocumentDiagnosticsNode()
            :    base("Document")
        {
        }

        public override void LoadChildren()
        {
            // Clearing first means a second load replaces the children instead of adding them
            // again.
            Nodes.Clear();
            SceneDiagnosticsNode sceneNode = new SceneDiagnosticsNode();
            RenderingDiagnosticsNode renderNode = new RenderingDiagnosticsNode();
            // The materials node is built from the material collection of the global document, not
            // from a document passed to this node.
            MaterialsDiagnosticsNode materialsNode = new MaterialsDiagnosticsNode(Autodesk.Catalyst.Components.Framework.Global.Document.Materials);
            SelectionDiagnosticsNode selectNode = new SelectionDiagnosticsNode();
            Nodes.Add(sceneNode);
            Nodes.Add(renderNode);
            Nodes.Add(materialsNode);
        }

        public override void GetOperations(List<DiagnosticNodeOperation> operations)
        {
            base.GetOperations(operations);

            // DiagnosticNodeOperation is a struct, so each Add stores a copy. The same variable
            // can therefore be reused for every entry without the entries sharing values.
            DiagnosticNodeOperation operation = new DiagnosticNodeOperation();

            operation.DisplayText = Autodesk.Catalyst.Tools.Diagnostics.Properties.Resources.OperationAsyncRender;
            operation.Callback = new EventHandler(OnAsycRender);

            operations.Add(operation);

            operation.DisplayText = Autodesk.Catalyst.Tools.Diagnostics.Properties.Resources.FaceEdgeCube;
            operation.Callback = new EventHandler(OnFaceEdgeCube);

            operations.Add(operation);

            operation.DisplayText = Autodesk.Catalyst.Tools.Diagnostics.Properties.Resources.DumpFaceEdge;
            operation.Callback = new EventHandler(OnReportAssociations);

            operations.Add(operation);

            operation.DisplayText = Autodesk.Catalyst.Tools.Diagnostics.Properties.Resources.PushCtxLayer;
            operation.Callback = new EventHandler(OnPushContextLayer);

            operations.Add(operation);

            operation.DisplayText = Autodesk.Catalyst.Tools.Diagnostics.Properties.Resources.PopCtxLayer;
            operation.Callback = new EventHandler(OnPopContextLayer);

            operations.Add(operation);

            operation.DisplayText = Autodesk.Catalyst.Tools.Diagnostics.Properties.Resources.DumpCtxLayer;
            operation.Callback = new EventHandler(OnReportContextLayer);

            operations.Add(operation);

            // The label is a literal rather than a resource, and its 8x8x8 matches cellsPerSide in
            // OnLotsOfBlocks.
            operation.DisplayText = "Lots of Blocks: 8x8x8";
            operation.Callback = new EventHandler(OnLotsOfBlocks);

            operations.Add(operation);
        }


        /// <summary>
        /// Builds a face from the plane's four corner points. The mesh payload belongs to body b
        /// and the plane is kept as the face's surface.
        /// </summary>
        private 
        Face _FaceFromBoundedPlane(Body b, BoundedPlane plane)
        {
            Payload payload = new Payload(b);
            List<Point3f> points = new List<Point3f>();
            List<int> tris = new List<int>(4);

            points.Add(plane.point1);
            points.Add(plane.point2);
            points.Add(plane.point3);
            points.Add(plane.point4);
            payload.Coordinates = points;

            // The two triangles (0,3,2) and (0,2,1) split the quad along the diagonal from corner
            // 0 to corner 2, so together they cover all four corners.
            tris.Add(0); tris.Add(3); tris.Add(2);
            tris.Add(0); tris.Add(2); tris.Add(1);
            Face face = new Face(payload, tris, plane);

            return face;
        }

        /// <summary>
        /// Walks the instance tree depth first and dumps only the first definition that owns
        /// bodies. It returns false once something has been dumped and true if no definition in the
        /// subtree has bodies.
        /// </summary>
        private 
        bool  _SearchComponentDefinition(ComponentDefinition def)
        {
            if (0 < def.Bodies.Count)
            {
                foreach (Body body in def.Bodies)
                {
                    // The placeholders are numbered out of order, so the storage id ({1}) prints
                    // before the hash ({0}).
                    WriteDiagnosticLine(
                        string.Format("+ Dumping Body with sid: {1} hash: {0}",
                            body.GetHashCode(),
                            body._StorageIdentification.UniqueIdentifier));
                    // Each link is printed from both sides, edges under each face and then faces
                    // under each edge, so a missing back-reference shows up as a difference
                    // between the two lists.
                    foreach (Face face in body.Faces)
                    {
                        WriteDiagnosticLine(
                            string.Format("\t+ Face sid: {0} BodyId: {1}",
                                face._StorageIdentification.UniqueIdentifier,
                                face.FaceId));
                        foreach(Edge edge in face.EdgeEnumerator)
                        {
                            WriteDiagnosticLine(
                                string.Format("\t\t+ Edge sid:{0} geom: {1}",
                                    edge._StorageIdentification.UniqueIdentifier,
                                    edge.Curve.GetType().Name));
                        }
                    }
                    foreach (Edge edge in body.Edges)
                    {
                        WriteDiagnosticLine(
                            string.Format("\t+ Edge sid: {0}", edge._StorageIdentification.UniqueIdentifier));
                        foreach (Face face in edge.FaceEnumerator)
                        {
                            WriteDiagnosticLine(
                                string.Format("\t\t+ Face sid: {0} BodyId: {1}",
                                    face._StorageIdentification.UniqueIdentifier,
                                    face.FaceId));
                        }
                    }

                }
                // After dumping this definition's bodies, its own sub-instances are not searched.
                return false;
            }

            foreach (ComponentInstance subInstance in def.ReferencedComponentInstances)
            {
                // A false result from a child means a body was already dumped, so the search stops
                // and passes false upward.
                if(! _SearchComponentDefinition(subInstance.Child))
                    return false;
            }

            return true;
        }

        private
        void OnAsycRender(object sender, System.EventArgs e)
        {
            ModelDocument tmp = null;

            tmp = Autodesk.Catalyst.Components.Framework.Global.Application.ActiveDocument as ModelDocument;

            if (null != tmp)
            {
                ModelSheet sheet = null;
                ModelWindow window = null;

                sheet = tmp.ActiveSheet as ModelSheet;

                if (null != sheet)
                {
                    window = sheet.ActiveCamera.Window;

                    if (null != window)
                    {
                        // Stunning draw is enabled for this one Draw call only and is turned off
                        // straight after.
                        window.EnableStunningDraw();
                        window.Draw();
                        window.DisableStunningDraw();
                    }
                }
            }
        }

        /// <summary>
        /// Centres index idx in a row of max cells around zero. With max 8 and spacing 300, index 0
        /// gives (-3.5+0)*300 = -1050 and index 7 gives 3.5*300 = 1050.
        /// </summary>
        private float calcOffset(int idx, int max, float spacing)
        {
            return (-((float)max - 1) / 2.0f + (float)idx) * spacing;
        }

        /// <summary>
        /// Adds one cube body 200 units wide, centred on the definition's origin, with 12 line
        /// edges and 6 square faces. Each edge is attached to exactly the two faces that meet along
        /// it.
        /// </summary>
        private void InsertBlockBody(ComponentDefinition def)
        {
            // create a new body
            Body body = new Body(def.Bodies);
            def.Bodies.Add(body);

            // create some points
            Point3d p1 = new Point3d( 100.0, -100.0, 100.0);
            // p1 to p4 are the top corners at z=+100 and p5 to p8 the bottom corners at z=-100.
            // Every coordinate is ±100.
            Point3d p2 = new Point3d( -100.0, -100.0, 100.0);
            Point3d p3 = new Point3d( -100.0, 100.0, 100.0);
            Point3d p4 = new Point3d( 100.0, 100.0, 100.0);
            Point3d p5 = new Point3d( 100.0, -100.0, -100.0);
            Point3d p6 = new Point3d( 100.0, 100.0, -100.0);
            Point3d p7 = new Point3d( -100.0, 100.0, -100.0);
            Point3d p8 = new Point3d( -100.0, -100.0, -100.0);

            // insert lines into the body for each of the 12 edges of the cube
            Edge edge1 = body.Edges.AddFromCurve3d(new LineSeg3d(p4, p1));
            Edge edge2 = body.Edges.AddFromCurve3d(new LineSeg3d(p2, p3));
            Edge edge3 = body.Edges.AddFromCurve3d(new LineSeg3d(p4, p3));
            Edge edge4 = body.Edges.AddFromCurve3d(new LineSeg3d(p1, p2));

            // Edges 1 to 4 above form the top ring, and these four form the bottom ring at z=-100.
            Edge edge5 = body.Edges.AddFromCurve3d(new LineSeg3d( p6, p5));
            Edge edge6 = body.Edges.AddFromCurve3d(new LineSeg3d( p8, p7));
            Edge edge7 = body.Edges.AddFromCurve3d(new LineSeg3d( p6, p7));
            Edge edge8 = body.Edges.AddFromCurve3d(new LineSeg3d( p5, p8));

            // These vertical edges join each top corner to the bottom corner directly below it.
            Edge edge9 = body.Edges.AddFromCurve3d(new LineSeg3d( p4, p6));
            Edge edge10 = body.Edges.AddFromCurve3d(new LineSeg3d( p3, p7));
            Edge edge11 = body.Edges.AddFromCurve3d(new LineSeg3d( p1, p5));
            Edge edge12 = body.Edges.AddFromCurve3d(new LineSeg3d( p2, p8));

            // create faces and add four of the 12 edges to each face
            Face face1 = _FaceFromBoundedPlane(body, new BoundedPlane(p2, p3 - p2, p1 - p2));

            // Face1 is the top (z=+100), bounded by the four top-ring edges. Face2 is the bottom,
            // bounded by the bottom-ring edges.
            body.Faces.Add(face1);
            face1.Add(edge1);
            face1.Add(edge2);
            face1.Add(edge3);
            face1.Add(edge4);

            Face face2 = _FaceFromBoundedPlane(body, new BoundedPlane(p5, p6 - p5, p8 - p5 ));
            body.Faces.Add(face2);
            face2.Add(edge5);
            face2.Add(edge6);
            face2.Add(edge7);
            face2.Add(edge8);

            // The four side faces each take one top edge, one bottom edge and two verticals. Face3
            // lies at x=+100, face4 at x=-100, face5 at y=+100 and face6 at y=-100.
            Face face3 = _FaceFromBoundedPlane(body, new BoundedPlane( p6, p5 - p6, p4 - p6));
            body.Faces.Add(face3);
            face3.Add(edge1);
            face3.Add(edge5);
            face3.Add(edge9);
            face3.Add(edge11);

            Face face4 = _FaceFromBoundedPlane(body, new BoundedPlane(p8, p7 - p8, p2 - p8));
            body.Faces.Add(face4);
            face4.Add(edge2);
            face4.Add(edge6);
            face4.Add(edge10);
            face4.Add(edge12);

            Face face5 = _FaceFromBoundedPlane(body, new BoundedPlane( p7, p6 - p7, p3 - p7));
            body.Faces.Add(face5);
            face5.Add(edge3);
            face5.Add(edge7);
            face5.Add(edge9);
            face5.Add(edge10);

            Face face6 = _FaceFromBoundedPlane(body, new BoundedPlane( p5, p8 - p5, p1 - p5));
            body.Faces.Add(face6);
            face6.Add(edge4);
            face6.Add(edge8);
            face6.Add(edge11);
            face6.Add(edge12);

            body.Coalesce();
        }

        /// <summary>
        /// Fills the active 3D sheet's model with 8×8×8 = 512 instances of a single cube
        /// definition, laid out on a grid centred on the origin.
        /// </summary>
        private
        void OnLotsOfBlocks(object sender, System.EventArgs e)
        {
            ModelDocument doc = Autodesk.Catalyst.Components.Framework.Global.Document as ModelDocument;

            if (null != doc)
            {
                ModelSheet3D sheet = doc.ActiveModelSheet as ModelSheet3D;
                ComponentDefinition blockInstance = null;

                int cellsPerSide = 8;
                // With cubes 200 wide and centres 300 apart, neighbouring cubes are 100 units
                // apart. The centres run from -1050 to 1050 on each axis.
                float spacing = 300;



                for (int z = 0; z < cellsPerSide; ++z)
                {
                    float zOffset = calcOffset(z, cellsPerSide, spacing);

                    for (int y = 0; y < cellsPerSide; ++y)
                    {
                        float yOffset = calcOffset(y, cellsPerSide, spacing);
                        
                        for (int x = 0; x < cellsPerSide; ++x)
                        {
                            Matrix3d xf = new Matrix3d(true);

                            xf.setTranslation(new Vector3d(calcOffset(x, cellsPerSide, spacing), yOffset, zOffset));

                            // The definition and its cube body are created only on the first pass.
                            // All 512 instances then reference that same definition and differ
                            // only in their translation.
                            if (null == blockInstance)
                            {
                                blockInstance = doc.CreateComponentDefinition();
                                InsertBlockBody(blockInstance);
                            }

                            sheet.Model.ComponentDefinition.ReferencedComponentInstances.Add(
                                    blockInstance,
                                    xf);
                        }
                    }
                }

                // One deferred redraw is requested after all instances are added, rather than one
                // per insert.
                doc.DrawLater();
            }
        }

        private 
        void OnFaceEdgeCube(object sender, System.EventArgs e)
        {
            ModelDocument doc = Autodesk.Catalyst.Components.Framework.Global.Document as ModelDocument;

            if (null != doc)
            {
                ModelSheet3D sheet = doc.ActiveModelSheet as ModelSheet3D;

                ComponentDefinition blockInstance = null;

                // Add() with no arguments adds a new instance to the model, and the cube is built
                // into that instance's child definition.
                blockInstance = sheet.Model.ComponentDefinition.ReferencedComponentInstances.Add().Child;

                InsertBlockBody(blockInstance);

                doc.DrawLater();
            }
        }

        private
        void OnReportAssociations(object sender, System.EventArgs e)
        {
            WriteDiagnosticLine("#############################");
            WriteDiagnosticLine("Dumping face/edge associations for first found Body");
            WriteDiagnosticLine("#############################");

            // Unlike the cube actions, this one uses the node's own Document rather than the
            // global document.
            ModelSheet3D sheet = this.Document.ActiveSheet as ModelSheet3D;

            if (null != sheet)
            {
                _SearchComponentDefinition(sheet.Model.ComponentDefinition);
            }
        }

        private 
        void OnPushContextLayer(object sender, System.EventArgs e)
        {
            ModelDocument doc = Document as ModelDocument;

            // The push only happens while the trait stack holds a single layer, so at most one
            // test layer can sit on top of the base layer.
            if (( null != doc) && ( 1 == doc.ActiveSheet.TraitSystem.TraitLayerStack.Count) )
            {
                // The settings object is created once per document and found again later by the
                // string form of its uid.
                if (!doc.Settings.Contains(ContextSettings._uid.ToString()))
                {
                    doc.Settings.Add(new ContextSettings(doc));
                }

                ContextSettings settings = doc.Settings[ContextSettings._uid.ToString()] as ContextSettings;

                if (null != settings)
                {
                    // The snapshot is kept as a supplement of the current top layer, so repeated
                    // pushes reuse the same layer instead of creating a new one.
                    TraitLayer layer = doc.ActiveSheet.TraitSystem.TraitLayerStack.Peek().SupplementFor(settings);

                    if (null == layer)
                    {
                        Snapshot layer2 = new Snapshot(doc, settings);
                        // Registering the new snapshot here is what lets later pushes and
                        // OnReportContextLayer find it through SupplementFor.
                        doc.ActiveSheet.TraitSystem.TraitLayerStack.Peek().SetSupplement(layer2);
                        layer = layer2;
                    }

                    doc.ActiveSheet.TraitSystem.PushTraitLayer(layer);

                    doc.DrawLater();
                }
            }
        }

        private 
        void OnPopContextLayer(object sender, System.EventArgs e)
        {
            ModelDocument doc = Document as ModelDocument;
            bool success = false;

            if (null != doc)
            {
                if (doc.Settings.Contains(ContextSettings._uid.ToString()))
                {
                    ContextSettings settings = doc.Settings[ContextSettings._uid.ToString()] as ContextSettings;

                    if ((null != settings) &&
                        (settings == doc.ActiveSheet.TraitSystem.TraitLayerStack.Peek().Context))
                    {
                        doc.ActiveSheet.TraitSystem.PopTraitLayer();
                        success = true;
                        doc.DrawLater();
                    }
                }
            }

            if (!success)
            {
                MessageBox.Show("Could not pop the layer, either one has not yet been created for this document, or  it has been 'covered' by one or more layers");
            }
        }

        private
        void OnReportContextLayer(object sender, System.EventArgs e)
        {
            WriteDiagnosticLine("#############################");
            WriteDiagnosticLine("Dumping this documents test context trait layer");
            WriteDiagnosticLine("#############################");

            ModelDocument doc = Document as ModelDocument;
            TraitLayer layer = null;

            if ((null != doc) && doc.Settings.Contains(ContextSettings._uid.ToString()))
            {
                // Looks up the snapshot through the current top layer's supplement, which is where
                // OnPushContextLayer registered it.
                layer = doc.ActiveSheet.TraitSystem.TraitLayerStack.Peek();
                if (null != layer)
                {
                    layer = layer.SupplementFor(doc.Settings[ContextSettings._uid.ToString()]);

                    if (null != layer)
                    {
                        foreach (ITrait trait in layer)
                        {
                            // Each line lists the trait's type name, its owner's type name and its
                            // value.
                            string traitName = trait.GetType().Name;
                            string ownerName = trait.Owner.GetType().Name;

                            WriteDiagnosticLine(
                                String.Format("{0} on {1}: {2}", traitName, ownerName, trait.Value));
                        }
                        return;
                    }
                }
            }

            // Reached when there is no model document or no settings entry, or when the top layer
            // or its supplement is null.
            WriteDiagnosticLine("Layer not yet created... first push a then pop a context layer");
        }
    }
}
