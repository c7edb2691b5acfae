using System.Linq;
using System.Runtime.InteropServices;

namespace AdlmModule
{
    /// <summary>
    /// The contract the licensing service calls. The string methods feed the product information
    /// dialog, and the int methods give legacy callers raw enum values whose numbering must stay
    /// stable.
    /// </summary>
    public interface IAdmlLicense
    {
        /// <summary>
        /// Checkout a license.  Not used by the V2.5 Licensing Service
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool Checkout();

        /// <summary>
        /// Cancel a pending checkout operation.  Not used by the V2.5 Licensing Service
        /// </summary>
        void UndoCheckout();

        /// <summary>
        /// Get the serial number of the license file
        /// </summary>
        string GetSerialNumber();

        /// <summary>
        /// Gets the product code of the license file
        /// </summary>
        string GetProductCode();

        /// <summary>
        /// Gets the expiration date of the license file.  Called from ADLM, not the legacy Licensing Manager
        /// </summary>
        string GetExpirationDate();

        /// <summary>
        /// Gets the usage type of the license file.  Called from ADLM, not the legacy Licensing Manager
        /// </summary>
        string GetUsageType();

        /// <summary>
        /// Gets the usage type of the license file.  Called by the legacy Licensing Manager.
        /// </summary>
        int GetUsageInt();

        /// <summary>
        /// Gets the behavior type of the license file.  Called by the legacy Licensing Manager.
        /// </summary>
        int GetBehaviorTypeInt();

        /// <summary>
        /// Gets the expiration state of the license file.
        /// </summary>
        int GetExpirationStateInt();

        /// <summary>
        /// Gets the feature name of the license file.  Called by the Licensing Manager.
        /// </summary>
        string GetFeatureName();

        /// <summary>
        /// Gets the feature version of the license file.  Called by the Licensing Manager.
        /// </summary>
        string GetFeatureVersion();

        /// <summary>
        /// Gets the behavior type of the license file.  Called by the Licensing Manager.
        /// </summary>
        string GetBehaviorType();

        /// <summary>
        /// Called when the user selects the 'Product Information' menu item in the licensing UI
        /// </summary>
        void ShowProductInformation();

        /// <summary>
        /// Called when the application crashes
        /// </summary>
        void OnCrash();

    }
}
