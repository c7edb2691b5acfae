using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Contexts;
using Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.HUDs
{
    /// <summary>
    /// Button for Edit text.
    /// </summary>
    public class EditTextButton : Button
    {
        #region Variables/Fields

        private ImageSprite mEditIcon;
        private TextOptionsHUD mTextOptionsHUD;
        #endregion

        #region Constructors/Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EditTextButton"/> class.
        /// </summary>
        /// <param name="headsUpDisplay">The heads up display.</param>
        public EditTextButton(TextOptionsHUD headsUpDisplay)
            : base(headsUpDisplay)
        {
            // Highlight image is passed first and default second; the separate icon sprite below
            // always uses the default image.
            this.SetImages(PlugIn.Statics.EditTextHighlight, PlugIn.Statics.EditTextDefault);
            this.mEditIcon = new ImageSprite(GlobalStorageProvider.Instance, PlugIn.Statics.EditTextDefault);
            mTextOptionsHUD = headsUpDisplay;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this instance is selectable.
        /// </summary>
        /// <value><c>true</c> if this instance is selectable; otherwise, <c>false</c>.</value>
        public override bool IsSelectable
        {
            get
            {
                // The button cannot be selected; its action runs on highlight, not on a click.
                return false;
            }
        }

        #endregion

        #region Public members

        /// <summary>
        /// Called when [highlight begin].
        /// </summary>
        /// <param name="pathToObject">The path to object.</param>
        public override void OnHighlightBegin(PathedObject pathToObject)
        {
            base.OnHighlightBegin(pathToObject);
            // Hovering over the button opens the text-source context menu straight away, with no
            // click needed.
            ContextMenuDimensionTextSource contextMenu = new ContextMenuDimensionTextSource();
            this.ShowContextMenu(contextMenu);
        }

        /// <summary>
        /// Draws the HUD button.
        /// </summary>
        /// <param name="context">The context.</param>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Only a model HUD context can draw the extra sprite. In other contexts nothing is
            // drawn, not even the base button.
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (null != modelContext)
            {
                base.Draw(context);

                var point = this.Extents.Location;
                // Centres the icon using the height difference and applies the same offset to both
                // axes, which assumes a square button. For example, a 24 px button and a 16 px
                // icon give an offset of 4.
                var width = (this.Extents.Height - this.mEditIcon.Extents.Height)/2;
                point.Offset(width, width);
                this.mEditIcon.Extents = new Rectangle(point, this.mEditIcon.Extents.Size);
                modelContext.Draw(mEditIcon);
            }
        }

        #endregion

        #region Private members

        /// <summary>
        /// Shows the context menu.
        /// </summary>
        /// <param name="source">The source.</param>
        private void ShowContextMenu(ContextMenuSource source)
        {
            ContextMenuEvents events = this.HeadsUpDisplay.Application.EventManager.ContextMenuEvents;
            ContextMenuHeadsUpDisplayTrigger trigger = new ContextMenuHeadsUpDisplayTrigger(this.HeadsUpDisplay, this);
            // The menu is anchored to the button's extents in the HUD's window.
            ContextMenuEventShowContext eventShowContext = new ContextMenuEventShowContext(this.Extents, source, trigger, this.HeadsUpDisplay.Window);
            events.FireShow(eventShowContext);
        }

        #endregion
    }
}
