/*
 * Places a heads-up-display button in the window's bottom-right corner. The button draws fully
 * opaque while it is the display's active item and raises a click event on left clicks. The
 * constructor and UpdateLocation compute the same position from the client size and the highlight
 * image. UpdateLocation also copies the button's extents into the display's bounds, so it is the
 * step to call once the window size changes.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.HUDs
{
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Display.Attributes;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.OverlayControls.Controls;
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using PlugIn = Novastar.UI.Annotations.PlugIn;
    using Button = Autodesk.Catalyst.Components.OverlayControls.Controls.Button;

    public class ReturnButton : Button
    {
        /// <summary>
        /// Internal Event delegate
        /// </summary>
        public delegate void ClickEventHandler( object sender, EventArgs e );

        public ReturnButton( HeadsUpDisplay headsUpDisplay ) :
            base(headsUpDisplay)
        {
            SetImages(PlugIn.Statics.ReturnHighlight, PlugIn.Statics.ReturnNormal);
            // The highlight image's size sets the corner: with a client size of 800 by 600 and a
            // 32 by 32 image, the button lands at (764, 564), leaving 4 pixels at the right and
            // bottom.
            SetLocation(new Point(
                headsUpDisplay.Window.ClientWindowSize.Width - PlugIn.Statics.ReturnHighlight.Width - 4,
                headsUpDisplay.Window.ClientWindowSize.Height - PlugIn.Statics.ReturnHighlight.Height - 4
            ));

            FullToolTip all = new FullToolTip();
            all.Title = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.HUDReturnButton;
            all.Content = Properties.Resources.HUDReturnButtonContent;
            ToolTips.Add(all);

        }

        // Event info
        public event ClickEventHandler OnButtonClick
        {
            add { mClickEvent += value; }
            remove { mClickEvent -= value; }
        }
        private event ClickEventHandler mClickEvent;

        public void UpdateLocation()
        {
            SetLocation(new Point(
                HeadsUpDisplay.Window.ClientWindowSize.Width - PlugIn.Statics.ReturnHighlight.Width - 4,
                HeadsUpDisplay.Window.ClientWindowSize.Height - PlugIn.Statics.ReturnHighlight.Height - 4
            ));

            HeadsUpDisplay.Bounds = Extents;
        }

        public override void Draw( HeadsUpDisplayDrawContext context )
        {
            ModelHeadsUpDisplayDrawContext mhudContext = context as ModelHeadsUpDisplayDrawContext;
            OpacityAttribute opacityAttr = null;
            
            // Only the active item gets the absolute opaque attribute; the button otherwise draws
            // with whatever opacity the context already holds.
            if(mhudContext != null && HeadsUpDisplay.ActiveItem == this)
            {
                opacityAttr = OpacityAttribute.AbsoluteOpaque;
                mhudContext.PushAttribute(opacityAttr);
            }
            
            base.Draw(context);

            // This pop is paired with the push above, so the attribute stack is left as it was for
            // later draws.
            if(mhudContext != null && opacityAttr != null)
            {
                mhudContext.PopAttribute();
            }
        }

        public override void OnMouseEventClick( MouseEventContext context )
        {
            base.OnMouseEventClick(context);

            // If left mouse click detected
            if ( MouseButtons.Left == context.MouseEventArgs.Button )
            {
                // Fire click event
                if ( null != mClickEvent )
                {
                    // The click is marked handled only when a subscriber exists, so with no
                    // subscribers the click stays open to other handlers.
                    mClickEvent(this, new EventArgs());
                    context.Handled = true;
                }
            }
        }
    }
}
