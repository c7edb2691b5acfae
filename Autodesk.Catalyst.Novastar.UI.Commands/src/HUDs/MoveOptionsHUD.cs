/*
 * Builds a small overlay window that hosts one options button and keeps it beside a world point.
 * The constructor attaches it to the document's default window, installs a composite behavior
 * holding a position-in-world behavior offset by 20,20, and creates the button before setting the
 * bounds, which the Bounds override copies to the button. Show and Hide add the overlay to and
 * remove it from the window's overlay list, and mbShowing turns repeated calls into no-ops.
 * WorldPosition feeds the point to the position behavior, and Draw wraps the button in a hit-test
 * item so that GetHitItem can find it.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Window = Autodesk.Catalyst.Components.OverlayControls.Windows.Window;

namespace Autodesk.Catalyst.Novastar.UI.Commands.HUDs
{
    /// <summary>
    /// Overlay beside the move triad that holds the options button; the button opens the move
    /// tool menu. It follows a world position, the triad's.
    /// </summary>
    public class MoveOptionsHUD : Window
    {
        private MoveOptionsButton mOptionsButton;
        /// <summary>
        /// The only source for IsShowing; it is set only by Show and Hide, so it tracks whether
        /// this overlay is in Window.HeadsUpDisplays.
        /// </summary>
        private bool mbShowing;

        public MoveOptionsHUD(Autodesk.Catalyst.Components.Framework.Objects.Application app, Autodesk.Catalyst.Components.Framework.Objects.Document doc)
            : base(app)
        {
            Document = doc;
            Window = doc.DefaultWindow;

            // Placed right of and below the projected triad origin, clear of its axes.
            HeadsUpDisplayCompositeBehavior compositeBehavior = new HeadsUpDisplayCompositeBehavior(this);
            HeadsUpDisplayPositionInWorldBehavior positionInWorldBehavior = new HeadsUpDisplayPositionInWorldBehavior(this);
            positionInWorldBehavior.Offset = new Point(20, 20);
            compositeBehavior.AddBehavior(positionInWorldBehavior);
            Behavior = compositeBehavior;

            // The button must exist before Bounds is set on the next line, or the setter would
            // skip it and the button would get no extents.
            mOptionsButton = new MoveOptionsButton(this);
            // Only the size comes from the default drop-down button; the corner starts at the
            // empty point.
            Bounds = new Rectangle(Point.Empty, PlugIn.Statics.DropDownButtonDefault.Size);
        }

        public override bool IsShowing()
        {
            return mbShowing;
        }

        public override void Show()
        {
            // A repeated Show returns here, so the overlay is not added to the list twice and the
            // behavior is not started again.
            if (IsShowing())
                return;
            Window.HeadsUpDisplays.Add(this);
            mbShowing = true;
            Behavior.Begin();
        }

        public override void Hide()
        {
            if (!IsShowing())
                return;
            Window.HeadsUpDisplays.Remove(this);
            mbShowing = false;
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Only a model draw context can carry a hit-test item; with any other context nothing
            // is drawn.
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext != null)
            {
                PushDefaultAttributes(context);
                // Everything the button draws between this push and the pop below is picked as the
                // button, and the attribute push and pop nest around both.
                modelContext.PushHitTestItem(mOptionsButton);
                mOptionsButton.Draw(modelContext);
                modelContext.PopHitTestItem();
                PopDefaultAttributes(context);
            }
        }

        public override HeadsUpDisplayItem GetHitItem(Point point)
        {
            return HitTest(point);
        }

        public override Rectangle Bounds
        {
            get { return base.Bounds; }
            set
            {
                base.Bounds = value;
                // This guards calls made before the button exists; after that, every set copies
                // the new bounds to the button.
                if (mOptionsButton != null)
                    mOptionsButton.Extents = value;
            }
        }

        /// <summary>
        /// Write-only: the point goes to the first position-in-world behavior inside the composite,
        /// and it is dropped if Behavior is not a composite or holds no such behavior.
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
    }
}
