using System;

namespace Autodesk.Catalyst.Novastar.UI.Publish.PlugIn
{
	public partial class Globals
	{
		/// <summary>
		/// Unique identifier for the plugin (Must match the extension file name)
		/// </summary>
		public static readonly String UniqueIdentifier = "Autodesk.Novastar.UI.Publish";

		// The publishers' plug-ins find the publish split button by this identifier.
		public static readonly String CommandPublish = UniqueIdentifier + ".CommandPublish";
		public static readonly String CommandEditPublishArea = UniqueIdentifier + ".CommandEditPublishArea";
		public static readonly String CommandCreateDefaultPublishArea = UniqueIdentifier + ".CommandCreateDefaultPublishArea";
		public static readonly String CommandPublishAreaToggleVisibility = UniqueIdentifier + ".CommandPublishAreaToggleVisibility";
	}
}
