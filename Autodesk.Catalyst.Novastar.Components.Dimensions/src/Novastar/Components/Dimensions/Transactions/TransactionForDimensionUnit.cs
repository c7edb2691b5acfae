/*
 * Records a change of one dimension's unit type as an undoable transaction. The constructor reads
 * the current unit as the old value. Redo writes the new value and Undo the old one, and each then
 * rebuilds the dimension's graphics, redraws the document and refreshes its snapshots. Commit only
 * registers the transaction and refreshes snapshots, while Abort undoes first and then
 * unregisters.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Utility;
using Autodesk.Catalyst.Components.Annotations.Objects;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions
{
	public class TransactionForDimensionUnit : Autodesk.Catalyst.Components.Framework.Objects.Transaction
	{
		private AnnotativeDimension mDimension;
		private byte mNewUnitValue;
		private byte mOldUnitValue;

		public TransactionForDimensionUnit(TransactionManager transactionManager, Document document, AnnotativeDimension dimension, byte newUnitValue)
			: base(transactionManager, document)
		{
			mDimension = dimension;
			mNewUnitValue = newUnitValue;
			// The old value is read here, so create the transaction before the unit changes; if it
			// is created afterwards, Undo restores the new value.
			mOldUnitValue = mDimension.DimensionProperties.UnitType;
		}

		#region Transaction Methods

		/// <summary>
		/// Undo Method.
		/// </summary>

		public override void Undo()
		{
			if (mDimension != null)
			{
				mDimension.DimensionProperties.UnitType = mOldUnitValue;

                Refresh();
                DimensionUtility.UpdateSnapshotsForDimension(mDimension);
			}
		}

		/// <summary>
		/// Redo Method.
		/// </summary>

		public override void Redo()
		{
			if (mDimension != null)
			{
				mDimension.DimensionProperties.UnitType = mNewUnitValue;


                Refresh();

                DimensionUtility.UpdateSnapshotsForDimension(mDimension);
			}
		}

		/// <summary>
		/// Commit
		/// </summary>

		public override void Commit()
		{
			// Commit does not write mNewUnitValue, so the dimension keeps whatever unit it holds
			// at this point.
			TransactionManager.CommitTransaction(this);

			DimensionUtility.UpdateSnapshotsForDimension(mDimension);
		}

		/// <summary>
		/// Size of Transaction in bytes
		/// </summary>
	    public override uint Size
		{
			get { return 0; }
		}

		/// <summary>
		/// Abort
		/// </summary>
		public override void Abort()
		{
			// The old unit is restored before the manager drops this transaction.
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
		protected void Refresh()
		{
			// Wraps the dimension as a display-node path so its graphics factory rebuilds it with
			// UpdateUncullable before the document redraws.
			var dimNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(mDimension);
			var request = new DisplayNodeGraphicsFactoryUpdateRequest(dimNode, UpdateFlags.UpdateUncullable);
			dimNode.Object.GraphicsFactory.Update(request);
			Document.Draw();
		}
	}
}
