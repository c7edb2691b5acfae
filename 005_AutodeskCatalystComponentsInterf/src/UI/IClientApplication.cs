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
		/// Ends the program.
		/// </summary>
		void Exit();
	}
}
