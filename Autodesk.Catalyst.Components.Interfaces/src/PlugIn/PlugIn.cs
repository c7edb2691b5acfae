using Autodesk.Catalyst.Components.Interfaces.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.PlugIn
{
	/// <summary>
	/// The plug-in of this assembly: on activation it keeps the application and the event sets
	/// that storage objects and trait systems raise, adding to the application's event manager
	/// those it does not hold yet.
	/// </summary>
	public class PlugIn : IPlugIn
	{
		public static IApplication gApplication;
		public static StorageObjectEvents gStorageObjectEvents;
		public static TraitSystemEvents gTraitSystemEvents;
		public static EvaluationNetworkEvents gEvaluationNetworkEvents;
		public static SickObjectEvents gSickObjectEvents;

		string IPlugIn.UniqueIdentifier
		{
			get { return Globals.UniqueIdentifier; }
		}

		PlugInFlags IPlugIn.Flags
		{
			get { return PlugInFlags.LoadOnStartUp; }
		}

		void IPlugIn.OnActivate(IApplication application)
		{
			gApplication = application;
			gStorageObjectEvents = Register(application, new StorageObjectEvents(application));
			gTraitSystemEvents = Register(application, new TraitSystemEvents(application));
			gEvaluationNetworkEvents = Register(application, new EvaluationNetworkEvents(application));
			gSickObjectEvents = Register(application, new SickObjectEvents(application));
		}

		/// <summary>
		/// The event set that the application's event manager holds under the same identifier, or
		/// the given one, which is then added to it.
		/// </summary>
		private static T Register<T>(IApplication application, T events) where T : Framework.Events.Events
		{
			Framework.Events.IEventManager manager = (application == null) ? null : application.EventManager;
			if (manager == null)
			{
				return events;
			}

			T registered = manager[events.UniqueIdentifier] as T;
			if (registered != null)
			{
				return registered;
			}

			manager.Add(events);
			return events;
		}

		void IPlugIn.OnDeactivate()
		{
			gStorageObjectEvents = null;
			gTraitSystemEvents = null;
			gEvaluationNetworkEvents = null;
			gSickObjectEvents = null;
			gApplication = null;
		}

		void IPlugIn.OnCreateUI()
		{
		}

		void IPlugIn.OnDestroyUI()
		{
		}

		void IPlugIn.OnCreateCommands()
		{
		}

		void IPlugIn.OnDestroyCommands()
		{
		}

		void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
		{
		}

		RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
		{
			get { return new RegisteredTypeFactories() { Factory.Instance }; }
		}

		IFrameworkSettings IPlugIn.Settings
		{
			get { return null; }
		}
	}
}
