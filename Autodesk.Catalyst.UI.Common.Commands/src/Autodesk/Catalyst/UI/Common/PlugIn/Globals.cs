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

        /// <summary>
        /// The text, fill and line commands of the annotations' user interface, which registers
        /// them under its assembly's name; the shared ribbon groups of text, fill and line hand
        /// their controls to them.
        /// </summary>
        private const string AnnotationsUI = "Autodesk.Catalyst.Novastar.UI.Annotations";
        public static readonly string CommandFontFamilys = string.Concat(AnnotationsUI, ".CommandFontFamilys");
        public static readonly string CommandFontSizes = string.Concat(AnnotationsUI, ".CommandFontSizes");
        public static readonly string CommandFontColors = string.Concat(AnnotationsUI, ".CommandFontColors");
        public static readonly string CommandFontBold = string.Concat(AnnotationsUI, ".CommandFontBold");
        public static readonly string CommandFontItalic = string.Concat(AnnotationsUI, ".CommandFontItalic");
        public static readonly string CommandFontUnderline = string.Concat(AnnotationsUI, ".CommandFontUnderline");
        public static readonly string CommandFillColor = string.Concat(AnnotationsUI, ".CommandFillColor");
        public static readonly string CommandLineColor = string.Concat(AnnotationsUI, ".CommandLineColor");
        public static readonly string CommandLineWeight = string.Concat(AnnotationsUI, ".CommandLineWeight");

        /// <summary>
        /// The paragraph alignment controls of the text group; no plug-in registers commands
        /// under these names, so the controls get no handler.
        /// </summary>
        public static readonly string CommandParagraphAlignLeft = string.Concat(UniqueIdentifier, ".CommandParagraphAlignLeft");
        public static readonly string CommandParagraphAlignCenter = string.Concat(UniqueIdentifier, ".CommandParagraphAlignCenter");
        public static readonly string CommandParagraphAlignRight = string.Concat(UniqueIdentifier, ".CommandParagraphAlignRight");
        public static readonly string CommandParagraphHorizontalAlignment = string.Concat(UniqueIdentifier, ".CommandParagraphHorizontalAlignment");
        public static readonly string CommandParagraphAlignTop = string.Concat(UniqueIdentifier, ".CommandParagraphAlignTop");
        public static readonly string CommandParagraphAlignMiddle = string.Concat(UniqueIdentifier, ".CommandParagraphAlignMiddle");
        public static readonly string CommandParagraphAlignBottom = string.Concat(UniqueIdentifier, ".CommandParagraphAlignBottom");
        public static readonly string CommandParagraphVerticalAlignment = string.Concat(UniqueIdentifier, ".CommandParagraphVerticalAlignment");
    }
}
