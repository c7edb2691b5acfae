using System;
using System.IO;

namespace Autodesk.Catalyst.UI.Controls.Utility
{
    static public class FileUtility
    {
        static public int FilenameMaxLength = 259;
        static public int PathnameMaxLength = 248;

        // EL002469 fix for hang during save as in vista
        public static bool IsFileInUse(FileInfo fileInfo)
        {
            // Moving the file onto its own name fails while another process holds it open. Any
            // exception, including a missing file or denied access, is reported as in use.
            bool locked = false;
            try
            {
                FileInfo f = fileInfo;
                f.MoveTo(f.FullName);
            }
            catch
            {
                locked = true;
            }
            return locked;
        }

        // This function determines whether the any part of the path or filename
        // will exceed the limits defined in the Windows filesystem.
        // Windows limits filename to 259 characters, and paths up to 259 characters.
        // However, the effective path limit is 248 characters because the path
        // component must constain a drive letter and terminating /\0 character.
        public static bool IsPathTooLong(FileInfo fileInfo)
        {
            // A null FileInfo counts as not too long. A 259-character full name passes and 260
            // fails.
            if (fileInfo == null)
                return false;

            //Check total file length first.  If the file name is too long, nothing
            //else is required
            if (fileInfo.FullName.Length > FileUtility.FilenameMaxLength)
                return true;

            //Next, get the directory name and see the length of this.
            String directory = Path.GetDirectoryName(fileInfo.FullName);
            // Checked against the directory alone, e.g. a 250-character folder fails even when the
            // full name stays within 259.
            if (directory.Length > FileUtility.PathnameMaxLength)
                return true;

            return false;
        }
    }
}
