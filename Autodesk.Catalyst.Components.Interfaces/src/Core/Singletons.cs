using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
	/// <summary>
	/// The process-wide services of the components. The application is the one this assembly's
	/// plug-in was activated with; the storage provider host is the application itself unless
	/// another host is set; the framework sets the other services when it starts.
	/// </summary>
	public static class Singletons
	{
		private static IApplication gApplication;
		private static IStorageProviderHost gStorageProviderHost;
		private static IPathedObjectUtility gPathedObjectUtility;
		private static IRendererFactory gRendererFactory;
		private static RegisteredTypeManager gRegisteredTypeManager = new RegisteredTypeManager();
		private static ActionTypeManager gActionTypeManager = new ActionTypeManager();
		private static ImageCacheManager gImageCacheManager = new ImageCacheManager();

		public static IApplication Application
		{
			get { return gApplication ?? PlugIn.PlugIn.gApplication; }
			set { gApplication = value; }
		}

		public static IStorageProviderHost StorageProviderHost
		{
			get { return gStorageProviderHost ?? (Application as IStorageProviderHost); }
			set { gStorageProviderHost = value; }
		}

		public static IPathedObjectUtility PathedObjectUtility
		{
			get { return gPathedObjectUtility; }
			set { gPathedObjectUtility = value; }
		}

		public static IRendererFactory RendererFactory
		{
			get { return gRendererFactory; }
			set { gRendererFactory = value; }
		}

		/// <summary>
		/// The registered types of every activated plug-in.
		/// </summary>
		public static RegisteredTypeManager RegisteredTypeManager
		{
			get { return gRegisteredTypeManager; }
		}

		public static ActionTypeManager ActionTypeManager
		{
			get { return gActionTypeManager; }
		}

		public static ImageCacheManager ImageCacheManager
		{
			get { return gImageCacheManager; }
		}
	}
}
