/*
 * Converts lengths and angles between stored values and the text shown to the user, using the
 * document's chosen display units. Lengths are scaled through centimeters per unit, and angles
 * switch only between degrees and radians. A display placeholder is resolved to the current
 * display unit before converting. Formatting and parsing both use the current culture and the same
 * unit specifiers, so text that GetStringFromValue produces in the display unit reads back through
 * GetValueFromString.
 */
using System;
using System.Globalization;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// The units a document shows lengths and angles in, and the conversion of values (kept
    /// internally in centimeters and radians) to and from the text shown.
    /// </summary>
    public class Units
    {
        private Document mDocument;
        /// <summary>
        /// Defaults when the document sets nothing: millimeters and degrees.
        /// </summary>
        private LengthUnit mLengthDisplayUnit = LengthUnit.MillimeterLengthUnit;
        private AngleUnit mAngleDisplayUnit = AngleUnit.DegreeAngleUnit;

        public Units(Document document)
        {
            mDocument = document;
        }

        public Document Document
        {
            get { return mDocument; }
        }

        public LengthUnit LengthDisplayUnit
        {
            get { return mLengthDisplayUnit; }
            set { mLengthDisplayUnit = value; }
        }

        public AngleUnit AngleDisplayUnit
        {
            get { return mAngleDisplayUnit; }
            set { mAngleDisplayUnit = value; }
        }

        /// <summary>
        /// Centimeters per unit.
        /// </summary>
        private double Scale(LengthUnit unit)
        {
            // The display placeholder is resolved first. Every unit not listed scales by 1.0, the
            // factor for centimeters.
            switch (Resolve(unit))
            {
                case LengthUnit.MillimeterLengthUnit: return 0.1;
                case LengthUnit.MeterLengthUnit: return 100.0;
                case LengthUnit.InchLengthUnit: return 2.54;
                case LengthUnit.FootLengthUnit: return 30.48;
                case LengthUnit.YardLengthUnit: return 91.44;
                case LengthUnit.MicronLengthUnit: return 0.0001;
                case LengthUnit.MilLengthUnit: return 0.00254;
                default: return 1.0;
            }
        }

        private LengthUnit Resolve(LengthUnit unit)
        {
            return unit == LengthUnit.DisplayLengthUnit ? mLengthDisplayUnit : unit;
        }

        private AngleUnit Resolve(AngleUnit unit)
        {
            return unit == AngleUnit.DisplayAngleUnit ? mAngleDisplayUnit : unit;
        }

        public double ConvertLengthUnit(double value, LengthUnit from, LengthUnit to)
        {
            // Goes through centimeters: 5 inches to millimeters is 5 * 2.54 / 0.1 = 127.
            return value * Scale(from) / Scale(to);
        }

        public double ConvertAngleUnit(double value, AngleUnit from, AngleUnit to)
        {
            // Any unit other than degrees counts as radians. For example, 90 degrees to radians
            // gives 90 * pi / 180 = 1.5708.
            bool fromDegrees = Resolve(from) == AngleUnit.DegreeAngleUnit;
            bool toDegrees = Resolve(to) == AngleUnit.DegreeAngleUnit;
            if (fromDegrees == toDegrees)
            {
                return value;
            }
            return fromDegrees ? value * Math.PI / 180.0 : value * 180.0 / Math.PI;
        }

        public string GetStringFromValue(double value, UnitType type)
        {
            return GetStringFromValue(value, type, 2, 0);
        }

        /// <summary>
        /// The internal value as shown: converted to the unit (0 for the display unit), with the
        /// number of decimals, followed by the unit's specifier.
        /// </summary>
        public string GetStringFromValue(double value, UnitType type, int precision, int unit)
        {
            // Negative precision counts as zero decimals, and precision 2 gives the format F2.
            string format = "F" + Math.Max(0, precision).ToString(CultureInfo.InvariantCulture);
            switch (type)
            {
                case UnitType.Length:
                    // Any non-zero unit is cast straight to the enum. Worked example: an internal
                    // 2.54 with display unit millimeters and precision 2 gives "25.40 mm".
                    LengthUnit lengthUnit = unit == 0 ? mLengthDisplayUnit : (LengthUnit)unit;
                    return ConvertLengthUnit(value, LengthUnit.InternalLengthUnit, lengthUnit).ToString(format, CultureInfo.CurrentCulture)
                        + " " + GetLengthUnitSpecifier(mDocument, lengthUnit);
                case UnitType.Angle:
                    AngleUnit angleUnit = unit == 0 ? mAngleDisplayUnit : (AngleUnit)unit;
                    // Angle specifiers carry their own spacing, so no space is added here. For
                    // example, 0.5236 radians shown in degrees is "30.00" followed by the degree
                    // sign.
                    return ConvertAngleUnit(value, AngleUnit.RadianAngleUnit, angleUnit).ToString(format, CultureInfo.CurrentCulture)
                        + GetAngleUnitSpecifier(mDocument, angleUnit);
                default:
                    // Any other unit type is only formatted, never converted.
                    return value.ToString(format, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Reads a value typed in the display unit back to the internal unit; false when the text
        /// is no number.
        /// </summary>
        public bool GetValueFromString(string text, UnitType type, out double value)
        {
            string number = (text ?? string.Empty).Trim();
            switch (type)
            {
                case UnitType.Length:
                    // Only the display unit's specifier is stripped, ignoring case. With display
                    // millimeters, "25.4 MM" parses as 25.4, but "1 in" fails to parse and the
                    // method returns false.
                    number = TrimSpecifier(number, GetLengthUnitSpecifier(mDocument, mLengthDisplayUnit));
                    break;
                case UnitType.Angle:
                    number = TrimSpecifier(number, GetAngleUnitSpecifier(mDocument, mAngleDisplayUnit));
                    break;
            }
            // Null or empty text fails here and leaves value at zero.
            if (!double.TryParse(number, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
            {
                return false;
            }
            if (type == UnitType.Length)
            {
                // Example: 25.4 typed with display millimeters becomes 2.54, stored in the
                // internal centimeters.
                value = ConvertLengthUnit(value, mLengthDisplayUnit, LengthUnit.InternalLengthUnit);
            }
            else if (type == UnitType.Angle)
            {
                value = ConvertAngleUnit(value, mAngleDisplayUnit, AngleUnit.RadianAngleUnit);
            }
            return true;
        }

        private static string TrimSpecifier(string text, string specifier)
        {
            return text.EndsWith(specifier, StringComparison.OrdinalIgnoreCase) ? text.Substring(0, text.Length - specifier.Length).Trim() : text;
        }

        public static string GetLengthUnitSpecifier(Document document, LengthUnit unit)
        {
            // A display placeholder is resolved through the given document's units. Without a
            // document it falls through to the default "cm".
            if (unit == LengthUnit.DisplayLengthUnit && document != null)
            {
                unit = document.Units.LengthDisplayUnit;
            }
            switch (unit)
            {
                case LengthUnit.MillimeterLengthUnit: return "mm";
                case LengthUnit.MeterLengthUnit: return "m";
                case LengthUnit.InchLengthUnit: return "in";
                case LengthUnit.FootLengthUnit: return "ft";
                case LengthUnit.YardLengthUnit: return "yd";
                case LengthUnit.MicronLengthUnit: return "um";
                case LengthUnit.MilLengthUnit: return "mil";
                default: return "cm";
            }
        }

        public static string GetAngleUnitSpecifier(Document document, AngleUnit unit)
        {
            if (unit == AngleUnit.DisplayAngleUnit && document != null)
            {
                unit = document.Units.AngleDisplayUnit;
            }
            // Every unit except radians gets the degree sign.
            return unit == AngleUnit.RadianAngleUnit ? " rad" : "\u00B0";
        }
    }
}
