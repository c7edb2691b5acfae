/*
 * Shows the first dialog of every publish command and keeps a PublishOptions object in step with
 * the user's choices. Content radio buttons write to the options as they change and raise
 * OnContentTypeChanged, so a publisher can react by enabling options or swapping its panel. The
 * publisher fills in an image, a panel and its cached settings, and a list of template languages.
 * OK lets that panel validate, then writes the content, language and panel values into the options
 * and saves the panel's settings.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Publish.UI
{
    /// <summary>
    /// The dialog every publish command opens first: what to publish (the document, the current
    /// storyboard or the current snapshot), the template language, and the publisher's own option
    /// panel. OK hands the choices to the options once the panel accepts them.
    /// </summary>
    public class CommonPublishDialog : Form
    {
        /// <summary>
        /// The same object the caller passed in, and updated in place; callers read their results
        /// from it after the dialog closes.
        /// </summary>
        private readonly PublishOptions mPublishOptions;
        private readonly PictureBox mPublisherImage = new PictureBox();
        private readonly RadioButton mDocumentOption = new RadioButton();
        private readonly RadioButton mStoryboardOption = new RadioButton();
        private readonly RadioButton mSnapshotOption = new RadioButton();
        private readonly ComboBox mLanguage = new ComboBox();
        private readonly Panel mOptionPanelHost = new Panel();
        private readonly Button mOk = new Button();
        private readonly Button mCancel = new Button();
        private readonly Button mHelp = new Button();
        /// <summary>
        /// May be null, in which case OK skips validation, updating and saving.
        /// </summary>
        private IOptionPanel mOptionPanel;
        /// <summary>
        /// Handed to the panel to load now and to save on OK, so a later dialog starts from the
        /// values accepted here.
        /// </summary>
        private CachedSettings mSettings;

        public event EventHandler OnShowHelp;

        public event ContentTypeChangedEventHandler OnContentTypeChanged;

        public CommonPublishDialog(PublishOptions options)
        {
            mPublishOptions = options;

            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(460, 420);

            mPublisherImage.SetBounds(12, 12, 48, 48);
            mPublisherImage.SizeMode = PictureBoxSizeMode.Zoom;

            GroupBox content = new GroupBox();
            content.Text = Resources.PublishContent;
            content.SetBounds(70, 8, 378, 96);
            mDocumentOption.Text = Resources.PublishContentDocument;
            mDocumentOption.SetBounds(10, 20, 360, 22);
            mStoryboardOption.Text = Resources.PublishContentStoryboard;
            mStoryboardOption.SetBounds(10, 44, 360, 22);
            mSnapshotOption.Text = Resources.PublishContentSnapshot;
            mSnapshotOption.SetBounds(10, 68, 360, 22);
            content.Controls.AddRange(new Control[] { mDocumentOption, mStoryboardOption, mSnapshotOption });

            Label language = new Label();
            language.Text = Resources.PublishLanguage;
            language.SetBounds(70, 114, 120, 22);
            mLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
            mLanguage.SetBounds(200, 112, 248, 22);
            mLanguage.Enabled = false;

            mOptionPanelHost.SetBounds(12, 144, 436, 232);

            mOk.Text = Resources.OK;
            mOk.SetBounds(204, 386, 76, 24);
            // OK has no DialogResult of its own; mOk_Click sets it only after validation passes,
            // so a failed validation keeps the dialog open.
            mOk.Click += mOk_Click;
            mCancel.Text = Resources.Cancel;
            // Cancel closes with Cancel through its DialogResult and changes nothing in the
            // options, apart from content choices already written by the radio handler.
            mCancel.DialogResult = DialogResult.Cancel;
            mCancel.SetBounds(288, 386, 76, 24);
            mHelp.Text = Resources.Help;
            mHelp.SetBounds(372, 386, 76, 24);
            // Help only raises OnShowHelp; with no subscriber, clicking it does nothing.
            mHelp.Click += delegate(object sender, EventArgs e) { if (OnShowHelp != null) OnShowHelp(this, e); };

            Controls.AddRange(new Control[] { mPublisherImage, content, language, mLanguage, mOptionPanelHost, mOk, mCancel, mHelp });
            AcceptButton = mOk;
            CancelButton = mCancel;

            // The initial check comes from the options, and any content type other than Storyboard
            // or Snapshot selects Document.
            switch (options.PublishContent)
            {
                case ContentType.Storyboard:
                    mStoryboardOption.Checked = true;
                    break;
                case ContentType.Snapshot:
                    mSnapshotOption.Checked = true;
                    break;
                default:
                    mDocumentOption.Checked = true;
                    break;
            }
            // The handlers are attached after the initial check, so opening the dialog neither
            // raises OnContentTypeChanged nor rewrites the options.
            mDocumentOption.CheckedChanged += ContentOption_CheckedChanged;
            mStoryboardOption.CheckedChanged += ContentOption_CheckedChanged;
            mSnapshotOption.CheckedChanged += ContentOption_CheckedChanged;
        }

        public PublishOptions PublishOptions
        {
            get { return mPublishOptions; }
        }

        public Image PublisherImage
        {
            get { return mPublisherImage.Image; }
            set { mPublisherImage.Image = value; }
        }

        public bool DocumentOptionEnabled
        {
            get { return mDocumentOption.Enabled; }
            set { SetOptionEnabled(mDocumentOption, value); }
        }

        public bool StoryboardOptionEnabled
        {
            get { return mStoryboardOption.Enabled; }
            set { SetOptionEnabled(mStoryboardOption, value); }
        }

        public bool SnapshotOptionEnabled
        {
            get { return mSnapshotOption.Enabled; }
            set { SetOptionEnabled(mSnapshotOption, value); }
        }

        public bool OkButtonEnabled
        {
            get { return mOk.Enabled; }
            set { mOk.Enabled = value; }
        }

        /// <summary>
        /// The content chosen in the dialog.
        /// </summary>
        public ContentType PublishContent
        {
            get
            {
                // When several are checked, Storyboard is checked first and then Snapshot, and
                // Document is the fallback when neither is set.
                if (mStoryboardOption.Checked)
                    return ContentType.Storyboard;
                if (mSnapshotOption.Checked)
                    return ContentType.Snapshot;
                return ContentType.Document;
            }
        }

        /// <summary>
        /// Puts the publisher's panel in the dialog with the settings it saved last time.
        /// </summary>
        public void SetOptionPanel(IOptionPanel optionPanel, CachedSettings settings)
        {
            mOptionPanel = optionPanel;
            mSettings = settings;
            // The previous panel, if any, is removed before the new one is added, so calling this
            // again swaps panels.
            mOptionPanelHost.Controls.Clear();
            if (optionPanel != null)
            {
                optionPanel.Control.Dock = DockStyle.Fill;
                mOptionPanelHost.Controls.Add(optionPanel.Control);
                // Settings are loaded after the panel is docked into the host, and the same
                // settings object is kept for saving on OK.
                optionPanel.LoadSettings(settings);
            }
        }

        /// <summary>
        /// Offers the languages the publisher has templates in; the present UI language is chosen
        /// when it is among them.
        /// </summary>
        public void SetSupportLanguage(CultureInfo[] cultures)
        {
            mLanguage.Items.Clear();
            // A null or empty list clears the combo box and disables it, so OK leaves
            // CurrentLanguage unchanged.
            if (cultures == null || cultures.Length == 0)
            {
                mLanguage.Enabled = false;
                return;
            }
            foreach (CultureInfo culture in cultures)
            {
                mLanguage.Items.Add(new LanguageItem(culture));
                // Names are compared exactly; if the same name appears twice, the later entry
                // stays selected.
                if (culture.Name == mPublishOptions.CurrentLanguage)
                {
                    mLanguage.SelectedIndex = mLanguage.Items.Count - 1;
                }
            }
            // If the options' current language is not in the list, the first culture offered is
            // selected.
            if (mLanguage.SelectedIndex < 0)
            {
                mLanguage.SelectedIndex = 0;
            }
            mLanguage.Enabled = true;
        }

        private void SetOptionEnabled(RadioButton option, bool enabled)
        {
            option.Enabled = enabled;
            // Disabling the checked option moves the check to the first enabled option, in the
            // order document, storyboard, snapshot. That move fires CheckedChanged, so the options
            // and listeners follow; if none is enabled, the disabled option stays checked.
            if (!enabled && option.Checked)
            {
                // The loop stops at the first enabled option, so at most one other button is
                // checked.
                foreach (RadioButton other in new RadioButton[] { mDocumentOption, mStoryboardOption, mSnapshotOption })
                {
                    if (other.Enabled)
                    {
                        other.Checked = true;
                        break;
                    }
                }
            }
        }

        private void ContentOption_CheckedChanged(object sender, EventArgs e)
        {
            // A radio change fires for both the button that loses the check and the one that gains
            // it, and only the gain is handled, so each switch writes and notifies once.
            if (((RadioButton)sender).Checked)
            {
                mPublishOptions.PublishContent = PublishContent;
                if (OnContentTypeChanged != null)
                {
                    OnContentTypeChanged(new ContentTypeChangedEventArgs(PublishContent));
                }
            }
        }

        private void mOk_Click(object sender, EventArgs e)
        {
            // Validation runs before anything is written, so a rejected panel leaves the options
            // as they were, apart from content already written by the radio handler.
            if (mOptionPanel != null && !mOptionPanel.ValidateOptions())
            {
                mOptionPanel.RevertInvalidOptions();
                // Returning without a DialogResult keeps the dialog open after the panel has
                // reverted its invalid values.
                return;
            }

            // Written again here even though the radio handler already does it, so the options
            // hold the final choice whatever the handlers did.
            mPublishOptions.PublishContent = PublishContent;
            LanguageItem language = mLanguage.SelectedItem as LanguageItem;
            if (language != null)
            {
                mPublishOptions.CurrentLanguage = language.Culture.Name;
            }
            if (mOptionPanel != null)
            {
                mOptionPanel.UpdateOptions(mPublishOptions);
                mOptionPanel.SaveSettings(mSettings);
            }
            // Set last, which closes the modal dialog only after the options and settings are
            // written.
            DialogResult = DialogResult.OK;
        }

        private class LanguageItem
        {
            public readonly CultureInfo Culture;

            public LanguageItem(CultureInfo culture)
            {
                Culture = culture;
            }

            public override string ToString()
            {
                // The combo box shows each culture by its own native name.
                return Culture.NativeName;
            }
        }
    }
}
