using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Components.Interfaces.Display
{
    /// <summary>
    /// Interface for an interactive renderer.
    /// </summary>
    public interface IInteractiveRenderer : IRenderer
    {
        /// <summary>
        /// Gets or sets the display mode.
        /// </summary>
        DisplayMode displayMode { get; set; }
    }

    /// <summary>
    /// Interface for a target that is rendered into.
    /// </summary>
    public interface IRenderTarget
    {
        /// <summary>
        /// Gets the window of the target.
        /// </summary>
        IWin32Window Window { get; }

        /// <summary>
        /// Gets the size of the target.
        /// </summary>
        Size Size { get; }
    }
}
