/*
 * Shows a heads-up overlay with two image buttons near a world point: one flips the current snap
 * result and one ends the flip interaction. The constructor attaches the document's default window
 * and a composite behavior holding a world-position behavior with an offset of (0,10). It then
 * builds the buttons and their sizing sprites, and WorldPosition later moves the overlay. Show
 * adds the overlay to the window's heads-up list and subscribes the button clicks, Hide reverses
 * both, and each click calls into the FlipSnapResultInteractor passed to the constructor. Button
 * sizes are taken again from the normal-state images whenever Draw or the Bounds property runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Autodesk.Catalyst.Novastar.Components.Documents.CommandStates;
using Autodesk.Catalyst.Novastar.UI.Commands.Commands;
using Window = Autodesk.Catalyst.Components.OverlayControls.Windows.Window;

namespace Autodesk.Catalyst.Novastar.UI.Commands.HUDs
{
    public class FlipSnapResultHUD : Window
    {
        private ClickButton mFlipButton;
        private ClickButton mFlipExitButton;      
        /// <summary>
        /// True between Show and Hide. It guards both methods, so repeated calls neither add the
        /// overlay to the window twice nor subscribe the click handlers twice.
        /// </summary>
        private bool mbShowing;
        /// <summary>
        /// Sprite of the flip button's normal image, kept only for its Extents size, which Draw and
        /// Bounds use to size the button; mFlipExitImage plays the same part for the exit button.
        /// </summary>
        private ImageSprite mFlipImage;
        private ImageSprite mFlipExitImage;
        private FlipSnapResultInteractor mFlipSnapInteractor;

        public FlipSnapResultHUD(Autodesk.Catalyst.Components.Framework.Objects.Application app, Autodesk.Catalyst.Components.Framework.Objects.Document doc, FlipSnapResultInteractor flipSnapInteractor)
            : base (app)
        {
            Document = doc;
            Window = doc.DefaultWindow;

            mFlipSnapInteractor = flipSnapInteractor;

            // The world-position behavior is kept inside the composite so the WorldPosition setter
            // can find it later by type; the (0,10) offset shifts the overlay away from the world
            // point it follows.
            HeadsUpDisplayCompositeBehavior compositeBehavior = new HeadsUpDisplayCompositeBehavior(this);
            HeadsUpDisplayPositionInWorldBehavior positionInWorldBehavior = new HeadsUpDisplayPositionInWorldBehavior(this);
            positionInWorldBehavior.Offset = new Point(0,10);
            compositeBehavior.AddBehavior(positionInWorldBehavior);
            Behavior = compositeBehavior;

            InitializeComponents();
        }

        public override bool IsShowing()
        {
            return mbShowing;
        }

        public override void Show()
        {
            if (IsShowing())
                return;
            Window.HeadsUpDisplays.Add(this);
            mbShowing = true;
            // The behavior starts only when the overlay goes from hidden to showing. Click
            // handlers are attached here and detached in Hide, so clicks reach the interactor only
            // while the overlay is visible.
            Behavior.Begin();
            mFlipButton.OnButtonClick += new ClickButton.ClickEventHandler(mFlipButton_OnButtonClick);
            mFlipExitButton.OnButtonClick += new ClickButton.ClickEventHandler(mFlipExitButton_OnButtonClick);
        }

        public override void Hide()
        {
            if (!IsShowing())
                return;
            Window.HeadsUpDisplays.Remove(this);
            mbShowing = false;
            // A freshly created delegate still detaches the one added in Show, because delegate
            // equality compares target and method.
            mFlipButton.OnButtonClick -= new ClickButton.ClickEventHandler(mFlipButton_OnButtonClick);
            mFlipExitButton.OnButtonClick -= new ClickButton.ClickEventHandler(mFlipExitButton_OnButtonClick);
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
           // Only a model draw context is drawn into; for any other context this method draws
           // nothing.
           ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
           
            if (modelContext != null)
            {
                PushDefaultAttributes(context);

                // Both buttons are created together in InitializeComponents, so checking the flip
                // button covers the exit button too.
                if (mFlipButton != null)
                {
                    // Each button is drawn between pushing and popping itself as the hit-test
                    // item, and each push must stay paired with its pop.
                    modelContext.PushHitTestItem(mFlipButton);
                    // The size is reset from the normal image on every draw while the location is
                    // kept; for example, a 32 by 32 image on a button at (100,50) gives extents
                    // (100,50,32,32).
                    mFlipButton.Extents = new System.Drawing.Rectangle(mFlipButton.Extents.Location, mFlipImage.Extents.Size);
                    mFlipButton.Draw(modelContext);
                    modelContext.PopHitTestItem();

                    modelContext.PushHitTestItem(mFlipExitButton);
                    mFlipExitButton.Extents = new System.Drawing.Rectangle(mFlipExitButton.Extents.Location, mFlipExitImage.Extents.Size);
                    mFlipExitButton.Draw(modelContext);
                    modelContext.PopHitTestItem();
                }

                PopDefaultAttributes(context);
            }
        }

        public override HeadsUpDisplayItem GetHitItem(Point point)
        {
            return HitTest(point);
        }

        public override Rectangle Bounds
        {
            get
            {
                // Width spans both images plus a gap of 15, and height comes from the flip image
                // alone; for example, image widths 32 and 24 give 32 + 15 + 24 = 71.
                if (mFlipButton != null)
                {
                    Rectangle rectangle = mFlipButton.Extents;
                    System.Drawing.Point point = rectangle.Location;
                    return new Rectangle(point.X, mFlipButton.Extents.Location.Y,
                        mFlipImage.Extents.Width + 15 + mFlipExitImage.Extents.Width,
                        mFlipImage.Extents.Height);                        
                }
                // Until the flip button exists, the base bounds are reported.
                return base.Bounds;
            }
            set
            {
                base.Bounds = value;
                // The flip button takes the whole rectangle here; Draw later trims its size back
                // to its image.
                if (mFlipButton != null)
                    mFlipButton.Extents = value;
                // This branch is skipped during InitializeComponents because the exit button does
                // not exist yet when Bounds is first set; once it exists, the branch reads
                // mFlipExitImage. The exit button is centred vertically on the flip button: y 50,
                // flip height 32 and exit height 16 give 50 + 16 - 8 = 58.
                if(mFlipExitButton != null)
                    mFlipExitButton.Extents = new Rectangle(
                        value.Location.X + 15 + mFlipExitImage.Extents.Width, 
                        value.Location.Y + mFlipButton.Extents.Height/2 - mFlipExitButton.Extents.Height/2,
                        mFlipExitImage.Extents.Width,
                        mFlipExitImage.Extents.Height);
            }
        }

        /// <summary>
        /// Set-only. It moves the overlay by updating the first position-in-world behavior found in
        /// the composite, and does nothing if Behavior is no longer a composite.
        /// </summary>
        public Point3d WorldPosition
        {
            set
            {
                HeadsUpDisplayCompositeBehavior compositeBehavior = Behavior as HeadsUpDisplayCompositeBehavior;
                if (compositeBehavior != null)
                {
                    foreach (HeadsUpDisplayBehavior behavior in compositeBehavior)
                    {
                        HeadsUpDisplayPositionInWorldBehavior posInWorldBehavior = behavior as HeadsUpDisplayPositionInWorldBehavior;
                        if (posInWorldBehavior != null)
                        {
                            posInWorldBehavior.WorldPosition = value;
                            break;
                        }
                    }
                }
            }
        }

        #region Event handler

        void mFlipButton_OnButtonClick(object sender, EventArgs e)
        {
            mFlipSnapInteractor.FlipSnapResult();
        }

        /// <summary>
        /// Ends the interaction with the Finish reason; this handler does not call Hide itself.
        /// </summary>
        void mFlipExitButton_OnButtonClick(object sender, EventArgs e)
        {
            mFlipSnapInteractor.End(Interactor.ReasonsForEnding.Finish);
        }

        #endregion

        #region Private methods

        private void InitializeComponents()
        {
            mFlipButton = new ClickButton(this);            
            mFlipButton.SetImages(Statics.FlipSnapResultHighlight, Statics.FlipSnapResultNormal);
            mFlipButton.ToolTip.Title = Properties.Resources.FlipSnapHUDTitle;
            mFlipButton.ToolTip.Content = Properties.Resources.FlipSnapHUDContent;

            mFlipImage = new ImageSprite(GlobalStorageProvider.Instance,Statics.FlipSnapResultNormal);
            // Assigning Bounds here sizes the flip button to its normal image. It has to come
            // before the exit button is created, so the setter's exit branch, which reads
            // mFlipExitImage, is skipped.
            Bounds = mFlipImage.Extents;

            mFlipExitButton = new ClickButton(this);
            mFlipExitButton.SetImages(Statics.FlipSnapResultExitHighlight, Statics.FlipSnapResultExitNormal);
            mFlipExitButton.ToolTip.Title = Properties.Resources.FlipSnapHUDExitTitle;
            mFlipExitButton.ToolTip.Content = Properties.Resources.FlipSnapHUDExitTitle;
            mFlipExitImage = new ImageSprite(GlobalStorageProvider.Instance, Statics.FlipSnapResultExitNormal);
        }

        #endregion


    }
}
