/*
 * Helpers that swap the image behind raster annotations, rebuild their display nodes and report a
 * failed image change in an error dialog. BroadCastTextureChange walks every annotation that
 * depends on the old image asset and moves its keyed-asset reference from the old texture hash to
 * the new one. It then sets the new texture, redraws the annotation through RedrawRaster and
 * refreshes its snapshots.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands.Util
{
    using System;
    using Autodesk.Catalyst.Components.Annotations.Interface;
    using Autodesk.Catalyst.Components.Annotations.Utility;
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
    using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;

    public static class StaticUtils
    {
        public static void BroadCastTextureChange(IllustrationDocument doc, ImageAsset oldImageAsset, ImageAsset newImageAsset)
        {
            // Each dependent is rebound on its own, so the document's keyed-asset counts move by
            // one per annotation: one decrement under the old hash and one increment under the
            // new.
            foreach (var dependent in oldImageAsset.GetDependants<IRasterAnnotation>())
            {
                // The hash is read from the dependent's current texture before SetImage replaces
                // it; taken afterwards it would be the new texture's hash and the old asset would
                // never be released.
                var hash = ImageAsset.GetHash(dependent.GetTexture());
                doc.DecrementKeyedAsset<ImageAsset>(hash, dependent.Annotation);
                dependent.SetImage(newImageAsset.Texture);
                var newHash = ImageAsset.GetHash(newImageAsset.Texture);
                // The factory lambda supplies newImageAsset as the asset to register under newHash
                // for this annotation.
                doc.IncrementKeyedAsset(newHash, () => newImageAsset, dependent.Annotation);
                // The redraw comes after SetImage so the refreshed display uses the new texture.
                RedrawRaster(dependent);
                AnnotationUtility.UpdateSnapshotsForAnnotation(dependent.Annotation);
            }
        }

        public static void RedrawRaster(IRasterAnnotation raster)
        {
            var path = new TypedPathedObject<IDisplayNode, IDisplayNode>(raster.Annotation);
            var request = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.Children);
            // The Children flag makes the update cover the annotation's child display nodes as
            // well as the node itself.
            path.Object.GraphicsFactory.Update(request);
        }

        public static void ShowFileErrorDialog()
        {
            TaskDialog dialog = new TaskDialog("");

            dialog.MainIcon = TaskDialogIcon.ErrorIcon;
            dialog.MainInstruction = Resources.ChangeImageErrorMessege;
            dialog.WindowTitle = Resources.ChangeImageErrorTitle;

            dialog.AllowDialogCancellation = true;
            dialog.CommonButtons = TaskDialogCommonButtons.OKButton;
            // A value of 1 is the Win32 OK button ID, which matches the single OK common button
            // set above.
            dialog.DefaultButton = 1;
            // The dialog is owned by the main MDI window's handle rather than having no owner.
            IntPtr owner = Application.ApplicationInstance.MDIParent.Window.Handle;

            dialog.Show(owner);
        }
    }
}
