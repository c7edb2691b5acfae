using System.Drawing;

namespace Autodesk.Catalyst.Components.Interfaces.Actions
{
	/// <summary>
	/// What changed for one owner between two states of a storyboard, as a kind of action: the
	/// traits of the owner that the action's type registers, with their values before and after.
	/// </summary>
	public abstract class Action
	{
		private IActionOwner mOwner;
		private ActionTraits mActionTraits = new ActionTraits();

		protected Action(IActionOwner owner)
		{
			mOwner = owner;
		}

		public IActionOwner Owner
		{
			get { return mOwner; }
		}

		/// <summary>
		/// The name of the owner, the text the action shows.
		/// </summary>
		public string OwnerName
		{
			get { return (mOwner == null) ? null : mOwner.DisplayName; }
		}

		public abstract ActionType Type
		{
			get;
		}

		/// <summary>
		/// The changed traits of the owner that belong to this action.
		/// </summary>
		public ActionTraits ActionTraits
		{
			get { return mActionTraits; }
		}

		public virtual Bitmap DisplayImage
		{
			get { return (mOwner == null) ? null : mOwner.DisplayImage; }
		}

		/// <summary>
		/// The picture of the owner that the action's header shows, when its type gives one.
		/// </summary>
		public Bitmap OwnerImage
		{
			get; set;
		}

		/// <summary>
		/// Whether choosing the action also selects its owner in the model, and the reverse.
		/// </summary>
		public virtual bool CrossSelectionEnabled
		{
			get { return true; }
		}

		/// <summary>
		/// An action is shown only while it holds at least one changed trait.
		/// </summary>
		public virtual bool Valid
		{
			get { return mActionTraits.Count > 0; }
		}
	}
}
