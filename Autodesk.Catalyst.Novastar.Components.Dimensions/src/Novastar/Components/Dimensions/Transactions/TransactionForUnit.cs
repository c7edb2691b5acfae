using System;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions
{
	/// <summary>
	/// Transaction for Changing the Unit Type for a Technical Document.
	/// </summary>
	public class TransactionForUnit : Transaction
	{
	    #region MemberVariables

        private LengthUnit?  mOldLengthUnit = LengthUnit.Decimal;
        private AngleUnit?   mOldAngleUnit = AngleUnit.Decimal;
        private LengthUnit?  mNewLengthUnit = LengthUnit.Decimal;
        private AngleUnit?   mNewAngleUnit = AngleUnit.Decimal;

        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// Captures the document's current units as the old values at construction, so build this
        /// before the units change; a null new unit leaves that unit untouched on redo.
        /// </summary>
        public TransactionForUnit(TransactionManager transactionManager, Document document, LengthUnit? newlengthUnit,  AngleUnit?
            newAngleUnit)
            : base(transactionManager, document)
        {
            mNewLengthUnit = newlengthUnit;
            mNewAngleUnit = newAngleUnit;
            mOldLengthUnit = document.Units.LengthDisplayUnit;
            mOldAngleUnit = document.Units.AngleDisplayUnit;
        }

        #endregion
		#region Transaction Methods

		/// <summary>
		/// Undo Method.
		/// </summary>
		public override void Undo()
		{
            // A null old unit is skipped, so undo only restores the units that were recorded.
            if (mOldLengthUnit.HasValue)
            {
                Document.Units.LengthDisplayUnit = mOldLengthUnit.Value;
            }

            if (mOldAngleUnit.HasValue)
            {
                Document.Units.AngleDisplayUnit = mOldAngleUnit.Value;
            }
		}



		/// <summary>
		/// Redo Method.
		/// </summary>

		public override void Redo()
		{
            // Null means keep the current unit, which lets one transaction change length, angle or
            // both.
            if (mNewLengthUnit.HasValue)
            {
                Document.Units.LengthDisplayUnit = mNewLengthUnit.Value;
            }

            if (mNewAngleUnit.HasValue)
            {
                Document.Units.AngleDisplayUnit = mNewAngleUnit.Value;
            }
		}


		/// <summary>
		/// Commits the Transaction to the TransactionManager.
		/// </summary>

		public override void Commit()
		{
			TransactionManager.CommitTransaction(this);
		}


		/// <summary>
		/// Size of Transaction in bytes
		/// </summary>
	    public override uint Size
		{
			// Reports zero bytes, so this step adds nothing to any size count kept by the manager.
			get { return 0; }
		}


		/// <summary>
		/// Cancels the Transaction and Removes it from the TransactionManager. Undoes any transaction-related actions.
		/// </summary>
		public override void Abort()
		{
			// Restores the old units before the manager drops the transaction, so an aborted
			// change leaves the document as it was.
			Undo();
			TransactionManager.AbortTransaction(this);
		}


		/// <summary>
		/// UndoForDiscard
		/// </summary>
		public override void UndoForDiscard()
		{
			Undo();
		}
		#endregion
	}
}
