/*
 * Declares an interop structure of compressor settings, laid out sequentially with one-byte
 * packing, so its fields follow declaration order in memory; VideoPublishOptions carries one as
 * CompressorVars.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.Objects
{
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct COMPRESSORVARS
  {
    public uint cbSize;
    public uint dwFlags;
    public IntPtr hic;
    public uint fccType;
    public uint fccHandler;
    public IntPtr lpbiIn;
    public IntPtr lpbiOut;
    public IntPtr lpBitsOut;
    public IntPtr lpBitsPrev;
    public uint lFrame;
    public uint lKey;
    public uint lDataRate;
    public uint lQ;
    public uint lKeyCount;
    public IntPtr lpState;
    public uint cbState;
  }
}
