using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Transactions
{
	/// <summary>
	/// Undo step that only refreshes a view's graphics. It keeps no state of its own, hence Size is
	/// 0.
	/// </summary>
	public class TransactionFor2DViewManipulator : Transaction

	{
		protected TwoDViewInstance mViewInstance;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="transactionManager">The transaction mangager that is controlling this transaction</param>
		/// <param name="viewInstance">view instance to refresh</param>
		public TransactionFor2DViewManipulator(TransactionManager transactionManager,
		                                       TwoDViewInstance viewInstance) :
			base(transactionManager, viewInstance.Document)
		{
			mViewInstance = viewInstance;
		}

		/// <summary>
		/// refresh the view graphics
		/// </summary>
		public override void Undo()
		{
			Refresh();
		}

		/// <summary>
		/// Undo for discard
		/// </summary>
		public override void UndoForDiscard()
		{
			Undo();
		}

		/// <summary>
		/// refresh the view graphics and update its snapshots
		/// </summary>
		public override void Redo()
		{
			Refresh();
			// Redo also updates the annotation's snapshots, while Undo only refreshes the
			// graphics.
			AnnotationUtility.UpdateSnapshotsForAnnotation(mViewInstance);

		}

		/// <summary>
		/// Size accessor
		/// </summary>
		/// <returns>Size in bytes</returns>
		override public uint Size => 0; 

		/// <summary>
		/// Commit the transaction
		/// </summary>
		public override void Commit()
		{
			TransactionManager.CommitTransaction(this);
		}

		/// <summary>
		/// Abort the transaction
		/// </summary>
		public override void Abort()
		{
			// Abort has nothing to restore, so it only refreshes.
			Undo();
		}

		protected void Refresh()
		{

			var pathedRoot = new TypedPathedObject<IDisplayNode, IDisplayNode>(mViewInstance);
			var request = new DisplayNodeGraphicsFactoryUpdateRequest(pathedRoot, UpdateFlags.PostModificationRequested);
			pathedRoot.Object.GraphicsFactory.Update(request);
		}
	}
}
