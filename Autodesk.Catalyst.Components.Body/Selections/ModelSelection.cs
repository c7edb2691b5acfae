using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Body.Selections
{
    /// <summary>
    /// What a pick in a model's window found: the document picked in, the nearest item hit (its
    /// path is the selection's path) and every item under the mouse, nearest first.
    /// </summary>
    public class ModelSelection : Selection
    {
        private readonly Document mModelDocument;
        private readonly PickItem mPickItem;
        private readonly PickList mPickList;

        public ModelSelection(SelectionContext selectionContext, Document modelDocument, PickItem pickItem, PickList pickList)
            : base(selectionContext, pickItem == null ? null : pickItem.PathedObjectFull)
        {
            mModelDocument = modelDocument;
            mPickItem = pickItem;
            mPickList = pickList ?? new PickList();
        }

        /// <summary>
        /// The model's document, whose window was picked in.
        /// </summary>
        public Document ModelDocument
        {
            get { return mModelDocument; }
        }

        /// <summary>
        /// The nearest item hit, with the point and the normal where it was hit; null when the
        /// pick found nothing.
        /// </summary>
        public PickItem PickItem
        {
            get { return mPickItem; }
        }

        /// <summary>
        /// Every item under the mouse, nearest first.
        /// </summary>
        public PickList PickList
        {
            get { return mPickList; }
        }
    }
}
