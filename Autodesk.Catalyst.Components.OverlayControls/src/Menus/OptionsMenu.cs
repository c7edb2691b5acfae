/*
 * Provides a heads-up display window made of a single options button, drawn in a document's
 * default window. Both constructors create the button, size the window to the button's extents and
 * install a composite behavior holding a fade behavior. Setting WorldPosition later adds or
 * updates a position-in-world behavior inside that composite. The window's Bounds and the button's
 * Extents are kept equal, and Draw pushes the button as the hit-test item around its own drawing.
 * Show and Hide add the window to and remove it from the default window's heads-up display list,
 * and a flag makes repeated calls do nothing.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.PlugIn;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.OverlayControls.Menus
{



    public class OptionsMenu : Windows.Window
    {
        #region Constructor
        
        /// <summary>
        /// Uses the caller's normal and highlight images for the button. The document's
        /// DefaultWindow is read here, so document must not be null.
        /// </summary>
        public OptionsMenu(Framework.Objects.Application application, Document document, Bitmap defaultImage, Bitmap highlightImage)
            : base(application)
        {
            Document = document;
            Window = document.DefaultWindow;
            mOptionsButton = new OptionsButton(this, defaultImage, highlightImage); 

            // The window bounds start from the button's extents, and the Bounds setter copies them
            // back to the button.
            Bounds = mOptionsButton.Extents;
            HeadsUpDisplayCompositeBehavior compositeBehavior = new HeadsUpDisplayCompositeBehavior(this);
            HeadsUpDisplayFadeBehavior fadeBehavior = new HeadsUpDisplayFadeBehavior(this);
            compositeBehavior.AddBehavior(fadeBehavior);
            // The composite lets more behaviors be added later, as WorldPosition does.
            Behavior = compositeBehavior;
        }

        
        /// <summary>
        /// Uses the Statics normal and highlight images, with the given icon shown on the button.
        /// </summary>
        public OptionsMenu(Framework.Objects.Application application, Document document, Bitmap icon)
            : base(application)
        {
            Document = document;
            Window = document.DefaultWindow;
            mOptionsButton = new OptionsButton(this, Statics.OptionsButtonNormal, Statics.OptionsButtonHighlight, icon);

            Bounds = mOptionsButton.Extents;
            HeadsUpDisplayCompositeBehavior compositeBehavior = new HeadsUpDisplayCompositeBehavior(this);
            HeadsUpDisplayFadeBehavior fadeBehavior = new HeadsUpDisplayFadeBehavior(this);
            compositeBehavior.AddBehavior(fadeBehavior);
            Behavior = compositeBehavior;
        }
        #endregion

        #region Public Methods
        #region ContextMenuSource Manipulation
        
        public void SetContextMenuSource(ContextMenuSource contextMenuSource)
        {
            mOptionsButton.SetContextMenuSource(contextMenuSource);
        }
        #endregion


        #region Icon
        // Sets the icon of the menu.
        public void SetIcon(Bitmap icon)
        {
            mOptionsButton.SetIcon(icon);
        }
        #endregion

        #region ToolTip
        // Sets the tooltip for the menu.
        public void SetTooltip(Autodesk.Catalyst.Components.Controls.Objects.ToolTip tooltip)
        {
            mOptionsButton.SetTooltip(tooltip);
        }
        #endregion
        #endregion

        #region HeadsUpDisplay Overrides
        /// <summary>
        /// Delegates to the base HitTest; the button is registered as the hit-test item during
        /// Draw.
        /// </summary>
        public override HeadsUpDisplayItem GetHitItem(Point point)
        {
            return HitTest(point);
        }
        #region Position in 3d Space
        public Autodesk.Catalyst.Components.Core.Math.Point3d WorldPosition
        {
            // Write-only. Updates the first position-in-world behavior in the composite, or adds
            // one if none exists; nothing happens when Behavior is not a composite.
            set
            {
                HeadsUpDisplayCompositeBehavior behavior = Behavior as HeadsUpDisplayCompositeBehavior;
                if (behavior != null)
                {
                    var found = false;
                    foreach (var b in behavior)
                    {
                        var posBehavior = b as HeadsUpDisplayPositionInWorldBehavior;
                        if (posBehavior != null)
                        {
                            found = true;
                            posBehavior.WorldPosition = value;
                            break;
                        }
                    }
                    if (!found)
                    {
                        var posBehavior = new HeadsUpDisplayPositionInWorldBehavior(this);
                        posBehavior.WorldPosition = value;
                        behavior.AddBehavior(posBehavior);
                    }
                }
            }
        }
        #endregion
        #endregion

        #region Overrides
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Draws only with a model draw context; any other context draws nothing.
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext != null)
            {
                PushDefaultAttributes(context);

                if (mOptionsButton != null)
                {
                    // The extents are copied from Bounds again on each draw.
                    mOptionsButton.Extents = Bounds;
                    // The button is the hit-test item only for its own draw call and is popped
                    // right after it.
                    modelContext.PushHitTestItem(mOptionsButton);
                    mOptionsButton.Draw(modelContext);
                    modelContext.PopHitTestItem();
                }

                PopDefaultAttributes(context);
            }

        }

        public override Rectangle Bounds
        {
            get
            {
                return base.Bounds;
            }
            set
            {
                base.Bounds = value;
                // Keeps the button's extents equal to the window bounds whenever the button
                // exists.
                if (mOptionsButton != null)
                {
                    mOptionsButton.Extents = value;
                }
            }
        }

        public override bool IsShowing()
        {
            return mIsShowing;
        }

        /// <summary>
        /// Adds the window to the display list and starts the behaviors. A call while already
        /// showing returns early, so the window is never added twice.
        /// </summary>
        public override void Show()
        {
            if (IsShowing())
                return;

            Window.HeadsUpDisplays.Add(this);
            Behavior.Begin();
            mIsShowing = true;
        }

        /// <summary>
        /// Removes the window from the list; the behaviors are not stopped here.
        /// </summary>
        public override void Hide()
        {
            if (!IsShowing())
                return;

            Window.HeadsUpDisplays.Remove(this);
            mIsShowing = false;
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Empty override; the button is built in the constructors instead.
        /// </summary>
        protected override void Compose()
        {
        }

        #endregion

        #region Private Fields
        private OptionsButton mOptionsButton;
        /// <summary>
        /// Showing state is tracked in this flag, not read from the display list.
        /// </summary>
        private bool mIsShowing = false;
        #endregion
    }
}
