/*
 * Supports editing raster annotations in an external SketchBook program. CmdUtility writes images
 * or raw bytes to temporary files, launches the program on such a file, switches the host window's
 * UI off and on, and reads streams into byte arrays. RasterUpdater loads an edited image file,
 * turns it into a TIFF-backed bitmap, reads the file's bytes through ReadStreamToBuffer, and hands
 * both to CommandChangeImage.ChangeImageForRaster for the raster given at construction.
 */
using System.Diagnostics;
using System.IO;
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.UI;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Commands;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Commands
{
    /// <summary>
    /// Helpers for running sketch book commands.
    /// </summary>
    internal static class CmdUtility
    {
        /// <summary>
        /// Starts the SketchBook program editing the file passed as the file path in the parameter.
        /// </summary>
        /// <param name="path">the path to use to start SketchBook</param>
        /// <param name="tempFilePath">the temp file path of the file you want to try to open</param>
        /// <returns>The started process, or null if the program was not found</returns>
        internal static Process StartProcess(string path, string tempFilePath)
        {
            // Check that the file currently exists.
            if (!File.Exists(path)) { return null; }

            // Start the Sketch Book process up.
            var process = new Process
            {
                StartInfo =
                {
                    FileName = path,
                    Arguments = "\"" + tempFilePath + "\""
                }
            };

            // Quoting the temp file path in Arguments keeps a path with spaces as one argument.
            // Start throws if the executable cannot be launched, so null is returned only when the
            // file is missing.
            process.Start();

            // The half-second pause gives the new process time to start before Refresh discards
            // cached process information, so the returned object reflects its state after the
            // wait.
            Thread.Sleep(500);

            process.Refresh();

            return process;
        }

        /// <summary>
        /// Disables the application's main MDI window and stays silent when doc is null or there is
        /// no MDI parent. The window stays disabled until EnableUi is called, which runs the same
        /// checks.
        /// </summary>
        internal static void DisbleAppUi(Document doc)
        {
            if (doc == null)
            {
                return;
            }

            var mainWnd = doc.Application.MDIParent;
            if (mainWnd == null)
            {
                return;
            }

            mainWnd.EnableUI(false);
        }

        internal static void EnableUi(Document doc)
        {
            if (doc == null)
            {
                return;
            }

            var mainWnd = doc.Application.MDIParent;
            if (mainWnd == null)
            {
                return;
            }

            mainWnd.EnableUI(true);
        }

        /// <summary>
        /// A null bitmap gives null. Otherwise the temp file gets an extension matching format, and
        /// the bitmap is encoded into it. The stream is closed before returning, so the file is
        /// complete when another program opens it.
        /// </summary>
        internal static TemporaryFile CreateTempImageFile(string prefix, ImageFormat format, Bitmap bitmap)
        {
            if (bitmap == null)
            {
                return null;
            }
            var tempFile = TemporaryFile.Acquire(prefix,GetExtension(format));
            using (var stream = File.Create((string)tempFile))
            {
                bitmap.Save(stream, format);
            }
            return tempFile;
        }

        /// <summary>
        /// MemoryBmp, and any format not listed, falls back to ".bmp".
        /// </summary>
        private static string GetExtension(ImageFormat format)
        {
            if (format == ImageFormat.Bmp)
            {
                return ".bmp";
            }

            if (format == ImageFormat.Emf)
            {
                return ".emf";
            }

            if (format == ImageFormat.Exif)
            {
                return ".Exif";
            }

            if (format == ImageFormat.Gif)
            {
                return ".gif";
            }

            if (format == ImageFormat.Icon )
            {
                return ".ico";
            }

            if (format == ImageFormat.Jpeg)
            {
                return ".jpg";
            }

            if (format == ImageFormat.MemoryBmp)
            {
                return ".bmp";
            }

            if (format == ImageFormat.Png)
            {
                return ".png";
            }

            if (format == ImageFormat.Tiff)
            {
                return ".tif";
            }

            if (format == ImageFormat.Wmf)
            {
                return ".wmf";
            }
            return ".bmp";
        }

        /// <summary>
        /// Follows the same pattern as CreateTempImageFile for raw bytes: a null buffer gives null,
        /// and otherwise the whole buffer is written under the given extension.
        /// </summary>
        internal static TemporaryFile CreateTempDataFile(string prefix,string extenstion, byte[] buffer)
        {
            if (buffer == null)
            {
                return null;
            }
            var tempFile = TemporaryFile.Acquire(prefix, extenstion);
            using (var stream = File.Create((string)tempFile))
            {
                stream.Write(buffer,0,buffer.Length);
            }
            return tempFile;
        }

        /// <summary>
        /// Reads to the end of the stream. It starts with initLength bytes, or 32 KB when
        /// initLength is below 1, and doubles the array whenever it fills. Example: with initLength
        /// 4 and a 5-byte stream, the first read fills 4 bytes and ReadByte returns the fifth. The
        /// array grows to 8, the byte is stored at index 4 and readLength becomes 5. The next read
        /// returns 0, and a 5-byte copy is returned.
        /// </summary>
        internal static byte[] ReadStreamToBuffer(Stream stream, long initLength)
        {
            if (initLength <1 )
            {
                initLength = 1024*32;                
            }
            var buffer = new byte[initLength];
            var readLength = 0;
            int len;
            while( (len = stream.Read(buffer,readLength,buffer.Length-readLength))>0)
            {
                readLength += len;
                if (readLength == buffer.Length)
                {
                    // A full array is probed with one ReadByte to tell end of stream from more
                    // data. At the end, the full array is returned as is, with no trimming copy.
                    var nextByte = stream.ReadByte();
                    if (nextByte == -1)
                    {
                        return buffer;
                    }
                    var tempBuffer = new byte[buffer.Length * 2];
                    System.Array.Copy(buffer,tempBuffer,buffer.Length);
                    tempBuffer[readLength] = (byte) nextByte;
                    buffer = tempBuffer;
                    ++readLength;
                }
            }
            // Trims to the bytes actually read.
            var data = new byte[readLength];
            System.Array.Copy(buffer,data, readLength);
            return data;
        }        
    }

    public class RasterUpdater
    {        
        private readonly CommandForModel mCmd;
        private readonly IllustrationDocument mDoc;
        private readonly FileInfo mFileInfo;        
        private readonly IRasterAnnotation mRaster;
        public RasterUpdater(IllustrationDocument doc, CommandForModel cmd,
            FileInfo fileInfo, IRasterAnnotation raster)
        {
            mDoc = doc;
            mCmd = cmd;
            mRaster = raster;
            mFileInfo = fileInfo;
        }
        
        public void UpdateRaster(string commandName, string imageName, 
            ImageDataType blobSaveType= ImageDataType.PngArray)
        {            
            Bitmap bitmap;
            byte[] tifBuffer;
            using (var imageStream = mFileInfo.Open(FileMode.Open, FileAccess.Read))
            {                
                bitmap = new Bitmap(imageStream);
                // Convert bitmap to Tif, as expected by UpdateImage.
                // Keeping the image in Tiff will solve the problem of background color issue.
                var tempStream = new MemoryStream();
                bitmap.Save(tempStream, ImageFormat.Tiff);
                tempStream.Position = 0;
                // The returned bitmap is decoded from the in-memory TIFF, not from the file.
                bitmap = new Bitmap(tempStream);
                // Rewinding is needed because building the first Bitmap moved the stream position.
                // The buffer holds the file's own bytes and starts at the file length, so it
                // normally fills in one pass.
                imageStream.Position = 0;
                tifBuffer = CmdUtility.ReadStreamToBuffer(imageStream, imageStream.Length);
            }
            // With no raster, the image is loaded but nothing is changed.
            if (mRaster != null)
            {                                    
                CommandChangeImage.ChangeImageForRaster(
                    mDoc, mRaster, bitmap, commandName,
                     imageName, tifBuffer, blobSaveType);
            }            
        }
    }
}
