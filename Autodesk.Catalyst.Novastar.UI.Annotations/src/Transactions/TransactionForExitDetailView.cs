using Autodesk.Catalyst.Components.Annotations;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Commands;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using Autodesk.Catalyst.UI.Common.Utility;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Transactions
{
	/// <summary>
	/// Define transaction for detail view exiting.
	/// </summary>
	internal class TransactionForExitDetailView : Transaction
	{
		private DetailViewMode mDetailViewMode;

		/// <summary>
		/// Initializes a new instance of the TransactionForExitDetailView class.
		/// </summary>
		/// <param name="transactionManager">The transaction manager associated.</param>
		/// <param name="detailView">The detail view that is being worked.</param>
		/// <param name="detailViewMode">Current detail view mode.</param>
		public TransactionForExitDetailView( TransactionManager transactionManager, DetailView detailView, DetailViewMode detailViewMode ) :
			base( transactionManager, detailView.Document )
		{
			mDetailViewMode = detailViewMode;
			UserName = Resources.UndoExitDetailView;
		}

		/// <summary>
		/// Undoes changes made in a Transaction.
		/// </summary>
		public override void Undo()
		{
			// The background is read before and after the mode switch so listeners get both the
			// old and the new one.
			IBackground prevBackground = mDetailViewMode.GetCurrentBackground();
			mDetailViewMode.EnterDetailViewMode();
			IBackground curBackground = mDetailViewMode.GetCurrentBackground();
			mDetailViewMode.FireBackgroundChanged( prevBackground, curBackground );
		}

		/// <summary>
		/// Undo Transaction when discarding a document.
		/// </summary>
		public override void UndoForDiscard()
		{
			Undo();
		}

		/// <summary>
		/// Redo changes made in a Transaction.
		/// </summary>
		public override void Redo()
		{
			IBackground prevBackground = mDetailViewMode.GetCurrentBackground();
			// Redo repeats the exit; the false argument is passed as the exit's own step does not
			// record another transaction here.
			mDetailViewMode.ExitDetailViewMode( false );
			IBackground curBackground = mDetailViewMode.GetCurrentBackground();
			mDetailViewMode.FireBackgroundChanged( prevBackground, curBackground );
		}

		/// <summary>
		/// Gets the size of the contents of the transaction.
		/// </summary>
		public override uint Size
		{
			get
			{
				// The transaction holds only a reference to the mode object, so it reports no
				// content size.
				return 0;
			}
		}

		/// <summary>
		/// Commit transaction.
		/// </summary>
		public override void Commit()
		{
			TransactionManager.CommitTransaction( this );
		}

		/// <summary>
		/// Abort transaction.
		/// </summary>
		public override void Abort()
		{
			// Aborting returns to the detail view before the manager drops this transaction, so
			// the view matches the state it was in before the exit.
			Undo();
			TransactionManager.AbortTransaction( this );
		}
	}
}
