namespace Autodesk.Catalyst.Novastar.Components.Dimensions.PlugIn
{
    /// <summary>
    /// The choices the dimension commands keep for the next dimensions of the session: whether a
    /// new radius dimension shows the diameter, and whether picking an arc snaps to its centre.
    /// </summary>
    public class DimensionStyleSettings
    {
        public static readonly DimensionStyleSettings Instance = new DimensionStyleSettings();

        public bool DiameterType { get; set; }

        public bool AutoSnapToCenterPointForArc { get; set; }
    }
}
