namespace Autodesk.Catalyst.Components.Interfaces.Names
{
    /// <summary>
    /// A list of string constants that represent commonly-used hatch pattern sets.
    /// </summary>
    public class HatchingPatternIds
    {
        /// <summary>
        ///  The public constructor for this class.
        /// </summary>
        public HatchingPatternIds()
        {
        }

        /// <summary>
        /// 1. Simple: Single hatch pattern, default format: solidHatch pattern {r/, g/, b/, 67}
        /// </summary>
        public static string Simple = "Catalyst-HatchingStyle-Pattern-Simple";

        /// <summary>
        /// 2. Triple: Three stippled hatch patterns, default format: stippleHatch pattern {r/, g/, b/, 33}
        /// </summary>
        public static string Triple = "Catalyst-HatchingStyle-Pattern-Triple";

        /// <summary>
        /// 3. Cross: Three cross hatch patterns, default format: crossHatch pattern {r/, g/, b/, 33}
        /// </summary>
        public static string Cross = "Catalyst-HatchingStyle-Pattern-Cross";
    }
}
