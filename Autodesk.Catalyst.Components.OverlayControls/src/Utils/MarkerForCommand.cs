/*
 * Base for heads-up markers drawn in the model view as line geometry, in a color that contrasts
 * with the sheet background. The constructor picks that color; Show adds the marker to the active
 * document's default window, centered on the cursor; and Hide removes it and ends its behavior.
 * Draw asks the derived type for display items each time and draws them, and the Create helpers
 * build line meshes for crosshairs, rectangles and segments.
 */
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using WPF = System.Windows;

namespace Autodesk.Catalyst.Components.OverlayControls.Utils
{
	public abstract class MarkerForCommand : HeadsUpDisplay
	{
		/// <summary>
		/// Stays white unless the constructor finds a solid or gradient background on an active 3D
		/// model sheet.
		/// </summary>
		protected  Color mColor = Color.White;

		public MarkerForCommand(Application app): base(app)
		{
			ModelDocument doc = app.ActiveDocument as ModelDocument;
			if (doc != null)
			{
				ModelSheet3D sheet = doc.ActiveModelSheet as ModelSheet3D;
				if (sheet != null)
				{
					ISolidBackground backgroundSolid = sheet.Background.ActiveValue as ISolidBackground;
					if (backgroundSolid != null)
					{
						Color color = backgroundSolid.Color;
						// Inverts each channel; e.g. a background of (30, 60, 200) gives (225,
						// 195, 55).
						mColor = Color.FromArgb(255 - color.R, 255 - color.G, 255 - color.B);

					}

					IGradientBackground backgroundGradient = sheet.Background.ActiveValue as IGradientBackground;
					if (backgroundGradient != null)
					{
						Color topColor = backgroundGradient.ColorTop;
						Color bottomColor = backgroundGradient.ColorBottom;
						// Averages top and bottom per channel with a one-bit right shift, then
						// inverts; top (0, 0, 0) and bottom (255, 255, 255) average to 127 and
						// give 128.
						mColor = Color.FromArgb(255 - ((topColor.R + bottomColor.R) >> 1), 
							255 - ((topColor.G + bottomColor.G) >> 1), 
							255 - ((topColor.B + bottomColor.B) >> 1));

					}

					// A mid-gray background such as (128, 128, 128) inverts to (127, 127, 127),
					// almost the same shade, so white is used instead.
					if ((mColor.R == 127) && (mColor.G == 127) && (mColor.B == 127))
					{
						mColor = Color.White;
					}
				}
			}
		}

		protected override void Compose()
		{
		}

		public override HeadsUpDisplayItem GetHitItem(Point point)
		{
			return null;
		}

		public override void Draw(HeadsUpDisplayDrawContext context)
		{
			ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
			if (modelContext != null)
			{
				DisplayList displayList = new DisplayList(modelContext.ModelWindow.ModelDocument.ActiveModelSheet.Scene);
				List<DisplayListItem> listItems = GetDisplayList();
				// The items are requested afresh on each draw, so a derived type can return its
				// current geometry.
				foreach (DisplayListItem item in listItems)
				{
					displayList.Add(item);
				}

				modelContext.Draw(displayList);
			}
		}

		protected abstract List<DisplayListItem> GetDisplayList();

		bool mIsUp = false;

		public override bool IsShowing()
		{
			return mIsUp;
		}

		public override void Show()
		{
			// Showing twice does nothing; the flag keeps the window's list from holding the marker
			// twice.
			if (mIsUp == false)
			{
				mWindow = mApplication.ActiveDocument.DefaultWindow;

				if (null != this.Behavior)
				{
					this.Behavior.Begin();
				}

				this.Window.HeadsUpDisplays.Add(this);
				mIsUp = true;

				// Centers the marker on the cursor after converting screen coordinates into the
				// window's client coordinates.
				Point point = System.Windows.Forms.Cursor.Position;
				point = Window.MDIChild.PointToClientWindow(point);
				this.Center = point;
				this.Window.Application.ActiveDocument.Draw();
			}
		}

		public override void Hide()
		{
			if (mIsUp == true)
			{
				if (null != this.Behavior)
				{
					this.Behavior.End();
					// The behavior is ended and dropped, so a later Show runs without one unless
					// it is set again.
					this.Behavior = null;
				}

				mIsUp = false;
				this.Window.HeadsUpDisplays.Remove(this);
				this.Window.Application.ActiveDocument.Draw();
				// The window reference is cleared last, after it has been used to remove the
				// marker and redraw.
				mWindow = null;
			}
		}

		protected Lines CreateCrossHair(Point center, float length, Color[] colors, bool round = false)
		{
			Lines mesh = new Lines(this.Window.Document._StorageProvider, LineFormat.Lines);
			// With round set, the four arm ends lie on the diagonals; otherwise they lie on the
			// axes, e.g. center (100, 50) and length 10 give (110, 50), (100, 60), (90, 50) and
			// (100, 40).
			if (round)
			{
				mesh.Positions = new float[] { 	center.X, center.Y, 0,
												center.X + length, center.Y + length, 0,
												center.X - length, center.Y + length, 0,
												center.X - length, center.Y - length, 0,
												center.X + length, center.Y - length, 0};
			}
			else
			{
				mesh.Positions = new float[] { 	center.X, center.Y, 0,
												center.X + length, center.Y, 0,
												center.X, center.Y + length, 0,
												center.X - length, center.Y, 0,
												center.X, center.Y - length, 0};
			}

			mesh.Indices = new int[] { 1, 3, 0, 2, 4 };

			mesh.Colors = colors;
			mesh.PrimitiveCount = 4;

			return mesh;
		}

		protected Lines CreateRectangle(Rectangle rect, Color[] colors)
		{
			Lines mesh = new Lines(this.Window.Document._StorageProvider, LineFormat.Lines);
			// Each corner is offset by half a unit, listed bottom-left, bottom-right, top-right,
			// top-left.
			mesh.Positions = new float[] { rect.Left + 0.5f, rect.Bottom + 0.5f, 0,
											rect.Right + 0.5f, rect.Bottom + 0.5f, 0,
											rect.Right + 0.5f, rect.Top + 0.5f, 0,
											rect.Left + 0.5f, rect.Top + 0.5f, 0};

			mesh.PrimitiveCount = 4;
			// The index list returns to corner 0 so the outline closes.
			mesh.Indices = new int[] { 0, 1, 2, 3, 0 };
			mesh.Colors = colors;

			return mesh;
		}

		protected Lines CreateLineSegment(Point2d pointStart, Point2d pointEnd, Color[] colors)
		{
			Lines mesh = new Lines(this.Window.Document._StorageProvider, LineFormat.Lines);
			// The double coordinates are narrowed to float, with z set to 0.
			mesh.Positions = new float[] { (float)pointStart.x, (float)pointStart.y, 0, (float)pointEnd.x, (float)pointEnd.y, 0 };

			mesh.Indices = new int[] { 0, 1 };
			mesh.Colors = colors;
			mesh.PrimitiveCount = 1;

			return mesh;
		}
	}
}
