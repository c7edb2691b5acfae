/*
 * Closes every document listed in a CommandCloseUnusedFilesContext by running the
 * "Command_Close_File" command once per document through the add-in's command manager. Any other
 * context type makes Execute return without closing anything.
 */
using Microsoft.Office.Interop.Word;
using System.Windows.Forms;

using MSO = Microsoft.Office.Core;
using Objects = Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Objects;

namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Commands
{
    public class CommandCloseUnusedFiles : Command
    {
        public const string UniqueIdentifier = "Command_Close_Unused_Files";

        public CommandCloseUnusedFiles(PublisherAddIn addin) : base(addin) { }

        public override void Execute(CommandContext args)
        {
            CommandCloseUnusedFilesContext context = args as CommandCloseUnusedFilesContext;
            if (null == context)
                return;

            foreach (Objects.Document doc in context.UnusedDocuments)
            {
                // Each document gets its own new close context, so no close command sees another
                // document's data.
                CommandCloseFileContext closeFileContext = new CommandCloseFileContext();
                closeFileContext.Document = doc;
                Globals.ThisAddIn.CommandManager.ExecuteCommand("Command_Close_File", closeFileContext);
            }
        }

    }
}
