/*
 * Sets each checked component instance's SourceFileState by comparing the modification time stored
 * in its definition's provider information with the time reported by a path parser for its source
 * file. OnExecute takes the first ComponentInstance in the selection, or ExecuteContext if the
 * selection holds none, and passes it to CheckFileState. If that instance is the active one, each
 * of its child's referenced instances is checked instead. CheckFileState builds a FilePathProvider
 * over the instance's definition, gets a parser from PathParserFactory and sets the state.
 * CheckAllFilesStates runs the same check over every referenced instance of the active 3D model
 * sheet.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor;
using Autodesk.Catalyst.Novastar.UI.Update.Objects;
using Autodesk.Catalyst.Novastar.UI.Update.Plugin;
using Autodesk.Catalyst.Novastar.UI.Update.Properties;
using System;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.FusionDWG;
using System.IO;
using System.Drawing;
using PlugIn = Autodesk.Catalyst.Novastar.UI.Update.Plugin.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Update.Commands
{
    /// <summary>
    /// Check file's state
    /// </summary>
    public class CommandCheckFileStatus : Command
    {
        /// <summary>
        /// Application
        /// </summary>
        private Application mApplication;

        /// <summary>
        /// whether show the vault no signin message
        /// </summary>
        private bool mbShowVaultNotSignInMessage = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="application">the application</param>
        public CommandCheckFileStatus(Application application)
            : base(application)
        {
            mApplication = application;
        }

        /// <summary>
        /// whether show the vault no sign in message
        /// </summary>
        public bool ShowVaultNotSignInMessage
        {
            set
            {
                // The flag lasts for one execution only: OnExecute clears it after a
                // single-instance check, so callers must set it again before each execution that
                // should offer the dialog.
                this.mbShowVaultNotSignInMessage = value;
            }

            get
            {
                return this.mbShowVaultNotSignInMessage;
            }
        }

        /// <summary>
        /// ID
        /// </summary>
        public override string UniqueIdentifier
        {
            get
            {
                return Globals.CommandCheckFileStatus;
            }
        }

        /// <summary>
        /// Whether the command is enable.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
        }

        /// <summary>
        /// Whether the command is exclusive.
        /// </summary>
        /// <returns></returns>
        public override bool IsExclusive()
        {
            return false;
        }

        /// <summary>
        /// When command executes.
        /// </summary>
        protected override void OnExecute()
        {
            IllustrationDocument doc = this.Application.ActiveDocument as IllustrationDocument;
            if (null == doc)
            {
                return;
            }
            // An empty selection returns here, so ExecuteContext is only tried when the selection
            // has items but none is a ComponentInstance.
            int iSelectedCount = doc.SelectionSet.Count;
            if (iSelectedCount < 1)
            {
                return;
            }
            ComponentInstance instance = null;
            // Only the first ComponentInstance in the selection is checked; any later ones are
            // ignored.
            foreach (var item in doc.SelectionSet)
            {
                instance = item.Object as ComponentInstance;
                if (null != instance)
                {
                    break;
                }
            }
            if (null == instance)
            {
                instance = this.ExecuteContext as ComponentInstance;
                if (null == instance)
                {
                    return;
                }
            }
            //Suppose the active is top assembly.
            if (doc.ActiveComponentInstance == instance)
            {
                // The active instance itself is not checked; each referenced child instance is
                // checked without the sign-in dialog.
                foreach (var item in instance.Child.ReferencedComponentInstances)
                {
                    CheckFileState(item);//Not show the vault not sign in message box.
                }
            }
            else
            {
                CheckFileState(instance, this.mbShowVaultNotSignInMessage);
                // Cleared whether or not the dialog was shown, so a later execution does not
                // repeat it unless the property is set again.
                this.mbShowVaultNotSignInMessage = false;
            }
        }

        /// <summary>
        /// Check single file state
        /// </summary>
        /// <param name="instance">the instance to check</param>
        /// <param name="bShowVaultNotSignInMessage">whether show the task dialog for user to sign in to the vault if IO failed</param>
        public static void CheckFileState(ComponentInstance instance, bool bShowVaultNotSignInMessage = false)
        {
            if (null == instance)
            {
                return;
            }
            // Both casts come from the same ProviderInformation object; if neither type matches,
            // the state is left unchanged.
            ComponentDefinitionInformation provInfo = instance.Child.ProviderInformation as ComponentDefinitionInformation;
            ModelSpaceInformation mInfo = instance.Child.ProviderInformation as ModelSpaceInformation;
            if (null == provInfo && null == mInfo)
            {
                return;
            }
            // The provider uses the definition's vault path when VaultFilePath is non-empty, and
            // otherwise the local FullFileName from whichever information object is present.
            FilePathProvider mFilePathProvider = new FilePathProvider(instance.Child);
            var parser = PathParserFactory.CreatePathParserInstance(mFilePathProvider.FilePathType, mFilePathProvider.FilePath);
            if (!parser.IsPathValid)
            {
                // Invalid is set first. The dialog below appears only if the flag is true, the
                // path is a vault path, a vault service exists and it is not signed in.
                instance.SourceFileState = SourceFileState.Invalid;

                //For vault, show message.
                if (!bShowVaultNotSignInMessage)
                {
                    return;
                }
                if (UpdatePathType.PathOfVault != parser.PathType)
                {
                    return;
                }
                //Vault client is not connected.
                if (null == PlugIn.VaultService)
                {
                    return;
                }
                //Signed on the vault
                if (PlugIn.VaultService.IsSignedIn())
                {
                    return;
                }
                var vaultTaskDialog = new TaskDialog("Prompt document out of date");
                vaultTaskDialog.CommonButtons = Autodesk.Catalyst.Components.Interfaces.Controls.Objects.TaskDialogCommonButtons.OK;
                vaultTaskDialog.DefaultButton = 1;
                vaultTaskDialog.AllowDialogCancellation = true;
                vaultTaskDialog.MainInstruction = string.Format(Properties.Resources.VaultNotSignInPrompt);
                vaultTaskDialog.CustomMainIcon = SystemIcons.Warning;
                vaultTaskDialog.WindowTitle = Properties.Resources.VaultNotSignInPromptTitle;
                vaultTaskDialog.PositionRelativeToWindow = true;
                // The dialog is owned by the MDI parent window, so it opens over the application.
                IntPtr ptr = instance.Application.MDIParent.Window.Handle;
                vaultTaskDialog.Show(ptr);
                // Returning here skips the time comparison, so the state stays Invalid.
                return;//Can't find the file, no need to update the current state.
            }
            // A zero stored time means no time was recorded. It is filled from the last write time
            // of the active model document's file, not from the instance's own path. Model space
            // information with a zero time is not filled.
            if (null != provInfo && provInfo.SourceFileLastModifyTimeUtc == 0)
            {
                //Need to handle the top level. 
                //If Assembly, Ipt, Dwg user will drag them firstly.
                if (!(instance.Application.ActiveDocument is ModelDocument doc))
                {
                    // If any step here returns early, the stored time stays zero and is not used
                    // in a comparison on this call.
                    return ;
                }
                var docStorage = doc.Storage;
                if(null==docStorage)
                {
                    return;
                }
                //IAM, IPT, DWG
                if(string.IsNullOrEmpty(docStorage.Filename))
                {
                    return ;
                }
                FileInfo info = new FileInfo(docStorage.Filename);
                if(!info.Exists)
                {
                    return ;
                }
                DateTime lastWriteTimeUtc = info.LastWriteTimeUtc;
                // ToFileTimeUtc gives 100-nanosecond ticks since 1601 UTC, the same unit that
                // FromFileTimeUtc reads back below, so the value is stored once and reused on
                // later checks.
                provInfo.SourceFileLastModifyTimeUtc = lastWriteTimeUtc.ToFileTimeUtc();
            }
            // Component definition information is used when present; model space information is
            // used only when the first cast failed.
            var timeDocument = null==provInfo? DateTime.FromFileTimeUtc(mInfo.SourceFileLastModifyTimeUtc):DateTime.FromFileTimeUtc(provInfo.SourceFileLastModifyTimeUtc);
            TimeSpan substrection = timeDocument - parser.LastModifyTime;
            // The tolerance is 0.9 seconds either way. Example: a stored time of 10:00:05 against
            // a parser time of 10:00:03 gives +2 s and OutOfDate; against 10:00:07 it gives −2 s
            // and InBusiness; against 10:00:05.5 it gives −0.5 s and UpToDate.
            if (substrection.TotalSeconds > 0.9)
            {
                instance.SourceFileState = SourceFileState.OutOfDate;
            }
            else if (substrection.TotalSeconds < -0.9)
            {
                instance.SourceFileState = SourceFileState.InBusiness;
            }
            else
            {
                instance.SourceFileState = SourceFileState.UpToDate;
            }
        }

        /// <summary>
        /// Check all files' state
        /// </summary>
        /// <param name="topDoc">the opening top level document</param>
        public static void CheckAllFilesStates(Document topDoc)
        {
            // Each missing link in the chain from document to sheet, model, definition and
            // instances ends the check silently, and nothing is changed.
            var doc = topDoc as ModelDocument;
            if (null == doc)
            {
                return;
            }
            // Only a 3D model sheet is handled; any other active sheet type returns here.
            var model3DSheet=doc.ActiveModelSheet as ModelSheet3D;
            if(null==model3DSheet)
            {
                return;
            }
            var activeModel = model3DSheet.Model; ;
            if (null == activeModel)
            {
                return;
            }
            var compDef = activeModel.ComponentDefinition;
            if (null == compDef)
            {
                return;
            }
            var instances = compDef.ReferencedComponentInstances;
            if (null == instances)
            {
                return;
            }
            // An empty collection returns early, though the loop below would do nothing anyway.
            if (instances.Count <= 0)
            {
                return;
            }
            foreach (var item in instances)
            {
                // Each instance is checked with the default flag, so a batch check never opens the
                // vault sign-in dialog.
                CheckFileState(item);//Not show the vault not sign in message box.
            }
        }
    }
}
