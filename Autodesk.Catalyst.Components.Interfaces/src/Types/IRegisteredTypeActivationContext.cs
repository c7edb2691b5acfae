using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Interfaces.Types
{
	/// <summary>
	/// Handed to a registered type's activation constructor: the provider the new instance belongs
	/// to, and why it is being activated (one of Names.ActivationContexts).
	/// </summary>
	public interface IRegisteredTypeActivationContext
	{
		/// <summary>
		/// The storage provider that the activated object is stored in.
		/// </summary>
		IStorageProvider StorageProvider
		{
			get;
		}
	}
}
