/*
 * Applies a pull to the target objects of an ExplodeContext. Build wraps each target in a
 * ManualExplodeItem. Explode then flips the direction if the drag went against it and moves every
 * item by the context's VectorOffset, so Build must run before Explode. GetExplodeObjects and
 * SortParameters are helpers for subclasses.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Strategies
{
	#region ExplodeStrategy

	internal abstract class ExplodeStrategy
	{
		public abstract void Build();
		public abstract void Explode();
	}

	#endregion

	#region PullStrategy

	internal abstract class PullStrategy : ExplodeStrategy
	{
		private ExplodeContext mContext;
		private List<ManualExplodeItem> mDraggingComponents = new List<ManualExplodeItem>();

		protected PullStrategy(ExplodeContext context)
		{
			mContext = context;
		}

		public override void Build()
		{
			// Clearing first lets Build run again without duplicating items.
			DraggingComponents.Clear();
			foreach (PathedObject pathedObj in Context.TargetObjects)
			{
				DraggingComponents.Add(new ManualExplodeItem(pathedObj, 1.0));
			}
		}
		public override void Explode()
		{
			TryReverseDirection();
			DoExplode();
		}

		public ExplodeContext Context
		{
			get { return mContext; }
		}
		protected List<ManualExplodeItem> DraggingComponents
		{
			get { return mDraggingComponents; }
		}
		protected bool TryReverseDirection()
		{
			// A negative dot product means the drag moved against Direction. Example: Direction
			// (0,0,1), start (0,0,0) and current (0,0,-5) give -5, so the items are reset and
			// Direction becomes (0,0,-1). The method returns whether this flip happened.
			if ((Context.CurrentPosition - Context.StartPosition).dotProduct(Context.Direction) < 0.0)
			{
				foreach (ManualExplodeItem comp in DraggingComponents)
				{
					comp.ResetTransform();
				}
				// The items are back where the drag started, so the offset is taken from the start.
				Point3d current = Context.CurrentPosition;
				Context.CurrentPosition = Context.StartPosition;
				Context.CurrentPosition = current;
				Context.Direction = -Context.Direction;
				return true;
			}
			return false;
		}
		protected void DoExplode()
		{
			// Every item receives the same offset vector.
			Vector3d offset = Context.VectorOffset;
			foreach (ManualExplodeItem item in mDraggingComponents)
			{
				item.Explode(offset);
			}
		}
		protected List<PathedObject> GetExplodeObjects(List<PathedObject> sourceObjects)
		{
			List<PathedObject> rtnPathedObjects = new List<PathedObject>();
			// A single selection whose definition is an assembly expands into one path per
			// referenced sub-instance, each extended by the definition, its instance collection
			// and the sub-instance; any other input, including an empty list, is copied as it is.
			if (sourceObjects.Count == 1)
			{
				PathedObject sourceObject = sourceObjects.First();
				ComponentInstance instance = sourceObject.Object as ComponentInstance;
				if (instance.Child.Type == Names.ComponentDefinitions.Assembly)
				{
					foreach (ComponentInstance subInstance in instance.Child.ReferencedComponentInstances)
					{
						PathedObject newObject = new PathedObject(sourceObject);
						newObject.Push(instance.Child);
						newObject.Push(instance.Child.ReferencedComponentInstances);
						newObject.Push(subInstance);
						rtnPathedObjects.Add(newObject);
					}
				}
				else
				{
					rtnPathedObjects.Add(sourceObject);
				}
			}
			else
			{
				foreach (PathedObject indexObject in sourceObjects)
				{
					rtnPathedObjects.Add(indexObject);
				}
			}
			return rtnPathedObjects;
		}
		/// <summary>
		/// Comparison for List.Sort that orders items by ascending Param.
		/// </summary>
		protected int SortParameters(ManualExplodeItem x, ManualExplodeItem y)
		{
			return x.Param.CompareTo(y.Param);
		}
	}

	#endregion

	#region PullDefaultStrategy

	/// <summary>
	/// Concrete strategy that uses PullStrategy's behaviour unchanged.
	/// </summary>
	internal class PullDefaultStrategy : PullStrategy
	{
		public PullDefaultStrategy(ExplodeContext context)
			: base(context)
		{
		}
	}

	#endregion
}
