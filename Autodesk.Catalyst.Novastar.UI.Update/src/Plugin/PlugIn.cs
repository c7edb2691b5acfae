/*
 * Adds source-file commands to a host application and shows them on component context menus
 * according to each component's source-file state. OnActivate stores the application and
 * subscribes to context-menu and document-open events. OnCreateCommands registers five commands,
 * and OnCreateUI then builds the ribbon controls and binds each button to the command of the same
 * name, so it needs the commands to exist first. Each context-menu query for a component instance
 * picks a builder by the instance's state; the builder refills one shared split button with the
 * enabled commands and inserts it, plus a separator, at the menu's top.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Controls;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Selections;
using Autodesk.Catalyst.Novastar.UI.Update.Commands;
using Autodesk.Catalyst.Novastar.UI.Update.Messages;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Novastar.UI.Update.Plugin
{
    /// <summary>
    /// Implements IPlugIn explicitly, so its contract members are callable only through that
    /// interface; the event handlers and menu builders are private helpers.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        /// <summary>
        /// Static so the static Application and VaultService properties can reach it; it is null
        /// until OnActivate runs and is replaced on each activation.
        /// </summary>
        private static Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;
        /// <summary>
        /// Created in OnCreateUI under the plug-in's identifier; it owns the control definitions
        /// made there.
        /// </summary>
        private ControlContext mControlContext;
        /// <summary>
        /// Created once in OnCreateUI and never recreated, so its text, icon and item list carry
        /// whatever the last context-menu query set.
        /// </summary>
        private RibbonControlSplitButton mFileSourceSplitBtn;
        private RibbonControlButton mUpdateBtn;
        private RibbonControlButton mCheckFileStatusBtn;
        private RibbonControlButton mReplaceFromVaultBtn;
        private RibbonControlButton mReplaceFromLocalBtn;
        /// <summary>
        /// The same separator object goes into the context menu after the split button and, when a
        /// helper is asked, into the split button's own item list.
        /// </summary>
        private RibbonControlSeperator mSeperatorCtrl;

        public static Autodesk.Catalyst.Components.Framework.Objects.Application Application
        {
            // Returns the instance stored by OnActivate; reads before activation get null.
            get
            {
                return mApplication;
            }
        }

        /// <summary>
        /// Vault service of the application
        /// </summary>
        private static VaultService mVaultService;

        /// <summary>
        /// Vault service of the application
        /// </summary>
        public static VaultService VaultService
        {
            get
            {
                if (mVaultService == null)
                {
                    // Looked up on first use and cached; this needs OnActivate to have set the
                    // application first.
                    mVaultService = mApplication.ServiceManager.GetService(VaultService.VaultServiceType) as VaultService;
                }

                // If the service manager has no service of that type, or it is not a VaultService,
                // the field stays null and the lookup is tried again on the next read.
                return mVaultService;
            }
        }


        string IPlugIn.UniqueIdentifier
        {
            get
            {
                // The same assembly-derived name keys the control context created in OnCreateUI.
                return Globals.UniqueIdentifier;
            }
        }

        PlugInFlags IPlugIn.Flags
        {
            get
            {
                return PlugInFlags.AutoActivate;
            }
        }

        #region OnActivate
        /// <summary>
        /// Only subscribes to events; commands and ribbon controls come later from OnCreateCommands
        /// and OnCreateUI, which both use the application stored here.
        /// </summary>
        void IPlugIn.OnActivate(IApplication application)
        {
            // The cast must succeed; the lines below use the result without a null check.
            mApplication = application as Autodesk.Catalyst.Components.Framework.Objects.Application;

            // Every context menu request now passes through the handler below, which ignores all
            // but component instance nodes.
            mApplication.EventManager.ContextMenuEvents.OnContextMenuEventQueryContents += new Autodesk.Catalyst.Components.Framework.Contexts.ContextMenuEventQueryContentsContextHandler(ContextMenuEvents_OnContextMenuEventQueryContents);

            // Every document open now reaches the open handler, which queues a file state check
            // for visible documents.
            mApplication.EventManager.DocumentEvents.OnDocumentEventOpened += new Autodesk.Catalyst.Components.Framework.Events.DocumentOpenEventContextHandler(DocumentEvents_OnDocumentEventOpened);
        }
        #endregion

        #region OnDeactivate
        void IPlugIn.OnDeactivate()
        {
            // Removing a fresh delegate works because delegate equality compares target and
            // method, so it matches the one added in OnActivate.
            mApplication.EventManager.ContextMenuEvents.OnContextMenuEventQueryContents -= new Autodesk.Catalyst.Components.Framework.Contexts.ContextMenuEventQueryContentsContextHandler(ContextMenuEvents_OnContextMenuEventQueryContents);

            mApplication.EventManager.DocumentEvents.OnDocumentEventOpened -= new Autodesk.Catalyst.Components.Framework.Events.DocumentOpenEventContextHandler(DocumentEvents_OnDocumentEventOpened);
        }
        #endregion

        #region OnCreateCommands
        /// <summary>
        /// Must run before OnCreateUI, which looks each button's handler up in this same collection
        /// by command name; each command gets the application to act on.
        /// </summary>
        void IPlugIn.OnCreateCommands()
        {
            Autodesk.Catalyst.Components.Framework.Objects.Commands commands = mApplication.CommandManager.Commands;

            // The order of adds here is not the order of the menu items; the builders decide that
            // per state.
            commands.Add(new CommandUpdate(mApplication));
            commands.Add(new CommandReplaceFromLocal(mApplication));
            commands.Add(new CommandReplaceFromVault(mApplication));
            commands.Add(new CommandCheckFileStatus(mApplication));
            commands.Add(new CommandSetUpdatePaths(mApplication));
        }
        #endregion

        #region OnDestroyCommands
        /// <summary>
        /// Left empty; commands added in OnCreateCommands are not removed by the plug-in.
        /// </summary>
        void IPlugIn.OnDestroyCommands()
        {
        }
        #endregion

        #region OnCreateUI
        void IPlugIn.OnCreateUI()
        {
            mControlContext = mApplication.ControlManager.ControlContexts.Create(Globals.UniqueIdentifier);

            string cmdUpdateAll = Globals.CommandUpdateAll;
            // The button's id is the command's name, so the control and its command are tied only
            // by this string.
            mUpdateBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(cmdUpdateAll);
            mUpdateBtn.Text = global::Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.CmdUpdateAll;
            mUpdateBtn.Icon = global::Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.Publish_Update_32px;
            // The command found under the button's own name becomes its handler; the explicit cast
            // throws if that command does not implement the button handler interface.
            mUpdateBtn.Handler = (IRibbonControlButtonHandler)mApplication.CommandManager.Commands[cmdUpdateAll];

            string cmdCheckFileStatus = Globals.CommandCheckFileStatus;
            mCheckFileStatusBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(cmdCheckFileStatus);
            mCheckFileStatusBtn.Text = global::Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.CmdCheckFileStatus;
            mCheckFileStatusBtn.Icon = global::Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.IconCheckFileStatusEnable;
            mCheckFileStatusBtn.Handler = (IRibbonControlButtonHandler)mApplication.CommandManager.Commands[cmdCheckFileStatus];

            string cmdReplaceFromVault = Globals.CommandReplaceFromVault;
            mReplaceFromVaultBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(cmdReplaceFromVault);
            mReplaceFromVaultBtn.Text = global::Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.CmdReplaceFromVault;
            // No icon is set for the two replace buttons here, unlike update and check status.
            mReplaceFromVaultBtn.Handler = (IRibbonControlButtonHandler)mApplication.CommandManager.Commands[cmdReplaceFromVault];

            string cmdReplaceFromLocal = Globals.CommandReplaceFromLocal;
            mReplaceFromLocalBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(cmdReplaceFromLocal);
            mReplaceFromLocalBtn.Text = global::Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.CmdReplaceFromLocal;
            mReplaceFromLocalBtn.Handler = (IRibbonControlButtonHandler)mApplication.CommandManager.Commands[cmdReplaceFromLocal];

            // One split button and one separator are shared by every context menu; each menu
            // builder clears and refills its items.
            mFileSourceSplitBtn = mControlContext.ControlDefinitions.CreateRibbonControlSplitButton("FileSourceCategory");
            mFileSourceSplitBtn.IsSynchronizedWithCurrentItem = false;
            mFileSourceSplitBtn.IsSplit = false;
            mFileSourceSplitBtn.ListStyle = RibbonSplitButtonListStyle.List;
            mFileSourceSplitBtn.ListImageSize = RibbonImageSize.Small;
            mFileSourceSplitBtn.Icon = Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.IconSourceFiles;
            mFileSourceSplitBtn.Text = Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.SourceFilesText;

            mSeperatorCtrl = mControlContext.ControlDefinitions.CreateRibbonControlSeparator();
            mSeperatorCtrl.SeparatorStyle = RibbonControlSeparatorStyle.Normal;
        }
        #endregion

        #region OnDestroyUI
        /// <summary>
        /// Left empty; controls built in OnCreateUI stay in the fields for the plug-in's lifetime.
        /// </summary>
        void IPlugIn.OnDestroyUI()
        {
        }
        #endregion

        #region RegisteredTypeFactories
        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            get
            {
                // No type factories are registered by this plug-in.
                return null;
            }
        }
        #endregion

        #region OnCreatePropertiesUI
        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }
        #endregion

        #region Settings
        IFrameworkSettings IPlugIn.Settings
        {
            // This plug-in exposes no settings object.
            get { return null; }
        }
        #endregion

        private void ContextMenuEvents_OnContextMenuEventQueryContents(ContextMenuEventQueryContentsContext context)
        {
            // Only component instance nodes get the source file menu.
            bool isComponentDefinitionSource = context.Source is ContextMenuComponentInstanceSource;
            // A source of any other kind returns here, leaving the host's menu as it was.
            if (isComponentDefinitionSource == false)
            {
                return;
            }

            ContextMenuComponentInstanceSource contextInstanceSource = context.Source as ContextMenuComponentInstanceSource;
            // The node's object must itself be a ComponentInstance; otherwise the menu is left
            // unchanged.
            ComponentInstance docLevelInst = contextInstanceSource.ComponentInstance.Object as ComponentInstance;

            if (docLevelInst == null)
            {
                return;
            }

            // Menus are added only while the active document is a model document.
            ModelDocument modelDoc = mApplication.ActiveDocument as ModelDocument;

            if (modelDoc == null )
            {
                return;
            }

            // The active instance itself stands for the components node and gets the update-all
            // menu, shown only when some top-level component has a known file state.
            if (modelDoc.ActiveComponentInstance == docLevelInst)
            {
                if (this.IsUpdateSupport(modelDoc))
                {
                    this.AddContextMenuForComponentsNode(context);
                }
            }
            else if (docLevelInst.Parent == modelDoc.ActiveComponentInstance.Child)
            {
                // UTD gets check status and replace items, MISSING and OOD get update and replace,
                // NOT_PRESENT gets the recover labels; any other state, such as UNKNOWN, adds
                // nothing.
                if (docLevelInst.SourceFileState == SourceFileState.UTD)
                {
                    this.AddContextMenuForSourceFileUpToDate(context);
                }
                else if (docLevelInst.SourceFileState == SourceFileState.MISSING || docLevelInst.SourceFileState == SourceFileState.OOD)
                {
                    this.AddContextMenuForSourceFileNeedUpdate(context);
                }
                else if (docLevelInst.SourceFileState == SourceFileState.NOT_PRESENT)
                {
                    this.AddContextMenuForSourceFileNotPresent(context);
                }
            }
        }

        private void DocumentEvents_OnDocumentEventOpened(DocumentOpenEventContext context)
        {
            // Acts only in the pre-open timing and for visible documents; the state check is
            // queued on the window's message queue rather than run here.
            if (context.Timing == EventContextTiming.Post || context.Document == null)
            {
                return;
            }

            if (context.Visible == false)
            {
                return;
            }
            // DefaultWindow is used without a null check, so a visible document is expected to
            // have one; the message holds the document to check.
            context.Document.DefaultWindow.MessageQueue.Add(new CheckFileStateMessage(context.Document));
        }
        
        /// <summary>
        /// Shows check file status, then update all, with a separator between them only when check
        /// file status was added.
        /// </summary>
        private void AddContextMenuForComponentsNode(ContextMenuEventQueryContentsContext context)
        {
            // Accumulated with |=, so it ends true if any helper added an item.
            bool addContext = false;
           
            mFileSourceSplitBtn.Items.Clear();
            // The icon is reset on every query because the other builders set their own state
            // icons on the same button.
            mFileSourceSplitBtn.Icon = Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.IconSourceFiles;
            //add check file status button
            addContext |= this.AddCheckFileButton(false);
            
            //add Update button
            addContext |= this.AddUpdateButton(addContext, true);
     
            // The split button and separator go at the top of the menu only when at least one
            // command was enabled.
            if (addContext)
            {
                // Example: with check status disabled and update enabled, addContext goes false
                // then true, update is added with no separator before it, and the split button
                // lands at index 0 with the separator at 1.
                context.RibbonControls.Insert(0, mFileSourceSplitBtn);
                context.RibbonControls.Insert(1, mSeperatorCtrl);
            }
        }

        private void AddContextMenuForSourceFileUpToDate(ContextMenuEventQueryContentsContext context)
        {
            // Passing addContext to AddReplaceFromVault puts a separator before it only when check
            // status was added; replace from local never gets one here.
            bool addContext = false;

            mFileSourceSplitBtn.Items.Clear();
            mFileSourceSplitBtn.Icon = Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.IconFileUptoDate;
            //add check file status button
            addContext |= this.AddCheckFileButton(false);

            //add Repalce From Vault button
            addContext |= this.AddReplaceFromVault(addContext, false);

            //add Replace From Local button
            addContext |= this.AddReplaceFromLocal(false, false);
    
            if (addContext)
            {
                context.RibbonControls.Insert(0, mFileSourceSplitBtn);
                context.RibbonControls.Insert(1, mSeperatorCtrl);
            }
        }

        /// <summary>
        /// Missing and out-of-date files share this menu; update is labelled for one component
        /// here.
        /// </summary>
        private void AddContextMenuForSourceFileNeedUpdate(ContextMenuEventQueryContentsContext context)
        {
            // No helper here asks for a separator, so the list is update for one component,
            // replace from vault and replace from local, each only if its command is enabled.
            bool addContext = false;

            mFileSourceSplitBtn.Items.Clear();
            mFileSourceSplitBtn.Icon = Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.IconFileNeedUpdate;
            
            //add Update button
            addContext |= this.AddUpdateButton(false, false);

            //add Repalce From Vault button
            addContext |= this.AddReplaceFromVault(false, false);

            //add Replace From Local button
            addContext |= this.AddReplaceFromLocal(false, false);
 
            if (addContext)
            {
                context.RibbonControls.Insert(0, mFileSourceSplitBtn);
                context.RibbonControls.Insert(1, mSeperatorCtrl);
            }
        }

        /// <summary>
        /// With no file present, the replace buttons are relabelled as recover actions.
        /// </summary>
        private void AddContextMenuForSourceFileNotPresent(ContextMenuEventQueryContentsContext context)
        {
            // Check status and update are left out for this state; only the two recover items can
            // appear.
            bool addContext = false;

            mFileSourceSplitBtn.Items.Clear();
            mFileSourceSplitBtn.Icon = Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.IconFileNotPresent;

            //add Repalce From Vault button
            addContext |= this.AddReplaceFromVault(false, true);

            //add Replace From Local button
            addContext |= this.AddReplaceFromLocal(false, true);
    
            if (addContext)
            {
                context.RibbonControls.Insert(0, mFileSourceSplitBtn);
                context.RibbonControls.Insert(1, mSeperatorCtrl);
            }
        }

        /// <summary>
        /// Each add helper returns true only if its command is enabled, so the callers know whether
        /// the menu has anything to show.
        /// </summary>
        private bool AddUpdateButton(bool bAddSeparatorBefore, bool bUpdateAll=true)
        {
            // Enabled is read on every query rather than cached, so the menu follows the command's
            // current state.
            Command cmdUpdate = mApplication.CommandManager.Commands[Globals.CommandUpdateAll];
            if (cmdUpdate.Enabled)
            {
                if (bAddSeparatorBefore)
                {
                    mFileSourceSplitBtn.Items.Add(mSeperatorCtrl);
                }
                
                // The text is set on every call because the button is shared: the components node
                // labels it for all, a single component for one.
                if (bUpdateAll)
                {
                    mUpdateBtn.Text = global::Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.CmdUpdateAll;
                }
                else
                {
                    mUpdateBtn.Text = global::Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.CmdUpdateOneComponent;
                }
                mFileSourceSplitBtn.Items.Add(mUpdateBtn);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The separator flag is not used here; no separator is ever added before this button.
        /// </summary>
        private bool AddCheckFileButton(bool bAddSeparatorBefore)
        {
            Command cmdCheckFileStatus = mApplication.CommandManager.Commands[Globals.CommandCheckFileStatus];
            if (cmdCheckFileStatus.Enabled)
            {
                // Enabled and icon are set on each enabled query; a disabled command leaves the
                // button out of the list rather than showing it greyed.
                mCheckFileStatusBtn.Enabled = true;
                mCheckFileStatusBtn.Icon = global::Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.IconCheckFileStatusEnable;
                mFileSourceSplitBtn.Items.Add(mCheckFileStatusBtn);
                return true;
            }
            return false;
        }

        private bool AddReplaceFromVault(bool bAddSeparatorBefore, bool bRecover=false)
        {
            Command cmdReplaceFromVault = mApplication.CommandManager.Commands[Globals.CommandReplaceFromVault];
            // Same pattern as AddUpdateButton: a disabled command adds nothing and returns false.
            if (cmdReplaceFromVault.Enabled)
            {
                if (bAddSeparatorBefore)
                {
                    mFileSourceSplitBtn.Items.Add(mSeperatorCtrl);
                }

                // Rewriting the text on every call keeps a recover label from a NOT_PRESENT menu
                // from carrying over into the next menu.
                if (bRecover)
                {
                    mReplaceFromVaultBtn.Text = Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.RecoverFromVaultText;
                }
                else
                {
                    mReplaceFromVaultBtn.Text = global::Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.CmdReplaceFromVault;
                }
                mFileSourceSplitBtn.Items.Add(mReplaceFromVaultBtn);
                return true;
            }
            return false;
        }

        private bool AddReplaceFromLocal(bool bAddSeparatorBefore, bool bRecover=false)
        {
            Command cmdReplaceFromLocal = mApplication.CommandManager.Commands[Globals.CommandReplaceFromLocal];
            if (cmdReplaceFromLocal.Enabled)
            {
                if (bAddSeparatorBefore)
                {
                    mFileSourceSplitBtn.Items.Add(mSeperatorCtrl);
                }

                // As with the vault button, the label is reset on each call: recover text when
                // bRecover is set, replace text otherwise.
                if (bRecover)
                {
                    mReplaceFromLocalBtn.Text = Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.RecoverFromLocalText;
                }
                else
                {
                    mReplaceFromLocalBtn.Text = global::Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.CmdReplaceFromLocal;
                }
                mFileSourceSplitBtn.Items.Add(mReplaceFromLocalBtn);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true as soon as one top-level referenced instance has a file state other than
        /// UNKNOWN; false on any null along the chain or an empty list.
        /// </summary>
        private bool IsUpdateSupport(ModelDocument modelDoc)
        {
            if (modelDoc == null)
            {
                return false;
            }

            // The cast leaves null for an active sheet that is not a 3D model sheet, which ends
            // the check with false.
            ModelSheet3D activeModelSheet = modelDoc.ActiveModelSheet as ModelSheet3D;
            if (activeModelSheet == null)
            {
                return false;
            }

            ModelBlock dboModel = activeModelSheet.Model;
            if (dboModel == null)
            {
                return false;
            }

            ComponentDefinition docComponentDefinition = dboModel.ComponentDefinition;
            if (docComponentDefinition == null)
            {
                return false;
            }

            // ReferencedComponentInstances is taken as the top-level list; its members decide
            // whether update-all is offered.
            ComponentInstances topLevelInstance = docComponentDefinition.ReferencedComponentInstances;
            if (topLevelInstance == null)
            {
                return false;
            }

            // Example: top-level states UNKNOWN, UNKNOWN, OOD return true on the third; all
            // UNKNOWN, or no instances, return false and the components node gets no menu.
            foreach (ComponentInstance component in topLevelInstance)
            {
                if (component.SourceFileState != SourceFileState.UNKNOWN)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
