using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Catalyst.UI.Controls;

namespace Autodesk.Catalyst.UI.Controls.Utility.AboutDlg
{
	/// <summary>
	/// General About dialog for CTT.
	/// </summary>
	public partial class InnerAboutDialog : Window
	{
		// Method to call when the show-license button gets clicked
		public Action ClickHandler;

		/// <summary>
		/// Constructor sets the UI object
		/// </summary>
		public InnerAboutDialog()
		{
			// Must run first: the named controls, such as mCloseButton, are created from the XAML
			// here.
			InitializeComponent();
			// adjust text for close button for localization:
			mCloseButton.ToolTip = Properties.Resources.CloseToolTip;
		}

		/// <summary>
		/// Fires when button press is down inside the window - start the dialog moving events for this window.
		/// </summary>
		private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// DragMove is only valid while the left button is down, so other buttons are ignored.
			if (e.ChangedButton == MouseButton.Left)
				DragMove();
		}

		/// <summary>
		/// When the close button is pressed, call the close dialog function.
		/// </summary>
		private void mCloseButton_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// When the show-license button is pressed, call the onclick handler, if any.
		/// </summary>
		private void mShowDialog_Click(object sender, RoutedEventArgs e)
		{
            // ClickHandler is a public field that may never be assigned. In that case the License
            // button does nothing.
            if (ClickHandler != null)
            {
                ClickHandler();
            }
		}

		/// <summary>
		/// Error handling if an image fails to load.
		/// </summary>
		private void mMainImage_ImageFailed(object sender, ExceptionRoutedEventArgs e)
		{
			// if the main image is not there, it is not a problem.
		}

		/// <summary>
		/// Handler for escape key in the window to close it; also responds to F1 for
		/// bringing up help.
		/// </summary>
		private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			// Close the dialog with Enter or Esc
			if(e.Key == Key.Return || e.Key == Key.Escape)
			{
				// Enter closes the window as well, so it behaves like the OK button.
				Close();
			}
			// Pressed the F1-key
			else if(e.Key == Key.F1)
			{
				// No topic is passed from this dialog.
				Components.Framework.Objects.Application.ApplicationInstance.ServiceManager.OnlineHelpService.ShowHelp(String.Empty);
			}
		}
	}
}
