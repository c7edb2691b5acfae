using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Modifiers
{
    /// <summary>
    /// Edits the two planes of a three-quarter section, which meet in a line along Normal: a flip
    /// handle on each side of each plane, a handle on each plane that moves the line, one that turns
    /// the pair about it and one that starts picking new faces for the planes.
    /// </summary>
    public class CrossSectionPlaneModifier : ModelModifier
    {
        private SectionPlane mPrimary;
        private SectionPlane mSecondary;
        private SectionPlaneModifier mPrimaryModifier;
        private SectionPlaneModifier mSecondaryModifier;
        private Vector3d mNormal;
        private double mRadius;
        private bool mIsReselecting;
        private ModifierComponents mComponents = new ModifierComponents();

        // state of a turn of the pair
        private Vector3d mDragStart;
        private Vector3d mPrimaryNormal;
        private Vector3d mSecondaryNormal;
        private bool mTransactionBegun;

        public CrossSectionPlaneModifier(ModelDocument document, SectionPlane primary, SectionPlane secondary, Vector3d normal, double radius)
            : base(document)
        {
            mPrimary = primary;
            mSecondary = secondary;
            mNormal = normal.normal();
            mRadius = radius;
            mPrimaryModifier = new SectionPlaneModifier(document, primary, radius);
            mSecondaryModifier = new SectionPlaneModifier(document, secondary, radius);

            foreach (SectionPlane plane in new[] { primary, secondary })
            {
                SectionPlaneModifierComponent.PlaneIdentify identify = plane == primary ? SectionPlaneModifierComponent.PlaneIdentify.Primary : SectionPlaneModifierComponent.PlaneIdentify.Secondary;
                mComponents.Add(new SectionPlaneFlipModifierComponent(this, plane, identify, SectionPlaneModifierComponent.FlipSide.Positive));
                mComponents.Add(new SectionPlaneFlipModifierComponent(this, plane, identify, SectionPlaneModifierComponent.FlipSide.Negative));
                mComponents.Add(new SectionPlaneMoveLineModifierComponent(this, plane, identify));
            }
            mComponents.Add(new SectionPlaneRotateModifierComponent(this, primary.Position, mNormal));
            mComponents.Add(new SectionPlaneReselectLineModifierComponent(this));
        }

        public SectionPlane PrimarySectionPlane
        {
            get { return mPrimary; }
        }

        public SectionPlane SecondarySectionPlane
        {
            get { return mSecondary; }
        }

        public SectionPlaneModifier PrimarySectionPlaneModifier
        {
            get { return mPrimaryModifier; }
        }

        public SectionPlaneModifier SecondarySectionPlaneModifier
        {
            get { return mSecondaryModifier; }
        }

        /// <summary>
        /// The direction of the line in which the planes meet.
        /// </summary>
        public Vector3d Normal
        {
            get { return mNormal; }
        }

        public double Radius
        {
            get { return mRadius; }
        }

        /// <summary>
        /// True while new faces are being picked for the planes; the handles are hidden meanwhile.
        /// </summary>
        public bool IsReselecting
        {
            get { return mIsReselecting; }
            set
            {
                mIsReselecting = value;
                UpdateGraphics();
            }
        }

        /// <summary>
        /// The turn of the primary plane about Normal, from the Y direction of the frame around
        /// Normal to the direction in which the primary plane runs from the line.
        /// </summary>
        public double PrimaryAngle
        {
            get { return AngleOf(mPrimary, Vector3d.kAxisY); }
        }

        /// <summary>
        /// The same for the secondary plane, from the X direction of the frame.
        /// </summary>
        public double SecondaryAngle
        {
            get { return AngleOf(mSecondary, Vector3d.kAxisX); }
        }

        public double Angle
        {
            get { return PrimaryAngle; }
        }

        public override ModifierComponents ModifierComponents
        {
            get { return mComponents; }
        }

        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return SectionPlaneModifierGraphicsFactory.Instance; }
        }

        public override void OnEnabled()
        {
            Document.Modifiers.Add(mPrimaryModifier);
            Document.Modifiers.Add(mSecondaryModifier);
        }

        public override void OnDisabled()
        {
            Document.Modifiers.Remove(mPrimaryModifier);
            Document.Modifiers.Remove(mSecondaryModifier);
        }

        public void UpdateGraphics()
        {
            SectionPlaneModifierGraphicsFactory.UpdateGraphics(this);
        }

        /// <summary>
        /// Flips the plane of the handle, as one undoable step.
        /// </summary>
        public void FlipSectionPlane(SectionPlaneFlipModifierComponent component)
        {
            BeginTransaction();
            component.SectionPlane.Flipped = !component.SectionPlane.Flipped;
            EndTransaction();
            UpdateGraphics();
            ModelDocument.Draw();
        }

        public void DragRotationHandleBegin(SectionPlaneRotateModifierComponent component, DragEventContext context)
        {
            if (context.Document != Document)
                return;
            mDragStart = DirectionFromLine(context);
            mPrimaryNormal = mPrimary.Normal;
            mSecondaryNormal = mSecondary.Normal;
            BeginTransaction();
        }

        /// <summary>
        /// Turns both planes about the line by the angle the pointer has turned since the drag began.
        /// </summary>
        public void DragRotationHandleMove(SectionPlaneRotateModifierComponent component, DragEventContext context)
        {
            if (context.Document != Document || !mTransactionBegun)
                return;
            Vector3d current = DirectionFromLine(context);
            if (mDragStart.isZeroLength() || current.isZeroLength())
                return;
            double angle = mDragStart.angleTo(current, mNormal);
            mPrimary.Normal = mPrimaryNormal.rotateBy(angle, mNormal);
            mSecondary.Normal = mSecondaryNormal.rotateBy(angle, mNormal);
            mPrimaryModifier.Plane = new Plane(mPrimary.Position, mPrimary.Normal);
            mSecondaryModifier.Plane = new Plane(mSecondary.Position, mSecondary.Normal);
            mPrimaryModifier.UpdateGraphics();
            mSecondaryModifier.UpdateGraphics();
            UpdateGraphics();
            ModelDocument.Draw();
        }

        public void DragRotationHandleEnd(SectionPlaneRotateModifierComponent component, DragEventEndContext context)
        {
            if (context.Document != Document)
                return;
            EndTransaction();
        }

        private double AngleOf(SectionPlane plane, Vector3d reference)
        {
            // The plane runs from the line across its normal.
            Matrix3d frame = new Matrix3d(true);
            frame.setCoordinateSystem(new Plane(plane.Position, mNormal));
            Vector3d along = mNormal.crossProduct(plane.Normal);
            return (frame * reference).angleTo(along, mNormal);
        }

        private Vector3d DirectionFromLine(DragEventContext context)
        {
            ModelWindow window = context.Document.DefaultWindow as ModelWindow;
            Point3d point = window.DeviceToWorld(new Point2d(context.MouseEventContext.MouseEventArgs.Location));
            Plane plane = new Plane(mPrimary.Position, mNormal);
            return plane.closestPointTo(point) - mPrimary.Position;
        }

        private void BeginTransaction()
        {
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            if (null != document && !mTransactionBegun)
            {
                document.BeginTransaction(Application.CommandManager.Commands[PlugIn.Globals.CommandEditSectionGroup], true);
                mTransactionBegun = true;
            }
        }

        private void EndTransaction()
        {
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            if (null != document && mTransactionBegun)
            {
                mTransactionBegun = false;
                document.EndTransaction();
            }
        }
    }
}
