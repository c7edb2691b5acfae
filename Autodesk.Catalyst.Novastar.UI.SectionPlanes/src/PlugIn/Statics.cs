/*
 * Holds the plug-in's shared icons, bitmaps and display strings as internal static fields, each
 * set once from the matching property of the plug-in's Properties.Resources class. Code elsewhere
 * in the assembly reads them by name; for example, the front section plane command passes
 * RibbonGroupSectionFront when naming a new plane. Nothing here computes or checks a value, so
 * each field holds whatever the resource property returned when the type was initialized.
 */
using System;

using System.Drawing;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn
{
  /// <summary>
  /// Contains common static strings, guids, and resources for the plug-in.
  /// </summary>
  abstract class Statics
  {
    #region Protected Constructor

    /// <summary>
    /// Prevent instantiation of this class, exists to get around warning about static constructor being public.
    /// </summary>
    protected Statics()
    {
    }

    #endregion

    #region Icons

    /// <summary>
    /// All field initializers run together as part of type initialization, before the first field
    /// is read, so touching any one field loads every resource listed here. If any initializer
    /// throws, the runtime wraps the error in a TypeInitializationException, and every later access
    /// to any field of Statics throws again rather than retrying.
    /// </summary>
    internal static Icon IconSectionTop = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.IconSectionTop_32;

    internal static Icon IconSectionFront = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.IconSectionFront_32;

    internal static Icon IconSectionRight = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.IconSectionRight_32;

    internal static Icon IconSectionFace = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.IconSectionFace_32;

    /// <summary>
    /// The field keeps the spelling of its resource property, IconSecionThreeQuarter_32, and code
    /// that reads it must use that same spelling.
    /// </summary>
    internal static Icon IconSecionThreeQuarter = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.IconSecionThreeQuarter_32;

    /// <summary>
    /// From here to IconAdd the field names differ from their resource names, such as IconEdit
    /// reading IconEditSectionPlane, so a renamed resource needs a change on the right-hand side
    /// only.
    /// </summary>
    internal static Icon IconDelete = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.IconDelete;

    internal static Icon IconEdit = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.IconEditSectionPlane;

    internal static Icon IconFlip = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.IconFlipSectionPlane;

    internal static Icon IconAdd = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.IconAddSectionPlane;

    internal static Icon IconHatchingStyle = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.IconHatchingStyle_32;

    internal static Icon IconUnsetPattern = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.IconUnsetPattern_32;

    /// <summary>
    /// The unset icon and the three pattern icons line up by name with the four Bmp pattern
    /// bitmaps, the four gallery-item strings and the four canvas texts below. A pattern added to
    /// one of these sets has no matching entry in the others until it is added there too.
    /// </summary>
    internal static Icon IconPatternANSI31 = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.IconPattern_ANSI31_32;

    internal static Icon IconPatternANSI34 = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.IconPattern_ANSI34_32;

    internal static Icon IconPatternANSI36 = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.IconPattern_ANSI36_32;

    internal static Icon IconMoreColors = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.IconColor_16;

    /// <summary>
    /// The four line weight icons pair by name with LineWeightOnePtText through LineWeightSixPtText
    /// further down.
    /// </summary>
    internal static Icon IconLineOnePt = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.IconOnePt_16;

    internal static Icon IconLineTwoPt = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.IconTwoPt_16;

    internal static Icon IconLineFourPt = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.IconFourPt_16;

    internal static Icon IconLineSixPt = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.IconSixPt_16;

    internal static Icon IconLineWeight = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.IconLineWeight_16;

    internal static Icon IconLineColor = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.IconLineColor_16;

    /// <summary>
    /// Each field holds one shared Icon or Bitmap reference, and every reader of the field gets
    /// that same object. Both types are disposable, so a caller that disposes one leaves the field
    /// pointing at a disposed object for every other user.
    /// </summary>
    internal static Bitmap BmpUnsetPattern = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.UnsetPattern_16;

    internal static Bitmap BmpPatternANSI31 = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.Pattern_ANSI31_16;

    internal static Bitmap BmpPatternANSI34 = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.Pattern_ANSI34_16;

    internal static Bitmap BmpPatternANSI36 = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.Pattern_ANSI36_16;

    #endregion

    #region Strings

    /// <summary>
    /// Strings are read once at type initialization, so a later change to what a resource property
    /// returns is not seen through these fields. None of the fields is readonly, which means any
    /// code in the assembly can also reassign them.
    /// </summary>
    internal static String DeleteButtonText = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.DeleteButtonText;

    internal static String EditButtonText = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.EditButtonText;

    internal static String FlipButtonText = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.FlipButtonText;

    internal static String AddButtonText = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.AddButtonText;

    /// <summary>
    /// From here to DeleteSectionGroupCommandUserName the fields hold user-facing command names,
    /// each read from a resource property of the same name.
    /// </summary>
    internal static String DeleteSectionPlaneCommandUserName = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.DeleteSectionPlaneCommandUserName;

    internal static String FlipSectionPlaneCommandUserName = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.FlipSectionPlaneCommandUserName;

    internal static String EditSectionPlaneCommandUserName = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.EditSectionPlaneCommandUserName;

    internal static String EditSectionGroupCommandUserName = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.EditSectionGroupCommandUserName;

    internal static String CreateSectionPlaneCommandUserName = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.CreateSectionPlaneCommandUserName;

    internal static String DeleteSectionGroupCommandUserName = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.DeleteSectionGroupCommandUserName;

    internal static String RibbonGroupSectionPlane = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.RibbonGroupSectionPlane;

    internal static String RibbonGroupSectionTop = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.RibbonGroupSectionTop;

    /// <summary>
    /// The front section plane command passes this label to SectionPlaneUtility.GetDefaultName as
    /// the base of a new plane's display name, so changing this resource text also changes default
    /// plane names.
    /// </summary>
    internal static String RibbonGroupSectionFront = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.RibbonGroupSectionFront;

    internal static String RibbonGroupSectionRight = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.RibbonGroupSectionRight;

    internal static String RibbonGroupSectionFace = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.RibbonGroupSectionFace;

    internal static String RibbonGroupSectionThreeQuarter = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.RibbonGroupSectionThreeQuarter;

    internal static String RibbonGroupSectionGroup = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.RibbonGroupSectionGroup;

    internal static String RibbonButtonHatchingStyle = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.RibbonButtonHatchingStyle;

    internal static String RibbonGroupFormat = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.RibbonGroupFormat;

    internal static String RibbonGalleryHatchingPattern = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.RibbonGalleryHatchingPattern;

    internal static String RibbonUnsetPatternGalleryItem = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.RibbonUnsetPatternGalleryItem;

    internal static String RibbonANSI31PatternGalleryItem = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.RibbonANSI31PatternGalleryItem;

    internal static String RibbonANSI34PatternGalleryItem = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.RibbonANSI34PatternGalleryItem;

    internal static String RibbonANSI36PatternGalleryItem = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.RibbonANSI36PatternGalleryItem;

    internal static String RibbonMenuItemColor = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.RibbonMenuItemColor;

    /// <summary>
    /// RibbonMenuItemMoreColors pairs by name with IconMoreColors above.
    /// </summary>
    internal static String RibbonMenuItemMoreColors = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.RibbonMenuItemMoreColors;

    /// <summary>
    /// These are the label texts for the scale and angle spinners; only the text is held here, not
    /// the spinner values or their limits.
    /// </summary>
    internal static String RibbonScaleSpinnerText = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.RibbonScaleSpinnerText;

    internal static String RibbonAngleSpinnerText = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.RibbonAngleSpinnerText;

    internal static String CanvasUnsetPatternText = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.CanvasUnsetPatternText;

    internal static String CanvasPatternANSI31Text = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.CanvasPatternANSI31Text;

    internal static String CanvasPatternANSI34Text = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.CanvasPatternANSI34Text;

    internal static String CanvasPatternANSI36Text = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.CanvasPatternANSI36Text;

    internal static String LineWeightOnePtText = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.LineWeightOnePtText;

    internal static String LineWeightTwoPtText = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.LineWeightTwoPtText;

    internal static String LineWeightFourPtText = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.LineWeightFourPtText;

    internal static String LineWeightSixPtText = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.LineWeightSixPtText;

    /// <summary>
    /// Although placed among the strings, this field and the next are Bitmap objects.
    /// SectionPlaneFlipNormal is loaded from the resource SectionPlaneFlipDefault.
    /// </summary>
    internal static Bitmap SectionPlaneFlipNormal = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.SectionPlaneFlipDefault;

    /// <summary>
    /// The field keeps the spelling SectionPlaneFlipHightlight while its resource is
    /// SectionPlaneFlipHighlight, so callers must use the field's spelling.
    /// </summary>
    internal static Bitmap SectionPlaneFlipHightlight = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.SectionPlaneFlipHighlight;

    internal static String CommandCreateFaceSectionPlaneStatusBarText = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.CommandCreateFaceSectionPlaneStatusBarText;

    internal static String CommandHatchingStyleStatusBarText = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.CommandHatchingStyleStatusBarText;

    /// <summary>
    /// The three-quarter command texts are kept as three separate fields. The numbers 1 to 3 are
    /// part of the names only, and nothing here enforces an order among them.
    /// </summary>
    internal static String CommandCreateThreeQuarterSectionPlaneStatusBarText1 = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.CommandCreateThreeQuarterSectionPlaneStatusBarText1;

    internal static String CommandCreateThreeQuarterSectionPlaneStatusBarText2 = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.CommandCreateThreeQuarterSectionPlaneStatusBarText2;

    internal static String CommandCreateThreeQuarterSectionPlaneStatusBarText3 = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.CommandCreateThreeQuarterSectionPlaneStatusBarText3; 

    /// <summary>
    /// Unlike the other fields, this name has no prefix tying it to a control or command; it is
    /// read from the resource property Ready.
    /// </summary>
    internal static String Ready = Autodesk.Catalyst.Novastar.UI.SectionPlanes.Properties.Resources.Ready;
    #endregion
  }
}
