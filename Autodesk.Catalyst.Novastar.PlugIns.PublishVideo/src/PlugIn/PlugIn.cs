using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.Commands;
using Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.Properties;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.PlugIn
{
    /// <summary>
    /// Adds the video publish command under the application menu's Publish item and in the Home
    /// page's publish split button.
    /// </summary>
    internal class PlugIn : PublisherPlugIn, IPlugIn
    {
        public PlugIn()
            : base(Globals.AppMenuItemPublishAVI, Resources.AppMenuItemPublishAVIText, Resources.AppMenuItemPublishAVIDescription, Globals.AVIPublisher, Resources.RibbonItemPublishAVIName, Resources.PublishAnimation, "V")
        {
        }

        protected override Command CreateCommand(Application application)
        {
            return new CommandPublishVideo(application);
        }
    }
}
