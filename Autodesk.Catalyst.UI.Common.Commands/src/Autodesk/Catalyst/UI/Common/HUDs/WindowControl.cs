/*
 * Builds a small heads-up caption bar with three clickable items that minimize, restore and close
 * the window the heads-up display belongs to. WindowControls is the menu. Its Compose loads the
 * images, creates one item of each kind with itself as owner, and attaches a docking behavior.
 * Each item acts only on a left-button release, and the shared WindowControl base gives all three
 * a hand cursor and makes them unselectable.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Win32;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.UI.Common.PlugIn;
using Autodesk.Catalyst.UI.Common.Properties;
using Autodesk.Catalyst.UI.Controls;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Menus;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Common.HUDs
{
	// -------------------------------------------------------------

	public class WindowControl : GraphicalMenuItem
	{
		public WindowControl( WindowControls windowControls )
			: base( windowControls )
		{
		}

		/// <summary>
		/// Every window control shows the hand cursor while hovered, whatever the base class would
		/// return.
		/// </summary>
		override public Cursor Cursor
		{
			get { return Cursors.Hand; }
		}

		/// <summary>
		/// Highlight begin and end only forward to the base, so highlighting works as in
		/// GraphicalMenuItem.
		/// </summary>
		public override void OnHighlightBegin( PathedObject pathToObject )
		{
			base.OnHighlightBegin( pathToObject );
		}

		public override void OnHighlightEnd( PathedObject pathToObject )
		{
			base.OnHighlightEnd( pathToObject );
		}

		public override bool IsSelectable
		{
			get
			{
				return false;
			}
		}
	}

	// -------------------------------------------------------------

	public class MinimizeWindowControl : WindowControl
	{
		public MinimizeWindowControl( WindowControls windowControls )
			: base( windowControls )
		{
			ImageForHighlight = Resources.WindowControlsMinimizeHighlighted;
			// Each of the three items gets its own pure color (red here, green and blue in the
			// others), set next to the regions image that Compose passes to SetImages.
			RegionColor = System.Drawing.Color.FromArgb( 255, 0, 0 );
		}

		/// <summary>
		/// The getter always returns the fixed command identifier, so a value written through the
		/// setter reaches the base but is not read back here.
		/// </summary>
		override public string UniqueIdentifier
		{
			get { return Globals.CommandHUDMinimizeWindow; }
			set { base.UniqueIdentifier = value; }
		}

		override public void OnMouseEventUp(
		   MouseEventContext context )
		{
			// Only a left-button release acts; other buttons are ignored.
			if ( MouseButtons.Left == context.MouseEventArgs.Button )
			{
				HeadsUpDisplay.Window.MDIChild.WindowState = FormWindowState.Minimized;
			}
		}
	}

	// -------------------------------------------------------------

	public class RestoreWindowControl : WindowControl
	{
		public RestoreWindowControl( WindowControls windowControls )
			: base( windowControls )
		{
			ImageForHighlight = Resources.WindowControlsRestoreHighlighted;
			RegionColor = System.Drawing.Color.FromArgb( 0, 255, 0 );
		}

		override public string UniqueIdentifier
		{
			get { return Globals.CommandHUDRestoreWindow; }
			set { base.UniqueIdentifier = value; }
		}

		override public void OnMouseEventUp(
		   MouseEventContext context )
		{
			if ( MouseButtons.Left == context.MouseEventArgs.Button )
			{
				// Normal returns the MDI child from minimized or maximized to its regular size.
				HeadsUpDisplay.Window.MDIChild.WindowState = FormWindowState.Normal;
			}
		}
	}

	// -------------------------------------------------------------

	public class CloseWindowControl : WindowControl
	{
		public CloseWindowControl( WindowControls windowControls )
			: base( windowControls )
		{
			ImageForHighlight = Resources.WindowControlsCloseHighlighted;
			RegionColor = System.Drawing.Color.FromArgb( 0, 0, 255 );
		}

		override public string UniqueIdentifier
		{
			get { return Globals.CommandHUDCloseWindow; }
			set { base.UniqueIdentifier = value; }
		}

		override public void OnMouseEventUp( MouseEventContext context )
		{
			if ( MouseButtons.Left == context.MouseEventArgs.Button )
			{
				IntPtr handle = IntPtr.Zero;

				// The close goes to the parent of the client window, not to the client window
				// itself.
				handle = User32.GetParent( HeadsUpDisplay.Window.ClientWindow.Handle );

				if ( IntPtr.Zero != handle )
				{
					// PostMessage queues WM_CLOSE and returns without waiting, so the window
					// closes after this handler finishes.
					User32.PostMessage( handle, (uint)Messages.WM_CLOSE, 0, 0 );
				}
			}
		}
	}

	// -------------------------------------------------------------

	public class WindowControls : GraphicalMenu
	{
		public WindowControls( Application application )
			: base( application )
		{
			// The menu occupies a 60 by 20 rectangle whose left edge is at x 400 on the top row.
			Bounds = new System.Drawing.Rectangle( 400, 0, 60, 20 );
		}

		protected override void Compose()
		{
			SetImages( Resources.WindowControlsRegions, Resources.WindowControlsDefault );

			MinimizeWindowControl minimizeWindowControl = new MinimizeWindowControl( this );
			RestoreWindowControl restoreWindowControl = new RestoreWindowControl( this );
			CloseWindowControl closeWindowControl = new CloseWindowControl( this );

			Items.Add( minimizeWindowControl );
			Items.Add( restoreWindowControl );
			Items.Add( closeWindowControl );

			// The dock behavior sits inside a composite behavior, which becomes the menu's single
			// Behavior.
			HeadsUpDisplayCompositeBehavior behavior = new HeadsUpDisplayCompositeBehavior( this );
			behavior.AddBehavior( new HeadsUpDisplayDockBehavior( this ) );
			Behavior = behavior;
		}
	}

	// -------------------------------------------------------------

}
