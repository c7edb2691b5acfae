/*
 * Describes one item of a marking menu: its fixed position around the center, the command it runs,
 * an optional secondary menu, its center point and its images. Enabled decides which image is
 * reported and whether highlighting reaches the base item, and changing it makes the owning menu
 * redraw.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Windows;

namespace Autodesk.Catalyst.Components.OverlayControls.Menus
{
	public class MarkingMenuItem: HeadsUpDisplayItem
	{
		public MarkingMenuItem(HeadsUpDisplay headsUpDisplay, MarkingMenu.ItemPosition position): base(headsUpDisplay)
		{
			this.mItemPosition = position;
		}

		/// <summary>
		/// Set only by derived types through the protected field, and null otherwise.
		/// </summary>
		public string Id
		{
			get
			{
				return mIdString;
			}
		}

		public MarkingMenu.ItemPosition Position
		{
			get
			{
				return mItemPosition;
			}
		}

		public Command Command
		{
			get
			{
				return mCommand;
			}
			set
			{
				mCommand = value;
			}
		}

		public MarkingMenu SecondaryMenu
		{
			get
			{
				return mSecondaryMenu;
			}
			set
			{
				mSecondaryMenu = value;
			}
		}

		public Point Center
		{
			get
			{
				return mCenter;
			}
			set
			{
				mCenter = value;
			}
		}

		public Bitmap ImageForGesture
		{
			// A disabled item reports the disabled image here, while the setter always writes the
			// gesture image.
			get
			{
				if (Enabled)
				{
					return mImageGesture;
				}
				else
				{
					return mImageDisabled;
				}
			}
			set
			{
				mImageGesture = value;
			}
		}

		public Bitmap ImageForDisable
		{
			get
			{
				return mImageDisabled;
			}
			set
			{
				mImageDisabled = value;
			}
		}

		public bool Enabled
		{
			get
			{
				return mEnabled;
			}
			set
			{
				// Only a real change triggers a redraw; the owning display is taken to be a
				// MarkingMenu.
				if (mEnabled != value)
				{
					mEnabled = value;

					MarkingMenu menu = this.HeadsUpDisplay as MarkingMenu;
					menu.UpdateGraphics();
				}
			}
		}

		public Bitmap CurrentImage
		{
			get
			{
				// Enabled items use the base item's default image, not the gesture image.
				if (!Enabled)
				{
					return ImageForDisable;
				}

				return ImageDefault;
			}
		}

		public override void OnSelect()
		{
			base.OnSelect();
		}

		public override void OnHighlightBegin(PathedObject pathToObject)
		{
			// Disabled items ignore highlight begin and end, so they do not light up under the
			// cursor.
			if (Enabled)
			{
				base.OnHighlightBegin(pathToObject);
			}
		}

		public override void OnHighlightEnd(PathedObject pathToObject)
		{
			if (Enabled)
			{
				base.OnHighlightEnd(pathToObject);
			}
		}

		private MarkingMenu.ItemPosition mItemPosition;
		private MarkingMenu mSecondaryMenu;
		private Point mCenter;
		private Bitmap mImageGesture;
		private Bitmap mImageDisabled;
		protected string mIdString;
		private Command mCommand;
		private bool mEnabled = true;
	}
}
