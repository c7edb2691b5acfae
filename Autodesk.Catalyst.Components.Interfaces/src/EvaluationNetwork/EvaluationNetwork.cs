using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.EvaluationNetwork
{
	/// <summary>
	/// The evaluators of a document, each bound to the path of the object it keeps up to date. A
	/// change to an object dirties every evaluator whose path runs through it, and then resolves
	/// them.
	/// </summary>
	public class EvaluationNetwork : StorageObjectIdentified
	{
		/// <summary>
		/// Why an evaluator is dirty.
		/// </summary>
		[Flags]
		public enum DirtyFlags : uint
		{
			None = 0x00,
			/// <summary>An object on the evaluator's path changed, so it must resolve again.</summary>
			DirtyResolve = 0x01,
		}

		private List<StorageObjectHandle<Evaluator>> mEvaluators = new List<StorageObjectHandle<Evaluator>>();

		public EvaluationNetwork(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		public EvaluationNetwork(IStorageProvider provider)
			: base(provider)
		{
		}

		/// <summary>
		/// Adds the evaluator and binds it; adding it again does nothing.
		/// </summary>
		public void Add(PathedStorageObject evaluated, Evaluator evaluator)
		{
			if (evaluator == null || Contains(evaluator))
			{
				return;
			}

			mEvaluators.Add(evaluator);
			if (!evaluator.IsBound)
			{
				evaluator.Bind();
			}
		}

		/// <summary>
		/// Unbinds and removes the evaluator.
		/// </summary>
		public void RemoveEvaluator(Evaluator evaluator)
		{
			for (int i = mEvaluators.Count - 1; i >= 0; i--)
			{
				if (ReferenceEquals(mEvaluators[i].Target, evaluator))
				{
					mEvaluators.RemoveAt(i);
					if (evaluator.IsBound)
					{
						evaluator.UnBind();
					}
				}
			}
		}

		private bool Contains(Evaluator evaluator)
		{
			foreach (StorageObjectHandle<Evaluator> handle in mEvaluators)
			{
				if (ReferenceEquals(handle.Target, evaluator))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Dirties each bound evaluator whose evaluated or evaluatee path holds the changed object,
		/// then resolves the dirty ones.
		/// </summary>
		public void Notify(object changed, DirtyFlags dirtyFlags, EventContextTiming timing)
		{
			List<Evaluator> dirtied = new List<Evaluator>();
			foreach (StorageObjectHandle<Evaluator> handle in mEvaluators.ToArray())
			{
				Evaluator evaluator = handle.Target;
				if (evaluator == null || !evaluator.IsBound)
				{
					continue;
				}

				if (OnPath(evaluator.Evaluated, changed) || OnPath(evaluator.Evaluatee, changed))
				{
					evaluator.Dirty(dirtyFlags, timing);
					dirtied.Add(evaluator);
				}
			}

			foreach (Evaluator evaluator in dirtied)
			{
				if (evaluator.IsDirty)
				{
					evaluator.Resolve();
				}
			}
		}

		private static bool OnPath(PathedStorageObject path, object changed)
		{
			return path != null && path.ObjectPath.Contains(changed);
		}

		public override void Save(IStorageContext context)
		{
			context.CurrentStream.PushBase("StorageObjectIdentified");
			base.Save(context);
			context.CurrentStream.PopBase();
			context.CurrentStream.SaveListHandles("Evaluators", mEvaluators);
		}

		public override void Load(IStorageContext context)
		{
			context.CurrentStream.PushBase("StorageObjectIdentified");
			base.Load(context);
			context.CurrentStream.PopBase();
			context.CurrentStream.LoadListHandles("Evaluators", out mEvaluators);
		}
	}
}
