/*
 * Draws a pink sphere handle used to rotate the section planes and hands its drag begin, move and
 * end events to ParentModifier's DragRotationHandle methods, which carry out the rotation. A
 * position and normal are stored at construction and exposed as properties, but Draw places the
 * handle from ParentModifier state, the primary plane's position, Normal, Radius and Angle, so the
 * sphere follows the modifier as it changes.
 */
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Model;

using Display = Autodesk.Catalyst.Components.Display;
using Scene = Autodesk.Catalyst.Components.Display.Scene;
using Attributes = Autodesk.Catalyst.Components.Display.Attributes;
using Geometry = Autodesk.Catalyst.Components.Display.Geometry;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Modifiers
{
    public class SectionPlaneRotateModifierComponent : SectionPlaneModifierComponent
    {
        public const double RotateHandleRadius = 0.5;

        Point3d mPosition;
        Vector3d mNormal;

        public SectionPlaneRotateModifierComponent(ModelModifier modelModifier, Point3d position, Vector3d normal) : base(modelModifier)
        {
            EventsHandledDirectly = true;

            mPosition = position;
            mNormal = normal;
        }
        
        public Point3d Position
        {
            get
            {
                return mPosition;
            }
        }

        public Vector3d Normal
        {
            get
            {
                return mNormal;
            }
        }
        
        /// <summary>
        /// The sphere sits at (0, RotateHandleRadius, 1) in the unit handle frame, i.e. 0.5 out
        /// along local Y at the same height as the other handles; Draw supplies the world scale and
        /// rotation.
        /// </summary>
        public override Scene.Node CreateNode()
        {
            double radius = 0.025;

            var sphere = Geometry.Geometry.CreateSphere(GlobalStorageProvider.Instance, new Point3d(0, RotateHandleRadius, 1), radius);
            Scene.Node node = new Scene.Instance(sphere);
            node.UserData = this;
            GraphicsCache = node;

            return node;
        }

        /// <summary>
        /// Uses ParentModifier.Angle rather than a per-plane angle, with the frame anchored on the
        /// primary section plane's position.
        /// </summary>
        public override void Draw(Scene.Node node)
        {
            node.Attributes.Clear();

            // Shared material...
            {
                var color = System.Drawing.Color.Pink;
                var material = new Display.Common.StdMaterial(GlobalStorageProvider.Instance);
                var app = new Attributes.AppearanceAttribute(material); material.AmbientColor = color; material.DiffuseColor = color;
                node.Attributes.Add(app);
            }
            // Shared transform...
            {
                Matrix3d totalMat = new Matrix3d(true);

                Plane plane = new Plane(ParentModifier.PrimarySectionPlane.Position, ParentModifier.Normal);
                totalMat.setCoordinateSystem(plane);

                totalMat.scale(ParentModifier.Radius);

                Matrix3d angleRotation = new Matrix3d(true);
                angleRotation.setRotation(Point3d.kOrigin, Vector3d.kAxisZ, ParentModifier.Angle);

                totalMat = totalMat * (angleRotation);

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
        /// Passes itself with the context so the parent can tell which handle is being dragged; the
        /// parent keeps all drag state.
        /// </summary>
        public override void OnDragBegin(DragEventContext context)
        {
            ParentModifier.DragRotationHandleBegin(this, context);

        }

        public override void OnDragMove(DragEventContext context)
        {
            ParentModifier.DragRotationHandleMove(this, context);
        }

        public override void OnDragEnd(DragEventEndContext context)
        {
            ParentModifier.DragRotationHandleEnd(this, context);
        }
    }
}
