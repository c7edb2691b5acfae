using Autodesk.Catalyst.Components.Interfaces.Framework;
namespace Autodesk.Catalyst.Components.Interfaces.Display
{
	/// <summary>
	/// Interface for the class responsible for creating renderers.
	/// </summary>
    public interface IRendererFactory
    {
        /// <summary>
        /// Creates the renderer given the specified type of renderer.
        /// </summary>
        /// <param name="iType">Type of the renderer to create.</param>
        IRenderer CreateRenderer(int iType, IWindow window);

        /// <summary>
        /// Dev. Shuts down the interactive and snapshot renderer.
        /// </summary>
        void ShutDown();

        /// <summary>
        /// Memory figures come back as IntPtr, so they stay pointer-sized on both 32-bit and 64-bit
        /// processes.
        /// </summary>
        System.IntPtr GetUsedDeviceMemory();
        System.IntPtr GetUsedSystemMemory();
        /// <summary>
        /// Identifier of the active system, as a string.
        /// </summary>
        string ActiveSystemUID { get; }
    }

}
