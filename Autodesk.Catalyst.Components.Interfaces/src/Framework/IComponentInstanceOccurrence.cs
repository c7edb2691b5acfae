using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// Represents an occurrence of a component instance along a path.
    /// </summary>
    public interface IComponentInstanceOccurrence
    {
        /// <summary>
        /// The path to the occurrence.
        /// </summary>
        PathedObject Path
        {
            // The path is what tells apart occurrences of the same instance reached through
            // different parents.
            get;
        }

        /// <summary>
        /// The component instance of the occurrence.
        /// </summary>
        IComponentInstance ComponentInstance
        {
            // Several occurrences can refer to the same component instance.
            get;
        }
    }
}
