using System;
using System.IO;
using System.Reflection;
using System.Resources;
using Microsoft.Win32;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Utility;

namespace AdlmModule
{
    public partial class NovastarLicense : IAdmlLicense
    {
        /// <summary>
        /// If the _installPath variable is empty, This property will lazy load it with the path to the folder containing this library.
        /// </summary>
        protected string _installPath;

        /// <summary>
        /// If the _resourcePath variable is empty, This property will lazy load it with the path to a region specific subfolder of the installPath. (ex: "D:\Program Files (x86)\Autodesk\Backburner\adlm\en-US")
        /// </summary>
        protected string _resourcePath;

        /// <summary>
        /// If the _localeName variable is empty, This property will lazy load it with the product region code. (ex: "en-US")
        /// </summary>
        protected string _localName;

        /// <summary>
        /// Constructor
        /// </summary>
        public NovastarLicense() { }


        /// <summary>
        /// Opposite of Checkout. Only needed for legacy licensing
        /// </summary>
        public virtual void UndoCheckout()
        {
            LicenseManager.Log("Calling NovastarLicense::UndoCheckout()");

            // Status is logged as its integer value, so the log shows the raw code and not the
            // enum name.
            adlmSTATUS status = ADLM.UndoCheckout();

            LicenseManager.Log("NovastarLicense::UndoCheckout() return code", (int)status);
            // Flush right away so the undo is on disk even if the host ends soon after.
            LicenseManager.FlushLog();
        }

        /// <summary>
        /// Returns the serial number that will be displayed in the 'production information' dialog
        /// </summary>
        /// <returns>the serial number</returns>
        public virtual unsafe String GetSerialNumber()
        {
            // The caller receives whatever Log returns for the native serial string, so logging
            // and returning stay a single step.
            return LicenseManager.Log("Calling NovastarLicense::GetSerialNumber()", new string(ADLM.GetSerialNumber()));
        }

        /// <summary>
        /// Returns the product code that will be displayed in the 'product information' dialog
        /// </summary>
        /// <returns>the product code</returns>
        public virtual String GetProductCode()
        {
            // This must match the code returned by ProductCode(); the two are kept in step by
            // hand.
            String productCode = "666E1";
            return LicenseManager.Log("Calling NovastarLicense::GetProductCode()", productCode);
        }

        /// <summary>
        /// Returns the usage mode - Commercial, NFR, EDU, etc.  This is a human readable string (not language-neutral) that will be
        /// displayed in the 'product information' dialog
        /// </summary>
        /// <returns>the usage type</returns>
        public virtual String GetUsageType()
        {
            // Every case maps to a localized resource. Any value added to the native enum later
            // falls through to USAGE_UNKNOWN, not an exception.
            switch (ADLM.GetUsageType())
            {
                case adlmLICENSE_USAGE.adlmLICENSE_USAGE_UNKNOWN:
                    return LicenseManager.Log("Calling NovastarLicense::GetUsageType()", LicenseManager.GetResourse("USAGE_UNKNOWN"));

                case adlmLICENSE_USAGE.adlmLICENSE_USAGE_COMMERCIAL:
                    return LicenseManager.Log("Calling NovastarLicense::GetUsageType()", LicenseManager.GetResourse("USAGE_COMMERCIAL"));

                case adlmLICENSE_USAGE.adlmLICENSE_USAGE_EDU:
                    return LicenseManager.Log("Calling NovastarLicense::GetUsageType()", LicenseManager.GetResourse("USAGE_EDU"));

                case adlmLICENSE_USAGE.adlmLICENSE_USAGE_EMR:
                    return LicenseManager.Log("Calling NovastarLicense::GetUsageType()", LicenseManager.GetResourse("USAGE_EMR"));

                case adlmLICENSE_USAGE.adlmLICENSE_USAGE_NFR:
                    return LicenseManager.Log("Calling NovastarLicense::GetUsageType()", LicenseManager.GetResourse("USAGE_NFR"));

                case adlmLICENSE_USAGE.adlmLICENSE_USAGE_REQ_INSTALLATION:
                    return LicenseManager.Log("Calling NovastarLicense::GetUsageType()", LicenseManager.GetResourse("USAGE_REQ_INSTALLATION"));

                case adlmLICENSE_USAGE.adlmLICENSE_USAGE_TRIAL:
                    return LicenseManager.Log("Calling NovastarLicense::GetUsageType()", LicenseManager.GetResourse("USAGE_TRIAL"));

                default:
                    return LicenseManager.Log("Calling NovastarLicense::GetUsageType()", LicenseManager.GetResourse("USAGE_UNKNOWN"));
            }
        }

