using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Modifiers.Objects
{
    /// <summary>
    /// A modifier that carries a coordinate frame (a transformation) which its handles move. It
    /// keeps the frame it started from, the frame before the last change and the frame now, so
    /// that a listener can apply each change (current times the inverse of last) once.
    /// </summary>
    public abstract class TransformationModifier : ModelModifier
    {
        private Matrix3d mOriginalTransformation;
        private Matrix3d mLastTransformation;
        private Matrix3d mCurrentTransformation;
        private InferenceEvaluator mInferenceEvaluator = new InferenceEvaluator();

        protected TransformationModifier(ModelDocument document, Matrix3d transformation)
            : base(document)
        {
            ResetTransformation(transformation);
        }

        public Matrix3d OriginalTransformation
        {
            get { return mOriginalTransformation; }
        }

        /// <summary>
        /// The frame before the last change.
        /// </summary>
        public Matrix3d LastTransformation
        {
            get { return mLastTransformation; }
        }

        /// <summary>
        /// The frame now; setting it makes the frame before it the last one.
        /// </summary>
        public Matrix3d CurrentTransformation
        {
            get { return mCurrentTransformation; }
            set
            {
                mLastTransformation = mCurrentTransformation;
                mCurrentTransformation = value;
            }
        }

        public Point3d OriginalPosition
        {
            get { return mOriginalTransformation.getTranslation(); }
            set { mOriginalTransformation.setTranslation(value); }
        }

        public Point3d LastPosition
        {
            get { return mLastTransformation.getTranslation(); }
        }

        /// <summary>
        /// The origin of the current frame; setting it moves the frame without turning it.
        /// </summary>
        public Point3d CurrentPosition
        {
            get { return mCurrentTransformation.getTranslation(); }
            set
            {
                Matrix3d moved = mCurrentTransformation;
                moved.setTranslation(value);
                CurrentTransformation = moved;
            }
        }

        /// <summary>
        /// The unit direction of an axis (0, 1, 2 for X, Y, Z) of the frame the modifier started
        /// from.
        /// </summary>
        public Vector3d OriginalDirection(int axis)
        {
            return UnitAxis(mOriginalTransformation, axis);
        }

        public Vector3d CurrentDirection(int axis)
        {
            return UnitAxis(mCurrentTransformation, axis);
        }

        /// <summary>
        /// Starts over from the frame given: it becomes the original, last and current frame.
        /// </summary>
        public void ResetTransformation(Matrix3d transformation)
        {
            mOriginalTransformation = transformation;
            mLastTransformation = transformation;
            mCurrentTransformation = transformation;
        }

        public InferenceEvaluator InferenceEvaluator
        {
            get { return mInferenceEvaluator; }
        }

        protected void ResetInferenceEvaluator()
        {
            mInferenceEvaluator.Reset();
        }

        protected void BeginInferencing()
        {
            mInferenceEvaluator.Begin();
        }

        protected void EndInferencing()
        {
            mInferenceEvaluator.End();
        }

        /// <summary>
        /// A drag starts from the current frame: it becomes the original one.
        /// </summary>
        public override void OnDragBegin(DragEventContext context)
        {
            base.OnDragBegin(context);
            ResetTransformation(mCurrentTransformation);
        }

        private static Vector3d UnitAxis(Matrix3d transformation, int axis)
        {
            Vector3d direction = transformation.getAxis(axis);
            direction.normalize();
            return direction;
        }
    }

    /// <summary>
    /// A transformation modifier that stands for a point: its frame is a translation to it.
    /// </summary>
    public class PositionModifier : TransformationModifier
    {
        public PositionModifier(ModelDocument document, Point3d position)
            : base(document, new Matrix3d(position))
        {
        }

        public override Framework.Objects.ModifierComponents ModifierComponents
        {
            get { return new Framework.Objects.ModifierComponents(); }
        }
    }
}
