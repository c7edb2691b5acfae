namespace Autodesk.Catalyst.Components.Interfaces.Cloning
{
    /// <summary>
    /// This is the top level interface any protein instance must implement to support protein-level
    /// object cloning.  Any cloneable object must also be prepared for the eventual post-paste fix-up
    /// that must take place in order to calculate new IDs, rebind links.
    /// </summary>
    public interface IStorageObjectCloneable
    {
        /// <summary>
        /// This method prepares the object for being cloned, appending any members that should be cloned
        /// with the context.
        /// </summary>
        /// <param name="context"></param>
        void PrepareForCloning(ClonePreparationContext context);

        /// <summary>
        /// This method is a call back for unique ID assignment, and link binding.
        /// </summary>
        /// <param name="context"></param>
        void PostPasteFixup(PasteContainerContext context);
    }
}
