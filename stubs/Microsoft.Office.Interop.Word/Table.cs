// Stand-in for Word's ranges and tables (the host of the Word add-in, Talrerex.PlugIns.WordAddin): a range keeps its text, its
// tables and its pictures; a table keeps rows of cells and a width for each column. As in Word, a cell's
// text reads back with the end-of-cell mark ("\r\a") and the collections count from 1.
using System.Collections.Generic;
using System.Drawing;

namespace Microsoft.Office.Interop.Word
{
    public class Range
    {
        readonly bool mIsCell;
        readonly Tables mTables;
        readonly InlineShapes mInlineShapes = new InlineShapes();
        string mText = string.Empty;

        internal Range(bool isCell)
        {
            mIsCell = isCell;
            mTables = new Tables(this);
        }

        public string Text
        {
            get { return mIsCell ? mText + "\r\a" : mText; }
            set { mText = value ?? string.Empty; }
        }

        public Tables Tables
        {
            get { return mTables; }
        }

        public InlineShapes InlineShapes
        {
            get { return mInlineShapes; }
        }
    }

    public class Tables
    {
        readonly Range mRange;
        internal readonly List<Table> mTables = new List<Table>();

        internal Tables(Range range)
        {
            mRange = range;
        }

        public int Count
        {
            get { return mTables.Count; }
        }

        public Table this[int index]
        {
            get { return mTables[index - 1]; }
        }

        /// <summary>
        /// A new table of empty cells at the end of the range, its columns sharing the width of the
        /// text (6 inches); the table and fit behaviours are not read.
        /// </summary>
        public Table Add(Range Range, int NumRows, int NumColumns, ref object DefaultTableBehavior, ref object AutoFitBehavior)
        {
            Table table = new Table(Range.Tables, NumRows, NumColumns);
            Range.Tables.mTables.Add(table);
            return table;
        }
    }

    public class Table
    {
        const float TextWidth = 432f;
        readonly Tables mOwner;
        internal readonly List<List<Cell>> mCells = new List<List<Cell>>();
        internal readonly List<float> mWidths = new List<float>();

        internal Table(Tables owner, int rows, int columns)
        {
            mOwner = owner;
            for (int c = 0; c < columns; ++c)
                mWidths.Add(TextWidth / columns);
            for (int r = 0; r < rows; ++r)
                AddRow();
        }

        public Columns Columns
        {
            get { return new Columns(this); }
        }

        public Rows Rows
        {
            get { return new Rows(this); }
        }

        public Cell Cell(int Row, int Column)
        {
            return mCells[Row - 1][Column - 1];
        }

        /// <summary>
        /// Takes the table out of the range that holds it.
        /// </summary>
        public void Delete()
        {
            mOwner.mTables.Remove(this);
        }

        internal void AddRow()
        {
            List<Cell> row = new List<Cell>();
            for (int c = 0; c < mWidths.Count; ++c)
                row.Add(new Cell());
            mCells.Add(row);
        }
    }

    public class Columns
    {
        readonly Table mTable;

        internal Columns(Table table)
        {
            mTable = table;
        }

        public int Count
        {
            get { return mTable.mWidths.Count; }
        }

        public Column this[int index]
        {
            get { return new Column(mTable, index - 1); }
        }

        /// <summary>
        /// A new column at the right, as wide as the last one; the column to insert before is not read.
        /// </summary>
        public Column Add(ref object BeforeColumn)
        {
            mTable.mWidths.Add(mTable.mWidths.Count == 0 ? 72f : mTable.mWidths[mTable.mWidths.Count - 1]);
            foreach (List<Cell> row in mTable.mCells)
                row.Add(new Cell());
            return new Column(mTable, mTable.mWidths.Count - 1);
        }
    }

    public class Column
    {
        readonly Table mTable;
        readonly int mIndex;

        internal Column(Table table, int index)
        {
            mTable = table;
            mIndex = index;
        }

        /// <summary>
        /// In points.
        /// </summary>
        public float Width
        {
            get { return mTable.mWidths[mIndex]; }
            set { mTable.mWidths[mIndex] = value; }
        }

        public void Delete()
        {
            mTable.mWidths.RemoveAt(mIndex);
            foreach (List<Cell> row in mTable.mCells)
                row.RemoveAt(mIndex);
        }
    }

    public class Rows
    {
        readonly Table mTable;

        internal Rows(Table table)
        {
            mTable = table;
        }

        public int Count
        {
            get { return mTable.mCells.Count; }
        }

        public Row this[int index]
        {
            get { return new Row(mTable, index - 1); }
        }

        /// <summary>
        /// A new row of empty cells at the bottom; the row to insert before is not read.
        /// </summary>
        public Row Add(ref object BeforeRow)
        {
            mTable.AddRow();
            return new Row(mTable, mTable.mCells.Count - 1);
        }
    }

    public class Row
    {
        readonly Table mTable;
        readonly int mIndex;

        internal Row(Table table, int index)
        {
            mTable = table;
            mIndex = index;
        }

        public void Delete()
        {
            mTable.mCells.RemoveAt(mIndex);
        }
    }

    public class Cell
    {
        readonly Range mRange = new Range(true);

        public Range Range
        {
            get { return mRange; }
        }

        /// <summary>
        /// The tables nested in the cell.
        /// </summary>
        public Tables Tables
        {
            get { return mRange.Tables; }
        }
    }

    public class InlineShapes
    {
        readonly List<InlineShape> mShapes = new List<InlineShape>();

        public int Count
        {
            get { return mShapes.Count; }
        }

        public InlineShape this[int index]
        {
            get { return mShapes[index - 1]; }
        }

        /// <summary>
        /// The picture of the file, kept in the document (a copy: the file is not held open); the
        /// link and the range to replace are not read.
        /// </summary>
        public InlineShape AddPicture(string FileName, ref object LinkToFile, ref object SaveWithDocument, ref object Range)
        {
            Bitmap picture;
            using (Image image = Image.FromFile(FileName))
                picture = new Bitmap(image);
            InlineShape shape = new InlineShape(picture);
            mShapes.Add(shape);
            return shape;
        }
    }

    public class InlineShape
    {
        readonly Bitmap mPicture;

        internal InlineShape(Bitmap picture)
        {
            mPicture = picture;
        }

        public float Width
        {
            get { return mPicture.Width; }
        }

        public float Height
        {
            get { return mPicture.Height; }
        }
    }
}
