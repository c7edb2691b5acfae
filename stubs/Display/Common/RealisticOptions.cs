// Stand-in for the renderer: the settings of realistic (ray-traced) rendering, kept as given; no
// realistic image is made.

namespace Autodesk.Catalyst.Components.Display.Common
{
    public class RealisticOptions
    {
        public enum LightingMode
        {
            kBasic = 0,
            kAdvanced = 1
        }

        public enum FilterType
        {
            Box = 0,
            Triangle = 1,
            Gaussian = 2
        }

        public RealisticOptions()
        {
            DesiredFrameRate = 10.0;
            DesiredTraceDepth = 3;
            SampleFilterWidth = 1.0f;
            SampleFilterHeight = 1.0f;
            MaxProgressiveIterations = 1000000;
            MaxProgressiveTime = -1;
        }

        public double DesiredFrameRate { get; set; }

        public LightingMode ActiveLightingMode { get; set; }

        public bool ShadowsOn { get; set; }

        public int DesiredTraceDepth { get; set; }

        public float Precision { get; set; }

        public FilterType ActiveFilterType { get; set; }

        public float SampleFilterWidth { get; set; }

        public float SampleFilterHeight { get; set; }

        public int MaxProgressiveIterations { get; set; }

        /// <summary>
        /// Minutes; -1 for no limit.
        /// </summary>
        public int MaxProgressiveTime { get; set; }

        public int SamplingRate { get; set; }
    }
}
