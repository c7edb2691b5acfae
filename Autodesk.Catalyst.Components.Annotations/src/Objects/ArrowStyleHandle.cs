/*
 * Specializes the generic style handle and style handle collection for Arrow styles. Both types
 * only add Arrow-specific construction and wrap the inherited save and load in a named base
 * section, "GenericsStyleHanle", on the current storage stream, so each Load pushes the same
 * section name its Save wrote.
 */
using Autodesk.Catalyst.Components.Annotations.Properties;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Resources = Autodesk.Catalyst.Components.Annotations.Properties.Resources;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
	public class ArrowStyleHandle : StyleHandle<Arrow>
	{
		#region Constructors

		public ArrowStyleHandle(IRegisteredTypeActivationContext context) : base(context)
		{
		}

		public  ArrowStyleHandle(IStorageProvider provider, Style style) : base(provider, style)
		{
		}

		/// <summary>
		/// Overrides the factory so that new handles made through it are ArrowStyleHandle rather
		/// than the generic base type.
		/// </summary>
		protected override IStyleHandle NewInstance(IStorageProvider provider, Style style)
		{
			return new ArrowStyleHandle(provider, style);
		}

		#endregion

		#region StoragePart

		public override void Save(IStorageContext context)
		{
			// Push and pop must stay paired and match the name Load uses, or the base fields are
			// written under a section Load cannot find.
			context.CurrentStream.PushBase("GenericsStyleHanle");
			base.Save(context);
			context.CurrentStream.PopBase();
		}

		public override void Load(IStorageContext context)
		{
			context.CurrentStream.PushBase("GenericsStyleHanle");
			base.Load(context);
			context.CurrentStream.PopBase();
		}

		#endregion
	}

	public class ArrowStyleHandleCollection : StyleHandleCollection<Arrow>
	{
		#region Constructors

		public ArrowStyleHandleCollection(IRegisteredTypeActivationContext context) : base(context)
		{
		}

		/// <summary>
		/// An owned collection is created with the arrow default name from the resource strings.
		/// </summary>
		public ArrowStyleHandleCollection(IStorageObject owner) : base(owner, Resources.ArrowDefaultName)
		{
		}
		#endregion

		#region StoragePart

		public override void Save(IStorageContext context)
		{
			context.CurrentStream.PushBase("GenericsStyleHanle");
			base.Save(context);
			context.CurrentStream.PopBase();
		}

		public override void Load(IStorageContext context)
		{
			// Mirrors Save: the same section name wraps the base load.
			context.CurrentStream.PushBase("GenericsStyleHanle");
			base.Load(context);
			context.CurrentStream.PopBase();
		}

		#endregion
	}
}
