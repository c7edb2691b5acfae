namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// A rendering style that can be overridden (its colour, its opacity) per object.
    /// </summary>
    public interface ISupportOverride
    {
    }
}
