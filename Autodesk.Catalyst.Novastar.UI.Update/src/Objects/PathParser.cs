/*
 * Describes the file behind an update path: owner, name, extension, last modified time, size and
 * validity. VaultPathParser fills these values once in its constructor from the vault service. The
 * factory picks a parser by UpdatePathType: LocalFilePathParser for local files, VaultPathParser
 * for vault paths, and null for any other type, so callers must check the result.
 */
using System;
using System.IO;
using Autodesk.Catalyst.Novastar.UI.Update.Plugin;
using Autodesk.Catalyst.Novastar.UI.Update.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Update.Objects
{
    public abstract class PathParser
    {
        
        public abstract UpdatePathType PathType { get; }
 
        public abstract string FileOwner { get; protected set; }
        public abstract DateTime LastModifyTime { get; protected set; }

        public abstract long FileSize { get; }
        
        public abstract bool IsPathValid{ get; protected set; }

        public abstract string FileName { get; protected set; }

        public abstract string FileExtension { get; protected set; }
        private string mPathString;

        public PathParser(string pathString)
        {
            mPathString = pathString;
        }

        public string PathString 
        {
            get { return mPathString; }
        }
    }

    public class VaultPathParser : PathParser
    {
        public VaultPathParser(string pathString)
            : base(pathString)
        {
            string fileOwner;
            string fileName;
            DateTime fileTime;
            // With no vault service, or when the lookup fails, the parser is marked invalid and
            // gets empty strings.
            if (PlugIn.VaultService != null && PlugIn.VaultService.GetVaultFileProperties(pathString, out fileOwner, out fileName, out fileTime))
            {
                FileOwner = fileOwner;                                
                FileName = fileName;
                // Stored in UTC.
                LastModifyTime = fileTime.ToUniversalTime();
                IsPathValid = true;
                FileExtension = System.IO.Path.GetExtension(fileName);
            }
            else
            {
                FileOwner = string.Empty;
                FileName = string.Empty;
                // The fallback time is the current local time.
                LastModifyTime = DateTime.Now;
                IsPathValid = false;
                FileExtension = string.Empty;
            }
        }

        public override UpdatePathType PathType
        {
            get { return UpdatePathType.PathOfVault; }
        }

        public override string FileOwner { get; protected set; }
        public override DateTime LastModifyTime { get; protected set; }

        /// <summary>
        /// Returns 0 whether or not the path is valid.
        /// </summary>
        public override long FileSize
        {
            get
            {
                if (IsPathValid)
                {
                    return 0;
                }
                return 0;
            }
        }

        public override bool IsPathValid { get; protected set; }

        public override string FileName
        {
            get;
            protected set;
        }

        public override string FileExtension { get; protected set; }
    }

    public class PathParserFactory
    {
        public static PathParser CreatePathParserInstance(UpdatePathType pathType, string filePath)
        {
            PathParser ret   = null;

            switch(pathType)
            {
                case UpdatePathType.PathOfLocalFile:
                    ret = new LocalFilePathParser(filePath);
                    break;
                case UpdatePathType.PathOfVault:
                    ret = new VaultPathParser(filePath);
                    break;
                // Unknown path types yield null.
                default:
                    break;
            }

            return ret;
        }
    }
}
