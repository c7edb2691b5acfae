using Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Commands;
using Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Messages;

namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin
{
    /// <summary>
    /// The add-in as Word loads it: the Word application it runs in, its commands and the notices
    /// its panels exchange.
    /// </summary>
    public class PublisherAddIn
    {
        private Microsoft.Office.Interop.Word.Application mApplication = null;
        private MessageManager mMessageManager = new MessageManager();
        private CommandManager mCommandManager = null;

        public PublisherAddIn(Microsoft.Office.Interop.Word.Application application)
        {
            mApplication = application;
            Globals.ThisAddIn = this;
            mCommandManager = new CommandManager(this);
        }

        public Microsoft.Office.Interop.Word.Application Application
        {
            get { return mApplication; }
        }

        public CommandManager CommandManager
        {
            get { return mCommandManager; }
        }

        public MessageManager MessageManager
        {
            get { return mMessageManager; }
        }
    }

    /// <summary>
    /// The add-in that Word loaded.
    /// </summary>
    public sealed partial class Globals
    {
        public static PublisherAddIn ThisAddIn { get; internal set; }
    }
}
