namespace Autodesk.Catalyst.Components.Interfaces.Core
{
    /// <summary>
    /// Interface for a service that provides an IStyleAsset
    /// </summary>
    public interface IStyleAssetProvider
    {
        /// <summary>
        /// Gets the IStyleAsset that is active
        /// </summary>
        IStyleAsset GetActiveStyleAsset();
    }
}
