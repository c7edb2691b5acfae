using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using DisplayText = Autodesk.Catalyst.Components.Display.Geometry.Text;

namespace Autodesk.Catalyst.Components.OverlayControls.Glyph
{
    /// <summary>
    /// What a glyph offers: its identifier, the entries of its flyout menu and the room kept
    /// before the entries' text, in percent of the image width.
    /// </summary>
    public class GlyphStruct
    {
        public string UniqueIdentifier { get; set; }

        public double TextPaddingPercent { get; set; }

        public List<GlyphFlyoutMenuItemStruct> FlyoutItems { get; } = new List<GlyphFlyoutMenuItemStruct>();
    }

    /// <summary>
    /// An entry of a glyph's flyout menu.
    /// </summary>
    public class GlyphFlyoutMenuItemStruct
    {
        public string mUniqueIdentifier;
        public string mText;
        public Bitmap mImage;
        public bool mEnabled = true;
        public double mTextPercentOffsetX;
    }

    /// <summary>
    /// A row of a glyph's flyout menu: its image with the text after it.
    /// </summary>
    public class GlyphFlyoutMenuItem : OverlayCacheControlItem
    {
        private const int TEXT_SIZE = 13;

        private GlyphFlyoutMenuItemStruct mItemStruct;
        private DisplayText mText;
        private Rectangle mRegion;
        private Rectangle mScreenPos;

        public GlyphFlyoutMenuItem(GlyphFlyoutMenu menu, GlyphFlyoutMenuItemStruct itemStruct)
            : base(menu)
        {
            mItemStruct = itemStruct;
            ImageDefault = itemStruct.mImage ?? new Bitmap(16, 16);
            mText = new DisplayText(GlobalStorageProvider.Instance, itemStruct.mText ?? string.Empty);
            mText.FontSize = TEXT_SIZE;
            mText.Color = Color.White;
        }

        public string UniqueIdentifier
        {
            get { return mItemStruct.mUniqueIdentifier; }
        }

        public bool Enabled
        {
            get { return mItemStruct.mEnabled; }
        }

        public double TextWidth
        {
            get { return mText.ComputeSize().Width; }
        }

        /// <summary>
        /// The row's area within the menu.
        /// </summary>
        public Rectangle GlyphMenuItemRegion
        {
            get { return mRegion; }
        }

        /// <summary>
        /// The row's area in the window.
        /// </summary>
        public Rectangle GlyphMenuItemScreenPos
        {
            get { return mScreenPos; }
            set { mScreenPos = value; }
        }

        /// <summary>
        /// Places the row at the location within the menu, as wide as its image and the text room.
        /// </summary>
        public void SetGlyphMenuItemRegion(Point location, int textWidth)
        {
            mRegion = new Rectangle(location, new Size(ImageDefault.Width + textWidth, ImageDefault.Height));
        }

        /// <summary>
        /// Adds the row's image and text, at its place in the window, to the list.
        /// </summary>
        public void AddMenuDisplayItem(ref DisplayList displayList)
        {
            ImageSprite sprite = new ImageSprite(GlobalStorageProvider.Instance, ImageDefault);
            sprite.Extents = new Rectangle(mScreenPos.Location, ImageDefault.Size);
            displayList.Add(new DisplayListItem(sprite));
            int textX = mScreenPos.X + ImageDefault.Width + (int)(ImageDefault.Width * mItemStruct.mTextPercentOffsetX / 100.0);
            mText.Position = new Point3d(textX, mScreenPos.Y, 0);
            displayList.Add(new DisplayListItem(mText));
        }
    }
}
