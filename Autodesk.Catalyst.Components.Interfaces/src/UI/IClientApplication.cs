namespace Autodesk.Catalyst.Components.Interfaces.UI
{
	/// <summary>
	/// The program's host of the application: its main window and its end.
	/// </summary>
	public interface IClientApplication
	{
		/// <summary>
		/// The main window that holds the document windows.
		/// </summary>
		IClientMDIParent MDIParent
		{
			get;
		}

		/// <summary>
		/// Makes the main window, before the plug-ins make their user interface.
		/// </summary>
		IClientMDIParent CreateMDIParent();

		/// <summary>
		/// Shows the main window once the plug-ins have made their user interface.
		/// </summary>
		void ShowMDIParent();

		/// <summary>
		/// Ends the program.
		/// </summary>
		void Exit();
	}
}
