/*
 * Builds the web site publisher's option controls at fixed coordinates and moves their values
 * between the controls, FlashPublishOptions and the cached settings. UpdateOptions copies the
 * control values into the options, and SaveSettings and LoadSettings round-trip them as strings
 * and booleans. Checking the publish area box turns the width and height boxes off. Validation
 * always passes and there is nothing to revert.
 */
using System.Windows.Forms;
using Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Properties;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.UI
{
    /// <summary>
    /// The web site publisher's part of the publish dialog: the video's size and quality.
    /// </summary>
    public class FlashOptionPanel : UserControl, IOptionPanel
    {
        /// <summary>
        /// Minimum and Maximum are set before Value in the initializer; setting 640 first would
        /// throw against the control's default maximum of 100.
        /// </summary>
        private readonly NumericUpDown mWidth = new NumericUpDown { Minimum = 16, Maximum = 4096, Value = 640 };
        private readonly NumericUpDown mHeight = new NumericUpDown { Minimum = 16, Maximum = 4096, Value = 480 };
        private readonly CheckBox mUsePublishArea = new CheckBox();
        private readonly ComboBox mQuality = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckBox mScaleAnnotations = new CheckBox();
        private readonly CheckBox mDisplayFileInViewer = new CheckBox { Checked = true };

        public FlashOptionPanel()
        {
            Controls.Add(new Label { Text = Resources.VideoSize, Left = 4, Top = 4, Width = 120 });
            mWidth.SetBounds(130, 4, 70, 20);
            mHeight.SetBounds(210, 4, 70, 20);
            mUsePublishArea.Text = Resources.UsePublishArea;
            mUsePublishArea.SetBounds(290, 4, 140, 20);
            // The size boxes are disabled while the publish area is used; the handler also runs
            // when LoadSettings changes the box.
            mUsePublishArea.CheckedChanged += delegate { mWidth.Enabled = mHeight.Enabled = !mUsePublishArea.Checked; };
            Controls.Add(new Label { Text = Resources.Quality, Left = 4, Top = 30, Width = 120 });
            mQuality.SetBounds(130, 30, 150, 20);
            mQuality.Items.AddRange(new object[] { Resources.QualityLow, Resources.QualityMedium, Resources.QualityHigh });
            // The items follow the order of VideoQuality, because the index is cast to and from
            // the enum here and in UpdateOptions; reordering either one breaks the mapping.
            mQuality.SelectedIndex = (int)VideoQuality.Medium;
            mScaleAnnotations.Text = Resources.ScaleAnnotations;
            mScaleAnnotations.SetBounds(4, 56, 300, 20);
            mDisplayFileInViewer.Text = Resources.DisplayFileInViewer;
            mDisplayFileInViewer.SetBounds(4, 82, 300, 20);
            Controls.AddRange(new Control[] { mWidth, mHeight, mUsePublishArea, mQuality, mScaleAnnotations, mDisplayFileInViewer });
        }

        public Control Control
        {
            get { return this; }
        }

        public void UpdateOptions(PublishOptions options)
        {
            FlashPublishOptions flashOptions = (FlashPublishOptions)options;
            flashOptions.VideoWidth = (int)mWidth.Value;
            flashOptions.VideoHeight = (int)mHeight.Value;
            flashOptions.UsePublishArea = mUsePublishArea.Checked;
            flashOptions.VideoQuality = (VideoQuality)mQuality.SelectedIndex;
            flashOptions.ScaleAnnotations = mScaleAnnotations.Checked;
            flashOptions.DisplayFileInViewer = mDisplayFileInViewer.Checked;
        }

        public bool ValidateOptions()
        {
            return true;
        }

        public void RevertInvalidOptions()
        {
        }

        public void SaveSettings(CachedSettings settings)
        {
            // Decimals are saved as text in the current culture and parsed back the same way in
            // LoadSettings.
            settings.SaveString("Width", mWidth.Value.ToString());
            settings.SaveString("Height", mHeight.Value.ToString());
            settings.SaveBoolean("UsePublishArea", mUsePublishArea.Checked);
            settings.SaveString("Quality", mQuality.SelectedIndex.ToString());
            settings.SaveBoolean("ScaleAnnotations", mScaleAnnotations.Checked);
            settings.SaveBoolean("DisplayFileInViewer", mDisplayFileInViewer.Checked);
        }

        public void LoadSettings(CachedSettings settings)
        {
            // With nothing saved, the constructor's defaults stay.
            if (!settings.HasSettings)
            {
                return;
            }
            // A stored size outside 16 to 4096 or a quality index outside the three items makes
            // these setters throw, and text that does not parse makes Parse throw.
            mWidth.Value = decimal.Parse(settings.LoadString("Width"));
            mHeight.Value = decimal.Parse(settings.LoadString("Height"));
            mUsePublishArea.Checked = settings.LoadBoolean("UsePublishArea");
            mQuality.SelectedIndex = int.Parse(settings.LoadString("Quality"));
            mScaleAnnotations.Checked = settings.LoadBoolean("ScaleAnnotations");
            mDisplayFileInViewer.Checked = settings.LoadBoolean("DisplayFileInViewer");
        }
    }
}
