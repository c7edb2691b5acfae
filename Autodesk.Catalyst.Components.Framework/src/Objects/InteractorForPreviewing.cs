using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// The interactor of a command run from a gallery: while the mouse goes over the gallery's
    /// items it is told of the preview (OnPreviewBegin, OnPreviewAbort when the mouse leaves the
    /// gallery); a click on an item commits the preview (OnPreviewCommit) and runs the
    /// interactor with the item as the command's ExecuteContext.
    /// </summary>
    public abstract class InteractorForPreviewing : Interactor
    {
        protected InteractorForPreviewing(Application application, Document document, Command command)
            : base(application, document, command)
        {
        }

        /// <summary>
        /// An item is being previewed (the command's ExecuteContext).
        /// </summary>
        public virtual void OnPreviewBegin()
        {
        }

        /// <summary>
        /// The previewed item was chosen.
        /// </summary>
        public virtual void OnPreviewCommit()
        {
        }

        /// <summary>
        /// The preview ended without a choice; galleryItemPeek is the item last previewed.
        /// </summary>
        public virtual void OnPreviewAbort(IRibbonControlGalleryItem galleryItemPeek)
        {
        }
    }
}
