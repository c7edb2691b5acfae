// The commands name each other as Names.Commands.X throughout this assembly.
global using Names = Autodesk.Catalyst.Components.Interfaces.Names;

namespace Autodesk.Catalyst.UI.Common.PlugIn
{
    using System;
    using System.Reflection;

    /// <summary>
    /// Identifiers of this plug-in and of the commands and controls it adds beside the common
    /// command names of the interfaces; each is the assembly name and the command's name.
    /// </summary>
    public class Globals
    {
        public static readonly string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;

        public static readonly string CommandSignIn = string.Concat(UniqueIdentifier, ".CommandSignIn");
        public static readonly string CommandSignOut = string.Concat(UniqueIdentifier, ".CommandSignOut");

        public static readonly string CommandHUDMinimizeWindow = string.Concat(UniqueIdentifier, ".CommandHUDMinimizeWindow");
        public static readonly string CommandHUDRestoreWindow = string.Concat(UniqueIdentifier, ".CommandHUDRestoreWindow");
        public static readonly string CommandHUDCloseWindow = string.Concat(UniqueIdentifier, ".CommandHUDCloseWindow");

        public static readonly string CommandRenderingStyleDefault = string.Concat(UniqueIdentifier, ".CommandRenderingStyleDefault");
        public static readonly string CommandRenderingStyleLines = string.Concat(UniqueIdentifier, ".CommandRenderingStyleLines");
        public static readonly string CommandRenderingStyleHiddenLines = string.Concat(UniqueIdentifier, ".CommandRenderingStyleHiddenLines");
        public static readonly string CommandRenderingStyleSilhouettes = string.Concat(UniqueIdentifier, ".CommandRenderingStyleSilhouettes");
        public static readonly string CommandRenderingStyleTechnicalIllustration = string.Concat(UniqueIdentifier, ".CommandRenderingStyleTechnicalIllustration");
        public static readonly string CommandRenderingStyleAmbientOcclusion = string.Concat(UniqueIdentifier, ".CommandRenderingStyleAmbientOcclusion");
        public static readonly string CommandRenderingStyleFloorShadow = string.Concat(UniqueIdentifier, ".CommandRenderingStyleFloorShadow");
        public static readonly string CommandRenderingStyleFloorReflection = string.Concat(UniqueIdentifier, ".CommandRenderingStyleFloorReflection");
    }
}
