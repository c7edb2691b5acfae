using Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Objects;
namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Commands
{
    #region Command Context

    /// <summary>
    /// This class holds the necessary context required to perform the specified command.
    /// </summary>
    public class CommandDeleteLinkContext : CommandContext
    {

        #region Properties

        /// <summary>
        /// The name of the file for the link to be deleted.
        /// </summary>
        public string FileName
        {
            get { return mFileName; }
            set { mFileName = value; }
        }

        /// <summary>
        /// The document for the link to be deleted.
        /// </summary>
        public Document Document
        {
            get { return mDocument; }
            set { mDocument = value; }
        }
        #endregion

        #region Variables

        /// <summary>
        /// The file name starts empty rather than null, so reading it before assignment returns an
        /// empty string.
        /// </summary>
        private string mFileName = string.Empty;
        /// <summary>
        /// The document stays null until a caller sets it; neither setter checks its value.
        /// </summary>
        private Document mDocument = null;
        #endregion
    }
    #endregion
}
