using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;

namespace Autodesk.Catalyst.Components.OverlayControls.ScaleBar
{
    /// <summary>
    /// A scale bar over the view: its sliders move along PixelInterval, the bar's span in window
    /// pixels.
    /// </summary>
    public abstract class ScaleBar : OverlayCacheControl
    {
        protected ScaleBar(Application application)
            : base(application)
        {
        }

        public Interval PixelInterval { get; protected set; }

        /// <summary>
        /// The units a scale bar shows lengths in; each but Microns has the value of its
        /// LengthUnit.
        /// </summary>
        public enum DisplayLengthUnit
        {
            Centimeters = LengthUnit.CentimeterLengthUnit,
            Millimeters = LengthUnit.MillimeterLengthUnit,
            Meters = LengthUnit.MeterLengthUnit,
            Inches = LengthUnit.InchLengthUnit,
            Feet = LengthUnit.FootLengthUnit,
            Yards = LengthUnit.YardLengthUnit,
            Mils = LengthUnit.MilLengthUnit,
            Microns = LengthUnit.LastValue
        }
    }
}
