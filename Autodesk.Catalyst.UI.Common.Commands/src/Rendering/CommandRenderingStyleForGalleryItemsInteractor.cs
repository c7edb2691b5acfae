/*
 * Handles a click on an appearance gallery item for the gallery rendering-style command. The
 * preview, suspend, resume and end hooks are all empty, so hovering gives no preview. Only OnBegin
 * acts: it takes the style handle from the item's Tag and applies it through the owning command.
 */
namespace Autodesk.Catalyst.UI.Common.Commands.Rendering
{
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;

    public class CommandRenderingStyleForGalleryItemsInteractor : InteractorForPreviewing
    {
        #region Public - Methods

        public CommandRenderingStyleForGalleryItemsInteractor(Application app, Document doc, Command command)
            : base(app, doc, command)
        {
        }

        public override void OnPreviewBegin()
        {
        }

        public override void OnPreviewCommit()
        {
        }

        public override void OnPreviewAbort(IRibbonControlGalleryItem galleryItemPeek)
        {
        }

        public override void OnBegin()
        {
            if (null == Command.ExecuteContext)
            {
                return;
            }

            // Contexts other than a gallery item are ignored; a Tag that is not a
            // RenderingStyleHandle is passed on as null, and ApplyRenderingStyle then skips the
            // latest-style update.
            if (Command.ExecuteContext is RibbonControlGalleryItem)
            {
                RibbonControlGalleryItem active = Command.ExecuteContext as RibbonControlGalleryItem;

                m_activeStyle = active.Tag as RenderingStyleHandle;

                // The cast also accepts CommandRenderingStyleForGalleryItems, which derives from
                // the context-menu command.
                var commandTest = Command as CommandRenderingStyleForContextMenuItems;
                if (commandTest != null)
                {
                    commandTest.UserName = active.Text;
                    commandTest.ApplyRenderingStyle(m_activeStyle);
                }
            }
        }

        public override void OnSuspend()
        {
        }

        public override void OnResume()
        {
        }

        public override void OnEnd(Interactor.ReasonsForEnding reason)
        {
        }
        #endregion

        #region Private - Fields
        private RenderingStyleHandle m_activeStyle;
        #endregion
    }
}
