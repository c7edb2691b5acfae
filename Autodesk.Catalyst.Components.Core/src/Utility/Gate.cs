namespace Autodesk.Catalyst.Components.Core.Utility
{
	/// <summary>
	/// A flag that is open or closed.
	/// </summary>
	public class Gate
	{
		private bool mIsOpen;

		public Gate()
			: this(true)
		{
		}

		public Gate(bool isOpen)
		{
			mIsOpen = isOpen;
		}

		public bool IsOpen
		{
			get { return mIsOpen; }
		}

		public void Open()
		{
			mIsOpen = true;
		}

		public void Close()
		{
			mIsOpen = false;
		}
	}
}
