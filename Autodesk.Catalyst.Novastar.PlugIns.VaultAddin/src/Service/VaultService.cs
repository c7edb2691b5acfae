/*
 * Adapts the plug-in's Vault server manager to the framework's VaultService contract through one
 * shared instance. Each method first checks the static manager PlugIn.PlugIn.VaultSrvMgrInstance
 * and returns false, with outputs left at their defaults, when it cannot go on. Picking a file may
 * log in first, choosing the login command by the active login button version, and then hands off
 * to VaultUtility for the picker. Looking up properties resolves a virtual path to a VaultFile and
 * copies three of its fields into the outputs.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Commands;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Utility;
using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Service
{
    public class VaultService : Autodesk.Catalyst.Components.Framework.Services.VaultService
    {
		/// <summary>
		/// The constructor is private, so this field is the only instance callers can reach.
		/// </summary>
		public static VaultService Instance = new VaultService();

        /// <summary>
        /// Fixed value returned unchanged by UniqueIdentifier on every call.
        /// </summary>
        private static Guid VaultServiceIdentifier = new Guid("{6CEAC34B-C175-46B0-9D60-930BF2533914}");

        private VaultService()
        {
        }

        public override Guid UniqueIdentifier
        {
            get
            {
                return VaultServiceIdentifier;
            }
        }

        public override Boolean IsSignedIn()
        {
            if (PlugIn.PlugIn.VaultSrvMgrInstance == null)
                return false;

            return PlugIn.PlugIn.VaultSrvMgrInstance.IsSignedIn();
        }

        public override Boolean GetSelectedFileFromVault(string originalVaultPath, string originalFileExt, out string selectedFolder, out string selectedFile)
        {
            selectedFolder = string.Empty;
            selectedFile = string.Empty;

            // When no login succeeds here, false is returned. If the active version is neither
            // listed value, no login is tried and the picker below still runs.
            if (PlugIn.PlugIn.VaultSrvMgrInstance == null || !PlugIn.PlugIn.VaultSrvMgrInstance.IsSignedIn())
            {
                if (PlugIn.PlugIn.ActiveLoginBtnVersion == Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn.Globals.VaultServiceVersion.Vault2012)
                {
                    if (!CommandLogIn.LogIn(PlugIn.PlugIn.Application, true))
                        return false;
                }
                else if (PlugIn.PlugIn.ActiveLoginBtnVersion == Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn.Globals.VaultServiceVersion.Vault2013)
                {
                    if (!CommandLogInVDF.Login())
                        return false;
                }
            }

            // The outputs keep their empty defaults unless this helper assigns them.
            return VaultUtility.GetSelectedFileForSetUpdatePath(PlugIn.PlugIn.Application, originalVaultPath, originalFileExt, out selectedFolder, out selectedFile);
        }

        public override Boolean GetVaultFileProperties(string vaultFilePath, out string fileOwner, out string fileName, out DateTime lastModifyTime)
        {
            fileOwner = string.Empty;
            fileName = string.Empty;
            lastModifyTime = DateTime.MinValue;

            // A missing manager or an empty path returns false, with empty strings and
            // DateTime.MinValue in the outputs.
            if (PlugIn.PlugIn.VaultSrvMgrInstance == null || string.IsNullOrEmpty(vaultFilePath))
                return false;

            VaultFile vaultFile = VaultUtility.GetVaultFileByVirtualPath(vaultFilePath);
            if (vaultFile == null)
                return false;

            // fileOwner is filled from the file's creator name.
            fileOwner = vaultFile.CreateUserName;
            fileName = vaultFile.Name;
            lastModifyTime = vaultFile.ModDate;

            return true;
        }
    }
}
