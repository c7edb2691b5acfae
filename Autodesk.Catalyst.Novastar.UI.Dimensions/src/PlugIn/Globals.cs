/*
 * Holds the string identifiers that the dimensions plug-in shares between its parts. These are the
 * command names that PlugIn and the ribbon helpers pass to the command manager's indexer, the ids
 * of the dimension ribbon page and its groups, and the plug-in identifier, which is the name of
 * the executing assembly. The fields are static readonly rather than const, so every consumer
 * reads the same string at run time.
 */
namespace Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn
{
    /// <summary>
    /// Command names double as the keys used to look up handlers in the command manager, so
    /// renaming one here breaks that lookup.
    /// </summary>
    internal static class Globals
    {
        #region Commands

        /// <summary>
        /// Each value is the key used with CommandManager.Commands[...]. For the entries above
        /// CommandDelete the value equals the field name, but from CommandDelete down the two
        /// differ.
        /// </summary>
        internal static readonly string CommandDimensionOverride = "CommandDimensionOverride";
        internal static readonly string CommandRadiusDimensionTarget = "CommandRadiusDimensionTarget";
        internal static readonly string CommandEditDimensionText = "CommandEditDimensionText";
        internal static readonly string CommandResetDimensionText = "CommandResetDimensionText";
        internal static readonly string CommandDimensionPrecision = "CommandDimensionPrecision";
        internal static readonly string CommandCreateLinearDimension = "CommandCreateLinearDimension";
        internal static readonly string CommandCreateAngularDimension = "CommandCreateAngularDimension";
        internal static readonly string CommandCreateRadiusDimension = "CommandCreateRadiusDimension";
        internal static readonly string CommandChangeUnit = "CommandChangeUnit";
        /// <summary>
        /// The key here is "CommandDeleteDimension", so searching the code for the string
        /// "CommandDelete" does not find the key that lookups through Globals.CommandDelete use.
        /// </summary>
        internal static readonly string CommandDelete = "CommandDeleteDimension";
        internal static readonly string CommandDiameterDimension = "CommandDiameterDimension";
        internal static readonly string CommandEditDimensionPlane = "CommandEditDimensionPlane";
        /// <summary>
        /// From here down, the values carry a "CommandDimension" prefix that the field names drop.
        /// The font and line helpers look commands up by these prefixed values.
        /// </summary>
        internal static readonly string CommandFontBold = "CommandDimensionFontBold";
        internal static readonly string CommandFontItalic = "CommandDimensionFontItalic";
        internal static readonly string CommandFontUnderline = "CommandDimensionFontUnderline";
        internal static readonly string CommandFontFamilies = "CommandDimensionFontFamilies";
        internal static readonly string CommandFontSizes = "CommandDimensionFontSizes";
        internal static readonly string CommandFontColors = "CommandDimensionFontColors";
        internal static readonly string CommandLineColor = "CommandDimensionLineColor";
        internal static readonly string CommandLineWeight = "CommandDimensionLineWeight";
        #endregion

        #region Ribbon

        /// <summary>
        /// These are the ids of the dimension ribbon page and its groups, all under one shared
        /// prefix. The value, not the field name, is the id that is used.
        /// </summary>
        internal static readonly string RibbonPageDimensionContext = "C4A-Page-Dimension";
        internal static readonly string RibbonGroupDimensionStyle = "C4A-Group-Dimension-Style";
        internal static readonly string RibbonGroupDimensionText = "C4A-Group-Dimension-Text";
        internal static readonly string RibbonGroupUnit = "C4A-Group-Dimension-Unit";
        internal static readonly string RibbonGroupPlane = "C4A-Group-Dimension-Plane";
        internal static readonly string RibbonGroupDimensionType = "C4A-Group-Dimension-Type";
        internal static readonly string RibbonGroupArrowhead = "C4A-Group-Dimension-Arrowhead";

        #endregion

        #region Identifiers

        /// <summary>
        /// The plug-in's name: that of this assembly.
        /// </summary>
        internal static readonly string UniqueIdentifier = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

        #endregion
    }
}
