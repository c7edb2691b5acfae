/*
 * Lets the user point the first selected component instance of an illustration document at a file
 * chosen from the vault. It does nothing without a vault service, an illustration document, a
 * non-null first selection entry or a selected ComponentInstance. The vault browser is seeded with
 * the current path when that is already a vault path, and a chosen file becomes a "vault/file"
 * path of type PathOfVault. The component's file state is then rechecked, and a changed path is
 * applied through a TransactionForSetUpdatePath before the document is marked dirty.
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
using System.IO;
using System.Windows.Forms;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using PlugIn = Autodesk.Catalyst.Novastar.UI.Update.Plugin.PlugIn;

#endregion

namespace Autodesk.Catalyst.Novastar.UI.Update.Commands
{
    class CommandReplaceFromVault : Command
    {
        private Application mApplication;

        public CommandReplaceFromVault(Application application)
            : base(application)
        {
            mApplication = application;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandReplaceFromVault; }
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
            if (PlugIn.VaultService == null)
            {
                return;
            }

            IllustrationDocument activeDocument = Application.ActiveDocument as IllustrationDocument;
            if (activeDocument == null)
            {
                return;
            }
            PathedObject selcted = activeDocument.SelectionSet[0];
            if (selcted == null)
            {
                return;
            }

            ComponentInstance component = null;

            // The first ComponentInstance in the selection wins; other selected objects are
            // skipped.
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
            FileInfo fileInfo = new FileInfo(updatePath.CurrentPath);

            string strSelectedFileFromVault;
            string strVaultName;
            // The current path is passed only when it already lives in the vault, otherwise an
            // empty string, together with the current file's extension.
            if (PlugIn.VaultService.GetSelectedFileFromVault(updatePath.CurrentPathType == UpdatePathType.PathOfVault ? updatePath.CurrentPath : string.Empty,
                Path.GetExtension(fileInfo.Name), out strVaultName, out strSelectedFileFromVault))
            {
                // AltDirectorySeparatorChar is '/', so vault "V" and file "a/b.ext" become
                // "V/a/b.ext".
                updatePath.CurrentPath = strVaultName + Path.AltDirectorySeparatorChar + strSelectedFileFromVault;
                updatePath.CurrentPathType = UpdatePathType.PathOfVault;
            }

            // Runs whether or not a file was picked, and before the unchanged-path exit.
            CommandCheckFileStatus.CheckFileState(component, false); 

            // Returns when the browser was cancelled or the same file was picked again.
            if (!updatePath.IsUpdatePathChanged)
            {
                return;
            }

            TransactionManager transactionManager = mApplication.TransactionManager;
            TransactionForSetUpdatePath transaction =
                    new TransactionForSetUpdatePath(transactionManager, activeDocument, updatePath);
            transactionManager.StartTransaction(activeDocument, transaction);
            transaction.Commit();
            mApplication.ActiveDocument.Dirty();
        }
    }
}
