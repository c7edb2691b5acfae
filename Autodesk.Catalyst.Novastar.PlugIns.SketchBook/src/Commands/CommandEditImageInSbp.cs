/*
 * Sends the one selected image annotation to an external SketchBook Pro executable, waits while
 * the user edits it, then writes the result back into the illustration document. Enabled checks
 * the install state, any active creating interactor and the selection. OnExecute writes a temp
 * file and offers to kill a running instance. It then starts the process, lets a RemoteEditingForm
 * watch it, and on OK hands the file to a RasterUpdater. Install detection reads the registry once
 * and caches a tri-state flag and the exe path in statics; OnExecute never fills that path itself,
 * so it relies on IsSbInstalled having been read first, as Enabled does.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.UI.Controls;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.SketchBook.UI;
using Autodesk.Catalyst.Components.Display.Common;
using System.IO;
using Autodesk.Catalyst.Components.Model.Objects;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.IO;
using Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Properties;
using Microsoft.Win32;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Commands
{
    class CommandEditImageInSbp : CommandForModel
    {
        /// <summary>
        /// Null when the model document is not an IllustrationDocument, which both disables the
        /// command and makes OnExecute return early.
        /// </summary>
        private IllustrationDocument IllustrationDocument
        {
            get { return ModelDocument as IllustrationDocument; }
        }

        internal const string sb_pro_name = "SketchBookPro";
        /// <summary>
        /// Set only by IsSbProInstalled when an executable is found; otherwise it stays empty.
        /// </summary>
        internal static string sb_pro_exepath = "";

        /// <summary>
        /// Read by a 64-bit process, and as a fallback by a 32-bit one, because 32-bit installs
        /// register under the Wow6432Node branch.
        /// </summary>
        private const string sb_pro_x64_hive = @"Software\Wow6432Node\Autodesk\SketchBookPro";        
        private const string sb_pro_x86_hive = @"Software\Autodesk\SketchBookPro";
        /// <summary>
        /// Name of the subkey under each version key whose default value holds the install folder.
        /// </summary>
        private const string sb_pro_install_hive = "InstallLocation";
        private const string sb_pro_exe = "SketchBookPro.exe";

        public WatchMode Mode { get; set; }

        public CommandEditImageInSbp(Application application)
            : base(application)
        {
            UserName = UniqueIdentifier; 
            Mode = WatchMode.Blocking | WatchMode.WatchProcess; 
        }

        public override string UniqueIdentifier
        {
            get { return Plugin.Globals.CommandEditImageInSbp; }
        }

        public override bool Enabled
        {
            get
            {
                if (!base.Enabled)
                    return false;

                // IsSbInstalled is checked first, so the registry scan happens here on the first
                // query of Enabled.
                if (!IsSbInstalled || IllustrationDocument == null || ModelDocument.SelectionSet == null)
                    return false;
                
                // If there's an interactor that's creating we don't want this enabled

                if ( ModelDocument.Interactors != null && ModelDocument.Interactors.ActiveInteractor != null)
                {
                    CommandForModelInteractor interactor = ModelDocument.Interactors.ActiveInteractor as CommandForModelInteractor;

                    if (interactor != null && interactor.IsCreating)
                        return false;
                }

                // Make sure just one image Annotation or a Leader with an image Callout are the only thing selected

                IRasterAnnotation rasterAnnotation = null;

                // A leader is unwrapped to its image callout, so a selection holding a leader L
                // whose callout is image R, plus R itself, resolves to R twice and stays enabled.
                // Selecting images R1 and R2 returns false at the second.
                foreach (TypedPathedObject<object, object> typed_object in ModelDocument.SelectionSet)
                {
                    IRasterAnnotation thisRasterAnnotation = null;

                    Leader leader = typed_object.Object as Leader;

                    if (leader != null)
                        thisRasterAnnotation = leader.Callout as IRasterAnnotation;

                    if (thisRasterAnnotation == null)
                        thisRasterAnnotation = typed_object.Object as IRasterAnnotation;

                    if (thisRasterAnnotation == null)
                        return false; // there was a non-image annotation or a leader without an image callout

                    if (rasterAnnotation != null && rasterAnnotation != thisRasterAnnotation)
                        return false; // there were two or more image annotations or leaders with image callouts

                    rasterAnnotation = thisRasterAnnotation;
                }

                // An empty selection also reports enabled; OnExecute then returns immediately
                // because the selection count is below one.
                return true; // The selection was empty or there was just one raster annotation
            }
        }

        internal enum IsInstalled
        {
            NotInitialized = 0,
            Yes,
            No
        }

        /// <summary>
        /// Process-wide cache shared by every instance of the command.
        /// </summary>
        private static IsInstalled sb_pro_state = IsInstalled.NotInitialized;
        public static bool IsSbInstalled
        {
            get
            {
                // The registry is scanned at most once per process, so an install made after the
                // first query is not seen until restart.
                if (sb_pro_state == IsInstalled.NotInitialized)
                    sb_pro_state = IsSbProInstalled() ? IsInstalled.Yes : IsInstalled.No;

                return sb_pro_state == IsInstalled.Yes;
            }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override bool IsExclusive()
        {
            return false;
        }

        protected override void OnExecute()
        {
            if (IllustrationDocument == null || ModelDocument.SelectionSet == null || ModelDocument.SelectionSet.Count < 1)
                return;

            // Make sure just one image annotation is the only thing selected

            IRasterAnnotation rasterAnnotation = null;
            Annotation annotation = null;

            // Unlike Enabled, leaders are not unwrapped here. Objects that are not an Annotation
            // are ignored, and a second Annotation of any kind aborts the command.
            foreach (TypedPathedObject<object, object> typed_object in ModelDocument.SelectionSet)
            {
                if (typed_object.Object is Annotation)
                {
                    if (annotation != null)
                        return; 

                    annotation = typed_object.Object as Annotation;
                    if (annotation is IRasterAnnotation)
                    {
                        if (rasterAnnotation != null)
                            return;

                        rasterAnnotation = typed_object.Object as IRasterAnnotation;
                    }
                }
            }

            if (annotation == null)
                return; // there was nothing selected

            if (rasterAnnotation == null)
                return; // there was a non-image annotation

            // The hash keys the document asset, so the same bitmap maps to one ImageAsset. The
            // lambda builds a new ImageAsset around a copy of the bitmap with a validated default
            // name when one is needed.
            Texture sourceTexture = rasterAnnotation.GetTexture();

            string hash = ImageAsset.GetHash(sourceTexture);
            ImageAsset source = IllustrationDocument.GetOrCreateKeyedDocumentAsset(
                hash,
                () => new ImageAsset(IllustrationDocument, new Texture(IllustrationDocument._StorageProvider, sourceTexture.Bitmap), ImageAsset.ValidateName(IllustrationDocument, ImageAsset.DefaultName()), ""),
                rasterAnnotation.Annotation);

            // Use the name of the source asset - that'll be easier for the end user

            string assetName = string.IsNullOrEmpty(source.Name)
                ? Resources.SBNewImage
                : source.Name;

            // Temp file precedence: stored SketchBook edit data first, otherwise the plain raster
            // written as TIFF.
            TemporaryFile tempFile = null;

            if (source != null)
            {
                byte[] imageEditData = source.ImageDocument.ImageEditData;

                // There is associated SB data - use that

                if (imageEditData != null && imageEditData.Length > 0 && source.ImageDocument.SaveType == ImageDataType.SketchBookPro)
                    tempFile = CmdUtility.CreateTempDataFile( "SBP", ".tiff", imageEditData);

                // Edit data saved by another application would be replaced by a SketchBook edit,
                // so the user must confirm. Declining returns before any temp file exists.
                if (imageEditData != null && imageEditData.Length > 0 && source.ImageDocument.SaveType != ImageDataType.SketchBookPro)
                {
                    if (MessageBox.Show(Application.MDIParent.Window, Resources.SBPFileInOtherFormat, Resources.OtherFormatTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                        return; // make sure this is what the user wants to do
                }
            }

            // Also reached when the asset has no edit data, or when the user accepted discarding
            // data in another format.
            if (tempFile == null) // Just write the raster image to a temp file and proceed
                tempFile = CmdUtility.CreateTempImageFile("SBP", System.Drawing.Imaging.ImageFormat.Tiff, sourceTexture.Bitmap);

            if (tempFile == null)
                return;

            string appName = Resources.SBPName;

            // Create a message
            string message = string.Format(Resources.RemoteEditDlgApplication, appName);
            // Two formatted lines for the watch dialog, both naming the application from
            // resources.
            string message2 = string.Format(Resources.RemoteEditDlgMessage, appName);

            // Check if there's a process running and killed it if the user so desires
            if (!CheckToContinue())
                return;

            // spawn application now that we've created it
            Process p = CmdUtility.StartProcess(sb_pro_exepath, tempFile);
            if (p == null)
                return;

            // The last write time taken now is the baseline the form can compare against to notice
            // that the editor saved the file.
            RemoteEditingForm form = new RemoteEditingForm(Application, p, rasterAnnotation.GetTexture(), tempFile, tempFile.LastWriteTimeUtc, message, message2, appName, Application.MDIParent.Window);

            // Go into old process watch loop 
            if (form.Watch() == DialogResult.OK)
            {
                // Only an OK from the watch loop applies the edited file; any other result
                // discards the edit.
                RasterUpdater raster_updater = new RasterUpdater(IllustrationDocument, this, new FileInfo(tempFile), rasterAnnotation);

                // Tags the update as SketchBook data, which is what lets the next edit of this
                // asset reopen the edit data instead of a flat TIFF.
                raster_updater.UpdateRaster(UserName, assetName, ImageDataType.SketchBookPro);
            }

            tempFile.Delete();
        }

        /// <summary>
        /// Returns false when the app is known to be missing. If an instance is running, the user
        /// must press OK to have it killed, and Cancel stops the command.
        /// </summary>
        static bool CheckToContinue()
        {
            if (sb_pro_state == IsInstalled.No)
                return false;

            Process process = IsProcessRunning(sb_pro_name);

            if (process != null)
            {
                if (ShowSbpRunningMessage() != DialogResult.OK)
                    return false;

                try
                {
                    // Failures are swallowed, for example when the process has already exited or
                    // access is denied, and the command proceeds.
                    process.Kill();    //App could be buggy, so just kill it.
                }
                catch { }
            }
            return true;
        }

        /// <summary>
        /// ProcessName carries no ".exe" and is compared with exact, case-sensitive ordinal
        /// equality; the first match wins.
        /// </summary>
        internal static Process IsProcessRunning(string processname)
        {
            foreach (Process prog in Process.GetProcesses())
            {
                if (prog.ProcessName.Equals(processname))
                    return prog;
            }
            return null;
        }

        internal static DialogResult ShowSbpRunningMessage()
        {
            return MessageBox.Show(Resources.SBPError_SBP_Running, Resources.SBPError_SBP_Running_Title, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }

        internal static bool IsSbProInstalled()
        {
            RegistryKey sketchbook = null;

            // IntPtr.Size is 8 only in a 64-bit process.
            if (IntPtr.Size == 8)
                sketchbook = Registry.LocalMachine.OpenSubKey(sb_pro_x64_hive, false);
            else
                sketchbook = Registry.LocalMachine.OpenSubKey(sb_pro_x86_hive, false) ?? Registry.LocalMachine.OpenSubKey(sb_pro_x64_hive, false);

            if (sketchbook == null)
                return false;

            String[] subkeys = sketchbook.GetSubKeyNames();

            FileInfo found_exe = null;

            foreach (string subkey in subkeys)
            {
                RegistryKey openSubKey = sketchbook.OpenSubKey(subkey, false);

                if (openSubKey != null)
                {
                    RegistryKey regSubKey = openSubKey.OpenSubKey(sb_pro_install_hive, false);

                    if (regSubKey != null)
                    {
                        string path = regSubKey.GetValue(null) as String;

                        if (!String.IsNullOrEmpty(path))
                        {
                            // Trimming trailing separators first means a folder given with or
                            // without a final separator yields exactly one separator before the
                            // executable name.
                            path = path.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + sb_pro_exe;

                            FileInfo fileInfo = new FileInfo(path);

                            if (fileInfo.Exists)
                            {
                                // With several installed versions, the executable whose file was
                                // created most recently wins.
                                if (found_exe == null)
                                    found_exe = fileInfo;
                                else if (fileInfo.CreationTime > found_exe.CreationTime)
                                    found_exe = fileInfo;
                            }
                        }
                    }
                }
            }

            if (found_exe == null)
                return false;

            // Side effect the rest of the command depends on: StartProcess uses this path.
            sb_pro_exepath = found_exe.FullName;

            return true;
        }
    }
}
