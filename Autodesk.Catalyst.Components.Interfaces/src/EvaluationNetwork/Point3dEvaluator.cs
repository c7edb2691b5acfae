using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.EvaluationNetwork
{
	/// <summary>
	/// An evaluator that keeps a point in step with the object it is bound to: Parameterize
	/// records the point relative to the object, Resolve computes it again after the object moved.
	/// </summary>
	public abstract class Point3dEvaluator : Evaluator
	{
		private Point3d mPosition;

		public Point3dEvaluator(IRegisteredTypeActivationContext ctx)
			: base(ctx)
		{
		}

		public Point3dEvaluator(IDocument document, PathedStorageObject evaluatee, PathedStorageObject evaluated, Point3d originalPoint)
			: base(document, evaluatee, evaluated)
		{
			mPosition = originalPoint;
		}

		/// <summary>
		/// The point, in world coordinates.
		/// </summary>
		public Point3d Position
		{
			get { return mPosition; }
			set { mPosition = value; }
		}

		/// <summary>
		/// Records Position relative to the evaluated object.
		/// </summary>
		public abstract void Parameterize();

		public override void Save(IStorageContext context)
		{
			context.CurrentStream.PushBase("Evaluator");
			base.Save(context);
			context.CurrentStream.PopBase();
			context.CurrentStream.SavePoint3d("Position", mPosition);
		}

		public override void Load(IStorageContext context)
		{
			context.CurrentStream.PushBase("Evaluator");
			base.Load(context);
			context.CurrentStream.PopBase();
			context.CurrentStream.LoadPoint3d("Position", out mPosition);
		}
	}
}
