namespace Autodesk.Catalyst.Components.Model.Graphics
{
    /// <summary>
    /// Base of the graphics factories of the annotations (callouts, labels, arrows, tables).
    /// </summary>
    public abstract class AnnotationGraphicsFactory : BaseGraphicsFactory
    {
    }

    /// <summary>
    /// Base of the graphics factories of the dimensions.
    /// </summary>
    public abstract class DimensionGraphicsFactory : BaseGraphicsFactory
    {
    }
}
