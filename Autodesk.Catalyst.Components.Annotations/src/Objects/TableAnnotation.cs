using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Events;
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Style;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using static Autodesk.Catalyst.Components.Annotations.Traits.TableAnnotationTraits;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// A table of a table view (a parts list) shown flat in the window: a header of the visible
    /// columns and the visible rows of the current page below it. Columns and rows keep the order
    /// given by their visibility index; a page holds DisplayRowCount rows (all of them when it is
    /// zero). The table is laid out in window pixels from its window position, sized by its scale.
    /// </summary>
    public partial class TableAnnotation : Annotation, IActionOwner, IDisplayNode, IStyleOwner, Interface.INavigatableObject, Autodesk.Catalyst.Components.Interfaces.PartsList.IPreviewImageProvider
    {
        /// <summary>
        /// The least distance kept between the table and the edges of the window.
        /// </summary>
        public const int TABLE_ANNOTATION_MARGIN = 10;

        private const int MIN_HEADER_HEIGHT = 20;
        private const int CELL_PADDING = 6;

        private StorageObjectHandle<TableView> mTableView;
        private CanvasRows mCanvasRows;
        private CanvasColumns mCanvasColumns;
        private Point2d mOriginalWindowPosition;
        private Guid mHaloOcclusionGroupID = Guid.NewGuid();

        private TableAnnotationLayoutTrait mLayoutTrait;
        private TableAnnotationFillColorTrait mFillColorTrait;
        private TableAnnotationLineColorTrait mLineColorTrait;
        private TableAnnotationLineWeightTrait mLineWeightTrait;
        private TableAnnotationAlwaysOnTopTrait mAlwaysOnTopTrait;
        private TableAnnotationPublishOffCanvasTrait mPublishOffCanvasTrait;
        private TableAnnotationPositionTrait mPositionTrait;
        private TableAnnotationColumnHeightTrait mHeaderHeightTrait;
        private TableAnnotationSizeScaleTrait mSizeScaleTrait;
        private TableAnnotationThumbnailPropertiesTrait mThumbnailPropertiesTrait;
        private TableAnnotationPageIndexTrait mPageIndexTrait;
        private TableAnnotationDisplayRowCountTrait mDisplayRowCountTrait;
        private HaloGapTrait mHaloGapTrait;

        #region Constructors

        public TableAnnotation(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// A table of all the columns and rows of the table view, standing at the window position.
        /// </summary>
        public TableAnnotation(ComponentDefinition componentDefinition, TableView tableView, Point2d windowPosition)
            : base(componentDefinition)
        {
            mTableView = tableView;
            mOriginalWindowPosition = windowPosition;

            var layout = new TableAnnotationLayout(this);
            layout.Visible = true;
            layout.RTFString = string.Format(Callout.RTF_DEFAULT_STYLE, string.Empty);
            layout.ColumnsVisibilityIndex = new Dictionary<int, int>();
            int index = 0;
            foreach (ViewColumn column in tableView.SortedVisibleColumns)
                layout.ColumnsVisibilityIndex[column.ColumnID] = index++;
            // Showing the pictures' column makes it a visual parts list, as the edit dialog takes
            // it: its rows and that column are made at the pictures' size.
            layout.VisualPartsList = tableView.SortedVisibleColumns.Any(column => column.IsThumbnail);
            layout.RowsVisibilityIndex = new Dictionary<int, int>();
            index = 0;
            foreach (ViewRow row in tableView.Rows)
                layout.RowsVisibilityIndex[row.RowID] = index++;
            layout.TextAlignment = 4;

            mLayoutTrait = new TableAnnotationLayoutTrait(this, layout);
            mFillColorTrait = new TableAnnotationFillColorTrait(this, Color.White);
            mLineColorTrait = new TableAnnotationLineColorTrait(this, Color.Black);
            mLineWeightTrait = new TableAnnotationLineWeightTrait(this, 1.0f);
            mAlwaysOnTopTrait = new TableAnnotationAlwaysOnTopTrait(this, false);
            mPublishOffCanvasTrait = new TableAnnotationPublishOffCanvasTrait(this, false);
            mPositionTrait = new TableAnnotationPositionTrait(this, windowPosition);
            mHeaderHeightTrait = new TableAnnotationColumnHeightTrait(this, 0f);
            mSizeScaleTrait = new TableAnnotationSizeScaleTrait(this, new SizeF(1f, 1f));
            mThumbnailPropertiesTrait = new TableAnnotationThumbnailPropertiesTrait(this, new TableAnnotationThumbnailProperties(_StorageProvider));
            mPageIndexTrait = new TableAnnotationPageIndexTrait(this, 1);
            // A page of as many rows as the table's edit dialog lets a page hold.
            mDisplayRowCountTrait = new TableAnnotationDisplayRowCountTrait(this, 50);
            mHaloGapTrait = new HaloGapTrait(this, 2.0f);

            mCanvasColumns = new CanvasColumns(this);
            mCanvasRows = new CanvasRows(this);
            DisplayName = DefaultNameGenerator.GetDefaultName(componentDefinition.Annotations, Properties.Resources.TableAnnotationDefaultName);
            RepositionCells(true, false);
        }

        protected TableAnnotation(TableAnnotation table, bool isTransient)
            : base(table, isTransient)
        {
            mTableView = table.TableView;
            mOriginalWindowPosition = table.mOriginalWindowPosition;
            mLayoutTrait = new TableAnnotationLayoutTrait(this, new TableAnnotationLayout(table.Layout) { TableAnnotation = this });
            mFillColorTrait = new TableAnnotationFillColorTrait(this, table.FillColor);
            mLineColorTrait = new TableAnnotationLineColorTrait(this, table.LineColor);
            mLineWeightTrait = new TableAnnotationLineWeightTrait(this, table.LineWeight);
            mAlwaysOnTopTrait = new TableAnnotationAlwaysOnTopTrait(this, table.AlwaysOnTop);
            mPublishOffCanvasTrait = new TableAnnotationPublishOffCanvasTrait(this, table.PublishOffCanvas);
            mPositionTrait = new TableAnnotationPositionTrait(this, table.WindowPosition);
            mHeaderHeightTrait = new TableAnnotationColumnHeightTrait(this, table.mHeaderHeightTrait.ActiveValue);
            mSizeScaleTrait = new TableAnnotationSizeScaleTrait(this, table.SizeScale);
            mThumbnailPropertiesTrait = new TableAnnotationThumbnailPropertiesTrait(this, table.ThumbnailProperties.Clone());
            mPageIndexTrait = new TableAnnotationPageIndexTrait(this, table.CurrentPage);
            mDisplayRowCountTrait = new TableAnnotationDisplayRowCountTrait(this, table.DisplayRowCount);
            mHaloGapTrait = new HaloGapTrait(this, table.HaloGap);
            mCanvasColumns = new CanvasColumns(this, table.CanvasColumns);
            mCanvasRows = new CanvasRows(this, table.CanvasRows);
        }

        #endregion

        #region Content

        public TableView TableView
        {
            get { return mTableView == null ? null : mTableView.Target; }
        }

        public CanvasRows CanvasRows
        {
            get { return mCanvasRows; }
        }

        public CanvasColumns CanvasColumns
        {
            get { return mCanvasColumns; }
        }

        private TableAnnotationLayout Layout
        {
            get { return mLayoutTrait.ActiveValue; }
        }

        /// <summary>
        /// The display order of each visible column, by column ID.
        /// </summary>
        public Dictionary<int, int> ColumnsVisibilityIndex
        {
            get { return Layout.ColumnsVisibilityIndex ?? new Dictionary<int, int>(); }
        }

        /// <summary>
        /// The display order of each visible row, by row ID.
        /// </summary>
        public Dictionary<int, int> RowsVisibilityIndex
        {
            get { return Layout.RowsVisibilityIndex ?? new Dictionary<int, int>(); }
        }

        public bool VisualPartsList
        {
            get { return Layout.VisualPartsList; }
            set
            {
                if (Layout.VisualPartsList == value)
                    return;
                var layout = new TableAnnotationLayout(Layout) { VisualPartsList = value };
                mLayoutTrait.ActiveValue = layout;
            }
        }

        public bool IsVisible(CanvasColumn column)
        {
            return ColumnsVisibilityIndex.ContainsKey(column.ColumnID);
        }

        public bool IsVisible(CanvasRow row)
        {
            int index;
            return RowsVisibilityIndex.TryGetValue(row.RowID, out index) && IsContainedInCurrentPage(index);
        }

        public bool IsVisible(CanvasCell cell)
        {
            int index;
            return ColumnsVisibilityIndex.ContainsKey(cell.ColumnID) &&
                RowsVisibilityIndex.TryGetValue(cell.RowID, out index) && IsContainedInCurrentPage(index);
        }

        /// <summary>
        /// Shows the columns given with a display order of zero or more, in that order.
        /// </summary>
        public void SetColumnsVisibility(Dictionary<ViewColumn, int> columnsVisibility)
        {
            var index = new Dictionary<int, int>();
            foreach (var pair in columnsVisibility.Where(p => p.Value >= 0).OrderBy(p => p.Value))
                index[pair.Key.ColumnID] = index.Count;
            mLayoutTrait.ActiveValue = new TableAnnotationLayout(Layout) { ColumnsVisibilityIndex = index };
            foreach (int columnID in index.Keys)
                mCanvasColumns[columnID].RefreshVisibility();
            foreach (CanvasColumn column in mCanvasColumns.Children)
                column.RefreshVisibility();
            RepositionCells(true, true);
        }

        /// <summary>
        /// Shows the rows given, in that order.
        /// </summary>
        public void SetRowsVisibility(List<int> visibleRows)
        {
            var index = new Dictionary<int, int>();
            foreach (int rowID in visibleRows)
                index[rowID] = index.Count;
            mLayoutTrait.ActiveValue = new TableAnnotationLayout(Layout) { RowsVisibilityIndex = index };
            UpdatePageRows();
        }

        /// <summary>
        /// The table's identifier in its document's storage, by which a published file names it.
        /// </summary>
        public uint UniqueID
        {
            get { return Identification.UniqueIdentifier; }
        }

        public List<CanvasColumn> SortedVisibleCanvasColumns()
        {
            List<CanvasColumn> columns = new List<CanvasColumn>();
            foreach (var pair in ColumnsVisibilityIndex.OrderBy(p => p.Value))
            {
                CanvasColumn column = mCanvasColumns[pair.Key];
                if (column != null)
                    columns.Add(column);
            }
            return columns;
        }

        /// <summary>
        /// The rows of the current page in display order; all visible rows when not only the page.
        /// </summary>
        public List<CanvasRow> SortedVisibleCanvasRows(bool currentPageOnly)
        {
            List<CanvasRow> rows = new List<CanvasRow>();
            foreach (var pair in RowsVisibilityIndex.OrderBy(p => p.Value))
            {
                if (currentPageOnly && !IsContainedInCurrentPage(pair.Value))
                    continue;
                CanvasRow row = mCanvasRows[pair.Key];
                if (row != null)
                    rows.Add(row);
            }
            return rows;
        }

        public CanvasCell GetCell(int rowID, int columnID)
        {
            CanvasRow row = mCanvasRows[rowID];
            return row == null ? null : row.GetCell(columnID);
        }

        #endregion

        #region Pages

        /// <summary>
        /// Rows a page holds; zero shows every row on one page.
        /// </summary>
        public int DisplayRowCount
        {
            get { return mDisplayRowCountTrait.ActiveValue; }
            set
            {
                if (mDisplayRowCountTrait.ActiveValue == value)
                    return;
                mDisplayRowCountTrait.ActiveValue = Math.Max(0, value);
                UpdatePageRows();
            }
        }

        public int PageCount
        {
            get
            {
                int count = DisplayRowCount;
                return count <= 0 ? 1 : Math.Max(1, (RowsVisibilityIndex.Count + count - 1) / count);
            }
        }

        /// <summary>
        /// The page shown, from 1; it is kept between the first and the last page.
        /// </summary>
        public int CurrentPage
        {
            get { return Math.Min(Math.Max(1, mPageIndexTrait.ActiveValue), PageCount); }
            set
            {
                int page = Math.Min(Math.Max(1, value), PageCount);
                if (mPageIndexTrait.ActiveValue == page)
                    return;
                mPageIndexTrait.ActiveValue = page;
                UpdatePageRows();
            }
        }

        /// <summary>
        /// Whether the row at this display order is on the current page.
        /// </summary>
        public bool IsContainedInCurrentPage(int index)
        {
            int count = DisplayRowCount;
            if (count <= 0)
                return true;
            int first = (CurrentPage - 1) * count;
            return index >= first && index < first + count;
        }

        /// <summary>
        /// Keeps in CanvasRows the rows of the current page only, and lays the table out again.
        /// </summary>
        private void UpdatePageRows()
        {
            foreach (CanvasRow row in mCanvasRows.Children.ToList())
            {
                if (!IsVisible(row))
                    mCanvasRows.DeleteRow(row.RowID);
            }
            // Asking CanvasRows for a row makes it, attached to the graphics, when it is missing.
            foreach (var pair in RowsVisibilityIndex.Where(p => IsContainedInCurrentPage(p.Value)))
                mCanvasRows.GetRow(pair.Key);
            RepositionCells(true, true);
        }

        #endregion

        #region Layout

        public bool IsUpdating { get; set; }

        public bool IsAttachCells { get; set; }

        public bool IsInRepositionCells { get; set; }

        public bool IsPublishingOffCanvas { get; set; }

        /// <summary>
        /// Where the upper left corner of the table stands in the window.
        /// </summary>
        public Point2d WindowPosition
        {
            get { return mPositionTrait.ActiveValue; }
            set
            {
                if (mPositionTrait.ActiveValue.isEqualTo(value))
                    return;
                mPositionTrait.ActiveValue = value;
            }
        }

        public Point2d OriginalWindowPostion
        {
            get { return mOriginalWindowPosition; }
        }

        public SizeF SizeScale
        {
            get { return mSizeScaleTrait.ActiveValue; }
            set { if (mSizeScaleTrait.ActiveValue != value) mSizeScaleTrait.ActiveValue = value; }
        }

        /// <summary>
        /// The height of the header: as set, or else the tallest title at the table's scale.
        /// </summary>
        public float HeaderHeight
        {
            get
            {
                float height = mHeaderHeightTrait.ActiveValue;
                return height > 0 ? height : MinHeaderHeight * SizeScale.Height;
            }
            set { mHeaderHeightTrait.ActiveValue = value; }
        }

        public float MinHeaderHeight
        {
            get
            {
                int height = MIN_HEADER_HEIGHT;
                foreach (CanvasColumn column in SortedVisibleCanvasColumns())
                    height = Math.Max(height, column.GetTextSize().Height + CELL_PADDING);
                return height;
            }
        }

        /// <summary>
        /// The least width of a column: its title or its widest cell (a picture as the column is made
        /// for it, at its own size).
        /// </summary>
        public float ColumnWidth(int columnID)
        {
            int width = 0;
            CanvasColumn column = mCanvasColumns[columnID];
            if (column != null)
                width = column.GetTextSize().Width + CELL_PADDING;
            foreach (CanvasRow row in mCanvasRows.Children)
            {
                CanvasCell cell = row.GetExistingCell(columnID);
                if (cell != null)
                    width = Math.Max(width, cell.GetMiniSize().Width + (cell.Representor is CanvasCellPreviewDetailViewRepresentor ? 0 : CELL_PADDING));
            }
            return width;
        }

        /// <summary>
        /// The least height of a row: its tallest visible cell (a picture at its own size, as the row
        /// is made for it).
        /// </summary>
        public int RowHeight(int rowID)
        {
            int height = MIN_HEADER_HEIGHT;
            CanvasRow row = mCanvasRows.GetExistingRow(rowID);
            if (row == null)
                return height;
            foreach (int columnID in ColumnsVisibilityIndex.Keys)
            {
                CanvasCell cell = row.GetExistingCell(columnID);
                if (cell != null)
                    height = Math.Max(height, cell.GetMiniSize().Height + (cell.Representor is CanvasCellPreviewDetailViewRepresentor ? 0 : CELL_PADDING));
            }
            return height;
        }

        public float ScaledWidth
        {
            get { return SortedVisibleCanvasColumns().Sum(column => column.Width); }
        }

        public float ScaledHeight
        {
            get { return HeaderHeight + SortedVisibleCanvasRows(true).Sum(row => row.Height); }
        }

        /// <summary>
        /// The rectangle the table covers in the window, from its upper left corner.
        /// </summary>
        public BoundingBox2d BoundingBox
        {
            get { return new BoundingBox2d(WindowPosition, new Point2d(WindowPosition.x + ScaledWidth, WindowPosition.y + ScaledHeight)); }
        }

        /// <summary>
        /// The size the table has at SizeScale 1, counted as the shown size is.
        /// </summary>
        public float OriginalWidth
        {
            get { return ScaledWidth / SizeScale.Width; }
        }

        public float OriginalHeight
        {
            get { return ScaledHeight / SizeScale.Height; }
        }

        public float MinWidth
        {
            get { return SortedVisibleCanvasColumns().Sum(column => column.MinWidth); }
        }

        public float MinHeight
        {
            get { return MinHeaderHeight + SortedVisibleCanvasRows(true).Sum(row => (float)row.MinHeight); }
        }

        /// <summary>
        /// The window position as a point of the window plane.
        /// </summary>
        public Point3d Position
        {
            get { return new Point3d(WindowPosition.x, WindowPosition.y, 0); }
        }

        /// <summary>
        /// Places the header titles and the cells at points of the window, from the table's window
        /// position: columns side by side in display order, rows of the current page below the
        /// header. While the size is being changed piece by piece nothing is placed unless forced;
        /// with updating, the graphics follow.
        /// </summary>
        public void RepositionCells(bool forceReposition, bool updateGraphics)
        {
            // While the rows are being made their heights change; the constructor places them all
            // once made.
            if ((IsInRepositionCells && !forceReposition) || mCanvasRows == null)
                return;
            bool wasUpdating = IsUpdating;
            IsUpdating = updateGraphics && GraphicsCache != null;
            double x = WindowPosition.x;
            foreach (CanvasColumn column in SortedVisibleCanvasColumns())
            {
                column.Position = new Point2d(x, WindowPosition.y);
                column.UpdateSize();
                x += column.Width;
            }
            double y = WindowPosition.y + HeaderHeight;
            foreach (CanvasRow row in SortedVisibleCanvasRows(true))
            {
                row.Position = new Point2d(WindowPosition.x, y);
                foreach (CanvasCell cell in row.Cells)
                    cell.UpdateSize();
                y += row.Height;
            }
            if (IsUpdating)
                UpdateGraphics(UpdateFlags.LineFormat);
            IsUpdating = wasUpdating;
        }

        /// <summary>
        /// Takes the width and height of the thumbnail columns and rows from the thumbnail
        /// settings.
        /// </summary>
        public void UpdateLayoutWithThumbnailProperty()
        {
            foreach (CanvasColumn column in mCanvasColumns.Children)
            {
                if (column.ViewColumn != null && column.ViewColumn.IsThumbnail)
                    column.Width = Math.Max(ThumbnailProperties.Width, column.GetTextSize().Width);
            }
            foreach (CanvasRow row in mCanvasRows.Children)
            {
                if (row.ViewRow != null && row.ViewRow.HasThumbnail())
                    row.Height = ThumbnailProperties.Height;
            }
            RepositionCells(true, true);
        }

        /// <summary>
        /// The column and row under a point of the window; null outside the table.
        /// </summary>
        public HitTestInfo HitTest(Point2d windowPoint)
        {
            double x = windowPoint.x - WindowPosition.x;
            double y = windowPoint.y - WindowPosition.y;
            if (x < 0 || y < 0 || x > ScaledWidth || y > ScaledHeight)
                return null;
            var info = new HitTestInfo();
            float left = 0;
            foreach (CanvasColumn column in SortedVisibleCanvasColumns())
            {
                if (x >= left && x <= left + column.Width)
                {
                    info.CanvasColumn = column;
                    break;
                }
                left += column.Width;
            }
            float top = HeaderHeight;
            foreach (CanvasRow row in SortedVisibleCanvasRows(true))
            {
                if (y >= top && y <= top + row.Height)
                {
                    info.CanvasRow = row;
                    break;
                }
                top += row.Height;
            }
            return info;
        }

        /// <summary>
        /// What lies under a point of a table.
        /// </summary>
        public class HitTestInfo
        {
            public CanvasColumn CanvasColumn { get; set; }

            public CanvasRow CanvasRow { get; set; }
        }

        #endregion

        #region Look

        public Color FillColor
        {
            get { return mFillColorTrait.ActiveValue; }
            set { if (mFillColorTrait.ActiveValue != value) mFillColorTrait.ActiveValue = value; }
        }

        public Color LineColor
        {
            get { return mLineColorTrait.ActiveValue; }
            set { if (mLineColorTrait.ActiveValue != value) mLineColorTrait.ActiveValue = value; }
        }

        public float LineWeight
        {
            get { return mLineWeightTrait.ActiveValue; }
            set { if (mLineWeightTrait.ActiveValue != value) mLineWeightTrait.ActiveValue = value; }
        }

        public bool AlwaysOnTop
        {
            get { return mAlwaysOnTopTrait.ActiveValue; }
            set { if (mAlwaysOnTopTrait.ActiveValue != value) mAlwaysOnTopTrait.ActiveValue = value; }
        }

        public float HaloGap
        {
            get { return mHaloGapTrait.ActiveValue; }
            set { if (mHaloGapTrait.ActiveValue != value) mHaloGapTrait.ActiveValue = value; }
        }

        /// <summary>
        /// Whether a publication shows the table beside the picture instead of on it.
        /// </summary>
        public bool PublishOffCanvas
        {
            get { return mPublishOffCanvasTrait.ActiveValue; }
            set
            {
                if (mPublishOffCanvasTrait.ActiveValue == value)
                    return;
                mPublishOffCanvasTrait.ActiveValue = value;
                if (PlugIn.PlugIn.gTableAnnotationEvents != null)
                    PlugIn.PlugIn.gTableAnnotationEvents.FireTableAnnotationPublishOffCanvas(new AnnotationEventContexts(Application, this, Document, this));
            }
        }

        /// <summary>
        /// The rich text whose font, size, colour and style the text of the table takes.
        /// </summary>
        public string RTFString
        {
            get { return Layout.RTFString; }
            set
            {
                if (Layout.RTFString == value)
                    return;
                mLayoutTrait.ActiveValue = new TableAnnotationLayout(Layout) { RTFString = value };
                RepositionCells(true, true);
            }
        }

        /// <summary>
        /// Where the text stands in its cells, one of nine from 0 (top left) to 8 (bottom right).
        /// </summary>
        public int TextAlignment
        {
            get { return Layout.TextAlignment; }
            set
            {
                if (Layout.TextAlignment == value)
                    return;
                mLayoutTrait.ActiveValue = new TableAnnotationLayout(Layout) { TextAlignment = value };
                RepositionCells(true, true);
            }
        }

        #region INavigatableObject

        public Point2d ShowPosition
        {
            get { return WindowPosition; }
        }

        public float CurrentWidth
        {
            get { return ScaledWidth; }
        }

        public float CurrentHeight
        {
            get { return ScaledHeight; }
        }

        #endregion

        /// <summary>
        /// The picture of the component of a row: the one its cell shows, or else a new one.
        /// </summary>
        public Bitmap GetPreviewImage(int viewRowID)
        {
            CanvasRow row = mCanvasRows[viewRowID];
            if (row != null && TableView.ThumbnailColumn != null)
            {
                CanvasCellPreviewDetailViewRepresentor representor = row.GetCell(TableView.ThumbnailColumn.ColumnID)?.Representor as CanvasCellPreviewDetailViewRepresentor;
                if (representor != null && representor.PreviewImage != null)
                    return representor.PreviewImage;
            }
            ViewRow viewRow = TableView.GetRow(viewRowID, true);
            return viewRow == null ? null : viewRow.GetThumbnail();
        }

        public TableAnnotationThumbnailProperties ThumbnailProperties
        {
            get { return mThumbnailPropertiesTrait.ActiveValue; }
            set { mThumbnailPropertiesTrait.ActiveValue = value; }
        }

        public Guid HaloOcclusionGroupID
        {
            get { return mHaloOcclusionGroupID; }
        }

        /// <summary>
        /// The colour of the text of the table.
        /// </summary>
        public Color FontColor
        {
            get { return RTFConvertor.GetFontColor(Layout.RTFString); }
        }

        /// <summary>
        /// Gives a text of the table the font of the table and its alignment, one of nine: left,
        /// centre or right, in the top, middle or bottom of its cell.
        /// </summary>
        public void SetFontStyle(Text text)
        {
            string rtf = Layout.RTFString;
            if (!string.IsNullOrEmpty(rtf))
            {
                text.Typeface = RTFConvertor.GetFontName(rtf);
                text.FontSize = (int)RTFConvertor.GetFontSize(rtf);
                text.Color = RTFConvertor.GetFontColor(rtf);
                FontStyle style = RTFConvertor.GetFontStyle(rtf);
                text.Bold = (style & FontStyle.Bold) != 0;
                text.Italic = (style & FontStyle.Italic) != 0;
                text.Underline = (style & FontStyle.Underline) != 0;
            }
            int alignment = Layout.TextAlignment;
            text.Alignment = alignment % 3 == 0 ? Text.TextAlignment.Left : alignment % 3 == 1 ? Text.TextAlignment.Center : Text.TextAlignment.Right;
            text.VerticalAlignment = alignment / 3 == 0 ? Text.VerticalTextAlignment.Top : alignment / 3 == 1 ? Text.VerticalTextAlignment.Center : Text.VerticalTextAlignment.Bottom;
        }

        #endregion

        #region Annotation

        public override Annotation CloneForCopy(bool isTransient)
        {
            return new TableAnnotation(this, isTransient) { DisplayName = DefaultNameGenerator.GetCopyDefaultName(Owner.Annotations, DisplayName) };
        }

        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return TableAnnotationGraphicsFactory.Instance; }
        }

        string IActionOwner.DisplayName
        {
            get { return DisplayName; }
        }

        Bitmap IActionOwner.DisplayImage
        {
            get { return PlugIn.Statics.IconTable; }
        }

        public override TraitDictionary Traits
        {
            get
            {
                TraitDictionary traits = base.Traits;
                foreach (ITrait trait in new ITrait[] { mLayoutTrait, mFillColorTrait, mLineColorTrait, mLineWeightTrait,
                    mAlwaysOnTopTrait, mPublishOffCanvasTrait, mPositionTrait, mHeaderHeightTrait, mSizeScaleTrait,
                    mThumbnailPropertiesTrait, mPageIndexTrait, mDisplayRowCountTrait, mHaloGapTrait })
                {
                    if (trait != null && !traits.Contains(trait.Type))
                        traits.Add(trait);
                }
                return traits;
            }
        }

        /// <summary>
        /// Lays the table out again and redraws after a change of its look or place.
        /// </summary>
        public override void OnTraitChanged(TraitChangedContext context)
        {
            base.OnTraitChanged(context);
            if (context.Timing != ValueChangedTiming.After || mCanvasRows == null)
                return;
            ITraitType type = context.Trait.Type;
            if (type == mPositionTrait.Type)
            {
                // The lines and fill move with the table; its columns and rows are placed again.
                UpdateGraphics(UpdateFlags.Position);
                RepositionCells(false, true);
            }
            else if (type == mAlwaysOnTopTrait.Type)
            {
                UpdateGraphics(UpdateFlags.AlwaysOnTop);
            }
            else if (type == mFillColorTrait.Type || type == mLineColorTrait.Type || type == mLineWeightTrait.Type || type == mHaloGapTrait.Type)
            {
                UpdateGraphics(UpdateFlags.LineFormat);
            }
            else if (type == mSizeScaleTrait.Type || type == mHeaderHeightTrait.Type || type == mLayoutTrait.Type)
            {
                // The layout says which rows are shown: the rows of the page follow it (not while a
                // row is being made).
                if (type == mLayoutTrait.Type && !IsInRepositionCells)
                    UpdatePageRows();
                else
                    RepositionCells(false, true);
                if (type == mLayoutTrait.Type && PlugIn.PlugIn.gTableAnnotationEvents != null)
                    PlugIn.PlugIn.gTableAnnotationEvents.FireTableAnnotatiOnLayOutChange(new AnnotationEventContexts(Application, this, Document, this));
            }
        }

        protected override void _StorageStateChangedToDeleted()
        {
            mCanvasRows._StorageChangeState(StorageObjectStates.Deleted);
            mCanvasColumns._StorageChangeState(StorageObjectStates.Deleted);
            base._StorageStateChangedToDeleted();
        }

        protected override void _StorageStateChangedFromDeleted()
        {
            base._StorageStateChangedFromDeleted();
            mCanvasRows._StorageChangeState(StorageObjectStates.None);
            mCanvasColumns._StorageChangeState(StorageObjectStates.None);
        }

        #endregion

        #region Storage

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("Annotation");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveHandle("TableView", mTableView);
            context.CurrentStream.SaveStorageObject("CanvasRows", mCanvasRows);
            context.CurrentStream.SaveStorageObject("CanvasColumns", mCanvasColumns);
            context.CurrentStream.SavePoint2d("OriginalWindowPosition", mOriginalWindowPosition);
            context.CurrentStream.SaveTrait("Layout", mLayoutTrait);
            context.CurrentStream.SaveTrait("FillColor", mFillColorTrait);
            context.CurrentStream.SaveTrait("LineColor", mLineColorTrait);
            context.CurrentStream.SaveTrait("LineWeight", mLineWeightTrait);
            context.CurrentStream.SaveTrait("AlwaysOnTop", mAlwaysOnTopTrait);
            context.CurrentStream.SaveTrait("PublishOffCanvas", mPublishOffCanvasTrait);
            context.CurrentStream.SaveTrait("Position", mPositionTrait);
            context.CurrentStream.SaveTrait("HeaderHeight", mHeaderHeightTrait);
            context.CurrentStream.SaveTrait("SizeScale", mSizeScaleTrait);
            context.CurrentStream.SaveTrait("ThumbnailProperties", mThumbnailPropertiesTrait);
            context.CurrentStream.SaveTrait("PageIndex", mPageIndexTrait);
            context.CurrentStream.SaveTrait("DisplayRowCount", mDisplayRowCountTrait);
            context.CurrentStream.SaveTrait("HaloGap", mHaloGapTrait);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("Annotation");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadHandle("TableView", out mTableView);
            context.CurrentStream.LoadStorageObject("CanvasRows", out mCanvasRows);
            context.CurrentStream.LoadStorageObject("CanvasColumns", out mCanvasColumns);
            context.CurrentStream.LoadPoint2d("OriginalWindowPosition", out mOriginalWindowPosition);
            context.CurrentStream.LoadTrait("Layout", out mLayoutTrait);
            context.CurrentStream.LoadTrait("FillColor", out mFillColorTrait);
            context.CurrentStream.LoadTrait("LineColor", out mLineColorTrait);
            context.CurrentStream.LoadTrait("LineWeight", out mLineWeightTrait);
            context.CurrentStream.LoadTrait("AlwaysOnTop", out mAlwaysOnTopTrait);
            context.CurrentStream.LoadTrait("PublishOffCanvas", out mPublishOffCanvasTrait);
            context.CurrentStream.LoadTrait("Position", out mPositionTrait);
            context.CurrentStream.LoadTrait("HeaderHeight", out mHeaderHeightTrait);
            context.CurrentStream.LoadTrait("SizeScale", out mSizeScaleTrait);
            context.CurrentStream.LoadTrait("ThumbnailProperties", out mThumbnailPropertiesTrait);
            context.CurrentStream.LoadTrait("PageIndex", out mPageIndexTrait);
            context.CurrentStream.LoadTrait("DisplayRowCount", out mDisplayRowCountTrait);
            context.CurrentStream.LoadTrait("HaloGap", out mHaloGapTrait);
        }

        #endregion
    }
}
