namespace Autodesk.Catalyst.Components.Interfaces.Core
{
    /// <summary>
    /// Interface for objects that accept a visitor context.
    /// </summary>
    public interface IVisitable
    {
        /// <summary>
        /// Visiting with a context is the base form; geometry also accepts a typed
        /// IGeometryVisitor.
        /// </summary>
        void Accept(VisitorContext context);
    }

    /// <summary>
    /// Interface for geometry that accepts a geometry visitor.
    /// </summary>
    public interface IVisitableGeometry : IVisitable
    {
        void Accept(IGeometryVisitor visitor);
    }

    /// <summary>
    /// Interface for a generic visitor.
    /// </summary>
    public interface IVisitor
    {
        /// <summary>
        /// Untyped visitor; implementations must check the runtime type of o themselves.
        /// </summary>
        void Visit(object o);
    }
}
