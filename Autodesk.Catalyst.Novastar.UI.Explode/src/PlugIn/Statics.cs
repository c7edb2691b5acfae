/*
 * Holds the bitmaps the explode UI draws, each read once from the assembly's resources into a
 * static field when Statics is first used, so every user shares that instance. Paired fields X and
 * XH exist for several controls, and ExplosionStepBar passes the H bitmap first to SetImages. The
 * class is abstract with a protected constructor and is used only through its static fields.
 * Static initializers run in textual order, so a field that reads another must stay below it.
 */
using System.Drawing;


namespace Autodesk.Catalyst.Novastar.UI.Explode.PlugIn
{
    abstract class Statics
    {
        /// <summary>
        /// The protected constructor, together with the abstract modifier, stops direct
        /// instantiation.
        /// </summary>
        protected Statics()
        {
        }
        internal static Bitmap OptionsBackGroundDefault = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.DropDown;
        internal static Bitmap OptionsBackGroundHighlight = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.DropDownHighlight;
        internal static Bitmap OptionsIcon = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.PullAutoSeparate;

        /// <summary>
        /// These are the thumb and track images ExplosionStepBar uses for its slider.
        /// </summary>
        internal static Bitmap Slider = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.Slider;
        internal static Bitmap SliderH = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.SliderH;
        internal static Bitmap SliderBackground = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.SliderBackground;


        internal static Bitmap ExplosionOk = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.ExplosionOk;
        internal static Bitmap ExplosionOkH = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.ExplosionOkH;
        internal static Bitmap ExplosionCancel = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.ExplosionCancel;
        internal static Bitmap ExplosionCancelH = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.ExplosionCancelH;

        /// <summary>
        /// These are the images for the decrease and increase buttons of ExplosionStepBar.
        /// </summary>
        internal static Bitmap SpinnerIncrease = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.SpinnerIncrease;
        internal static Bitmap SpinnerIncreaseH = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.SpinnerIncreaseH;
        internal static Bitmap SpinnerDecrease = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.SpinnerDecrease;
        internal static Bitmap SpinnerDecreaseH = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.SpinnerDecreaseH;

        internal static Bitmap ExplosionSnapshot = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.ExplosionSnapshot;
        internal static Bitmap ExplosionSnapshotH = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.ExplosionSnapshotH;


        internal static Bitmap ExplosionStep = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.ExplosionStep;
        internal static Bitmap ExplosionStepBar = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.ExplosionStepBar;
        internal static Bitmap ExplosionScaleBar = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.ExplosionScaleBar;

        /// <summary>
        /// Loads the FrameBG resource; ExplosionStepBar uses it for both images of its frame text.
        /// </summary>
        internal static Bitmap ExplosionStepFrame = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.FrameBG;
        internal static Bitmap ExplosionScale = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.ExplosionScale;

        internal static Bitmap ExplosionScaleBarH = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.ExplosionScaleBarH;
        internal static Bitmap ExploisonStepBarH = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.ExplosionStepBarH;

        /// <summary>
        /// This field must stay above ExplosionTitle and ExplosionTitleH, which read it during
        /// static initialization.
        /// </summary>
        internal static Bitmap ExplosionDragging = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.ExplosionDragging;
        /// <summary>
        /// This is rendered through ImageFactory at type initialization, and an exception here
        /// surfaces as a TypeInitializationException on first use of Statics. ExplosionTitleH is
        /// built from the same two inputs.
        /// </summary>
        internal static Bitmap ExplosionTitle = Autodesk.Catalyst.Novastar.UI.Explode.Utility.ImageFactory.Instance.RenderImage(ExplosionDragging, Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.ExplosionTitle);
        internal static Bitmap ExplosionTitleH = Autodesk.Catalyst.Novastar.UI.Explode.Utility.ImageFactory.Instance.RenderImage(ExplosionDragging, Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.ExplosionTitle);
        internal static Bitmap ExplosionSeparator = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.ExplosionSeparate;
    }
}
