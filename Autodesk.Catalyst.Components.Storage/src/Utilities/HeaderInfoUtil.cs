/*
 * Reads the descriptive header at the start of a storage file or stream into a HeaderInfo, and
 * writes and reads the thumbnail bitmaps stored in it. LoadFileHeaderInfo opens the file for
 * shared reading and hands the stream to LoadStreamHeaderInfo. That method checks a
 * length-prefixed signature and an endian marker against StorageProvider's values, then reads
 * fields strictly in file order, each block gated by a header version threshold (1, 4, 8, 9 and
 * 10). Both public methods report failure as false plus a console message instead of throwing.
 * SaveBitmap and ReadBitmap share one record layout.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using Autodesk.Catalyst.Components.IO;
using Autodesk.Catalyst.Components.Core;

namespace Autodesk.Catalyst.Components.Storage.Utilities
{
    public class HeaderInfoUtil
    {
        #region Implementation

        /// <summary>
        /// The record is a bool that is true when value is null; otherwise false, the Int64 PNG
        /// length and, if nonzero, the bytes. ReadBitmap expects exactly this sequence.
        /// </summary>
        internal static void SaveBitmap(System.IO.BinaryWriter writer, System.Drawing.Bitmap value)
        {
           bool IsNull = null == value;

            writer.Write(IsNull);

            if (false == IsNull)
            {
                System.IO.MemoryStream stream = new System.IO.MemoryStream();

                value.Save(stream, System.Drawing.Imaging.ImageFormat.Png);

                long length = stream.Length;

                writer.Write(length);

                if (length > 0)
                {
                    long pos = stream.Position;

                    // Save leaves the position at the end of the encoded image, so it is rewound
                    // before copying; without this, Read would return no bytes.
                    stream.Position = 0;

                    byte[] array = new byte[stream.Length];

                    stream.Read(array, 0, (int)stream.Length);

                    writer.Write(array);

                    stream.Position = pos;
                }

                stream.Close();
            }
        }

        /// <summary>
        /// Leaves value null when the flag says null or the length is zero or negative; in those
        /// cases no image bytes are consumed.
        /// </summary>
        internal static void ReadBitmap(System.IO.BinaryReader reader, out System.Drawing.Bitmap value)
        {
            value = null;
          
            bool IsNull = reader.ReadBoolean();

            if (false == IsNull)
            {
                long length = reader.ReadInt64();

                if (length > 0)
                {
                    System.IO.Stream baseStream = reader.BaseStream;
                    // Rejects lengths the int-based ReadBytes cannot take and, on seekable
                    // streams, lengths beyond the bytes left. For example, with 3000 bytes
                    // remaining, a stored length of 5000 throws EndOfStreamException before any
                    // buffer is allocated.
                    if (length > int.MaxValue
                        || (baseStream.CanSeek && length > baseStream.Length - baseStream.Position))
                    {
                        throw new System.IO.EndOfStreamException("The bitmap length exceeds the remaining stream data.");
                    }

                    byte[] array = null;

                    array = reader.ReadBytes((int)length);

                    // The memory stream is not closed, because a Bitmap created from a stream
                    // needs that stream for the bitmap's lifetime.
                    System.IO.Stream stream = new System.IO.MemoryStream(array);

                    value = new System.Drawing.Bitmap(stream);
                }
            }
        }

        #endregion


        #region Public Interfaces

        /// <summary>
        /// Returns false, with headerInfo possibly null, when the file cannot be opened or its
        /// header cannot be parsed; the file stream is closed in every case.
        /// </summary>
        public static bool LoadFileHeaderInfo(string strFilePath, 
                                                out Autodesk.Catalyst.Components.Storage.Binary.HeaderInfo headerInfo,
                                                bool loadThumbnail = true)
        {
            bool bSuccess = true;            
            headerInfo = null;

            System.IO.FileStream stream = null;
            try
            {
                stream = new FileStream(strFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);

                bSuccess =  LoadStreamHeaderInfo(stream, out headerInfo, loadThumbnail);
            }
            catch(Exception e)
            {
                bSuccess = false;
                Console.WriteLine("The given file is inaccessible: {0}", e.ToString());
            }
            finally
            {
                if(null != stream)
                {
                    stream.Close();

                    stream.Dispose();
                }
            }
            
            return bSuccess;
        }

        /// <summary>
        /// Returns false without throwing when the signature, the endian marker or any read fails.
        /// headerInfo is created before validation, so on a false result it may be non-null but
        /// empty or partly filled; callers should rely only on the return value.
        /// </summary>
        public static bool LoadStreamHeaderInfo(System.IO.Stream stream, 
                                                out Autodesk.Catalyst.Components.Storage.Binary.HeaderInfo headerInfo,
                                                bool loadThumbnail = true)
        {
            System.IO.BinaryReader binaryReader = null;
            
            headerInfo = null;

            bool bSuccess = false;

            try
            {
                binaryReader = new Autodesk.Catalyst.Components.IO.BinaryReader(stream);

                headerInfo = new Autodesk.Catalyst.Components.Storage.Binary.HeaderInfo();

                uint headerLength = binaryReader.ReadUInt32();
                // The length prefix is checked before reading, so an unexpected value never drives
                // the size of the byte read.
                if (headerLength != Autodesk.Catalyst.Components.Storage.Binary.StorageProvider.mHeader.Length)
                {
                    return false;
                }
                byte[] headerBytes = binaryReader.ReadBytes((int)headerLength);
                    
                // ReadBytes can return fewer bytes at the end of the stream, so the count is
                // checked again before the first four bytes are compared with the expected
                // signature.
                if (headerBytes.Length != Autodesk.Catalyst.Components.Storage.Binary.StorageProvider.mHeader.Length
                    || headerBytes[0] != Autodesk.Catalyst.Components.Storage.Binary.StorageProvider.mHeader[0]
                    || headerBytes[1] != Autodesk.Catalyst.Components.Storage.Binary.StorageProvider.mHeader[1]
                    || headerBytes[2] != Autodesk.Catalyst.Components.Storage.Binary.StorageProvider.mHeader[2]
                    || headerBytes[3] != Autodesk.Catalyst.Components.Storage.Binary.StorageProvider.mHeader[3])
                {
                    return false;
                }

                // Must equal StorageProvider.mEndian exactly; any other value returns false before
                // the version is read.
                long endian = binaryReader.ReadInt64();
                if (endian != Autodesk.Catalyst.Components.Storage.Binary.StorageProvider.mEndian)
                {
                    return false;
                }

                uint headerVersion = binaryReader.ReadUInt32();
                headerInfo.HeaderVersion = headerVersion;

                // Version 1 and up add a reserved 64-bit value after the version; it is skipped so
                // that the following string lines up.
                if (headerVersion >= 1)
                {
                    binaryReader.ReadUInt64(); //read a reserved ulong number
                }

                // Discarded strings are still read, because fields follow one another with no
                // offsets; skipping one would misalign every later read.
                binaryReader.ReadString();

                // Stored in file order as major, minor, patch and build; they land in HeaderInfo
                // as Major, Minor, Build and Revision respectively.
                int buildLibraryVersionMajor = binaryReader.ReadInt32();
                int buildLibraryVersionMinor = binaryReader.ReadInt32();
                int buildLibraryVersionPatch = binaryReader.ReadInt32();
                int buildLibraryVersionBuild = binaryReader.ReadInt32();

                binaryReader.ReadString();
                string strBuildLibraryName = binaryReader.ReadString();

                long dateTime = 0;
                string userName = string.Empty;
                string strMachineName = string.Empty;
                string strDomainName = string.Empty;
                // Below version 4, the saved timestamp stays 0, which DateTime(long) turns into
                // DateTime.MinValue, and the user name stays empty.
                if (headerVersion >= 4)
                {
                    dateTime = binaryReader.ReadInt64();
                    userName = binaryReader.ReadString();
                    strMachineName = binaryReader.ReadString();
                    strDomainName = binaryReader.ReadString();
                }
                DateTime savedDateTime = new DateTime(dateTime);
                    
                long createdDateTime = 0;
                string createdUserName = string.Empty;
                int createdBuildLibraryVersionMajor = 0;
                int createdBuildLibraryVersionMinor = 0;
                int createdBuildLibraryVersionPatch = 0;
                int createdBuildLibraryVersionBuild = 0;
                string createdBuildLibraryProductName = string.Empty;
                
                // Version 8 adds the creation block. IsHeaderLoaded is set here so that the branch
                // below copies these values. HasCreatedInfo also needs positive creation ticks, so
                // a version-8 header with a zero creation time does not set it.
                if (headerVersion >= 8)
                {
                    createdDateTime = binaryReader.ReadInt64();
                    createdUserName = binaryReader.ReadString();
                    createdBuildLibraryVersionMajor = binaryReader.ReadInt32();
                    createdBuildLibraryVersionMinor = binaryReader.ReadInt32();
                    createdBuildLibraryVersionPatch = binaryReader.ReadInt32();
                    createdBuildLibraryVersionBuild = binaryReader.ReadInt32();
                    createdBuildLibraryProductName = binaryReader.ReadString();
                    
                    headerInfo.IsHeaderLoaded = true;

                    //just in case the header is incorrect, we have to double check it
                    if (createdDateTime > 0)
                    {
                        headerInfo.HasCreatedInfo = true;
                    }
                }

                DateTime createdTime = new DateTime(createdDateTime);

                headerInfo.MajorVersion = buildLibraryVersionMajor;
                headerInfo.MinorVersion = buildLibraryVersionMinor;
                headerInfo.BuildVersion = buildLibraryVersionPatch;
                headerInfo.RevisionVersion = buildLibraryVersionBuild;
                
                headerInfo.UserName = userName;
                headerInfo.ProductName = strBuildLibraryName;
                                
                headerInfo.SavedDate = savedDateTime;

                //store the created date... etc.
                if (headerInfo.IsHeaderLoaded)
                {
                    headerInfo.CreatedMajorVersion = createdBuildLibraryVersionMajor;
                    headerInfo.CreatedMinorVersion = createdBuildLibraryVersionMinor;
                    headerInfo.CreatedBuildVersion = createdBuildLibraryVersionPatch;
                    headerInfo.CreatedRevisionVersion = createdBuildLibraryVersionBuild;

                    headerInfo.CreatedUserName = createdUserName;
                    headerInfo.CreatedProductName = createdBuildLibraryProductName;

                    headerInfo.CreatedDate = createdTime;
                }
                else
                {
                    headerInfo.CreatedUserName = "Not Available";
                    headerInfo.CreatedProductName = "Not Available";
                }

                // Set unconditionally after the branch above, so from here on this flag no longer
                // tells whether creation data was read.
                headerInfo.IsHeaderLoaded = true; //if you have gotting this far, the header info should be loaded correctly.

                if (headerVersion >= 10)
                {
                    // Version 10 adds a 16-bit backup version, which sits before the thumbnails
                    // and must be read first.
                    headerInfo.BackupVersion = binaryReader.ReadUInt16();
                }

                // Read the thumbnail bitmaps
                if (loadThumbnail && headerVersion >= 9)
                {
                    // Thumbnails exist from version 9 and are read as three bitmap records: large,
                    // medium and small, in that order. When loadThumbnail is false they are left
                    // unread, which does not matter because nothing after them is read.
                    System.Drawing.Bitmap thumbnailLarge;
                    System.Drawing.Bitmap thumbnailMedium;
                    System.Drawing.Bitmap thumbnailSmall;
                
                    thumbnailLarge = null;
                    thumbnailMedium = null;
                    thumbnailSmall = null;

                    ReadBitmap(binaryReader, out thumbnailLarge);
                    ReadBitmap(binaryReader, out thumbnailMedium);
                    ReadBitmap(binaryReader, out thumbnailSmall);

                    headerInfo.ThumbnailLarge = thumbnailLarge;
                    headerInfo.ThumbnailMedium = thumbnailMedium;
                    headerInfo.ThumbnailSmall = thumbnailSmall;                    
                }

                bSuccess = true;
            }
            catch(Exception e)
            {
                // A truncated stream or an undecodable image lands here; fields already assigned
                // to headerInfo are kept.
                bSuccess = false;
                Console.WriteLine("The process of reading file stream header info failed: {0}", e.ToString());
            }
            finally
            {
                if (null != binaryReader) 
                {
                    // Runs on the early returns too, so the reader is closed whenever it was
                    // created.
                    binaryReader.Close();
                }
            }

            return bSuccess;
        }

        #endregion
    }
}
