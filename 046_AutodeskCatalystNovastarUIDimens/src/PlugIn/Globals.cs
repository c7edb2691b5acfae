namespace Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn
{
    /// <summary>
    /// Command names double as the keys used to look up handlers in the command manager, so
    /// renaming one here breaks that lookup.
    /// </summary>
    internal static class Globals
    {
        #region Commands

        internal static readonly string CommandDimensionOverride = "CommandDimensionOverride";
        internal static readonly string CommandRadiusDimensionTarget = "CommandRadiusDimensionTarget";
        internal static readonly string CommandEditDimensionText = "CommandEditDimensionText";
        internal static readonly string CommandResetDimensionText = "CommandResetDimensionText";
        internal static readonly string CommandDimensionPrecision = "CommandDimensionPrecision";
        internal static readonly string CommandCreateLinearDimension = "CommandCreateLinearDimension";
        internal static readonly string CommandCreateAngularDimension = "CommandCreateAngularDimension";
        internal static readonly string CommandCreateRadiusDimension = "CommandCreateRadiusDimension";
        #endregion

        #region Identifiers

        /// <summary>
        /// GetCallingAssembly is evaluated once, when this static field is first initialized, so
        /// the name is that of whichever assembly triggered the initialization, not necessarily
        /// this plug-in's.
        /// </summary>
        internal static readonly string UniqueIdentifier = System.Reflection.Assembly.GetCallingAssembly().GetName().Name;

        #endregion
    }
}
