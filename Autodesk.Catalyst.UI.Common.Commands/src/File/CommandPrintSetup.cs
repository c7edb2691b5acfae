/*
 * Opens the standard page setup dialog bound to the shared print document, or a warning task
 * dialog when the machine has no installed printers. Both dialogs are created fresh on each
 * execution and nothing else is kept between runs.
 */
using System.Drawing.Printing;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Properties;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Common.Commands.File
{
    /// <summary>
    /// Encapsulates the print setup command.
    /// </summary>
    /// <exclude/>
    internal class CommandPrintSetup : Command
    {
        public CommandPrintSetup( Application application )
            : base( application )
        {
        }


        /// <exclude/>
        #region Command implementation

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandPrintSetup;
            }
        }

        /// <summary>
        /// Marked repeatable, so the command may be run again.
        /// </summary>
        public override bool Repeatable
        {
            get
            {
                return true;
            }
        }

        protected override void OnExecute()
        {
            // With zero installed printers, page setup is skipped and the user gets a warning
            // instead.
            if( PrinterSettings.InstalledPrinters.Count == 0 )
            {
                // The string passed here identifies this task dialog; only an OK button is
                // offered, and it is also the default.
                TaskDialog td = new TaskDialog( "NoInstalledPrintersTaskDialog" );
                td.AllowDialogCancellation = true;
                td.WindowTitle             = Application.ApplicationInformation.Name;
                td.CommonButtons           = TaskDialogCommonButtons.OK;
                td.DefaultButton           = (int)TaskDialogResult.OK;
                td.MainIcon                = TaskDialogIcon.Warning;
                td.MainInstruction         = Resources.NoInstalledPrinters;

                // The dialog is shown with the main MDI window's handle as its owner.
                td.Show( Application.MDIParent.Window.Handle );
            }   
            else
            {
                // Create the dialog and show it.
                PageSetupDialog dialog = new PageSetupDialog();
                // Binding the dialog to PrintManager.PrintDocument means settings confirmed with
                // OK are applied to that document's page settings.
                dialog.Document = PrintManager.PrintDocument;

                // The dialog result is not checked; a cancel leaves the document's settings as
                // they were.
                dialog.ShowDialog();
            }
        }

        #endregion
    }
}
