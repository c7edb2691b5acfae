/*
 * A text box for a distance, converted to and from text by the Units object passed to its
 * constructor.
 */
using System.ComponentModel;
using Autodesk.Catalyst.Components.Framework.Objects;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.UI.Controls.Edit
{
    public class EditLength : Edit
    {
        Units mUnits;
        private IContainer components;

        public EditLength(Units units)
        {
            mUnits = units;
        }

        public double Value
        {
            get
            {
                double value = 0.0;
                // The parse result is ignored, so the returned number is whatever the out
                // parameter holds.
                mUnits.GetValueFromString(Text, UnitType.Distance, out value);
                return value;
            }
            set
            {
                // Goes through the Edit.Text setter, so a focused box keeps its baseline and
                // raises no ChangeCommit.
                Text = mUnits.GetStringFromValue(value, UnitType.Distance);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
