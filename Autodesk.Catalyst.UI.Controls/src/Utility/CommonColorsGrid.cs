/*
 * Draws a grid of 216 clickable color cells, one Label per color, and reports the color the user
 * clicks. The constructor builds the color list once. Every size change recomputes the cell size
 * and the offsets that center the grid, then rebuilds all the labels. A click stores the cell's
 * back color in Color and raises OnColorPicked. Until the control first gets a size large enough
 * for a cell, no labels exist.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Autodesk.Catalyst.UI.Controls.Utility
{
    public class CommonColorsGrid : UserControl
    {
        private const int COLOR_RANGE = 6;   // Associated with 6 levels of colors for red, green, and blue.
        /// <summary>
        /// 216 colors, laid out as 24 columns by 9 rows.
        /// </summary>
        private const int MAX_COLOR_COUNT = COLOR_RANGE * COLOR_RANGE * COLOR_RANGE;
        private const int GRID_COLUMN = 24;  // Associated with number of columns in 216-color choice palette.
        private const int GRID_BORDER = 1;

        private System.ComponentModel.IContainer components;
        private ToolTip mToolTip;

        private Size mCellSize;
        private int mGridLeft, mGridTop;

        private List<Color> mColors = new List<Color>();
        private Color mColor = Color.Empty;

        public event ColorPickedHandler OnColorPicked;

        public CommonColorsGrid()
        {
            // More initializations.
            InitializeComponent();

            // Produces 216 common colors.
            InitializeColors();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // mToolTip
            // 
            this.mToolTip.AutomaticDelay = 100;
            this.mToolTip.AutoPopDelay = 5000;
            this.mToolTip.InitialDelay = 100;
            this.mToolTip.ReshowDelay = 20;
            // 
            // CommonColorsGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "CommonColorsGrid";
            this.Size = new System.Drawing.Size(0, 0);
            this.ResumeLayout(false);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Grid position will change accordingly as the control resizes.
            int gridWidth = this.Size.Width / GRID_COLUMN - GRID_BORDER;
            // Each cell gets an equal share of the width or height, minus one pixel of border,
            // using integer division. Example: a 240 by 100 control gives cells 240/24 - 1 = 9
            // wide and 100/9 - 1 = 10 high.
            int gridHeight = this.Size.Height / (MAX_COLOR_COUNT / GRID_COLUMN) - GRID_BORDER;

            // When the control is too small for even a one-pixel cell, the existing labels and
            // layout are kept.
            if (gridWidth <= 0 || gridHeight <= 0)
                return;

            mCellSize = new Size(gridWidth, gridHeight);
            // Leftover pixels are split evenly to center the grid. Example: width 250 gives
            // 9-pixel cells and (250 - 24*10)/2 = 5 pixels on the left.
            mGridLeft = (this.Size.Width - GRID_COLUMN * (gridWidth + GRID_BORDER)) / 2;
            mGridTop = (this.Size.Height - (MAX_COLOR_COUNT / GRID_COLUMN) * (gridHeight + GRID_BORDER)) / 2;

            // Redo the grid for the updated sizes.
            PopulateGrid();
        }

        /// <summary>
        /// Color.Empty until a cell is clicked.
        /// </summary>
        public Color Color
        {
            get 
            { 
                return mColor;
            }
        }

        private void InitializeColors()
        {
            mColors.Clear();

            // As of now, 216-color choice palette is created.
            double step = 255.0 / 5.0;
            // The levels are 0, 51, 102, 153, 204 and 255, and blue varies fastest, so a color's
            // index is red*36 + green*6 + blue. Example: index 37 is red 1, green 0, blue 1,
            // giving (51, 0, 51).
            for (int red = 0; red < COLOR_RANGE; red++)
            {
                for (int green = 0; green < COLOR_RANGE; green++)
                {
                    for (int blue = 0; blue < COLOR_RANGE; blue++)
                    {
                        Color color = Color.FromArgb(255, (int)(red * step), (int)(green * step), (int)(blue * step));
                        mColors.Add(color);
                    }
                }
            }
        }

        private void PopulateGrid()
        {
            if (mColors.Count < 1)
                return;

            // Each resize rebuilds all 216 labels, so the old ones are taken off the control
            // and disposed first.
            mToolTip.RemoveAll();
            for (int i = this.Controls.Count - 1; i >= 0; i--)
                this.Controls[i].Dispose();
            this.Controls.Clear();
            var converter = new System.Drawing.ColorConverter();
            // Populate the grid of labels.
            for (int index = 0; index < MAX_COLOR_COUNT; index++)
            {
                // Row-major placement. Example: index 30 lands in row 1, column 6, at left +
                // 6*(w+1) and top + h + 1.
                int row = index / GRID_COLUMN;
                int column = index % GRID_COLUMN;

                Color color = mColors[index];
                Point point = new Point(mGridLeft + column * (mCellSize.Width + GRID_BORDER),
                                        mGridTop + row * (mCellSize.Height + GRID_BORDER));

                Label label = new Label();
                label.BackColor = color;
                label.Location = point;
                // The color's name is turned into a "#" string and parsed back. A cell gets a
                // tooltip, showing the parsed name, only when the parsed color reports
                // IsNamedColor.
                var strColor = "#" + color.Name;
                System.Drawing.Color newColor = (System.Drawing.Color)converter.ConvertFromString(strColor);
                if (newColor.IsNamedColor)
                {
                    strColor = newColor.Name;
                    mToolTip.SetToolTip(label, strColor);
                }
                label.BorderStyle = BorderStyle.FixedSingle;
                label.Cursor = Cursors.Hand;
                label.FlatStyle = FlatStyle.Popup;
                label.Size = mCellSize;
                label.Click += new EventHandler(cell_Click);
                this.Controls.Add(label);
            }
        }

        private void cell_Click(object sender, EventArgs e)
        {
            // Senders that are not labels are ignored. The event is raised only when it has a
            // subscriber, since invoking a null delegate would throw.
            Label label = sender as Label;

            if (label == null)
                return;

            mColor = label.BackColor;

            if (OnColorPicked != null)
            {
                OnColorPicked(new ColorPickedEventArgs(mColor));
            }            
        }
    }
}
