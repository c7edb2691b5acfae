/*
 * Builds the arrow-shaped axis handle of a set-direction modifier as scene geometry. CreateNode
 * lays a disc, a cylinder body, a second disc and a cone head along the modifier's direction,
 * starting one sphere radius out from Position. All the pieces sit under a Group with a single
 * colored material, and that group is added to the modifier's whole node. Each piece carries this
 * component as UserData. Updating and deleting leave the geometry untouched.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using System.Drawing;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Modifiers
{
    internal class PullSetDirectionAxis : PullModifierComponent
    {
        public PullSetDirectionAxis(ExplodeModifier modifier)
            : base(modifier) {
                ToolTipIdentifier = "Autodesk.Catalyst.Novastar.UI.Explode.Modifiers.PullSetDirectionAxis";
        }

        public Color ColorAxisDefault {
            get { return Color.FromArgb(0x1945F8); }
        }

        /// <summary>
        /// Unlike the base version, the group is created from wholeNode's storage provider and
        /// attached to wholeNode, so it sits under that node's transform.
        /// </summary>
        public override void CreateNode(Group topNode, Group wholeNode) {
            Node = new Group(wholeNode._StorageProvider);

            StdMaterial material = new StdMaterial(wholeNode._StorageProvider);
            material.AmbientColor = ColorAxisDefault;
            material.DiffuseColor = material.AmbientColor;
            material.Opacity = Opacity;

            Node.Attributes.Add(new AppearanceAttribute(material));

            // The w value of the matrix is 0 for vectors & 1 for points
            // For a point : when you multiply it, it will init the w value to 1
            // This value is used in the 'translate' part of the transform.
            // Since the vector has a default w of 0, the 'translate' part of the transform will be ignored 
            Matrix3d transform = wholeNode.Attributes.Transform;
            Vector3d scaleFreeDirection = transform * ExplodeModifier.Direction;
            // Normalizing the transformed direction means the arrow lengths below come only from
            // the static sizes.
            scaleFreeDirection.normalize();
            // With dDeta 4, the body starts 4.8 units from Position along the direction, the head
            // begins 48 units further on, and the tip lies 24 beyond that.
            Point3d endPosition = Position + scaleFreeDirection * sphereRadius;

            Instance instance = new Instance(Geometry.CreateDisc(Node._StorageProvider, endPosition, scaleFreeDirection, arrowBodyRadius));
            instance.UserData = this;
            Node.AddNode(instance);

            instance = new Instance(Geometry.CreateCylinder(Node._StorageProvider, endPosition, scaleFreeDirection, arrowBodyRadius, arrowBodyRadius, arrowBodyLength));
            instance.UserData = this;
            Node.AddNode(instance);

            Point3d arrowHeadBottom = endPosition + scaleFreeDirection * arrowBodyLength;
            instance = new Instance(Geometry.CreateDisc(Node._StorageProvider, arrowHeadBottom, scaleFreeDirection, arrowHeadRadiusBottom));
            instance.UserData = this;
            Node.AddNode(instance);

            // Passing arrowHeadRadiusTop, which is 0, together with arrowHeadRadiusBottom makes
            // this cylinder a cone that closes to a point.
            instance = new Instance(Geometry.CreateCylinder(Node._StorageProvider, arrowHeadBottom, scaleFreeDirection, arrowHeadRadiusTop, arrowHeadRadiusBottom, arrowHeadLength));
            instance.UserData = this;
            Node.AddNode(instance);

            wholeNode.AddNode(Node);
        }

        public override void UpdateNode(Group topNode, Group wholeNode) {

        }

        public override void DeleteNode(Group topNode, Group wholeNode) {

        }
    }
}
