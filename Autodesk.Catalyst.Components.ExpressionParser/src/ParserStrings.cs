namespace Autodesk.Catalyst.Components.ExpressionParser
{
    /// <summary>
    /// The words of the expression parser.
    /// </summary>
    public class ParserStrings
    {
        private static ParserStrings sParserStrings = new ParserStrings();

        public static ParserStrings GetParserStringResource()
        {
            return sParserStrings;
        }

        /// <summary>
        /// The unit of a value that has none.
        /// </summary>
        public string UnitLess()
        {
            return "unitless";
        }
    }
}
