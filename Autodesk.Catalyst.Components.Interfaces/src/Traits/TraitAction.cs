/*
 * Stores a trait action's display name and, in a second class, an ordered list of handles to trait
 * actions. Save and Load handle the base fields inside a "StorageObjectIdentified" section before
 * their own values, so the two methods must keep the same order and names to read back what was
 * written.
 */
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
	/// <summary>
	/// The stored data of one action of a transition; kinds of action derive from it.
	/// </summary>
	public class TraitAction : StorageObjectIdentified
	{
		/// <summary>
		/// Starts as an empty string, so an action that was never loaded still has a non-null name.
		/// </summary>
		private string mDisplayName = string.Empty;

		public TraitAction(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		public TraitAction(IStorageProvider provider)
			: base(provider)
		{
		}

		public string DisplayName
		{
			get { return mDisplayName; }
			set { mDisplayName = value; }
		}

		public override void Save(IStorageContext context)
		{
			context.CurrentStream.PushBase("StorageObjectIdentified");
			base.Save(context);
			context.CurrentStream.PopBase();
			context.CurrentStream.SaveString("DisplayName", mDisplayName);
		}

		public override void Load(IStorageContext context)
		{
			context.CurrentStream.PushBase("StorageObjectIdentified");
			base.Load(context);
			context.CurrentStream.PopBase();
			context.CurrentStream.LoadString("DisplayName", out mDisplayName);
		}
	}

	/// <summary>
	/// The trait actions of a transition, in order.
	/// </summary>
	public class TraitActions : StorageObject
	{
		/// <summary>
		/// Starts empty for a new object; Load replaces the whole list with the one read from
		/// storage.
		/// </summary>
		private List<StorageObjectHandle<TraitAction>> mActions = new List<StorageObjectHandle<TraitAction>>();

		public TraitActions(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		public TraitActions(IStorageProvider provider)
			: base(provider)
		{
		}

		public override void Save(IStorageContext context)
		{
			context.CurrentStream.SaveListHandles("Actions", mActions);
		}

		public override void Load(IStorageContext context)
		{
			context.CurrentStream.LoadListHandles("Actions", out mActions);
		}
	}
}
