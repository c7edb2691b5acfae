/*
 * Loads a fixed set of bitmaps and icons from the assembly resources into static fields when the
 * type is first used, so drawing code shares one instance of each instead of fetching it from
 * Resources on every use. The class is abstract with a protected constructor and is only read
 * through its type. Because each field is a single shared instance, disposing or altering one
 * affects every user.
 */
namespace Autodesk.Catalyst.UI.Common.PlugIn
{
    using System.Drawing;
    using Autodesk.Catalyst.UI.Common.Properties;

    #region class Statics

    internal abstract class Statics
    {
        #region Protected Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        protected Statics() { }

        #endregion

        #region Public Fields

        /// <summary>
        /// Selector button images: the default look, the highlight and a regions image.
        /// </summary>
        internal static Bitmap SelectorButtonDefault = Resources.SelectorButtonDefault;
        internal static Bitmap SelectorButtonHighlight = Resources.SelectorButtonHighlight;
        internal static Bitmap SelectorButtonRegions = Resources.SelectorButtonRegions;

        /// <summary>
        /// Document item HUD images: base, default and regions, plus close and save highlights.
        /// </summary>
        internal static Bitmap SelectorDocItemHudBaseDefault = Resources.SelectorDocItemHudBaseDefault;
        internal static Bitmap SelectorDocItemHudCloseHighlight = Resources.SelectorDocItemHudCloseHighlight;
        internal static Bitmap SelectorDocItemHudDefault = Resources.SelectorDocItemHudDefault;
        internal static Bitmap SelectorDocItemHudRegions = Resources.SelectorDocItemHudRegions;
        internal static Bitmap SelectorDocItemHudSaveHighlight = Resources.SelectorDocItemHudSaveHighlight;

        /// <summary>
        /// Selector toolbar images in unpinned and pinned sets, each with a default, regions or
        /// highlight variants for close, new, open and pin.
        /// </summary>
        internal static Bitmap SelectorToolbarCloseHighlight = Resources.SelectorToolbarCloseHighlight;
        internal static Bitmap SelectorToolbarDefault = Resources.SelectorToolbarDefault;
        internal static Bitmap SelectorToolbarNewHighlight = Resources.SelectorToolbarNewHighlight;
        internal static Bitmap SelectorToolbarOpenHighlight = Resources.SelectorToolbarOpenHighlight;
        internal static Bitmap SelectorToolbarPinHighlight = Resources.SelectorToolbarPinHighlight;
        internal static Bitmap SelectorToolbarPinnedCloseHighlight = Resources.SelectorToolbarPinnedCloseHighlight;
        internal static Bitmap SelectorToolbarPinnedDefault = Resources.SelectorToolbarPinnedDefault;
        internal static Bitmap SelectorToolbarPinnedHighlight = Resources.SelectorToolbarPinnedHighlight;
        internal static Bitmap SelectorToolbarPinnedNewHighlight = Resources.SelectorToolbarPinnedNewHighlight;
        internal static Bitmap SelectorToolbarPinnedOpenHighlight = Resources.SelectorToolbarPinnedOpenHighlight;
        internal static Bitmap SelectorToolbarRegions = Resources.SelectorToolbarRegions;

        /// <summary>
        /// Icons for color and for the signed-in and signed-out states.
        /// </summary>
        internal static Icon ColorIcon = Resources.Color;
        internal static Icon SignedInIcon = Resources.SignedIn;
        internal static Icon SignedOutIcon = Resources.SignedOut;

        #endregion
    }

    #endregion
}
