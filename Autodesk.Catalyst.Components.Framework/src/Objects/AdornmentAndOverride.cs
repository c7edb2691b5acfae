using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// Flags specifing specific properties of an adornment or an override
    /// </summary>
    [Flags]
    public enum AdornerFlags : byte
    {
        // Common flags
        None = 0x00,                // No flags specified

        
        // Adorner flags
        IgnoreForThumbnails = 1,    // The adornment should be ignored for thumbnail images
    }

    /// <summary>
    /// Represents the parts of the customizable overrides.
    /// </summary>
    public enum OverrideMask : byte
    {
        /// <summary>
        /// Opacity and Color use separate bits; Opacity | Color gives 3, which has no named member.
        /// </summary>
        None = 0,
        Opacity = 1,
        Color = 2,
        OpacityOverride = Opacity,
        ColorOverride = Color
    }

}
