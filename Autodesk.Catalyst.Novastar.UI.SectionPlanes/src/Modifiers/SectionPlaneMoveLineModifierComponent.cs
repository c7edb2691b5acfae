/*
 * Draws a yellow cone-and-disc handle for one section plane and lets the user drag it to move both
 * section planes together. OnDragBegin records the world point under the mouse and the primary
 * plane's starting position, then opens a document transaction. OnDragMove projects the start and
 * current mouse points so only motion within this handle's plane and across the planes' shared
 * line counts. It applies that offset to both planes and refreshes their modifiers and the view.
 * OnDragEnd closes the transaction; mbIsDragging keeps moves and ends paired with a begin, and
 * mbTransactionBegun keeps the transaction from opening or closing twice.
 */
using System;

using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Components.Core.Utility;

using Display = Autodesk.Catalyst.Components.Display;
using Scene = Autodesk.Catalyst.Components.Display.Scene;
using Attributes = Autodesk.Catalyst.Components.Display.Attributes;
using Geometry = Autodesk.Catalyst.Components.Display.Geometry;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Modifiers
{
    public class SectionPlaneMoveLineModifierComponent : SectionPlaneModifierComponent
    {
        public const double RotateHandleRadius = 0.5;

        PlaneIdentify mPlaneIdentify;
        SectionPlane mSectionPlane;

        /// <summary>
        /// True only between a handled OnDragBegin and OnDragEnd; OnDragMove and OnDragEnd ignore
        /// events while it is false.
        /// </summary>
        bool mbIsDragging = false;
        bool mbTransactionBegun = false;

        /// <summary>
        /// Snapshot of the mouse point and primary plane position at drag start; each move is
        /// computed from these rather than from the previous move, so rounding does not build up
        /// during a drag.
        /// </summary>
        Point3d mOrgPoint = new Point3d(0, 0, 0);
        Point3d mPlanePosition = new Point3d(0, 0, 0);

        public SectionPlaneMoveLineModifierComponent(ModelModifier modelModifier, SectionPlane sectionPlane, PlaneIdentify isPrimary) : base(modelModifier)
        {
            EventsHandledDirectly = true;

            mPlaneIdentify = isPrimary;
            mSectionPlane = sectionPlane;
        }

        public SectionPlane SectionPlane
        {
            get
            {
                return mSectionPlane;
            }
        }

        public Boolean IsPrimary
        {
            get
            {
                return mPlaneIdentify == PlaneIdentify.Primary;
            }
        }

        public bool IsDragging
        {
            get
            {
                return mbIsDragging;
            }
        }


        /// <summary>
        /// Geometry is built in the unit handle frame that Draw later scales by
        /// ParentModifier.Radius. dir points from pos back toward (0,0,1), giving (0,-0.25,0) for
        /// primary and (-0.25,0,0) for secondary. Cone and disc go into one group so a single
        /// material and transform from Draw covers both, and each node's UserData points back to
        /// this component.
        /// </summary>
        public override Scene.Node CreateNode()
        {
            double radius = 0.025;

            Point3d pos = (IsPrimary) ? new Point3d(0, 0.25, 1) : new Point3d(0.25, 0, 1);
            Point3d base_pos = (IsPrimary) ? new Point3d(0, 0.3125, 1) : new Point3d(0.3125, 0, 1);
            Vector3d dir = new Point3d(0, 0, 1) - pos;

            var Cone = Geometry.Geometry.CreateCone(GlobalStorageProvider.Instance, base_pos, dir, radius, 0.25, 256, true);
            Scene.Node cNode = new Scene.Instance(Cone);
            cNode.UserData = this;

            var Disc = Geometry.Geometry.CreateDisc(GlobalStorageProvider.Instance, pos, dir, radius);
            Scene.Node dNode = new Scene.Instance(Disc);
            dNode.UserData = this;

            Scene.Group relativeOffset = new Scene.Group(GlobalStorageProvider.Instance);
            relativeOffset.AddNode(cNode);
            relativeOffset.AddNode(dNode);

            GraphicsCache = relativeOffset;
            relativeOffset.UserData = this;

            return relativeOffset;
        }

        public override void Draw(Scene.Node node)
        {
            // Same pattern as the other handles, but with a fixed yellow color and only the plane
            // angle rotation on top of the plane frame and radius scale.
            node.Attributes.Clear();

            // Shared material...
            {
                var color = System.Drawing.Color.Yellow;
                var material = new Display.Common.StdMaterial(GlobalStorageProvider.Instance);
                var app = new Attributes.AppearanceAttribute(material); material.AmbientColor = color; material.DiffuseColor = color;
                node.Attributes.Add(app);
            }
            // Shared transform...
            {
                Matrix3d totalMat = new Matrix3d(true);

                Plane plane = new Plane(SectionPlane.Position, ParentModifier.Normal);
                totalMat.setCoordinateSystem(plane); 

                totalMat.scale(ParentModifier.Radius);

                double angle = (IsPrimary) ? ParentModifier.PrimaryAngle : ParentModifier.SecondaryAngle;
                Matrix3d angleRotation = new Matrix3d(true);
                angleRotation.setRotation(Point3d.kOrigin, Vector3d.kAxisZ, angle);

                totalMat = totalMat * angleRotation;

                var Transform = new Attributes.TransformAttribute(totalMat);
                node.Attributes.Add(Transform);
            }

            if (ParentModifier.IsReselecting)
            {
                node.Attributes.SetVisibility(false, (byte)Display.Attributes.DisplayMode.Highlight);
            }
            else
            {
                node.Attributes.SetVisibility(true, (byte)Display.Attributes.DisplayMode.Highlight);
            }

            node.Attributes.SetDepthLayer(0xff, (byte)Display.Attributes.DepthPlacement.Over);
            node.Attributes.SetDepthPriority((byte)Display.Attributes.DepthPriorityLevel.Component, (byte)Display.Attributes.DisplayMode.Highlight);
            node.Attributes.SetSelectability(true, (byte)Display.Attributes.DisplayMode.Highlight);
        }

        /// <summary>
        /// Drag events from other documents are ignored. The mouse location is turned into a world
        /// point through the document's default ModelWindow.
        /// </summary>
        public override void OnDragBegin(DragEventContext context)
        {
            if (context.Document != this.ParentModifier.Document)
            { return; }

            mbIsDragging = true;

            ModelWindow modelWindow = context.Document.DefaultWindow as ModelWindow;
            mOrgPoint = modelWindow.DeviceToWorld(new Point2d(context.MouseEventContext.MouseEventArgs.Location)); 
            // Only the primary plane's position is captured; OnDragMove sets both planes from this
            // single start point.
            mPlanePosition = ParentModifier.PrimarySectionPlane.Position;

            BeginTransaction();
        }

        /// <summary>
        /// Turns mouse motion into an offset that is applied to both section planes, then updates
        /// their modifiers and redraws the document during the drag.
        /// </summary>
        public override void OnDragMove(DragEventContext context)
        {
            if (context.Document != this.ParentModifier.Document)
            { return; }

            if (!mbIsDragging)
            { return; }

            ModelWindow modelWindow = context.Document.DefaultWindow as ModelWindow;
            Point3d new_point = modelWindow.DeviceToWorld(new Point2d(context.MouseEventContext.MouseEventArgs.Location)); 
            // The cross product of the two plane normals points along the line where the planes
            // meet; a plane with that normal is used to drop motion along that line.
            Vector3d CrossNormal = ParentModifier.PrimarySectionPlane.Normal.crossProduct(ParentModifier.SecondarySectionPlane.Normal);
            Plane f_plane = new Plane(ParentModifier.PrimarySectionPlane.Position, CrossNormal);
            Point3d CrossOrgPoint = f_plane.closestPointTo(mOrgPoint);
            new_point = f_plane.closestPointTo(new_point);

            // Projecting onto this handle's own plane drops motion along its normal. Example:
            // primary normal Z, secondary normal X gives CrossNormal Y; dragging the primary's
            // handle by (1,2,3) becomes (1,0,3) and then (1,0,0), which leaves the primary plane
            // in place and moves the secondary by 1.
            Plane s_plane = new Plane(SectionPlane.Position, SectionPlane.Normal);
            CrossOrgPoint = s_plane.closestPointTo(CrossOrgPoint);
            new_point = s_plane.closestPointTo(new_point);

            Vector3d diff = new_point - CrossOrgPoint;
            // Both planes get the same new position, the captured primary start plus diff.
            ParentModifier.PrimarySectionPlane.Position = mPlanePosition + diff;
            ParentModifier.SecondarySectionPlane.Position = mPlanePosition + diff;
            
            // The plane modifiers are given the new planes and refreshed before the parent and
            // document redraw, so the move shows during the drag.
            Plane primaryPlane = new Plane(ParentModifier.PrimarySectionPlane.Position, ParentModifier.PrimarySectionPlane.Normal);
            ParentModifier.PrimarySectionPlaneModifier.Plane = primaryPlane;
            Plane secondaryPlane = new Plane(ParentModifier.SecondarySectionPlane.Position, ParentModifier.SecondarySectionPlane.Normal);
            ParentModifier.SecondarySectionPlaneModifier.Plane = secondaryPlane;
            
            ParentModifier.PrimarySectionPlaneModifier.UpdateGraphics();
            ParentModifier.SecondarySectionPlaneModifier.UpdateGraphics();

            ParentModifier.UpdateGraphics();
            ParentModifier.ModelDocument.Draw();
        }

        /// <summary>
        /// Clears the drag flag and closes the transaction; an end without a matching begin in this
        /// document does nothing.
        /// </summary>
        public override void OnDragEnd(DragEventEndContext context)
        {
            if (context.Document != this.ParentModifier.Document)
            { return; }

            if (!mbIsDragging)
            { return; }

            mbIsDragging = false;

            EndTransaction();
        }

        /// <summary>
        /// Opens a transaction for the CommandEditSectionGroup command only when the document is an
        /// IllustrationDocument and none is already open from this handle.
        /// </summary>
        void BeginTransaction()
        {
            IllustrationDocument doc = ParentModifier.ModelDocument as IllustrationDocument;
            Autodesk.Catalyst.Components.Framework.Objects.Command command = ParentModifier.ModelDocument.Application.CommandManager.Commands[PlugIn.Globals.CommandEditSectionGroup];
            if (null != doc)
            {
                if (mbTransactionBegun == false)
                {
                    doc.BeginTransaction(command, true);
                    mbTransactionBegun = true;
                }
            }
        }

        /// <summary>
        /// The flag is reset before EndTransaction is called, and nothing happens when no
        /// transaction was begun.
        /// </summary>
        void EndTransaction()
        {
            IllustrationDocument doc = ParentModifier.ModelDocument as IllustrationDocument;
            if (null != doc)
            {
                if (mbTransactionBegun)
                {
                    mbTransactionBegun = false;
                    doc.EndTransaction();
                }
            }
        }

    }
}
