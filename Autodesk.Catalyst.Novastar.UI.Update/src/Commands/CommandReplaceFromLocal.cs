/*
 * Lets the user point the first selected component instance of an illustration document at a
 * different local file. The first ComponentInstance in the selection is wrapped in an UpdatePath,
 * and a file dialog opens in the folder of its current file, filtered to that file's extension. If
 * the user picks a file with the same extension and the path really changes, the new path is
 * applied through a TransactionForSetUpdatePath and the document is marked dirty. No illustration
 * document, an empty first selection entry, no component, Cancel, or an unchanged path all end the
 * command silently.
 */
#region Using Directives

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Update.Objects;
using Autodesk.Catalyst.Novastar.UI.Update.Plugin;
using Autodesk.Catalyst.Novastar.UI.Update.Properties;
using Autodesk.Catalyst.Novastar.UI.Update.Transactions;
using Autodesk.Catalyst.Novastar.UI.Update.UI;
using System.IO;
using System.Windows.Forms;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

#endregion

namespace Autodesk.Catalyst.Novastar.UI.Update.Commands
{
    class CommandReplaceFromLocal : Command
    {
        private Application mApplication;

        public CommandReplaceFromLocal(Application application)
            : base(application)
        {
            mApplication = application;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandReplaceFromLocal; }
        }

        public override bool Enabled
        {
            get { return base.Enabled; }
        }

        public override bool IsExclusive()
        {
            return false;
        }

        protected override void OnExecute()
        {
            IllustrationDocument activeDocument = Application.ActiveDocument as IllustrationDocument;
            if (activeDocument == null)
            {
                return;
            }
            // Only the first entry is checked for null here; the search below still walks the
            // whole selection.
            PathedObject selcted = activeDocument.SelectionSet[0];
            if (selcted == null)
            {
                return;
            }

            ComponentInstance component = null;

            // Takes the first selected object that is a ComponentInstance; later instances in a
            // multi-selection are ignored.
            foreach (PathedObject pathedObject in activeDocument.SelectionSet)
            {
                component = pathedObject.Object as ComponentInstance;
                if (component != null)
                {
                    break;
                }
            }
   
            if (component == null)
            {
                return;
            }

            UpdatePath updatePath = new UpdatePath(component);
            // Used only for the directory and extension of the current path.
            FileInfo fileInfo=new FileInfo(updatePath.CurrentPath);

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Multiselect = false;
            dlg.CheckFileExists = true;
            dlg.InitialDirectory = fileInfo.DirectoryName;
                
            string extension = Path.GetExtension(fileInfo.Name);
            // The resource format receives the extension twice, and "|*" plus the extension
            // completes the filter pair, e.g. ".abc" yields a pattern of "*.abc".
            string strFilter = string.Format(Resources.OpenFileForUpdateDialogFilter, extension, extension);
            dlg.Filter = strFilter + "|*" + extension;
            dlg.Title = Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.OpenLocalFileDialogTitle;

            string strExtension;
            if (DialogResult.OK == dlg.ShowDialog(mApplication.MDIParent.Window))
            {
                strExtension = Path.GetExtension(dlg.FileName);
                // Case-insensitive, so ".ABC" matches ".abc"; a file with any other extension is
                // ignored, leaving the path as it was so the change check below ends the command.
                if (string.Compare(extension, strExtension, true) == 0)
                {
                    updatePath.CurrentPath = dlg.FileName;
                    updatePath.CurrentPathType = UpdatePathType.PathOfLocalFile;
                }
            }
            else
            {
                return;
            }
            
            // Also covers the user re-picking the current file or choosing a rejected extension.
            if (!updatePath.IsUpdatePathChanged)
            {
                return;
            }

            TransactionManager transactionManager = mApplication.TransactionManager;
            TransactionForSetUpdatePath transaction =
                    new TransactionForSetUpdatePath(transactionManager, activeDocument, updatePath);
            // The transaction is started on the manager before Commit, and the document is only
            // marked dirty once the commit has run.
            transactionManager.StartTransaction(activeDocument, transaction);
            transaction.Commit();
            mApplication.ActiveDocument.Dirty();
        }
    }
}
