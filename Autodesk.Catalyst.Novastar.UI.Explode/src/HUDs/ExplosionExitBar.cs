/*
 * Builds the explosion HUD's exit row (OK, snapshot and cancel image buttons plus a separator
 * image), lays it out left to right and turns button clicks into exit events on the owning HUD.
 * The constructor creates the parts, SetLocation positions them and sizes the bar, and Draw
 * renders them with per-button hit-test scoping. Begin and End attach and detach the click
 * handlers. Every handler raises the same exit event through the HUD's ExplosionEvents and differs
 * only in its ExitEventArgs.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.UI.Explode.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Explode.Properties;
 
namespace Autodesk.Catalyst.Novastar.UI.Explode.HUDs
{
    internal class ExplosionExitBar : TextImage
    {
        private ExplosionButton mbtnSnap;
        private ExplosionButton mbtnOk;
        private ExplosionButton mbtnCancel;
        private ImageSprite mSeparator;
        /// <summary>
        /// Owning HUD, taken from the constructor argument; every click handler raises its exit
        /// event through it.
        /// </summary>
        private ExplosionHUD mExplosionHUD;

        public ExplosionExitBar(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
            mExplosionHUD = headsUpDisplay as ExplosionHUD;

            InitializeComponents();
        }        
        private void InitializeComponents()
        {
            mbtnSnap = new ExplosionButton(HeadsUpDisplay);
            // Each button gets a highlighted image first and a normal image second, then a tooltip
            // title and body from resources.
            mbtnSnap.SetImages(Statics.ExplosionSnapshotH, Statics.ExplosionSnapshot);
            mbtnSnap.ToolTip.Title = Resources.HUDExplosionSnap;
            mbtnSnap.ToolTip.Content = Resources.HUDExplosionSnapContent;

            mbtnOk = new ExplosionButton(HeadsUpDisplay);
            mbtnOk.SetImages(Statics.ExplosionOkH, Statics.ExplosionOk);
            mbtnOk.ToolTip.Title = Resources.HUDExplisionOk;
            mbtnOk.ToolTip.Content = Resources.HUDExplosionOkContent;

            mSeparator = new ImageSprite(GlobalStorageProvider.Instance, Statics.ExplosionSeparator);

            mbtnCancel = new ExplosionButton(HeadsUpDisplay);
            mbtnCancel.SetImages(Statics.ExplosionCancelH, Statics.ExplosionCancel);
            mbtnCancel.ToolTip.Title = Resources.HUDExplosionCancel;
            mbtnCancel.ToolTip.Content = Resources.HUDExplosionCancelContent;
        }
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext != null)
            {
                // The bar's own image is drawn under the buttons. Each button is drawn inside a
                // push and pop of itself as hit-test item, so its pixels belong to that button.
                // The separator is drawn with no push, so it falls under whatever item encloses
                // this call.
                base.Draw(context);
                modelContext.PushHitTestItem(mbtnSnap);
                mbtnSnap.Draw(context);
                modelContext.PopHitTestItem();

                modelContext.PushHitTestItem(mbtnOk);
                mbtnOk.Draw(context);
                modelContext.PopHitTestItem();

                modelContext.PushHitTestItem(mbtnCancel);
                mbtnCancel.Draw(context);
                modelContext.PopHitTestItem();

                modelContext.Draw(mSeparator);
            }
        }
        public override void SetLocation(Point location)
        {
            base.SetLocation(location);
            Point p = location;

            mbtnOk.SetLocation(p);
            // On screen the order is OK, snapshot, separator, cancel, whatever the creation order.
            // Snapshot starts after OK's width plus 10 (BOARDOFFSET * 2), and 9-pixel gaps sit on
            // both sides of the separator. E.g. at (100, 200) with 24-pixel buttons and a 10-tall
            // separator: snapshot at x 134, separator at x 167, y 200 + 12 - 5 = 207.
            p.X += mbtnOk.Extents.Width + ExplosionHUD.BOARDOFFSET * 2;
            mbtnSnap.SetLocation(p);
            p.X += mbtnSnap.Extents.Width + 9;

            mSeparator.Extents = new Rectangle(p.X, p.Y + mbtnOk.Extents.Height / 2 - mSeparator.Extents.Height / 2, mSeparator.Extents.Width, mSeparator.Extents.Height);
            p.X += mSeparator.Extents.Width + 9;
            mbtnCancel.SetLocation(p);
            // Width runs from OK's left edge to cancel's right edge; height is OK's height alone.
            Extents = new Rectangle(location.X, location.Y, mbtnCancel.Extents.Right - mbtnOk.Extents.Left, mbtnOk.Extents.Height);
        }
        public override void Begin()
        {
            base.Begin();
            mbtnOk.OnButtonClick += new ExplosionButton.ClickEventHandler(mbtnOk_OnButtonClick);
            mbtnCancel.OnButtonClick += new ExplosionButton.ClickEventHandler(mbtnCancel_OnButtonClick);
            mbtnSnap.OnButtonClick += new ExplosionButton.ClickEventHandler(mbtnSnap_OnButtonClick);
        }

        public override void End()
        {
            // Removing with a new delegate instance works because C# delegate equality compares
            // target and method.
            mbtnOk.OnButtonClick -= new ExplosionButton.ClickEventHandler(mbtnOk_OnButtonClick);
            mbtnCancel.OnButtonClick -= new ExplosionButton.ClickEventHandler(mbtnCancel_OnButtonClick);
            mbtnSnap.OnButtonClick -= new ExplosionButton.ClickEventHandler(mbtnSnap_OnButtonClick);
            base.End();
        }
        /// <summary>
        /// Empty override: mouse moves over the bar do nothing, and the base handling is not
        /// called.
        /// </summary>
        public override void OnMouseEventMove(Autodesk.Catalyst.Components.Framework.Events.MouseEventContext context)
        {
        }
        private void mbtnCancel_OnButtonClick(object sender, System.EventArgs e)
        {
            mExplosionHUD.ExplosionEvents.FireExplosionExit(this, new ExitEventArgs(ExitState.Cancel, false));
        }
        private void mbtnOk_OnButtonClick(object sender, System.EventArgs e)
        {
            mExplosionHUD.ExplosionEvents.FireExplosionExit(this, new ExitEventArgs(ExitState.Ok, false));
        }
        private void mbtnSnap_OnButtonClick(object sender, System.EventArgs e)
        {
            // Snapshot passes ExitState.Ok like the OK button, so the true flag is the only thing
            // that tells it apart; cancel passes ExitState.Cancel with false.
            mExplosionHUD.ExplosionEvents.FireExplosionExit(this, new ExitEventArgs(ExitState.Ok, true));
        }
        
    }
}
