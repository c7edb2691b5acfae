using System;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

using Autodesk.Catalyst.Components.Core.Win32;

namespace Autodesk.Catalyst.UI.Controls.Utility.AboutDlg
{
    /// <summary>
    /// The about box: the product's name, version, image and trademarks, shown in the
    /// InnerAboutDialog window over the owner window. The license button, when shown, runs
    /// OnShowLicenseClick.
    /// </summary>
    public class AboutDialog
    {
        public string ProductName { get; set; }

        public string Version { get; set; }

        public Image MainImage { get; set; }

        public string Trademarks { get; set; }

        /// <summary>
        /// The handle of the owner window.
        /// </summary>
        public IntPtr Owner { get; set; }

        public bool ShowLicenseButton { get; set; }

        public Action OnShowLicenseClick { get; set; }

        public bool? ShowDialog()
        {
            InnerAboutDialog dialog = new InnerAboutDialog();
            new WindowInteropHelper(dialog).Owner = Owner;

            dialog.mTitleTextLabel.Content = ProductName;
            dialog.mProductNameInfo.Text = ProductName;
            dialog.mVersionInfo.Text = Version;
            dialog.mTrademarks.Text = Trademarks;
            dialog.mShowLicense.Content = Properties.Resources.LicenseInfoButton;
            dialog.mShowLicense.Visibility = ShowLicenseButton ? Visibility.Visible : Visibility.Collapsed;
            dialog.ClickHandler = OnShowLicenseClick;
            dialog.LabelLicenseType.Text = Properties.Resources.LabelUsageType;
            dialog.LabelLicenseExpiration.Text = Properties.Resources.LabelLicenseExpiration;
            dialog.LabelLicenseSerialNo.Text = Properties.Resources.LabelSerialNumber;
            dialog.LabelLicenseBehavior.Text = Properties.Resources.LabelLicenseBehavior;

            if (MainImage != null)
            {
                using (Bitmap bitmap = new Bitmap(MainImage))
                {
                    IntPtr imageHandle = bitmap.GetHbitmap();
                    dialog.mMainImage.Source = Imaging.CreateBitmapSourceFromHBitmap(imageHandle, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    Gdi32.DeleteObject(imageHandle);
                }
            }

            return dialog.ShowDialog();
        }
    }
}
