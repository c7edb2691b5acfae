using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// What a pick found: the path to the picked object (empty when nothing was hit) and the
    /// context it was picked in.
    /// </summary>
    public class Selection
    {
        #region Members

        private SelectionContext mSelectionContext;
        private PathedObject mPathedObject;

        #endregion

        public Selection(SelectionContext selectionContext, PathedObject pathedObject)
        {
            mSelectionContext = selectionContext;
            mPathedObject = pathedObject;
        }

        public SelectionContext SelectionContext
        {
            get { return mSelectionContext; }
        }

        public PathedObject PathedObject
        {
            get { return mPathedObject; }
        }

        public void SetPathedObject(PathedObject pathedObject)
        {
            mPathedObject = pathedObject;
        }

        /// <summary>
        /// True when the pick found nothing.
        /// </summary>
        public bool Empty
        {
            get { return mPathedObject == null || mPathedObject.Object == null; }
        }
    }

    /// <summary>
    /// A pick that hit an item of a heads-up display.
    /// </summary>
    public class HeadsUpDisplaySelection : Selection
    {
        public HeadsUpDisplaySelection(SelectionContext selectionContext, PathedObject pathedObject)
            : base(selectionContext, pathedObject)
        {
        }
    }
}
