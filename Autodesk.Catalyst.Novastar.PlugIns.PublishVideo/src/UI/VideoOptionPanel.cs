/*
 * Builds the video publisher's option controls in rows 26 pixels apart and moves their values
 * between the controls, VideoPublishOptions and the cached settings. The constructor passes a
 * running y through each row. UpdateOptions reads the controls into the options. SaveSettings and
 * LoadSettings round-trip the type by enum name, the location as two booleans, and the rest as
 * strings and booleans. Validation always passes and there is nothing to revert.
 */
using System;
using System.Windows.Forms;
using Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.Properties;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.UI
{
    /// <summary>
    /// The video publisher's part of the publish dialog: the file type, where it goes, its size and
    /// quality.
    /// </summary>
    public class VideoOptionPanel : UserControl, IOptionPanel
    {
        /// <summary>
        /// Holds VideoType values themselves rather than text, so the selected item casts straight
        /// to the enum.
        /// </summary>
        private readonly ComboBox mVideoType = new ComboBox();
        /// <summary>
        /// The three location buttons share this panel as their container, so checking one unchecks
        /// the others.
        /// </summary>
        private readonly RadioButton mLocal = new RadioButton();
        private readonly RadioButton mYouTube = new RadioButton();
        private readonly RadioButton mFacebook = new RadioButton();
        private readonly NumericUpDown mWidth = new NumericUpDown();
        private readonly NumericUpDown mHeight = new NumericUpDown();
        private readonly CheckBox mUsePublishArea = new CheckBox();
        private readonly ComboBox mQuality = new ComboBox();
        private readonly CheckBox mScaleAnnotations = new CheckBox();
        private readonly CheckBox mDisplayFileInViewer = new CheckBox();

        public VideoOptionPanel()
        {
            int y = 4;
            AddRow(Resources.VideoType, mVideoType, ref y);
            mVideoType.DropDownStyle = ComboBoxStyle.DropDownList;
            mVideoType.Items.AddRange(new object[] { VideoType.AVI, VideoType.WMV, VideoType.MP4 });
            mVideoType.SelectedIndex = 0;

            Label location = new Label { Text = Resources.Location, Left = 4, Top = y, Width = 120 };
            mLocal.Text = Resources.LocationLocal;
            mYouTube.Text = Resources.LocationYouTube;
            mFacebook.Text = Resources.LocationFacebook;
            mLocal.SetBounds(130, y, 100, 20);
            mYouTube.SetBounds(230, y, 90, 20);
            mFacebook.SetBounds(320, y, 90, 20);
            mLocal.Checked = true;
            Controls.AddRange(new Control[] { location, mLocal, mYouTube, mFacebook });
            y += 26;

            Label size = new Label { Text = Resources.VideoSize, Left = 4, Top = y, Width = 120 };
            // Minimum and Maximum come before Value, because 640 is above a new NumericUpDown's
            // default maximum of 100 and setting it first would throw.
            foreach (NumericUpDown box in new[] { mWidth, mHeight })
            {
                box.Minimum = 16;
                box.Maximum = 4096;
            }
            mWidth.SetBounds(130, y, 70, 20);
            mHeight.SetBounds(210, y, 70, 20);
            mWidth.Value = 640;
            mHeight.Value = 480;
            mUsePublishArea.Text = Resources.UsePublishArea;
            mUsePublishArea.SetBounds(290, y, 140, 20);
            // The size boxes are disabled while the publish area is used, including when
            // LoadSettings changes the box.
            mUsePublishArea.CheckedChanged += delegate { mWidth.Enabled = mHeight.Enabled = !mUsePublishArea.Checked; };
            Controls.AddRange(new Control[] { size, mWidth, mHeight, mUsePublishArea });
            y += 26;

            AddRow(Resources.Quality, mQuality, ref y);
            mQuality.DropDownStyle = ComboBoxStyle.DropDownList;
            mQuality.Items.AddRange(new object[] { Resources.QualityLow, Resources.QualityMedium, Resources.QualityHigh });
            // The quality items follow the order of VideoQuality, because the index is cast to the
            // enum in UpdateOptions and the enum is cast to the index here.
            mQuality.SelectedIndex = (int)VideoQuality.Medium;

            mScaleAnnotations.Text = Resources.ScaleAnnotations;
            mScaleAnnotations.SetBounds(4, y, 300, 20);
            y += 26;
            mDisplayFileInViewer.Text = Resources.DisplayFileInViewer;
            mDisplayFileInViewer.SetBounds(4, y, 300, 20);
            mDisplayFileInViewer.Checked = true;
            Controls.AddRange(new Control[] { mScaleAnnotations, mDisplayFileInViewer });
        }

        /// <summary>
        /// Puts a label at the left and the control beside it at 150 by 20, then moves y down one
        /// row.
        /// </summary>
        private void AddRow(string text, Control control, ref int y)
        {
            Controls.Add(new Label { Text = text, Left = 4, Top = y, Width = 120 });
            control.SetBounds(130, y, 150, 20);
            Controls.Add(control);
            y += 26;
        }

        public Control Control
        {
            get { return this; }
        }

        public void UpdateOptions(PublishOptions options)
        {
            VideoPublishOptions videoOptions = (VideoPublishOptions)options;
            videoOptions.VideoType = (VideoType)mVideoType.SelectedItem;
            // YouTube wins over Facebook, and Local is the fallback when neither is checked.
            videoOptions.LocationType = mYouTube.Checked ? LocationType.YouTube : mFacebook.Checked ? LocationType.Facebook : LocationType.Local;
            videoOptions.VideoWidth = (int)mWidth.Value;
            videoOptions.VideoHeight = (int)mHeight.Value;
            videoOptions.UsePublishArea = mUsePublishArea.Checked;
            videoOptions.VideoQuality = (VideoQuality)mQuality.SelectedIndex;
            videoOptions.ScaleAnnotations = mScaleAnnotations.Checked;
            videoOptions.DisplayFileInViewer = mDisplayFileInViewer.Checked;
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
            // Saved by the enum member's name, which Enum.Parse turns back into the value in
            // LoadSettings.
            settings.SaveString("VideoType", mVideoType.SelectedItem.ToString());
            settings.SaveBoolean("YouTube", mYouTube.Checked);
            settings.SaveBoolean("Facebook", mFacebook.Checked);
            settings.SaveString("Width", mWidth.Value.ToString());
            settings.SaveString("Height", mHeight.Value.ToString());
            settings.SaveBoolean("UsePublishArea", mUsePublishArea.Checked);
            settings.SaveString("Quality", mQuality.SelectedIndex.ToString());
            settings.SaveBoolean("ScaleAnnotations", mScaleAnnotations.Checked);
            settings.SaveBoolean("DisplayFileInViewer", mDisplayFileInViewer.Checked);
        }

        public void LoadSettings(CachedSettings settings)
        {
            if (!settings.HasSettings)
            {
                return;
            }
            // A stored name that is not a VideoType member makes Enum.Parse throw.
            mVideoType.SelectedItem = Enum.Parse(typeof(VideoType), settings.LoadString("VideoType"));
            mYouTube.Checked = settings.LoadBoolean("YouTube");
            mFacebook.Checked = settings.LoadBoolean("Facebook");
            // Local is derived rather than stored: it is checked exactly when neither other button
            // is.
            mLocal.Checked = !mYouTube.Checked && !mFacebook.Checked;
            // A stored size outside 16 to 4096 or a quality index outside the three items makes
            // these setters throw.
            mWidth.Value = decimal.Parse(settings.LoadString("Width"));
            mHeight.Value = decimal.Parse(settings.LoadString("Height"));
            mUsePublishArea.Checked = settings.LoadBoolean("UsePublishArea");
            mQuality.SelectedIndex = int.Parse(settings.LoadString("Quality"));
            mScaleAnnotations.Checked = settings.LoadBoolean("ScaleAnnotations");
            mDisplayFileInViewer.Checked = settings.LoadBoolean("DisplayFileInViewer");
        }
    }
}
