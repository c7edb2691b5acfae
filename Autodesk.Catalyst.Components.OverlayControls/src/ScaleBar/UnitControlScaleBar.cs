using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Glyph;

namespace Autodesk.Catalyst.Components.OverlayControls.ScaleBar
{
    /// <summary>
    /// A scale bar with the menu of its display units: the bar spans a round length of the model
    /// at the centre of the view, and a unit picked in the menu is handed to
    /// OnGlyphSelectionEvent.
    /// </summary>
    public class UnitControlScaleBar : ScaleBar
    {
        private const int BarPixels = 100;

        protected UnitsMenu mUnitsMenu;

        public UnitControlScaleBar(Application application)
            : base(application)
        {
            GlyphStruct units = new GlyphStruct { UniqueIdentifier = GetType().FullName + ".Units" };
            foreach (DisplayLengthUnit unit in Enum.GetValues(typeof(DisplayLengthUnit)))
            {
                units.FlyoutItems.Add(new GlyphFlyoutMenuItemStruct { mUniqueIdentifier = ((int)unit).ToString(), mText = unit.ToString() });
            }
            mUnitsMenu = new UnitsMenu(application, this, units);
        }

        /// <summary>
        /// The model length the bar spans, in the document's units.
        /// </summary>
        public double Length { get; private set; }

        /// <summary>
        /// A unit was picked in the menu (or the menu's own glyph was clicked).
        /// </summary>
        protected virtual void OnGlyphSelectionEvent(GlyphSelEventContext context)
        {
        }

        internal void FireGlyphSelection(string id)
        {
            OnGlyphSelectionEvent(new GlyphSelEventContext(Application, this, id));
        }

        protected DisplayLengthUnit GetUnitFromString(string id)
        {
            return (DisplayLengthUnit)int.Parse(id);
        }

        /// <summary>
        /// Measures the bar again: the model length that its pixels cover at the centre of the
        /// view.
        /// </summary>
        protected void UpdateScale()
        {
            ModelDocument document = Window != null ? Window.Document as ModelDocument : null;
            if (document == null || document.DefaultModelWindow == null)
                return;
            ModelWindow window = document.DefaultModelWindow;
            Point2d center = window.WorldToDevice(document.ActiveModelSheet.Scene.ComputeBounds(true).Center);
            Length = window.DeviceToWorld(center).distanceTo(window.DeviceToWorld(new Point2d(center.x + BarPixels, center.y)));
            PixelInterval = new Interval(0, BarPixels);
            Invalidate();
            document.Draw();
        }

        /// <summary>
        /// The menu of the units, whose glyph shows the unit chosen.
        /// </summary>
        public class UnitsMenu : GlyphFlyoutMenu
        {
            private UnitControlScaleBar mScaleBar;

            public UnitsMenu(Application application, UnitControlScaleBar scaleBar, GlyphStruct units)
                : base(application, Point.Empty, units)
            {
                mScaleBar = scaleBar;
                GlyphHdlItem = mGlyphMenuItems.Count > 0 ? mGlyphMenuItems[0] : null;
            }

            /// <summary>
            /// The item the menu's glyph shows: the unit chosen.
            /// </summary>
            public GlyphFlyoutMenuItem GlyphHdlItem { get; private set; }

            public void SelectItem(string id)
            {
                GlyphFlyoutMenuItem item = SelectFOutItem(id);
                if (item != null)
                    GlyphHdlItem = item;
            }

            protected override GlyphFlyoutMenuItem CreateMenuItem(GlyphFlyoutMenuItemStruct menuItemStruct)
            {
                return new UnitItem(this, menuItemStruct);
            }

            /// <summary>
            /// A unit of the menu: a click on it picks it.
            /// </summary>
            private class UnitItem : GlyphFlyoutMenuItem
            {
                public UnitItem(UnitsMenu menu, GlyphFlyoutMenuItemStruct itemStruct)
                    : base(menu, itemStruct)
                {
                }

                public override void OnClick(PathedObject pathToObject)
                {
                    ((UnitsMenu)HeadsUpDisplay).mScaleBar.FireGlyphSelection(UniqueIdentifier);
                }
            }
        }
    }
}
