using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Interfaces.Explode
{
    /// <summary>
    /// Represents an exploded view on a component.
    /// </summary>
    public interface IExplode : IStorageObject
    {
        /// <summary>
        /// Called when the IExplode is applied to the provided component
        /// </summary>
        /// <param name="owner">The owning component that contains the IExplode instance</param> 
        void OnApplied(IComponentDefinition owner);

        /// <summary>
        /// Called when the IExplode is un-applied from the provided component
        /// </summary>
        /// <param name="owner">The owning component that contains the IExplode instance</param> 
        void OnRemoved(IComponentDefinition owner);
    }
}
