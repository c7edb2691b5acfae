using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// Represents an instance of a component definition.
    /// </summary>
    public interface IComponentInstance
    {
        /// <summary>
        /// The definition this instance refers to.
        /// </summary>
        IComponentDefinition ComponentDefinition
        {
            // Many instances may share one definition; only the transformation is per instance.
            get;
        }

        /// <summary>
        /// The transformation of the instance.
        /// </summary>
        Matrix3d Transformation
        {
            get;
            // Settable, so moving an instance changes only its own transformation, not the shared
            // definition.
            set;
        }
    }
}
