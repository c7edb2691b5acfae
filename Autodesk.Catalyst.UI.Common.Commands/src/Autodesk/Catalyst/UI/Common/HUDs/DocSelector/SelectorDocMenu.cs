namespace Autodesk.Catalyst.UI.Common.HUDs.DocSelector
{
    using System.Drawing;
    using Autodesk.Catalyst.Components.Display.Geometry;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.OverlayControls.Menus;
    using Autodesk.Catalyst.UI.Common.PlugIn;

    /// <summary>
    /// The document switcher the selector button opens: the selector toolbar above a strip of
    /// the open documents, each shown by a picture of its window.
    /// </summary>
    public class SelectorDocMenu : HeadsUpDisplay
    {
        private readonly SelectorToolbar mToolbar;
        private readonly StripMenuItems mItems;

        public SelectorDocMenu(Application application)
            : base(application)
        {
            mToolbar = new SelectorToolbar(application, this);
            mItems = new StripMenuItems(this);
        }

        /// <summary>
        /// One item for each open document, side by side below the toolbar.
        /// </summary>
        protected override void Compose()
        {
            mItems.Clear();
            Size itemSize = Statics.SelectorDocItemHudBaseDefault.Size;
            int top = Bounds.Top + Statics.SelectorToolbarDefault.Height;
            int index = 0;
            foreach (Document document in Application.Documents)
            {
                SelectorMenuItem item = new SelectorMenuItem(this, index);
                item.ItemHUD = new SelectorItemHud(Application, document);
                item.Bounds = new Rectangle(Bounds.Left + index * itemSize.Width, top, itemSize.Width, itemSize.Height);
                item.UpdateScreenshots();
                mItems.Add(item);
                index++;
            }
        }

        public override void Show()
        {
            if (IsShowing())
            {
                return;
            }
            base.Show();
            mToolbar.Show();
            foreach (StripMenuItem item in mItems)
            {
                item.Show();
            }
        }

        public override void Hide()
        {
            foreach (StripMenuItem item in mItems)
            {
                item.Hide();
            }
            mToolbar.Hide();
            base.Hide();
        }

        public override HeadsUpDisplayItem GetHitItem(Point point)
        {
            return mItems.GetHitItem(point);
        }

        /// <summary>
        /// The toolbar and the items are displays of their own and draw themselves.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
        }
    }

    /// <summary>
    /// A document of the switcher, shown by a picture of its window.
    /// </summary>
    public class SelectorItemHud : HeadsUpDisplay
    {
        private readonly Document mDocument;
        private Bitmap mScreenshot;

        public SelectorItemHud(Application application, Document document)
            : base(application)
        {
            mDocument = document;
        }

        /// <summary>
        /// Takes a new picture of the document's window at the item's size.
        /// </summary>
        public void UpdateScreenshot()
        {
            Size size = Bounds.Size.IsEmpty ? Statics.SelectorDocItemHudBaseDefault.Size : Bounds.Size;
            mScreenshot = mDocument.DefaultWindow != null ? mDocument.DefaultWindow.DrawImage(size.Width, size.Height) : null;
        }

        public override HeadsUpDisplayItem GetHitItem(Point point)
        {
            return null;
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext == null)
            {
                return;
            }
            ImageSprite sprite = new ImageSprite(GlobalStorageProvider.Instance, mScreenshot ?? Statics.SelectorDocItemHudDefault);
            sprite.Extents = Bounds;
            modelContext.Draw(sprite);
        }
    }
}
