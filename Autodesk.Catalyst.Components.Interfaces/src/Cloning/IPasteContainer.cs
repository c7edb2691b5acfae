using Autodesk.Catalyst.Components.Interfaces.Outcomes;

namespace Autodesk.Catalyst.Components.Interfaces.Cloning
{
    /// <summary>
    /// This interface is used to implement copy/paste semantics and also is used (besides serialization) when a protein needs to be deep-copied (aka cloned)
	/// Example:
	/// A 3D Solid can be cloned and implements this interface, so that if it is selected and cloned, all of its children (other selected geometry) will
	/// be copied, but a sheet piece that has several bends, some boundaries, etc will only produce a clone if the Sheet piece is also selected and its
	/// Paste is called.
    /// </summary>
    public interface IPasteContainer
    {
        /// <summary>
        /// This method takes in a copy or clone and generates a clone for the current object, by querying the storage provider
        /// any IClonable children and adding their clones as children of this instance's clone.
        /// </summary>
        /// <param name="context"></param>
        void Paste(PasteContainerContext context);
    }
}
