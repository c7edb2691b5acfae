using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Commands;
using Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Properties;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.PlugIn
{
    /// <summary>
    /// Adds the web site publish command under the application menu's Publish item and in the Home
    /// page's publish split button.
    /// </summary>
    internal class PlugIn : PublisherPlugIn, IPlugIn
    {
        public PlugIn()
            : base(Globals.AppMenuItemPublishFlash, Resources.AppMenuItemPublishFlashText, Resources.AppMenuItemPublishFlashDescription, Globals.FlashPublisher, Resources.RibbonItemPublishFlashName, Resources.PublishFlash, "W")
        {
        }

        protected override Command CreateCommand(Application application)
        {
            return new CommandPublishFlash(application);
        }
    }
}
