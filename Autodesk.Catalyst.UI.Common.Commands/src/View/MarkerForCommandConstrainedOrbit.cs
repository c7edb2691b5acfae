using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.OverlayControls.Utils;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.UI.Common.Properties;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;


namespace Autodesk.Catalyst.UI.Common.Commands.View
{
  /// <summary>
  /// This marker determines the axis we are orienting around and provides hints for mouse movement.
  /// This one is responsible for the orbit marker.
  /// </summary>
  internal class MarkerForCommandConstrainedOrbit : MarkerForCommand
  {
    /// <summary>
    /// The screen space that correlates to the marker's center.
    /// </summary>
    private Point2d mScreenCenter = new Point2d();

    /// <summary>
    /// The radius to the surrounding ring.
    /// </summary>
    private float mInnerRadius;

    /// <summary>
    /// The radius to the outer end of the axis lines. In screen space terms.
    /// </summary>
    private float mOuterRadius;

    /// <summary>
    /// Constructor
    /// </summary>
    public MarkerForCommandConstrainedOrbit(Application app)
      : base(app)
    {
      // The fill behavior makes the marker a heads-up overlay rather than scene geometry.
      HeadsUpDisplayBehavior hudBehavior = new HeadsUpDisplayFillBehavior(this);
      Behavior = hudBehavior;
    }

    /// <summary>
    /// Crosshair display list creator.
    /// </summary>
    /// <returns>List of items to display in the renderer.</returns>
    protected override List<DisplayListItem> GetDisplayList()
    {
      Rectangle clientRect = Window.ClientWindowRectangle;

      // The smaller client dimension sizes the ring so the ring and its ticks fit inside both
      // width and height.
      int minimumDimension = (clientRect.Width < clientRect.Height) ? clientRect.Width
        : clientRect.Height;

      // The ring always centers on the client area; the value stored through Center is not read
      // here.
      mScreenCenter.x = clientRect.Width / 2.0;
      mScreenCenter.y = clientRect.Height / 2.0;

      // Example: a 900 x 600 client area gives an inner radius of 200 and an outer radius of 250,
      // so each axis tick is 50 pixels long outside the ring. minimumDimension * 5 is integer math
      // before the float divide.
      mInnerRadius = minimumDimension / 3f;
      mOuterRadius = minimumDimension * 5 / 12f;

      List<DisplayListItem> displayItems = new List<DisplayListItem>();

      StdMaterial stdMaterial = StdMaterial.Default;
      Color[] colorlist = new Color[] { mColor };

      Attribute appearanceAttribute = new AppearanceAttribute(stdMaterial);

      //attributes array controls how the renderer renders the color values
      Attributes attributes = new Attributes(null);
      // One attribute set is shared by every item, so changing it affects the ring, all four ticks
      // and the center cross together.
      Attribute depthAttrib = new DepthLayerAttribute(255);
      // The geometry below is built in client pixel coordinates, which is why the items use view
      // placement and no clipping.
      Attribute placement = new ViewPlacementAttribute();
      Attribute doNotClip = new ClipabilityAttribute(false);
      Attribute longevity = new LongevityAttribute(Autodesk.Catalyst.Components.Display.Attributes.LongevityAttribute.Durations.Persist);

      attributes.Add(depthAttrib);
      attributes.Add(appearanceAttribute);
      attributes.Add(placement);
      attributes.Add(doNotClip);
      attributes.Add(longevity);

      // A 48-segment circle in the screen plane, facing +Z, at the inner radius.
      Lines circle = Autodesk.Catalyst.Components.Display.Geometry.Geometry.CreateCircle(Window.Document._StorageProvider,
        new Point3d(mScreenCenter.x, mScreenCenter.y, 0), Vector3d.kAxisZ, mInnerRadius, 48) as Lines;
      // A single color entry is used for the whole ring and every line.
      circle.Colors = colorlist;

      DisplayListItem circleItem = new DisplayListItem(circle);
      circleItem.Attributes = attributes;
      displayItems.Add(circleItem);

      Lines lineLeft = CreateLineSegment(
        new Point2d(mScreenCenter.x - mOuterRadius, this.mScreenCenter.y),
        new Point2d(mScreenCenter.x - mInnerRadius, this.mScreenCenter.y),
        colorlist);
      circleItem = new DisplayListItem(lineLeft);
      circleItem.Attributes = attributes;
      displayItems.Add(circleItem);

      // Client y grows downward, so subtracting the radius places this tick above the center.
      Lines lineTop = CreateLineSegment(
        new Point2d(mScreenCenter.x, this.mScreenCenter.y - mInnerRadius),
        new Point2d(mScreenCenter.x, mScreenCenter.y - mOuterRadius), colorlist);
      circleItem = new DisplayListItem(lineTop);
      circleItem.Attributes = attributes;
      displayItems.Add(circleItem);

      Lines lineRight = CreateLineSegment(new Point2d(mScreenCenter.x + mInnerRadius, this.mScreenCenter.y),
        new Point2d(mScreenCenter.x + mOuterRadius, mScreenCenter.y), colorlist);
      circleItem = new DisplayListItem(lineRight);
      circleItem.Attributes = attributes;
      displayItems.Add(circleItem);

      Lines lineBottom = CreateLineSegment(
        new Point2d(mScreenCenter.x, this.mScreenCenter.y + mInnerRadius),
        new Point2d(mScreenCenter.x, this.mScreenCenter.y + mOuterRadius), colorlist);
      circleItem = new DisplayListItem(lineBottom);
      circleItem.Attributes = attributes;
      displayItems.Add(circleItem);

      // Each line is 20% of the inner ring, draw through it a bit
      Lines lineMarkerCenterH = CreateLineSegment(
        new Point2d(mScreenCenter.x - (mInnerRadius / 10), this.mScreenCenter.y),
        new Point2d(mScreenCenter.x + (mInnerRadius / 10), this.mScreenCenter.y), colorlist);

      // The center cross spans inner/10 on each side, 2 x 200 / 10 = 40 pixels for a 200 pixel
      // ring, which is 20% of the radius.
      circleItem = new DisplayListItem(lineMarkerCenterH);
      circleItem.Attributes = attributes;
      displayItems.Add(circleItem);

      Lines lineMarkerCenterV = CreateLineSegment(
        new Point2d(mScreenCenter.x, this.mScreenCenter.y - (mInnerRadius / 10)),
        new Point2d(mScreenCenter.x, this.mScreenCenter.y + (mInnerRadius / 10)), colorlist);

      circleItem = new DisplayListItem(lineMarkerCenterV);
      circleItem.Attributes = attributes;
      displayItems.Add(circleItem);

      return displayItems;
    }
    /// <summary>
    /// Accessor to set the center position of where we want our reticle or point of focus to be in screen space.
    /// </summary>
    public override Point Center
    {
      set
      {
        // The bounds always cover the whole client window so the ring and its axis lines
        // stay visible regardless of the requested center.
        if (null != Window)
          Bounds = Window.ClientWindowRectangle;

       mCenterPosition = value;
      }
    }

    /// <summary>
    /// Accessor to the calculated screen center.
    /// </summary>
    internal Point2d ScreenCenter
    {
      // These accessors return values from the latest GetDisplayList call; they are zero until the
      // display list is first built and change when the window is resized and rebuilt.
      get { return mScreenCenter; }
    }
      /// <summary>
    /// Accessor to inner radius
    /// </summary>
    internal float InnerRadius
    {
      get{return mInnerRadius;}
    }
    /// <summary>
    /// Accessor to outer radius
    /// </summary>
    internal float OuterRadius
    {
      get { return mOuterRadius; }
    }
  }
}
