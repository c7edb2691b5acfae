/*
 * Lets the user drag a rectangle with the left mouse button and zooms the active camera to it.
 * Begin and Resume subscribe the three mouse handlers and create and show a new marker, while
 * Suspend and End unsubscribe and hide it; End skips unsubscribing when the interactor is already
 * suspended. A left press starts drawing at the cursor, and moves either pass the drawing state to
 * the marker or make it follow the cursor. A left release with a non-empty rectangle zooms and
 * ends the interactor. mbDrawing is the state the handlers share.
 */
#region Using directives

using System.Drawing;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Properties;
using Rectangle = System.Drawing.Rectangle;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

#endregion

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
	internal class CommandZoomWindowInteractor : CommandForViewingInteractor
	{
		/// <summary>
		/// Created anew in every Advise call, so each begin or resume shows a fresh marker.
		/// </summary>
		private MarkerForCommandZoomWindow mMarker;
		/// <summary>
		/// True from a left-button press until the release that zooms, or until UnAdvise clears it.
		/// </summary>
		private bool mbDrawing = false;

		public CommandZoomWindowInteractor(Application application, ModelDocument document, CommandForViewing command)
			: base(application, document, command)
		{
		}

		#region Interactor Members

		protected void MouseEvents_OnMouseEventDown(MouseEventContext context)
		{
			if (context.MouseEventArgs.Button != MouseButtons.Left)
				return;

			// A second press while already drawing is ignored, so the start point stays put.
			if (!this.mbDrawing)
			{
				this.mbDrawing = true;

				// Cursor.Position is in screen coordinates; it is converted to the model window's
				// client coordinates before it becomes the marker's start point.
				Point point = Cursor.Position;
				point = ModelDocument.DefaultModelWindow.PointToClientWindow(point);
				this.mMarker.Center = point;
				this.ModelDocument.Draw();
			}
		}

		protected void MouseEvents_OnMouseEventMove(MouseEventContext context)
		{
			// While dragging, only the drawing flag is passed on; when not dragging, the marker
			// follows the cursor.
			if (this.mbDrawing)
			{
				this.mMarker.IsDrawing = this.mbDrawing;
			}
			else
			{
				Point point = Cursor.Position;
				point = ModelDocument.DefaultModelWindow.PointToClientWindow(point);
				this.mMarker.Center = point;
			}

			this.ModelDocument.Draw();
		}

		protected void MouseEvents_OnMouseEventUp(MouseEventContext context)
		{
			// only pay attention to events raised by the left button
			// if not, just return
			if (context.MouseEventArgs.Button != MouseButtons.Left)
				return;

			if (this.mMarker != null)
			{
				Rectangle viewRectangle = this.mMarker.ComputeViewRectangle();

				// proceed with zoomwindow only if
				// 1. mouse up occurred after mouse down, and
				// 2. marker rectangle is not empty
				if (this.mbDrawing && viewRectangle != Rectangle.Empty)
				{
					// hide the HUD
					this.mMarker.Hide();
					Camera camera = this.ModelDocument.ActiveModelSheet.ActiveCamera;
					// The zoom is wrapped in BeginCameraTransition and EndCameraTransition, and
					// then End closes the interactor.
					BeginCameraTransition();
					camera.Zoom(viewRectangle);
					EndCameraTransition();
					End();
				}
				// keep drawing if the rectangle is empty
				else if (this.mbDrawing && viewRectangle == Rectangle.Empty)
				{
					// Returning here leaves mbDrawing true, so the drag goes on until a release
					// with a real area.
					return;
				}
			}

			// reset drawing flag after each round
			// forcing the user to press the button again before each up
			this.mbDrawing = false;
		}

		public override void OnBegin()
		{
			base.SetDefaultCursor(Resources.CursorZoomWindow);
			this.Advise();
			this.AdviseSelectPermitted();
		}

		public override void OnEnd(ReasonsForEnding reason)
		{
			// if suspended, we're already detached from the event source
			// don't do it again
			if (!base.IsSuspended)
				this.UnAdvise();

			this.UnAdviseSelectPermitted();
		}

		public override void OnResume()
		{
			// Resume restores the default cursor, then subscribes again and creates a new marker.
			this.ActiveCursor = DefaultCursor;
			this.Advise();
			this.AdviseSelectPermitted();
		}

		public override void OnSuspend()
		{
			this.UnAdvise();
			this.UnAdviseSelectPermitted();
		}

		public override bool IsTransient()
		{
			return true;
		}
		#endregion

		#region Private Methods

		private void Advise()
		{
			MouseEvents events = base.Application.EventManager.MouseEvents;
			// Handlers added here are removed in UnAdvise by matching delegates to the same
			// instance methods.
			events.OnMouseEventDown += new MouseEventContextHandler(this.MouseEvents_OnMouseEventDown);
			events.OnMouseEventUp += new MouseEventContextHandler(this.MouseEvents_OnMouseEventUp);
			events.OnMouseEventMove += new MouseEventContextHandler(this.MouseEvents_OnMouseEventMove);

			// prepare the HUD...
			this.mMarker = new MarkerForCommandZoomWindow(base.Application);
			this.mMarker.Show();
		}

		private void UnAdvise()
		{
			MouseEvents events = base.Application.EventManager.MouseEvents;
			events.OnMouseEventDown -= new MouseEventContextHandler(this.MouseEvents_OnMouseEventDown);
			events.OnMouseEventUp -= new MouseEventContextHandler(this.MouseEvents_OnMouseEventUp);
			events.OnMouseEventMove -= new MouseEventContextHandler(this.MouseEvents_OnMouseEventMove);

			// Hiding the marker and clearing mbDrawing means a suspend in the middle of a drag
			// cancels that drag.
			this.mMarker.Hide();
			this.mbDrawing = false;
		}

		#endregion
	}
}
