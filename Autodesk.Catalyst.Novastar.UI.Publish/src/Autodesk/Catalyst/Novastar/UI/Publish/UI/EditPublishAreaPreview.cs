using Autodesk.Catalyst.Novastar.UI.Publish.HUD;

namespace Autodesk.Catalyst.Novastar.UI.Publish.UI
{
    /// <summary>
    /// Shows a size on a document's publish area frame while the publish area dialog is open, and
    /// puts the frame back to the area's own size at the end.
    /// </summary>
    public class EditPublishAreaPreview
    {
        private readonly PublishArea mPublishAreaHUD;

        public EditPublishAreaPreview(PublishArea publishAreaHUD)
        {
            mPublishAreaHUD = publishAreaHUD;
        }

        public void Start(Autodesk.Catalyst.Components.Interfaces.Storage.IStorageProvider storageProvider, float width, float height)
        {
            Update(width, height);
        }

        public void Update(float width, float height)
        {
            if (width <= 0 || height <= 0)
            {
                return;
            }
            mPublishAreaHUD.Bounds = PublishArea.FitFrame(mPublishAreaHUD.Window.ClientWindowSize, new System.Drawing.Size((int)width, (int)height));
            mPublishAreaHUD.Invalidate();
        }

        public void End()
        {
            mPublishAreaHUD.UpdateFrame();
            mPublishAreaHUD.Invalidate();
        }
    }
}
