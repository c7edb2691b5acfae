// Stand-in for the renderer: the camera of a scene. It keeps the eye, target, up, field size,
// projection, clip range, window size and background it is given, and maps between world and
// window as a parallel projection; it draws nothing.

using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Display.Common
{
    public class View : StorageObject, IView
    {
        private Point3d mPosition = new Point3d(0, 0, 10);
        private Point3d mTarget = Point3d.kOrigin;
        private Vector3d mUp = Vector3d.kAxisY;
        private double mWidth = 10.0;
        private double mHeight = 10.0;
        private ProjectionMode mProjection = ProjectionMode.Orthographic;
        private double mNearClip = 0.1;
        private double mFarClip = 1000.0;
        private Size mDimensions = new Size(100, 100);
        private IBackground mBackground;
        private float mPixelsPerPoint = 1.0f;
        private bool mDirty;
        private int mChangeDepth;

        public View(IStorageProvider provider)
            : base(provider)
        {
        }

        public View(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public override void Save(IStorageContext context)
        {
            IStorageStream stream = context.CurrentStream;
            stream.SavePoint3d("Position", mPosition);
            stream.SavePoint3d("Target", mTarget);
            stream.SaveVector3d("Up", mUp);
            stream.SaveDouble("Width", mWidth);
            stream.SaveDouble("Height", mHeight);
            stream.SaveInt32("Projection", (int)mProjection);
            stream.SaveDouble("NearClip", mNearClip);
            stream.SaveDouble("FarClip", mFarClip);
            stream.SaveSize("Dimensions", mDimensions);
            stream.SaveFloat("PixelsPerPoint", mPixelsPerPoint);
            stream.SaveStorageObject<IStorageObject>("Background", mBackground);
        }

        public override void Load(IStorageContext context)
        {
            IStorageStream stream = context.CurrentStream;
            int projection;
            IStorageObject background;
            stream.LoadPoint3d("Position", out mPosition);
            stream.LoadPoint3d("Target", out mTarget);
            stream.LoadVector3d("Up", out mUp);
            stream.LoadDouble("Width", out mWidth);
            stream.LoadDouble("Height", out mHeight);
            stream.LoadInt32("Projection", out projection);
            stream.LoadDouble("NearClip", out mNearClip);
            stream.LoadDouble("FarClip", out mFarClip);
            stream.LoadSize("Dimensions", out mDimensions);
            stream.LoadFloat("PixelsPerPoint", out mPixelsPerPoint);
            stream.LoadStorageObject<IStorageObject>("Background", out background);
            mProjection = (ProjectionMode)projection;
            mBackground = background as IBackground;
        }

        public void CopyFrom(View other)
        {
            mPosition = other.mPosition;
            mTarget = other.mTarget;
            mUp = other.mUp;
            mWidth = other.mWidth;
            mHeight = other.mHeight;
            mProjection = other.mProjection;
            mNearClip = other.mNearClip;
            mFarClip = other.mFarClip;
            mDimensions = other.mDimensions;
            mBackground = other.mBackground;
            mPixelsPerPoint = other.mPixelsPerPoint;
            SetDirty();
        }

        /// <summary>
        /// Starts a batch of changes; the view is marked changed once, at the matching EndChange.
        /// </summary>
        public void BeginChange()
        {
            mChangeDepth++;
        }

        public void EndChange(bool changed)
        {
            if (mChangeDepth > 0)
            {
                mChangeDepth--;
            }
            if (changed)
            {
                SetDirty();
            }
        }

        public bool IsDirty
        {
            get { return mDirty; }
        }

        public Point3d Position { get { return mPosition; } set { mPosition = value; SetDirty(); } }

        public Point3d Target { get { return mTarget; } set { mTarget = value; SetDirty(); } }

        public Vector3d Direction
        {
            get { return (mTarget - mPosition).normal(); }
        }

        public Vector3d Up { get { return mUp; } set { mUp = value; SetDirty(); } }

        public double Width { get { return mWidth; } set { mWidth = value; SetDirty(); } }

        public double Height { get { return mHeight; } set { mHeight = value; SetDirty(); } }

        public ProjectionMode Projection { get { return mProjection; } set { mProjection = value; SetDirty(); } }

        public double NearClip { get { return mNearClip; } set { mNearClip = value; SetDirty(); } }

        public double SafeNearClip
        {
            get { return Math.Max(mNearClip, mFarClip * 1e-5); }
        }

        public double FarClip { get { return mFarClip; } set { mFarClip = value; SetDirty(); } }

        public Size Dimensions { get { return mDimensions; } set { mDimensions = value; SetDirty(); } }

        public IBackground Background { get { return mBackground; } set { mBackground = value; SetDirty(); } }

        /// <summary>
        /// Window pixels per typographic point.
        /// </summary>
        public float PixelsPerPoint { get { return mPixelsPerPoint; } set { mPixelsPerPoint = value; SetDirty(); } }

        private void Frame(out Vector3d x, out Vector3d y, out Vector3d z)
        {
            z = (mPosition - mTarget).normal();
            if (z.isZeroLength())
            {
                z = Vector3d.kAxisZ;
            }
            x = mUp.crossProduct(z);
            if (x.isZeroLength())
            {
                x = (z.isParallelTo(Vector3d.kAxisY) ? Vector3d.kAxisX : Vector3d.kAxisY).crossProduct(z);
            }
            x = x.normal();
            y = z.crossProduct(x).normal();
        }

        /// <summary>
        /// From the eye's frame (x right, y up, looking down -z, origin at the eye) to the world.
        /// </summary>
        public Matrix3d ViewToWorld
        {
            get
            {
                Vector3d x, y, z;
                Frame(out x, out y, out z);
                Matrix3d m = Matrix3d.Identity;
                Vector3d[] axes = { x, y, z };
                for (int col = 0; col < 3; col++)
                {
                    m[0, col] = axes[col].x;
                    m[1, col] = axes[col].y;
                    m[2, col] = axes[col].z;
                }
                m[0, 3] = mPosition.x;
                m[1, 3] = mPosition.y;
                m[2, 3] = mPosition.z;
                return m;
            }
        }

        public Matrix3d WorldToView
        {
            get { return ViewToWorld.invert(); }
        }

        /// <summary>
        /// From the eye's frame to the unit cube of the device, as a parallel projection.
        /// </summary>
        public Matrix3d ViewToNormalizedDevice
        {
            get
            {
                Matrix3d m = Matrix3d.Identity;
                // The Projection value is kept, saved and copied, but this stub never reads it,
                // neither here nor in WorldToWindow, WindowToWorld or GetPickRay, so every mode
                // maps as a parallel projection; in the renderer, a perspective view scales points
                // by their depth.
                m[0, 0] = mWidth == 0 ? 1.0 : 2.0 / mWidth;
                m[1, 1] = mHeight == 0 ? 1.0 : 2.0 / mHeight;
                double depth = mFarClip - mNearClip;
                m[2, 2] = depth == 0 ? 1.0 : -2.0 / depth;
                m[2, 3] = depth == 0 ? 0.0 : -(mFarClip + mNearClip) / depth;
                return m;
            }
        }

        /// <summary>
        /// World units per window pixel.
        /// </summary>
        public double GetPixelSize(Point3d pt)
        {
            return GetPixelSize(pt.distanceTo(mPosition));
        }

        public double GetPixelSize(double dDistance)
        {
            // The distance argument is ignored, so the size is the field width over the window
            // width at every depth: a Width of 10 over a window 100 pixels wide gives 0.1 for any
            // point. For the same reason, SafeNearZPixelSize and FarZPixelSize always come out
            // equal in this stub; in the renderer, a perspective view gives far points larger
            // pixel sizes.
            return mDimensions.Width <= 0 ? 1.0 : mWidth / mDimensions.Width;
        }

        public float SafeNearZPixelSize
        {
            get { return (float)GetPixelSize(SafeNearClip); }
        }

        public float FarZPixelSize
        {
            get { return (float)GetPixelSize(mFarClip); }
        }

        public Point2d WorldToWindow(Point3d pt)
        {
            Point3d v = WorldToView.transform(pt);
            double sx = mWidth == 0 ? 0 : (v.x / mWidth + 0.5) * mDimensions.Width;
            double sy = mHeight == 0 ? 0 : (0.5 - v.y / mHeight) * mDimensions.Height;
            return new Point2d(sx, sy);
        }

        /// <summary>
        /// The world point under a window point, in the plane through the target facing the eye.
        /// </summary>
        public Point3d WindowToWorld(Point2d ptWindow)
        {
            double depth = mPosition.distanceTo(mTarget);
            double vx = mDimensions.Width == 0 ? 0 : (ptWindow.x / mDimensions.Width - 0.5) * mWidth;
            double vy = mDimensions.Height == 0 ? 0 : (0.5 - ptWindow.y / mDimensions.Height) * mHeight;
            return ViewToWorld.transform(new Point3d(vx, vy, -depth));
        }

        /// <summary>
        /// The ray from the eye side through a window point, along the view direction.
        /// </summary>
        public Ray3d GetPickRay(int x, int y, double tolerance)
        {
            Point3d onTarget = WindowToWorld(new Point2d(x, y));
            Vector3d direction = Direction;
            return new Ray3d(onTarget - direction * mPosition.distanceTo(mTarget), direction);
        }

        public void ClearDirty()
        {
            mDirty = false;
        }

        public void SetDirty()
        {
            mDirty = true;
        }
    }
}
