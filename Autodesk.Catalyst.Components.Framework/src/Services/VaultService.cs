using System;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;

namespace Autodesk.Catalyst.Components.Framework.Services
{
    /// <summary>
    /// Service describing operations on Vault.
    /// </summary>
    public abstract class VaultService : Service
    {
        /// <summary>
        /// VaultService Type Guid
        /// </summary>
        public static Guid VaultServiceType = new Guid("{39CFA436-01B1-4618-8325-2CE009397016}");

        /// <summary>
        /// Constructor.
        /// </summary>
        public VaultService()
        {
        }

        /// <summary>
        /// Gets the service type.
        /// </summary>
        /// <value>ServiceType.</value>
        public override Guid ServiceType 
        {
            // Consumers find this service by the fixed VaultServiceType GUID, so the value must
            // stay unchanged.
            get
            {
                return VaultServiceType;
            }
        }

        /// <summary>
        /// Is Signed in Vault?
        /// </summary>
        /// <returns>Return true if the user is signed in Vault. Otherwise, return false.</returns>
        public abstract bool IsSignedIn();

        /// <summary>
        /// Get the Vault file path if user selected a file from Vault.
        /// </summary>
        /// <param name="originalVaultPath">for file open dialog original path provided.</param>
        /// <param name="originalFileExt">for file open dialog original file extension provided.</param>
        /// <param name="selectedFolder">If the user selects a file, it is set as the selected user folder; otherwise, it is null.</param>
        /// <param name="selectedFile">If the user selects a file, it is set as the selected user file; otherwise, it is null.</param>
        /// <returns>If the user selects a file, it is returned as true; otherwise, it is returned as false.</returns>
        /// <note>Only applies to VaultPro, not VaultEngineering. Only applies to CAD files(ipt,iam,idw,dwg)</note>
        public abstract bool GetSelectedFileFromVault(string originalVaultPath, string originalFileExt, out string selectedFolder, out string selectedFile);

        /// <summary>
        /// Get the Vault file properties.
        /// </summary>
        /// <param name="vaultFilePath">Vault file path.</param>
        /// <param name="fileOwner">file owner.</param>
        /// <param name="fileName">file name.</param>
        /// <param name="lastModifyTime">file last modify time.</param>
        /// <note>Only applies to VaultPro, not VaultEngineering. Only applies to CAD files(ipt,iam,idw,dwg)</note>
        public abstract bool GetVaultFileProperties(string vaultFilePath, out string fileOwner, out string fileName, out DateTime lastModifyTime);
    }
}
