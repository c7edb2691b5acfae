/*
 * A heads-up display button that passes left clicks to its OnButtonClick handlers while Enabled is
 * true, and draws at full opacity while it is the display's active item. The click event lives in
 * a private field behind custom add and remove accessors, so only the button can raise it. The
 * tooltip is created on the first read of ToolTip, and is registered in the button's ToolTips at
 * that moment.
 */
using System;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Button = Autodesk.Catalyst.Components.OverlayControls.Controls.Button;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.HUDs
{
    /// <summary>
    /// A button of a heads-up display that raises OnButtonClick for left clicks while it is
    /// enabled, drawn fully opaque while the mouse is over it, with a tooltip made on first use.
    /// </summary>
    internal class ExplosionButton : Button
    {
        public delegate void ClickEventHandler(object sender, EventArgs e);

        private event ClickEventHandler mClickEvent;
        private FullToolTip mToolTip;

        public ExplosionButton(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }

        public event ClickEventHandler OnButtonClick
        {
            add { mClickEvent += value; }
            remove { mClickEvent -= value; }
        }

        public bool Enabled { get; set; } = true;

        public FullToolTip ToolTip
        {
            get
            {
                if (mToolTip == null)
                {
                    mToolTip = new FullToolTip();
                    ToolTips.Add(mToolTip);
                }
                return mToolTip;
            }
        }

        public override void OnMouseEventClick(MouseEventContext context)
        {
            base.OnMouseEventClick(context);
            // The base handling runs on every click. The event is raised only when Enabled is
            // true, the left button was used and at least one handler is attached.
            if (Enabled && context.MouseEventArgs.Button == MouseButtons.Left && mClickEvent != null)
            {
                mClickEvent(this, new EventArgs());
            }
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            // Opacity is pushed only with a model draw context. It is popped after the base draw,
            // so the attribute covers only this button.
            bool opaque = modelContext != null && HeadsUpDisplay.ActiveItem == (HeadsUpDisplayItem)this;
            if (opaque)
            {
                modelContext.PushAttribute(OpacityAttribute.AbsoluteOpaque);
            }
            base.Draw(context);
            if (opaque)
            {
                modelContext.PopAttribute();
            }
        }
    }
}
