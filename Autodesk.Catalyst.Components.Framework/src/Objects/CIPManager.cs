using System;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Properties;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// The customer involvement program: whether the user agreed to take part, asked once at
    /// the first run and again whenever the user picks it from the menu. The answer is kept in
    /// the user settings. (Nothing is sent anywhere; only the choice is kept.)
    /// </summary>
    public class CIPManager
    {
        private const string SettingsName = "CustomerInvolvementProgram";

        private CIPSettings mSettings;

        public CIPManager()
        {
            mSettings = Core.Utility.Settings.DeserializeUserSettings<CIPSettings>(SettingsName) ?? new CIPSettings();
        }

        /// <summary>
        /// True when the user agreed to take part.
        /// </summary>
        public bool OptedIn
        {
            get { return mSettings.OptedIn; }
        }

        /// <summary>
        /// True once the user answered.
        /// </summary>
        public bool Asked
        {
            get { return mSettings.Asked; }
        }

        /// <summary>
        /// Asks the user whether to take part; at the first run only when never asked before.
        /// </summary>
        public void DisplayOptInDialog(IntPtr parentWindow, bool firstRun)
        {
            if (firstRun && mSettings.Asked)
            {
                return;
            }
            DialogResult result = MessageBox.Show(new OwnerWindow(parentWindow), Resources.ResourceManager.GetString("CIPOptInText"),
                Resources.ResourceManager.GetString("CIPOptInCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                mSettings.OptedIn ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);
            mSettings.OptedIn = (result == DialogResult.Yes);
            mSettings.Asked = true;
            Core.Utility.Settings.SerializeUserSettings(SettingsName, mSettings);
        }

        /// <summary>
        /// Keeps the choice as the program ends.
        /// </summary>
        public void Uninitialize()
        {
            Core.Utility.Settings.SerializeUserSettings(SettingsName, mSettings);
        }

        /// <summary>
        /// The user's answer, as kept in the user settings.
        /// </summary>
        public class CIPSettings
        {
            public bool Asked { get; set; }
            public bool OptedIn { get; set; }
        }

        private class OwnerWindow : IWin32Window
        {
            private IntPtr mHandle;

            public OwnerWindow(IntPtr handle)
            {
                mHandle = handle;
            }

            public IntPtr Handle
            {
                get { return mHandle; }
            }
        }
    }
}
