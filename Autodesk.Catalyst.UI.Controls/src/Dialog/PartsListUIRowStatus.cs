/*
 * Holds view state for one parts-list row: a row ID fixed at construction, a visible flag set by
 * the constructor and an expanded flag that starts false, and both flags can be changed later.
 */
namespace Autodesk.Catalyst.UI.Controls.Dialog
{
    class PartsListUIRowStatus
    {
        public PartsListUIRowStatus(int viewRowID, bool visible)
        {

            mViewRowID = viewRowID;
            mVisible = visible;
        }

        #region Properties
        private int mViewRowID = -1;
        public int RowID
        {
            get { return mViewRowID; }
        }

        private bool mVisible;
        public bool Visible
        {
            set { mVisible = value; }
            get { return mVisible; }
        }

        private bool mIsExpanded;
        public bool IsExpanded
        {
            set { mIsExpanded = value; }
            get { return mIsExpanded; }
        }
        #endregion
    }
}
