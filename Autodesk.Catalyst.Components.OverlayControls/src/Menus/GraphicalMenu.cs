using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;

namespace Autodesk.Catalyst.Components.OverlayControls.Menus
{
    /// <summary>
    /// A menu drawn as one image: its regions image, of the same size, paints each item's area in
    /// the item's region color, so the item under a point is the one whose color is there.
    /// </summary>
    public abstract class GraphicalMenu : OverlayCacheControl
    {
        private List<GraphicalMenuItem> mItems = new List<GraphicalMenuItem>();

        protected GraphicalMenu(Application application)
            : base(application)
        {
        }

        public List<GraphicalMenuItem> Items
        {
            get { return mItems; }
        }

        /// <summary>
        /// The item whose region color is at the point (relative to the menu), or null.
        /// </summary>
        public override HeadsUpDisplayItem GetHitItem(Point point)
        {
            Bitmap regions = ImageForRegions;
            if (regions == null || point.X < 0 || point.Y < 0 || point.X >= regions.Width || point.Y >= regions.Height)
            {
                return null;
            }
            int color = regions.GetPixel(point.X, point.Y).ToArgb() & 0xFFFFFF;
            return mItems.Find(item => (item.RegionColor.ToArgb() & 0xFFFFFF) == color);
        }

        /// <summary>
        /// Draws the menu's image, then the highlight image of the item under the mouse.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            PushDefaultAttributes(context);
            base.Draw(context);
            foreach (GraphicalMenuItem item in mItems)
            {
                item.Draw(context);
            }
            PopDefaultAttributes(context);
        }
    }

    /// <summary>
    /// A menu of items known by their identifiers.
    /// </summary>
    public class GraphicalIdMenu : GraphicalMenu
    {
        public GraphicalIdMenu(Application application)
            : base(application)
        {
        }
    }

    /// <summary>
    /// An item of a graphical menu: the area of its region color; while it is highlighted its
    /// highlight image is drawn over the menu.
    /// </summary>
    public class GraphicalMenuItem : Control
    {
        public GraphicalMenuItem(GraphicalMenu menu)
            : base(menu)
        {
        }

        public Color RegionColor { get; set; }

        public override Rectangle Extents
        {
            get { return HeadsUpDisplay.Bounds; }
            set { }
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext == null || !IsHighlighted || ImageForHighlight == null)
            {
                return;
            }
            ImageSprite sprite = new ImageSprite(GlobalStorageProvider.Instance, ImageForHighlight);
            sprite.Extents = Extents;
            modelContext.Draw(sprite);
        }
    }

    /// <summary>
    /// What happened to a graphical menu item.
    /// </summary>
    public class HUDItemArgs : EventArgs
    {
        public enum Context
        {
            /// <summary>
            /// A mouse button went down on the item.
            /// </summary>
            Selection,

            /// <summary>
            /// A mouse button came up on the item: it was clicked.
            /// </summary>
            Select
        }

        public HUDItemArgs(Context eventContext)
        {
            EventContext = eventContext;
        }

        public Context EventContext { get; private set; }
    }

    /// <summary>
    /// A graphical menu item known by an identifier; it tells OnEvent when the mouse goes down and
    /// up on it.
    /// </summary>
    public class GraphicalMenuIdItem : GraphicalMenuItem
    {
        private string mId;

        public GraphicalMenuIdItem(GraphicalMenu menu, string id)
            : base(menu)
        {
            mId = id;
        }

        public string Id
        {
            get { return mId; }
        }

        public event EventHandler OnEvent;

        public override void OnMouseEventDown(MouseEventContext context)
        {
            base.OnMouseEventDown(context);
            Fire(HUDItemArgs.Context.Selection);
        }

        public override void OnMouseEventUp(MouseEventContext context)
        {
            base.OnMouseEventUp(context);
            Fire(HUDItemArgs.Context.Select);
        }

        private void Fire(HUDItemArgs.Context eventContext)
        {
            EventHandler handler = OnEvent;
            if (handler != null)
            {
                handler(this, new HUDItemArgs(eventContext));
            }
        }
    }
}
