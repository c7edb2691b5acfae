using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Utilities
{
    /// <summary>
    /// This FileHandleUtil class is for managing file backup (old versions), and Close Doc process.
    /// </summary>
    public class FileHandleUtil
    {
        #region Constants

        // For the name convention "0000" on old version files.
        private const int HighestVersionNumber = 9999;
        /// <summary>
        /// Leading backslash lets this be appended directly to a directory path and also found as a
        /// path segment.
        /// </summary>
        private static readonly String OldVersionsDirectoryName = Path.DirectorySeparatorChar + "OldVersions";

        #endregion

        #region Members

        /// <summary>
        /// Cached by SaveOldVersion; OutOfCapacity reads it, and RestoreOldVersion falls back to the
        /// running application while no save has run.
        /// </summary>
        private static Application mApplication = null;

        #endregion

        #region Public Methods

        /// <summary>
        /// This method moves current version file to OldVersions directory formatted with version number.
        /// </summary>
        /// <param name="app">Catalyst application</param>
        /// <param name="filePath">File path for current version</param>
        /// <param name="version">Current version of the file to be versioned.</param>
        /// <returns>If the file is NOT versioned for some reason, this method will return false.</returns>
        public static Boolean SaveOldVersion(Application app, String filePath, UInt16 version)
        {
            // Quick turn out conditions
            if (app == null || !File.Exists(filePath) || version < 1)
            {
                // Version 0 is rejected because old version names start at 0001.
                return false;
            }

            mApplication = app;

            int nMaxVersion = mApplication.GeneralAppSettings.mFileBackupState.MaxFileNumber;
            // A maximum file number of 0 turns backups off; -1 means unlimited.
            if (nMaxVersion == 0)
            {
                return false;
            }

            FileInfo fileInfo = new FileInfo(filePath);
            // Files without an extension cannot be matched by the versioned name pattern, and
            // read-only files are not moved.
            if (String.IsNullOrEmpty(fileInfo.Extension) || fileInfo.IsReadOnly)
            {
                return false;
            }

            string dirPath = CreateOldVersionsDirectory(filePath);
            // An empty path means the directory could not be created.
            if (dirPath == String.Empty)
            {
                return false;
            }

            // Create OldVersion file under OldVersions directory. 
            string curFileName = fileInfo.Name;
            string curFileExt = fileInfo.Extension;
            try
            {
                // The version is inserted before the extension, e.g. "Plan.dwg" with version 12
                // becomes "OldVersions\Plan.0012.dwg".
                string oldVerFilePath = dirPath + Path.DirectorySeparatorChar + curFileName.Insert(curFileName.Length - curFileExt.Length,
                                                                            FormatVersionDot(version));
                if (File.Exists(oldVerFilePath))
                {
                    // The read-only flag is cleared first because File.Delete fails on read-only
                    // files.
                    if ((File.GetAttributes(oldVerFilePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        File.SetAttributes(oldVerFilePath, FileAttributes.Normal);
                    }

                    File.Delete(oldVerFilePath);
                }

                // The current file is moved, not copied, so after this point it no longer exists
                // at filePath.
                File.Move(filePath, oldVerFilePath);

                // Cleanup old version files in OldVersions directory.
                List<FileInfo> listFile = GetOldVersions(filePath);

                if (listFile != null)
                {
                    if (nMaxVersion != -1)
                    {
                        // Only one file is removed per save, so a list already above the limit
                        // shrinks by one each call.
                        if (listFile.Count > nMaxVersion)
                        {
                            RemoveOldestVersion(ref listFile);
                        }
                    }

                    if (mApplication.GeneralAppSettings.mFileBackupState.MaxCapacity_Megabytes != -1)
                    {
                        // The newest remaining file is always kept, even if it alone exceeds the
                        // capacity.
                        while (OutOfCapacity(listFile) == true &&
                            listFile.Count > 1)
                        {
                            RemoveOldestVersion(ref listFile);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Failures here are only logged; the method still returns true even if the move
                // did not happen.
                System.Console.WriteLine("The process of moving file into OldVersions directory failed: {0}", ex.ToString());
            }

            return true;
        }

        /// <summary>
        /// This method determines whether given file path is old version of other file by 
        /// checking '\OldVersions\' in the path and versioned number behind the file name. 
        /// </summary>
        /// <param name="oldVersionFilePath">File path of the file to be checked.</param>
        /// <param name="currentFilePath">If the given file is a old version of other,
        ///                               this param will gets current version file path.</param>
        /// <param name="oldVersion">If the given file is a old version of other file, it has version number.</param>
        /// <returns>
        /// If the given file is a old version of other, this method will return true.
        /// </returns>
        public static Boolean IsOldVersionOf(String oldVersionFilePath, out String currentFilePath, out int oldVersion)
        {
            currentFilePath = null;
            oldVersion = -1;

            if (!File.Exists(oldVersionFilePath))
            {
                return false;
            }

            Boolean bIsOldVersion = false;
            try
            {
                FileInfo oldVersionFileInfo = new FileInfo(oldVersionFilePath);
                string directoryPath = oldVersionFileInfo.DirectoryName;

                // The search starts near the end of the directory name so only the last path
                // segment counts as the old versions folder.
                int directoryPathIndex = directoryPath.Length - OldVersionsDirectoryName.Length;
                if (directoryPathIndex < 0) directoryPathIndex = 0;

                int nOldVersionsDirIdx = oldVersionFilePath.IndexOf(OldVersionsDirectoryName, directoryPathIndex, StringComparison.InvariantCultureIgnoreCase);
                // A match at index 0 is treated as not found, since a valid path must have
                // something before the folder.
                if (nOldVersionsDirIdx > 0)
                {
                    bIsOldVersion = true;

                    Boolean bfindVersionNum = false;
                    string oldVersionName = oldVersionFileInfo.Name;
                    char[] delimiters = { '.' };
                    string[] splittedName = oldVersionName.Split(delimiters);

                    // File extension string + '.' string + version number string.
                    if (splittedName.Length >= 3)
                    {
                        // The version is the second-to-last dot segment, e.g. "Plan.0012.dwg"
                        // gives 12.
                        bfindVersionNum = Int32.TryParse(splittedName[splittedName.Length - 2], out oldVersion);
                    }

                    if (bfindVersionNum == true)
                    {
                        // Removes the ".0012.dwg" tail: the extension and version lengths plus two
                        // dots, then the extension is appended back.
                        int nRemove = splittedName[splittedName.Length - 1].Length + splittedName[splittedName.Length - 2].Length + 2;
                        // Keeping text up to the index plus one removes "OldVersions" but keeps
                        // the preceding backslash, so the result is in the parent folder.
                        currentFilePath = oldVersionFilePath.Remove(nOldVersionsDirIdx + 1) +
                                                     oldVersionName.Remove(oldVersionName.Length - nRemove) +
                                                     oldVersionFileInfo.Extension;
                    }
                    else
                    {
                        // Older older version file names does not have version number.
                        // For that case use file name without version number.
                        bIsOldVersion = false;
                        // For a file with no version number the current path is still reported,
                        // but the method returns false.
                        currentFilePath = oldVersionFilePath.Remove(nOldVersionsDirIdx + 1) + oldVersionName;
                    }
                }
                else
                {
                    bIsOldVersion = false;
                    // A file outside an old versions folder is reported as its own current file.
                    currentFilePath = oldVersionFilePath;
                }
            }
            catch (Exception ex)
            {
                bIsOldVersion = false;
                System.Console.WriteLine("To get old version information failed: {0}", ex.ToString());
            }

            return (bIsOldVersion);
        }

        /// <summary>
        /// This method replaces current version file with selected old version file.
        /// Current version file will be versioned and old version file will be
        /// moved to current version directory without version number.
        /// </summary>
        /// <param name="oldVersionFilePath">Old version file to be a current version file.</param>
        /// <param name="currentFilePath">Current version file path.</param>
        /// <param name="currentVersion">Current version number of current version file.</param>
        /// <returns>If old version file is not valid old version for other file, this method will return false.</returns>
        public static Boolean RestoreOldVersion(String oldVersionFilePath, out String currentFilePath, out int currentVersion)
        {
            currentFilePath = null;
            currentVersion = -1;
            int nOldVer = -1;

            // Check whether given file is a old version file of other file.
            if (!IsOldVersionOf(oldVersionFilePath, out currentFilePath, out nOldVer))
            {
                return false;
            }

            // Make sure current version is not already the highest.
            int nHighestVer = -1;

            try
            {
                FileInfo oldVerFileInfo = new FileInfo(oldVersionFilePath);
                DirectoryInfo oldVersionDir = oldVerFileInfo.Directory;

                string rawFileName = oldVerFileInfo.Name.Remove(oldVerFileInfo.Name.Length - oldVerFileInfo.Extension.Length);
                int dotIndex = rawFileName.LastIndexOf('.');
                // The pattern swaps the version for a wildcard, e.g. "Plan.0012.dwg" searches
                // "Plan.*.dwg".
                string filePattern = rawFileName.Remove(dotIndex + 1) + "*" + oldVerFileInfo.Extension;

                char[] delimiters = { '.' };
                foreach (FileInfo oldVerInfo in oldVersionDir.GetFiles(filePattern, SearchOption.TopDirectoryOnly))
                {
                    string[] splittedName = oldVerInfo.Name.Split(delimiters);

                    // File extension string + '.' string + version number string.
                    if (splittedName.Length >= 3)
                    {
                        int nVer = 0;
                        if (int.TryParse(splittedName[splittedName.Length - 2], out nVer))
                        {
                            if (nVer > nHighestVer)
                            {
                                nHighestVer = nVer;
                            }
                        }
                    }
                }

                // Here nHighestVer moves one past the highest existing version; it stays -1 when
                // none were parsed.
                if (nHighestVer > 0)
                {
                    nHighestVer++; // We want the next one to start with.
                }

                // If current version file exist, version it first.
                if (File.Exists(currentFilePath) &&
                    nHighestVer != nOldVer)
                {
                    // The current file is saved under that new number before the restored file
                    // takes its place. The file being restored is set aside meanwhile so the
                    // cleanup cannot remove it.
                    string setAsideFilePath = Path.Combine(oldVerFileInfo.DirectoryName, Guid.NewGuid().ToString("N") + ".tmp");
                    File.Move(oldVersionFilePath, setAsideFilePath);
                    Boolean bVersioned = SaveOldVersion(mApplication ?? Application.ApplicationInstance, currentFilePath, (ushort)nHighestVer);
                    File.Move(setAsideFilePath, oldVersionFilePath);
                    // With backups turned off or a read-only current file the save keeps it in
                    // place, so it is moved under that number here, without cleanup.
                    if (!bVersioned)
                    {
                        File.Move(currentFilePath, Path.Combine(oldVerFileInfo.DirectoryName, rawFileName.Remove(dotIndex) + FormatVersionDot((ushort)nHighestVer) + oldVerFileInfo.Extension));
                    }
                }

                // Move old version file into current version path.
                if (File.Exists(oldVersionFilePath) &&
                    (File.GetAttributes(oldVersionFilePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    File.SetAttributes(oldVersionFilePath, FileAttributes.Normal);
                }

                // Throws if the current file still exists, for example when the versioning step
                // above was skipped or its move failed.
                File.Move(oldVersionFilePath, currentFilePath);
                // Result is two past the highest old version, so a restore found with none returns
                // false.
                currentVersion = nHighestVer + 1;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("The process of restoring old version failed: {0}", ex.ToString());
            }

            // Also false when an exception left currentVersion at -1.
            return (currentVersion > 1);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// This method gets next available number of current version file.
        /// </summary>
        /// <param name="filePath">File path for current version</param>
        /// <returns>Next available number for the current version file."\OldVersions" directory is no exist,
        /// it returns 1.
        /// </returns>
        public static int GetAvailableVersionNumber(String filePath)
        {
            int nAvailableVersion = 1;

            // No versions folder means this is the first backup, so 1 is returned.
            string OldVersionsDirPath = Path.GetDirectoryName(filePath) + OldVersionsDirectoryName;

            if (!Directory.Exists(OldVersionsDirPath))
            {
                return nAvailableVersion;
            }

            // Get old version files in OldVersions directory.
            List<FileInfo> listFile = GetOldVersions(filePath);
            if (listFile == null)
            {
                return nAvailableVersion;
            }

            char[] delimiters = { '.' };
            foreach (FileInfo oldVersionFileInfo in listFile)
            {
                string[] splittedName = oldVersionFileInfo.Name.Split(delimiters);

                // File extension string + '.' string + version number string.
                if (splittedName.Length >= 3)
                {
                    int nVersion = 1;
                    if (Int32.TryParse(splittedName[splittedName.Length - 2], out nVersion))
                    {
                        if (nVersion > nAvailableVersion)
                        {
                            nAvailableVersion = nVersion;
                        }
                    }
                }
            }

            // After the highest version, 9999, numbering wraps back to 1.
            if (nAvailableVersion != HighestVersionNumber)
            {
                return(nAvailableVersion + 1);
            }

            return 1;
        }

        /// <summary>
        /// Formats verNum with pre-dot and prefixed version number.
        /// </summary>
        /// <param name="verNum">version number.</param>
        /// <returns></returns>
        static String FormatVersionDot(UInt16 verNum)
        {
            NumberFormatInfo numberFormatInfo = CultureInfo.InvariantCulture.NumberFormat;
            String digitFormatString = "0000";
            // Four digits in invariant culture, e.g. 7 becomes ".0007"; values above 9999 give
            // more digits and do not match GetOldVersions' pattern.
            return ("." + verNum.ToString(digitFormatString, numberFormatInfo));
        }

        /// <summary>
        /// Creates OldVersions directory. When the OldVersions directory is already exit, return the path.
        /// </summary>
        /// <param name="currentFilePath">
        /// Current file path that OldVersions directory will be created under.
        /// </param>
        /// <returns>
        /// If success returns OldVersions directory path, else returns string.Empty.
        /// </returns>
        static String CreateOldVersionsDirectory(String currentFilePath)
        {
            string OldVersionsDirPath = String.Empty;

            OldVersionsDirPath = Path.GetDirectoryName(currentFilePath) + OldVersionsDirectoryName;

            if (Directory.Exists(OldVersionsDirPath))
            {
                return OldVersionsDirPath;
            }

            try
            {
                Directory.CreateDirectory(OldVersionsDirPath);
            }
            catch (Exception ex)
            {
                OldVersionsDirPath = String.Empty;
                System.Console.WriteLine("The process of creating OldVersions directory failed: {0}", ex.ToString());
            }

            return OldVersionsDirPath;
        }

        /// <summary>
        /// Checks whether file capacity is out of MaxFileCapacity or not.
        /// </summary>
        /// <param name="listFile">
        /// A list of FileInfo will be checked.
        /// </param>
        /// <returns>
        /// If current file capacity is more than MaxFileCapacity, return true. 
        /// Otherwise return false.
        /// </returns>
        static Boolean OutOfCapacity(List<FileInfo> listFile)
        {
            UInt64 nTotalFileLenth = 0;

            foreach (FileInfo nFile in listFile)
            {
                nTotalFileLenth += (UInt64)nFile.Length;
            }

            // Megabytes are converted to bytes, e.g. 5 gives 5,242,880.
            UInt64 MaxCapacity = (UInt64)mApplication.GeneralAppSettings.mFileBackupState.MaxCapacity_Megabytes * 1024 * 1024;

            return nTotalFileLenth > MaxCapacity ? true : false;
        }

        /// <summary>
        /// This method gets oldest modified file from specified list of FileInfo and remove the file from the list.
        /// </summary>
        /// <param name="listFile">A list of FileInfo</param>
        /// <returns>If there is no file in the list this method will return false.</returns>
        static Boolean RemoveOldestVersion(ref List<FileInfo> listFile)
        {
            if (listFile == null || listFile.Count == 0)
            {
                return false;
            }

            // The oldest file is chosen by last write time, not by version number.
            FileInfo removingFile = listFile[0];

            foreach (FileInfo oldFileInfo in listFile)
            {
                if (oldFileInfo.LastWriteTime < removingFile.LastWriteTime)
                {
                    removingFile = oldFileInfo;
                }
            }

            listFile.Remove(removingFile);
            // The read-only flag is cleared so the delete cannot fail on it.
            removingFile.IsReadOnly = false;
            removingFile.Delete();
            removingFile = null;

            return true;
        }

        /// <summary>
        /// This method gets all of old versions (Files under "OldVersions" directory) for the given current file path.
        /// </summary>
        /// <param name="filePath">File path for current version</param>
        /// <returns>A list of FileInfo for old version files.</returns>
        static List<FileInfo> GetOldVersions(String filePath)
        {
            FileInfo fileInfo = new FileInfo(filePath);
            if (String.IsNullOrEmpty(fileInfo.Extension))
            {
                return null;
            }

            string OldVersionsDirPath = Path.GetDirectoryName(filePath) + OldVersionsDirectoryName;

            DirectoryInfo oldDirectInfo = new DirectoryInfo(OldVersionsDirPath);
            if (!oldDirectInfo.Exists)
            {
                return null;
            }

            string curFileNameOnly = fileInfo.Name.Remove(fileInfo.Name.Length - fileInfo.Extension.Length);
            curFileNameOnly += '.';

            // Search versioned file with accurate version format.
            string filePattern = curFileNameOnly + "????" + fileInfo.Extension;

            return oldDirectInfo.GetFiles(filePattern, SearchOption.TopDirectoryOnly).ToList<FileInfo>();
        }
        #endregion
    }
}
