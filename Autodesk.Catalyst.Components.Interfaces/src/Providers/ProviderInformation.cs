using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Providers
{
	/// <summary>
	/// Base of what a translator's provider stores with a document about the data it came from.
	/// </summary>
	public abstract class ProviderInformation : StorageObject
	{
		protected ProviderInformation(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected ProviderInformation(IStorageProvider provider)
			: base(provider)
		{
		}

		/// <summary>
		/// Whether the data can be updated from its source; none can unless its kind says so.
		/// </summary>
		public virtual bool SupportUpdate
		{
			get { return false; }
		}

		public override void Save(IStorageContext context)
		{
			context.CurrentStream.PushBase("StorageObject");
			base.Save(context);
			context.CurrentStream.PopBase();
		}

		public override void Load(IStorageContext context)
		{
			context.CurrentStream.PushBase("StorageObject");
			base.Load(context);
			context.CurrentStream.PopBase();
		}
	}
}
