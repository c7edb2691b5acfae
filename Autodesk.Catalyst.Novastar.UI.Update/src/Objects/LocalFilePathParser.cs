using System;
using System.IO;

namespace Autodesk.Catalyst.Novastar.UI.Update.Objects
{
    /// <summary>
    /// The details of a source file on a local or network drive, read from the file system: a
    /// path of a file that is not there is not valid.
    /// </summary>
    public class LocalFilePathParser : PathParser
    {
        private long mFileSize;

        public LocalFilePathParser(string pathString)
            : base(pathString)
        {
            FileInfo info = string.IsNullOrEmpty(pathString) ? null : new FileInfo(pathString);
            IsPathValid = info != null && info.Exists;
            FileName = IsPathValid ? info.Name : string.Empty;
            FileExtension = IsPathValid ? info.Extension : string.Empty;
            LastModifyTime = IsPathValid ? info.LastWriteTimeUtc : DateTime.Now;
            FileOwner = string.Empty;
            mFileSize = IsPathValid ? info.Length : 0;
        }

        public override UpdatePathType PathType
        {
            get { return UpdatePathType.PathOfLocalFile; }
        }

        public override string FileOwner { get; protected set; }

        public override DateTime LastModifyTime { get; protected set; }

        public override long FileSize
        {
            get { return mFileSize; }
        }

        public override bool IsPathValid { get; protected set; }

        public override string FileName { get; protected set; }

        public override string FileExtension { get; protected set; }
    }
}
