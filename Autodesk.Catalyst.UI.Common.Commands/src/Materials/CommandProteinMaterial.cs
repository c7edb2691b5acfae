/*
 * Drives the material browser. Running the command sets the help topic, begins material adorners,
 * hooks this command's apply callback and close handler into the material UI manager, and shows
 * the browser. When the browser applies a material, OnApplyMaterial passes the material, library
 * and option to the separate apply-material command and executes it; for add-to-favorites it then
 * reports a library error or any materials not found. Closing the browser clears the help topic,
 * ends adorners, unhooks the callback, restores highlight adorners and notifies the apply command.
 * Application close and document save events, subscribed in the constructor, shut down the UI or
 * re-establish adorners around a save.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.ProteinMaterialUI;
using Autodesk.Catalyst.Components.ProteinMaterialUtility;
using Autodesk.Catalyst.UI.Common.Commands.Help;
using Autodesk.Catalyst.UI.Controls.Dialog;

namespace Autodesk.Catalyst.UI.Common.Commands.Materials
{
    public class CommandProteinMaterial : Command
    {
        /// <summary>
        /// The command that does the actual applying. If it is still null after the browser is
        /// shown, it is looked up in the command manager; it can also be supplied through
        /// SetApplyProteinMaterialCmd.
        /// </summary>
        private CommandModelApplyProteinMaterial mApplyProteinMatrialCmd;
        /// <summary>
        /// Takes the result of showing the browser, and is set to false when an add-to-favorites
        /// returns a library error. While it is false, the not-found report is skipped.
        /// </summary>
        private bool mIsProteinLibOK = true;

        public CommandProteinMaterial(Application application)
            : base(application)
        {
            application.ApplicationEvents.OnApplicationClose += new ApplicationEventContextHandler(ApplicationEvents_OnApplicationClose);
            application.EventManager.DocumentEvents.OnDocumentEventSave += DocumentEvents_OnDocumentEventSave;
        }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandProteinMaterials; }
        }

        public override bool IsExclusive()
        {
            return false;
        }

        protected override void OnExecute()
        {
            CommandHelp cmd = Application.CommandManager.Commands[Names.Commands.CommandHelp] as CommandHelp;
            if (cmd != null)
            {
                cmd.Topic = "LINK_ID_MATERIAL";
            }
            ProteinMaterialUIMgr.get();
            MaterialAdornerUtil.Begin(Application);
            Advise();
            mIsProteinLibOK = ProteinMaterialUIMgr.ShowMaterialBrowser(true);

            // Currently, Apply Protein Material command is registered in the command managager only
            // when its command stack is monitored by the command managager is stared.
            // For favorites command, however, it is not. We need its command. As work around, try to
            // find it again when closing the material browser.

            if (mApplyProteinMatrialCmd == null)
            {
                string name = Names.Commands.CommandModelApplyProteinMaterial;
                mApplyProteinMatrialCmd = Application.CommandManager.Commands[name] as CommandModelApplyProteinMaterial;
            }
        }

        private void Advise()
        {
            // The null check keeps repeated runs from subscribing the close handler again while
            // the callback is still hooked. The close handler calls UnAdvise and clears the
            // callback, so the next run hooks both again.
            if (ProteinMaterialUIMgr.OnApplyMaterial == null)
            {
                ProteinMaterialUIMgr.OnApplyMaterial = this.OnApplyMaterial;
                ProteinMaterialUIMgr.get().OnMaterialBrowserClosed += CommandProteinMaterial_OnMaterialBrowserClosed;
            }
        }

        private void UnAdvise()
        {
            if (ProteinMaterialUIMgr.OnApplyMaterial != null)
            {
                ProteinMaterialUIMgr.OnApplyMaterial = null;
            }
        }
        
        private void CommandProteinMaterial_OnMaterialBrowserClosed(object sender, EventArgs e)
        {
            CommandHelp cmd = Application.CommandManager.Commands[Names.Commands.CommandHelp] as CommandHelp;
            if (cmd != null)
            {
                cmd.Topic = string.Empty;
            }
            MaterialAdornerUtil.End(Application);
            UnAdvise();
            MaterialAdornerUtil.RestoreHighlightAdorners(Application.ActiveDocument);
            // The handler removes itself, so each Advise leaves exactly one subscription.
            ProteinMaterialUIMgr.get().OnMaterialBrowserClosed -= CommandProteinMaterial_OnMaterialBrowserClosed;
            
            mApplyProteinMatrialCmd.OnMaterialBrowserClosed();
        }

        private bool OnApplyMaterial(String materialId, String libraryId, ApplyProteinMaterialOption option)
        {
            //Return value is used to decide if an application material should be updated in the select current material ui
            if (Application.ActiveDocument == null || Application.ActiveDocument.SelectionSet.Count == 0)
            {
                return false;
            }
            // The apply command reads these three properties when it runs, so they must be set
            // before Execute.
            mApplyProteinMatrialCmd.AssetDefinitionName = materialId;
            mApplyProteinMatrialCmd.LibraryName = libraryId;
            mApplyProteinMatrialCmd.ApplyMaterialOption = option;
            mApplyProteinMatrialCmd.Execute();

            if (ApplyProteinMaterialOption.ADDTOFAV == option)
            {
                OutcomeManager om = OutcomeManager.Instance;
                // Only the most recent outcome is inspected, and all outcomes are cleared so that
                // none is reported again on a later apply.
                if (om.GetOutcomes().Count > 0)
                {
                    Outcome oc = om.GetLastOutcome();
                    if (oc != null)
                    {
                        om.ClearOutcomes();
                        if (oc is ProteinLibraryErrorOutcome)
                        {
                            // If Favorite Lib is not OK, don't show the dialog of SucceedOutcome
                            mIsProteinLibOK = false;
                            ProteinLibraryErrorOutcome plErrorOutcome = oc as ProteinLibraryErrorOutcome;
                            OutcomeDialog diaProteinLibError = new OutcomeDialog();
                            diaProteinLibError.ShowDialog(plErrorOutcome);
                        }
                    }
                }
                if (mIsProteinLibOK)
                {
                    List<String> lost = MaterialLibraryUtil.GetLostList();
                    if (lost.Count > 0)
                    {
                        OutcomeDialog diaProteinMatNotFound = new OutcomeDialog();
                        ProteinMaterialNotFoundOutcome notFoundOutcome = new ProteinMaterialNotFoundOutcome(lost);
                        diaProteinMatNotFound.ShowDialog(notFoundOutcome);
                    }
                }
                // The lost list is cleared whether or not it was shown, so each add-to-favorites
                // reports only its own missing materials.
                MaterialLibraryUtil.ClearLostList();
            }

            return true;
        }

        private void ApplicationEvents_OnApplicationClose(ApplicationEventContext context)
        {
            // Acts only once the application has closed, unhooking the callback before closing the
            // material UI manager.
            if (context.Timing == EventContextTiming.After)
            {
                UnAdvise();
                ProteinMaterialUIMgr.Close();
            }
        }
        private void DocumentEvents_OnDocumentEventSave(DocumentEventContext context)
        {
            // need to reEstablish Protein Material adorners when doc save successfully
            if (ProteinMaterialUIMgr.IsMaterialBrowserVisible())
            {
                // After a successful save, adorners are ended and highlight adorners restored;
                // after a failed save, adorners are begun again. Nothing happens unless the
                // browser is visible.
                if (context.Timing == EventContextTiming.After)
                {
                    MaterialAdornerUtil.End(Application);
                    MaterialAdornerUtil.RestoreHighlightAdorners(Application.ActiveDocument);
                }
                else if (context.Timing == EventContextTiming.Failed)
                {
                    MaterialAdornerUtil.Begin(Application);
                }
            }
        }
        
        public bool IsProteinLibOK
        {
            get { return mIsProteinLibOK; }
            set { mIsProteinLibOK = value; }
        }

        public void SetApplyProteinMaterialCmd(CommandModelApplyProteinMaterial command)
        {
            mApplyProteinMatrialCmd = command;
        }

        public void HideUI()
        {
            Components.ProteinMaterialUI.ProteinMaterialUIMgr.ShowMaterialBrowser(false);
        }
    }
}
