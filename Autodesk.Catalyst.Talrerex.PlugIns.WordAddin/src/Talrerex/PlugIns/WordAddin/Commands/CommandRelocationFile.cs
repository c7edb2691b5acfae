/*
 * Lets the user pick a new location for a linked file. Execute acts only on a relocation context
 * with a non-empty old path. It shows a single-selection file dialog that starts from that path
 * and uses a localized filter, then writes the chosen path to the context's NewFilePath. On cancel
 * NewFilePath keeps its previous value, so the caller reads the result from the same context
 * object after Execute returns.
 */
using System;
using System.Windows.Forms;
using Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Utility;

namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Commands
{
    public class CommandRelocationFile : Command
    {
        public const string UniqueIdentifier = "Command_Relocation_File";
        public CommandRelocationFile(PublisherAddIn addin)
            : base(addin)
        {
        }

        public override void Execute(CommandContext args)
        {
            CommandRelocationFileContext commandArgs = args as CommandRelocationFileContext;
            if (null == commandArgs)
                return;

            String oldFilePath = commandArgs.OldFilePath;
            if(null == oldFilePath || string.Empty == oldFilePath)
                return;

            OpenFileDialog openDlg = new OpenFileDialog();
            openDlg.Filter = LocalizationUtils.GetLocalizedString("FileFilter");
            openDlg.Multiselect = false;
            openDlg.InitialDirectory = oldFilePath; 
            openDlg.FileName = oldFilePath;

            if (openDlg.ShowDialog() == DialogResult.OK)
            {
                commandArgs.NewFilePath = openDlg.FileName;
            }
        }

    }
}
