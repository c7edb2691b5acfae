using System.IO;
using System.Windows.Forms;
using Autodesk.Catalyst.Novastar.PlugIns.PDF.Common;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.Properties;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.UI
{
    /// <summary>
    /// The PDF publisher's part of the publish dialog: 2D or 3D, the template (one of the installed
    /// ones or a file of the user's), the title and description, and how the images are drawn.
    /// </summary>
    public class PDFOptionPanel : UserControl, IOptionPanel
    {
        private readonly RadioButton m2D = new RadioButton { Checked = true };
        private readonly RadioButton m3D = new RadioButton();
        private readonly ComboBox mTemplate = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox mTitle = new TextBox();
        private readonly TextBox mDescription = new TextBox();
        private readonly CheckBox mTransparentBackground = new CheckBox();
        private readonly CheckBox mPublishHQAAImage = new CheckBox();
        private readonly CheckBox mDisplayFileInViewer = new CheckBox { Checked = true };

        public PDFOptionPanel()
        {
            m2D.Text = Resources.Publish2D;
            m3D.Text = Resources.Publish3D;
            m2D.SetBounds(4, 4, 100, 20);
            m3D.SetBounds(110, 4, 100, 20);
            m2D.CheckedChanged += delegate { FillTemplates(); };
            Controls.Add(new Label { Text = Resources.Template, Left = 4, Top = 30, Width = 100 });
            mTemplate.SetBounds(110, 30, 300, 20);
            mTemplate.SelectedIndexChanged += mTemplate_SelectedIndexChanged;
            Controls.Add(new Label { Text = Resources.Title, Left = 4, Top = 56, Width = 100 });
            mTitle.SetBounds(110, 56, 300, 20);
            Controls.Add(new Label { Text = Resources.Description, Left = 4, Top = 82, Width = 100 });
            mDescription.SetBounds(110, 82, 300, 20);
            mTransparentBackground.Text = Resources.TransparentBackground;
            mTransparentBackground.SetBounds(4, 108, 300, 20);
            mPublishHQAAImage.Text = Resources.PublishHQAAImage;
            mPublishHQAAImage.SetBounds(4, 134, 300, 20);
            mDisplayFileInViewer.Text = Resources.DisplayFileInViewer;
            mDisplayFileInViewer.SetBounds(4, 160, 300, 20);
            Controls.AddRange(new Control[] { m2D, m3D, mTemplate, mTitle, mDescription, mTransparentBackground, mPublishHQAAImage, mDisplayFileInViewer });
            FillTemplates();
        }

        /// <summary>
        /// The installed templates of the kind, then the entry to choose a file.
        /// </summary>
        private void FillTemplates()
        {
            mTemplate.Items.Clear();
            DirectoryInfo folder = new DirectoryInfo((m2D.Checked ? Statics.TemplateFolderPath2D : Statics.TemplateFolderPath3D).Replace('\\', Path.DirectorySeparatorChar));
            if (folder.Exists)
            {
                foreach (FileInfo file in folder.GetFiles("*.pdf", SearchOption.AllDirectories))
                {
                    mTemplate.Items.Add(new TemplateItem(file.FullName));
                }
            }
            mTemplate.Items.Add(Statics.TemplateCustomTitle);
            mTemplate.SelectedIndex = 0;
        }

        private void mTemplate_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!(mTemplate.SelectedItem is string))
            {
                return;
            }
            OpenFileDialog dialog = new OpenFileDialog { Filter = Resources.PDFFileFilterDescription + "|*.pdf", Title = Statics.TemplateCustomTitle };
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
            PDFPublishOptions pdfOptions = (PDFPublishOptions)options;
            pdfOptions.Type = m2D.Checked ? PublishType.Publish2D : PublishType.Publish3D;
            pdfOptions.TemplateFilename = TemplateFilename;
            pdfOptions.Title = mTitle.Text;
            pdfOptions.Description = mDescription.Text;
            pdfOptions.TransparentBackground = mTransparentBackground.Checked;
            pdfOptions.PublishHQAAImage = mPublishHQAAImage.Checked;
            pdfOptions.DisplayFileInViewer = mDisplayFileInViewer.Checked;
        }

        /// <summary>
        /// The template must be a PDF with tags of the kind chosen.
        /// </summary>
        public bool ValidateOptions()
        {
            bool valid = m2D.Checked
                ? TemplateUtility.Valid2DTemplate(TemplateFilename, System.Globalization.CultureInfo.CurrentCulture)
                : TemplateUtility.Valid3DTemplate(TemplateFilename);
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
            settings.SaveBoolean("Publish2D", m2D.Checked);
            settings.SaveString("Template", TemplateFilename);
            settings.SaveBoolean("TransparentBackground", mTransparentBackground.Checked);
            settings.SaveBoolean("PublishHQAAImage", mPublishHQAAImage.Checked);
            settings.SaveBoolean("DisplayFileInViewer", mDisplayFileInViewer.Checked);
        }

        public void LoadSettings(CachedSettings settings)
        {
            if (!settings.HasSettings)
            {
                return;
            }
            m2D.Checked = settings.LoadBoolean("Publish2D");
            m3D.Checked = !m2D.Checked;
            string template = settings.LoadString("Template");
            foreach (object item in mTemplate.Items)
            {
                if (item is TemplateItem && ((TemplateItem)item).FileName == template)
                {
                    mTemplate.SelectedItem = item;
                }
            }
            mTransparentBackground.Checked = settings.LoadBoolean("TransparentBackground");
            mPublishHQAAImage.Checked = settings.LoadBoolean("PublishHQAAImage");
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
