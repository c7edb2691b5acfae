using System.Drawing;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// A heads-up display drawn from cached images: its default-state image over its bounds, then
    /// the display list it builds. The regions image, of the same size, tells its parts apart.
    /// </summary>
    public abstract class OverlayCacheControl : Windows.Window
    {
        private Bitmap mImageForRegions;
        private Bitmap mImageForDefaultState;

        protected OverlayCacheControl(Application application)
            : base(application)
        {
        }

        public Bitmap ImageForRegions
        {
            get { return mImageForRegions; }
        }

        public Bitmap ImageForDefaultState
        {
            get { return mImageForDefaultState; }
        }

        public void SetImages(Bitmap imageForRegions, Bitmap imageForDefaultState)
        {
            mImageForRegions = imageForRegions;
            mImageForDefaultState = imageForDefaultState;
            Invalidate();
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext == null)
            {
                return;
            }
            if (mImageForDefaultState != null)
            {
                ImageSprite sprite = new ImageSprite(GlobalStorageProvider.Instance, mImageForDefaultState);
                sprite.Extents = Bounds;
                modelContext.Draw(sprite);
            }
            GetDrawDisplayList(modelContext);
        }

        /// <summary>
        /// Builds and draws what the display shows over its image; returns it.
        /// </summary>
        protected virtual DisplayList GetDrawDisplayList(ModelHeadsUpDisplayDrawContext modelDrawContext)
        {
            return null;
        }
    }

    /// <summary>
    /// An item of a cached display: it builds the display list that draws it.
    /// </summary>
    public abstract class OverlayCacheControlItem : HeadsUpDisplayItem
    {
        protected OverlayCacheControlItem(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }

        public virtual DisplayList GetDrawDisplayList(ModelHeadsUpDisplayDrawContext modelDrawContext)
        {
            return null;
        }
    }
}
