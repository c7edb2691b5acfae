using System;

#if PocketPC
using System.Runtime.InteropServices.ComTypes;

using IManagedStream = Autodesk.Catalyst.Components.Interfaces.IO.IStream;
#else
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;

using IManagedStream = System.Runtime.InteropServices.ComTypes.IStream;
#endif

namespace Autodesk.Catalyst.Novastar.PlugIns.AVI.Objects
{
    public class VFWWrapper
    {
        private static Type mVFWInterfaceType = null;
        private static object mVFWInterfaceObj = null;
        private static Guid mVFWInterfaceCLSID = new Guid("D8051BBA-08F4-483A-A4A0-7AFCA4E8E3DC");

        public static void Init()
        {
            if (mVFWInterfaceType != null)
            {
                return;
            }

            // The server registered under this CLSID is the Video for Windows stand-in, which carries
            // the same GUID; it is bound directly, as COM activation is not to be had here.
            mVFWInterfaceType = typeof(VideoForWindows.VFWInterface);
            mVFWInterfaceObj = Activator.CreateInstance(mVFWInterfaceType);
        }

        public static bool AVIFileInit()
        {
            try
            {
                mVFWInterfaceType.InvokeMember("VFW_AVIFileInit", System.Reflection.BindingFlags.InvokeMethod, null, mVFWInterfaceObj, null);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static bool AVIFileCreate(string fileName)
        {
            try
            {
                mVFWInterfaceType.InvokeMember("VFW_AVIFileCreate", System.Reflection.BindingFlags.InvokeMethod, null, mVFWInterfaceObj, new object[] { fileName });
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static bool AVIFileCreateStream(uint rate, uint frameWidth, uint frameHeight)
        {
            try
            {
                mVFWInterfaceType.InvokeMember("VFW_AVIFileCreateStream", System.Reflection.BindingFlags.InvokeMethod, null, mVFWInterfaceObj,
                    new object[] { rate, frameWidth, frameHeight });
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static bool AVIMakeCompressedStream(uint fccType, uint fccHandler, uint keyFrameEvery, uint compressQuality, uint compressDataRate)
        {
            try
            {
                mVFWInterfaceType.InvokeMember("VFW_AVIMakeCompressedStream", System.Reflection.BindingFlags.InvokeMethod, null, mVFWInterfaceObj,
                    new object[] { fccType, fccHandler, keyFrameEvery, compressQuality, compressDataRate });
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static bool AVIStreamSetFormat(uint width, uint height)
        {
            try
            {
                mVFWInterfaceType.InvokeMember("VFW_AVIStreamSetFormat", System.Reflection.BindingFlags.InvokeMethod, null, mVFWInterfaceObj, new object[] { width, height });
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static bool AVIStreamWrite(uint frameIndex, System.Drawing.Bitmap bmp)
        {
            System.Drawing.Imaging.BitmapData bmpData = bmp.LockBits(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, bmp.PixelFormat);

            int imageSize = (bmpData.Stride * bmpData.Height);
            bool success = false;
            try
            {
                object[] args = new object[1] { imageSize };
                ParameterModifier[] modifiers = new ParameterModifier[] { new ParameterModifier(2) };
                modifiers[0][1] = true;

                // Create a MemoryBuffer object
                IStream streamObj = (IStream)mVFWInterfaceType.InvokeMember("VFW_CreateMemoryBuffer", System.Reflection.BindingFlags.InvokeMethod, null, mVFWInterfaceObj, args, modifiers, null, null);
                // Copy the pixel data
                byte[] rgbBuffer = new byte[imageSize];
                System.Runtime.InteropServices.Marshal.Copy(bmpData.Scan0, rgbBuffer, 0, imageSize);
                // Attached the data buffer
                streamObj.Write(rgbBuffer, imageSize, IntPtr.Zero);

                mVFWInterfaceType.InvokeMember("VFW_AVIStreamWrite2", System.Reflection.BindingFlags.InvokeMethod, null, mVFWInterfaceObj, new object[] { frameIndex, streamObj });
                success = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                bmp.UnlockBits(bmpData);
            }

            return success;
        }

        public static bool AVIStreamRelease()
        {
            try
            {
                mVFWInterfaceType.InvokeMember("VFW_AVIStreamRelease", System.Reflection.BindingFlags.InvokeMethod, null, mVFWInterfaceObj, new object[] { });
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static bool AVIFileRelease()
        {
            try
            {
                mVFWInterfaceType.InvokeMember("VFW_AVIFileRelease", System.Reflection.BindingFlags.InvokeMethod, null, mVFWInterfaceObj, new object[] { });
            }
            catch (Exception)
            {
                return false;
            }
            return true;

        }

        public static void AVIFileExit()
        {
            try
            {
                mVFWInterfaceType.InvokeMember("VFW_AVIFileExit", System.Reflection.BindingFlags.InvokeMethod, null, mVFWInterfaceObj, new object[] { });
            }
            catch (Exception)
            {
            }
        }

        public static bool AVICompressedStreamRelease()
        {
            try
            {
                mVFWInterfaceType.InvokeMember("VFW_AVICompressedStreamRelease", System.Reflection.BindingFlags.InvokeMethod, null, mVFWInterfaceObj, new object[] { });
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static bool QueryCompressor(uint videoWidth, uint videoHeight)
        {
            try
            {
                mVFWInterfaceType.InvokeMember("VFW_ICSendMessage", System.Reflection.BindingFlags.InvokeMethod, null, mVFWInterfaceObj, new object[] { videoWidth, videoHeight });
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static bool CompressorChoose(IntPtr hwnd, uint width, uint height, String title, ref bool isHic)
        {
            try
            {
                object[] args = new object[] { (ulong)hwnd.ToInt64(), width, height, title};
                ParameterModifier[] modifiers = new ParameterModifier[] { new ParameterModifier(5) };
                modifiers[0][4] = true;

                isHic = (bool)mVFWInterfaceType.InvokeMember("VFW_ICCompressorChoose",
                                                                     System.Reflection.BindingFlags.InvokeMethod,
                                                                     null,
                                                                     mVFWInterfaceObj,
                                                                     args,
                                                                     modifiers,
                                                                     null,
                                                                     null);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static String GetCompressorInfo()
        {
            try
            {
                ParameterModifier[] modifiers = new ParameterModifier[] { new ParameterModifier(1) };
                modifiers[0][0] = true;
                String res = (String)mVFWInterfaceType.InvokeMember("VFW_ICGetInfo",
                                                                     System.Reflection.BindingFlags.InvokeMethod,
                                                                     null,
                                                                     mVFWInterfaceObj,
                                                                     new object[] { },
                                                                     modifiers,
                                                                     null,
                                                                     null);
                return res;
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static void CompressorFree()
        {
            try
            {
                mVFWInterfaceType.InvokeMember("VFW_ICCompressorFree", System.Reflection.BindingFlags.InvokeMethod, null, mVFWInterfaceObj, new object[] { });
                return;
            }
            catch (Exception)
            {
            }
        }
    }
}
