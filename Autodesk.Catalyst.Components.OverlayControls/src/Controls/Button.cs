using System.Drawing;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;

using DrawingPoint = System.Drawing.Point;
using DrawingSize = System.Drawing.Size;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// Implements a button consisting of a Label and a representative Icon
    /// </summary>
    public class Button : Control
    {
        /// <summary>
        /// Command associated with Button
        /// </summary>
        private Command mButtonHandler;

        /// <summary>
        /// Initializes a new instance of the Button class.
        /// </summary>
        /// <param name="headsUpDisplay">The parent menu</param>
        public Button(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }

        /// <summary>
        /// Get/Sets the command for the button
        /// </summary>
        public Command Handler
        {
            // Handler may be null. OnClick then does nothing.
            get { return mButtonHandler; }
            set { mButtonHandler = value; }
        }

        /// <summary>
        /// Get whether the item can be selected
        /// </summary>
        public override bool IsSelectable
        {
            // A button is never picked into the selection; it only reacts to clicks.
            get { return false;}
        }

        /// <summary>
        /// Called when the left mouse button is pressed
        /// </summary>
        public override void OnClick(PathedObject pathToObject)
        {
            if (mButtonHandler != null)
            {
                // A command may or may not be handling this click, but may be
                // handling it via a different route. If a command does exist, we'll
                // just execute it directly here, but we won't bother checking the
                // return result, since very often an event handler will block command
                // execution via the command state machine.
                mButtonHandler.Execute();
            }
        }

        /// <summary>
        /// Gets the mouse cursor that should be shown when this control has focus.
        /// </summary>
        public override Cursor Cursor
        {
            // The hand cursor is always returned, whatever the handler or enabled state.
            get { return Cursors.Hand; }
        }

        /// <summary>
        /// Draw the button
        /// </summary>
        /// <param name="context"></param>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // View model this control is associated with, if any
            ModelHeadsUpDisplayDrawContext modelContext
                = context as ModelHeadsUpDisplayDrawContext;

            // Outside a model draw context the button is not drawn at all.
            if (modelContext != null)
            {
                // Push comes before the base draw so the drawn pixels map back to this button for
                // hit testing. The matching Pop keeps the hit-test stack balanced for sibling
                // controls.
                modelContext.PushHitTestItem(this);
                base.Draw(context);
                modelContext.PopHitTestItem();
            }
        }
    }


    /// <summary>
    /// A specific implementation of a Button that utilizes a default context menu
    /// associated with the host HUD
    /// </summary>
    class OptionsButton : Button
    {
        /// <summary>
        /// Remembers what context menu we called in case we need to refresh.
        /// </summary>
        private ContextMenuSource mContextMenuSource;

        /// <summary>
        /// Defines an image to be shown in the OptionsButton.
        /// </summary>
        private ImageSprite mOptionsIcon;

        /// <summary>
        /// Initializes a new instance of the OptionsButton class.
        /// </summary>
        /// <param name="headsUpDisplay">Defines a parent heads up display</param>
        /// <param name="defaultImage">Defines a default Image</param>
        /// <param name="highlightImage">Defines an image to be used on mouseover
        /// of the OptionsButton</param>
        public OptionsButton(Menus.OptionsMenu headsUpDisplay,
                               Bitmap defaultImage, Bitmap highlightImage)
            : base(headsUpDisplay)
        {
            // Store the incoming images.
            SetImages(highlightImage, defaultImage);
            // Tooltips shown here come from SetTooltip. This constructor leaves mOptionsIcon null
            // until SetIcon is called.
            EnableTooltip = true;
        }

        /// <summary>
        /// Initializes a new instance of the OptionsButton class.
        /// </summary>
        /// <param name="headsUpDisplay">Defines a parent heads up display</param>
        /// <param name="defaultImage">Defines a default Image</param>
        /// <param name="highlightImage">Defines an image to be used on mouseover
        /// of the OptionsButton</param>
        /// <param name="icon">Defines an icon to be drawn in the OptionsButton</param>
        public OptionsButton(Menus.OptionsMenu headsUpDisplay,
                               Bitmap defaultImage, Bitmap highlightImage, Bitmap icon)
            : base(headsUpDisplay)
        {
            // Store the incoming images.
            SetImages(highlightImage, defaultImage);

            // Store the icon, and wrap it in an image sprite.
            mOptionsIcon = new ImageSprite(GlobalStorageProvider.Instance, icon);

            // Any icon passed to SetIcon later replaces this one.
            EnableTooltip = true;
        }

        /// <summary>
        /// Get whether the item can be selected
        /// </summary>
        public override bool IsSelectable
        {
            // Like Button, this is never selectable; it opens its menu on click or hover instead.
            get { return false; }
        }

        /// <summary>
        /// Called when the left mouse button is pressed
        /// </summary>
        public override void OnClick(PathedObject pathToObject)
        {
            // Raise the menu.
            ShowContextMenu();
        }

        /// <summary>
        /// Called when this item is highlighted.
        /// </summary>
        public override void OnHighlightBegin(PathedObject pathToObject)
        {
            // Base highlight handling runs first. Hovering then raises the same menu a click does.
            base.OnHighlightBegin(pathToObject);

            // Raise the menu.
            ShowContextMenu();
        }

        /// <summary>
        /// Draw the button
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext drawContext
                = context as ModelHeadsUpDisplayDrawContext;

            // Non-model contexts draw nothing, matching Button.Draw.
            if (drawContext != null)
            {
                // Draw the basic button background.
                base.Draw(context);

                // Draw any icon into the button.
                if (mOptionsIcon != null)
                {
                    // Re-center the icon within the button.
                    DrawingPoint point = Extents.Location;
                    // The same offset is used on both axes, taken from the height difference. A
                    // button 32 high with a 16-high icon gives 8, so the icon sits at (x+8, y+8).
                    // For 33 and 16 the result floors to 8. An icon taller than the button gives a
                    // negative offset.
                    int border = (Extents.Height - mOptionsIcon.Extents.Height) / 2;
                    point.Offset(border, border);
                    // The icon extents are reassigned on every draw, so the icon follows the
                    // button when it moves.
                    mOptionsIcon.Extents
                        = new Rectangle(point, mOptionsIcon.Extents.Size);

                    drawContext.Draw(mOptionsIcon);
                }
            }
        }

        /// <summary>
        /// Show the associated context menu.
        /// </summary>
        public void ShowContextMenu()
        {
            // Until SetContextMenuSource supplies a source, neither click nor hover shows
            // anything.
            if (mContextMenuSource != null)
            {
                ContextMenuEvents events
                    = HeadsUpDisplay.Application.EventManager.ContextMenuEvents;
                // The trigger names this button within its HUD as the menu's origin. The button's
                // Extents anchor the menu.
                ContextMenuHeadsUpDisplayTrigger trigger
                    = new ContextMenuHeadsUpDisplayTrigger(HeadsUpDisplay, this);

                // Pass in the context menu source, HUD as the trigger.
                ContextMenuEventShowContext context
                    = new ContextMenuEventShowContext(Extents,
                                                      mContextMenuSource,
                                                      trigger,
                                                      HeadsUpDisplay.Window);

                // Raise the menu.
                events.FireShow(context);
            }
        }

        /// <summary>
        /// Stores the context menu source for later use. 
        /// </summary>
        internal void SetContextMenuSource(ContextMenuSource contextMenuSource)
        {
            // This replaces any earlier source. Passing null stops the menu from showing.
            mContextMenuSource = contextMenuSource;
        }

        /// <summary>
        /// Stores the icon for the OptionsButton.
        /// </summary>
        internal void SetIcon(Bitmap icon)
        {
            // This replaces any icon given to the constructor.
            mOptionsIcon = new ImageSprite(GlobalStorageProvider.Instance, icon);
        }

        /// <summary>
        /// Set's the button's tooltip.
        /// </summary>
        internal void SetTooltip(Autodesk.Catalyst.Components.Controls.Objects.ToolTip tooltip)
        {
            // Each call appends, so calling this twice leaves two tooltips on the button.
            ToolTips.Add(tooltip);
        }

    }
}
