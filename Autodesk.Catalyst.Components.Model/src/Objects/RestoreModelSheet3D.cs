/*
 * Records the sheet's active grid visibility at construction and writes it back in OnComplete, so
 * the grid ends up as it was before the render.
 */
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public class RestoreModelSheet3D : IImageRenderComplete
    {
        private ModelSheet3D mModelSheet3D;

        private bool mGridVisible;

        public RestoreModelSheet3D(ModelSheet3D modelSheet)
        {
            mModelSheet3D = modelSheet;
            mGridVisible = mModelSheet3D.ActiveGrid.Visible;
        }

        public void OnComplete()
        {
            mModelSheet3D.ActiveGrid.Visible = mGridVisible;
        }
    }
}
