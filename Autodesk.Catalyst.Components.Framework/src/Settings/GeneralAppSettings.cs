using System;
using System.Drawing;
using System.Text.RegularExpressions;

namespace Autodesk.Catalyst.Components.Framework.Settings
{
    /// <summary>
    /// The general settings of the application ("Catalyst-Settings-General"): the main window's
    /// place, the folders last used by the file dialogs, how old versions of saved files are kept,
    /// the theme and the view projection.
    /// </summary>
    [Serializable]
    public class GeneralAppSettings
    {
        public WindowState mWindowState = new WindowState();
        public FileDialogState mFileOpenDialogState = new FileDialogState();
        public FileDialogState mFileSaveDialogState = new FileDialogState();
        public FileBackupState mFileBackupState = new FileBackupState();
        public UITheme mTheme = UITheme.Light;
        public string mViewProjectionType = string.Empty;

        /// <summary>
        /// The place of the main window and the screens it was on.
        /// </summary>
        [Serializable]
        public class WindowState
        {
            public int XPos;
            public int YPos;
            public int Width;
            public int Height;
            public bool Maximized;
            public int DisplayNumber;
            public int NumScreens;
            // The working areas of all screens, each as Rectangle.ToString(), in screen order.
            public string AllScreensWorkingArea = string.Empty;

            /// <summary>
            /// The working area of screen DisplayNumber as the saved screens had it.
            /// </summary>
            public bool GetWorkingAreaRectangle(ref Rectangle rectangle, ref int displayNumber)
            {
                return GetWorkingAreaRectangle(ref rectangle, ref displayNumber, ref AllScreensWorkingArea);
            }

            /// <summary>
            /// The working area of screen displayNumber within the given screens' working areas.
            /// </summary>
            public bool GetWorkingAreaRectangle(ref Rectangle rectangle, ref int displayNumber, ref string allScreensWorkingArea)
            {
                MatchCollection areas = Regex.Matches(allScreensWorkingArea ?? string.Empty,
                    @"\{X=(-?\d+),Y=(-?\d+),Width=(\d+),Height=(\d+)\}");
                if (displayNumber < 0 || displayNumber >= areas.Count)
                {
                    return false;
                }
                Match area = areas[displayNumber];
                rectangle = new Rectangle(int.Parse(area.Groups[1].Value), int.Parse(area.Groups[2].Value),
                    int.Parse(area.Groups[3].Value), int.Parse(area.Groups[4].Value));
                return true;
            }
        }

        [Serializable]
        public class FileDialogState
        {
            public string strLastUsedFolder = string.Empty;
        }

        /// <summary>
        /// How many old versions of a file are kept when it is saved over (0: none, -1: no limit)
        /// and how much room they may take together (-1: no limit).
        /// </summary>
        [Serializable]
        public class FileBackupState
        {
            public int MaxFileNumber = 1;
            public int MaxCapacity_Megabytes = -1;
        }
    }

    /// <summary>
    /// The environment (the lighting and the backdrop of the 3D view) the application shows.
    /// </summary>
    [Serializable]
    public class EnvironmentSettings
    {
        public string mActiveEnvironment = Autodesk.Catalyst.Components.Interfaces.Names.Settings.EnvironmentSettings.DefaultEnvironmentIdentifier;
    }
}
