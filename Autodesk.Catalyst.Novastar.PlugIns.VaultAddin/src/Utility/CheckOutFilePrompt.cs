/*
 * Keeps a static, process-wide record of files whose check-out prompt option is turned off, keyed
 * by file name. CommandOpen adds a path when the user declines or cancels a check-out, and
 * GetCheckOutPromptOption reads true for any path that is not recorded.
 */
using System.Collections.Generic;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Utility
{
    public class CheckOutFilePrompt
    {
        private CheckOutFilePrompt()
        {

        }
        /// <summary>
        /// Adds the entry or overwrites it with false, so repeated calls leave a single entry. A
        /// null name makes the Dictionary lookup throw ArgumentNullException.
        /// </summary>
        public static void AddCheckOutPromptOption(string filename)
        {
            if (!mFileToCheckOutOnModifyMapping.ContainsKey(filename))
            {
                mFileToCheckOutOnModifyMapping.Add(filename, false);
            }
            mFileToCheckOutOnModifyMapping[filename] = false;
        }
        public static void ResetCheckOutPromptOption(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                return;
            }
            if (mFileToCheckOutOnModifyMapping.ContainsKey(filename))
            {
                mFileToCheckOutOnModifyMapping.Remove(filename);
            }
        }
        public static bool ContainsKey(string filename)
        {
            return mFileToCheckOutOnModifyMapping.ContainsKey(filename);
        }
        /// <summary>
        /// Example: after AddCheckOutPromptOption("a.dwg"), this returns false for a.dwg and true
        /// for b.dwg; ResetCheckOutPromptOption("a.dwg") makes it return true again.
        /// </summary>
        public static bool GetCheckOutPromptOption(string filename)
        {
            return !mFileToCheckOutOnModifyMapping.ContainsKey(filename) || mFileToCheckOutOnModifyMapping[filename];
        }
        /// <summary>
        /// Uses the default string comparer, so keys are case-sensitive and paths that differ only
        /// in case are separate entries.
        /// </summary>
        private static Dictionary<string, bool> mFileToCheckOutOnModifyMapping = new Dictionary<string, bool>();
    }
}
