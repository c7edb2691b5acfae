
namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// Mode of the hotkeys
    /// </summary>
    public enum HotKeyMode
    {
        /// <summary>
        /// Activate the hotkey only while pressing
        /// </summary>
        HoldMode,
        /// <summary>
        /// Toggle the hotkey on/off after press
        /// </summary>
        PressMode,

        // Names callers register plain shortcuts under: each runs its command when pressed.
        File = PressMode,
        Always = PressMode,
        AnywhereExceptTextBox = PressMode,
        Shared = PressMode
    }
}
