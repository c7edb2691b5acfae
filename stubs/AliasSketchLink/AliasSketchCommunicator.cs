// Stand-in for the link to the external sketch editor (the library through which the editor,
// started on a copy of an image, reports back that it saved the image). No editor is reached: the
// launch security is kept only as the configuration and key it was started with, Running returns
// at once, and no image is ever reported as updated.
using System;

namespace Autodesk.Catalyst.Components.AliasSketchLink
{
    public class AliasSketchCommunicator
    {
        private static string sConfigurationFile;
        private static Guid sKey = Guid.Empty;

        /// <summary>
        /// Starts listening for the editor that is launched with this configuration file and key.
        /// </summary>
        public static void LoadConfiguratonFileAndLaunchSecurity(string configurationFile, Guid key)
        {
            sConfigurationFile = configurationFile;
            sKey = key;
        }

        /// <summary>
        /// Stops listening for the editor.
        /// </summary>
        public static void StopLaunchSecurity()
        {
            sConfigurationFile = null;
            sKey = Guid.Empty;
        }

        /// <summary>
        /// Whether the editor reported the image saved without error; no editor reports here.
        /// </summary>
        public static bool IsImageUpdatedWithoutError()
        {
            return false;
        }

        /// <summary>
        /// Waits until the editor ends the session; with no editor connected it returns at once.
        /// </summary>
        public void Running()
        {
        }
    }
}
