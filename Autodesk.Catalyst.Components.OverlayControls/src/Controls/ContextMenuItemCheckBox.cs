using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Autodesk.Catalyst.Components.OverlayControls.Properties;
using HeadsUpDisplay = Autodesk.Catalyst.Components.Framework.Objects.HeadsUpDisplay;
using RibbonControlCheckBox = Autodesk.Catalyst.Components.Controls.Objects.RibbonControlCheckBox;
using System.Drawing;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>A Context Menu Check Box ribbon control for the Head's Up Display system.</summary>
    public class ContextMenuItemCheckBox : ContextMenuItem
    {
        /// <summary>The context menu item check box.</summary>
        private RibbonControlCheckBox mRibbonControlCheckBox;

        /// <summary>The unchecked image.</summary>
        private Bitmap mUnCheckedImage;
        /// <summary>The dark background image.</summary>
        private Bitmap mDarkBackgroundImage;

        /// <summary>Initializes a new instance of the <see cref="ContextMenuItemCheckBox"/> class.</summary>
        /// <param name="headsUpDisplay">The linked HUD.</param>
        /// <param name="ribbonControlCheckbox">The ribbon control check box linked to this context menu item.</param>
        public ContextMenuItemCheckBox(HeadsUpDisplay headsUpDisplay, RibbonControlCheckBox ribbonControlCheckbox) : base(headsUpDisplay, ribbonControlCheckbox)
        {
            this.mRibbonControlCheckBox = ribbonControlCheckbox;
            // When no image is supplied, both the checked and unchecked icons fall back to images
            // built from the same IconOK resource.
            this.mDarkBackgroundImage = mRibbonControlCheckBox.DarkBackgroundImage == null ? ImageCacheManager.GetOutlinedImageFromImage(Resources.IconOK.ToBitmap()) : mRibbonControlCheckBox.DarkBackgroundImage;
            this.mUnCheckedImage = mRibbonControlCheckBox.UnCheckedImage == null ? ImageCacheManager.GetContourFromImage(Resources.IconOK.ToBitmap()) : mRibbonControlCheckBox.UnCheckedImage;
            // The resting icon follows IsChecked only at construction. Afterwards, only the
            // highlight handlers update it.
            this.Icon = mRibbonControlCheckBox.IsChecked ? mDarkBackgroundImage : mUnCheckedImage;
            this.UniqueIdentifier = mRibbonControlCheckBox.UniqueIdentifier;
            this.Caption = mRibbonControlCheckBox.Text;
        }

        /// <summary>Gets or sets a value indicating whether this <see cref="ContextMenuItem"/> is enabled.</summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public override bool Enabled
        {
            get
            {
                if (mRibbonControlCheckBox != null)
                {
                    // Only when the check box defers its enabled state to its command does the
                    // command's Enabled decide. If the handler is not a Command, the check box's
                    // own Enabled flag is used.
                    if (mRibbonControlCheckBox.CommandControlEnableState)
                    {
                        var targetCommand = mRibbonControlCheckBox.Handler as Command;
                        if (targetCommand != null)
                        {
                            return targetCommand.Enabled;
                        }
                    }
                    return mRibbonControlCheckBox.Enabled;
                }
                // With no linked check box, the entry reads as disabled.
                return false;
            }
        }

        /// <summary>Event handler called to highlight begin on entry.</summary>
        /// <param name="pathToObject">Path to the package element object node.</param>
        public override void OnHighlightBegin(PathedObject pathToObject)
        {
            // Flip the image on highlight
            if (mRibbonControlCheckBox.IsChecked)
            {
                // While highlighted, the icon shows the opposite of the current check state.
                // OnHighlightEnd restores the matching one.
                Icon = mUnCheckedImage;
            }
            else
            {
                Icon = mDarkBackgroundImage;
            }
            base.OnHighlightBegin(pathToObject);
        }

        /// <summary>Event handler called to highlight end on exit.</summary>
        /// <param name="pathToObject">Path to the package element object node.</param>
        public override void OnHighlightEnd(PathedObject pathToObject)
        {
            // Flip the image on highlight end
            if (mRibbonControlCheckBox.IsChecked)
            {
                // IsChecked is read again here, so a state change made during the highlight shows
                // once it ends.
                Icon = mDarkBackgroundImage;
            }
            else
            {
                Icon = mUnCheckedImage;
            }
            base.OnHighlightEnd(pathToObject);
        }

        /// <summary>Event handler called onclick on release.</summary>
        /// <param name="pathToObject">Path to the package element object node.</param>
        public override void OnClick(PathedObject pathToObject)
        {
            // A Command handler takes precedence and is executed with the check box as its
            // argument. Any other handler gets OnClick. With no handler, a click does nothing.
            var targetCommand = mRibbonControlCheckBox.Handler as Command;
            if (targetCommand != null)
            {
                targetCommand.Execute(this.mRibbonControlCheckBox);
            }
            else if (mRibbonControlCheckBox.Handler != null)
            {
                mRibbonControlCheckBox.Handler.OnClick(this.mRibbonControlCheckBox);
            }
        }
    }
}
