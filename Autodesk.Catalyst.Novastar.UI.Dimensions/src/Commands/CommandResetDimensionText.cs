using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions;
using Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands
{
    /// <summary>
    /// Command_ResetDimensionText
    /// </summary>
    public class CommandResetDimensionText : CommandEditDimensionBase
    {
        #region Constructors/Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandResetDimensionText" /> class.
        /// </summary>
        /// <param name="application">The application.</param>
        public CommandResetDimensionText(Application application) : base(application)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a unique identifier for this command class.
        /// </summary>
        /// <value>The unique identifier.</value>
        public override string UniqueIdentifier
        {
            get { return Globals.CommandResetDimensionText; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="CommandResetDimensionText" /> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public override bool Enabled
        {
            get
            {
                // Enabled only when at least one selected dimension has user-overridden text; with
                // none there is nothing to reset.
                if (base.Enabled && this.IsDimensionSelected)
                {
                    bool hasUserOverrideText = false;
                    foreach (AnnotativeDimension item in this.Dimensions)
                    {
                        // OR across all items, so one overridden dimension enables the command for
                        // the whole selection.
                        hasUserOverrideText |= item.TextUserOverrided;
                    }

                    return hasUserOverrideText;
                }

                return false;
            }
        }
        #endregion
        #region Public members

        /// <summary>
        /// To determine whether the command is interrupting.
        /// </summary>
        /// <returns><c>true</c> if it is interrupting; otherwise, <c>false</c>.</returns>
        public override bool IsInterrupting()
        {
            return false;
        }

        #endregion
        #region Public members

        #region Protected members

        /// <summary>
        /// Called when [execute].
        /// </summary>
        protected override void OnExecute()
        {
            if (this.Dimensions == null || this.Dimensions.Count == 0)
            {
                return;
            }

            TransactionManager transactionManager = this.Application.TransactionManager;
            TransactionForDimensionText transaction = null;
            // Every per-dimension transaction below falls inside this single multi-transaction, so
            // one undo step reverts them all.
            transactionManager.StartMultiTransaction(this.ModelDocument, this.UserName, null, false);
            foreach (AnnotativeDimension item in this.Dimensions)
            {
                bool savedUserOverrided = item.TextUserOverrided;
                // The override is cleared briefly so GenerateText yields the computed value, then
                // restored before the transaction runs.
                item.TextUserOverrided = false;
                string text = item.GenerateText(item.DimensionProperties.UnitPrecision, item.DimensionProperties.UnitType);
                item.TextUserOverrided = savedUserOverrided;

                // The transaction is given the item with its original override flag still set,
                // before the flag is cleared below.
                transaction = new TransactionForDimensionText(transactionManager, this.ModelDocument, item, text, false);
                transactionManager.StartTransaction(this.ModelDocument, transaction);
                transaction.Commit();

                // Reset TextUserOverrided flag.
                item.TextUserOverrided = false;
                // The flag and the RTF text are set directly after the commit as well, so the
                // in-memory state matches the reset text.
                item.DimensionProperties.TextRTFString = text;
                item.Update();
            }

            transactionManager.EndMultiTransaction(null);

            // Redraw the view.
            this.ModelDocument.Draw();
        }

        #endregion
        #endregion
    }
}
