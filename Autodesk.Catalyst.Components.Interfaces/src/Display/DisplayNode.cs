using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Interfaces.Display
{
    /// <summary>
    /// Flags describing adornment changes.
    /// </summary>
    public enum AdornmentFlags : byte
    {
        /// <summary>
        /// Each flag is its own value; None is zero.
        /// </summary>
        None = 0,
        AddingAdornment = 1,
        RemovingAdornment = 2
    }

    /// <summary>
    /// Interface for a node that is displayed.
    /// </summary>
    public interface IDisplayNode
    {
        /// <summary>
        /// Gets or sets the graphics cache.
        /// </summary>
        IStorageObject GraphicsCache { get; set; }

        /// <summary>
        /// Gets the factory that creates the graphics of this node.
        /// </summary>
        IDisplayNodeGraphicsFactory GraphicsFactory { get; }
    }

    /// <summary>
    /// Interface for the factory that manages the graphics of a display node.
    /// </summary>
    public interface IDisplayNodeGraphicsFactory
    {
        /// <summary>
        /// One request type per lifecycle step: attach, create, update, delete, detach, and dirty,
        /// which marks the graphics for rebuild.
        /// </summary>
        void Attach(DisplayNodeGraphicsFactoryAttachRequest request);
        void Create(DisplayNodeGraphicsFactoryCreateRequest request);
        void Update(DisplayNodeGraphicsFactoryUpdateRequest request);
        void Delete(DisplayNodeGraphicsFactoryDeleteRequest request);
        void Detach(DisplayNodeGraphicsFactoryDetachRequest request);
        void Dirty(DisplayNodeGraphicsFactoryDirtyRequest request);
    }
}
