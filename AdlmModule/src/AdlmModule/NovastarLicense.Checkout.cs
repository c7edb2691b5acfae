using System;
using System.Windows.Forms;

namespace AdlmModule
{
    public partial class NovastarLicense
    {
        /// <summary>
        /// Checks a licence out of the licensing library for this product; false when it is refused.
        /// </summary>
        public virtual bool Checkout()
        {
            LicenseManager.Log("Calling NovastarLicense::Checkout()");

            adlmSTATUS status = ADLM.Checkout(ProductName(), ProductCode(), ProduceVersion(), LicenseFilePath(), LogFilePath(), ServerMode());

            LicenseManager.Log("NovastarLicense::Checkout() return code", (int)status);
            LicenseManager.FlushLog();
            return status == adlmSTATUS.adlmSUCCESS;
        }

        /// <summary>
        /// Returns the expiration date that will be displayed in the 'product information' dialog
        /// </summary>
        public virtual unsafe String GetExpirationDate()
        {
            return LicenseManager.Log("Calling NovastarLicense::GetExpirationDate()", new string(ADLM.GetExpirationDate()));
        }

        /// <summary>
        /// Returns the expiration state as an integer
        /// </summary>
        public virtual int GetExpirationStateInt()
        {
            return (int)ADLM.GetExpirationState();
        }

        /// <summary>
        /// Shows the product name, serial number, product key, usage, behavior and expiration date.
        /// Listeners are told a dialog is open while the message box blocks.
        /// </summary>
        public virtual void ShowProductInformation()
        {
            LicenseManager.Log("Calling NovastarLicense::ShowProductInformation()");
            string text = string.Format(LicenseManager.GetResourse("PRODUCT_INFORMATION_MESSAGE"), ProductName(), GetSerialNumber(),
                GetProductCode(), GetUsageType(), GetBehaviorType(), GetExpirationDate());

            LicenseManager.FireDialogNotification(false);
            MessageBox.Show(text, LicenseManager.GetResourse("PRODUCT_INFORMATION_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            LicenseManager.FireDialogNotification(true);
        }
    }
}
