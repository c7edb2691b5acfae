/*
 * Deciding whether to prompt is cheap and comes first: a document with no file name, a file the
 * user already declined, or a signed-out session ends the message before the vault is queried. A
 * Yes answer opens the check-out dialog, and only a confirmed check-out skips recording the file
 * as declined. Every path returns true, so each queued message prompts at most once.
 */
using System;
using System.Windows.Forms;
using Message = Autodesk.Catalyst.Components.Framework.Messages.Message;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.UI;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Utility;
using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Messages
{
    /// <summary>
    /// Queued when a document is modified: a document whose file is in the vault and not checked
    /// out is offered for check-out, once until the user declines (CheckOutFilePrompt keeps that).
    /// </summary>
    public class CheckOutMessage : Message
    {
        private readonly Document mDocument;

        public CheckOutMessage(Document document)
        {
            mDocument = document;
        }

        /// <summary>
        /// A message for the same document does not coexist with one already waiting, so repeated
        /// edits produce a single prompt; messages for other documents or of other types are
        /// unaffected.
        /// </summary>
        public override bool CanCoexist(Message existingMessage)
        {
            CheckOutMessage message = existingMessage as CheckOutMessage;
            return message == null || message.mDocument != mDocument;
        }

        public override bool Process()
        {
            string localFile = mDocument.Storage.Filename;
            if (string.IsNullOrEmpty(localFile) || !CheckOutFilePrompt.GetCheckOutPromptOption(localFile) || !VaultUtility.IsSignedIn())
                return true;

            VaultFile file = VaultUtility.GetVaultFileByLocalFile(localFile);
            // A file outside the vault, or one already checked out, needs no prompt.
            if (file == null || file.CheckedOut)
                return true;

            TaskDialog dialog = new TaskDialog("Prompt check out document");
            dialog.CommonButtons = TaskDialogCommonButtons.YesNo;
            dialog.DefaultButton = (int)CommonButtonId.Yes;
            dialog.MainInstruction = string.Format(Properties.Resources.CheckOutPromptForOpen, file.Name);
            dialog.CustomMainIcon = System.Drawing.SystemIcons.Warning;
            dialog.WindowTitle = Properties.Resources.VaultWarningDialogTitle;
            dialog.PositionRelativeToWindow = true;
            // The task dialog is owned by the main window so that it appears over the application.
            if ((TaskDialogResult)dialog.Show(mDocument.Application.MDIParent.Window.Handle) == TaskDialogResult.Yes)
            {
                VaultCheckOutOptions options = new VaultCheckOutOptions(localFile, VaultUtility.GetVaultFolderByFile(file), file);
                if (new VaultCheckOutDialog(options).ShowDialog() == DialogResult.OK)
                {
                    DocumentUtility.CheckOutFile(mDocument.Application, options);
                    return true;
                }
            }
            // Reached after No, or after the check-out dialog is cancelled, so later modifications
            // of this file skip the prompt.
            CheckOutFilePrompt.AddCheckOutPromptOption(localFile);
            return true;
        }
    }
}
