/*
 * Wraps one scene-graph node for the diagnostics tree, labels it by its runtime type, and expands
 * it on demand into its attributes, geometry, child nodes and object id. Its operations act on the
 * active document. Three toggle axis-aligned clipping planes, one toggles a union clip, and one
 * applies a capping texture to an existing clip. Group nodes can also receive generated circle
 * geometry, and a node can be detached from its parent group. The static clipping helpers share
 * one pattern: find the first ClippingAdorner whose adorned object equals the given PathedObject
 * in the active document's adorner list, change the list, then request a redraw.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Tools.Diagnostics.Adorners;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;

using Autodesk.Catalyst.Components.Model.Objects;

using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
    /// <summary>
    /// UI interface for expanding Scene Nodes interactively.
    /// </summary>
    public class SceneNodeDiagnosticsNode : DiagnosticsNode
    {
        /// <summary>
        /// Class ids handed to every ObjectIdAttribute that AttacheNode creates.
        /// </summary>
        private static Guid OBJECTIDCLASS    = new Guid("4BFDCA4F-2F21-48F4-BEAD-3C614EE2436C");
        private static Guid OBJECTIDREFCLASS = new Guid("A8B341AB-A200-40F8-8CA7-4649FE878C61");

        private Node mNode;

        private static string GetText(Node node)
        {
            // The checks run in order and each match overwrites the label, so a later test wins
            // over an earlier one. For an Instance, the label embeds the text
            // SceneGeometryDiagnosticsNode gives its geometry.
            string text = "Node";

            Group g = node as Group;
            if (g!=null)
            {
                text = "Group";
            }

            if (node is ImposterGroup)
            {
                text = "ImposterGroup";
            }

            Instance instance = node as Instance;
            if (instance != null)
            {
                text = "Instance ("+SceneGeometryDiagnosticsNode.GetText(instance.Geometry)+")";
            }

            if (node.UserData!=null)
            {
                // Any UserData adds its runtime type name in parentheses after the type label.
                text = text + " (" + node.UserData.GetType().Name + ")";
            }

            return text;
        }

        /// <summary>
        /// This object represents the scene graph node, and allows casting to the underlying types.
        /// </summary>
        /// <param name="node"></param>
        public SceneNodeDiagnosticsNode(Node node) : base(GetText(node))
        {
            mNode = node;
        }

        /// <summary>
        /// Recursively load the children.
        /// </summary>
        public override void LoadChildren()
        {
            // Clearing first lets the children be rebuilt on every load without duplicates.
            // Attributes always come first, followed by the geometry for an Instance, the child
            // list for a Group, and the object id when one is set.
            Nodes.Clear();

            SceneNodeAttributesDiagnosticsNode attributes = new SceneNodeAttributesDiagnosticsNode(mNode.Attributes);
            Nodes.Add(attributes);

            Instance instance = mNode as Instance;
            if (instance!=null)
            {
                SceneGeometryDiagnosticsNode diag = new SceneGeometryDiagnosticsNode(instance.Geometry);
                Nodes.Add(diag);
            }
            Group group = mNode as Group;
            if (group!=null)
            {
                SceneNodesDiagnosticsNode diag = new SceneNodesDiagnosticsNode(group);
                Nodes.Add(diag);
            }

            if (mNode.InstantiatableObjectId!=null)
            {
                Nodes.Add(new ObjectIdDiagnosticsNode(mNode.InstantiatableObjectId));
            }
        }

        /// <summary>
        /// Get available operations.
        /// </summary>
        /// <param name="operations"></param>
        public override void GetOperations(List<DiagnosticNodeOperation> operations)
        {
            // The base entries come first, then the clipping entries, then the group-only creation
            // entries, and last the removal entry.
            base.GetOperations(operations);

            DiagnosticNodeOperation op;

            op = new DiagnosticNodeOperation();
            op.DisplayText = Properties.Resources.OperationXYClip;
            op.Callback = new EventHandler(OnXYClipPlaneToggle);
            operations.Add(op);

            op = new DiagnosticNodeOperation();
            op.DisplayText = Properties.Resources.OperationYZClip;
            op.Callback = new EventHandler(OnYZClipPlaneToggle);
            operations.Add(op);

            op = new DiagnosticNodeOperation();
            op.DisplayText = Properties.Resources.OperationXZClip;
            op.Callback = new EventHandler(OnXZClipPlaneToggle);
            operations.Add(op);

            op = new DiagnosticNodeOperation();
            op.DisplayText = Properties.Resources.OperationCappingTexture;
            op.Callback = new EventHandler(OnSetCappingTexture);
            operations.Add(op);

            op = new DiagnosticNodeOperation();
            op.DisplayText = Properties.Resources.OperationUnionClipPlane;
            op.Callback = new EventHandler(OnUnionClipPlaneToggle);
            operations.Add(op);

            // These two entries are offered only when the node is a Group. DiagnosticNodeOperation
            // is a struct, so each Add stores its own copy of op.
            if (mNode is Group)
            {
                op.DisplayText = Properties.Resources.OperationCreateCircle;
                op.Callback = new EventHandler(OnCreateCircle);
                operations.Add(op);

                op.DisplayText = Properties.Resources.OperationCreateTriangle;
                op.Callback = new EventHandler(OnCreateTriangle);
                operations.Add(op);
            }

            op = new DiagnosticNodeOperation();
            op.DisplayText = "Remove Node From Scene";
            op.Callback = new EventHandler(OnRemoveNode);
            operations.Add(op);

        }

        // Callbacks associated with the above operations.

        private void OnXYClipPlaneToggle(object sender, EventArgs args)
        {
            // The XY plane is passed by its normal, the Z axis; YZ and XZ below likewise use X and
            // Y.
            ToggleClipNode(Vector3d.kAxisZ);
        }

        private void OnYZClipPlaneToggle(object sender, EventArgs args)
        {
            ToggleClipNode(Vector3d.kAxisX);
        }

        private void OnXZClipPlaneToggle(object sender, EventArgs args)
        {
            ToggleClipNode(Vector3d.kAxisY);
        }

        private void OnSetCappingTexture(object sender, EventArgs args)
        {
            // The PathedObject built here is what the adorner search compares each AdornedObject
            // against.
            SetCappingTexture(new PathedObject(mNode));
        }

        private void OnUnionClipPlaneToggle(object sender, EventArgs args)
        {
            ToggleUnionClipNode(new PathedObject(mNode));
        }

        private void OnRemoveNode(object sender, EventArgs args)
        {
            // The node is detached only when its grandparent wraps a Group. This matches the shape
            // LoadChildren builds, where a SceneNodesDiagnosticsNode sits between a group's
            // wrapper and its contents. In any other position nothing happens.
            SceneNodeDiagnosticsNode g = null;
            Group group = null;
            if (Parent!=null)
            {
                g = Parent.Parent as SceneNodeDiagnosticsNode;
                if (g!= null)
                {
                    group = g.mNode as Group;
                    if (group != null)
                    {
                        // The scene graph is changed first, then this entry is taken out of the
                        // diagnostics tree.
                        group.RemoveNode(this.mNode);

                        this.Remove();
                    }            
                }
            }
        }

        private void ToggleClipNode(Vector3d norm)
        {
            ToggleClipNode(new PathedObject(mNode), norm);
        }

        /// <summary>
        /// Support the toggling of clipping planes in a clean way.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="dir"></param>
        static internal void ToggleClipNode(PathedObject o, Vector3d dir)
        {
            // The direction only matters when a new adorner is created. If any clipping adorner
            // already covers the object, it is removed whatever its plane, so toggling XY and then
            // YZ on one node clears the XY clip instead of adding a second.
            Adorner clipAdorner = null;

            // Find the clipping adorner of this object, if one exists.
            foreach (Adorner a in Application.ApplicationInstance.ActiveDocument.Adorners)
            {
                if (a.AdornedObject.Equals(o))
                {
                    if (a is ClippingAdorner)
                    {
                        clipAdorner = a;
                        break;
                    }
                }
            }

            if (clipAdorner == null)
            {
                clipAdorner = new ClippingAdorner(o, dir);
                Application.ApplicationInstance.ActiveDocument.Adorners.Add(clipAdorner);
            }
            else
            {
                Application.ApplicationInstance.ActiveDocument.Adorners.Remove(clipAdorner);
            }

            // A redraw is requested only when the active document is a ModelDocument; the adorner
            // list changes either way.
            ModelDocument doc = Application.ApplicationInstance.ActiveDocument as ModelDocument;
            if (doc != null)
            {
                doc.DrawLater();
            }
        }

        static internal void SetCappingTexture(PathedObject o)
        {
            ClippingAdorner clipAdorner = null;

            // Find the selected adorner, if one exists.
            foreach (Adorner a in Application.ApplicationInstance.ActiveDocument.Adorners)
            {
                if (a.AdornedObject.Equals(o))
                {
                    if (a is ClippingAdorner)
                    {
                        clipAdorner = a as ClippingAdorner;
                        break;
                    }
                }
            }

            // Without a clipping adorner on the object, no dialog is shown and nothing changes.
            // Cancelling the dialog or choosing an empty file name also leaves the adorner as it
            // was.
            if (clipAdorner != null)
            {
                string fileName = string.Empty;
                using (var dlg = new System.Windows.Forms.OpenFileDialog())
                {
                    dlg.Title = Properties.Resources.OpenImageFileDialogTitle;
                    dlg.Filter = Properties.Resources.OpenImageFileDialogFilter;
                    // FilterIndex is one-based, so the dialog opens on the second entry of the
                    // resource filter string.
                    dlg.FilterIndex = 2;

                    if (System.Windows.Forms.DialogResult.OK == dlg.ShowDialog())
                    {
                        fileName = dlg.FileName;
                        if (!string.IsNullOrEmpty(fileName))
                        {
                            // A white material carries the chosen image as its diffuse texture and
                            // becomes the adorner's capping material.
                            StdMaterial m = new StdMaterial(Application.ApplicationInstance.ActiveDocument._StorageProvider, System.Drawing.Color.White);
                            m.DiffuseTexture = new Texture(Application.ApplicationInstance.ActiveDocument._StorageProvider, fileName);
                            clipAdorner.Material = m;

                            // Re-add the adorner so the renderer displays the capping texture.
                            ModelDocument doc = Application.ApplicationInstance.ActiveDocument as ModelDocument;
                            if (doc != null)
                            {
                                doc.Adorners.Remove(clipAdorner);
                                doc.Adorners.Add(clipAdorner);

                                doc.DrawLater();
                            }
                        }
                    }
                }
            }
        }

        static internal void ToggleUnionClipNode(PathedObject o)
        {
            // Uses the same search as ToggleClipNode, so this toggle also removes a directional
            // clipping adorner on the object. A new adorner is built without a direction.
            Adorner clipAdorner = null;

            // Find the selected adorner, if one exists.
            foreach (Adorner a in Application.ApplicationInstance.ActiveDocument.Adorners)
            {
                if (a.AdornedObject.Equals(o))
                {
                    if (a is ClippingAdorner)
                    {
                        clipAdorner = a;
                        break;
                    }
                }
            }

            if (clipAdorner == null)
            {
                clipAdorner = new ClippingAdorner(o);
                Application.ApplicationInstance.ActiveDocument.Adorners.Add(clipAdorner);
            }
            else
            {
                Application.ApplicationInstance.ActiveDocument.Adorners.Remove(clipAdorner);
            }

            ModelDocument doc = Application.ApplicationInstance.ActiveDocument as ModelDocument;
            if (doc != null)
            {
                doc.DrawLater();
            }
        }

        /// <summary>
        /// Add a triangle to the legacy scene graph.
        /// </summary>
        /// <param name="args"></param>
        private void OnCreateTriangle(object sender, EventArgs args)
        {
            // Builds a circle geometry of 4 segments with radius 20, normal along Z and centre
            // (10, 10, 10), then attaches it under this group.
            double dtheta = 10;
            double radius = 20;

            Point3d centerPt = new Point3d(dtheta, dtheta, dtheta);
            Geometry geom = Geometry.CreateCircle(Application.ApplicationInstance.ActiveDocument._StorageProvider, centerPt, Vector3d.kAxisZ, radius, 4);
            Instance instance = new Instance(geom);

            AttacheNode(this.mNode as Group, instance);
        }

        /// <summary>
        /// Add a Circle to the legacy scene graph.
        /// </summary>
        /// <param name="args"></param>
        private void OnCreateCircle(object sender, EventArgs args)
        {
            // Builds an 18-segment circle of radius 10 in a plane normal to Z, centred at (2, 2,
            // 2).
            Point3d centerPt = new Point3d(2, 2, 2);
            double radius = 10;
            int segments = 18;
            Lines geom = Geometry.CreateCircle(Application.ApplicationInstance.ActiveDocument._StorageProvider, centerPt, Vector3d.kAxisZ, radius, segments) as Lines;

            AttacheNode(this.mNode as Group, new Instance(geom));
        }

        /// <summary>
        /// Tag the instance with an ObjectId and add it to the group.
        /// </summary>
        internal static void AttacheNode(Group group, Instance instance)
        {
            // A null group, as when mNode is not a Group, leaves the instance unattached.
            if (group == null)
                return;

            // The id comes from the scene of the active model sheet. The attribute is added before
            // AddNode, so the instance already carries it when it enters the group.
            ObjectIdAttribute oid = new ObjectIdAttribute((Application.ApplicationInstance.ActiveDocument as ModelDocument).ActiveModelSheet.Scene.UniqueInstantiableObjectId, OBJECTIDCLASS, OBJECTIDREFCLASS);
            instance.Attributes.Add(oid);

            group.AddNode(instance);
        }

    }
}
