namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Commands
{
    /// <summary>
    /// The linked file that was not found, and the file the user chose in its place.
    /// </summary>
    public class CommandRelocationFileContext : CommandContext
    {
        private string mOldFilePath = string.Empty;
        private string mNewFilePath = string.Empty;

        public string OldFilePath
        {
            get { return mOldFilePath; }
            set { mOldFilePath = value; }
        }

        public string NewFilePath
        {
            get { return mNewFilePath; }
            set { mNewFilePath = value; }
        }
    }
}
