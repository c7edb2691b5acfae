/*
 * Renames the style of one selected style owner through a dialog and records the change as an
 * undoable multi-transaction on an IllustrationDocument. Enabled allows the command only when
 * exactly one style owner is selected and its style handle is non-null and not read-only.
 * OnExecute repeats the count check, shows DlgRenameCustomStyle and, on OK, applies the new
 * display name through the document's StyleManager inside a transaction. The selection set is
 * cleared whether the dialog is confirmed or cancelled.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Components.Interfaces.Style;
using Autodesk.Catalyst.Components.Interfaces.Core;
using System.Windows.Forms;
using Autodesk.Catalyst.Novastar.UI.Commands.Dialog;
using Autodesk.Catalyst.Novastar.UI.Commands.Transactions;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands.AnnotationStyleManager
{
    public class CommandRenameStyle : CommandForStyle
    {
        public CommandRenameStyle(Application application)
            : base(application)
        {
            UserName = Properties.Resources.CommandRenameStyle;
        }

        public override string UniqueIdentifier
        {
            get
            {
                return PlugIn.Globals.CommandRenameStyle;
            }
        }

        public override bool Enabled
        {
            get
            {
                if (ModelDocument != null && ModelDocument.SelectionSet != null && ModelDocument.SelectionSet.Count > 0)
                {
                    // With zero owners the loop below does not run and the property falls through
                    // to false; with one owner whose style is ReadOnly it also returns false.
                    List<IStyleOwner> styleOwners = SelectedStyleOwners;

                    // we only allow rename the single one
                    if (styleOwners.Count > 1)
                    {
                        return false;
                    }

                    foreach (IStyleOwner styleOwner in styleOwners)
                    {
                        IStyleHandle styleHandle = styleOwner.GetStyleHandle();
                        if (styleHandle != null && styleHandle.Style.ReadOnly == false)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        protected override void OnExecute()
        {
            // the same reason as command enabled
            if (SelectedStyleOwners.Count > 1 || SelectedStyleOwners.Count == 0)
            {
                return;
            }

            IStyleOwner styleOwner = SelectedStyleOwners[0];

            IStyleHandle styleHandle = styleOwner.GetStyleHandle();

            // The rename goes through IllustrationDocument's StyleManager, so any other document
            // type ends the command before the dialog opens.
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            if (null == document)
            {
                return;
            }

            // Create and show the rename dialog.
            DlgRenameCustomStyle dialog = new DlgRenameCustomStyle(styleHandle, document);
            DialogResult dialogResult = dialog.ShowDialog(Application.MDIParent.Window);

            if (DialogResult.OK != dialogResult)
            {
                document.SelectionSet.Clear();
                return;
            }

            // re-naming
            TransactionManager manager = Application.TransactionManager;
            // The multi-transaction is labelled with the command's UserName and groups the
            // transaction below. EndMultiTransaction comes after Commit to close the group.
            manager.StartMultiTransaction(document, this.UserName);

            // The transaction is built before SetStyleHandleName runs, so it is created while the
            // handle still has its old name.
            TransactionForStyle transaction = new TransactionForStyle(manager, document, styleHandle);
            document.StyleManager.SetStyleHandleName(styleHandle, dialog.DisplayName);

            manager.StartTransaction(document, transaction);
            transaction.Commit();

            manager.EndMultiTransaction();

            document.SelectionSet.Clear();
        }
    }
}
