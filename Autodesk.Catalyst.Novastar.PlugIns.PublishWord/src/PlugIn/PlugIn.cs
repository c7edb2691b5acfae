using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Commands;
using Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Properties;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWord.PlugIn
{
    /// <summary>
    /// Adds the Word publish command under the application menu's Publish item and in the Home
    /// page's publish split button.
    /// </summary>
    internal class PlugIn : PublisherPlugIn, IPlugIn
    {
        public PlugIn()
            : base(Globals.AppMenuItemPublishWord, Resources.AppMenuItemPublishWordText, Resources.AppMenuItemPublishWordDescription, Globals.WordPublisher, Resources.RibbonItemPublishWordName, Resources.Publish_Word, "W")
        {
        }

        protected override Command CreateCommand(Application application)
        {
            return new CommandPublishWord(application);
        }
    }
}
