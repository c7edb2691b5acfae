/*
 * Draws a heads-up panel listing the parts list of the model document's active component. The
 * constructor builds a frame with a breadcrumb banner and an empty tree. Each Draw call rebuilds
 * the tree's rows from the current model, places the frame at the panel's bounds and the rows
 * under the banner, and then grows the bounds to fit both. The next draw starts from the size this
 * one measured.
 */
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;

namespace Autodesk.Catalyst.Novastar.PlugIns.PartsList.HUDs
{
    /// <summary>
    /// The panel of a document's parts list: a row for each item (its number and its component's
    /// name) under a banner whose close button runs the close handler.
    /// </summary>
    public class PartsListHUD : Autodesk.Catalyst.Components.OverlayControls.Windows.Window
    {
        private Frame mFrame;
        private TreeView mItems;

        public PartsListHUD(Application application, Document document)
            : base(application)
        {
            Document = document;
            mWindow = document.DefaultWindow;
            mFrame = new Frame(this, true);
            FrameBannerBreadCrumb banner = new FrameBannerBreadCrumb(mFrame);
            banner.BreadCrumbs.Push(new BreadCrumb(this, BreadCrumbLocation.AlignedLeft) { Text = "Parts List" });
            mFrame.Banner = banner;
            mItems = new TreeView(this);
            UniqueIdentifier = "Novastar-HUD-PartsList";
        }

        /// <summary>
        /// Reads and writes the banner's handler; the cast holds only while the frame's banner is
        /// still the breadcrumb banner set in the constructor.
        /// </summary>
        public Command CloseHandler
        {
            get { return ((FrameBannerBreadCrumb)mFrame.Banner).CloseHandler; }
            set { ((FrameBannerBreadCrumb)mFrame.Banner).CloseHandler = value; }
        }

        /// <summary>
        /// The rows of the items of the model's parts list, as the panel last drew them.
        /// </summary>
        public TreeView Items
        {
            get { return mItems; }
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelDocument document = Document as ModelDocument;
            ComponentDefinition definition = document != null && document.ActiveComponentInstance != null ? document.ActiveComponentInstance.Child : null;
            // Rows are rebuilt from scratch on every draw, so the list follows changes to the
            // parts list; with no model document or no active instance it stays empty.
            mItems.Nodes.Clear();
            if (definition != null)
            {
                // Only component items become rows; other item kinds in the parts list are
                // skipped.
                foreach (PartsListComponentItem item in definition.PartsList.Items.OfType<PartsListComponentItem>())
                {
                    TreeNode row = new TreeNode(this);
                    row.Text = item.ID + "  " + (item.ComponentDefinition != null ? item.ComponentDefinition.Name : string.Empty);
                    mItems.Add(row);
                }
            }

            PushDefaultAttributes(context);
            // The frame keeps its own width; its height is the panel's if that is positive,
            // otherwise the frame's previous height.
            mFrame.Extents = new Rectangle(Bounds.Location, new Size(mFrame.Extents.Width, Bounds.Height > 0 ? Bounds.Height : mFrame.Extents.Height));
            mFrame.Draw(context);
            mItems.SetLocation(new Point(Bounds.X, Bounds.Y + mFrame.Banner.Extents.Height));
            mItems.Draw(context);
            PopDefaultAttributes(context);
            // The panel's size becomes the wider of frame and rows, and the banner's height plus
            // the rows' height, which the next draw reads back as the frame height.
            Bounds = new Rectangle(Bounds.Location, new Size(System.Math.Max(mFrame.Extents.Width, mItems.Extents.Width),
                mFrame.Banner.Extents.Height + mItems.Extents.Height));
        }
    }
}
