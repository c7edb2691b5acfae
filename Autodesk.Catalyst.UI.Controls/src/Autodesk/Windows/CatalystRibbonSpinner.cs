/*
 * A ribbon spinner whose value stays as text, such as a number with an optional unit. Spinning and
 * validation use the expression tokenizer to split that text into a numeric part and a unit.
 * Spinning adds or subtracts the Change step and keeps the unit. Validation clamps to Minimum and
 * Maximum, and value-change notifications are dropped when the value has not actually changed.
 */
using System;
using System.Globalization;
using Autodesk.Catalyst.Components.ExpressionParser;
using Autodesk.Catalyst.Components.IO;

namespace Autodesk.Windows
{
    public class CatalystRibbonSpinner : RibbonSpinner
    {
        /// <summary>
        /// No conversion is done, so the value remains the typed string, units included.
        /// </summary>
        protected override object ConvertFromString(string source, CultureInfo info)
        {
            object result;
            result = source;
            return result;
        }

        protected override string ConvertToString(object value, CultureInfo info)
        {
            string result;
            result = value.ToString();
            return result;
        }

        /// <summary>
        /// Returns +1 or -1, scaled by Change when it is set; Change 0.5 going down gives -0.5.
        /// </summary>
        double GetIncrement(double value, bool up)
        {
            double dIncrement;
            dIncrement = up ? 1 : -1;
            if (this.Change != null)
            {
                dIncrement *= (double)this.Change;    
            }
            return dIncrement;
        }

        private object mLastValue;

        protected override object Spin(object value, bool up)
        {
            String sTestValue;
            sTestValue = value.ToString();

            Tokenizer tokenizer;
            tokenizer = new Tokenizer(sTestValue);

            String sValueOnly;
            String sUnitType;
            sValueOnly = null;
            sUnitType = null;
            String sUnitsLess;
            sUnitsLess = ParserStrings.GetParserStringResource().UnitLess();
            bool bHaveNumber;
            // Example: if the tokenizer yields "5" and unit "mm", spinning up with Change 0.5
            // gives "5.5 mm"; a unitless result gets no suffix.
            bHaveNumber = tokenizer.CreateTokensLevelTwo(sUnitsLess, ref sValueOnly, ref sUnitType);

            Object result;
            result = value;

            if (bHaveNumber)
            {
                try
                {
                    double dValue;
                    dValue = System.Double.Parse(sValueOnly);

                    dValue += GetIncrement(dValue, up);

                    String sValue;
                    sValue = dValue.ToString();

                    if (sUnitsLess.CompareTo(sUnitType) != 0)
                    {
                        sValue += " " + sUnitType;    
                    }

                    result = sValue;
                }
                catch
                {
                    ;
                }
            }
            return result;
        }

        /// <summary>
        /// Suppresses notifications when the new value equals the last one passed on. The first
        /// change always passes, because mLastValue starts null.
        /// </summary>
        protected override void OnValueChanged()
        {
            if (mLastValue != null)
            {
                if (mLastValue.Equals(this.Value))
                {
                    return;    
                }
            }
            mLastValue = this.Value;
            base.OnValueChanged();
        }

        /// <summary>
        /// Clamping compares only the parsed numeric part, checks Maximum before Minimum, and
        /// returns the bound object itself rather than text with the unit. Any failure, including
        /// an unparsable number, falls through to the base validation.
        /// </summary>
        protected override object ValidateValue(object value)
        {
            if (value != null)
            {
                try
                {
                    Tokenizer tokenizer;
                    tokenizer = new Tokenizer(value.ToString());
                    String sUnitsLess;
                    String sValueOnly;
                    String sUnitType;
                    sUnitsLess = ParserStrings.GetParserStringResource().UnitLess();
                    sValueOnly = null;
                    sUnitType = null;
                    tokenizer.CreateTokensLevelTwo(sUnitsLess, ref sValueOnly, ref sUnitType);
                

                    Object dValue;
                    dValue = System.Double.Parse(sValueOnly);

                    if (this.Maximum != null)
                    {
                        if ((double)dValue > (double)this.Maximum)
                        {
                            return this.Maximum;    
                        }
                    }
                    if (this.Minimum != null)
                    {
                        if ((double) dValue < (double) this.Minimum)
                        {
                            return this.Minimum;    
                        }
                    }
                }
                catch(Exception)
                {
                    ;
                }
            }

            return base.ValidateValue(value);
        }        
    }
}