        /// <summary>
        /// Returns the usage type as an integer (used by legacy licensing)
        /// </summary>
        public virtual int GetUsageInt()
        {
            // The raw enum value is passed on as is, so legacy callers depend on the native
            // numbering never changing.
            return (int) ADLM.GetUsageType();
        }

        /// <summary>
        /// Returns the behavior type as an integer (used by legacy licensing)
        /// </summary>
        public virtual int GetBehaviorTypeInt()
        {
            return (int)ADLM.GetBehaviorType();
        }

        /// <summary>
        /// Returns the feature name
        /// </summary>
        public virtual unsafe String GetFeatureName()
        {
            return new string(ADLM.GetFeatureName());
        }

        /// <summary>
        /// Get the feature version
        /// </summary>
        public virtual unsafe String GetFeatureVersion()
        {
            return new string(ADLM.GetFeatureVersion());
        }

        /// <summary>
        /// Returns the behavior type - Permanent, Term, Trial, etc.  This is a human readable string (not language-neutral) that will be
        /// displayed in the 'product information' dialog
        /// </summary>
        /// <returns>the behavior type</returns>
        public virtual String GetBehaviorType()
        {
            // Unlisted behavior values fall to BEHAVIOR_UNKNOWN, the same as the explicit unknown
            // case.
            switch (ADLM.GetBehaviorType())
            {
                case adlmLICENSE_BEHAVIOR.adlmLICENSE_BEHAVIOR_UNKNOWN:
                    return LicenseManager.Log("Calling NovastarLicense::GetBehaviorType()", LicenseManager.GetResourse("BEHAVIOR_UNKNOWN"));

                case adlmLICENSE_BEHAVIOR.adlmLICENSE_BEHAVIOR_PERMANENT:
                    return LicenseManager.Log("Calling NovastarLicense::GetBehaviorType()", LicenseManager.GetResourse("BEHAVIOR_PERMANENT"));

                case adlmLICENSE_BEHAVIOR.adlmLICENSE_BEHAVIOR_TERM_EXTENDABLE:
                    return LicenseManager.Log("Calling NovastarLicense::GetBehaviorType()", LicenseManager.GetResourse("BEHAVIOR_TERM_EXTENDABLE"));

                case adlmLICENSE_BEHAVIOR.adlmLICENSE_BEHAVIOR_TERM_NON_EXTENDABLE:
                    return LicenseManager.Log("Calling NovastarLicense::GetBehaviorType()", LicenseManager.GetResourse("BEHAVIOR_TERM_NON_EXTENDABLE"));

                case adlmLICENSE_BEHAVIOR.adlmLICENSE_BEHAVIOR_REQ_INSTALLATION:
                    return LicenseManager.Log("Calling NovastarLicense::GetBehaviorType()", LicenseManager.GetResourse("BEHAVIOR_REQ_INSTALLATION"));

                case adlmLICENSE_BEHAVIOR.adlmLICENSE_BEHAVIOR_TRIAL:
                    return LicenseManager.Log("Calling NovastarLicense::GetBehaviorType()", LicenseManager.GetResourse("BEHAVIOR_TRIAL"));

                default:
                    return LicenseManager.Log("Calling NovastarLicense::GetBehaviorType()", LicenseManager.GetResourse("BEHAVIOR_UNKNOWN"));
            }
        }

        /// <summary>
        /// Called whenever the application crashes
        /// </summary>
        public virtual void OnCrash()
        {
            ADLM.OnCrash();
        }

        /// <summary>
        /// Returns the value of a registry entry
        /// </summary>
        /// <param name="keys">The registry path leading to the desired key.  Ex: {"Software","Wow6432Node","Autodesk","InventorPublisher","2013"}</param>
        /// <param name="valueName">The value stored in the given registry key</param>
        /// <param name="defaultValue">The value to use, if the value (or key) doesn't exist</param>
        protected object RegistryValue(string[] keys, string valueName, object defaultValue) {
            // The walk starts at HKEY_LOCAL_MACHINE. An empty keys array reads valueName straight
            // from that root.
            RegistryKey key = Registry.LocalMachine;

            for (int x = 0; x < keys.Length; x++) {
                RegistryKey old = key;
                // OpenSubKey is read-only and returns null when the subkey is missing.
                key = key.OpenSubKey(keys[x]);

                // Each parent is closed before going deeper, so only one handle is open at a time,
                // including on the early return below.
                old.Close();

                if (key == null) {
                    return defaultValue;
                }
            }

