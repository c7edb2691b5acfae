using System.Globalization;
using System.Text.RegularExpressions;

namespace Autodesk.Catalyst.Components.ExpressionParser
{
    /// <summary>
    /// Splits the text of a value into its tokens.
    /// </summary>
    public class Tokenizer
    {
        private string mText;

        public Tokenizer(string text)
        {
            mText = (text == null) ? string.Empty : text;
        }

        /// <summary>
        /// Splits a value such as "3.5 mm" into its number ("3.5") and its unit ("mm"); a value
        /// without a unit gets the unitless marker as its unit. False, with nothing set, when the
        /// text does not begin with a number.
        /// </summary>
        public bool CreateTokensLevelTwo(string unitLess, ref string value, ref string unit)
        {
            string separator = Regex.Escape(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            Match match = Regex.Match(mText, @"^\s*([+-]?(\d+(" + separator + @"\d*)?|" + separator + @"\d+)([eE][+-]?\d+)?)\s*(.*?)\s*$");
            if (!match.Success)
            {
                return false;
            }

            value = match.Groups[1].Value;
            unit = (match.Groups[5].Length == 0) ? unitLess : match.Groups[5].Value;
            return true;
        }
    }
}
