/*
 * Provides the framework's plug-in entry points. Activation maps the application settings name to
 * this plug-in's identifier, subscribes to storage-object state changes and registers an online
 * help service; deactivation undoes the subscription and the registration. When a storage object
 * that owns traits enters the removing state, its traits are removed from the document. That
 * removal is wrapped in a delete transaction only during a multi transaction with an active
 * document and no undo or redo running. The command, UI and property UI hooks do nothing, and the
 * factory list holds only Factory.Instance.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Framework.Utilities;
using Autodesk.Catalyst.Components.Interfaces;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Autodesk.Catalyst.Components.Interfaces.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using System;
using System.Security.Permissions;

namespace Autodesk.Catalyst.Components.Framework.PlugInImplementation
{
    /// <summary>
    /// The full-trust demand applies to the class as a whole.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class PlugIn : IPlugIn
    {
        /// <summary>
        /// Created by the Settings property on first read, then reused.
        /// </summary>
        private ApplicationSettings _settings;
        private Application mApplication;
        /// <summary>
        /// Kept so that the instance unregistered on deactivation is the one registered on
        /// activation.
        /// </summary>
        private OnlineHelpService mOnlineHelpService;

        public PlugIn() : base()
        {
        }

        #region IPlugin

        string IPlugIn.UniqueIdentifier
        {
            get { return Autodesk.Catalyst.Components.Framework.PlugIn.Globals.UniqueIdentifier; }
        }

        PlugInFlags IPlugIn.Flags
        {
            get { return PlugInFlags.Default; }
        }

        #region Activate

        void IPlugIn.OnActivate(IApplication application)
        {
            // Settings may be null; then no mapping is made, but activation continues.
            if (application.Settings != null)
            {
                application.Settings.Map(Autodesk.Catalyst.Components.Interfaces.Names.Settings.ApplicationSettings.UniqueIdentifier, ((IPlugIn) this).UniqueIdentifier);
            }

            // The cast yields null for any IApplication that is not the framework's own
            // Application. In that case no events are hooked and no service is registered.
            mApplication = application as Application;
            if (mApplication != null)
            {
                if ((mApplication.EventManager != null) &&
                    (mApplication.EventManager.StorageObjectEvents != null))
                {
                    mApplication.EventManager.StorageObjectEvents.OnStorageObjectStateChanged +=
                        new StorageObjectEventHandler(StorageObjectEvents_OnStorageObjectStateChanged);
                }

                if (mApplication.ServiceManager != null)
                {
                    mOnlineHelpService = new OnlineHelpService(mApplication);
                    mApplication.ServiceManager.RegisterService(mOnlineHelpService);
                }
            } 
        }
        #endregion

        #region Deactivate

        void IPlugIn.OnDeactivate()
        {
            if (mApplication != null)
            {
                if ((mApplication.EventManager != null) &&
                    (mApplication.EventManager.StorageObjectEvents != null))
                {
                    // Removing a new delegate works here because delegate equality compares target
                    // and method, so it matches the one added on activation.
                    mApplication.EventManager.StorageObjectEvents.OnStorageObjectStateChanged -=
                        new StorageObjectEventHandler(StorageObjectEvents_OnStorageObjectStateChanged);
                }

                if (mApplication.ServiceManager != null)
                {
                    mApplication.ServiceManager.UnregisterService(mOnlineHelpService);
                }
            }
        }
        #endregion

        #region Commands

        void IPlugIn.OnCreateCommands()
        {
        }

        void IPlugIn.OnDestroyCommands()
        {
        }

        #endregion

        #region UI

        void IPlugIn.OnCreateUI()
        {
        }

        void IPlugIn.OnDestroyUI()
        {
        }
        #endregion

        #region Factory

        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            get
            {
                RegisteredTypeFactories factories = new RegisteredTypeFactories();
                // A new collection is built on each read, always holding only Factory.Instance.
                factories.Add(Factory.Instance);
                return factories;
            }
        }

        #endregion

        #region PropUI

        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }

        #endregion
        #endregion

        #region IPlugIn Settings
        IFrameworkSettings IPlugIn.Settings
        {
            get 
            {
                if (this._settings == null) 
                {
                    this._settings = new ApplicationSettings();
                }
                return this._settings;
            }
        }
        #endregion

        #region Interactions
        private void StorageObjectEvents_OnStorageObjectStateChanged(StorageObjectEventContext context)
        {
            // Does nothing when activation was given an application of another type.
            if (mApplication == null)
            {
                return;
            }

            //only delete the trait when the StorageObject is being deleted
            if (context.StorageObject.State != StorageObjectStates.Removing)
            {
                return;
            }

            // Only objects implementing ITraitOwner carry traits; any other object is ignored.
            ITraitOwner traitOwner = context.StorageObject as ITraitOwner;
            if(traitOwner==null)
            {
                return;
            }

            Document document = mApplication.ActiveDocument;
            if (mApplication.ActiveDocument == null)
            {
                //try to get a valid Document object in case there is yet no active Document
                //this can happen when an existing file is imported into a session where no file is opened yet.
                document = StorageProviderHost.GetDocumentForStorageObject(context.StorageObject) as Document;
            }
            if (document == null)
            {
                return;
            }

            // A transaction is wanted only with an active document, a transaction manager, and no
            // undo or redo in progress. During undo or redo, traits are removed without a new
            // transaction.
            bool needTransaction = true;
            if ((mApplication.ActiveDocument == null) ||
                (mApplication.TransactionManager == null) ||
                (mApplication.TransactionManager.IsUndoingOrRedoing))
            {
                needTransaction = false;
            }

            RemoveTraits(document, traitOwner, needTransaction);
        }

        /// <summary>
        /// Removes the owner's traits only when the active sheet has a trait system and a
        /// storyboard on its sequence entry. Any missing link makes it return without doing
        /// anything.
        /// </summary>
        private void RemoveTraits(Document document, ITraitOwner traitOwner, bool needTransaction)
        {
            #region argument checks
            if (document == null)
            {
                return;
            }

            if (document.ActiveSheet == null)
            {
                return;
            }

            if (document.ActiveSheet.TraitSystem == null)
            {
                return;
            }
            #endregion

            #region skip Storyboard deletion
            if (document.ActiveSheet.StoryboardSequenceEntry == null)
            {
                return;
            }

            if (document.ActiveSheet.StoryboardSequenceEntry.Storyboard == null)
            {
                return;
            }
            #endregion

            #region remove traits from entries referring to this storage object
            TransactionManager transactionManager = mApplication.TransactionManager;

            //when multi transaction is the case, we need to wrap this into another transaction
            //this will make sure entries for a deleted StorageObject will be also removed as part of the undo/redo
            Transaction transaction = null;
            if (needTransaction && transactionManager.IsMultiTransaction())
            {
                // The transaction object is built before the traits are removed, and only started
                // and committed after the removal.
                transaction = new TransactionForDeleteTraitOwner(
                    transactionManager,
                    mApplication.ActiveDocument,
                    traitOwner);
            }

            // Runs whether or not a transaction was created.
            TraitOwnerUtility.RemoveTraits(document, traitOwner);

            if (transaction != null)
            {
                // A transaction exists only when ActiveDocument was non-null, in which case
                // document is the active document, so the transaction refers to that same
                // document.
                transactionManager.StartTransaction(mApplication.ActiveDocument, transaction);
                transaction.Commit();
            }
            #endregion
        }
        #endregion 
    }
}
