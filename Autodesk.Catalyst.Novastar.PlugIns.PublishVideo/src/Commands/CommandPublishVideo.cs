/*
 * Runs the publish-video command. It shows the common publish dialog with a video option panel,
 * settles on an output file, has the base command publish it and, for YouTube or Facebook, uploads
 * the result. Control goes OnExecute, then Login (a save-file prompt for local output, a service
 * sign-in for cloud), then RedirectFileName, which moves cloud output into the temporary-file
 * directory, then DoPublish, the upload and an optional viewer launch. Failures collect in the
 * outcome manager singleton, which is cleared when each run starts and checked at its end.
 * Application commands are suspended only after login succeeds.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Publish.Commands;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.UI;
using Autodesk.Catalyst.UI.Controls.Dialog;
using System;
using System.Diagnostics;
using System.IO;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.Commands
{
  /// <summary>
  /// Video publish command; the base class supplies DoPublish, UserName, ActiveDocument and
  /// ActiveStoryboard, which are used here.
  /// </summary>
  public class CommandPublishVideo : CommandPublish
  {
    /// <summary>
    /// Created once per command instance and handed out by the Publisher override.
    /// </summary>
    private VideoPublisher mVideoPublisher = null;
    /// <summary>
    /// The same settings cache is given to every option panel this command creates, so it outlives
    /// a single run.
    /// </summary>
    private CachedSettings mSettings = null;

    public CommandPublishVideo(Application application)
      : base(application)
    {
      this.mVideoPublisher = new VideoPublisher(this.Application);
      this.mSettings = new CachedSettings();
    }

    public override string UniqueIdentifier
    {
      get { return PlugIn.Globals.CommandPublishAVI; }
    }
    public override Publisher Publisher
    {
      get { return mVideoPublisher; }
    }

    protected override void OnExecute()
    {
      var outcomeManager = Autodesk.Catalyst.Components.Interfaces.Outcomes.OutcomeManager.Instance;
      // Clearing first means HasErrorOutcomes at the end reflects only this run.
      outcomeManager.ClearOutcomes();

      OutcomeDialog outcomeDlg = new OutcomeDialog();
      outcomeDlg.HelpTopic = "LINK_ID_PUBLISHAVI.htm";

      VideoPublishOptions options = new VideoPublishOptions();
      CommonPublishDialog commonPublishDialog = new CommonPublishDialog(options);
      commonPublishDialog.Text = Properties.Resources.PublishDialogTitle;
      commonPublishDialog.PublisherImage = Properties.Resources.PublishAnimation.ToBitmap();
      commonPublishDialog.SetOptionPanel(new UI.VideoOptionPanel(), mSettings);
      commonPublishDialog.SnapshotOptionEnabled = false;
      commonPublishDialog.OnShowHelp += new EventHandler(mCommonPublishDialog_OnShowHelp);
      
      if (System.Windows.Forms.DialogResult.OK == commonPublishDialog.ShowDialog(Application.MDIParent.Window))
      {
        // A cancelled save dialog, a failed or cancelled sign-in, or an unlisted location type
        // returns here, before SuspendAll, so no ResumeAll is owed.
        if (!Login(options, outcomeDlg)) { return; }

        // Must follow Login: for local output Login has already set FileName, while for cloud
        // output this rewrites it into the temporary directory.
        RedirectFileName(options);

        Application.CommandManager.SuspendAll();

        try
        {
          // UserName gets the format text for the chosen type; VideoType.Unknown gives an empty
          // string.
          base.UserName = GetVideoType(options.VideoType);
          DoPublish(options);
          
          bool uploadResult = false;
          switch (options.LocationType)
          {
            case LocationType.YouTube:
              // YouTube upload exceptions reach the catch below, while Facebook ones are caught
              // inside UploadToFacebook and only make the result false.
              uploadResult = UploadToYouTube(options);
              break;
            case LocationType.Facebook:
              uploadResult = UploadToFacebook(options);
              break;
            // Local output needs no upload and counts as success.
            default:
              uploadResult = true;
              break;
          }

          // For cloud output the file survives the upload only when DisplayFileInViewer is true,
          // because the upload helpers delete it otherwise.
          if (uploadResult && options.DisplayFileInViewer)
          {
            try
            {
              // A failed viewer launch is swallowed and is not recorded as a publish error.
              Process.Start(options.FileName);
            }
            catch (System.Exception)
            {
            }
          }
        }
        catch (Exception e)
        {
          outcomeManager.AddExceptioin(e);
        }

        // Any error outcome, whether from the catch above or from UploadToFacebook, adds one
        // failure outcome naming the video format and shows it in the dialog.
        if (outcomeManager.HasErrorOutcomes())
        {
          string videoTypeString = GetVideoType(options.VideoType);
          FailedToPublishOutcome outcome = new FailedToPublishOutcome(videoTypeString);
          outcomeManager.PushOutcome(outcome);
          outcomeDlg.ShowDialog(outcome);
        }

        // Runs after the catch, so commands are resumed whether or not publishing threw.
        Application.CommandManager.ResumeAll();
      }
    }

    public override bool Enabled
    {
      // Publishing is offered only while a document is open.
      get { return (null != Application.ActiveDocument); }
    }

    private void mCommonPublishDialog_OnShowHelp(object sender, EventArgs e)
    {
      Application.ServiceManager.OnlineHelpService.ShowHelp("LINK_ID_PUBLISHAVI.htm");
    }

    #region Convenience Methods
    /// <summary>
    /// Reports the file as in use when it cannot be opened for read-write; any exception, including
    /// access denied, counts. OpenOrCreate would create a missing file, but LoginLocal calls this
    /// only after File.Exists.
    /// </summary>
    private bool FileInUse(string filename)
    {
      bool result = false;
      try
      {
        using (FileStream fStream = new FileStream(filename, FileMode.OpenOrCreate))
        {
          fStream.Close();
        }
      }
      catch
      {
        result = true;
      }
      return result;
    }

    private bool FileReadOnly(string filename)
    {
      FileInfo fileInfo = new FileInfo(filename);
      return fileInfo.IsReadOnly;
    }

    /// <summary>
    /// Builds a base name with no extension from the document display name or the storyboard name,
    /// or an empty string for Area content, then strips special characters. Null options give null.
    /// </summary>
    private string GetDefaultFilename(VideoPublishOptions options)
    {
      if (null == options) { return null; }

      string filename = string.Empty;
      switch (options.PublishContent)
      {
        case Novastar.UI.Publish.Objects.ContentType.Document:
          filename = ActiveDocument.DisplayName;
          break;
        case Novastar.UI.Publish.Objects.ContentType.Storyboard:
          filename = ActiveStoryboard.Name;
          break;
        case Novastar.UI.Publish.Objects.ContentType.Area:
        default:
          break;
      }

      filename = StringUtil.RemoveSpecialCharacters(filename);
      return filename;
    }

    /// <summary>
    /// Builds a SaveFileDialog filter of the form description|pattern; Unknown yields an empty
    /// filter.
    /// </summary>
    private string ConfigVideoFilter(VideoType type)
    {
      string videoFilter = string.Empty;
      switch (type)
      {
        case VideoType.AVI:
          videoFilter  = Statics.AViFileFilterDescription + "|" + Statics.AVIFileFilterExtension;
          break;
        case VideoType.WMV:
          videoFilter = Statics.WMVFileFilterDescription + "|" + Statics.WMVFileFilterExtension;
          break;
        case VideoType.MP4:
          videoFilter = Statics.MP4FileFilterDescription + "|" + Statics.MP4FileFilterExtension;
          break;
      }
      return videoFilter;
    }

    /// <summary>
    /// Appends the type's extension unless the name already ends with it, compared ignoring case.
    /// For example, 'clip.mp4' published as AVI keeps '.mp4' and gets the AVI extension added after
    /// it. Unknown leaves any name unchanged, because its extension is empty.
    /// </summary>
    private string ConfigFileName(VideoType type, string filename)
    {
      string resultName = filename;
      string extName = string.Empty;
      switch (type)
      {
        case VideoType.AVI:
          extName = Statics.AVI;
          break;
        case VideoType.WMV:
          extName = Statics.WMV;
          break;
        case VideoType.MP4:
          extName = Statics.MP4;
          break;
      }
      if (string.Compare(extName, Path.GetExtension(filename), true) != 0)
      {
        resultName += extName;
      }
      return resultName;
    }

    /// <summary>
    /// Only cloud destinations are redirected; the name chosen in LoginLocal stays as it is.
    /// </summary>
    private void RedirectFileName(VideoPublishOptions options)
    {
      //Note: When publishing to youtube or facebook, we should change the directory of file name to temporary directory
      if (LocationType.Local == options.LocationType) { return; }

      //Get the directory of the temporary file
      string temporaryFilename = TemporaryFile.Acquire();
      // Only the directory of the acquired temporary path is used; the acquired file name is
      // discarded.
      string directory = Path.GetDirectoryName(temporaryFilename);
      // An empty name becomes the default base name plus the type's extension, for example the
      // document's display name for Document content.
      if (string.IsNullOrEmpty(options.FileName)) { options.FileName = ConfigFileName(options.VideoType, GetDefaultFilename(options)); }
      // If FileName is already rooted, Path.Combine returns it unchanged and the temporary
      // directory is not applied.
      options.FileName = Path.Combine(directory, options.FileName);

      // Deletes any existing file at that path before publishing.
      TryToDeleteTempFile(File.Exists(options.FileName), options.FileName);
    }

    /// <summary>
    /// Maps the type to the format text used for UserName and the failure outcome; Unknown maps to
    /// an empty string.
    /// </summary>
    private string GetVideoType(VideoType type)
    {
      string videoType = string.Empty;
      switch (type)
      {
        case VideoType.AVI:
          videoType = Statics.AVIFormat;
          break;
        case VideoType.WMV:
          videoType = Statics.WMVFormat;
          break;
        case VideoType.MP4:
          videoType = Statics.MP4Format;
          break;
      }
      return videoType;
    }
    #endregion

    #region cloud service
    /// <summary>
    /// Returns false when no YouTube service is registered. The finally block deletes the file even
    /// if PubFile throws, unless it is to be shown in the viewer.
    /// </summary>
    private bool UploadToYouTube(VideoPublishOptions options)
    {
      bool result = false;
      Autodesk.Catalyst.PlugIns.YouTubeWebServices.Services.YouTubeWebServices youtubeService =
           Application.ServiceManager.GetService(Autodesk.Catalyst.PlugIns.YouTubeWebServices.Services.YouTubeWebServices.YouTubeWebServiceType)
            as Autodesk.Catalyst.PlugIns.YouTubeWebServices.Services.YouTubeWebServices;
      if (null != youtubeService)
      {
        try
        {
          result = youtubeService.PubFile(options.FileName, true);
        }
        finally
        {
          TryToDeleteTempFile(!options.DisplayFileInViewer, options.FileName);
        }
      }
      return result;
    }
    private bool UploadToFacebook(VideoPublishOptions options)
    {
      bool result = false;

      // AVI is kept for VideoType.Unknown, since the switch below has no default case.
      Autodesk.Catalyst.PlugIns.FacebookWebServices.Services.FacebookWebServices.SupportedVideoFormat facebookFormat = Autodesk.Catalyst.PlugIns.FacebookWebServices.Services.FacebookWebServices.SupportedVideoFormat.AVI;
      switch (options.VideoType)
      {
        case VideoType.AVI:
          facebookFormat = Autodesk.Catalyst.PlugIns.FacebookWebServices.Services.FacebookWebServices.SupportedVideoFormat.AVI;
          break;
        case VideoType.WMV:
          facebookFormat = Autodesk.Catalyst.PlugIns.FacebookWebServices.Services.FacebookWebServices.SupportedVideoFormat.WMV;
          break;
        case VideoType.MP4:
          facebookFormat = Autodesk.Catalyst.PlugIns.FacebookWebServices.Services.FacebookWebServices.SupportedVideoFormat.MP4;
          break;
      }

      Autodesk.Catalyst.PlugIns.FacebookWebServices.Services.FacebookWebServices facebookService =
        Application.ServiceManager.GetService(Autodesk.Catalyst.PlugIns.FacebookWebServices.Services.FacebookWebServices.FacebookWebServiceType)
        as Autodesk.Catalyst.PlugIns.FacebookWebServices.Services.FacebookWebServices;

      if (null != facebookService)
      {
        try
        {
          // Upload exceptions are recorded as error outcomes here, and the result stays false.
          result = facebookService.UploadVideo(options.FileName, facebookFormat, true);
        }
        catch (Exception e)
        {
          Autodesk.Catalyst.Components.Interfaces.Outcomes.OutcomeManager.Instance.AddExceptioin(e);
        }
        finally
        {
          // Same delete rule as the YouTube upload: the file is kept only for the viewer.
          TryToDeleteTempFile(!options.DisplayFileInViewer, options.FileName);
        }
      }
      return result;
    }
    #endregion

    #region Login
    /// <summary>
    /// Location types not listed leave the result false, which ends the command.
    /// </summary>
    private bool Login(VideoPublishOptions options, OutcomeDialog outcomeDialog)
    {
      bool result = false;
      switch (options.LocationType)
      {
        case LocationType.Local: 
          result = LoginLocal(options, outcomeDialog);
          break;
        case LocationType.Facebook: 
          result = LoginFacebook();
          break;
        case LocationType.YouTube:  
          result = LoginYouTube();
          break;
      }
      return result;
    }

    /// <summary>
    /// Reopens the save dialog until the user cancels, which returns false, or picks a name that
    /// passes the length, read-only and in-use checks. Each failed check shows an outcome before
    /// the dialog reopens.
    /// </summary>
    private bool LoginLocal(VideoPublishOptions options, OutcomeDialog outcomeDialog)
    {
      System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
      saveFileDialog.Filter = ConfigVideoFilter(options.VideoType);
      saveFileDialog.Title = Properties.Resources.PublishDialogTitle;
      saveFileDialog.FileName = GetDefaultFilename(options);
      saveFileDialog.RestoreDirectory = true;

      while (true)
      {
        if (System.Windows.Forms.DialogResult.OK != saveFileDialog.ShowDialog()) { return false; }

        bool showOutcomeDialog = false;
        try
        {
          // Lengths are checked on the name after the extension is added, so a name at the limit
          // can fail once ConfigFileName appends one.
          string filename = ConfigFileName(options.VideoType, saveFileDialog.FileName);
          if (filename.Length > Statics.FilenameMaxLength) { showOutcomeDialog = true; }
          else
          {
            string directory = Path.GetDirectoryName(filename);
            if (directory.Length > Statics.PathMaxLength) { showOutcomeDialog = true; }
          }
        }
        catch (PathTooLongException) { showOutcomeDialog = true; }

        // Path-length failures, including a PathTooLongException, reset the suggested name to the
        // default before retrying; read-only and in-use failures keep the user's name.
        if (showOutcomeDialog)
        {
          PathTooLongOutcome pathTooLongOutcome = new PathTooLongOutcome();
          outcomeDialog.ShowDialog(pathTooLongOutcome);
          saveFileDialog.FileName = GetDefaultFilename(options);
          continue;
        }

        // These checks use the name as typed in the dialog, before the extension is added.
        if (File.Exists(saveFileDialog.FileName))
        {
          if (FileReadOnly(saveFileDialog.FileName))
          {
            FileReadOnlyOutcome fileReadOnlyOutcome = new FileReadOnlyOutcome(saveFileDialog.FileName);
            outcomeDialog.ShowDialog(fileReadOnlyOutcome);
            continue;
          }
          else if (FileInUse(saveFileDialog.FileName))
          {
            FileInUsedOutcome fileInUsedOutcome = new FileInUsedOutcome(saveFileDialog.FileName);
            outcomeDialog.ShowDialog(fileInUsedOutcome);
            continue;
          }
        }
        break;
      }

      // Only here is the chosen name, with its extension, stored on the options.
      options.FileName = ConfigFileName(options.VideoType, saveFileDialog.FileName);
      return true;
    }

    /// <summary>
    /// Repeats the service login until the service reports logged in or the user cancels. A missing
    /// service or a cancelled login returns false.
    /// </summary>
    private bool LoginYouTube()
    {
      Autodesk.Catalyst.PlugIns.YouTubeWebServices.Services.YouTubeWebServices youtubeService =
           Application.ServiceManager.GetService(Autodesk.Catalyst.PlugIns.YouTubeWebServices.Services.YouTubeWebServices.YouTubeWebServiceType)
            as Autodesk.Catalyst.PlugIns.YouTubeWebServices.Services.YouTubeWebServices;

      if (null != youtubeService)
      {
        while (!youtubeService.LoggedIn)
        {
          youtubeService.Login();
          if (youtubeService.LoginCancelled) { break; }
        }
      }
      return null != youtubeService && youtubeService.LoggedIn;
    }

    /// <summary>
    /// Same loop as LoginYouTube, run against the Facebook service.
    /// </summary>
    private bool LoginFacebook()
    {
      Autodesk.Catalyst.PlugIns.FacebookWebServices.Services.FacebookWebServices facebookService =
            Application.ServiceManager.GetService(Autodesk.Catalyst.PlugIns.FacebookWebServices.Services.FacebookWebServices.FacebookWebServiceType)
            as Autodesk.Catalyst.PlugIns.FacebookWebServices.Services.FacebookWebServices;

      if (null != facebookService)
      {
        while (!facebookService.LoggedIn)
        {
          facebookService.Login();
          if (facebookService.LoginCancelled) { break; }
        }
      }

      return null != facebookService && facebookService.LoggedIn;
    }
    #endregion

    /// <summary>
    /// Deletes only when asked to and when a name is present. File.Delete does nothing for a
    /// missing file but throws for a read-only or locked one.
    /// </summary>
    private void TryToDeleteTempFile(bool needDeletion, string filename)
    {
      if (!needDeletion || string.IsNullOrEmpty(filename)) { return;  }
      File.Delete(filename);
    }
  }
}
