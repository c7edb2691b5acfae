using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Modifiers.Triad.Objects
{
    /// <summary>
    /// A handle of a triad. A drag of it holds the point under the mouse to what the handle allows
    /// (its axis, its plane, the circle around its axis, or the view plane) and changes the triad's
    /// frame by the move of that point from where the drag took hold.
    /// </summary>
    public abstract class TriadComponent : ModelModifierComponent
    {
        /// <summary>
        /// The axes of the triad's frame.
        /// </summary>
        public enum Dir
        {
            X = 0,
            Y = 1,
            Z = 2
        }

        private Point3d? mGrabPoint;

        protected TriadComponent(TriadModifier modifier)
            : base(modifier)
        {
        }

        public TriadModifier TriadModifier
        {
            get { return (TriadModifier)Modifier; }
        }

        /// <summary>
        /// Sets the constraint of the drag on the triad's evaluator.
        /// </summary>
        protected abstract void Constrain(InferenceEvaluator evaluator, Ray3d pickRay);

        /// <summary>
        /// The frame for the drag point moved from grab to point.
        /// </summary>
        protected abstract Matrix3d Transform(Matrix3d original, Point3d grab, Point3d point);

        public override void OnDragBegin(DragEventContext context)
        {
            base.OnDragBegin(context);
            Ray3d pickRay = PickRay(context);
            if (pickRay == null)
            {
                mGrabPoint = null;
                return;
            }
            Constrain(TriadModifier.InferenceEvaluator, pickRay);
            mGrabPoint = TriadModifier.InferenceEvaluator.Evaluate(pickRay);
        }

        /// <summary>
        /// Moves the triad's frame; the move is marked handled.
        /// </summary>
        public override void OnDragMove(DragEventContext context)
        {
            base.OnDragMove(context);
            Ray3d pickRay = PickRay(context);
            if (mGrabPoint == null || pickRay == null)
            {
                return;
            }
            Point3d? point = TriadModifier.InferenceEvaluator.Evaluate(pickRay);
            if (point == null)
            {
                return;
            }
            TriadModifier.CurrentTransformation = Transform(TriadModifier.OriginalTransformation, mGrabPoint.Value, point.Value);
            context.Handled = true;
        }

        public override void OnDragEnd(DragEventEndContext context)
        {
            base.OnDragEnd(context);
            mGrabPoint = null;
            // What was selected stays selected after the drag.
            context.ClearAfterDrag = false;
        }

        /// <summary>
        /// Turns the frame so that the handle's own axis points along the direction given; the
        /// origin and the rings have none to turn.
        /// </summary>
        public virtual void Reorient(Vector3d direction)
        {
        }

        /// <summary>
        /// Turns the frame about its origin so that the axis points along the direction given.
        /// </summary>
        protected void TurnAxisTo(Dir axisOfFrame, Vector3d direction)
        {
            Vector3d current = TriadModifier.CurrentDirection((int)axisOfFrame);
            Vector3d target = direction;
            target.normalize();
            Vector3d axis = current.crossProduct(target);
            double angle = Math.Atan2(axis.length(), current.dotProduct(target));
            if (axis.isZeroLength())
            {
                if (angle < Math.PI / 2)
                {
                    return;
                }
                axis = current.perpVector();
            }
            Matrix3d rotation = Matrix3d.Identity;
            rotation.setRotation(TriadModifier.CurrentPosition, axis.normalize(), angle);
            TriadModifier.CurrentTransformation = rotation * TriadModifier.CurrentTransformation;
        }

        private Ray3d PickRay(DragEventContext context)
        {
            ModelWindow window = TriadModifier.ModelDocument.DefaultModelWindow;
            if (window == null || context.MouseEventContext == null)
            {
                return null;
            }
            System.Drawing.Point location = context.MouseEventContext.MouseEventArgs.Location;
            return window.GetRayFromDevice(new Point2d(location.X, location.Y));
        }
    }

    /// <summary>
    /// An axis of the triad: a drag slides the frame along it.
    /// </summary>
    public class TriadAxis : TriadComponent
    {
        private Dir mAxis;

        public TriadAxis(TriadModifier modifier, Dir axis)
            : base(modifier)
        {
            mAxis = axis;
        }

        public Dir Axis
        {
            get { return mAxis; }
        }

        /// <summary>
        /// Turns the frame about its origin so that this axis points along the direction given.
        /// </summary>
        public override void Reorient(Vector3d direction)
        {
            TurnAxisTo(mAxis, direction);
        }

        protected override void Constrain(InferenceEvaluator evaluator, Ray3d pickRay)
        {
            // The triad has set the axis constraint when the drag began.
        }

        protected override Matrix3d Transform(Matrix3d original, Point3d grab, Point3d point)
        {
            Matrix3d moved = original;
            moved.setTranslation(original.getTranslation() + (point - grab));
            return moved;
        }
    }

    /// <summary>
    /// The plane of the triad across an axis: a drag slides the frame in it.
    /// </summary>
    public class TriadPlane : TriadComponent
    {
        private Dir mNormal;

        public TriadPlane(TriadModifier modifier, Dir normal)
            : base(modifier)
        {
            mNormal = normal;
        }

        /// <summary>
        /// The axis the plane is across.
        /// </summary>
        public Dir Normal
        {
            get { return mNormal; }
        }

        /// <summary>
        /// Turns the frame about its origin so that the plane's normal points along the direction
        /// given.
        /// </summary>
        public override void Reorient(Vector3d direction)
        {
            TurnAxisTo(mNormal, direction);
        }

        protected override void Constrain(InferenceEvaluator evaluator, Ray3d pickRay)
        {
            evaluator.ActiveInferenceTypes |= InferenceType.Plane;
            evaluator.ConstrainedWorldPlane = new Plane(TriadModifier.CurrentPosition, TriadModifier.CurrentDirection((int)mNormal));
        }

        protected override Matrix3d Transform(Matrix3d original, Point3d grab, Point3d point)
        {
            Matrix3d moved = original;
            moved.setTranslation(original.getTranslation() + (point - grab));
            return moved;
        }
    }

    /// <summary>
    /// The ring of the triad around an axis: a drag turns the frame about that axis through its
    /// origin by the angle the drag point sweeps.
    /// </summary>
    public class TriadRotation : TriadComponent
    {
        private Dir mAxis;

        public TriadRotation(TriadModifier modifier, Dir axis)
            : base(modifier)
        {
            mAxis = axis;
        }

        public Dir Axis
        {
            get { return mAxis; }
        }

        protected override void Constrain(InferenceEvaluator evaluator, Ray3d pickRay)
        {
            evaluator.ActiveInferenceTypes |= InferenceType.Plane;
            evaluator.ConstrainedWorldPlane = new Plane(TriadModifier.CurrentPosition, TriadModifier.CurrentDirection((int)mAxis));
        }

        protected override Matrix3d Transform(Matrix3d original, Point3d grab, Point3d point)
        {
            Point3d origin = original.getTranslation();
            Vector3d axis = original.getAxis((int)mAxis);
            axis.normalize();
            Vector3d from = grab - origin;
            Vector3d to = point - origin;
            double angle = Math.Atan2(from.crossProduct(to).dotProduct(axis), from.dotProduct(to));
            Matrix3d rotation = Matrix3d.Identity;
            rotation.setRotation(origin, axis, angle);
            return rotation * original;
        }
    }

    /// <summary>
    /// The origin of the triad: a drag moves the frame in the plane through the origin that faces
    /// the view.
    /// </summary>
    public class TriadOrigin : TriadComponent
    {
        public TriadOrigin(TriadModifier modifier)
            : base(modifier)
        {
        }

        protected override void Constrain(InferenceEvaluator evaluator, Ray3d pickRay)
        {
            evaluator.ActiveInferenceTypes |= InferenceType.Plane;
            evaluator.ConstrainedWorldPlane = new Plane(TriadModifier.CurrentPosition, pickRay.direction);
        }

        protected override Matrix3d Transform(Matrix3d original, Point3d grab, Point3d point)
        {
            Matrix3d moved = original;
            moved.setTranslation(original.getTranslation() + (point - grab));
            return moved;
        }
    }
}
