using Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Messages;

namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Commands
{
    public class CommandCloseFileContext : CommandContext
    {
        private Objects.Document mDocument = null;

        public Objects.Document Document
        {
            get { return mDocument; }
            set { mDocument = value; }
        }
    }

    public class CommandCloseUnusedFilesContext : CommandContext
    {
        private System.Collections.Generic.List<Objects.Document> mUnusedDocuments = new System.Collections.Generic.List<Objects.Document>();

        /// <summary>
        /// The linked documents that no element of the Word document shows any more.
        /// </summary>
        public System.Collections.Generic.List<Objects.Document> UnusedDocuments
        {
            get { return mUnusedDocuments; }
        }
    }

    /// <summary>
    /// Closes a linked document in the program and tells the add-in's panels that it closed.
    /// </summary>
    public class CommandCloseFile : Command
    {
        public const string UniqueIdentifier = "Command_Close_File";

        public CommandCloseFile(PublisherAddIn addin) : base(addin) { }

        public override void Execute(CommandContext args)
        {
            CommandCloseFileContext context = args as CommandCloseFileContext;
            if (null == context || null == context.Document)
                return;

            context.Document.Close();
            mAddin.MessageManager.FireFileClosedMessage(this, new FileClosedEventArgs(context.Document));
        }
    }
}
