/*
 * Draws a small duration icon for one sequence entry in a heads up display and holds a numeric
 * duration for it. The number and the icon state change separately. OverrideValue replaces the
 * number and raises ValueChanged without touching State. ApplyOverrideValue and
 * RemoveOverrideValue switch State, and its setter reloads the sprite through ResetDuration only
 * when the state actually changes. Draw recomputes the sprite position from Extents on every call,
 * and mouse input selects the owning entry control and opens a context menu built around this
 * control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Contexts;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls
{
   public class DurationControl : Autodesk.Catalyst.Components.OverlayControls.Controls.Control
   {
      /// <summary>
      /// mOldValue keeps the value from before the latest OverrideValue call; the constructor sets
      /// both fields to its duration argument.
      /// </summary>
      private double mOldValue;
      private double mCurrentValue;

      private DurationState mState;

      private ImageSprite mDurationSprite;

      private SequenceEntryControl mSequenceEntryControl;

      private Margins mPadding = new Margins(3, 2, 4, 2);

      public DurationControl(HeadsUpDisplay headsUpDisplay, SequenceEntryControl control, double duration) :base(headsUpDisplay)
      {
         mOldValue = duration;
         mCurrentValue = duration;
         mSequenceEntryControl = control;

         // Loads the sprite for whatever state mState starts with, so PerformLayout and Draw have
         // a sprite from construction on.
         ResetDuration();
      }

      public SequenceEntryControl SequenceEntryControl
      {
         get { return mSequenceEntryControl; }
      }

      public Margins Padding
      {
         get { return mPadding; }
         set { mPadding = value; }
      }

      public double Value
      {
         get { return mCurrentValue; }
      }

      public DurationState State
      {
         get { return mState; }
         private set
         {
            // Comparing first avoids rebuilding the sprite when the state is set to the value it
            // already holds.
            if (mState != value)
            {
               mState = value;
               ResetDuration();
            }
         }
      }

      /// <summary>
      /// Example: with Value 2.0, OverrideValue(3.5) leaves mOldValue at 2.0 and Value at 3.5 and
      /// then notifies listeners. State and the icon stay the same until ApplyOverrideValue is
      /// called.
      /// </summary>
      public void OverrideValue(double newValue)
      {
         mOldValue = Value;
         mCurrentValue = newValue;
         FireValueChanged();
      }

      public void ApplyOverrideValue()
      {
         State = DurationState.Overridden;
      }

      public void RemoveOverrideValue()
      {
         State = DurationState.Normal;
      }

      public virtual void PerformLayout()
      {
         // Keeps the sprite's own size and moves its corner to the control's corner plus the left
         // and top padding; with Extents.X 100 and Padding.Left 3 the sprite's X is 103.
         mDurationSprite.Extents = new Rectangle(Extents.X+Padding.Left, 
                                                 Extents.Y+Padding.Top, 
                                                 mDurationSprite.Extents.Width, 
                                                 mDurationSprite.Extents.Height);
      }

      public override bool IsSelectable
      {
         get { return false; }
      }

      /// <summary>
      /// Called to layout the control, and then draw it.
      /// </summary>
      /// <param name="context">The heads up display drawing context.</param>
      public override void Draw(HeadsUpDisplayDrawContext context)
      {
         // Layout runs before drawing so the sprite follows the current Extents.
         PerformLayout();

         base.Draw(context);

         ModelHeadsUpDisplayDrawContext mContext = context as ModelHeadsUpDisplayDrawContext;
         if (mContext != null)
         {
            // Opacity is forced to fully opaque only for the sprite and is popped afterward so it
            // does not carry over to later drawing; other context types get only the base images.
            mContext.PushAttribute(OpacityAttribute.AbsoluteOpaque);
            mContext.Draw(mDurationSprite);
            mContext.PopAttribute();
         }
      }

      public override void OnMouseEventClick(MouseEventContext context)
      {
         base.OnMouseEventClick(context);
         // Only the left button selects on a click.
         if (context.MouseEventArgs.Button == MouseButtons.Left)
         {
            if (!mSequenceEntryControl.Selected)
            {
               mSequenceEntryControl.Select();
            }
         }
      }

      public override void OnMouseEventUp(MouseEventContext context)
      {
         base.OnMouseEventUp(context);
         // Unlike a click, a release of any button selects the owning entry and opens the menu.
         if (!mSequenceEntryControl.Selected)
         {
            mSequenceEntryControl.Select();
         }

         ShowContextMenu();
      }

      public event EventHandler ValueChanged;

      private void FireValueChanged()
      {
         // Copying the delegate to a local first keeps a handler that unsubscribes between the
         // check and the call from causing a null invocation.
         var valueChanged = ValueChanged;
         if (valueChanged != null)
            valueChanged(this, EventArgs.Empty);
      }

      public void ResetDuration()
      {
         // Any state other than Normal gets the overridden image.
         if (State == DurationState.Normal)
         {
            mDurationSprite = new ImageSprite(
                  GlobalStorageProvider.Instance,
                  Statics.DurationNormal);
         }
         else
         {
            mDurationSprite = new ImageSprite(
                  GlobalStorageProvider.Instance,
                  Statics.DurationOverridden);
         }
      }

      private void ShowContextMenu()
      {
         ContextMenuEvents menuEvents = HeadsUpDisplay.Application.EventManager.ContextMenuEvents;

         ContextMenuDurationControlSource source;

         // The menu source is built around this duration control rather than around a storyboard,
         // unlike StoryboardSequenceEntryControl.ShowContextMenu.
         source=new ContextMenuDurationControlSource(this);

         ContextMenuHeadsUpDisplayTrigger trigger = new ContextMenuHeadsUpDisplayTrigger(HeadsUpDisplay, this);
         Point pt=Extents.Location;
         MouseEventArgs eMouse = new MouseEventArgs(MouseButtons.None, 0, pt.X, pt.Y, 0);
         MouseEventContext meEvent = new MouseEventContext(HeadsUpDisplay.Application, this, eMouse);

         // The menu is anchored to this control's Extents in the display's window and raised
         // through the application's context menu events.
         ContextMenuEventShowContext contextMSG = new ContextMenuEventShowContext(Extents,source,  trigger, HeadsUpDisplay.Window);

         menuEvents.FireShow(contextMSG);
      }
   }
}
