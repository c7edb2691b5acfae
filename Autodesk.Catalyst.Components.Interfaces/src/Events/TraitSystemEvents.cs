/*
 * Dispatches trait layer notifications. Each event keeps its own delegate field, changed only
 * through the base class's IncrementListeners and DecrementListeners. Each Fire method calls its
 * listeners only when some are attached and the dispatcher is Enabled.
 */
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Interfaces.Events
{
	/// <summary>
	/// Raised by a TraitSystem around the activation, deactivation and interpolation of trait
	/// layers.
	/// </summary>
	public class TraitSystemEvents : Framework.Events.Events
	{
		private TraitSystemEventHandler mTraitLayerActivated;
		private TraitSystemEventHandler mTraitLayerDeactivated;
		private TraitSystemInterpolatedEventHandler mTraitLayerInterpolated;

		public TraitSystemEvents(IApplication application)
			: base(application)
		{
		}

		public event TraitSystemEventHandler OnTraitLayerActivated
		{
			add { mTraitLayerActivated = IncrementListeners(mTraitLayerActivated, value); }
			remove { mTraitLayerActivated = DecrementListeners(mTraitLayerActivated, value); }
		}

		public event TraitSystemEventHandler OnTraitLayerDeactivated
		{
			add { mTraitLayerDeactivated = IncrementListeners(mTraitLayerDeactivated, value); }
			remove { mTraitLayerDeactivated = DecrementListeners(mTraitLayerDeactivated, value); }
		}

		public event TraitSystemInterpolatedEventHandler OnTraitLayerInterpolated
		{
			add { mTraitLayerInterpolated = IncrementListeners(mTraitLayerInterpolated, value); }
			remove { mTraitLayerInterpolated = DecrementListeners(mTraitLayerInterpolated, value); }
		}

		public void FireTraitLayerActivated(TraitSystemEventContext ctx)
		{
			// While the dispatcher is disabled the notification is dropped, not held back, so
			// listeners never see layer changes made during that time.
			if (mTraitLayerActivated != null && Enabled)
			{
				mTraitLayerActivated(ctx);
			}
		}

		public void FireTraitLayerDeactivated(TraitSystemEventContext ctx)
		{
			if (mTraitLayerDeactivated != null && Enabled)
			{
				mTraitLayerDeactivated(ctx);
			}
		}

		public void FireTraitLayerInterpolated(TraitSystemInterpolatedEventContext ctx)
		{
			if (mTraitLayerInterpolated != null && Enabled)
			{
				mTraitLayerInterpolated(ctx);
			}
		}

		/// <summary>
		/// Empty because every Fire method checks Enabled on each call, so switching state needs no
		/// extra work here.
		/// </summary>
		protected override void OnEnabled()
		{
		}

		protected override void OnDisabled()
		{
		}

		public override string UniqueIdentifier
		{
			// Taken from the plug-in's registered events table rather than from a literal, so the
			// identifier is defined in one place with the other registered events.
			get { return PlugIn.Globals.RegisteredEvents.TraitSystemEvents.UniqueId; }
		}
	}
}
