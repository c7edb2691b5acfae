using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.Commands;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.Properties;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.PlugIn
{
    /// <summary>
    /// Adds the PDF publish command under the application menu's Publish item and in the Home
    /// page's publish split button.
    /// </summary>
    internal class PlugIn : PublisherPlugIn, IPlugIn
    {
        public PlugIn()
            : base(Globals.AppMenuItemPublishPDF, Resources.AppMenuItemPublishPDFText, Resources.AppMenuItemPublishPDFDescription, Globals.PDFPublisher, Resources.RibbonItemPublishPDFName, Resources.Publish_PDF, "D")
        {
        }

        protected override Command CreateCommand(Application application)
        {
            return new CommandPublishPDF(application);
        }
    }
}
