using Autodesk.Catalyst.Components.Interfaces.Explode;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// Represents the definition of a component.
    /// </summary>
    public interface IComponentDefinition : IStorageObject
    {
        /// <summary>
        /// The document containing the definition.
        /// </summary>
        IDocument Document
        {
            // Back link from a definition to the document that owns it.
            get;
        }

        /// <summary>
        /// The exploded view applied to the definition.
        /// </summary>
        IExplode Explode
        {
            // The explode gets OnApplied and OnRemoved with this definition as owner.
            get;
        }
    }
}
