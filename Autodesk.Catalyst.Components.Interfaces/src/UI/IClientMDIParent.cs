using System.Drawing;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Catalyst.Components.Interfaces.DragDrop;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Interfaces.UI
{
	/// <summary>
	/// The main window of the program, that holds a child window per document window.
	/// </summary>
	public interface IClientMDIParent
	{
		/// <summary>
		/// The window to parent dialogs to; null when there is none.
		/// </summary>
		IWin32Window Window
		{
			get;
		}

		/// <summary>
		/// The ribbon, status bar and panels of the window.
		/// </summary>
		ISupport ControlSupport
		{
			get;
		}

		IDragDropManager DragDropManager
		{
			get;
		}

		Size Size
		{
			get;
			set;
		}

		Point Location
		{
			get;
			set;
		}

		FormWindowState WindowState
		{
			get;
			set;
		}

		FormStartPosition StartPosition
		{
			get;
			set;
		}

		void EnableUI(bool bEnable);

		void RefreshUI();

		IClientMDIChild CreateMDIChild(IWindow window, bool visible);

		void DestroyMDIChild(IWindow window);

		void SuspendLayout();

		void ResumeLayout();

		void ArrangeChildren(MdiLayout layout);
	}
}
