/*
 * Element kinds numbered from 1; the int backing keeps each value 32 bits wide.
 */
namespace Autodesk.Catalyst.Components.Core.Win32
{
    public enum STGTY : int
    {
        STGTY_STORAGE = 1,
        STGTY_STREAM = 2,
        STGTY_LOCKBYTES = 3,
        STGTY_PROPERTY = 4,
    }
}
