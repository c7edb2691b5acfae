using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
	/// <summary>
	/// Receives the differences that TraitSystem finds between two trait layer stacks: Begin, then
	/// one call per trait while Continue holds, then End.
	/// </summary>
	public abstract class TraitLayerStackComparer
	{
		private TraitPayloads mTraitPayloads;

		/// <summary>
		/// The payloads of the comparing trait system, from Begin to End.
		/// </summary>
		protected TraitPayloads TraitPayloads
		{
			get { return mTraitPayloads; }
		}

		public virtual void Begin(TraitPayloads payloads)
		{
			mTraitPayloads = payloads;
		}

		/// <summary>
		/// False stops the comparison early.
		/// </summary>
		public virtual bool Continue()
		{
			return true;
		}

		/// <summary>
		/// A trait in the final state that the initial state did not hold; initialTrait is what the
		/// initial stack resolved it to.
		/// </summary>
		public abstract void TraitAdded(ITrait initialTrait, ITrait finalTrait);

		/// <summary>
		/// A trait that both states hold.
		/// </summary>
		public abstract void TraitChanged(ITrait initialTrait, ITrait finalTrait);

		/// <summary>
		/// A trait of the initial state that the final state does not hold; finalTrait is what the
		/// final stack resolves it to.
		/// </summary>
		public abstract void TraitRemoved(ITrait initialTrait, ITrait finalTrait);

		public virtual void End()
		{
			mTraitPayloads = null;
		}
	}

	/// <summary>
	/// A comparer of whole trait system states.
	/// </summary>
	public abstract class TraitSystemStateComparer : TraitLayerStackComparer
	{
	}

	/// <summary>
	/// Tells the owners of the traits that a layer change alters: the before pool's comparers send
	/// ValueChangedTiming.Before ahead of the change; the after pool's send After once it is made,
	/// and keep the payloads of traits whose type supports them.
	/// </summary>
	public class TraitLayerStackNotifyChangeComparer : TraitLayerStackComparer
	{
		internal static Pool<TraitLayerStackNotifyChangeComparer> gBeforePool = new Pool<TraitLayerStackNotifyChangeComparer>(
			delegate { return new TraitLayerStackNotifyChangeComparer(ValueChangedTiming.Before); });

		internal static Pool<TraitLayerStackNotifyChangeComparer> gAfterPool = new Pool<TraitLayerStackNotifyChangeComparer>(
			delegate { return new TraitLayerStackNotifyChangeComparer(ValueChangedTiming.After); });

		private ValueChangedTiming mTiming;

		public TraitLayerStackNotifyChangeComparer()
			: this(ValueChangedTiming.After)
		{
		}

		public TraitLayerStackNotifyChangeComparer(ValueChangedTiming timing)
		{
			mTiming = timing;
		}

		public ValueChangedTiming Timing
		{
			get { return mTiming; }
		}

		public override void TraitAdded(ITrait initialTrait, ITrait finalTrait)
		{
			if (Notify(initialTrait, finalTrait) && mTiming == ValueChangedTiming.After)
			{
				ITraitTypePayloadSupport support = finalTrait.Type.PayloadSupport;
				if (support != null && TraitPayloads != null)
				{
					object payload;
					support.CreatePayload(finalTrait, out payload);
					TraitPayloads.SetPayload(finalTrait, payload);
				}
			}
		}

		public override void TraitChanged(ITrait initialTrait, ITrait finalTrait)
		{
			if (Notify(initialTrait, finalTrait) && mTiming == ValueChangedTiming.After)
			{
				ITraitTypePayloadSupport support = finalTrait.Type.PayloadSupport;
				if (support != null && TraitPayloads != null)
				{
					object payload;
					object newPayload;
					if (TraitPayloads.TryGetPayload(initialTrait, out payload))
					{
						support.UpdatePayload(initialTrait, finalTrait, payload, out newPayload);
					}
					else
					{
						support.CreatePayload(finalTrait, out newPayload);
					}

					TraitPayloads.SetPayload(finalTrait, newPayload);
				}
			}
		}

		public override void TraitRemoved(ITrait initialTrait, ITrait finalTrait)
		{
			if (Notify(initialTrait, finalTrait) && mTiming == ValueChangedTiming.After)
			{
				ITraitTypePayloadSupport support = initialTrait.Type.PayloadSupport;
				object payload;
				if (support != null && TraitPayloads != null && TraitPayloads.TryGetPayload(initialTrait, out payload))
				{
					support.DeletePayload(initialTrait, payload);
					TraitPayloads.RemovePayload(initialTrait);
				}
			}
		}

		/// <summary>
		/// Tells the owner of the final trait, unless both sides hold the same value. Returns whether
		/// the value changes.
		/// </summary>
		private bool Notify(ITrait initialTrait, ITrait finalTrait)
		{
			if (finalTrait == null || ReferenceEquals(initialTrait, finalTrait))
			{
				return false;
			}

			if (initialTrait != null && Equals(initialTrait.Value, finalTrait.Value))
			{
				return false;
			}

			ITraitOwner owner = finalTrait.Owner;
			if (owner != null)
			{
				owner.OnTraitChanged(new TraitChangedContext(finalTrait, mTiming));
			}

			return true;
		}
	}

	/// <summary>
	/// Fills the interpolated state of its InterpolationContext with, for each trait that differs,
	/// the trait its type interpolates at the context's parameter.
	/// </summary>
	public class TraitLayerStackInterpolateComparer : TraitLayerStackComparer
	{
		internal static TraitLayerStackInterpolateComparer gInstance = new TraitLayerStackInterpolateComparer();

		private TraitInterpolationContext mInterpolationContext;

		public TraitInterpolationContext InterpolationContext
		{
			get { return mInterpolationContext; }
			set { mInterpolationContext = value; }
		}

		public override void TraitAdded(ITrait initialTrait, ITrait finalTrait)
		{
			Interpolate(initialTrait, finalTrait);
		}

		public override void TraitChanged(ITrait initialTrait, ITrait finalTrait)
		{
			Interpolate(initialTrait, finalTrait);
		}

		public override void TraitRemoved(ITrait initialTrait, ITrait finalTrait)
		{
			Interpolate(initialTrait, finalTrait);
		}

		private void Interpolate(ITrait initialTrait, ITrait finalTrait)
		{
			ITrait either = finalTrait ?? initialTrait;
			if (mInterpolationContext == null || either == null)
			{
				return;
			}

			mInterpolationContext.InitialTrait = initialTrait;
			mInterpolationContext.FinalTrait = finalTrait;
			ITrait interpolated = either.Type.Interpolate(initialTrait, finalTrait, mInterpolationContext.Parameter);
			if (interpolated != null)
			{
				mInterpolationContext.InterpolatedState.Add(interpolated);
			}
		}
	}
}