            // A missing value yields defaultValue. A present value is returned with its registry
            // type, so callers cast to what they expect.
            object value = key.GetValue(valueName, defaultValue);
            key.Close();

            return value;
        }

        /// <summary>
        /// Lazy loaded property, returns the install path
        /// </summary>
        /// <returns>The path to the folder containing this library.  Ex: "C:\Program Files (x86)\Autodesk\Backburner\adlm\"</returns>
        protected string InstallPath() {
            if (_installPath == null) {
                // The trailing backslash lets callers append a file or folder name directly, as
                // LicenseFilePath and ResourcePath do.
                _installPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\";
            }

            return _installPath;
        }

        /// <summary>
        /// Lazy loaded property, returns the locale of the product
        /// </summary>
        /// <returns>The locale code. Ex: "en-US"</returns>
        protected string LocaleName() {
            if (_localName == null) {
                // Falls back to "en-US" when the key or the LANG2LONG value is missing. The result
                // is cached for the life of this object.
                _localName = (string)RegistryValue(new string[] { "Software", "Autodesk", "InventorPublisher", "2013" }, "LANG2LONG", "en-US");
            }

            return _localName;
        }

        /// <summary>
        /// Returns the server mode for the licensing service
        /// </summary>
        /// <returns>The configured server mode, or 2 when it is not set</returns>
        protected int ServerMode() {
            // The cast to int needs the value to be a DWORD. Both missing and 0 become 2, for
            // example Type=0 gives 2 and Type=1 gives 1.
            int mode = (int) RegistryValue(new string[] { "Software", "Autodesk", "InventorPublisher", "2013", "ADLM" }, "Type", 2);
            return (mode == 0) ? 2 : mode;
        }

        /// <summary>
        /// Gets the product name
        /// </summary>
        protected string ProductName() {
            return "Autodesk Inventor Publisher 2013";
        }

        /// <summary>
        /// Gets the SAP product code
        /// </summary>
        /// <returns>The SAP product code</returns>
        protected string SAPProductCode()
        {
            return "INVPUB";
        }

        /// <summary>
        /// Gets the product code
        /// </summary>
        /// <returns>The 5 letter/digit product code. Ex: "666E1"</returns>
        protected string ProductCode() {
            return "666E1";
        }

        /// <summary>
        /// Gets the product version
        /// </summary>
        /// <returns>The product version</returns>
        protected string ProduceVersion()
        {
            return "2013.0.0.F";
        }

        /// <summary>
        /// Lazy loaded property, returns the resource path
        /// </summary>
        /// <returns>A path to the folder containing adlmerr.dll and adlmstr.dll for the current region</returns>
        protected string ResourcePath() {
            if (_resourcePath == null) {
                // ExpandEnvironmentVariables leaves undefined variables as literal text. The
                // StartsWith test below relies on that to tell whether _CATALYST_ADLM is set.
                string resourcePath = "%_CATALYST_ADLM%\\adlm\\MSVS10\\%CATALYST_PLATFORM%\\%CATALYST_CONFIG%\\adlmAPISDK\\bin\\en-US";
                resourcePath = Environment.ExpandEnvironmentVariables(resourcePath);

                // When _CATALYST_ADLM is set, the build tree path is used. "x86" in the platform
                // becomes "x32" and doubled backslashes are collapsed.
                if (resourcePath.StartsWith("%_CATALYST_ADLM%") == false) {
                    _resourcePath = resourcePath.Replace("x86", "x32").Replace(@"\\", @"\");
                } else {
                    // Otherwise this is the install folder plus the locale, for example
                    // "...\adlm\" + "en-US".
                    _resourcePath = InstallPath() + LocaleName();
                }
            }

            return _resourcePath;
        }

        /// <summary>
        /// Returns the path to the .lic file
        /// </summary>
        protected string LicenseFilePath() {
            // InstallPath already ends in a backslash, so no separator is added.
            return InstallPath() + "LICPATH.LIC";
        }

        /// <summary>
        /// Returns the path to the log file
        /// </summary>
        protected string LogFilePath() {
            var installedProductName = "INVPUB";
            var product1 = (object)installedProductName;
            var installedProduct = installedProductName;
            var empty = (object)installedProduct;

            // Both placeholders get the same text, so the name is "AdlmINVPUBINVPUB.log".
            var fileName = string.Format("Adlm{0}{1}.log", empty, product1);

            return (string) TemporaryFile.AcquireByName(fileName);
        }
    }
}
