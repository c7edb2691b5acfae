/*
 * Extends ISupportOverride with a readable Color and a method that returns a RenderingStyle for a
 * given color.
 */
using System.Drawing;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public interface ISupportOverrideColor : ISupportOverride
    {
        // Properties
        Color Color { get; }
        
        // Methods
        RenderingStyle ColorOverride(Color color);
    }
}
