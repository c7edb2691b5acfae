namespace Autodesk.Catalyst.Components.Core.Win32
{
    /// <summary>
    /// Flags of User32.SetWindowPos.
    /// </summary>
    public static class SWProperty
    {
        public const int SWP_SHOWWINDOW = 0x0040;
    }
}
