namespace Autodesk.Catalyst.UI.Common.UI
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Threading;
  using System.Windows.Forms;

  /// <summary>
  /// Splash screen class.
  /// </summary>
  public class Splash : Form
  {
    //
    // fields
    #region Fields

    private IContainer components;

    private PictureBox mPictureBox;

    /// <summary>
    /// Set on the splash thread in OnLoad. ShowSplash polls it to block until the form is up.
    /// </summary>
    public static bool mSplashLoaded;

    /// <summary>
    /// Set by HideSplash from any thread. The splash timer polls it, so the form is closed on the
    /// thread that created it.
    /// </summary>
    public static bool mSplashQuit;

    public static Autodesk.Catalyst.UI.Common.UI.Splash mSplashScreen;

    public static Thread mSplashThread;

    private System.Windows.Forms.Timer mTimer;

    private static Image mSplashImage;
    #endregion

    //
    // methods
    #region Dispose

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion
    #region InitializeComponent

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.mPictureBox = new PictureBox();
      ((ISupportInitialize)(this.mPictureBox)).BeginInit();
      this.SuspendLayout();

      this.mPictureBox.Location = new Point(12, 12);
      this.mPictureBox.Name = "mPictureBox";
      this.mPictureBox.Size = new Size(754, 242);
      this.mPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
      this.mPictureBox.TabIndex = 0;
      this.mPictureBox.TabStop = false;
      this.mPictureBox.WaitOnLoad = true;

      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackColor = Color.DimGray;
      this.ClientSize = new Size(778, 266);
      this.Controls.Add(this.mPictureBox); 
      this.DoubleBuffered = true;
      this.FormBorderStyle = FormBorderStyle.None;
      this.Name = "Splash";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "Splash";
      this.TransparencyKey = Color.DimGray;
      ((ISupportInitialize)(this.mPictureBox)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="Splash"/> class.
    /// </summary>
    public Splash()
    {
      // initialize and start the timer
      this.InitializeComponent();
      //
      this.mTimer = new System.Windows.Forms.Timer();
      this.mTimer.Tick += new EventHandler(this.mTimer_Tick);
      // Polls every 100 ms, so the splash closes about one tick after HideSplash.
      this.mTimer.Interval = 100;
      this.mTimer.Start();
    }
    #region mTimer_Tick

    /// <summary>
    /// Occurs when the timer has elapsed
    /// </summary>
    /// <param name="sender">Parent object</param>
    /// <param name="e">The event arguments</param>
    private void mTimer_Tick(object sender, EventArgs e)
    {
      if (mSplashQuit)
      {
        this.mTimer.Stop();
        this.Close();
      }
    }
    #endregion
    #region OnLoad

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Form.Load"/> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
    protected override void OnLoad(EventArgs e)
    {
      // set the indicator that we're loaded
      base.OnLoad(e);
      mSplashLoaded = true;
    }
    #endregion
    #region OnShow

    /// <summary>
    /// Called when showing.
    /// </summary>
    private static void OnShow()
    {
      // instantiate a new splash
      // set the image of the mainPicture
      // and run the form in the background
      mSplashScreen = new Splash();
      mSplashScreen.mPictureBox.Image = mSplashImage;
      // Runs a message loop on the splash thread until the form closes.
      System.Windows.Forms.Application.Run(mSplashScreen);
    }
    #endregion
    #region ShowSplash

    /// <summary>
    /// Shows the splash screen
    /// </summary>
    /// <param name="splashImage">The splash image.</param>
    public static void ShowSplash(Image splashImage)
    {
      // exit if there is no splash to show
      // if the instance
      //   intialize the image to show
      //   thread the splash
      //   have the thread sleep until the splash is loaded
      if (null == splashImage)
      {
        // A null image shows no splash, and HideSplash then only sets the flag.
        return;
      }

      // Only the first call starts a thread. Later calls do nothing once mSplashScreen is set.
      if (null == mSplashScreen)
      {
        mSplashImage = splashImage;
        mSplashThread = new Thread(OnShow);
        // A background thread cannot keep the process alive. Windows Forms requires the STA
        // apartment set below.
        mSplashThread.IsBackground = true;
        mSplashThread.SetApartmentState(ApartmentState.STA);
        mSplashThread.Start(); 

        do
        {
          // Blocks the caller in 500 ms steps until OnLoad runs, so ShowSplash returns no sooner
          // than 500 ms after starting the thread.
          Thread.Sleep(500);
        }
        while (!mSplashLoaded);
      }
    }
    #endregion
    #region HideSplash

    /// <summary>
    /// Hide the splash form
    /// </summary>
    public static void HideSplash()
    {
      mSplashQuit = true;
    }
    #endregion
  }
}
