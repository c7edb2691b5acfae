/*
 * Animation message tied to one control, recording where the control was when the message was
 * made. CanCoexist refuses a second PositionMessage for the same control, while messages of any
 * other type are always accepted.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.Windows;

namespace Autodesk.Catalyst.Components.OverlayControls.Messages
{
	public class PositionMessage: AnimationMessage
	{
		public PositionMessage(Control control, Point mFinalPosition, int period): base(period)
		{
			this.mControl = control;
			// The location is copied into a new Point at creation, so later moves of the control
			// do not change it.
			this.mInitialPosition = new Point(control.Extents.Location.X,
				control.Extents.Location.Y);
		}

		public Control Control
		{
			get
			{
				return mControl;
			}
		}

		public override bool CanCoexist(Message existingMessage)
		{
			PositionMessage positionMessage = existingMessage as PositionMessage;
			if (null == positionMessage)
			{
				return true;
			}

			// The object casts force a reference comparison, bypassing any equality operator
			// defined on Control.
			return ((object)Control != (object)positionMessage.Control); // Do not allow the same control to coexist.
		}

		public override void PreProcessAnimation()
		{
		}

		public override void ProcessAnimation(double parameter)
		{
		}

		public override void PostProcessAnimation()
		{
		}

		private Control mControl;
		private Point mInitialPosition;
	}
}
