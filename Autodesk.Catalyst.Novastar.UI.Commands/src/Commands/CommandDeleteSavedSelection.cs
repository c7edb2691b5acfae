using System.Collections.Generic;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Ribbon = Autodesk.Catalyst.Components.Controls.Objects.RibbonControl;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    /// <summary>
    /// Not exclusive and does not use the current selection; it acts only on the saved selection
    /// passed as context.
    /// </summary>
    public class CommandDeleteSavedSelection : Command
    {
        #region Constructors
        /// <summary>
        /// Creates a command, to delete an object that contains a saved selection
        /// </summary>
        /// <param name="application">The application, command is run on</param>
        public CommandDeleteSavedSelection(Application application)
            : base(application)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets a value indicating whether it is an exclusive command
        /// </summary>
        /// <returns>Returns false</returns>
        public override bool IsExclusive()
        {
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether selection is used or not
        /// </summary>
        /// <returns>Returns false</returns>
        public override bool IsSelectionUsed()
        {
            return false;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Gets the unique name of this command
        /// </summary>
        public override string UniqueIdentifier
        {
            get { return Globals.CommandDeleteSavedSelection; }
        }

        /// <summary>
        /// Internal execution method of the command.
        /// </summary>
        protected override void OnExecute()
        {
            // Does nothing when the context is neither a SavedSelection nor a ribbon item tagged
            // with one.
            SavedSelection savedSelection = this.GetContext();
            if( savedSelection != null )
            {                                                
                // The transaction is built and started before the removal, so it wraps the change
                // that follows and undo can restore the item to the same set.
                TransactionManager transactionManager = this.Application.TransactionManager;
                TransactionForDeleteSavedSelection transaction = new TransactionForDeleteSavedSelection( transactionManager, this.Application.ActiveDocument.SavedSelectionSet, savedSelection ); 
                transactionManager.StartTransaction( this.Application.ActiveDocument, transaction );

                this.Application.ActiveDocument.SavedSelectionSet.Remove( savedSelection );
                // The item is marked deleted in storage as well as removed from the set, so the
                // stored document drops it too.
                savedSelection._StorageChangeState( Autodesk.Catalyst.Components.Interfaces.Storage.StorageObjectStates.Deleted );

                // Commit comes last, after both the set removal and the storage state change have
                // happened.
                transaction.Commit();
            }
            
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Gets the context under which command is executed
        /// </summary>
        /// <returns>Returns SavedSelection</returns>
        private SavedSelection GetContext()
        {
            // The context is either the SavedSelection itself or a ribbon control that carries one
            // in its Tag.
            SavedSelection savedSelection = this.ExecuteContext as SavedSelection;
            if( savedSelection != null )
            {
                return savedSelection;
            }

            Ribbon ribbon = this.ExecuteContext as Ribbon;
            if( ribbon != null )
            {
                // A ribbon whose Tag is not a SavedSelection yields null, and the command then
                // does nothing.
                return ribbon.Tag as SavedSelection;
            }

            return null;
        }
        #endregion
    }
}
