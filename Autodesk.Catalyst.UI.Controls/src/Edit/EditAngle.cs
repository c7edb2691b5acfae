using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.UI.Controls.Edit
{
	/// <summary>
	/// Angle specific edit box.
	/// </summary>
	public class EditAngle : Edit
	{
		private Units mUnits;

		/// <summary>
		/// Needed for designer.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Initializes a new instance of the EditAngle class with the given base
		/// units.
		/// </summary>
		/// <param name="units">Base units</param>
		public EditAngle(Units units)
		{
			// Must not be null, because every read or write of Value goes through these units.
			this.mUnits = units;
		}

		/// <summary>
		/// Gets or sets the value of the text box. If the get operation does not
		/// represent an angular value, 0 is returned.
		/// </summary>
		/// <remarks>
		/// Getting this value would result in the current text being parsing as an angle.
		/// Setting this value would result in the string formatteed as an angle.
		/// </remarks>
		public double Value
		{
			get
			{
				// Nothing is cached: every read parses the current text again.
				double value = 0.0;
				mUnits.GetValueFromString(this.Text, UnitType.Angle, out value);
				return value;
			}

			set
			{
				// Formatting uses the same units as parsing, so a written value reads back in
				// those units.
				this.Text = mUnits.GetStringFromValue(value, UnitType.Angle);
			}
		}

		/// <summary>
		/// Clean up resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
