using System.Globalization;
using System.Windows.Forms;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Properties;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Utility;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.UI;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.UI
{
    /// <summary>
    /// The PowerPoint publisher's part of the publish dialog: the template (one of the installed
    /// ones or a file of the user's) and how the images are drawn.
    /// </summary>
    public class PowerPointOptionPanel : TemplateOptionPanel
    {
        private readonly CheckBox mScaleAnnotations = new CheckBox { Name = "ScaleAnnotations" };

        public PowerPointOptionPanel()
            : base(Statics.PptxFileFilter, Statics.TemplateCustomTitle, Resources.ErrInvalidTemplate)
        {
            AddTemplate(4);
            FillTemplates(Statics.PowerPointTemplateFolderPath, "*" + Statics.PptxExtension);
            mScaleAnnotations.Text = Resources.ScaleAnnotations;
            mDisplayFileInViewer.Text = Resources.DisplayFileInViewer;
            AddCheckBoxes(30, mTransparentBackground, mScaleAnnotations, mDisplayFileInViewer);
        }

        public override void UpdateOptions(PublishOptions options)
        {
            PowerPointPublishOptions powerPointOptions = (PowerPointPublishOptions)options;
            powerPointOptions.TemplateFilename = TemplateFilename;
            powerPointOptions.TransparentBackgroundInImages = mTransparentBackground.Checked;
            powerPointOptions.ScaleAnnotations = mScaleAnnotations.Checked;
            powerPointOptions.DisplayFileInViewer = mDisplayFileInViewer.Checked;
        }

        /// <summary>
        /// The template must be a presentation with a snapshot slide and valid tags.
        /// </summary>
        protected override bool ValidTemplate(string templateFilename)
        {
            PowerPointPresentation presentation = PresentationUtility.OpenRead(templateFilename);
            bool valid = presentation.ReadTemplateSlides(CultureInfo.CurrentCulture);
            presentation.Close();
            return valid;
        }
    }
}
