/*
 * Sets up callout style defaults whose leader is a simple line, with a shared default Instance.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;

namespace Autodesk.Catalyst.Components.Annotations.PlugIn
{
    public class CalloutStyleSettings : BaseCalloutStyleSettings
    {
        public static readonly CalloutStyleSettings Instance = new CalloutStyleSettings();

        public CalloutStyleSettings()
        {
            // The base constructor runs first, so this replaces any leader type it set.
            mLeaderType = LeaderType.SimpleLine;
        }

    }
}
