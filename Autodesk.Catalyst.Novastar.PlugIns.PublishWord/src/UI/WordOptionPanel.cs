using System.Globalization;
using System.Windows.Forms;
using Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishWord.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Properties;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.UI;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWord.UI
{
    /// <summary>
    /// The Word publisher's part of the publish dialog: the template (one of the installed
    /// ones or a file of the user's) and how the images are drawn.
    /// </summary>
    public class WordOptionPanel : TemplateOptionPanel
    {
        private readonly CheckBox mScaleAnnotations = new CheckBox { Name = "ScaleAnnotations" };

        public WordOptionPanel()
            : base(Statics.DocxFilterDescription + "|" + Statics.DocxFilterExtension, Resources.TemplateCustomTitle, Resources.ErrInvalidTemplate)
        {
            AddTemplate(4);
            FillTemplates(Statics.TemplateFolderPath, Statics.DocxFilterExtension);
            mScaleAnnotations.Text = Resources.ScaleAnnotations;
            mDisplayFileInViewer.Text = Resources.DisplayFileInViewer;
            AddCheckBoxes(30, mTransparentBackground, mScaleAnnotations, mDisplayFileInViewer);
        }

        public override void UpdateOptions(PublishOptions options)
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
        protected override bool ValidTemplate(string templateFilename)
        {
            WordDocument document = WordDocument.OpenRead(templateFilename);
            bool valid = document.ReadTags(CultureInfo.CurrentCulture);
            document.Close();
            return valid;
        }
    }
}
