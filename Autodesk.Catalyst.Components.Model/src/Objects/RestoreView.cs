using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    using Autodesk.Catalyst.Components.Display.Common;
    using Autodesk.Catalyst.Components.Interfaces.Display;

    /// <summary>
    /// Records the view's size, resolution and background before an image render, and writes them
    /// back when the render completes.
    /// </summary>
    public class RestoreView : IImageRenderComplete
    {
        private View mView;

        private double mWidth;

        private double mHeight;

        private float mPixelsPerPoint;

        private int mDimWidth;

        private int mDimHeight;

        /// <summary>
        /// The saved reference is the same background object, not a copy, so changes made to that
        /// object during the render are not undone.
        /// </summary>
        private IBackground mBackGround; //Ok to not be a copy, we just want to restore usingthis object

        public RestoreView(View view)
        {
            mView = view;

            mWidth = view.Width;
            mHeight = view.Height;
            mDimWidth = view.Dimensions.Width;
            mDimHeight = view.Dimensions.Height;
            mPixelsPerPoint = view.PixelsPerPoint;
            mBackGround = view.Background;//BySettingthe background using this object, no copy is made
        }

        public void OnComplete()
        {
            if (mView != null)
            {
                // All properties are set inside one Begin/EndChange pair, so the view is updated
                // once rather than after each property.
                mView.BeginChange();
                mView.Width = mWidth;
                mView.Height = mHeight;
                mView.Dimensions = new System.Drawing.Size(mDimWidth, mDimHeight);
                mView.PixelsPerPoint = mPixelsPerPoint;
                mView.Background = mBackGround;//By setting the background using this object, no copy is made
                mView.EndChange(true);
            }
        }
    }
}
