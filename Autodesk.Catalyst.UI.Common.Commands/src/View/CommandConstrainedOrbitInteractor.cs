using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Properties;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    /// <summary>
    /// Orbits the active camera about its target while the left button drags. The free orbit
    /// takes the axis from where the drag starts on the marker's ring: inside it both screen axes,
    /// on the side ticks the screen's vertical axis, on the top and bottom ticks its horizontal
    /// axis, outside the ring the view direction (a roll). The constrained orbit keeps the model
    /// upright: sideways drags turn about the world's Z axis, vertical ones tilt.
    /// </summary>
    internal class CommandConstrainedOrbitInteractor : CommandForViewingInteractor
    {
        private readonly bool mIsConstrained;
        private MarkerForCommandConstrainedOrbit mMarker;
        private ConstrainedType mConstrainedType = ConstrainedType.None;

        public CommandConstrainedOrbitInteractor(Application application, ModelDocument document, CommandForViewing command, bool isConstrained)
            : base(application, document, command)
        {
            mIsConstrained = isConstrained;
        }

        public bool IsConstrained
        {
            get { return mIsConstrained; }
        }

        private void Advise()
        {
            MouseEvents mouseEvents = Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventDown += MouseEvents_OnMouseEventDown;
            mouseEvents.OnMouseEventUp += MouseEvents_OnMouseEventUp;
            mouseEvents.OnMouseEventMove += MouseEvents_OnMouseEventMove;
        }

        private void UnAdvise()
        {
            MouseEvents mouseEvents = Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventDown -= MouseEvents_OnMouseEventDown;
            mouseEvents.OnMouseEventUp -= MouseEvents_OnMouseEventUp;
            mouseEvents.OnMouseEventMove -= MouseEvents_OnMouseEventMove;
        }

        private void MouseEvents_OnMouseEventDown(MouseEventContext context)
        {
            if (IsOperating || context.MouseEventArgs.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }
            LastCursorPosition = context.MouseEventArgs.Location;
            mConstrainedType = mIsConstrained ? ConstrainedType.AxisZ : TypeAt(context.MouseEventArgs.Location);
            BeginCameraOperation();
        }

        private void MouseEvents_OnMouseEventMove(MouseEventContext context)
        {
            if (IsOperating)
            {
                Point location = context.MouseEventArgs.Location;
                Orbit(location.X - LastCursorPosition.X, location.Y - LastCursorPosition.Y);
                LastCursorPosition = location;
            }
        }

        private void MouseEvents_OnMouseEventUp(MouseEventContext context)
        {
            if (IsOperating)
            {
                EndCameraOperation();
                mConstrainedType = ConstrainedType.None;
            }
        }

        /// <summary>
        /// Where on the marker a point of the window lies.
        /// </summary>
        private ConstrainedType TypeAt(Point location)
        {
            if (mMarker == null || mMarker.InnerRadius <= 0)
            {
                return ConstrainedType.Free;
            }
            double dx = location.X - mMarker.ScreenCenter.x;
            double dy = location.Y - mMarker.ScreenCenter.y;
            double distance = Math.Sqrt(dx * dx + dy * dy);
            if (distance <= mMarker.InnerRadius)
            {
                return ConstrainedType.Free;
            }
            if (distance > mMarker.OuterRadius)
            {
                return ConstrainedType.AxisZ;
            }
            return Math.Abs(dx) > Math.Abs(dy) ? ConstrainedType.AxisY : ConstrainedType.AxisX;
        }

        /// <summary>
        /// Turns the camera about its target by the mouse's move: half a turn across the smaller
        /// side of the window.
        /// </summary>
        private void Orbit(int dx, int dy)
        {
            Camera camera = ModelDocument.ActiveModelSheet.ActiveCamera;
            Size size = ModelDocument.DefaultWindow.ClientWindowRectangle.Size;
            double perPixel = Math.PI / Math.Max(1, Math.Min(size.Width, size.Height));
            double sideways = -dx * perPixel;
            double upwards = -dy * perPixel;
            switch (mConstrainedType)
            {
                case ConstrainedType.Free:
                    Turn(camera, camera.Up, sideways);
                    Turn(camera, camera.Right, upwards);
                    break;
                case ConstrainedType.AxisY:
                    Turn(camera, camera.Up, sideways);
                    break;
                case ConstrainedType.AxisX:
                    Turn(camera, camera.Right, upwards);
                    break;
                case ConstrainedType.AxisZ:
                    if (mIsConstrained)
                    {
                        Turn(camera, Vector3d.kAxisZ, sideways);
                        Turn(camera, camera.Right, upwards);
                    }
                    else
                    {
                        camera.Spin(sideways);
                    }
                    break;
            }
        }

        private static void Turn(Camera camera, Vector3d axis, double angle)
        {
            if (angle == 0.0)
            {
                return;
            }
            Point3d target = camera.Target;
            camera.Position = target + (camera.Position - target).rotateBy(angle, axis);
            camera.Up = camera.Up.rotateBy(angle, axis);
        }

        public override void OnBegin()
        {
            SetDefaultCursor(Resources.CursorRotate);
            mMarker = new MarkerForCommandConstrainedOrbit(Application);
            mMarker.Show();
            Advise();
            AdviseSelectPermitted();
        }

        public override void OnSuspend()
        {
            if (IsOperating)
            {
                EndCameraOperation();
            }
            UnAdvise();
            UnAdviseSelectPermitted();
        }

        public override void OnResume()
        {
            ActiveCursor = DefaultCursor;
            Advise();
            AdviseSelectPermitted();
        }

        public override void OnEnd(ReasonsForEnding reason)
        {
            if (IsOperating)
            {
                EndCameraOperation();
            }
            if (!IsSuspended)
            {
                UnAdvise();
            }
            UnAdviseSelectPermitted();
            if (mMarker != null)
            {
                mMarker.Hide();
                mMarker = null;
            }
        }

        public override bool ClearSelectionOnEnd()
        {
            return false;
        }
    }
}
