namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.HUDs
{
    using PlugIn = Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn;
    using System.Drawing;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Display.Geometry;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.OverlayControls.Controls;

    /// <summary>
    /// This control flips the section plane. The command CommandFlipSectionPlane is the one that does the job here.
    /// </summary>
    public class FlipButton : Autodesk.Catalyst.Components.OverlayControls.Controls.Button
    {
        #region Fields (2) 

        /// <summary>
        /// Drawn over the button at a position recomputed on every Draw call, so its stored extents
        /// only keep the size between frames.
        /// </summary>
        private ImageSprite mOptionsIcon;
        private SectionPlaneOptions mSectionPlaneOptions;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="FlipButton"/> class.
        /// </summary>
        public FlipButton(SectionPlaneOptions headsUpDisplay)
            : base(headsUpDisplay)
        {
            // The highlight image is used both as the button's highlight state and as the overlay
            // icon, so changing one asset changes both.
            SetImages(PlugIn.Statics.SectionPlaneFlipHightlight, PlugIn.Statics.SectionPlaneFlipNormal);
            mOptionsIcon = new ImageSprite(GlobalStorageProvider.Instance, PlugIn.Statics.SectionPlaneFlipHightlight);
            mSectionPlaneOptions = headsUpDisplay;

            // Set the command and the tool tip.
            Command command = mSectionPlaneOptions.Application.CommandManager.Commands[PlugIn.Globals.CommandFlipSectionPlane];
            // If the command is not registered under this identifier, the button keeps no handler
            // and no tool tip rather than failing.
            if (command != null)
            {
                Handler = command;
                Autodesk.Catalyst.Components.Controls.Objects.RibbonControl ribbonControl = mSectionPlaneOptions.Application.ControlManager.LookUpRibbonControlByCommand(command);
                // Tool tips are borrowed from the ribbon control bound to the same command, so
                // both places show the same text.
                if (ribbonControl != null)
                {
                    ToolTips = ribbonControl.ToolTips;
                }
            }
        }

        #endregion Constructors 

        /// <summary>
        /// Gets the display options HUD.
        /// </summary>
        public SectionPlaneOptions SectionPlaneOptionsHUD
        {
            get
            {
                return mSectionPlaneOptions;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is selectable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is selectable; otherwise, <c>false</c>.
        /// </value>
        public override bool IsSelectable
        {
            // Never selectable, so clicking it does not replace the model selection the flip
            // command works on.
            get { return false; }
        }

        /// <summary>
        /// Base responses for pointer-controlled action. OnClick will call the handler when its actions are complete.
        /// </summary>
        /// <param name="pathToObject">The link to this control.</param>
        public override void OnClick(PathedObject pathToObject)
        {
            // Clicks routed to a child or other object on the path are ignored; only a click that
            // lands on this button runs the handler.
            if (pathToObject.Object == this)
            {
                base.OnClick(pathToObject);
            }
        }

        /// <summary>
        /// Draws this instance.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Only a model draw context can draw the sprite; for any other context nothing is
            // drawn, not even the base button.
            Autodesk.Catalyst.Components.Model.Objects.ModelHeadsUpDisplayDrawContext drawContext = context as Autodesk.Catalyst.Components.Model.Objects.ModelHeadsUpDisplayDrawContext;
            if (drawContext != null)
            {
                // Call base Draw 
                base.Draw(context);

                // Set the image options in the left side
                Point location = this.Extents.Location;
                // Centres the icon vertically and uses the same margin from the left edge, e.g.
                // height 32 and icon 16 give shift 8, placing the icon at (x+8, y+8).
                int shift = (this.Extents.Height - mOptionsIcon.Extents.Height) / 2;
                location.Offset(shift, shift);
                // Only the location changes; the icon keeps its own size.
                mOptionsIcon.Extents = new Rectangle(location, mOptionsIcon.Extents.Size);
                drawContext.Draw(mOptionsIcon);
            }
        }
    }
}
