using System.IO;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Utility
{
    internal class IOUtility
    {
        /// <summary>
        /// Copies the folder's files and folders into the destination, over files of the same name.
        /// The paths may use either separator.
        /// </summary>
        public static void CopyDirectory(string sourceFolder, string destFolder)
        {
            DirectoryInfo source = new DirectoryInfo(sourceFolder.Replace('\\', Path.DirectorySeparatorChar));
            string destination = destFolder.Replace('\\', Path.DirectorySeparatorChar);
            Directory.CreateDirectory(destination);
            foreach (FileInfo file in source.GetFiles())
            {
                file.CopyTo(Path.Combine(destination, file.Name), true);
            }
            foreach (DirectoryInfo folder in source.GetDirectories())
            {
                CopyDirectory(folder.FullName, Path.Combine(destination, folder.Name));
            }
        }
    }
}
