/*
 * Opens a modal print preview of the shared print document, or shows a warning dialog instead when
 * no printer is installed. The command's own PrintManager handles page rendering, attached to the
 * shared document only while the preview is open.
 */
using System.Drawing.Printing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using TaskDialog = Autodesk.Catalyst.Components.Controls.Objects.TaskDialog;
using Resources = Autodesk.Catalyst.UI.Common.Properties.Resources;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Command = Autodesk.Catalyst.Components.Framework.Objects.Command;

namespace Autodesk.Catalyst.UI.Common.Commands.File
{
    internal class CommandPrintPreview : Command
    {
        public CommandPrintPreview(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandPrintPreview;
            }
        }

        public override bool Repeatable
        {
            get
            {
                return true;
            }
        }

        protected override void OnExecute()
        {
            // With no printer installed, a warning is shown and no preview opens.
            if (PrinterSettings.InstalledPrinters.Count == 0)
            {
                var td = new TaskDialog("NoInstalledPrintersTaskDialog")
                {
                    AllowDialogCancellation = true,
                    WindowTitle = this.Application.ApplicationInformation.Name,
                    CommonButtons = TaskDialogCommonButtons.OK,
                    DefaultButton = (int)TaskDialogResult.OK,
                    MainIcon = TaskDialogIcon.Warning,
                    MainInstruction = Resources.NoInstalledPrinters
                };
                td.Show(this.Application.MDIParent.Window.Handle);
                return;
            }

            var pm = new PrintManager(this.Application);
            // PrintManager.PrintDocument is static, so this instance's handler is attached just
            // before the preview and detached after it, keeping handlers from piling up across
            // repeated runs.
            PrintManager.PrintDocument.PrintPage += pm.OnPrint;
            var printPreview = new PrintPreviewDialog();
            printPreview.Document = PrintManager.PrintDocument;
            // ShowDialog blocks until the preview closes. Pages drawn meanwhile raise PrintPage,
            // which reaches pm.OnPrint.
            printPreview.ShowDialog();
            // Runs only after ShowDialog returns normally. If the preview throws, the handler
            // stays attached.
            PrintManager.PrintDocument.PrintPage -= pm.OnPrint;
        }

        /// <summary>
        /// Enabled whenever any document is active.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return (null == this.Application.ActiveDocument) ? false : true;
            }
        }     
    }
}
