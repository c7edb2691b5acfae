using System;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Interfaces.PartsList;

namespace Autodesk.Catalyst.UI.Controls.Dialog
{
    /// <summary>
    /// Edits the thumbnails of a parts list: their width and height with the unit of each, and
    /// the view they are taken from. OK takes only sizes that are whole numbers above zero.
    /// </summary>
    public class ThumbnailPropertiesDialog : CommonDialog
    {
        private IThumbnailProperties mProperties;
        private TextBox mWidth;
        private TextBox mHeight;
        private ComboBox mWidthUnit;
        private ComboBox mHeightUnit;
        private ComboBox mView;

        public ThumbnailPropertiesDialog(IThumbnailProperties properties)
        {
            mProperties = properties;
            Text = Properties.Resources.ThumbnailPropertiesTooltip;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(260, 130);

            string[] units = { Properties.Resources.ScreenUnitPixels, Properties.Resources.ScreenUnitInch };
            string[] views = { Properties.Resources.HomeViewType, Properties.Resources.TopViewType, Properties.Resources.BottomViewType,
                               Properties.Resources.NorthViewType, Properties.Resources.SouthViewType, Properties.Resources.EastViewType,
                               Properties.Resources.WestViewType, Properties.Resources.CameraViewNorthEast, Properties.Resources.CameraViewNorthWest,
                               Properties.Resources.CameraViewSouthEast, Properties.Resources.CameraViewSouthWest };
            mWidth = new TextBox { Location = new Point(12, 12), Width = 100, Text = properties.Width.ToString() };
            mWidthUnit = new ComboBox { Location = new Point(120, 12), Width = 128, DropDownStyle = ComboBoxStyle.DropDownList };
            mHeight = new TextBox { Location = new Point(12, 40), Width = 100, Text = properties.Height.ToString() };
            mHeightUnit = new ComboBox { Location = new Point(120, 40), Width = 128, DropDownStyle = ComboBoxStyle.DropDownList };
            mView = new ComboBox { Location = new Point(12, 68), Width = 236, DropDownStyle = ComboBoxStyle.DropDownList };
            mWidthUnit.Items.AddRange(units);
            mHeightUnit.Items.AddRange(units);
            mView.Items.AddRange(views);
            mWidthUnit.SelectedIndex = (int)properties.WidthScreenUnit;
            mHeightUnit.SelectedIndex = (int)properties.HeightScreenUnit;
            mView.SelectedIndex = (int)properties.ViewType;

            Button okButton = new Button { Text = "OK", Location = new Point(92, 98) };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(173, 98) };
            okButton.Click += okButton_Click;
            Controls.AddRange(new Control[] { mWidth, mWidthUnit, mHeight, mHeightUnit, mView, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            int width;
            int height;
            if (!int.TryParse(mWidth.Text, out width) || !int.TryParse(mHeight.Text, out height) || width <= 0 || height <= 0)
            {
                MessageBox.Show(this, Properties.Resources.ThumbnailPropertyDialogSizeErrorText, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            mProperties.Width = width;
            mProperties.Height = height;
            mProperties.WidthScreenUnit = (ScreenUnit)mWidthUnit.SelectedIndex;
            mProperties.HeightScreenUnit = (ScreenUnit)mHeightUnit.SelectedIndex;
            mProperties.ViewType = (ViewType)mView.SelectedIndex;
            DialogResult = DialogResult.OK;
        }
    }
}
