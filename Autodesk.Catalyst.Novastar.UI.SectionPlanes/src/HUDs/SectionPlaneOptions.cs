using System;
using System.Linq;
using System.Drawing;

using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Modifiers.Triad.Objects;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.Modifiers;
using Autodesk.Catalyst.UI.Common;
using Window = Autodesk.Catalyst.Components.OverlayControls.Windows.Window;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.HUDs
{
  /// <summary>
  /// This is the heads up display window when a section plane gets selected.
  /// </summary>
  public class SectionPlaneOptions : Window
  {
    #region Private Members

    /// <summary>
    /// Link to the FlipButton HUD
    /// </summary>
    private FlipButton mFlipButton;

    /// <summary>
    /// Link to the <see cref="SectionPlaneModifier"/>.
    /// </summary>
    private SectionPlaneModifier mSectionPlaneModifier;

    /// <summary>
    /// Flag indicating whether or not the <see cref="SectionPlaneOptions"/> is formally showing in the UI.
    /// </summary>
    private bool mIsShowing;

    #endregion

    #region Constructor/Destructor

    /// <summary>
    /// Constructs a new instance of the <see cref="SectionPlaneOptions"/>
    /// </summary>
    /// <param name="application">Catalyst <see cref="Application"/> that owns this <see cref="HeadsUpDisplay"/>.</param>
    /// <param name="document">Catalyst <see cref="Document"/> that will be displayed in the <see cref="Window"/> that will display the <see cref="HeadsUpDisplay"/>.</param>
    /// <param name="sectionPlaneModifier">Handle to the <see cref="SectionPlaneModifier"/>.</param>
    public SectionPlaneOptions(Application application, Document document, SectionPlaneModifier sectionPlaneModifier)
      : base(application)
    {
      // Window must be assigned before InitializeComponents, because setting Bounds there and
      // showing later both depend on the document's default window.
      Document = document;
      Window = document.DefaultWindow;
      mSectionPlaneModifier = sectionPlaneModifier;

      InitializeComponents();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Returns the current, strongly-typed pointer to the Document member.
    /// </summary>
    public ModelDocument ModelDocument
    {
      get { return Document as ModelDocument; }
    }

    public SectionPlaneModifier SectionPlaneModifier
    {
      get { return mSectionPlaneModifier; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Performs the layout for all controls in the heads up display.
    /// </summary>
    public void PerformLayout()
    {
      // First compute the center of the flip button
      var sectionPlane = mSectionPlaneModifier.SectionPlane;
      // The button sits 2% beyond the plane's radius along its U direction; with a radius of 100
      // the offset is 102 units from the plane's position.
      var percentOffset = 0.02;

      var basePlaneOffset = mSectionPlaneModifier.Plane.directionU * mSectionPlaneModifier.Radius * (1 + percentOffset);

      var sectionPlanePosition = sectionPlane.Position;

      var worldPoint = sectionPlanePosition + basePlaneOffset;
      var screenPoint = ModelDocument.DefaultModelWindow.WorldToDevice(worldPoint);

      // Screen coordinates are truncated to whole pixels. The point becomes the rectangle's
      // top-left corner, not its centre, so the button's corner touches the offset point.
      var centerOfFlipButton = new Point((int)screenPoint.x, (int)screenPoint.y);

      var bounds = Bounds;
      // Only the position changes; the size kept is the one taken from the flip button in
      // InitializeComponents.
      var newBounds = new Rectangle(centerOfFlipButton, new Size(bounds.Width, bounds.Height));

      // Translate the flip button to where we want it
      Bounds = newBounds;
    }

    /// <summary>
    /// Returns true if we can offer the options button.
    /// </summary>
    public bool OptionsButtonVisible
    {
      get
      {
        // The button is offered only when this modifier's component is selected.
        var itemsHit = Document.SelectionSet.Contains( new PathedObject( mSectionPlaneModifier.Component ) );

        if ( !itemsHit )
          return false;

        foreach ( var item in Document.SelectionSet )
        {
          // Any selected item other than a triad or section plane modifier component hides the
          // button, so mixed selections never offer the flip.
          if ( !( item.Object is TriadComponent ) && !( item.Object is SectionPlaneModifierComponent ) )
            return false;
        }
        return true;
      }
    }

    #endregion

    #region Override Methods

    /// <summary>
    /// Gets the rectangular bounds of this <see cref="HeadsUpDisplay"/>.
    /// </summary>
    public override Rectangle Bounds
    {
        get
        {
          return base.Bounds;
        }

        set
        {
          // The flip button is moved to the new corner but keeps its own size. mFlipButton is null
          // during the first assignment in InitializeComponents, hence the check.
          base.Bounds = value;

          // Translate all subcontrols by the difference in x and y
          if (mFlipButton != null)
            mFlipButton.Extents = new Rectangle(value.X, value.Y, mFlipButton.Extents.Width, mFlipButton.Extents.Height);
        }
    }

    #endregion

    #region Virtual Methods

    /// <summary>
    /// Get the HUD item in the window at the specified point.
    /// </summary>
    /// <returns>The HUD Item at the point.</returns>
    public override HeadsUpDisplayItem GetHitItem(Point point)
    {
      return HitTest(point);
    }

    /// <summary>
    /// Draws a <see cref="HeadsUpDisplay"/>.
    /// </summary>
    /// <param name="context">Object that provides the context for how the <see cref="HeadsUpDisplay"/> will be drawn,
    /// including Attributes and Display Scale.</param>
    public override void Draw(HeadsUpDisplayDrawContext context)
    {
      var modelContext = context as ModelHeadsUpDisplayDrawContext;
      if (modelContext != null)
      {
        PushDefaultAttributes(context);

        // Visibility is checked again on every draw, because the selection can change after Show
        // without hiding the display.
        if (mFlipButton != null && OptionsButtonVisible)
        {
          // The button is pushed as the hit-test item while it draws, so clicks on its pixels
          // resolve to it; push and pop must stay paired.
          modelContext.PushHitTestItem(mFlipButton);
          mFlipButton.Draw(modelContext);
          modelContext.PopHitTestItem();
        }

        PopDefaultAttributes(context);
      }
    }

    /// <summary>
    /// Specifies whether or not the <see cref="HeadsUpDisplay"/> is being shown in the UI.
    /// </summary>
    /// <returns>A Boolean value indicating whether or not the <see cref="HeadsUpDisplay"/> is being drawn.</returns>
    public override bool IsShowing()
    {
      return mIsShowing;
    }

    /// <summary>
    /// Shows the <see cref="HeadsUpDisplay"/> if it is not already showing
    /// and the options button can be offered.
    /// </summary>
    public override void Show()
    {
      if (IsShowing())
        return;

      if (!OptionsButtonVisible)
        return;

      // The display is added and laid out before handlers are attached, so the first frame is
      // already in place.
      Window.HeadsUpDisplays.Add(this);
      PerformLayout();
      mIsShowing = true;
      // Handlers are attached only while showing, and Hide removes them; Show returns early if
      // already showing, so they are never attached twice.
      Advise();
    }

    /// <summary>
    /// Hides the <see cref="HeadsUpDisplay"/> if it is showing.
    /// </summary>
    public override void Hide()
    {
      if (!IsShowing())
        return;

      Window.HeadsUpDisplays.Remove(this);
      mIsShowing = false;
      UnAdvise();
    }

    #endregion

    #region Private Methods

    private void InitializeComponents()
    {
      // The button is created before Bounds is set, so its extents seed the display's size.
      mFlipButton = new FlipButton( this );

      Bounds = new Rectangle(mFlipButton.Extents.X, mFlipButton.Extents.Y, mFlipButton.Extents.Width, mFlipButton.Extents.Height);
    }

    private void Advise()
    {
      var windowEvents = Application.EventManager.WindowEvents;
      windowEvents.OnWindowEventSizeChanged += windowEvents_OnWindowEventSizeChanged;

      // The camera event group is fetched by name and may be absent; in that case only window
      // resizes trigger relayout.
      var cameraEvents = Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
      if (cameraEvents != null)
        cameraEvents.OnCameraEventChange += cameraEvents_OnCameraEventChange;
    }

    private void UnAdvise()
    {
      var windowEvents = Application.EventManager.WindowEvents;
      windowEvents.OnWindowEventSizeChanged -= windowEvents_OnWindowEventSizeChanged;
      
      var cameraEvents = Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
      if (cameraEvents != null)
        cameraEvents.OnCameraEventChange -= cameraEvents_OnCameraEventChange;
    }

    #endregion

    #region Event handlers

    /// <summary>
    /// Moving the camera changes where the plane projects on screen, so the button is placed again.
    /// </summary>
    private void cameraEvents_OnCameraEventChange(CameraEventContext context)
    {
      PerformLayout();
    }

    /// <summary>
    /// Resizing changes the world-to-device mapping, so the button is placed again.
    /// </summary>
    void windowEvents_OnWindowEventSizeChanged(WindowEventContext ctx)
    {
      PerformLayout();
    }

    #endregion
  }
}
