// Stand-in for the WMV encoder library's native classes, which the WMV encoder holds through
// pointers. No Windows Media codec is served here: a file stores its frames as they come (32 bpp,
// top row first) after a small header: "WMV1", width, height and frames per second. The file is no
// playable WMV.
using System;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// The settings a file is opened with.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct WMVConfig
{
    public int Width;
    public int Height;
    public float FramesPerSecond;
}

/// <summary>
/// An open video file, made by Open and released by Close.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct WMVFile
{
    private IntPtr mWriter;
    private int mFrameSize;

    /// <summary>
    /// Opens the file; null when it can't be created.
    /// </summary>
    public static WMVFile* Open(string fileName, WMVConfig* config)
    {
        BinaryWriter writer;
        try
        {
            writer = new BinaryWriter(File.Create(fileName));
        }
        catch (Exception)
        {
            return null;
        }
        writer.Write(new char[] { 'W', 'M', 'V', '1' });
        writer.Write(config->Width);
        writer.Write(config->Height);
        writer.Write(config->FramesPerSecond);

        WMVFile* file = (WMVFile*)Marshal.AllocHGlobal(sizeof(WMVFile));
        file->mWriter = GCHandle.ToIntPtr(GCHandle.Alloc(writer));
        file->mFrameSize = config->Width * config->Height * 4;
        return file;
    }

    public static bool WriteFrame(WMVFile* file, byte[] pixels)
    {
        if (pixels.Length != file->mFrameSize)
            return false;
        ((BinaryWriter)GCHandle.FromIntPtr(file->mWriter).Target).Write(pixels);
        return true;
    }

    public static void Close(WMVFile* file)
    {
        GCHandle writer = GCHandle.FromIntPtr(file->mWriter);
        ((BinaryWriter)writer.Target).Close();
        writer.Free();
        Marshal.FreeHGlobal((IntPtr)file);
    }
}
