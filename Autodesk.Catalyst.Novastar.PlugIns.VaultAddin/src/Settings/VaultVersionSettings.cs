using System;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Settings
{
    /// <summary>
    /// The user settings of the vault add-in: which vault version was signed in to last ("2013" or
    /// "2012"), kept in the user settings folder under UniqueId.
    /// </summary>
    public class VaultVersionSettings : IFrameworkSettings
    {
        public static readonly string UniqueId = "VaultVersionSettings";

        public string LastLoginVaultVersion { get; set; }

        public string UniqueIdentifier
        {
            get { return UniqueId; }
        }

        public object this[string SettingName]
        {
            get { return SettingName == "LastLoginVaultVersion" ? LastLoginVaultVersion : null; }
            set
            {
                if (SettingName == "LastLoginVaultVersion")
                    LastLoginVaultVersion = value as string;
            }
        }
    }
}
