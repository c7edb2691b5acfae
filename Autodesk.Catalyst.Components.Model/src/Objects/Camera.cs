using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.PlugInImplementation;
using Autodesk.Catalyst.Components.Model.Traits.CameraTraits;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// The standard views a camera can be turned to. The view looks at the target from the named
    /// side; the iso views look down from a corner.
    /// </summary>
    public enum CameraView
    {
        Top,
        Bottom,
        North,
        South,
        East,
        West,
        NorthEast,
        NorthWest,
        SouthEast,
        SouthWest,
        ISOSouthEast,
        ISOSouthWest,
        ISONE,
        ISONW,
        Iso = ISOSouthEast
    }

    /// <summary>
    /// How a camera projects the scene.
    /// </summary>
    public enum CameraProjection
    {
        Parallel,
        Perspective
    }

    /// <summary>
    /// A camera of a sheet: where it stands, what it looks at, which way is up and how much of the
    /// scene it shows. The values are traits, so snapshots and storyboard actions can animate them.
    /// Changes are bracketed by BeginChange and EndChange: the outermost EndChange pushes the values
    /// into the associated view and raises the camera change event once.
    /// </summary>
    public class Camera : StorageObject, ITraitOwner, IActionOwner, IOperationWrapper
    {
        #region Fields

        private StorageObjectHandle<ModelSheet> mSheet;
        private TargetTrait mTarget;
        private PositionTrait mPosition;
        private UpTrait mUp;
        private WidthTrait mWidth;
        private HeightTrait mHeight;
        private NearTrait mNear;
        private FarTrait mFar;
        private ProjectionTrait mProjection;
        private TraitDictionary mTraits;

        /// <summary>
        /// The pixel size of the window the camera shows; not saved.
        /// </summary>
        private Size mWindowSize = Size.Empty;

        /// <summary>
        /// The renderer view the camera drives; not saved, bound again when the sheet loads.
        /// </summary>
        private View mAssociatedView;

        private int mChangeCount;
        private bool mNotify;
        private bool mChanged;
        private int mSuspendCount;
        private int mTransitionCount;
        private int mOperationCount;
        private Stack<Camera> mSavedStates = new Stack<Camera>();

        #endregion

        #region Construction

        /// <summary>
        /// Used when loading.
        /// </summary>
        public Camera(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// A new camera of the given sheet, looking from the south-east corner at the origin.
        /// </summary>
        public Camera(ModelSheet sheet)
            : base(sheet._StorageProvider)
        {
            mSheet = sheet;
            mTraits = new TraitDictionary(this);
            mTarget = new TargetTrait(this, Point3d.kOrigin);
            mPosition = new PositionTrait(this, new Point3d(10, -10, 10));
            mUp = new UpTrait(this, Vector3d.kAxisZ);
            mWidth = new WidthTrait(this, 10.0);
            mHeight = new HeightTrait(this, 10.0);
            mNear = new NearTrait(this, 0.01);
            mFar = new FarTrait(this, 1000.0);
            mProjection = new ProjectionTrait(this, CameraProjection.Parallel);
            AddTraits();
        }

        /// <summary>
        /// A camera that is not part of a sheet, holding a copy of another camera's values.
        /// </summary>
        private Camera(Camera other)
            : this(other.Sheet)
        {
            Copy(other);
        }

        private void AddTraits()
        {
            mTraits.Add(mTarget);
            mTraits.Add(mPosition);
            mTraits.Add(mUp);
            mTraits.Add(mWidth);
            mTraits.Add(mHeight);
            mTraits.Add(mNear);
            mTraits.Add(mFar);
            mTraits.Add(mProjection);
        }

        /// <summary>
        /// Binds the camera to the sheet's view and gives it the default south-east view.
        /// </summary>
        public void InitializeNew()
        {
            if (AssociatedView == null && Sheet != null && Sheet.Scene != null)
            {
                AssociatedView = Sheet.Scene.View;
            }
            View(CameraView.ISOSouthEast, 1.0);
        }

        #endregion

        #region Properties

        public Autodesk.Catalyst.Components.Framework.Objects.Application Application
        {
            get { return Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance; }
        }

        public ModelSheet Sheet
        {
            get { return mSheet; }
        }

        public Scene Scene
        {
            get { return Sheet != null ? Sheet.Scene : null; }
        }

        /// <summary>
        /// The window that shows the camera's document.
        /// </summary>
        public ModelWindow Window
        {
            get
            {
                ModelDocument document = Sheet != null ? Sheet.ModelDocument : null;
                return document != null ? document.DefaultModelWindow : null;
            }
        }

        public View AssociatedView
        {
            get { return mAssociatedView; }
            set { mAssociatedView = value; }
        }

        public Point3d Target
        {
            get { return mTarget.ActiveValue; }
            set { SetValue(mTarget, value); }
        }

        public Point3d Position
        {
            get { return mPosition.ActiveValue; }
            set { SetValue(mPosition, value); }
        }

        public Vector3d Up
        {
            get { return mUp.ActiveValue; }
            set { SetValue(mUp, value); }
        }

        public double Width
        {
            get { return mWidth.ActiveValue; }
            set { SetValue(mWidth, value); }
        }

        public double Height
        {
            get { return mHeight.ActiveValue; }
            set { SetValue(mHeight, value); }
        }

        public double Near
        {
            get { return mNear.ActiveValue; }
            set { SetValue(mNear, value); }
        }

        public double Far
        {
            get { return mFar.ActiveValue; }
            set { SetValue(mFar, value); }
        }

        public CameraProjection Projection
        {
            get { return mProjection.ActiveValue; }
            set { SetValue(mProjection, value); }
        }

        public Size WindowSize
        {
            get { return mWindowSize; }
            set
            {
                if (mWindowSize != value)
                {
                    mWindowSize = value;
                    mChanged = true;
                }
            }
        }

        /// <summary>
        /// The unit vector from the position to the target.
        /// </summary>
        public Vector3d Direction
        {
            get { return (Target - Position).normal(); }
        }

        /// <summary>
        /// The unit vector to the right of the view: the direction crossed with up.
        /// </summary>
        public Vector3d Right
        {
            get { return Direction.crossProduct(Up).normal(); }
        }

        /// <summary>
        /// The distance from the position to the target.
        /// </summary>
        public double Distance
        {
            get { return (Target - Position).length(); }
        }

        #endregion

        #region Change brackets

        /// <summary>
        /// Starts a change. Changes nest; only the outermost EndChange updates the view, and it
        /// raises the change event when any bracket of the nest asked for it.
        /// </summary>
        public void BeginChange(bool notify)
        {
            if (mChangeCount == 0)
            {
                mChanged = false;
                mNotify = false;
            }
            mChangeCount++;
            mNotify |= notify;
        }

        public void EndChange()
        {
            if (mChangeCount == 0)
                return;
            mChangeCount--;
            if (mChangeCount == 0)
            {
                UpdateView();
                if (mNotify)
                {
                    FireChange();
                }
                mChanged = false;
                mNotify = false;
            }
        }

        /// <summary>
        /// While suspended, values change without updating the view, even outside a change bracket.
        /// </summary>
        public void BeginSuspendChange()
        {
            mSuspendCount++;
        }

        public void EndSuspendChange()
        {
            if (mSuspendCount > 0)
                mSuspendCount--;
            if (mSuspendCount == 0 && mChangeCount == 0)
            {
                UpdateView();
            }
        }

        /// <summary>
        /// An operation, such as an orbit or a zoom drag, made of many changes. Listeners hear
        /// when the outermost one begins and ends.
        /// </summary>
        public void BeginOperation()
        {
            if (mOperationCount++ == 0)
            {
                CameraEvents events = PlugIn.gCameraEvents;
                if (events != null)
                    events.FireCameraOperationBegin(NewContext());
            }
        }

        public void EndOperation()
        {
            if (mOperationCount == 0)
                return;
            if (--mOperationCount == 0)
            {
                CameraEvents events = PlugIn.gCameraEvents;
                if (events != null)
                    events.FireCameraOperationEnd(NewContext());
            }
        }

        /// <summary>
        /// A transition is a change that the window may animate from the values at its beginning to
        /// the values at its end. The renderer here draws nothing, so the end values apply at once.
        /// </summary>
        public void BeginTransition()
        {
            BeginTransition(null);
        }

        public void BeginTransition(object owner)
        {
            mTransitionCount++;
        }

        public void EndTransition()
        {
            if (mTransitionCount > 0)
                mTransitionCount--;
            if (mTransitionCount == 0 && mChangeCount == 0)
            {
                UpdateView();
            }
        }

        /// <summary>
        /// Pushes the values into the associated view.
        /// </summary>
        public void UpdateView()
        {
            if (mSuspendCount > 0)
                return;
            View view = mAssociatedView;
            if (view == null)
                return;
            view.Position = Position;
            view.Target = Target;
            view.Up = Up;
            view.Width = Width;
            view.Height = Height;
        }

        #endregion

        #region Moving the camera

        /// <summary>
        /// Copies all values of another camera. The window size is copied too.
        /// </summary>
        public void Copy(Camera camera)
        {
            if (camera == null || camera == this)
                return;
            Target = camera.Target;
            Position = camera.Position;
            Up = camera.Up;
            Width = camera.Width;
            Height = camera.Height;
            Near = camera.Near;
            Far = camera.Far;
            Projection = camera.Projection;
            WindowSize = camera.WindowSize;
        }

        /// <summary>
        /// Makes a view of the renderer show what this camera shows.
        /// </summary>
        public void ToView(View view)
        {
            view.Position = Position;
            view.Target = Target;
            view.Up = Up;
            view.Width = Width;
            view.Height = Height;
        }

        /// <summary>
        /// Makes this camera show what the other camera shows.
        /// </summary>
        public void ToView(Camera camera)
        {
            BeginChange(true);
            Copy(camera);
            EndChange();
        }

        /// <summary>
        /// Turns the camera to a standard view of its target, keeping its distance. The factor
        /// scales the width and height of the view.
        /// </summary>
        public void View(CameraView view, double factor)
        {
            Vector3d toEye;
            Vector3d up = Vector3d.kAxisZ;
            switch (view)
            {
                case CameraView.Top: toEye = Vector3d.kAxisZ; up = Vector3d.kAxisY; break;
                case CameraView.Bottom: toEye = Vector3d.kAxisMZ; up = Vector3d.kAxisMY; break;
                case CameraView.North: toEye = Vector3d.kAxisY; break;
                case CameraView.South: toEye = Vector3d.kAxisMY; break;
                case CameraView.East: toEye = Vector3d.kAxisX; break;
                case CameraView.West: toEye = Vector3d.kAxisMX; break;
                case CameraView.NorthEast: toEye = new Vector3d(1, 1, 0); break;
                case CameraView.NorthWest: toEye = new Vector3d(-1, 1, 0); break;
                case CameraView.SouthEast: toEye = new Vector3d(1, -1, 0); break;
                case CameraView.SouthWest: toEye = new Vector3d(-1, -1, 0); break;
                case CameraView.ISOSouthWest: toEye = new Vector3d(-1, -1, 1); break;
                case CameraView.ISONE: toEye = new Vector3d(1, 1, 1); break;
                case CameraView.ISONW: toEye = new Vector3d(-1, 1, 1); break;
                default: toEye = new Vector3d(1, -1, 1); break;
            }
            double distance = Distance;
            if (distance <= 0)
                distance = 1.0;
            BeginChange(true);
            Position = Target + toEye.normal() * distance;
            Up = MakeUpPerpendicular(toEye.normal(), up);
            Width = Width * factor;
            Height = Height * factor;
            EndChange();
        }

        /// <summary>
        /// Turns the camera to a standard view; the grid's axes are those of the model, so the view
        /// is the same as with a factor of one.
        /// </summary>
        public void View(CameraView view, Grid grid)
        {
            View(view, 1.0);
        }

        /// <summary>
        /// Looks at a point from the given direction with the given up vector, keeping the
        /// distance.
        /// </summary>
        public void LookAt(Point3d target, Vector3d direction, Vector3d up)
        {
            double distance = Distance;
            if (distance <= 0)
                distance = 1.0;
            BeginChange(true);
            Target = target;
            Position = target - direction.normal() * distance;
            Up = MakeUpPerpendicular(-direction.normal(), up);
            EndChange();
        }

        /// <summary>
        /// Shows the bounds of the sheet's scene: the target moves to their centre and the view
        /// becomes large enough to show their sphere.
        /// </summary>
        public void Fit()
        {
            Scene scene = Scene;
            if (scene == null)
                return;
            Fit(scene.ComputeBounds(true, true));
        }

        /// <summary>
        /// Shows the bounds: the target moves to their centre and the view becomes large enough
        /// to show their sphere.
        /// </summary>
        public void Fit(Bounds bounds)
        {
            if (bounds == null || bounds.IsEmpty)
                return;
            double radius = bounds.Radius;
            if (radius <= 0)
                radius = 1.0;
            Vector3d toEye = (Position - Target).normal();
            BeginChange(true);
            Target = bounds.Center;
            Position = bounds.Center + toEye * (radius * 3.0);
            double aspect = (WindowSize.Width > 0 && WindowSize.Height > 0)
                ? (double)WindowSize.Width / WindowSize.Height
                : (Height > 0 ? Width / Height : 1.0);
            if (aspect >= 1.0)
            {
                Height = 2.0 * radius;
                Width = Height * aspect;
            }
            else
            {
                Width = 2.0 * radius;
                Height = Width / aspect;
            }
            EndChange();
        }

        /// <summary>
        /// Zooms by a factor: positive values come closer, negative values move away. The view
        /// shrinks or grows by (1 - factor), and a perspective camera moves along its direction.
        /// </summary>
        public void Zoom(double factor)
        {
            double scale = 1.0 - factor;
            if (scale <= 0)
                return;
            BeginChange(true);
            Width = Width * scale;
            Height = Height * scale;
            if (Projection == CameraProjection.Perspective)
            {
                Position = Target - Direction * (Distance * scale);
            }
            EndChange();
        }

        /// <summary>
        /// Zooms to a rectangle of the window: the target moves to the rectangle's centre and the
        /// view shows the rectangle.
        /// </summary>
        public void Zoom(Rectangle windowRectangle)
        {
            if (windowRectangle.Width <= 0 || windowRectangle.Height <= 0
                || WindowSize.Width <= 0 || WindowSize.Height <= 0)
                return;
            double cx = windowRectangle.Left + windowRectangle.Width / 2.0;
            double cy = windowRectangle.Top + windowRectangle.Height / 2.0;
            double dx = (cx / WindowSize.Width - 0.5) * Width;
            double dy = (0.5 - cy / WindowSize.Height) * Height;
            Vector3d shift = Right * dx + Up.normal() * dy;
            double scale = Math.Max((double)windowRectangle.Width / WindowSize.Width,
                                    (double)windowRectangle.Height / WindowSize.Height);
            BeginChange(true);
            Target = Target + shift;
            Position = Position + shift;
            Width = Width * scale;
            Height = Height * scale;
            EndChange();
        }

        /// <summary>
        /// Moves position and target together by a vector.
        /// </summary>
        public void Dolly(Vector3d offset)
        {
            BeginChange(true);
            Target = Target + offset;
            Position = Position + offset;
            EndChange();
        }

        /// <summary>
        /// Moves the camera so that what was under the first point is under the second.
        /// </summary>
        public void Dolly(Point3d from, Point3d to)
        {
            Dolly(from - to);
        }

        /// <summary>
        /// Moves the camera along its direction by a distance.
        /// </summary>
        public void Dolly(double distance)
        {
            Dolly(Direction * distance);
        }

        /// <summary>
        /// Turns the view left or right: the target turns about the up vector through the position.
        /// </summary>
        public void Yaw(double angle)
        {
            Turn(Up, angle, false);
        }

        /// <summary>
        /// Turns the view up or down: the target turns about the right vector through the position.
        /// </summary>
        public void Tilt(double angle)
        {
            Turn(Right, angle, true);
        }

        /// <summary>
        /// Rolls the view: the up vector turns about the direction.
        /// </summary>
        public void Spin(double angle)
        {
            BeginChange(true);
            Up = Up.rotateBy(angle, Direction);
            EndChange();
        }

        private void Turn(Vector3d axis, double angle, bool turnUp)
        {
            Vector3d toTarget = Target - Position;
            BeginChange(true);
            Target = Position + toTarget.rotateBy(angle, axis);
            if (turnUp)
                Up = Up.rotateBy(angle, axis);
            EndChange();
        }

        /// <summary>
        /// Takes the values of a renderer view.
        /// </summary>
        public void FromView(View view)
        {
            if (view == null)
                return;
            BeginChange(true);
            Position = view.Position;
            Target = view.Target;
            Up = view.Up;
            Width = view.Width;
            Height = view.Height;
            EndChange();
        }

        /// <summary>
        /// The axes of a box aligned with the view: direction, up and right.
        /// </summary>
        public Vector3d[] GetDirectionForOrientedBoundingBox()
        {
            return new Vector3d[] { Direction, Up.normal(), Right };
        }

        /// <summary>
        /// An edit of the camera's scope, such as a change of projection, made as one change.
        /// </summary>
        public void BeginScopeEdit()
        {
            BeginChange(true);
        }

        public void EndScopeEdit()
        {
            EndChange();
        }

        /// <summary>
        /// Keeps a copy of the values, to be put back by RestoreState. States nest.
        /// </summary>
        public void SaveState()
        {
            mSavedStates.Push(new Camera(this));
        }

        /// <summary>
        /// Makes the values the camera shows now its own stored values (those beneath any layer of
        /// the trait system), so that they are the ones recalled later; the program does it once the
        /// first model is inserted into an illustration.
        /// </summary>
        public void SaveCameraTraitValues()
        {
            mTarget.Value = mTarget.ActiveValue;
            mPosition.Value = mPosition.ActiveValue;
            mUp.Value = mUp.ActiveValue;
            mWidth.Value = mWidth.ActiveValue;
            mHeight.Value = mHeight.ActiveValue;
            mNear.Value = mNear.ActiveValue;
            mFar.Value = mFar.ActiveValue;
            mProjection.Value = mProjection.ActiveValue;
        }

        public void RestoreState()
        {
            if (mSavedStates.Count == 0)
                return;
            Camera saved = mSavedStates.Pop();
            BeginChange(true);
            Copy(saved);
            EndChange();
        }

        private static Vector3d MakeUpPerpendicular(Vector3d toEye, Vector3d up)
        {
            Vector3d right = up.crossProduct(toEye);
            if (right.isZeroLength())
            {
                right = Vector3d.kAxisX;
            }
            return toEye.crossProduct(right).normal();
        }

        private void SetValue<T>(Trait<T> trait, T value)
        {
            if (!Equals(trait.ActiveValue, value))
            {
                trait.ActiveValue = value;
                mChanged = true;
            }
            if (mChangeCount == 0)
            {
                UpdateView();
            }
        }

        private CameraEventContext NewContext()
        {
            ModelDocument document = Sheet != null ? Sheet.ModelDocument : null;
            return new CameraEventContext(Application, this, document);
        }

        private void FireChange()
        {
            CameraEvents events = PlugIn.gCameraEvents;
            if (events != null)
            {
                events.FireCameraChange(NewContext());
            }
        }

        #endregion

        #region IActionOwner

        public string DisplayName
        {
            get { return "Camera"; }
        }

        public Bitmap DisplayImage
        {
            get { return Autodesk.Catalyst.Components.Model.Properties.Resources.IconOrbit; }
        }

        #endregion

        #region ITraitOwner

        public virtual TraitSystem TraitSystem
        {
            get { return TraitSystem.GetTraitSystem(this); }
        }

        public virtual TraitDictionary Traits
        {
            get
            {
                if (mTraits == null)
                {
                    mTraits = new TraitDictionary(this);
                    AddTraits();
                }
                return mTraits;
            }
        }

        void ITraitOwner.OnTraitChanged(TraitChangedContext context)
        {
            // A snapshot or a storyboard set a value: the view follows.
            if (context.Timing == ValueChangedTiming.After && mChangeCount == 0)
            {
                UpdateView();
            }
        }

        #endregion

        #region Storage

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveHandle("Sheet", mSheet);
            context.CurrentStream.SaveTrait("Target", mTarget);
            context.CurrentStream.SaveTrait("Position", mPosition);
            context.CurrentStream.SaveTrait("Up", mUp);
            context.CurrentStream.SaveTrait("Width", mWidth);
            context.CurrentStream.SaveTrait("Height", mHeight);
            context.CurrentStream.SaveTrait("Near", mNear);
            context.CurrentStream.SaveTrait("Far", mFar);
            context.CurrentStream.SaveTrait("Projection", mProjection);
        }

        public override void Load(IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;
            if (version == 0)
            {
                context.CurrentStream.LoadHandle("Sheet", out mSheet);
                context.CurrentStream.LoadTrait("Target", out mTarget);
                context.CurrentStream.LoadTrait("Position", out mPosition);
                context.CurrentStream.LoadTrait("Up", out mUp);
                context.CurrentStream.LoadTrait("Width", out mWidth);
                context.CurrentStream.LoadTrait("Height", out mHeight);
                context.CurrentStream.LoadTrait("Near", out mNear);
                context.CurrentStream.LoadTrait("Far", out mFar);
                context.CurrentStream.LoadTrait("Projection", out mProjection);
            }
        }

        #endregion
    }
}
