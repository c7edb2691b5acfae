using Autodesk.Catalyst.Components.Interfaces.UI;

namespace Autodesk.Catalyst.Components.Interfaces.Headless
{
	/// <summary>
	/// The host of an application that runs without a visible window: its MDI parent creates
	/// document windows that are never shown.
	/// </summary>
	public class ClientApplication : IClientApplication
	{
		private ClientMDIParent mMDIParent;

		public ClientApplication()
		{
			mMDIParent = new ClientMDIParent(this);
		}

		IClientMDIParent IClientApplication.MDIParent
		{
			get { return mMDIParent; }
		}

		IClientMDIParent IClientApplication.CreateMDIParent()
		{
			return mMDIParent;
		}

		void IClientApplication.ShowMDIParent()
		{
		}

		void IClientApplication.Exit()
		{
			System.Windows.Forms.Application.Exit();
		}
	}
}
