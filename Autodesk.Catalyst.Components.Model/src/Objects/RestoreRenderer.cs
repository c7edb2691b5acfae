/*
 * Takes a snapshot of a renderer's environment and antialiasing setting at construction and
 * reapplies both in OnComplete after an image render.
 */
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    using Autodesk.Catalyst.Components.Display.Renderer;
    using Autodesk.Catalyst.Components.Interfaces.Environments;

    public class RestoreRenderer : IImageRenderComplete
    {
        private Renderer mRenderer;

        private IEnvironment mEnvironment;

        private bool mAntialiasEnable;

        public RestoreRenderer(Renderer renderer)
        {
            mRenderer = renderer;
            // The environment is kept as a reference, so OnComplete reassigns the same object, not
            // a copy.
            mEnvironment = renderer.Environment;
            mAntialiasEnable = renderer.AntiAliasEnable;
        }

        public void OnComplete()
        {
            if (mRenderer != null)
            {
                mRenderer.Environment = mEnvironment;
                mRenderer.AntiAlias(mAntialiasEnable);
            }
        }
    }
}
