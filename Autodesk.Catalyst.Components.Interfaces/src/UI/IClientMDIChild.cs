using System.Drawing;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Interfaces.UI
{
	/// <summary>
	/// The child window of the main window that shows one document window.
	/// </summary>
	public interface IClientMDIChild
	{
		IWindow Window
		{
			get;
		}

		Size Size
		{
			get;
		}

		Cursor Cursor
		{
			get;
			set;
		}

		Icon Icon
		{
			get;
			set;
		}

		string Text
		{
			get;
			set;
		}

		FormWindowState WindowState
		{
			get;
			set;
		}

		/// <summary>
		/// Setting it shows the window; the first time, the window's renderer is initialized.
		/// </summary>
		bool Visible
		{
			get;
			set;
		}

		/// <summary>
		/// The control the document is drawn into.
		/// </summary>
		IWin32Window ClientWindow
		{
			get;
		}

		Size ClientWindowSize
		{
			get;
		}

		Rectangle ClientWindowRectangle
		{
			get;
		}

		void OnAnimationFrameRendered();

		void SetApplicationFrameTitle(string text);

		void Focus();

		void Invalidate();

		Rectangle ClientWindowRectangleToScreen(Rectangle rectangle);

		Point PointToClientWindow(Point point);

		Point PointToScreen(Point point);
	}
}
