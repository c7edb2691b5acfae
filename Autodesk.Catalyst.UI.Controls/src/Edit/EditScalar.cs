/*
 * Edit control whose Value reads and writes its text as a scalar through the Units object passed
 * to the constructor.
 */
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.UI.Controls.Edit
{
    public class EditScalar : Edit
    {
        public EditScalar(Units units)
        {
            mUnits = units;
        }

        // accessors
        public double Value
        {
            get 
            {
                double value = 0.0d;
                // The text is parsed as UnitType.Scalar, and whatever GetValueFromString assigns
                // to its out argument is returned.
                mUnits.GetValueFromString(this.Text, UnitType.Scalar, out value);
                return value;
            }

            set
            {
                this.Text = mUnits.GetStringFromValue(value, UnitType.Scalar);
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

        Units mUnits;
        private System.ComponentModel.IContainer components;
    }
}
