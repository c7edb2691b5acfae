/*
 * Exposes embedded image and text resources as static fields, so browser code can use them without
 * going through the resource class each time. All values are read from the resource class when the
 * static initializer runs, which happens no later than the first use of a field. The class is
 * abstract and has a protected constructor, so it holds no instance state. The fields are not
 * readonly, so they are shared process-wide and any code in the assembly can reassign them.
 */
#region Using directives
using Autodesk.Catalyst.Novastar.PlugIns.Browser.Properties;
using System.Drawing;
#endregion
namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.PlugIn
{
    internal abstract class Statics
    {
        /// <summary>
        /// Protected, so the class can only be constructed as the base of a derived type.
        /// </summary>
        protected Statics() { }

        #region Icons & bitmaps

        internal static Bitmap Empty = Resource.Empty;
        internal static Bitmap Icon_Dimension = Resource.Icon_Dimension;
        internal static Bitmap IconAnnotation = Resource.IconAnnotation;
        internal static Bitmap IconAssembly = Resource.IconAssembly;
        internal static Bitmap IconCallout = Resource.IconCallout;
        internal static Bitmap IconModel = Resource.IconModel;
        internal static Bitmap IconPart = Resource.IconPart;
        internal static Bitmap IconScene = Resource.IconScene;
        internal static Bitmap IconText = Resource.IconText;

        /// <summary>
        /// These two are text, not images, and are read from the transaction-name resources.
        /// </summary>
        internal static string AnnotationTransactionNodeName = Resource.AnnotationTransactionName;
        internal static string DimensionTransactionNodeName = Resource.DimensionTransactionName;

        internal static Bitmap IconSavedSelection = Resource.ActivateSavedSelection;
        /// <summary>
        /// This resource is not a Bitmap, so ToBitmap converts it once during initialization and
        /// every caller shares the resulting image.
        /// </summary>
        internal static Bitmap IconUnBinding = Resource.UnBinding.ToBitmap();

        internal static Bitmap IconImage = Resource.IconImage;
        internal static Bitmap IconAttachedImage = Resource.IconAttachedImage;
        internal static Bitmap IconDetailView = Resource.IconDetailView;

        internal static Bitmap IconSectionPlaneGroup = Resource.IconSectionPlaneGroup;
        internal static Bitmap IconSectionPlane = Resource.IconSectionPlane;
        internal static string SectionPlaneTransactionName = Resource.SectionPlaneTransactionName;
        internal static string SectionGroupTransactionName = Resource.SectionGroupTransactionName;

        internal static Bitmap IconLinearArrow = Resource.IconArrow;
        internal static Bitmap IconCircularArrow = Resource.IconCircularArrow;

        internal static Bitmap IconTableGroup = Resource.TableGroup;
        internal static Bitmap IconTable = Resource.Table;
        internal static Bitmap IconOffCanvasTable = Resource.OffCanvasTable;

        /// <summary>
        /// The same one-time ToBitmap conversion applies to these four resources.
        /// </summary>
        internal static Bitmap IconSectionGroupIntersection = Resource.IconSectionGroupIntersection.ToBitmap();
        internal static Bitmap IconSectionGroupUnion = Resource.IconSectionGroupUnion.ToBitmap();
        internal static Bitmap IconSectionPlaneFlipOff = Resource.IconSectionPlaneFlipOff.ToBitmap();
        internal static Bitmap IconSectionPlaneFlipOn = Resource.IconSectionPlaneFlipOn.ToBitmap();
        /// <summary>
        /// Six images cover selected or unselected, each in an active, highlighted or plain state.
        /// </summary>
        internal static Bitmap SelectedMiddleActive = Resource.Selected_Middle_Active;
        internal static Bitmap SelectedMiddleHighlight = Resource.Selected_Middle_Highlighted;
        internal static Bitmap SelectedMiddle = Resource.Selected_Middle;
        internal static Bitmap UnselectedMiddleActive = Resource.Unselected_Middle_Active;
        internal static Bitmap UnselectedMiddleHighlight = Resource.Unselected_Middle_Highlighted;
        internal static Bitmap UnselectedMiddle = Resource.Unselected_Middle;
        internal static Bitmap IconLineWeight = Resource.LineThickness;
        internal static Bitmap IconLineStyle = Resource.LineStyles;
        /// <summary>
        /// Three file states: up to date, needing an update, and not present.
        /// </summary>
        internal static Bitmap IconFileUpToDate = Resource.FileUptoDate;
        internal static Bitmap IconFileNeedUpdate = Resource.FileNeedUpdate;
        internal static Bitmap IconFileNotPresent = Resource.FileNotPresent;

        #endregion
    }
}
