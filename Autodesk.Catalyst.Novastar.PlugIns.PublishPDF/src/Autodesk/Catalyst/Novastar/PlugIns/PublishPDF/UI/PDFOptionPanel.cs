using System.Windows.Forms;
using Autodesk.Catalyst.Novastar.PlugIns.PDF.Common;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.Properties;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.UI;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.UI
{
    /// <summary>
    /// The PDF publisher's part of the publish dialog: 2D or 3D, the template (one of the installed
    /// ones or a file of the user's), the title and description, and how the images are drawn.
    /// </summary>
    public class PDFOptionPanel : TemplateOptionPanel
    {
        private readonly RadioButton m2D = new RadioButton { Checked = true };
        private readonly RadioButton m3D = new RadioButton();
        private readonly TextBox mTitle = new TextBox();
        private readonly TextBox mDescription = new TextBox();
        private readonly CheckBox mPublishHQAAImage = new CheckBox { Name = "PublishHQAAImage" };

        public PDFOptionPanel()
            : base(Resources.PDFFileFilterDescription + "|*.pdf", Statics.TemplateCustomTitle, Resources.ErrInvalidTemplate)
        {
            m2D.Text = Resources.Publish2D;
            m3D.Text = Resources.Publish3D;
            m2D.SetBounds(4, 4, 100, 20);
            m3D.SetBounds(110, 4, 100, 20);
            m2D.CheckedChanged += delegate { FillTemplates(); };
            Controls.AddRange(new Control[] { m2D, m3D });
            AddTemplate(30);
            Controls.Add(new Label { Text = Resources.Title, Left = 4, Top = 56, Width = 100 });
            mTitle.SetBounds(110, 56, 300, 20);
            Controls.Add(new Label { Text = Resources.Description, Left = 4, Top = 82, Width = 100 });
            mDescription.SetBounds(110, 82, 300, 20);
            Controls.AddRange(new Control[] { mTitle, mDescription });
            mPublishHQAAImage.Text = Resources.PublishHQAAImage;
            mDisplayFileInViewer.Text = Resources.DisplayFileInViewer;
            mDisplayFileInViewer.Checked = true;
            AddCheckBoxes(108, mTransparentBackground, mPublishHQAAImage, mDisplayFileInViewer);
            FillTemplates();
        }

        /// <summary>
        /// The installed templates of the kind, then the entry to choose a file.
        /// </summary>
        private void FillTemplates()
        {
            FillTemplates(m2D.Checked ? Statics.TemplateFolderPath2D : Statics.TemplateFolderPath3D, "*.pdf");
        }

        public override void UpdateOptions(PublishOptions options)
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
        protected override bool ValidTemplate(string templateFilename)
        {
            return m2D.Checked
                ? TemplateUtility.Valid2DTemplate(templateFilename, System.Globalization.CultureInfo.CurrentCulture)
                : TemplateUtility.Valid3DTemplate(templateFilename);
        }

        public override void SaveSettings(CachedSettings settings)
        {
            base.SaveSettings(settings);
            settings.SaveBoolean("Publish2D", m2D.Checked);
        }

        /// <summary>
        /// The kind first, since choosing it fills the templates the saved one is looked up in.
        /// </summary>
        public override void LoadSettings(CachedSettings settings)
        {
            if (settings.HasSettings)
            {
                m2D.Checked = settings.LoadBoolean("Publish2D");
                m3D.Checked = !m2D.Checked;
            }
            base.LoadSettings(settings);
        }
    }
}
