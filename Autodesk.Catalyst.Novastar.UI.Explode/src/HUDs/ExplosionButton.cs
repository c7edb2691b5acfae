/*
 * Overlay HUD button that raises its own click event for left-button clicks and draws fully opaque
 * while it is the display's active item. Subscribers attach through OnButtonClick, which forwards
 * to a private event. Base click handling runs before that event fires. One FullToolTip is kept
 * registered in the base ToolTips collection.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using System;
using System.Linq;
using System.Windows.Forms;
using Button = Autodesk.Catalyst.Components.OverlayControls.Controls.Button;

namespace Autodesk.Catalyst.Novastar.UI.Explode.HUDs
{
    internal class ExplosionButton : Button
    {
        public ExplosionButton(HeadsUpDisplay headsUpDisplay) 
            : base(headsUpDisplay) { }
        
        public event ClickEventHandler OnButtonClick {
            add { mClickEvent += value; }
            remove { mClickEvent -= value; }
        }

        /// <summary>
        /// Reading creates and registers a tooltip on first use. Assigning unregisters the current
        /// one and registers the new one. Null assignments are ignored.
        /// </summary>
        public FullToolTip ToolTip {
            get {
                if (mToolTip == null) {
                    mToolTip = new FullToolTip();
                    ToolTips.Add(mToolTip);
                }
                return mToolTip;
            }
            set {
                if (value != null) {
                    if (ToolTips.Contains(mToolTip)) {
                        ToolTips.Remove(mToolTip);
                    }
                    mToolTip = value;
                    ToolTips.Add(mToolTip);
                }
            }
        }

        public override void OnMouseEventClick(MouseEventContext context) {
            base.OnMouseEventClick(context);
            if (context.MouseEventArgs.Button == MouseButtons.Left && mClickEvent != null) {
                mClickEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// The opaque attribute is pushed only for the active item in a model draw context, and it
        /// is popped after the base draw so the attribute stack stays balanced. Inactive buttons,
        /// and other contexts, draw with inherited opacity.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context) {
            ModelHeadsUpDisplayDrawContext modelDrawContext = context as ModelHeadsUpDisplayDrawContext;
            OpacityAttribute opacity = null;
            if (modelDrawContext != null && HeadsUpDisplay.ActiveItem == this) {
                opacity = OpacityAttribute.AbsoluteOpaque;
                modelDrawContext.PushAttribute(opacity);
            }

            base.Draw(context);

            if (modelDrawContext != null && opacity != null) {
                modelDrawContext.PopAttribute();
            }
        }

        public delegate void ClickEventHandler(object sender, EventArgs e);
        private event ClickEventHandler mClickEvent;

        private FullToolTip mToolTip;
    }
}
