namespace Autodesk.Catalyst.UI.Common.Commands.Image
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;

    using Components.AliasSketchLink;
    using Components.Core.Utility;
    using Components.Core.Win32;
    using Components.Framework.Objects;
    using Components.Interfaces;
    using Components.Interfaces.Display;
    using Components.Model.Objects;
    using Properties;

    using Application = Components.Framework.Objects.Application;
    using Image = System.Drawing.Image;
    using ModelImage = Components.Model.Objects.Image;
    using Path = System.IO.Path;
    using IProps = EditCanvasTransaction.ImageProperties;
    using Rectangle = System.Drawing.Rectangle;

    /// <summary>
    /// CommandEditCanvasInAliasSketch.
    /// </summary>
    public class CommandEditCanvasInAliasSketch : Command
    {
        #region Constructor

        public CommandEditCanvasInAliasSketch(Application application)
            : base(application)
        {
        }

        #endregion

        #region Overrides

        #region Methods

        /// <summary>
        /// OnExecute.
        /// </summary>
        protected override void OnExecute()
        {
            // Only the first selected object is edited; with nothing selected the command does
            // nothing.
            if (Application.ActiveDocument.SelectionSet.Count <= 0)
            {
                return;
            }

            // A selection that is not a model image is ignored without any message.
            var image = Application.ActiveDocument.SelectionSet[0].Object as ModelImage;

            if (image == null)
            {
                return;
            }

            // Null means the edit was cancelled, failed or the editor could not be launched, so no
            // transaction is opened.
            var bmp = EditImageInAliasSketch(Application, image);

            if (bmp != null)
            {
                // The old and new bitmaps are both captured so the transaction can restore either
                // state on undo or redo.
                IProps oProps = new IProps(ImageFlags.Bitmap, (Bitmap)image.Resource.Image, null, 0);
                IProps nProps = new IProps(ImageFlags.Bitmap, bmp, null, 0);

                // start transaction
                var transaction = new EditCanvasTransaction(
                    Application.TransactionManager, image.Document, image, oProps, nProps);

                // Start transaction for times when bmp is changed.
                Application.TransactionManager.StartTransaction(image.Document, transaction);

                // The resource is replaced only after the transaction has started, so the change
                // is recorded inside it.
                image.Resource.Image = bmp;
                var displayObject = new TypedPathedObject<IDisplayNode, IDisplayNode>(image);
                // A size update is requested because the edited bitmap may come back with
                // different dimensions than the original.
                var updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(displayObject, UpdateFlags.Size);

                displayObject.Object.GraphicsFactory.Update(updateRequest);
                Application.ActiveDocument.Draw();

                // Commit comes last, after the display node is updated and the document redrawn.
                transaction.Commit();
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Enabled.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // The command always reports itself disabled, whatever the selection.
                return false;
            }
        }

        /// <summary>
        /// UniqueIdentifier.
        /// </summary>
        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandEditCanvasInAliasSketch;
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// IsExclusive.
        /// </summary>
        public override bool IsExclusive()
        {
            return base.IsExclusive();
        }

        /// <summary>
        /// IsSelectionUsed.
        /// </summary>
        public override bool IsSelectionUsed()
        {
            // Returns true so the framework treats the current selection as this command's input.
            return true;
        }

        #endregion

        #endregion

        #region Functions

        /// <summary>
        /// Change the settings in the configuration file to match SketchLinkServer.
        /// </summary>
        /// <param name="fileName">The name of the image file to edit.</param>
        /// <param name="configFile">The name of the configuration file to be modified.</param>
        /// <param name="guid">The SketchLinkServer guid.</param>
        /// <param name="outPath">Path to output modified configuration file.</param>
        /// <returns>True if successful, otherwise false.</returns>
        static bool SetConfigSetting(string fileName, string configFile, Guid guid, ref string outPath)
        {
            try
            {
                var doc = new XmlDocument();
                // With no resolver, external DTDs and entities in the config file are not fetched.
                doc.XmlResolver = null;
                doc.Load(configFile);
                var node = doc.DocumentElement.FirstChild;

                // Find the definitions node;
                for (; node != null; node = node.NextSibling)
                {
                    // Only direct children of the root element are searched, and the first match
                    // wins.
                    if (node.Name.Equals("Definitions", StringComparison.OrdinalIgnoreCase))
                    {
                        break;
                    }
                }

                // If the definitions node exists
                if (node != null)
                {
                    for (var defNode = node.FirstChild; defNode != null; defNode = defNode.NextSibling)
                    {
                        // Set the guids to connect to this instance to the server
                        if (defNode.Name.Equals("SecuritySetting", StringComparison.OrdinalIgnoreCase))
                        {
                            // The first attribute of each SecuritySetting gets the new guid, which
                            // has to match the guid the launch server listens with.
                            defNode.Attributes[0].Value = guid.ToString();
                        }

                        // Change title to the file that is being edited.
                        if (defNode.Name.Equals("TitleBar", StringComparison.OrdinalIgnoreCase))
                        {
                            // The title bar shows the given text; the caller passes a display
                            // string, not a path.
                            defNode.Attributes[0].Value = fileName;
                        }
                    }
                }

                // Save the configured configuration file for launching sketchbook
                outPath = Path.Combine(Configuration.TemporaryLocation.FullName, Path.GetFileName(configFile));
                // The edited copy is saved to the temporary folder under the template's file name,
                // so the template itself stays unchanged.
                doc.Save(outPath);
                return true;
            }
            catch (Exception)
            {
                // Any load, lookup or save failure, including a malformed file, ends as false and
                // leaves outPath as it was.
                return false;
            }
        }

        /// <summary>
        /// Get the SketchBook Designer path using the registry.
        /// </summary>
        /// <returns>
        /// GetSketchBookDesignerPath.
        /// </returns>
        public static string GetSketchBookDesignerPath()
        {
            try
            {
                const string RegSketchBookKey = @"SOFTWARE\Autodesk\SketchBookDesigner";
                var keyName = RegSketchBookKey;

                // Look for the SketchBookDesigner Key
                var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyName);

                if (key == null)
                {
                    // Returns null when SketchBook Designer is not installed under the local
                    // machine hive.
                    return null;
                }

                var versionString = "1.1";
                // Keys parsed as 2010 or higher are skipped. For example, subkeys "1.1", "2.0" and
                // "2010" give "2.0".
                const double MaxVersion = 2010;

                // Go through all of the version subkeys for the key installed.
                foreach (var subKey in key.GetSubKeyNames())
                {
                    // Take the last version above 1.1 and below SB 2010.
                    double versionNumber = 1.0;
                    // The last qualifying subkey in enumeration order wins, which is not always
                    // the highest number. Names that do not parse keep the "1.1" default.
                    if (double.TryParse(subKey, out versionNumber) && versionNumber > 1.1 && versionNumber < MaxVersion)
                    {
                        versionString = subKey;
                    }
                }

                // The language-specific subkey is appended to the chosen version key.
                keyName = RegSketchBookKey + @"\" + versionString + @"\SketchBookDesigner-1:409";

                // Get specific key path
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyName);
                // If this key is missing, key is null and the exception is caught below, giving
                // null.
                var path = key.GetValue("Installation Location", null) as string;

                if (path != null)
                {
                    path = Path.Combine(path, @"bin\SketchBookDesigner.exe");
                }

                // Return path if valid.
                return path;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Launch SketchBookDesigner (previously known as AliasSketch) to edit an image.
        /// </summary>
        /// <param name="file">The file name of the file to be edited.</param>
        /// <param name="configPath">The configuration file path. Determines the SketchBookDesigner options.</param>
        /// <param name="process">The process that was started.</param>
        /// <returns>True if SketchBookDesigner launched.</returns>
        public static bool LaunchAliasSketch(string file, string configPath, ref Process process)
        {
            var process_start_info = new ProcessStartInfo();

            process_start_info.FileName = GetSketchBookDesignerPath();
            // Both paths are quoted so that spaces in them survive argument parsing.
            process_start_info.Arguments = '\"' + file + '\"' + " -config " + '\"' + configPath + '\"';
            if (string.IsNullOrEmpty(process_start_info.FileName))
            {
                // Without an executable path, no process is started and process keeps its prior
                // value.
                return false;
            }

            try
            {
                process = Process.Start(process_start_info);
            }
            catch (Exception)
            {
                // A failed start counts as no launch rather than an error.
                process = null;
            }

            return process != null;
        }

        /// <summary>
        /// Edits the image in AliasSketch and returns the modified image.
        /// Null if it fails to edit.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="image">The image to edit.</param>
        /// <returns>The modified image.</returns>
        public static Bitmap EditImageInAliasSketch(Application application, ModelImage image)
        {
            if (image == null || application == null)
            {
                return null;
            }

            // Brings up junk in the background unless hidden.
            var orignalState = application.MDIParent.WindowState;
            // The main window is minimized while the external editor is open and is restored on
            // every return path below.
            application.MDIParent.WindowState = FormWindowState.Minimized;

            // clear active selection.
            application.ActiveDocument.SelectionSet.Clear();

            // Create a temporary file of the image file.
            var bitmapFile = (string)TemporaryFile.AcquireByExtension(".png");

            // Save the image to be edited as a temporary file.
            Image imageToEdit = image.Resource.Image;
            // The image goes to a PNG in a temporary file, and the editor saves back to that same
            // file.
            imageToEdit.Save(bitmapFile, ImageFormat.Png);

            // Start AliasSketchLink server
            var guid = Guid.NewGuid();
            // configFile starts as the global template and is overwritten by ref with the path of
            // the temporary copy.
            var configFile = Path.Combine(Configuration.GlobalSettingsLocation.ToString(), "cmd.config.xml");

            // Set the SketchLinkServer guids in the configuration file.
            if (!SetConfigSetting(Resources.IDS_EDITING_IMAGE, configFile, guid, ref configFile))
            {
                // Restores the window before giving up, as every other exit does.
                application.MDIParent.WindowState = orignalState;
                User32.SetForegroundWindow(application.MDIParent.Window.Handle);
                return null;
            }

            // Start the server listening with the guid to match the config file settings.
            AliasSketchCommunicator.LoadConfiguratonFileAndLaunchSecurity(configFile, guid);

            // Draw scene to effect image
            application.ActiveDocument.Draw();

            // Launch Alias Sketch
            Process aliasProcess = null;
            // The config copy is passed with -config so the editor connects using the matching
            // guid.
            var success = LaunchAliasSketch(bitmapFile, configFile, ref aliasProcess);

            if (aliasProcess == null || !success)
            {
                // The launch server started above is not stopped on this path.
                MessageBox.Show("Could not launch SketchBookDesigner. Please check the installation.");
                application.MDIParent.WindowState = orignalState;
                User32.SetForegroundWindow(application.MDIParent.Window.Handle);
                return null;
            }

            // Hook the AliasSketchLink API
            var com = new AliasSketchCommunicator();

            // Wait for status communication back from SketchBook Designer.
            com.Running();

            // Close server connection used for launching.
            AliasSketchCommunicator.StopLaunchSecurity();

            Bitmap bmp = null;

            // Get the bitmap if accepted within SketchBook Designer
            if (AliasSketchCommunicator.IsImageUpdatedWithoutError() && File.Exists(bitmapFile))
            {
                // Image.FromFile keeps the temporary file locked for as long as the image is
                // alive.
                var temp = Image.FromFile(bitmapFile);
                // A decoded image that is not a Bitmap gives null, which counts as no edit.
                bmp = temp as Bitmap;
            }

            // Wait up to about 4 seconds for SketchBook Designer to exit.
            var timeBegin = DateTime.Now;
            // This is a busy wait with no sleep. TimeSpan.Seconds is the seconds component only,
            // so it breaks once more than 4 whole seconds have passed, within a minute.
            while (!aliasProcess.HasExited)
            {
                var timeCurrent = DateTime.Now;
                if ((timeCurrent - timeBegin).Seconds > 4)
                {
                    break;
                }
            }

            // Set application back to original state
            application.MDIParent.WindowState = orignalState;
            User32.SetForegroundWindow(application.MDIParent.Window.Handle);

            return bmp;
        }

        #endregion
    }
}
