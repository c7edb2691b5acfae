/*
 * Zooms the camera in two ways: mouse-wheel turns handled directly by this command, and a drag
 * interaction that OnExecute starts through CommandZoomInteractor. A burst of wheel events counts
 * as a single camera operation. The first event begins the operation and queues a TerminateCommand
 * on the window, later events call Refresh on it, and OnTermination ends the operation and clears
 * mTerminateCommand so the next burst starts fresh.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Win32;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Settings;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Properties;
using Autodesk.Catalyst.UI.Controls;
using System.Drawing;
using Interfaces = Autodesk.Catalyst.Components.Interfaces;
namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    internal class CommandZoom : CommandForViewing, ITerminableCommand
    {
        /// <summary>
        /// Non-null while a wheel burst is open; it also decides whether BeginOperation still has
        /// to be called.
        /// </summary>
        private TerminateCommand mTerminateCommand;

        public CommandZoom(Components.Framework.Objects.Application application)
            : base(application)
        {
            MouseEvents mouseEvents = application.EventManager.MouseEvents;
            // The wheel handler is attached in the constructor, so wheel zooming works whether or
            // not the command has been executed.
            mouseEvents.OnMouseEventWheel += new MouseEventContextHandler(MouseEvents_OnMouseEventWheel);

        }

        private void MouseEvents_OnMouseEventWheel(MouseEventContext context)
        {
            ModelDocument document = context.Document as ModelDocument;
            if (document != null && this.Enabled)
            {
                ModelWindow window = document.DefaultModelWindow;
                System.IntPtr hwnd = User32.WindowFromPoint(context.ScreenCursorPosition);
                // A wheel event over any other window handle, even a child control inside the
                // document window, is left unhandled.
                if (hwnd != window.ClientWindow.Handle)
                {
                    context.Handled = false;
                    return;
                }
                Rectangle screenSpace = window.ClientWindowRectangleToScreen(window.ClientWindowRectangle);
                context.Handled = screenSpace.Contains(context.ScreenCursorPosition);
                if (context.Handled)
                {
                    Camera camera = document.ActiveModelSheet.ActiveCamera;
                    if (mTerminateCommand == null)
                    {
                        mTerminateCommand = new TerminateCommand(this, 500);
                        window.MessageQueue.Add(mTerminateCommand);
                        camera.BeginOperation();
                    }
                    else
                    {
                        mTerminateCommand.Refresh();
                    }
                    var clientPosition = window.PointToClientWindow(context.ScreenCursorPosition);
                    Point3d worldLocation = camera.AssociatedView.WindowToWorld(new Point2d(clientPosition));
                    // A standard wheel notch has Delta 120, so one notch toward the user (Delta
                    // -120) gives distance 0.1, one notch away gives -0.1, and Delta 240 gives
                    // -0.2. AlternateZoomDirection flips the sign.
                    double distance = -(context.MouseEventArgs.Delta / 120.0) * 0.1d;
                    if (Application.ServiceManager.ApplicationService.AlternateZoomDirection)
                    {
                        distance = -distance;
                    }
                    camera.BeginChange(true);
                    // The camera is dollied by distance times the vector from its target to the
                    // world point under the cursor, then zoomed by the same distance, inside a
                    // single BeginChange/EndChange pair.
                    camera.Dolly((worldLocation - camera.Target) * distance);
                    camera.Zoom(distance);
                    camera.EndChange();
                    document.Draw();
                }
            }
        }

        public void OnTermination()
        {
            ModelDocument document = ModelDocument;
            // The reset sits inside this check, so it happens only while a document is active and
            // the command is enabled.
            if (document != null && this.Enabled)
            {
                Camera camera = document.ActiveModelSheet.ActiveCamera;
                if (camera != null)
                {
                    camera.EndOperation();
                }
                mTerminateCommand = null;
            }
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Interfaces.Names.Commands.CommandZoom;
            }
        }

        protected override void OnExecute()
        {
            var interactorZoom = new CommandZoomInteractor(Application, ModelDocument, this);
            interactorZoom.Begin();
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override string Description
        {
            get
            {
                return Resources.CommandZoomDescription;
            }
        }
    }
}
