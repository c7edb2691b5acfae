/*
 * Manages listeners for automation browser command events and passes each fired context on to them
 * while this manager is enabled. Handlers join and leave through the event accessors, which use
 * the base class's listener helpers. FireBrowserCommandExecuted is the only place they are
 * invoked.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.IO;
using Autodesk.Catalyst.Components.Controls.Objects;


namespace Autodesk.Catalyst.Components.Framework.Events
{
	/// <summary>
	/// @brief Event manager for all automation (browser) events that happen in the application.
	/// </summary>
	public class AutomationEvents : Events
	{
		#region Construction

		public AutomationEvents(Application application)
			: base(application)
		{ }

		#endregion

		#region Events

		/// <summary>
		/// Each accessor passes the stored delegate and the handler to the base helper, then casts
		/// the combined delegate it returns back to the handler type.
		/// </summary>
		public event AutomationBrowserEventHandler AddAutomationBrowserEvent
		{
			add
			{
				mBrowserCommandEvent = (AutomationBrowserEventHandler)IncrementListeners(mBrowserCommandEvent, value);
			}
			remove
			{
				mBrowserCommandEvent = (AutomationBrowserEventHandler)DecrementListeners(mBrowserCommandEvent, value);
			}
		}

		#endregion

		#region Methods

		public void FireBrowserCommandExecuted(AutomationBrowserEventContext context)
		{
			// When the manager is disabled or has no listeners, the context is dropped, not
			// queued.
			if (mBrowserCommandEvent != null && Enabled)
			{
				mBrowserCommandEvent(context);
			}
		}

		protected override void OnEnabled()
		{ }

		protected override void OnDisabled()
		{ }

		#endregion

		#region Properties

		public override string UniqueIdentifier
		{
			get
			{
				return "Catalyst-Events-Automation";
			}
		}

		#endregion

		#region Implementation

		private AutomationBrowserEventHandler mBrowserCommandEvent;

		#endregion
	}
}
