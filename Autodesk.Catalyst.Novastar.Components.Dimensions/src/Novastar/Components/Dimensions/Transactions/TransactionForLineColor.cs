/*
 * Records a change of one dimension's line color as an undoable transaction. The old color is
 * captured in the constructor. Redo applies the new color and Undo the old one, and each is
 * followed by a refresh and a snapshot update. Commit registers with the manager without writing a
 * color, and Abort undoes before unregistering.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Utility;
using Colors = System.Drawing.Color;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions
{
	/// <summary>
	/// Transaction class for changing the Dimension Line Color.
	/// </summary>
	public class TransactionForLineColor : Transaction
	{
		private AnnotativeDimension mDimension;
		/// <summary>
		/// The constructor always replaces both Black defaults.
		/// </summary>
		private Colors mOldLineColor = Colors.Black;
		private Colors mNewLineColor = Colors.Black;

		public TransactionForLineColor(TransactionManager transactionManager, Document document, AnnotativeDimension dimension, Colors newColor)
			: base(transactionManager, document)
		{
			mDimension = dimension;
			mNewLineColor = newColor;
			// The old color is captured at construction, so create the transaction before the
			// color is changed.
			mOldLineColor = dimension.DimensionProperties.DimensionLineColor;
		}

		#region Transaction Methods

		/// <summary>
		/// Undo Method.
		/// </summary>

		public override void Undo()
		{
			// There is no null check here, unlike in Refresh, and a null dimension already throws
			// in the constructor.
			mDimension.DimensionProperties.DimensionLineColor = mOldLineColor;

			Refresh();
			DimensionUtility.UpdateSnapshotsForDimension(mDimension);
		}

		/// <summary>
		/// Redo Method.
		/// </summary>

		public override void Redo()
		{
			mDimension.DimensionProperties.DimensionLineColor = mNewLineColor;

			Refresh();
			DimensionUtility.UpdateSnapshotsForDimension(mDimension);
		}

		/// <summary>
		/// Commit
		/// </summary>

		public override void Commit()
		{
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

		private void Refresh()
		{
			if (mDimension != null)
			{
				// The dimension updates itself with UpdateCullable, rather than through its
				// display-node graphics factory as the unit transaction does.
				mDimension.Update(UpdateFlags.UpdateCullable);
				Document.Draw();
			}
		}
	}
}
