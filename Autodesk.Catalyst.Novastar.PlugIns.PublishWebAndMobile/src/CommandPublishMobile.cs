/*
 * Implements the publish-to-mobile command. OnExecute shows the common publish dialog with a
 * mobile option panel. If the active 3D sheet has component instances, it either writes an .ipm
 * package to a path the user picks or uploads it through the identity-and-storage service that
 * GetAutodeskWebService finds. The upload path, PublishOnline, calls the base DoPublish to build
 * the package next to the temporary file, sends it with title, description and triangle and
 * vertex-size metadata, then shows a completion dialog that can also draft a sharing mail. Both
 * paths delete the temporary file and thumbnail in finally blocks and report failures through the
 * OutcomeManager singleton, which is cleared at the start of each run. A set of private helpers
 * can also write a small JSON instruction file with escaped string values.
 */
#region Using directives

using System;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.Commands;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.UI;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishWebAndMobile.Objects;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;

using System.Text;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

#endregion


namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWebAndMobile
{
    /// <summary>
    /// The Command element of the Mobile Publisher implementation.  
    /// </summary>
    public class CommandPublishMobile : CommandPublish
    {
        #region Member variables

        /// <summary>
        /// Returned by the Publisher property; it is built once in the constructor, so every
        /// execution of this command shares it.
        /// </summary>
        private MobilePublisher mMobilePublisher;
		/// <summary>
		/// Handed to the dialog together with the option panel on every execution; the same
		/// instance lives as long as the command, so panel settings saved in one run are available
		/// to the next.
		/// </summary>
		private CachedSettings mSettings;
		/// <summary>
		/// Kept only to pass into the MobileOptionPanel; the other members go through the inherited
		/// Application property.
		/// </summary>
		private Application mApplication;

        #endregion Member variables

        #region Private methods

        /// <summary>
        /// Walks the application's service manager and returns the first identity-and-storage
        /// service whose identifier equals one fixed GUID, or null when none matches; OnExecute
        /// treats null as no upload target and then skips the online branch without any message.
        /// </summary>
        private Autodesk.Catalyst.Components.Framework.Services.IdentityAndStorageService GetAutodeskWebService()
        {
            foreach (Autodesk.Catalyst.Components.Interfaces.Framework.Services.Service service in Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.ServiceManager)
            {
                System.Guid serviceGuid;
                // Null entries and services of other types are skipped before UniqueIdentifier is
                // read.
                if (null != service && service is Autodesk.Catalyst.Components.Framework.Services.IdentityAndStorageService)
                {
                    serviceGuid= service.UniqueIdentifier;
                    // Guid.ToString yields lowercase hex with hyphens, so the case-insensitive
                    // comparison (the true argument) is what lets this mixed-case constant match.
                    if (0 == string.Compare(serviceGuid.ToString(), "6465406E-6798-47E7-A2Ab-B9A2FA2C2C4B", true))
                        return service as Autodesk.Catalyst.Components.Framework.Services.IdentityAndStorageService;
                }
            }
            return null;
        }


        private void ShowTaskDialog([MarshalAs(UnmanagedType.U1)] bool bShare, string title, string description, StorageFile file)
        {
            TaskDialog dialog = new TaskDialog("PublishMobileCompleteTaskDialog");
            // With cancellation off, the dialog closes only through its OK button.
            dialog.AllowDialogCancellation = false;
            dialog.WindowTitle = Application.ApplicationInformation.Name;
            dialog.CommonButtons = TaskDialogCommonButtons.Ok;
            dialog.DefaultButton = (int)TaskDialogResult.Ok;
            dialog.MainIcon = TaskDialogIcon.Information;
            dialog.MainInstruction = PlugIn.Resources.GetString("MobilePublishComplete");

            IntPtr windowHandle = Application.MDIParent.Window.Handle;
            dialog.Show(windowHandle);
            
            if (bShare)
            {
                // Any exception from building or launching the mailto URI is swallowed, so a mail
                // draft that cannot open does not turn the completed upload into an error outcome.
                try
                {
                    string link = @"ipm://";
                    if(file != null)
                        link += file.Hash;

                    // Create Email in Outlook or Live Mail.
                    Process.Start("mailto:?subject=" + String.Format(PlugIn.Resources.GetString("EmailSubject"), title) + "&body=" + String.Format(PlugIn.Resources.GetString("EmailBody"), title, description, link));
                }
                catch (System.Exception)
                {
                }
            }
        }


        // Used by CreateInstructionFile
        private string CreateJSONItem(string name, string value, [MarshalAs(UnmanagedType.U1)] bool needComma)
        {
            // Emits one "name":"value" line; quotes, backslashes and control characters in value
            // are escaped.
            string returnString;

            string quotes = "\"";
            returnString = quotes + name + quotes + ":" + quotes + EscapeJSONString(value) + quotes;
            // For example, ("title", "Gear", true) yields "title":"Gear", followed by a newline;
            // the last field passes false, so no comma comes before the closing brace.
            if(needComma)
                returnString = returnString + ",\n";
            else
                returnString = returnString + "\n";

            return returnString;
        }

        // Used by CreateJSONItem
        private static string EscapeJSONString(string value)
        {
            // A null value passes through as null; CreateJSONItem then concatenates it, and string
            // concatenation treats null as empty, so a null field is written as "".
            if (value == null)
                return value;
            // The input length is used as the initial capacity, which is exact when nothing needs
            // escaping.
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ')
                            sb.Append("\\u" + ((int)c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        // Used by CreateInstructionFile
        private void AddText(FileStream fs, string value)
        {
            // Each call encodes its text as UTF-8 and appends it at the stream's current position,
            // so the JSON pieces land in the order of the calls.
            byte[] info = new UTF8Encoding(true).GetBytes(value);
            fs.Write(info, 0, info.Length);
        }

        // Create the file that contains instructions for a PublishObject to communicate with the Catalyst Services on the network.
        // file - the location where the JSON instruction file should be created
        // title - title
        // description - description
        // publishobj - the the file we are uploading
        // fileId - the ID of the file in PLM Mohawk
        // folderId - the ID of the containing folder in PLM Mohawk
        // userId - the security GUID of the user who is publishing.

        [return: MarshalAs(UnmanagedType.U1)]
        private bool CreateInstructionFile(string file, string title, string description, string publishobj, string fileId, string folderId, string userId)
        {
            // Becomes true only once every write, the flush and the close have succeeded.
            // File.Create replaces an existing file, and an exception thrown by File.Create itself
            // is outside the try and reaches the caller.
            bool return_value = false;
            using (FileStream fs = File.Create(file))
            {
                try
                {
                    // The fields are written in a fixed order: title, description, publishobject,
                    // IPBFileId, folderId, userId; only the last one has no trailing comma.
                    AddText(fs, "{\n");

                    string titleJSON = CreateJSONItem("title", title, true);
                    AddText(fs, titleJSON);

                    string descriptionJSON = CreateJSONItem("description", description, true);
                    AddText(fs, descriptionJSON);

                    string publishobjJSON = CreateJSONItem("publishobject", publishobj, true);
                    AddText(fs, publishobjJSON);

                    string fileIdJSON = CreateJSONItem("IPBFileId", fileId, true);
                    AddText(fs, fileIdJSON);

                    string folderIdJSON = CreateJSONItem("folderId", folderId, true);
                    AddText(fs, folderIdJSON);

                    string userIdJSON = CreateJSONItem("userId", userId, false);
                    AddText(fs, userIdJSON);

                    AddText(fs, "}");

                    // Flushing and closing inside the try makes write errors land in the catch
                    // below; the using block disposes the already closed stream again, which
                    // FileStream allows.
                    fs.Flush();
                    fs.Close();

                    return_value = true;
                }
                catch (Exception e)
                {
                    // The error is only written to debug output; the caller learns of it through
                    // the false return value.
                    Debug.WriteLine(e.Message);
                    return_value = false;
                }
            } 
            return return_value;
        }

        /// <summary>
        /// Writes the package to a temporary file and uploads it to the signed-in user's storage
        /// with its title, description and size, then tells the user (and drafts the mail that
        /// shares it when asked). An upload the service refuses throws.
        /// </summary>
        private void PublishOnline(Autodesk.Catalyst.Components.Framework.Services.IdentityAndStorageService webService, MobilePublishOptions options)
        {
            // The status bar shows the dialog title while the upload runs; OnExecute puts the
            // previous text back afterwards.
            Application.StatusBarText = PlugIn.Resources.GetString("MobilePublishDialogTitle");
            // The package path is the temporary file with its extension changed, for example a
            // TemporaryFile of ...\Gear.fysc gives ...\Gear.ipm.
            options.LocalFile = Path.ChangeExtension(options.TemporaryFile, ".ipm");
            try
            {
                // The base DoPublish builds the package at options.LocalFile; this must come
                // before PutFile, which uploads that file.
                base.DoPublish(options);
                System.Collections.Generic.Dictionary<string, string> metaData = new System.Collections.Generic.Dictionary<string, string>();
                metaData.Add("Title", options.Title);
                metaData.Add("Description", options.Description);
                // NumProtoTriangles is filled from AbsoluteNumberOfTriangles and NumDrawTriangles
                // from NumberOfTriangles; all counts are sent as decimal strings.
                metaData.Add("NumProtoTriangles", options.AbsoluteNumberOfTriangles.ToString());
                metaData.Add("NumDrawTriangles", options.NumberOfTriangles.ToString());
                metaData.Add("SizeRawVertexData", options.SizeRawVertexData.ToString());
                Autodesk.Catalyst.Components.Framework.Services.StorageResponse response = webService.PutFile(null, options.LocalFile, metaData, null);
                // Any non-empty error text becomes an exception. That skips the completion dialog,
                // and OnExecute's catch records it as an outcome.
                if (!string.IsNullOrEmpty(response.Error))
                {
                    throw new InvalidOperationException(response.Error);
                }
                StorageFile file = null;
                // Keeps the last StorageFile among the returned items; items of other types leave
                // the earlier value in place, so file stays null only when no StorageFile came
                // back.
                foreach (Autodesk.Catalyst.Components.Framework.Objects.StorageItem item in response.ReturnedItems.Values)
                {
                    file = item as StorageFile ?? file;
                }
                ShowTaskDialog(options.Share, options.Title, options.Description, file);
            }
            finally
            {
                // The .ipm is deleted whether the upload succeeded or threw; OnExecute deletes the
                // temporary file and the thumbnail.
                File.Delete(options.LocalFile);
            }
        }

        #endregion Private methods

        #region Constructors

        /// <summary>
        /// Constructs a CommandPublishMobile instance.
        /// </summary>
        /// <param name="application">An Application instance.</param>
        public CommandPublishMobile(Application application) :
            base(application)
        {
			mApplication = application;
            // Uses the inherited Application property, which the base constructor has already set
            // from the same argument.
            mMobilePublisher = new MobilePublisher(Application);
            mSettings = new CachedSettings();
        }

        #endregion Constructors

        #region Command properties

        /// <summary>
        /// Gets a value that indicates the unique identifier of the command.  
        /// </summary>
        /// <value>A unique identifier string.</value>
        public override string UniqueIdentifier
        {
            get { return Globals.CommandPublishMobile; }
        }


        /// <summary>
        /// Gets a value that indicates the publisher associated with the command.
        /// </summary>
        public override Publisher Publisher
        {
            get { return mMobilePublisher; }
        }

        /// <summary>
        /// Gets a value that indicates whether the command is enabled.
        /// </summary>
        public override bool Enabled
        {
            // The command is enabled only while a document is active; the U1 attribute marshals
            // the bool as a single byte to native callers.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return null != Application.ActiveDocument; }
        }

        #endregion Command properties

        #region Command events

        /// <summary>
        /// Handles the command execution event.
        /// </summary>
        protected override void OnExecute()
        {

            //Create OutcomeManager instance
            OutcomeManager lOutcomeManager = OutcomeManager.Instance;
            // Clearing first means that HasErrorOutcomes below reflects only errors raised during
            // this run.
            lOutcomeManager.ClearOutcomes();

            //Create OutcomeDialog instance
            Autodesk.Catalyst.UI.Controls.Dialog.OutcomeDialog lOutcomeDialog = new Autodesk.Catalyst.UI.Controls.Dialog.OutcomeDialog();

            // Each run starts from a new options object. The panel is built against this dialog so
            // that UpdateTitle can write its default title into dialog.PublishOptions.
            CommonPublishDialog dialog = new CommonPublishDialog(new MobilePublishOptions());
            MobileOptionPanel mobileOptionPanel = new MobileOptionPanel(dialog, mApplication);
            dialog.Text = PlugIn.Resources.GetString("MobilePublishDialogTitle");
            dialog.PublisherImage = ((Icon)PlugIn.Resources.GetObject("PublishToMobile")).ToBitmap();
            // The cached settings instance goes with the panel, so choices from an earlier run can
            // be restored.
            dialog.SetOptionPanel(mobileOptionPanel, mSettings);

            //Update title based on the current content type, such as Snapshot.
            mobileOptionPanel.UpdateTitle(dialog.PublishOptions.PublishContent);

            // The event Handler that is used when a user clicks on the help button
            dialog.OnShowHelp += new EventHandler(HelpHandlers.mPublishMobile_OnShowHelp);

          
            // Nothing is published, and no temporary files are touched, unless the user confirms
            // with OK.
            if (dialog.ShowDialog(Application.MDIParent.Window) == DialogResult.OK)
            {
                MobilePublishOptions mobileOptions = (MobilePublishOptions)dialog.PublishOptions;

                // Get the active sheet and look at the production engine root product
                ModelSheet3D activeSheet3d =
                    (ModelSheet3D)Application.ActiveDocument.ActiveSheet;
                // Publishing continues only when the active sheet is non-null.
                if (activeSheet3d != null) 
                {
                    //Check whether the document is empty.
                    //If the document is empty, output that publishing is not possible.
                    int nInstanceCount = activeSheet3d.Model.ComponentDefinition.ReferencedComponentInstances.Count;
                    // A model that references no component instances gets an error message, and
                    // nothing is written or uploaded.
                    if (nInstanceCount <= 0)
                    {
						new Autodesk.Catalyst.UI.Controls.Dialog.ErrorMessageDialog(PlugIn.Resources.GetString("MobileInvalidInputTitle"), PlugIn.Resources.GetString("ErrorExportEmptyDocument")).ShowDialog(Application);
                    }
                    else
                    { 
                        MobilePublishOptions lOptions = (MobilePublishOptions)dialog.PublishOptions;
                        // SaveLocal is the inverse of the storage radio button, as copied by the
                        // panel's UpdateOptions.
                        if (lOptions.SaveLocal)
                        {
                            try
                            {
                                SaveFileDialog saveDialog = new SaveFileDialog();
                                saveDialog.Filter = PlugIn.Resources.GetString("MobileFileFormat") + "|*.ipm";
                                saveDialog.AddExtension = true;
                                saveDialog.DefaultExt = ".ipm";
                                saveDialog.Title = PlugIn.Resources.GetString("MobileSaveDialogTitle");
                                // The suggested name is the title plus .ipm; ValidateOptions has
                                // already rejected titles containing path separators, wildcards
                                // and the other reserved filename characters.
                                saveDialog.FileName = lOptions.Title + ".ipm";
                                if (saveDialog.ShowDialog() == DialogResult.OK)
                                {
                                    lOptions.LocalFile = saveDialog.FileName;
                                    // If the user cancels the save dialog, nothing is published,
                                    // but the finally block still deletes the temporary file and
                                    // thumbnail.
                                    base.DoPublish(lOptions);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // Exceptions are recorded as outcomes instead of propagating, so
                                // the finally block can show a single failure dialog.
                                lOutcomeManager.AddExceptioin(ex);     
                            }
                            finally
                            {
                                // Delete temporary file and thumbnail
                                if (lOptions != null)
                                {
                                    // The null checks matter because File.Delete throws on a null
                                    // path; a path whose file does not exist is not an error for
                                    // File.Delete.
                                    if (lOptions.TemporaryFile != null)
                                        File.Delete(lOptions.TemporaryFile);
                                    if (lOptions.ThumbnailLocation != null)
                                        File.Delete(lOptions.ThumbnailLocation);
                                }

                                //Check error
                                if (lOutcomeManager.HasErrorOutcomes())
                                {
                                    // A failure outcome naming the mobile publisher is pushed on
                                    // top of the recorded exceptions and shown in the outcome
                                    // dialog.
                                    FailedToPublishOutcome lFTPOutcome = new FailedToPublishOutcome(PlugIn.Resources.GetString("MobilePublisherType"));
                                    lOutcomeManager.PushOutcome(lFTPOutcome);
                                    lOutcomeDialog.ShowDialog(lFTPOutcome);
                                }
                            }
                        }
                        else
                        {
                            // The current status text is saved so it can be restored after a
                            // successful upload or after an error.
                            string lStatus = Application.StatusBarText;
                            try
                            {
                                    Autodesk.Catalyst.Components.Framework.Services.IdentityAndStorageService webService = GetAutodeskWebService();
                                    if (null != webService)
                                    {
                                        // Login is tried at most once, and its result is read back
                                        // from LoggedIn rather than from a return value; if the
                                        // user is still signed out, an error message is shown and
                                        // nothing is uploaded.
                                        if (false == webService.LoggedIn)
                                            webService.Login();
                                        if (false == webService.LoggedIn)
                                        {
                                            new Autodesk.Catalyst.UI.Controls.Dialog.ErrorMessageDialog(PlugIn.Resources.GetString("MobileInvalidInputTitle"), PlugIn.Resources.GetString("ErrorLoginToPublish")).ShowDialog(Application);
                                        }
                                        else
                                        {
                                            // On success the status text is restored here; on
                                            // failure the finally block restores it.
                                            PublishOnline(webService, lOptions);
                                            Application.StatusBarText = lStatus;
                                        }
                                    }
                            }
                            catch (System.Exception ex)
                            {
                                lOutcomeManager.AddExceptioin(ex);
                            }
                            finally
                            {
                                // Delete temporary file and thumbnail
                                if (lOptions != null)
                                {
                                    if (lOptions.TemporaryFile != null)
                                        File.Delete(lOptions.TemporaryFile);
                                    if (lOptions.ThumbnailLocation != null)
                                        File.Delete(lOptions.ThumbnailLocation);
                                }

                                //Check error
                                if (lOutcomeManager.HasErrorOutcomes())
                                {
                                    // On error the progress bar is hidden and the status text
                                    // restored, because PublishOnline may have stopped partway
                                    // through.
                                    Application.ControlManager.ProgressBar.Visible = false;
                                    Application.StatusBarText = lStatus;
                                    FailedToPublishOutcome lFTPOutcome = new FailedToPublishOutcome(PlugIn.Resources.GetString("MobilePublisherType"));
                                    lOutcomeManager.PushOutcome(lFTPOutcome);
                                    lOutcomeDialog.ShowDialog(lFTPOutcome);
                                }
                            }
                        }
                    }
                }
            }                      
        }
        #endregion // Command events
    }
}
