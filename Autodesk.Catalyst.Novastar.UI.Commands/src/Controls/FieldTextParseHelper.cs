using System;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using TriadHUDsDecorator = Autodesk.Catalyst.Novastar.UI.Commands.Objects.TriadHUDsDecorator;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Controls
{
    /// <summary>
    /// Turns the value of a triad field into the text its control shows and back: distances in the
    /// length unit and angles in the angle unit chosen for the fields (FieldEditorsForm), with the
    /// chosen number of decimals; values are kept in the document's internal units (centimeters,
    /// radians).
    /// </summary>
    public class FieldTextParseHelper
    {
        private Control mOwner;

        public FieldTextParseHelper(Control owner)
        {
            mOwner = owner;
        }

        /// <summary>
        /// The text of the value, which is also written into the owning control.
        /// </summary>
        public string ParseStringFromUnitValue(double value, TriadHUDsDecorator.TriadHUDsType type)
        {
            Units units = GetUnits();
            string text = IsAngle(type)
                ? units.GetStringFromValue(value, UnitType.Angle, FieldEditorsForm.MeasurePrecision, FieldEditorsForm.MeasureAngleUnitType)
                : units.GetStringFromValue(value, UnitType.Length, FieldEditorsForm.MeasurePrecision, FieldEditorsForm.MeasureLengthUnitType);
            mOwner.Text = text;
            return text;
        }

        /// <summary>
        /// Reads a typed number, with or without the unit's specifier, in the unit of the field;
        /// false when the text is no number.
        /// </summary>
        public bool ParseUnitValueFromString(string text, TriadHUDsDecorator.TriadHUDsType type, out double value)
        {
            Units units = GetUnits();
            string number = (text ?? string.Empty).Trim();
            string specifier = IsAngle(type)
                ? Units.GetAngleUnitSpecifier(null, (AngleUnit)FieldEditorsForm.MeasureAngleUnitType).Trim()
                : Units.GetLengthUnitSpecifier(null, (LengthUnit)FieldEditorsForm.MeasureLengthUnitType);
            if (number.EndsWith(specifier, StringComparison.OrdinalIgnoreCase))
            {
                number = number.Substring(0, number.Length - specifier.Length).Trim();
            }
            if (!double.TryParse(number, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
            {
                return false;
            }
            value = IsAngle(type)
                ? units.ConvertAngleUnit(value, (AngleUnit)FieldEditorsForm.MeasureAngleUnitType, AngleUnit.RadianAngleUnit)
                : units.ConvertLengthUnit(value, (LengthUnit)FieldEditorsForm.MeasureLengthUnitType, LengthUnit.InternalLengthUnit);
            return true;
        }

        private static bool IsAngle(TriadHUDsDecorator.TriadHUDsType type)
        {
            return (type & (TriadHUDsDecorator.TriadHUDsType.RotationX | TriadHUDsDecorator.TriadHUDsType.RotationY | TriadHUDsDecorator.TriadHUDsType.RotationZ)) != 0;
        }

        /// <summary>
        /// The units of the document of the fields' form, or plain units when the control is not
        /// (yet) on one.
        /// </summary>
        private Units GetUnits()
        {
            FieldEditorsForm form = mOwner.Parent as FieldEditorsForm;
            return form != null && form.Document != null ? form.Document.Units : new Units(null);
        }
    }
}
