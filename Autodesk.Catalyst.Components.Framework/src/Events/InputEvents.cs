/*
 * Declares three void delegate types taking keyboard, keyboard-press and manipulator contexts, one
 * object per call.
 */
namespace Autodesk.Catalyst.Components.Framework.Events
{
    public delegate void KeyboardEventContextHandler(KeyboardEventContext context);

    public delegate void KeyboardPressEventContextHandler(KeyboardPressEventContext context);

    public delegate void ManipulatorEventContextHandler(ManipulatorEventContext context);
}
