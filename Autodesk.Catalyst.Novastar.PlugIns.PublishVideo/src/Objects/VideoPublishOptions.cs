/*
 * Holds the settings one video publish run reads: output file, format, destination, quality, frame
 * size, compressor settings and viewer and annotation flags. CommandPublishVideo creates a fresh
 * instance for each run and rewrites FileName on it.
 */
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.Objects
{
  public enum VideoQuality
  {
    Low,
    Medium,
    High
  }

  public enum VideoType
  {
    /// <summary>
    /// Unknown is the default value, so a new options object has no format until one is set. The
    /// command's format switches give empty strings for it.
    /// </summary>
    Unknown,
    AVI,
    WMV,
    MP4
  }
  
  public enum LocationType
  {
    /// <summary>
    /// Local is the default destination for new options.
    /// </summary>
    Local,
    Facebook,
    YouTube
  }

  public class VideoPublishOptions : PublishOptions
  {
    private string mFileName;
    /// <summary>
    /// Defaults to true, so cloud uploads keep the output file unless this is turned off.
    /// </summary>
    private bool mDisplayFileInViewer = true;
    private bool mScaleAnnotations;
    private bool mbUsePublishArea;
    private VideoType mVideoType;
    private LocationType mLocationType;
    private VideoQuality mVideoQuality;
    public string FileName
    {
      get { return mFileName; }
      set { mFileName = value; }
    }
    public bool DisplayFileInViewer
    {
      get { return mDisplayFileInViewer; }
      set { mDisplayFileInViewer = value; }
    }
    public int VideoWidth
    {
      get { return mVideoWidth; }
      set { mVideoWidth = value; }
    }
    public int VideoHeight
    {
      get { return mVideoHeight; }
      set { mVideoHeight = value; }
    }
    /// <summary>
    /// Returns a copy of the struct; to change a field, read it, modify the copy and assign it
    /// back.
    /// </summary>
    public COMPRESSORVARS CompressorVars
    {
      get { return mCompressorVars; }
      set { mCompressorVars = value; }
    }
    public bool ScaleAnnotations
    {
      get { return mScaleAnnotations; }
      set { mScaleAnnotations = value; }
    }
    public bool UsePublishArea
    {
      get { return mbUsePublishArea; }
      set { mbUsePublishArea = value; }
    }
    public VideoType VideoType
    {
      get { return mVideoType;  }
      set { mVideoType = value;  }
    }
    public LocationType LocationType
    {
      get { return mLocationType; }
      set { mLocationType = value; }
    }
    public VideoQuality VideoQuality
    {
      get { return mVideoQuality; }
      set { mVideoQuality = value; }
    }

    /// <summary>
    /// New options default to a 640 by 480 frame.
    /// </summary>
    private int mVideoWidth = 640;
    private int mVideoHeight = 480;
    private COMPRESSORVARS mCompressorVars = new COMPRESSORVARS();
  }
}
