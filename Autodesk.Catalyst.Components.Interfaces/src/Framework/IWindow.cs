using System.Windows.Forms;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// A window showing a document.
    /// </summary>
    public interface IWindow
    {
        /// <summary>
        /// The client window.
        /// </summary>
        IWin32Window ClientWindow
        {
            // Windows Forms handle used to parent dialogs and hosting.
            get;
        }

        /// <summary>
        /// Initializes the renderer of the window.
        /// </summary>
        void InitializeRenderer();

        /// <summary>
        /// The document shown in the window.
        /// </summary>
        IDocument Document
        {
            get;
        }
    }
}
