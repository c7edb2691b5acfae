/*
 * The numeric values are what native code receives, so they must not be renumbered.
 */
namespace Autodesk.Catalyst.Components.Core.Win32
{
    public enum STATFLAG : uint
    {
        STATFLAG_DEFAULT = 0,
        STATFLAG_NONAME = 1,
        STATFLAG_NOOPEN = 2,
    }
}
