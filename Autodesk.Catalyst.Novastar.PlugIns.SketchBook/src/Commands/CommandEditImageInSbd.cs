/*
 * Edits the one selected raster annotation in an external designer program. The program's path is
 * looked up once in the registry, the image is written to a temporary TIFF file, and the program
 * is started on it. A watching form then waits; when it reports OK, the file's contents replace
 * the raster through RasterUpdater. The command is enabled only when the program was found and
 * exactly one raster annotation is selected.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Properties;
using Autodesk.Catalyst.Novastar.PlugIns.SketchBook.UI;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Microsoft.Win32;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Commands
{
    /// <summary>
    /// Opens the single selected image annotation in SketchBook Designer, as the SketchBook Pro
    /// command does, and writes the saved result back onto the sheet.
    /// </summary>
    class CommandEditImageInSbd : CommandForModel
    {
        private const string sb_designer_hive = @"Software\Autodesk\SketchBookDesigner";
        private const string sb_designer_exe = "SketchBookDesigner.exe";
        private static string sb_designer_exepath;

        public CommandEditImageInSbd(Application application)
            : base(application)
        {
            UserName = UniqueIdentifier;
        }

        public override string UniqueIdentifier
        {
            get { return Plugin.Globals.CommandEditImageInSbd; }
        }

        /// <summary>
        /// Installed when a version key under the designer's key names an install folder holding
        /// its program; read once.
        /// </summary>
        public static bool IsSbInstalled
        {
            get
            {
                // The path is cached in a static field for the process. Null means not yet looked
                // up and an empty string means looked up and not found, so a missing program is
                // not searched for again.
                if (sb_designer_exepath == null)
                {
                    sb_designer_exepath = string.Empty;
                    RegistryKey designer = Registry.LocalMachine.OpenSubKey(sb_designer_hive, false);
                    // A missing key gives no versions. When several version keys name a folder
                    // holding the program, the last one enumerated wins.
                    foreach (string version in designer == null ? new string[0] : designer.GetSubKeyNames())
                    {
                        string folder = designer.OpenSubKey(version).GetValue("InstallLocation") as string;
                        if (!string.IsNullOrEmpty(folder) && File.Exists(Path.Combine(folder, sb_designer_exe)))
                            sb_designer_exepath = Path.Combine(folder, sb_designer_exe);
                    }
                }
                return sb_designer_exepath.Length > 0;
            }
        }

        public override bool Enabled
        {
            get { return base.Enabled && IsSbInstalled && SelectedRaster() != null; }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        private IRasterAnnotation SelectedRaster()
        {
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            // Anything but exactly one selected object gives null, as does a single selected
            // object that is not a raster annotation.
            if (document == null || document.SelectionSet == null || document.SelectionSet.Count != 1)
                return null;
            return document.SelectionSet.Cast<TypedPathedObject<object, object>>().Single().Object as IRasterAnnotation;
        }

        protected override void OnExecute()
        {
            IRasterAnnotation raster = SelectedRaster();
            if (raster == null)
                return;
            IllustrationDocument document = (IllustrationDocument)ModelDocument;
            Texture texture = raster.GetTexture();
            // The asset is found by the texture's hash, so it is null when no stored asset matches
            // the image.
            ImageAsset source = document.GetKeyedDocumentAsset<ImageAsset>(ImageAsset.GetHash(texture));

            TemporaryFile file = null;
            // Saved edit data is used only when this program saved it. Edit data of another kind
            // makes the user confirm; Yes falls through to the plain image, and No ends the
            // command.
            if (source != null && source.ImageDocument.ImageEditData != null && source.ImageDocument.ImageEditData.Length > 0)
            {
                if (source.ImageDocument.SaveType == ImageDataType.SketchBookDesigner)
                    file = CmdUtility.CreateTempDataFile("SBD", ".tiff", source.ImageDocument.ImageEditData);
                else if (MessageBox.Show(Application.MDIParent.Window, Resources.SBDFileInOtherFormat, Resources.OtherFormatTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    return;
            }
            // Without usable edit data, the texture's bitmap is written as TIFF.
            if (file == null)
                file = CmdUtility.CreateTempImageFile("SBD", System.Drawing.Imaging.ImageFormat.Tiff, texture.Bitmap);

            System.Diagnostics.Process process = CmdUtility.StartProcess(sb_designer_exepath, file);
            if (process == null)
            {
                MessageBox.Show(Application.MDIParent.Window, Resources.SBDError_Launching, Resources.SBDName);
                return;
            }
            // The form gets the running process, the temporary file and the file's write time at
            // launch; only an OK result from Watch writes anything back.
            RemoteEditingForm form = new RemoteEditingForm(Application, process, texture, file, file.LastWriteTimeUtc,
                string.Format(Resources.RemoteEditDlgApplication, Resources.SBDName), string.Format(Resources.RemoteEditDlgMessage, Resources.SBDName),
                Resources.SBDName, Application.MDIParent.Window);
            if (form.Watch() == DialogResult.OK)
            {
                // The updated asset keeps the source asset's name; without a source or a name it
                // gets the default new-image name. Its data is saved as this program's type, which
                // the check on SaveType above looks for on a later edit.
                string name = source == null || string.IsNullOrEmpty(source.Name) ? Resources.SBNewImage : source.Name;
                new RasterUpdater(document, this, new FileInfo(file), raster).UpdateRaster(UserName, name, ImageDataType.SketchBookDesigner);
            }
            // The temporary file is deleted whether or not the edit was accepted.
            file.Delete();
        }
    }
}
