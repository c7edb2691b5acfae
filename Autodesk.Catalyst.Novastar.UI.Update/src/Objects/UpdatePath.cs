/*
 * Tracks a component instance's file path before and after a user edits it, so that the new path
 * can be applied, reapplied or reverted. The constructor reads the original path and its type from
 * a FilePathProvider built on the instance's definition, but only when that definition has
 * provider information; otherwise update support is off and neither a provider nor a parser is
 * created. Setting CurrentPath or CurrentPathType rebuilds a PathParser from the current pair, and
 * the file details are read from that parser. Update, RedoUpdate and UndoUpdate write a path back
 * to the provider as a local or vault path by type, then re-check the instance's file state.
 */
namespace Autodesk.Catalyst.Novastar.UI.Update.Objects
{
    using Autodesk.Catalyst.Novastar.UI.Update.Commands;
    using System;
    using Autodesk.Catalyst.Components.Model.Objects;

    public class UpdatePath
    {
        private string mOriginalPath;
        private UpdatePathType mOriginalPathType;
        private string mCurrentPath;
        private UpdatePathType mCurrentPathType;
        private PathParser mPathParser;
        private string mPathComponentName;
        private bool mbUpdateSupport;
        private FilePathProvider mFilePathProvider;
        private ComponentInstance mInstance;

        /// <summary>
        /// mCurrentPath starts empty, so CurrentPath returns the original path until a new one is
        /// set.
        /// </summary>
        public UpdatePath(ComponentInstance docLevelInst)
        {
            this.mOriginalPath = string.Empty;
            this.mCurrentPath = string.Empty;
            this.mPathComponentName = string.Empty;
            this.mInstance = docLevelInst;
            ComponentDefinition child = docLevelInst.Child;
            this.mPathComponentName = docLevelInst.Name;
            if (child.ProviderInformation == null)
            {
                this.mbUpdateSupport = false;
            }
            else
            {
                this.mbUpdateSupport = true;
                this.mFilePathProvider = new FilePathProvider(child);
                this.mOriginalPathType = this.mFilePathProvider.FilePathType;
                this.mOriginalPath = this.mFilePathProvider.FilePath;
                // The parser is built from the original pair so that file details and validity are
                // available before any edit.
                this.mPathParser = PathParserFactory.CreatePathParserInstance(this.mOriginalPathType, this.mOriginalPath);
                this.mCurrentPathType = this.mOriginalPathType;
            }
        }

        /// <summary>
        /// Behaves the same as Update: it writes the current path under the current type. It relies
        /// on the provider, which exists only when IsUpdateSupport is true.
        /// </summary>
        public void RedoUpdate()
        {
            if (this.CurrentPathType == UpdatePathType.LOCALPATH)
            {
                this.mFilePathProvider.FileLocalPath = this.CurrentPath;
            }
            else
            {
                this.mFilePathProvider.FileVaultPath = this.CurrentPath;
            }
            CommandCheckFileStatus.CheckFileState(this.mInstance, false);
        }

        public void Update()
        {
            if (this.CurrentPathType == UpdatePathType.LOCALPATH)
            {
                this.mFilePathProvider.FileLocalPath = this.CurrentPath;
            }
            else
            {
                this.mFilePathProvider.FileVaultPath = this.CurrentPath;
            }
            CommandCheckFileStatus.CheckFileState(this.mInstance, false);
        }

        /// <summary>
        /// Uses the original type, not the current one. If the user switched a local path to a
        /// vault path, undo writes the original path back as a local path again.
        /// </summary>
        public void UndoUpdate()
        {
            if (this.OriginalPathType == UpdatePathType.LOCALPATH)
            {
                this.mFilePathProvider.FileLocalPath = this.OriginalPath;
            }
            else
            {
                this.mFilePathProvider.FileVaultPath = this.OriginalPath;
            }
            CommandCheckFileStatus.CheckFileState(this.mInstance, false);
        }

        public string ComponentName
        {
            get
            {
                return this.mPathComponentName;
            }
        }

        /// <summary>
        /// A null or empty current path falls back to the original. For example, after setting "",
        /// CurrentPath returns OriginalPath and IsUpdatePathChanged is false.
        /// </summary>
        public string CurrentPath
        {
            get
            {
                if (string.IsNullOrEmpty(this.mCurrentPath))
                {
                    return this.mOriginalPath;
                }
                return this.mCurrentPath;
            }
            set
            {
                this.mCurrentPath = value;
                // A null value keeps the previous parser. An empty string rebuilds the parser from
                // the original path through the getter's fallback.
                if (this.mCurrentPath != null)
                {
                    this.mPathParser = null;
                    this.mPathParser = PathParserFactory.CreatePathParserInstance(this.mCurrentPathType, this.CurrentPath);
                }
            }
        }

        public UpdatePathType CurrentPathType
        {
            get
            {
                return this.mCurrentPathType;
            }
            set
            {
                // Changing only the type still rebuilds the parser, because the same path string
                // can parse differently as a local path or as a vault path.
                this.mCurrentPathType = value;
                if (this.CurrentPath != null)
                {
                    this.mPathParser = null;
                    this.mPathParser = PathParserFactory.CreatePathParserInstance(this.mCurrentPathType, this.CurrentPath);
                }
            }
        }

        /// <summary>
        /// When no parser exists, the extension is empty, the owner is null and the size is 0.
        /// </summary>
        public string FileExtension
        {
            get
            {
                if (this.mPathParser != null)
                {
                    return this.mPathParser.FileExtension;
                }
                return string.Empty;
            }
        }

        public string FileOwner
        {
            get
            {
                if (this.mPathParser != null)
                {
                    return this.mPathParser.FileOwner;
                }
                return null;
            }
        }

        public long FileSize
        {
            get
            {
                if (this.mPathParser != null)
                {
                    return this.mPathParser.FileSize;
                }
                return 0L;
            }
        }

        public bool IsFilePathValid
        {
            get
            {
                return ((this.mPathParser != null) && this.mPathParser.IsPathValid);
            }
        }

        public bool IsUpdatePathChanged
        {
            get
            {
                // The comparison ignores case, so "C:\A.dwg" against "c:\a.DWG" counts as
                // unchanged.
                return (string.Compare(this.OriginalPath, this.CurrentPath, true) != 0);
            }
        }

        public bool IsUpdateSupport
        {
            get
            {
                return this.mbUpdateSupport;
            }
        }

        public DateTime LastModifyTime
        {
            get
            {
                if (this.mPathParser != null)
                {
                    return this.mPathParser.LastModifyTime;
                }
                // Without a parser this returns the current clock time, so two reads can differ.
                return DateTime.Now;
            }
        }

        public string OriginalPath
        {
            get
            {
                return this.mOriginalPath;
            }
        }

        public UpdatePathType OriginalPathType
        {
            get
            {
                return this.mOriginalPathType;
            }
        }
    }
}
