/*
 * Keeps a small borderless, semi-transparent topmost window beside the cursor that repeats the
 * status bar message while this window's interactor is active in the canvas. Show subscribes to
 * application mouse and status bar events. From then on, those events suspend, resume, move or
 * update the tip. Suspend hides the tip and caches its text, and Resume restores it. Close
 * unsubscribes and drops the text label, so the instance is not meant to be shown again after
 * Close.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Controls.Events;
using Autodesk.Catalyst.Components.Core.Win32;

using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Controls.Utility
{
	public partial class HUDTips : Form
    {
		private const int TIP_PADDING = 10;
		private const int TIP_HORIZONAL_OFFSET = 20;
		private const int TIP_VERTICAL_OFFSET = 10;

		#region Declarations
		private Application mApplication = null;
		private Interactor mInteractor = null;
		string mCachedMessage = String.Empty;
		private bool mSuspended = false;
		/// <summary>
		/// Set only once the window has actually been shown in the canvas. Resume uses it to decide
		/// whether it must go through Show first.
		/// </summary>
		private bool mShown = false;
		/// <summary>
		/// Guards against subscribing the handlers twice when Show is called more than once.
		/// </summary>
		private bool mAdviced = false;
		#endregion
		#region HUDTips
		public HUDTips(Application application, Interactor interactor)
		{
			InitializeComponent();
			mApplication = application;
			mInteractor = interactor;
			mTextTips.SetParent(this);
			this.ResizeRedraw = true;
			this.DoubleBuffered = true;
		}
		#endregion

		#region Properties
		public string Text
		{
			get { return mTextTips.TipText; }
			set
			{
				if (mTextTips.TipText == value)
				{
					return;
				}
				mTextTips.TipText = value;
			}
		}

		/// <summary>
		/// True when the cursor lies inside the document window's client area, converted to screen
		/// coordinates.
		/// </summary>
		public bool InCanvas
		{
			get
			{
				return mInteractor.Document.MDIChild.ClientWindowRectangleToScreen(
					mInteractor.Document.MDIChild.ClientWindowRectangle)
					.Contains(Cursor.Position);
			}
		}

		/// <summary>
		/// If the cursor is outside the canvas at this point, the tip starts suspended instead of
		/// visible. In Win32 SetWindowPos, -1 as the insert-after handle makes the window topmost,
		/// and the size is taken from the label.
		/// </summary>
		public void Show()
		{
			Advice();

			UpdatePosition();
			
			Text = mApplication.ControlManager.StatusBar.Text;

			if (InCanvas)
			{
				base.Show();
				mShown = true;
				User32.SetWindowPos(Handle, new IntPtr(-1), DesktopLocation.X, DesktopLocation.Y, mTextTips.Size.Width, mTextTips.Size.Height, 0);
			}
			else
			{
				Suspend();
			}
		}

		/// <summary>
		/// Unsubscribing after the form closes stops later mouse or status events from reaching
		/// this instance.
		/// </summary>
		public new void Close()
		{
			base.Close();
			UnAdvice();
			mTextTips = null;
			mShown = false;
		}

		/// <summary>
		/// Reports suspended either when Suspend set the flag or when this interactor is not the
		/// document's active one. The status bar handler can therefore skip updates in both cases.
		/// </summary>
		public bool Suspended
		{
			get
			{
				bool result = (mInteractor.Document.Interactors.ActiveInteractor == null) ||
					  !(mInteractor.Document.Interactors.ActiveInteractor == mInteractor);
				if (!mSuspended)
				{
					return result;
				}
				return true;
			}
		}

		public void Suspend()
		{
			this.Visible = false;
			mCachedMessage = Text;
			mSuspended = true;
		}

		/// <summary>
		/// Restores the text cached by Suspend. Any message that arrived while suspended is skipped
		/// by the status bar handler, so it is not shown.
		/// </summary>
		public void Resume()
		{
			if (!mShown)
			{
				Show();
			}
			this.Visible = true;
			Text = mCachedMessage;
			mSuspended = false;
		}
		#endregion

		/// <summary>
		/// A move while another interactor is active hides the tip. A move back under this
		/// interactor brings it back.
		/// </summary>
		private void MouseEvents_OnMouseEventMove(Components.Framework.Events.MouseEventContext context)
		{
			if ((context.Document.Interactors.ActiveInteractor != null) &&
					(context.Document.Interactors.ActiveInteractor == mInteractor))
			{
				if (mSuspended)
				{
					Resume();
				}
			}
			else
			{
				Suspend();
			}
			
			UpdatePosition();
		}

		private void MouseEvents_OnMouseEventLeave(EventContext context)
		{
			Suspend();
		}

		private void MouseEvents_OnMouseEventEnter(EventContext context)
		{
			if (mSuspended)
			{
				Resume();
			}
		}


		private void statusbarEvent_OnStatusBarUpdated(StatusBarEventContext context)
		{
			if (Suspended)
			{
				return;
			}
			Text = context.Message;
		}

		private void textTips_MouseMove(object sender, MouseEventArgs e)
		{
			UpdatePosition();
		}

		/// <summary>
		/// The form's size follows the label's size, so the window always fits the measured tip
		/// text.
		/// </summary>
		private void mTextTips_SizeChanged(object sender, EventArgs e)
		{
			Size = mTextTips.Size;
		}

		/// <summary>
		/// Places the top-left corner 20 px right of and 10 px below the cursor. For example, a
		/// cursor at (100, 200) puts the tip at (120, 210). Outside the canvas the tip stays where
		/// it is.
		/// </summary>
		private void UpdatePosition()
		{
			if (!InCanvas)
			{
				return;
			}
			Point newPosition = Cursor.Position;
			newPosition.Offset(TIP_HORIZONAL_OFFSET, TIP_VERTICAL_OFFSET);
			DesktopLocation = newPosition;
		}

		private void Advice()
		{
			if ((mApplication != null) && (!mAdviced))
			{
				mApplication.EventManager.MouseEvents.OnMouseEventMove += MouseEvents_OnMouseEventMove;
				mApplication.EventManager.MouseEvents.OnMouseEventEnter += MouseEvents_OnMouseEventEnter;
				mApplication.EventManager.MouseEvents.OnMouseEventLeave += MouseEvents_OnMouseEventLeave;
				// The status bar events are looked up by name, and the subscription is skipped if
				// they are missing or of another type.
				StatusBarEvents statusbarEvent = mApplication.EventManager["Catalyst-Events-StatusBar"] as StatusBarEvents;
				if (statusbarEvent != null)
				{
					statusbarEvent.OnStatusBarUpdated += statusbarEvent_OnStatusBarUpdated;
				}
				mAdviced = true;
			}
		}

		private void UnAdvice()
		{
			if ((mApplication != null) && (mAdviced))
			{
				mApplication.EventManager.MouseEvents.OnMouseEventMove -= MouseEvents_OnMouseEventMove;
				mApplication.EventManager.MouseEvents.OnMouseEventEnter -= MouseEvents_OnMouseEventEnter;
				mApplication.EventManager.MouseEvents.OnMouseEventLeave -= MouseEvents_OnMouseEventLeave;
				StatusBarEvents statusbarEvent = mApplication.EventManager["Catalyst-Events-StatusBar"] as StatusBarEvents;
				if (statusbarEvent != null)
				{
					statusbarEvent.OnStatusBarUpdated -= statusbarEvent_OnStatusBarUpdated;
				}
				mAdviced = false;
			}
		}
	}
}
