using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Glyph;
using Autodesk.Catalyst.Components.OverlayControls.ScaleBar;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.HUDs {
	/// <summary>
	/// Derived class to override behavior when units menu is changed
	/// </summary>
	public class UnitController : UnitControlScaleBar {
		public UnitController(Application application)
			: base(application) {
		}
		/// <summary>
		/// Sets the document display units whenever they change
		/// </summary>
		/// <param name="context">The context</param>
		protected override void OnGlyphSelectionEvent(GlyphSelEventContext context) {
			// Clicks on the units menu glyph itself are skipped, so only picking a unit entry
			// changes the document units.
			if (context != null && context.ID != mUnitsMenu.GlyphHdlItem.UniqueIdentifier) {
				ScaleBar.DisplayLengthUnit newDisplayUnit = GetUnitFromString(context.ID);
				// Scale bar microns have no direct cast, so they map to LengthUnit.Micrometers;
				// every other unit is cast by value.
				LengthUnit newLengthDisplayUnit = (newDisplayUnit != ScaleBar.DisplayLengthUnit.Microns?(LengthUnit)newDisplayUnit: LengthUnit.Micrometers);
				LengthUnit oldLengthDisplayUnit = (Window.Document as ModelDocument).Units.LengthDisplayUnit;
				if (newLengthDisplayUnit != oldLengthDisplayUnit) {
					IllustrationDocument idoc = Application.ActiveDocument as IllustrationDocument;
					idoc.Units.LengthDisplayUnit = newLengthDisplayUnit;
					// Selecting microns re-selects its menu entry so the menu shows microns and
					// not the document unit it mapped to.
					if (newDisplayUnit == ScaleBar.DisplayLengthUnit.Microns) {
						mUnitsMenu.SelectItem(((int)newDisplayUnit).ToString());
					}
				} else if (newDisplayUnit == ScaleBar.DisplayLengthUnit.Microns || newDisplayUnit == ScaleBar.DisplayLengthUnit.Millimeters) {
					// if flip between mm and um, still need to update ui
					mUnitsMenu.SelectItem(((int)newDisplayUnit).ToString());
				}
				// The scale is refreshed after every unit pick, even when the document units did
				// not change.
				UpdateScale();
			}
		}
	}
}
