using System;

namespace Autodesk.Catalyst.Novastar.UI.Publish.PlugIn
{
	internal partial class Globals
	{
		/// <summary>
		/// Unique identifier for the plugin (Must match the extension file name)
		/// </summary>
		public static readonly String UniqueIdentifier = "Autodesk.Novastar.UI.Publish";
	}
}
