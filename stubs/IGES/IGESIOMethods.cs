// Stand-in for the IGES converter library that the IGES translator (Novastar.PlugIns.Iges) calls. The converter and
// its localized resource library are not to be had here, so there is no resource library to load.
using System;

namespace IGES
{
    public static class IGESIOMethods
    {
        /// <summary>
        /// The handle of the converter's resource library once loaded; zero, as none is installed,
        /// which the translator takes as nothing loaded (it frees nothing).
        /// </summary>
        public static IntPtr LoadIGESPluginResourceDLLIfNeeded()
        {
            return IntPtr.Zero;
        }
    }
}
