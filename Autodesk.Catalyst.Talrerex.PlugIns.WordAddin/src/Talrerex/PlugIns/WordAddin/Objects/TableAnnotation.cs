/*
 * Turns a table annotation of the automation server into headings and rows of cells the add-in can
 * lay out. TableAnnotation reads the visible column headings and visible rows through late-bound
 * calls, once each, and keeps the lists it built. Each cell value becomes a TableCell that is
 * either a picture decoded from bytes or text. The id is asked of the server on each read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Objects
{
    /// <summary>
    /// One cell of a parts list: a text, or a thumbnail picture.
    /// </summary>
    public class TableCell
    {
        public enum CellType
        {
            CellType_String,
            CellType_Thumbnail
        }

        private CellType mType;
        private string mStringValue = string.Empty;
        private Bitmap mThumbnailValue = null;

        /// <summary>
        /// A value the server sends as bytes is a picture; anything else is shown as its text.
        /// </summary>
        public TableCell(Object value)
        {
            byte[] picture = value as byte[];
            if (null != picture)
            {
                // A byte array is always decoded as an image; bytes that are not a valid picture
                // make the Bitmap constructor throw.
                mType = CellType.CellType_Thumbnail;
                using (MemoryStream stream = new MemoryStream(picture))
                    mThumbnailValue = new Bitmap(stream);
            }
            else
            {
                mType = CellType.CellType_String;
                // Null becomes an empty string and other values use their ToString, so a number 3
                // shows as "3".
                mStringValue = null == value ? string.Empty : value.ToString();
            }
        }

        public CellType Type
        {
            get { return mType; }
        }

        public string StringValue
        {
            get { return mStringValue; }
        }

        public Bitmap ThumbnailValue
        {
            get { return mThumbnailValue; }
        }
    }

    /// <summary>
    /// Wraps a table annotation (parts list) of a snapshot, reached through late-bound calls: its
    /// visible columns' headings and its visible rows, in the order they show.
    /// </summary>
    public class TableAnnotation
    {
        private static Guid mPubTableAnnotationCLSID = new Guid("9D3A7F25-61C8-4E0B-B2F4-8C5E1A7D3069");
        private Type mPubTableAnnotationType = null;
        private Object mPubTableAnnotationObj = null;
        /// <summary>
        /// Both caches start null and are filled on first read. They are never cleared, so this
        /// wrapper does not see later changes on the server.
        /// </summary>
        private List<string> mColumns = null;
        private List<List<TableCell>> mRows = null;

        public TableAnnotation(Object pubTableAnnotationObj)
        {
            mPubTableAnnotationType = ComActivation.ClassRegistry.GetTypeFromCLSID(mPubTableAnnotationCLSID);
            mPubTableAnnotationObj = pubTableAnnotationObj;
        }

        public string UniqueId
        {
            get
            {
                return (string)mPubTableAnnotationType.InvokeMember("UniqueId", BindingFlags.GetProperty, null, mPubTableAnnotationObj, null);
            }
        }

        public List<string> SortedVisibleCanvasColumns
        {
            get
            {
                if (null == mColumns)
                {
                    mColumns = new List<string>();
                    // Each heading must be a string or the cast throws. The list itself is
                    // returned, so a caller's change to it stays in the cache.
                    foreach (Object heading in (Array)mPubTableAnnotationType.InvokeMember("SortedVisibleCanvasColumns", BindingFlags.GetProperty, null, mPubTableAnnotationObj, null))
                        mColumns.Add((string)heading);
                }
                return mColumns;
            }
        }

        public List<List<TableCell>> SortedVisibleCanvasRows
        {
            get
            {
                if (null == mRows)
                {
                    mRows = new List<List<TableCell>>();
                    // Each row is itself an array with one value per cell; for example, a row of a
                    // string "1", a byte array and the number 2 becomes a text cell, a picture
                    // cell and a text cell "2".
                    foreach (Object row in (Array)mPubTableAnnotationType.InvokeMember("SortedVisibleCanvasRows", BindingFlags.GetProperty, null, mPubTableAnnotationObj, null))
                    {
                        List<TableCell> cells = new List<TableCell>();
                        foreach (Object value in (Array)row)
                            cells.Add(new TableCell(value));
                        mRows.Add(cells);
                    }
                }
                return mRows;
            }
        }
    }
}
