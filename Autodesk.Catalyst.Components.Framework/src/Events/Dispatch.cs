namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// The window messages the framework hands on as events, by the message number they come
    /// with.
    /// </summary>
    public static class Dispatch
    {
        public enum Event : uint
        {
            KEY_DOWN = 0x0100,
            KEY_UP = 0x0101,
            CHAR = 0x0102,
            MOUSE_MOVE = 0x0200,
            LBUTTON_DOWN = 0x0201,
            LBUTTON_UP = 0x0202,
            LBUTTON_DBLCLK = 0x0203,
            RBUTTON_DOWN = 0x0204,
            RBUTTON_UP = 0x0205,
            RBUTTON_DBLCLK = 0x0206,
            MBUTTON_DOWN = 0x0207,
            MBUTTON_UP = 0x0208,
            MBUTTON_DBLCLK = 0x0209,
            MOUSE_WHEEL = 0x020A,
            MOUSE_HOVER = 0x02A1,
            MOUSE_LEAVE = 0x02A3
        }
    }
}
