/*
 * Extends ISupportOverride with a readable float Opacity and a method that returns a
 * RenderingStyle for a given opacity.
 */
namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public interface ISupportOverrideOpacity : ISupportOverride
    {
        // Properties
        float Opacity { get; }

        // Methods
        RenderingStyle OpacityOverride(float opacity);
    }
}
