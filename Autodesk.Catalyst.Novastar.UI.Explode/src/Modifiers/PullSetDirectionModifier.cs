/*
 * Explode modifier for choosing an explode direction, shown as an axis arrow and an origin handle
 * under one Group placed at StartPosition. CurrentPosition always reads the context's start
 * position and ignores writes, and Dragging is always false. CreateNode has to run before
 * UpdateNode: it builds the whole node and records the direction. UpdateNode then rotates that
 * node's transform by the angle between the recorded and current directions and records the new
 * one. Both components build and update their graphics under the whole node.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Explode.Strategies;
using Autodesk.Catalyst.Novastar.UI.Explode.Graphics;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using System;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Modifiers
{
    internal class PullSetDirectionModifier : ExplodeModifier
    {
        PullModifierComponent mAxis;
        PullModifierComponent mOrigin;
        Group mNodeWhole = null;

        Vector3d mLastDirection = Vector3d.kZeroVec;

        public PullSetDirectionModifier(ModelDocument document,
                                string uniqueIdentifier,
                                ExplodeContext context)
            : base(document, uniqueIdentifier, context) {
            mAxis = new PullSetDirectionAxis(this);
            mOrigin = new PullSetDirectionOrigin(this);
            ExplodeType = ExplodeType.SetDirection;
        }

        public override IDisplayNodeGraphicsFactory GraphicsFactory {
            get {
                return ExplodeModifierGraphicsFactory.Instance;
            }
        }

        /// <summary>
        /// Returns a new collection on each read, with the axis first and then the origin.
        /// </summary>
        public override ModifierComponents ModifierComponents {
            get {
                ModifierComponents modifierComponents = new ModifierComponents();

                modifierComponents.Add(Axis);
                modifierComponents.Add(Origin);

                return modifierComponents;
            }
        }

        /// <summary>
        /// The setter discards its value, so PullModifierComponent.OnDragMove does not change this
        /// modifier's position.
        /// </summary>
        public override Point3d CurrentPosition {
            get { return Context.StartPosition; }
            set { }
        }

        public override ModelModifierComponent Origin {
            get { return mOrigin; }
        }
        public override ModelModifierComponent Axis {
            get { return mAxis; }
        }

        public override bool Dragging {
            get { return false; }
        }

        // Create own DisplayNodeGraphics node
        public override void CreateNode(Group topNode) {
            // The whole node is translated to StartPosition and pixel scaled. Its clipability,
            // depth layer and selectability are each set under the shared clientID.
            mNodeWhole = new Group(topNode._StorageProvider);

            Matrix3d transform = Matrix3d.Identity;
            transform.setTranslation(StartPosition);
            mNodeWhole.Attributes.Add(new TransformAttribute(transform));
            mNodeWhole.Attributes.Add(new PixelScalingAttribute(PullModifierComponent.fPixelScaling));
            mNodeWhole.Attributes.SetClipability(false, PullModifierComponent.clientID);
            mNodeWhole.Attributes.SetDepthLayer(byte.MaxValue, PullModifierComponent.clientID);
            mNodeWhole.Attributes.SetSelectability(false, PullModifierComponent.clientID);
            // Baseline direction that UpdateNode compares against.
            mLastDirection = Direction;

            topNode.AddNode(mNodeWhole);

            mAxis.CreateNode(topNode, mNodeWhole);
            mOrigin.CreateNode(topNode, mNodeWhole);
        }

        // Modifications that change the DisplayNodeGraphics after it has been created
        public override void UpdateNode(Group topNode) {
            // Does nothing before CreateNode has run, or when the direction has not changed since
            // the last update.
            if (topNode == null || mNodeWhole == null) {
                return;
            }

            // If there are no direction changes, don't update the TransformAttribute
            if (mLastDirection.isEqualTo(Direction)) {
                return;
            }

            TransformAttribute attribute = mNodeWhole.Attributes.TransformAttribute;
            Matrix3d transform = attribute.Transform;
            mNodeWhole.Attributes.Remove(attribute);

            Matrix3d rotationMatrix = Matrix3d.Identity;
            // The cosine is clamped to [-1, 1] so rounding cannot push Math.Acos outside its
            // domain, where it would return NaN.
            double cosine = mLastDirection.normal().dotProduct(Direction.normal());
            if (cosine > 1.0) cosine = 1.0;
            else if (cosine < -1.0) cosine = -1.0;
            double radian = Math.Acos(cosine);
            // The axis is perpendicular to both directions. For example, turning from +X to +Y
            // gives axis +Z and an angle of pi/2.
            Vector3d axis = mLastDirection.crossProduct(Direction);

            // If the difference in direction is 0, it leaves an 0-length axis.  Set the axis to a perpendicular vector with our current direction
            if (axis.isZero()) {
                // Opposite directions also give a zero cross product. In that case this
                // perpendicular axis carries the half-turn.
                axis = Direction.perpVector();
            }

            axis.normalize();

            // The rotation is about StartPosition and is premultiplied onto the existing
            // transform, so successive direction changes accumulate.
            rotationMatrix.setRotation(StartPosition, axis, radian);
            transform = rotationMatrix * transform;
            mLastDirection = Direction;

            // The attribute is replaced rather than edited: the old one was removed above, and the
            // rebuilt one is added here.
            attribute = new TransformAttribute(transform);
            mNodeWhole.Attributes.Add(attribute);

            mAxis.UpdateNode(topNode, mNodeWhole);
            mOrigin.UpdateNode(topNode, mNodeWhole);
        }

        public override void DeleteNode(Group topNode) {

        }
    }
}
