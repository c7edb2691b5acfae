namespace Autodesk.Catalyst.UI.Common.Commands.Edit
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using Autodesk.Catalyst.Components.Controls.Objects;
  using Autodesk.Catalyst.Components.Core.Math;
  using Autodesk.Catalyst.Components.Core.Utility;
  using Autodesk.Catalyst.Components.Display.Attributes;
  using Autodesk.Catalyst.Components.Display.Common;
  using Autodesk.Catalyst.Components.Display.Geometry;
  using Autodesk.Catalyst.Components.Display.Renderer;
  using Autodesk.Catalyst.Components.Framework.Events;
  using Autodesk.Catalyst.Components.Framework.Objects;
  using Autodesk.Catalyst.Components.Interfaces.Storage;
  using Autodesk.Catalyst.Components.Model.Objects;
  using Autodesk.Catalyst.Components.Body.Selections;
  using Autodesk.Catalyst.Components.OverlayControls.Utils;

  /// <summary>
  /// Overlay marker for the select command. It draws a crosshair while not drawing and a filled
  /// rectangle with an outline while a drag is in progress.
  /// </summary>
  public class MarkerForSelectArea : MarkerForCommand
  {
    /// <summary>
    /// Both positions are client-window coordinates. Point.Empty (0,0) is treated as "not set" by
    /// ComputeSelectRectangle.
    /// </summary>
    private Point mInitialCursorPos = new Point();
    private Point mCurrentCursorPos = new Point();

    private bool mIsDrawing = false;
    

    /// <summary>
    /// Set the cursor position collected from user.
    /// </summary>
    public Point CursorPos
    {
      // Each new cursor position recomputes Bounds, so the rectangle always follows the latest
      // position.
      set 
      {
        mCurrentCursorPos = value;
        Bounds = ComputeSelectRectangle();
      }
    }

    /// <summary>
    /// Store the initial cursor position.
    /// </summary>
    public Point InitialCursorPos
    {
      set
      {
        // This does not update Bounds. The next CursorPos assignment picks up the new start point.
        mInitialCursorPos = value;
      }
    }

    public bool IsDrawing
    {
      get { return mIsDrawing; }
      set { mIsDrawing = value; }
    }

    /// <summary>
    /// Fill for a right-to-left drag; see GetDisplayList.
    /// </summary>
    Color mInclusiveSelectionColor = Color.FromArgb(64, Color.Yellow);
    public Color InclusiveSelectionColor
    {
      get { return mInclusiveSelectionColor; }
      set { mInclusiveSelectionColor = value; }
    }

    /// <summary>
    /// Fill for a left-to-right drag, including a drag with no horizontal movement.
    /// </summary>
    Color mExclusiveSelectionColor = Color.FromArgb(0x66, 0xFF, 0x80, 0x00);
    public Color ExclusiveSelectionColor
    {
      get { return mExclusiveSelectionColor; }
      set { mExclusiveSelectionColor = value; }
    }

    public MarkerForSelectArea(Application app) : base(app) { }

    /// <summary>
    /// Compute select rectangle based on the initial cursor position and current cursor position.
    /// </summary>
    /// <returns>The selection rectangle, or an empty rectangle if it is too small.</returns>
    public Rectangle ComputeSelectRectangle()
    {
      // A position of exactly (0,0) also counts as unset, so a drag that starts or ends at the
      // client origin yields no rectangle.
      if (mCurrentCursorPos == Point.Empty ||
          mInitialCursorPos == Point.Empty)
        {
          return Rectangle.Empty;
        }

      int PaintX = mInitialCursorPos.X;
      int PaintY = mInitialCursorPos.Y;
      // The +1 counts both end pixels. Example: initial (100,50) and current (40,80) give width 61
      // and height 31, and the checks below pick (40,50) as the top-left corner.
      int PaintWidth = Math.Abs(mInitialCursorPos.X - mCurrentCursorPos.X) + 1;
      int PaintHeight = Math.Abs(mInitialCursorPos.Y - mCurrentCursorPos.Y) + 1;

      // Only the width is checked. A drag less than 10 pixels wide gives no rectangle, even if it
      // is tall.
      if (PaintWidth < 10)
      {
        return Rectangle.Empty;
      }

      int X = PaintX;
      int Y = PaintY;
      if (PaintX > mCurrentCursorPos.X)
      {
        X = mCurrentCursorPos.X;
      }

      if (PaintY > mCurrentCursorPos.Y)
      {
        Y = mCurrentCursorPos.Y;
      }

      return new Rectangle(X, Y, PaintWidth, PaintHeight);
    }

    /// <summary>
    /// Construct display list used for rendering the crosshair or the selection area.
    /// </summary>
    /// <returns>A list of display list items</returns>
    protected override System.Collections.Generic.List<Components.Display.Renderer.DisplayListItem> GetDisplayList()
    {
      // This reads the live cursor rather than an event position, so Bounds is refreshed on every
      // redraw.
      Point CursorPosition = System.Windows.Forms.Cursor.Position;
      CursorPos = Window.MDIChild.PointToClientWindow(CursorPosition);

      List<DisplayListItem> DisplayList = new List<DisplayListItem>();

      StdMaterial material = new Components.Display.Common.StdMaterial(((StorageObject)Window.Document)._StorageProvider);
      material.DiffuseColor = this.mColor;
      material.AmbientColor = this.mColor;

      Color[] cols =
      {
        this.mColor
      };

      AppearanceAttribute appearance = new AppearanceAttribute(material);

      // The one attribute set is shared by the crosshair and both parts of the rectangle.
      Components.Display.Attributes.Attributes attr = new Components.Display.Attributes.Attributes(null);
      DepthLayerAttribute layerCrosshair = new DepthLayerAttribute(255);
      ViewPlacementAttribute placement = new ViewPlacementAttribute();
      ClipabilityAttribute clip = new ClipabilityAttribute(false);
      LongevityAttribute time = new LongevityAttribute(LongevityAttribute.Durations.shortTerm);
      attr.Add(layerCrosshair);
      attr.Add(appearance);
      attr.Add(placement);
      attr.Add(clip);
      attr.Add(time);

      if (!mIsDrawing)
      {
        DisplayListItem dli = new DisplayListItem(CreateCrossHair(Center, Math.Max(Window.ClientWindowRectangle.Width, Window.ClientWindowRectangle.Height), cols, false));
        dli.Attributes = attr;
        DisplayList.Add(dli);       
      }
      else
      {
        // The outline always uses this fixed colour. Only the fill depends on the drag direction.
        System.Drawing.Color selectionCol = System.Drawing.Color.FromArgb(128, 0, 240, 240);
        Color[] cols2 =
        {
          selectionCol
        };

        // Inner
        Lines geoInner = CreateRectangle(Bounds, cols2);
        DisplayListItem displayListItemInner = new DisplayListItem(geoInner);
        displayListItemInner.Attributes = attr;
        DisplayList.Add(displayListItemInner);

        // Outer
        Point3d outerP0 = new Point3d(Bounds.X, Bounds.Y, 0);
        Point3d outerP1 = new Point3d(Bounds.X, Bounds.Y + Bounds.Height, 0);
        Point3d outerP2 = new Point3d(Bounds.X + Bounds.Width, Bounds.Y + Bounds.Height, 0);
        Point3d outerP3 = new Point3d(Bounds.X + Bounds.Width, Bounds.Y, 0);

        Triangles geoOuter = Geometry.CreatePlane(((StorageObject)Window.Document)._StorageProvider, outerP0, outerP1, outerP2, outerP3);
        geoOuter.Normals = null;
        geoOuter.TextureCoordinates = null;
        // If the start X is greater than the current X (a right-to-left drag), the inclusive
        // colour is used. Otherwise the exclusive colour is used.
        if (mInitialCursorPos.X > mCurrentCursorPos.X)
        {
          geoOuter.Colors = new Color[] { InclusiveSelectionColor };
        }
        else 
        {
          geoOuter.Colors = new Color[] { ExclusiveSelectionColor };
        }

        DisplayListItem displayListItemOuter = new DisplayListItem(geoOuter);
        displayListItemOuter.Attributes = attr;
        DisplayList.Add(displayListItemOuter);
      }

      return DisplayList;
    }
  }

  /// <summary>
  /// Interactor for the select command. It shows the drag marker during area selection, shows a
  /// name tooltip on hover, and clears the selection on Esc.
  /// </summary>
  public class CommandSelectInteractor : Interactor
  {
    
    /// <summary>
    /// The last object that was displayed to the user on hover.
    /// </summary>
    private object mLastHoverTarget = null;
    private FullToolTip mToolTip = new FullToolTip();
    MarkerForSelectArea mMarkerForSelectArea = null;
    /// <summary>
    /// True between SelectAreaBegin and SelectAreaEnd.
    /// </summary>
    bool mbDrawing = false;

    public CommandSelectInteractor(Application application, Document document, Command command)
      : base(application, document, command)
    {
      mMarkerForSelectArea = new MarkerForSelectArea(application);
    }

    /// <summary>
    /// Must be balanced by UnAdvise. Calling it twice without UnAdvise attaches every handler
    /// twice, so each event would be handled twice.
    /// </summary>
    private void Advise()
    {
      Components.Framework.Events.SelectionEvents evt = ((Components.Framework.Events.SelectionEvents)Application.EventManager.SelectionEvents);
      evt.OnSelectionEventSelectAreaPermitted += new Autodesk.Catalyst.Components.Framework.Events.SelectAreaEventQueryContextHandler(selectionEvents_OnSelectionEventSelectAreaPermitted);
      evt.OnSelectionEventSelectAreaBegin += new Autodesk.Catalyst.Components.Framework.Events.SelectAreaEventContextHandler(selectionEvents_OnSelectionEventSelectAreaBegin);
      evt.OnSelectionEventSelectAreaEnd += new Autodesk.Catalyst.Components.Framework.Events.SelectAreaEventContextHandler(selectionEvents_OnSelectionEventSelectAreaEnd);
      evt.OnSelectionEventSelectAreaMove += new Autodesk.Catalyst.Components.Framework.Events.SelectAreaEventContextHandler(selectionEvents_OnSelectionEventSelectAreaMove);

      MouseEvents mouseEvents = Application.EventManager.MouseEvents;
      mouseEvents.OnMouseEventHoverBegin += new Autodesk.Catalyst.Components.Framework.Events.MouseEventContextHandler(MouseEvents_OnMouseEventHoverBegin);
      mouseEvents.OnMouseEventHoverEnd += new Autodesk.Catalyst.Components.Framework.Events.MouseEventContextHandler(MouseEvents_OnMouseEventHoverEnd);
    }


    private void UnAdvise()
    {
      Components.Framework.Events.SelectionEvents evt = ((Components.Framework.Events.SelectionEvents)Application.EventManager.SelectionEvents);
      // Removing with a freshly created delegate works because delegates compare equal by target
      // and method.
      evt.OnSelectionEventSelectAreaPermitted -= new Autodesk.Catalyst.Components.Framework.Events.SelectAreaEventQueryContextHandler(selectionEvents_OnSelectionEventSelectAreaPermitted);
      evt.OnSelectionEventSelectAreaBegin -= new Autodesk.Catalyst.Components.Framework.Events.SelectAreaEventContextHandler(selectionEvents_OnSelectionEventSelectAreaBegin);
      evt.OnSelectionEventSelectAreaEnd -= new Autodesk.Catalyst.Components.Framework.Events.SelectAreaEventContextHandler(selectionEvents_OnSelectionEventSelectAreaEnd);
      evt.OnSelectionEventSelectAreaMove -= new Autodesk.Catalyst.Components.Framework.Events.SelectAreaEventContextHandler(selectionEvents_OnSelectionEventSelectAreaMove);
      // Also hides the marker, so a drag interrupted by suspend or end leaves nothing on screen.
      mMarkerForSelectArea.Hide();

      MouseEvents mouseEvents = Application.EventManager.MouseEvents;
      mouseEvents.OnMouseEventHoverBegin -= new Autodesk.Catalyst.Components.Framework.Events.MouseEventContextHandler(MouseEvents_OnMouseEventHoverBegin);
      mouseEvents.OnMouseEventHoverEnd -= new Autodesk.Catalyst.Components.Framework.Events.MouseEventContextHandler(MouseEvents_OnMouseEventHoverEnd);
    }

    /// <summary>
    /// Called when the user mouse hover on an acceptable target.
    /// </summary>
    /// <param name="context"></param>
    void MouseEvents_OnMouseEventHoverBegin(MouseEventContext context)
    {
      ShowHoverNameTip(context.MouseEventArgs.Location);
    }

    /// <summary>
    /// Called when the user moves the mouse off of an acceptable target.
    /// </summary>
    /// <param name="context"></param>
    void MouseEvents_OnMouseEventHoverEnd(MouseEventContext context)
    {
    }

    /// <summary>
    /// This hides the toolTip and unregisters it for cleanup or reuse.
    /// </summary>
    private void HideHoverNameTip()
    {
      mToolTip.Close();
    }

    /// <summary>
    /// For a component instance that the mouse is currently hovering over, this will show the name of that component as a tip.
    /// </summary>
    /// <param name="cursor"></param>
    private void ShowHoverNameTip(System.Drawing.Point cursor)
    {
      Document document = Application.ActiveDocument;
      if (document == null) return;

      Components.Display.Common.PickItem pickItem = null;

      // The hovered object comes from the current pick selection.
      ModelSelection modelSelection = Application.EventManager.SelectionEvents.Select() as ModelSelection;
      if (modelSelection != null && !modelSelection.Empty)
      {
        pickItem = modelSelection.PickItem;
      } // if

      if (pickItem != null && pickItem.PathedObjectScoped != null)
      {
        PathedObject pathedObject = pickItem.PathedObjectScoped;

        // Reference comparison with mLastHoverTarget means the tooltip changes only when the
        // hovered instance changes. Hovering the same instance again does nothing.
        if (pathedObject != null && pathedObject.Object is ComponentInstance && mLastHoverTarget != pathedObject.Object)
        {
          mLastHoverTarget = pathedObject.Object;

          string name = ((ComponentInstance)pathedObject.Object).Child.Name;

          // Fall back to the instance name if the child is unnamed.

          if (string.IsNullOrEmpty(name))
          {
            name = ((ComponentInstance)pathedObject.Object).Name;
          } // if

          if (string.IsNullOrEmpty(name) == false)
          {
            mToolTip.Content = name;
            mToolTip.Show();
          }
          else
          {
            mToolTip.Close();
          }
        } // end if change of hover target
      }
      else
      {
        // We are no longer hovering in a valid location.
        // Close the tooltip so it can't leak.
        if (null != mLastHoverTarget)
        {
          // Closes only when an earlier target may have left a tooltip open.
          mToolTip.Close();
        } // if

        mLastHoverTarget = null;
      } // if not be hovering over a component instance
    } // ShowHoverNameTip(.)

    void selectionEvents_OnSelectionEventSelectAreaPermitted(SelectAreaEventQueryContext context)
    {
      // Grants permission only while interacting. Otherwise the flag is left as it was.
      if (IsInteracting)
      {
        context.IsPermitted = true;
      }
    }

    void selectionEvents_OnSelectionEventSelectAreaMove(SelectAreaEventContext context)
    {
      // The marker switches from crosshair to rectangle on the first move after Begin, not at
      // Begin itself.
      if (mbDrawing)
      {
        mMarkerForSelectArea.IsDrawing = mbDrawing;
      }
      // Redraws on every move so the marker's display list picks up the new cursor position.
      Application.ActiveDocument.Draw();
    }

    void selectionEvents_OnSelectionEventSelectAreaEnd(SelectAreaEventContext context)
    {
      mbDrawing = false;
      mMarkerForSelectArea.Hide();

      Application.ActiveDocument.Draw();
    }

    void selectionEvents_OnSelectionEventSelectAreaBegin(SelectAreaEventContext context)
    {
      mbDrawing = true;
      mMarkerForSelectArea.Show();
      // The rectangle is measured from this point until the drag ends.
      mMarkerForSelectArea.InitialCursorPos = context.MouseEventContext.MouseEventArgs.Location;
      Application.ActiveDocument.Draw();
    }

    /// <summary>
    /// Called when the command begins.
    /// </summary>
    public override void OnBegin()
    {
      SetDefaultCursor(System.Windows.Forms.Cursors.Default);
      // Subscriptions stay active from here until OnSuspend or OnEnd.
      Advise();
    } // OnBegin()

    /// <summary>
    /// Called when the command is suspended.
    /// </summary>
    public override void OnSuspend()
    {
      if (Document != null && Document.Manipulators != null)
      {
        // Suspend in-place component manipulators
        Document.Manipulators.SuspendManipulators();
      }

      // Hide the tooltip before suspending it, as we want to allow the context menu to be displayed.
      HideHoverNameTip();

      UnAdvise();
    } // OnSuspend()

    /// <summary>
    /// Called when the command is resumed.
    /// </summary>
    public override void OnResume()
    {
      if (Document != null && Document.Manipulators != null)
      {
        // Resume in-place component manipulators
        Document.Manipulators.ResumeManipulators();
      }

      Advise();
    } // OnResume()

    /// <summary>
    /// Called when the command ends.
    /// </summary>
    /// <param name="reason">Why the command ends.</param>
    public override void OnEnd(Interactor.ReasonsForEnding reason)
    {
      // Hide the tooltip before suspending it, as we want to allow the context menu to be displayed.
      HideHoverNameTip();

      // When suspended, OnSuspend has already unsubscribed. So only a non-suspended interactor
      // unsubscribes and clears manipulators here.
      if (!IsSuspended)
      {
        if (Document != null && Document.Manipulators != null)
        {
          // Clear in-place component manipulators
          Document.Manipulators.ClearManipulators();
        }

        UnAdvise();
      }
    } // OnEnd(.)

    /// <summary>
    /// Clears the selection when the Esc key is pressed.
    /// </summary>
    /// <param name="context"></param>
    protected override void keyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
    {
      // Only Esc acts. Other keys, and a null KeyEventArgs, are ignored.
      if (context.KeyEventArgs != null && context.KeyEventArgs.KeyCode == System.Windows.Forms.Keys.Escape)
      {
        if (Document != null && Document.SelectionSet != null)
        {
          Document.SelectionSet.Clear();
        }
      } // end if Escape key pressed        
    } // void keyboardEvents_OnKeyboardEventKeyDown(.)


    /// <summary>
    /// Called after the command has ended to determine if we want idle messages. Returns false if not.
    /// </summary>
    /// <returns></returns>
    public override bool DesireIdleEffects() { return true; } // DesireIdleEffects
  } // CommandSelectInteractor
}   
