using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishWord.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Properties;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWord.UI
{
    /// <summary>
    /// The Word publisher's part of the publish dialog: the template (one of the installed
    /// ones or a file of the user's) and how the images are drawn.
    /// </summary>
    public class WordOptionPanel : UserControl, IOptionPanel
    {
        private readonly ComboBox mTemplate = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckBox mTransparentBackground = new CheckBox();
        private readonly CheckBox mScaleAnnotations = new CheckBox();
        private readonly CheckBox mDisplayFileInViewer = new CheckBox();

        public WordOptionPanel()
        {
            Controls.Add(new Label { Text = Resources.Template, Left = 4, Top = 4, Width = 100 });
            mTemplate.SetBounds(110, 4, 300, 20);
            DirectoryInfo folder = new DirectoryInfo(Statics.TemplateFolderPath.Replace('\\', Path.DirectorySeparatorChar));
            if (folder.Exists)
            {
                foreach (FileInfo file in folder.GetFiles(Statics.DocxFilterExtension, SearchOption.AllDirectories))
                {
                    mTemplate.Items.Add(new TemplateItem(file.FullName));
                }
            }
            mTemplate.Items.Add(Resources.TemplateCustomTitle);
            mTemplate.SelectedIndex = 0;
            mTemplate.SelectedIndexChanged += mTemplate_SelectedIndexChanged;
            mTransparentBackground.Text = Resources.TransparentBackground;
            mTransparentBackground.SetBounds(4, 30, 300, 20);
            mScaleAnnotations.Text = Resources.ScaleAnnotations;
            mScaleAnnotations.SetBounds(4, 56, 300, 20);
            mDisplayFileInViewer.Text = Resources.DisplayFileInViewer;
            mDisplayFileInViewer.SetBounds(4, 82, 300, 20);
            Controls.AddRange(new Control[] { mTemplate, mTransparentBackground, mScaleAnnotations, mDisplayFileInViewer });
        }

        private void mTemplate_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!(mTemplate.SelectedItem is string))
            {
                return;
            }
            OpenFileDialog dialog = new OpenFileDialog { Filter = Statics.DocxFilterDescription + "|" + Statics.DocxFilterExtension, Title = Resources.TemplateCustomTitle };
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                mTemplate.Items.Insert(0, new TemplateItem(dialog.FileName));
                mTemplate.SelectedIndex = 0;
            }
        }

        public Control Control
        {
            get { return this; }
        }

        private string TemplateFilename
        {
            get
            {
                TemplateItem item = mTemplate.SelectedItem as TemplateItem;
                return item == null ? string.Empty : item.FileName;
            }
        }

        public void UpdateOptions(PublishOptions options)
        {
            WordPublishOptions wordOptions = (WordPublishOptions)options;
            wordOptions.TemplateFileName = TemplateFilename;
            wordOptions.TransparentBackgroundInImages = mTransparentBackground.Checked;
            wordOptions.ScaleAnnotations = mScaleAnnotations.Checked;
            wordOptions.DisplayFileInViewer = mDisplayFileInViewer.Checked;
        }

        /// <summary>
        /// The template must be a document with a storyboard or snapshot section and valid tags.
        /// </summary>
        public bool ValidateOptions()
        {
            bool valid = File.Exists(TemplateFilename);
            if (valid)
            {
                WordDocument document = WordDocument.OpenRead(TemplateFilename);
                valid = document.ReadTags(CultureInfo.CurrentCulture);
                document.Close();
            }
            if (!valid)
            {
                MessageBox.Show(this, Resources.ErrInvalidTemplate, Resources.PublishDialogTitle);
            }
            return valid;
        }

        public void RevertInvalidOptions()
        {
            mTemplate.Focus();
        }

        public void SaveSettings(CachedSettings settings)
        {
            settings.SaveString("Template", TemplateFilename);
            settings.SaveBoolean("TransparentBackground", mTransparentBackground.Checked);
            settings.SaveBoolean("ScaleAnnotations", mScaleAnnotations.Checked);
            settings.SaveBoolean("DisplayFileInViewer", mDisplayFileInViewer.Checked);
        }

        public void LoadSettings(CachedSettings settings)
        {
            if (!settings.HasSettings)
            {
                return;
            }
            string template = settings.LoadString("Template");
            foreach (object item in mTemplate.Items)
            {
                if (item is TemplateItem && ((TemplateItem)item).FileName == template)
                {
                    mTemplate.SelectedItem = item;
                }
            }
            mTransparentBackground.Checked = settings.LoadBoolean("TransparentBackground");
            mScaleAnnotations.Checked = settings.LoadBoolean("ScaleAnnotations");
            mDisplayFileInViewer.Checked = settings.LoadBoolean("DisplayFileInViewer");
        }

        private class TemplateItem
        {
            public readonly string FileName;

            public TemplateItem(string fileName)
            {
                FileName = fileName;
            }

            public override string ToString()
            {
                return Path.GetFileNameWithoutExtension(FileName);
            }
        }
    }
}
