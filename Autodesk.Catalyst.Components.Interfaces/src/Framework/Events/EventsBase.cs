using System;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Interfaces.Framework.Events
{
	/// <summary>
	/// Base of a set of events that the application's event manager holds under UniqueIdentifier.
	/// Subscriptions go through IncrementListeners and DecrementListeners; Fire methods raise
	/// nothing while the set is disabled.
	/// </summary>
	public abstract class Events
	{
		private IApplication mApplication;
		private bool mEnabled = true;
		private int mPauses;

		protected Events(IApplication application)
		{
			mApplication = application;
		}

		/// <summary>
		/// The application that the events belong to.
		/// </summary>
		protected IApplication Application
		{
			get { return mApplication; }
		}

		/// <summary>
		/// The key under which the event manager holds this set.
		/// </summary>
		public abstract string UniqueIdentifier
		{
			get;
		}

		/// <summary>
		/// Turning the set off or on calls OnDisabled or OnEnabled once per change.
		/// </summary>
		public bool Enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value)
				{
					return;
				}

				mEnabled = value;
				if (mEnabled)
				{
					OnEnabled();
				}
				else
				{
					OnDisabled();
				}
			}
		}

		/// <summary>
		/// Pauses the set: it fires nothing until each pause is matched by DecrementPauses.
		/// </summary>
		public void IncrementPauses()
		{
			mPauses++;
			Enabled = false;
		}

		public void DecrementPauses()
		{
			if (mPauses > 0 && --mPauses == 0)
			{
				Enabled = true;
			}
		}

		protected abstract void OnEnabled();

		protected abstract void OnDisabled();

		/// <summary>
		/// Adds a handler to an event's delegate and returns the combined delegate, whose handlers
		/// run in order of decreasing EventHandlerPriority (in subscription order when equal).
		/// </summary>
		protected Delegate IncrementListeners(Delegate listeners, Delegate value)
		{
			Delegate combined = Delegate.Combine(listeners, value);
			if (combined == null)
			{
				return null;
			}

			List<Delegate> handlers = new List<Delegate>(combined.GetInvocationList());
			List<Delegate> ordered = new List<Delegate>(handlers.Count);
			for (int priority = byte.MaxValue; priority >= 0 && ordered.Count < handlers.Count; priority--)
			{
				foreach (Delegate handler in handlers)
				{
					if (EventHandlerPriorityAttribute.Of(handler) == priority)
					{
						ordered.Add(handler);
					}
				}
			}

			return Delegate.Combine(ordered.ToArray());
		}

		/// <summary>
		/// Removes a handler from an event's delegate.
		/// </summary>
		protected Delegate DecrementListeners(Delegate listeners, Delegate value)
		{
			return Delegate.Remove(listeners, value);
		}

		protected T IncrementListeners<T>(T listeners, T value) where T : class
		{
			return (T)(object)IncrementListeners((Delegate)(object)listeners, (Delegate)(object)value);
		}

		protected T DecrementListeners<T>(T listeners, T value) where T : class
		{
			return (T)(object)DecrementListeners((Delegate)(object)listeners, (Delegate)(object)value);
		}
	}
}
