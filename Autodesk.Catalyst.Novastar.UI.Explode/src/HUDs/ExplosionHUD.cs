/*
 * Hosts the explode HUD as an overlay window on the document's default view: a title image, a step
 * bar, a scale bar and the exit bar, stacked vertically. The constructor builds these children and
 * a composite behavior of fade, position update and context-menu navigation. Show adds the HUD to
 * the view's HUD list, starts the behavior and then calls Begin on the bars; Hide ends the bars
 * and removes the HUD. Position changes arrive through IHeadsUpDisplayPosition.SetLocation, which
 * restacks the children, recomputes Bounds and redraws the document. Child bars raise user actions
 * through ExplosionEvents.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using Autodesk.Catalyst.Novastar.UI.Explode.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Explode.Properties;
using System.Linq;
using Window = Autodesk.Catalyst.Components.OverlayControls.Windows.Window;

namespace Autodesk.Catalyst.Novastar.UI.Explode.HUDs
{
	public class ExplosionHUD : Window, IHeadsUpDisplayPosition
	{
        public static readonly int TEXTOFFSET = 60;
        /// <summary>
        /// Spacing unit in pixels: one unit under the title, two between bars and between OK and
        /// snapshot in the exit bar, and five added to the HUD width.
        /// </summary>
        public static readonly int BOARDOFFSET = 5;

        /// <summary>
        /// Set only by Show and Hide, and lets each of them return early when called twice in a
        /// row.
        /// </summary>
        private bool mIsShowing;

        private ExplosionHUDEvents mExplosionHUDEvents;

        private TextImage mExplosionTitle;
        private ExplosionStepBar mExplosionStepBar;
        private ExplosionScaleBar mExplosionScaleBar;
        private ExplosionExitBar mExplosionExitBar;

        /// <summary>
        /// Defaults to true; within this class it is only stored and returned by Actived.
        /// </summary>
        bool mActived = true;
        public ExplosionHUD(Application application, Document document)
            : base(application)
		{
            Document = document;
            // Show and Hide add this HUD to this window's HeadsUpDisplays and remove it again.
            Window = document.DefaultWindow;
            InitializeComponents();
            // The composite bundles the fade, position-update and context-menu behaviors under the
            // single Behavior property, which Show starts.
            HeadsUpDisplayCompositeBehavior compositeBehavior = new HeadsUpDisplayCompositeBehavior(this);
            HeadsUpDisplayFadeBehavior fadeBehavior = new HeadsUpDisplayFadeBehavior(this);
            compositeBehavior.AddBehavior(fadeBehavior);

            HeadsUpDisplayPositionUpdateBehavior behavior = new HeadsUpDisplayPositionUpdateBehavior(this);
            compositeBehavior.AddBehavior(behavior);

            compositeBehavior.AddBehavior(new ContextMenuNavigateItemBehavior(this));
            Behavior = compositeBehavior;

            // Exit-bar clicks reach listeners through this object.
            mExplosionHUDEvents = new ExplosionHUDEvents(this);
            UniqueIdentifier = "Novastar-UI-Explode-HUD";
        }

        public ExplosionHUDEvents ExplosionEvents
        {
            get
            {
                return mExplosionHUDEvents;
            }
        }

        public ExplosionStepBar ExplosionStepBar
        {
            get
            {
                return mExplosionStepBar;
            }
        }
        public ExplosionScaleBar ExplosionScaleBar
        {
            get
            {
                return mExplosionScaleBar;
            }
        }
        public bool Actived
        {
            get
            {
                return mActived;
            }
            set
            {
                mActived = value;
            }
        }
        /// <summary>
        /// Empty override, so the base composition step does nothing; the children are drawn
        /// directly in Draw.
        /// </summary>
        protected override void Compose()
        {
            return;
        }
        public override HeadsUpDisplayItem GetHitItem(Point point)
        {
            return base.HitTest(point);
        }
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Draws only for a model draw context. Children go in order title, step bar, scale
            // bar, exit bar, each as its own hit-test item so hits resolve to that child, all
            // between a push and pop of default attributes.
            ModelHeadsUpDisplayDrawContext modelDrawContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelDrawContext != null)
            {
                PushDefaultAttributes(context);

                modelDrawContext.PushHitTestItem(mExplosionTitle);
                mExplosionTitle.Draw(context);
                modelDrawContext.PopHitTestItem();

                modelDrawContext.PushHitTestItem(mExplosionStepBar);
                mExplosionStepBar.Draw(context);
                modelDrawContext.PopHitTestItem();

                modelDrawContext.PushHitTestItem(mExplosionScaleBar);
                mExplosionScaleBar.Draw(context);
                modelDrawContext.PopHitTestItem();

                modelDrawContext.PushHitTestItem(mExplosionExitBar);
                mExplosionExitBar.Draw(context);
                modelDrawContext.PopHitTestItem();

                PopDefaultAttributes(modelDrawContext);
            }
        }

        public override bool IsShowing()
        {
            return mIsShowing;
        }

        public override void Show()
        {
            if (IsShowing())
            {
                return;
            }
            // The HUD is registered and its behavior started before mIsShowing is set and the bars
            // attach their handlers in Begin.
            Window.HeadsUpDisplays.Add(this);
            if (Behavior != null)
            {
                Behavior.Begin();
            }

            mIsShowing = true;
            Begin();

        }

        public override void Hide()
        {
            if (!IsShowing())
            {
                return;
            }
            // The bars end before the HUD leaves the window's list.
            End();
            Window.HeadsUpDisplays.Remove(this);
            mIsShowing = false;
        }

        public override void Invalidate()
        {
        }

        public override float Opacity
        {
            get
            {
                return base.Opacity;
            }
            set
            {
                // Only a real change redraws; each change redraws the whole document.
                if (value != base.Opacity)
                {
                    base.Opacity = value;
                    Invalidate();
                    Document.Draw();
                }
            }
        }

        private void InitializeComponents()
        {
            mExplosionTitle = new TextImage(this);
            mExplosionTitle.SetImages(Statics.ExplosionTitleH, Statics.ExplosionTitle);

            mExplosionStepBar = new ExplosionStepBar(this);
            mExplosionStepBar.SetImages(Statics.ExploisonStepBarH, Statics.ExplosionStepBar);
            // Step and scale bars also get explicit mouse-in and mouse-out images, the highlighted
            // one on hover; the exit bar sets up its own images.
            mExplosionStepBar.ImageForMouseInRegion = Statics.ExploisonStepBarH;
            mExplosionStepBar.ImageForMouseOutRegion = Statics.ExplosionStepBar;

            mExplosionScaleBar = new ExplosionScaleBar(this);
            mExplosionScaleBar.SetImages(Statics.ExplosionScaleBarH, Statics.ExplosionScaleBar);
            mExplosionScaleBar.ImageForMouseInRegion = Statics.ExplosionScaleBarH;
            mExplosionScaleBar.ImageForMouseOutRegion = Statics.ExplosionScaleBar;

            mExplosionExitBar = new ExplosionExitBar(this);
        }

        private void Begin()
        {
            mExplosionStepBar.Begin();
            mExplosionScaleBar.Begin();
            mExplosionExitBar.Begin();
        }
        private void End()
        {
            mExplosionStepBar.End();
            mExplosionScaleBar.End();
            mExplosionExitBar.End();
        }

        #region IHeadsUpDisplayPosition 成员

        void IHeadsUpDisplayPosition.SetLocation(System.Drawing.Point point)
        {
            // Stacks downward from point: step bar after the title height + 5, scale bar after the
            // step bar height + 10, exit bar after the scale bar height + 10. E.g. a 30-tall title
            // and 40-tall bars from y 0 put the step bar at 35, the scale bar at 85 and the exit
            // bar at 135.
            Point p = point;
            mExplosionTitle.SetLocation(p);
            p.Y += mExplosionTitle.Extents.Height + BOARDOFFSET;
            mExplosionStepBar.SetLocation(p);
            p.Y += mExplosionStepBar.Extents.Height + BOARDOFFSET * 2;
            mExplosionScaleBar.SetLocation(p);
            p.Y += mExplosionScaleBar.Extents.Height + BOARDOFFSET * 2;
            mExplosionExitBar.SetLocation(p);

            // Width is the wider of step bar and title plus 25 (BOARDOFFSET * 5); scale and exit
            // bar widths are not used. Height spans from the title's top to the exit bar's bottom.
            Bounds = new Rectangle(
                point.X,
                point.Y,
                Math.Max(mExplosionStepBar.Extents.Width, mExplosionTitle.Extents.Width) + BOARDOFFSET * 5,
                mExplosionExitBar.Extents.Bottom - mExplosionTitle.Extents.Top);

            // Redraws so the moved HUD appears at once.
            Document.Draw();
        }

        Autodesk.Catalyst.Components.OverlayControls.Controls.Control IHeadsUpDisplayPosition.DraggingComponent
        {
            get
            {
                // The title is the component handed out for dragging the HUD.
                return mExplosionTitle;
            }
        }

        #endregion
        
	}
}
