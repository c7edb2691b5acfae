/*
 * Keeps one private delegate field for each application-wide event, with custom add and remove
 * accessors that hand the current field and the handler to the base class and store the delegate
 * it returns. Code elsewhere raises an event by calling the matching Fire method with a context
 * object. Most Fire methods invoke the whole multicast delegate at once. FireDelete instead walks
 * the subscribers one by one and can stop early. The permission queries return nothing, so their
 * answer is whatever the handlers leave in the context the caller passed in.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using System;

namespace Autodesk.Catalyst.Components.Framework.Events
{
	/// <summary>
	/// Application-wide events. Subscriptions pass through IncrementListeners and
	/// DecrementListeners on the base class, and every Fire method does nothing while the events
	/// are disabled.
	/// </summary>
	public class ApplicationEvents : Events
	{
		/// <summary>
		/// Each field holds the combined handlers of one event and is null while that event has no
		/// subscribers; the Fire methods test for that null before invoking.
		/// </summary>
		private ApplicationEventContextHandler mOnApplicationEventReady;

		private ApplicationEventContextHandler mOnApplicationClose;

		/// <summary>
		/// This field backs the event OnEnvironmentChanged and is raised by FireEnvironmentChange;
		/// the three names differ, so search for all of them when renaming.
		/// </summary>
		private ApplicationEventContextHandler mOnEnvironmentChange;

		private ApplicationEventIdleContextHandler mOnApplicationIdle;

		private ApplicationEventContextHandler mOnApplicationTimer;

		private ApplicationEventClipboardCopyContextHandler mOnClipboardCopy;

		private ApplicationEventClipboardCutContextHandler mOnClipboardCut;

		private ApplicationEventClipboardPasteContextHandler mOnClipboardPaste;

		private ApplicationEventClipboardClearContextHandler mOnClipboardClear;

		/// <summary>
		/// The only field whose handlers are called one at a time rather than as a single multicast
		/// call; see FireDelete.
		/// </summary>
		private ApplicationEventDeleteContextHandler mOnApplicationEventDelete;

		/// <summary>
		/// Copy, cut and paste permission share one handler type but keep separate fields, so a
		/// handler subscribed to one of these queries is not called for the other two.
		/// </summary>
		private ApplicationEventClipboardQueryContextHandler mOnApplicationEventCopyPermitted;

		private ApplicationEventClipboardQueryContextHandler mOnApplicationEventCutPermitted;

		private ApplicationEventClipboardQueryContextHandler mOnApplicationEventPastePermitted;

		private ApplicationEventDeleteQueryContextHandler mOnApplicationEventDeletePermitted;

		private ApplicationEventSettingChangedHandler mOnApplicationEventSettingsChanged;

		private ApplicationEventProcessCommandLineContextHandler mOnApplicationEventProcessCommandLine;

		private ApplicationEventThemeChangedContextHandler mOnApplicationEventThemeChanged;

		/// <summary>
		/// Overrides the identifier declared on the base Events class.
		/// </summary>
		public override string UniqueIdentifier
		{
			get
			{
				// This identifier is a fixed string and must stay the same for anything that looks
				// the events up by name.
				return "Catalyst-Events-Application";
			}
		}

		public event ApplicationEventContextHandler OnApplicationEventReady
		{
			add
			{
				// The cast back to the field's own delegate type requires the base to return a
				// delegate of that exact type; any other type would throw InvalidCastException
				// when subscribing.
				this.mOnApplicationEventReady = (ApplicationEventContextHandler)base.IncrementListeners(this.mOnApplicationEventReady, value);
			}
			remove
			{
				// Mirrors add: the base is given the current delegate and the handler to take out,
				// and its result replaces the field, which may leave it null again.
				this.mOnApplicationEventReady = (ApplicationEventContextHandler)base.DecrementListeners(this.mOnApplicationEventReady, value);
			}
		}

		public event ApplicationEventContextHandler OnApplicationClose
		{
			add
			{
				this.mOnApplicationClose = (ApplicationEventContextHandler)base.IncrementListeners(this.mOnApplicationClose, value);
			}
			remove
			{
				this.mOnApplicationClose = (ApplicationEventContextHandler)base.DecrementListeners(this.mOnApplicationClose, value);
			}
		}

		/// <summary>
		/// The public name is OnEnvironmentChanged while the backing field and
		/// FireEnvironmentChange use Change; subscribers use this name.
		/// </summary>
		public event ApplicationEventContextHandler OnEnvironmentChanged
		{
			add
			{
				this.mOnEnvironmentChange = (ApplicationEventContextHandler)base.IncrementListeners(this.mOnEnvironmentChange, value);
			}
			remove
			{
				this.mOnEnvironmentChange = (ApplicationEventContextHandler)base.DecrementListeners(this.mOnEnvironmentChange, value);
			}
		}

		/// <summary>
		/// Unlike Ready, Close, EnvironmentChanged and Timer, idle handlers take their own context
		/// type, ApplicationEventIdleContext.
		/// </summary>
		public event ApplicationEventIdleContextHandler OnApplicationIdle
		{
			add
			{
				this.mOnApplicationIdle = (ApplicationEventIdleContextHandler)base.IncrementListeners(this.mOnApplicationIdle, value);
			}
			remove
			{
				this.mOnApplicationIdle = (ApplicationEventIdleContextHandler)base.DecrementListeners(this.mOnApplicationIdle, value);
			}
		}

		/// <summary>
		/// Shares the plain ApplicationEventContextHandler type with Ready, Close and
		/// EnvironmentChanged, yet is stored and raised separately from them.
		/// </summary>
		public event ApplicationEventContextHandler OnApplicationTimer
		{
			add
			{
				this.mOnApplicationTimer = (ApplicationEventContextHandler)base.IncrementListeners(this.mOnApplicationTimer, value);
			}
			remove
			{
				this.mOnApplicationTimer = (ApplicationEventContextHandler)base.DecrementListeners(this.mOnApplicationTimer, value);
			}
		}

		public event ApplicationEventClipboardCopyContextHandler OnApplicationEventClipboardCopy
		{
			add
			{
				this.mOnClipboardCopy = (ApplicationEventClipboardCopyContextHandler)base.IncrementListeners(this.mOnClipboardCopy, value);
			}
			remove
			{
				this.mOnClipboardCopy = (ApplicationEventClipboardCopyContextHandler)base.DecrementListeners(this.mOnClipboardCopy, value);
			}
		}

		public event ApplicationEventClipboardCutContextHandler OnApplicationEventClipboardCut
		{
			add
			{
				this.mOnClipboardCut = (ApplicationEventClipboardCutContextHandler)base.IncrementListeners(this.mOnClipboardCut, value);
			}
			remove
			{
				this.mOnClipboardCut = (ApplicationEventClipboardCutContextHandler)base.DecrementListeners(this.mOnClipboardCut, value);
			}
		}

		public event ApplicationEventClipboardPasteContextHandler OnApplicationEventClipboardPaste
		{
			add
			{
				this.mOnClipboardPaste = (ApplicationEventClipboardPasteContextHandler)base.IncrementListeners(this.mOnClipboardPaste, value);
			}
			remove
			{
				this.mOnClipboardPaste = (ApplicationEventClipboardPasteContextHandler)base.DecrementListeners(this.mOnClipboardPaste, value);
			}
		}

		public event ApplicationEventClipboardClearContextHandler OnApplicationEventClipboardClear
		{
			add
			{
				this.mOnClipboardClear = (ApplicationEventClipboardClearContextHandler)base.IncrementListeners(this.mOnClipboardClear, value);
			}
			remove
			{
				this.mOnClipboardClear = (ApplicationEventClipboardClearContextHandler)base.DecrementListeners(this.mOnClipboardClear, value);
			}
		}

		public event ApplicationEventDeleteContextHandler OnApplicationEventDelete
		{
			add
			{
				this.mOnApplicationEventDelete = (ApplicationEventDeleteContextHandler)base.IncrementListeners(this.mOnApplicationEventDelete, value);
			}
			remove
			{
				this.mOnApplicationEventDelete = (ApplicationEventDeleteContextHandler)base.DecrementListeners(this.mOnApplicationEventDelete, value);
			}
		}

		public event ApplicationEventClipboardQueryContextHandler OnApplicationEventCopyPermitted
		{
			add
			{
				this.mOnApplicationEventCopyPermitted = (ApplicationEventClipboardQueryContextHandler)base.IncrementListeners(this.mOnApplicationEventCopyPermitted, value);
			}
			remove
			{
				this.mOnApplicationEventCopyPermitted = (ApplicationEventClipboardQueryContextHandler)base.DecrementListeners(this.mOnApplicationEventCopyPermitted, value);
			}
		}

		public event ApplicationEventClipboardQueryContextHandler OnApplicationEventCutPermitted
		{
			add
			{
				this.mOnApplicationEventCutPermitted = (ApplicationEventClipboardQueryContextHandler)base.IncrementListeners(this.mOnApplicationEventCutPermitted, value);
			}
			remove
			{
				this.mOnApplicationEventCutPermitted = (ApplicationEventClipboardQueryContextHandler)base.DecrementListeners(this.mOnApplicationEventCutPermitted, value);
			}
		}

		public event ApplicationEventClipboardQueryContextHandler OnApplicationEventPastePermitted
		{
			add
			{
				this.mOnApplicationEventPastePermitted = (ApplicationEventClipboardQueryContextHandler)base.IncrementListeners(this.mOnApplicationEventPastePermitted, value);
			}
			remove
			{
				this.mOnApplicationEventPastePermitted = (ApplicationEventClipboardQueryContextHandler)base.DecrementListeners(this.mOnApplicationEventPastePermitted, value);
			}
		}

		/// <summary>
		/// Delete permission has a query handler type of its own, distinct from the clipboard
		/// queries.
		/// </summary>
		public event ApplicationEventDeleteQueryContextHandler OnApplicationEventDeletePermitted
		{
			add
			{
				this.mOnApplicationEventDeletePermitted = (ApplicationEventDeleteQueryContextHandler)base.IncrementListeners(this.mOnApplicationEventDeletePermitted, value);
			}
			remove
			{
				this.mOnApplicationEventDeletePermitted = (ApplicationEventDeleteQueryContextHandler)base.DecrementListeners(this.mOnApplicationEventDeletePermitted, value);
			}
		}

		public event ApplicationEventSettingChangedHandler OnApplicationEventSettingsChanged
		{
			add
			{
				this.mOnApplicationEventSettingsChanged = (ApplicationEventSettingChangedHandler)base.IncrementListeners(this.mOnApplicationEventSettingsChanged, value);
			}
			remove
			{
				this.mOnApplicationEventSettingsChanged = (ApplicationEventSettingChangedHandler)base.DecrementListeners(this.mOnApplicationEventSettingsChanged, value);
			}
		}

		public event ApplicationEventProcessCommandLineContextHandler OnApplicationEventProcessCommandLine
		{
			add
			{
				this.mOnApplicationEventProcessCommandLine = (ApplicationEventProcessCommandLineContextHandler)base.IncrementListeners(this.mOnApplicationEventProcessCommandLine, value);
			}
			remove
			{
				this.mOnApplicationEventProcessCommandLine = (ApplicationEventProcessCommandLineContextHandler)base.DecrementListeners(this.mOnApplicationEventProcessCommandLine, value);
			}
		}

		public event ApplicationEventThemeChangedContextHandler OnApplicationEventThemeChanged
		{
			add
			{
				this.mOnApplicationEventThemeChanged = (ApplicationEventThemeChangedContextHandler)base.IncrementListeners(this.mOnApplicationEventThemeChanged, value);
			}
			remove
			{
				this.mOnApplicationEventThemeChanged = (ApplicationEventThemeChangedContextHandler)base.DecrementListeners(this.mOnApplicationEventThemeChanged, value);
			}
		}

		/// <summary>
		/// Starts with no listeners. Each event is raised only through its matching Fire method.
		/// </summary>
		public ApplicationEvents(Application application) : base(application)
		{
		}

		public void FireReady(ApplicationEventContext context)
		{
			// The null check covers the case with no subscribers. Without it the delegate call
			// would throw.
			if (this.mOnApplicationEventReady != null && base.Enabled)
			{
				// A multicast call runs the subscribers in subscription order; if one throws, the
				// ones after it are skipped and the exception reaches the caller of FireReady.
				this.mOnApplicationEventReady(context);
			}
		}

		public void FireClose(ApplicationEventContext context)
		{
			if (this.mOnApplicationClose != null && base.Enabled)
			{
				this.mOnApplicationClose(context);
			}
		}

		/// <summary>
		/// Raises the event subscribed to as OnEnvironmentChanged.
		/// </summary>
		public void FireEnvironmentChange(ApplicationEventContext context)
		{
			if (this.mOnEnvironmentChange != null && base.Enabled)
			{
				this.mOnEnvironmentChange(context);
			}
		}

		/// <summary>
		/// Passes the idle-specific context straight through to the handlers unchanged.
		/// </summary>
		public void FireApplicationIdle(ApplicationEventIdleContext context)
		{
			if (this.mOnApplicationIdle != null && base.Enabled)
			{
				this.mOnApplicationIdle(context);
			}
		}

		public void FireApplicationTimer(ApplicationEventContext context)
		{
			if (this.mOnApplicationTimer != null && base.Enabled)
			{
				this.mOnApplicationTimer(context);
			}
		}

		public void FireClipboardCopy(ApplicationEventClipboardCopyContext context)
		{
			if (this.mOnClipboardCopy != null && base.Enabled)
			{
				this.mOnClipboardCopy(context);
			}
		}

		public void FireClipboardCut(ApplicationEventClipboardCutContext context)
		{
			if (this.mOnClipboardCut != null && base.Enabled)
			{
				this.mOnClipboardCut(context);
			}
		}

		public void FireClipboardPaste(ApplicationEventClipboardPasteContext context)
		{
			if (this.mOnClipboardPaste != null && base.Enabled)
			{
				this.mOnClipboardPaste(context);
			}
		}

		public void FireClipboardClear(ApplicationEventClipboardClearContext context)
		{
			if (this.mOnClipboardClear != null && base.Enabled)
			{
				this.mOnClipboardClear(context);
			}
		}

		/// <summary>
		/// Unlike the other events, delete handlers run one at a time in subscription order. The
		/// first handler that sets Handled stops the rest, so a later subscriber may never see the
		/// event.
		/// </summary>
		public void FireDelete(ApplicationEventDeleteContext context)
		{
			if (this.mOnApplicationEventDelete != null && base.Enabled)
			{
				// GetInvocationList returns an array snapshot of the subscribers in subscription
				// order, so handlers added or removed during the loop do not change which ones
				// this call visits.
				Delegate[] invocationList = this.mOnApplicationEventDelete.GetInvocationList();
				for (int i = 0; i < invocationList.Length; i++)
				{
					// Each entry comes back as a plain Delegate and must be cast to the handler
					// type before it can be called with the typed context.
					ApplicationEventDeleteContextHandler applicationEventDeleteContextHandler = (ApplicationEventDeleteContextHandler)invocationList[i];
					applicationEventDeleteContextHandler(context);
					// Handled is read after every handler. With A, B and C subscribed in that
					// order and B setting Handled, A and B run and C does not. If none sets it,
					// all three run and the loop simply ends.
					if (context.Handled)
					{
						return;
					}
				}
			}
		}

		/// <summary>
		/// All subscribers share one context, so each can see and overwrite what earlier handlers
		/// decided.
		/// </summary>
		public void FireClipboardCopyPermitted(ApplicationEventClipboardQueryContext context)
		{
			if (this.mOnApplicationEventCopyPermitted != null && base.Enabled)
			{
				// These handlers return void, so a caller learns the outcome only by reading the
				// context it passed in after this call returns.
				this.mOnApplicationEventCopyPermitted(context);
			}
		}

		public void FireClipboardCutPermitted(ApplicationEventClipboardQueryContext context)
		{
			if (this.mOnApplicationEventCutPermitted != null && base.Enabled)
			{
				this.mOnApplicationEventCutPermitted(context);
			}
		}

		public void FireClipboardPastePermitted(ApplicationEventClipboardQueryContext context)
		{
			if (this.mOnApplicationEventPastePermitted != null && base.Enabled)
			{
				this.mOnApplicationEventPastePermitted(context);
			}
		}

		/// <summary>
		/// Works like the clipboard queries rather than like FireDelete: every subscriber runs, and
		/// Handled is never checked to stop early.
		/// </summary>
		public void FireDeletePermitted(ApplicationEventDeleteQueryContext context)
		{
			if (this.mOnApplicationEventDeletePermitted != null && base.Enabled)
			{
				this.mOnApplicationEventDeletePermitted(context);
			}
		}

		/// <summary>
		/// The context type is named Settings while the handler type is named SettingChanged; both
		/// belong to this one event.
		/// </summary>
		public void FireSettingsChanged(ApplicationEventSettingsContext context)
		{
			if (this.mOnApplicationEventSettingsChanged != null && base.Enabled)
			{
				this.mOnApplicationEventSettingsChanged(context);
			}
		}

		/// <summary>
		/// The context is handed to all subscribers as is; any parsing of the command line happens
		/// in the handlers.
		/// </summary>
		public void FireProcessCommandLine(ApplicationEventProcessCommandLineContext context)
		{
			if (this.mOnApplicationEventProcessCommandLine != null && base.Enabled)
			{
				this.mOnApplicationEventProcessCommandLine(context);
			}
		}

		/// <summary>
		/// The same null-and-Enabled guard as the other events; every subscriber receives the same
		/// ApplicationEventThemeChangedContext.
		/// </summary>
		public void FireThemeChanged(ApplicationEventThemeChangedContext context)
		{
			if (this.mOnApplicationEventThemeChanged != null && base.Enabled)
			{
				this.mOnApplicationEventThemeChanged(context);
			}
		}

		/// <summary>
		/// Enable and disable are checked at fire time in each Fire method, so nothing needs doing
		/// here.
		/// </summary>
		protected override void OnEnabled()
		{
		}

		/// <summary>
		/// The delegate fields are left as they are while disabled, so the same subscribers are
		/// called again by the Fire methods once Enabled is true.
		/// </summary>
		protected override void OnDisabled()
		{
		}
	}
}
