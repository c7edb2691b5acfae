using System.Collections.Generic;

namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Commands
{
    /// <summary>
    /// The parts-list content control to update, the snapshot whose table it shows, and the widths
    /// of its columns by heading while the table is rebuilt.
    /// </summary>
    public class CommandUpdatePartslistContext : CommandContext
    {
        private Microsoft.Office.Interop.Word.ContentControl mContentControl = null;
        private Objects.Snapshot mSnapshotObj = null;
        private int mTableIndexOfCurrentSnapshot = 0;
        private bool mUpdatedFlag = false;
        private Dictionary<string, float> mColumnWidthMap = new Dictionary<string, float>();

        public Microsoft.Office.Interop.Word.ContentControl ContentControl
        {
            get { return mContentControl; }
            set { mContentControl = value; }
        }

        public Objects.Snapshot SnapshotObj
        {
            get { return mSnapshotObj; }
            set { mSnapshotObj = value; }
        }

        /// <summary>
        /// 0-based index of the snapshot's table among the tables the control wraps.
        /// </summary>
        public int TableIndexOfCurrentSnapshot
        {
            get { return mTableIndexOfCurrentSnapshot; }
            set { mTableIndexOfCurrentSnapshot = value; }
        }

        /// <summary>
        /// True once the command has dealt with the control.
        /// </summary>
        public bool UpdatedFlag
        {
            get { return mUpdatedFlag; }
            set { mUpdatedFlag = value; }
        }

        public void AddToColumnWidthMap(string heading, float width)
        {
            mColumnWidthMap[heading] = width;
        }

        public bool IsColumnInColumnWidthMap(string heading)
        {
            return mColumnWidthMap.ContainsKey(heading);
        }

        public float GetWidthForColumn(string heading)
        {
            return mColumnWidthMap[heading];
        }
    }
}
