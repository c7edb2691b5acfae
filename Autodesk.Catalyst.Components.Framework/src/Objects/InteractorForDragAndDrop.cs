using Autodesk.Catalyst.Components.Framework.Events;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// An interactor that takes data dragged onto a document: it begins when the drag enters
    /// and ends when the drag leaves or drops.
    /// </summary>
    public abstract class InteractorForDragAndDrop : Interactor
    {
        protected InteractorForDragAndDrop(Application application, Document document, Command command)
            : base(application, document, command)
        {
        }

        public virtual void OnDragEnter(DragAndDropArgs args)
        {
        }

        public virtual void OnDragOver(DragAndDropArgs args)
        {
        }

        public virtual void OnDragLeave(DragAndDropArgs args)
        {
        }

        public virtual void OnDragDrop(DragAndDropArgs args)
        {
        }
    }
}
