/*
 * Holds the key-tip strings given to ribbon pages, groups and controls as public constants. They
 * fall loosely into sets: groups, the contextual page, creation commands, font controls, shape and
 * arrow settings, then other toggles. Callers such as TableContext read them straight from the
 * type, so nothing depends on an instance.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons
{
    /// <summary>
    /// The class is sealed and has a public constructor but no instance members, so any instance
    /// carries no state.
    /// </summary>
    public sealed class KeyTipManager
    {
        public KeyTipManager()
        {
        }

        /// <summary>
        /// Because these are const, each value is copied into every assembly that references it at
        /// compile time. Changing one means rebuilding those callers.
        /// </summary>
        public const string ANNOTATION_GROUP = "AN";
        public const string FONT_GROUP = "FT";
        public const string ASSOCIATE_PROPERTY_GROUP = "AP";
        public const string CALLOUT_STYLE_GROUP = "CS";
        public const string LABEL_STYLE_GROUP = "LS";
        public const string IMAGE_CALLOYT_STYLE_GROUP = "MC";
        public const string IMAGE_LABEL_STYLE_GROUP = "ML";
        public const string SIZE_GROUP = "SZ";
        public const string LAYER_GROUP = "LG";
        public const string SBP_LAYER_GROUP = "SBP";
        public const string ARROW_STYLE_GROUP = "AS";
        /// <summary>
        /// This has the same value, "AP", as ASSOCIATE_PROPERTY_GROUP. Other values also repeat
        /// across constants, such as "AS", "LA", "HG" and "CS", so a key-tip string alone does not
        /// single out one constant.
        /// </summary>
        public const string ARROW_STYLE_POSITION_GROUP = "AP";
        public const string HALO_GROUP = "HG";

        public const string CONTEXT_RIBBON_PAGE = "A";

        public const string CREATE_CALLOUT = "C";
        public const string CREATE_LABEL = "L";
        public const string CREATE_IMAGE = "G";
        public const string AUTO_ANNOTATE = "AA";
        public const string ANNOTATIONS_LAYOUT = "AL";
        public const string LINEAR_ARROW = "LA";
        public const string CIRCULAR_ARROW = "CA";

        public const string FONT_FAMAILY = "FF";
        public const string FONT_SIZE = "FS";
        public const string FONT_BOLD = "B";
        public const string FONT_ITALIC = "I";
        public const string FONT_UNDERLINE = "U";
        public const string FONT_COLOR = "FC";

        public const string ARROWHEAD = "AH";
        public const string LEADER = "LD";
        public const string FILL = "FI";
        public const string OUTLINE = "O";
        public const string SHAPE = "SP";
        public const string ASSOCIATE_PROPERTY = "P";
        public const string AUTO_SIZE = "AS";
        public const string LOCK_ASPECT_RATIO = "LA";

        public const string DETAILVIEW = "DV";
        public const string KEEPONTOP = "KT";
        public const string LOCKPOSITION = "PS";
        public const string DOUBLEHEADED = "DH";
        public const string PartsList = "PL";
        public const string LayerManager = "LM";
        public const string HALO = "HL";
        public const string HALOGAP = "HG";
        public const string CHANGESTYLE = "CS";
        public const string TEXTALIGNMENT = "TA";
        public const string SCALE = "SC";
        public const string SYNC = "SY";
        public const string LOCKFOCAL = "LF";
        public const string ASSOCIATED = "AS";
    }
}
