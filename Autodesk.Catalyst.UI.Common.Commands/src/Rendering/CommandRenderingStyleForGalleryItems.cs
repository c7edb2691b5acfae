/*
 * Extends the context-menu rendering-style command to drive the appearance gallery on the ribbon's
 * home page. The gallery control is found once and cached. OnUpdateUI selects the gallery item
 * whose style matches the selection's shared style, and clicks are routed through a previewing
 * interactor that applies the chosen style.
 */
namespace Autodesk.Catalyst.UI.Common.Commands.Rendering
{
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;

    public class CommandRenderingStyleForGalleryItems : CommandRenderingStyleForContextMenuItems
    {
        private RibbonControlGallery m_Gallery;

        #region Public - Methods

        public CommandRenderingStyleForGalleryItems(Application app)
            : base(app)
        {
        }
        #endregion

        #region Public - Properties

        /// <summary>
        /// Looks up the gallery under this command's identifier in the home page group
        /// Catalyst-Group-Model-Modify; returns null without caching when any link of the chain is
        /// missing, so the lookup is retried on the next access.
        /// </summary>
        public RibbonControlGallery AppearanceGallery
        {
            get
            {
                if (null == m_Gallery)
                {
                    if ((null == Application) ||
                        (null == Application.ControlManager) ||
                        (null == Application.ControlManager.Ribbon) ||
                        (null == Application.ControlManager.Ribbon.Pages) ||
                        (null == Application.ControlManager.Ribbon.Pages.HomePage))
                    {
                        return null;
                    }
                    RibbonPage page = Application.ControlManager.Ribbon.Pages.HomePage;
                    RibbonPageGroup group = page.Groups["Catalyst-Group-Model-Modify"];
                    if (null == group)
                    {
                        return null;
                    }
                    m_Gallery = group.Controls[global::Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandRenderingStyleForGalleryItems] as RibbonControlGallery;
                }
                return m_Gallery;
            }
        }

        /// <summary>
        /// The interactor receives this command so its OnBegin can call ApplyRenderingStyle on it.
        /// </summary>
        public override InteractorForPreviewing CreateInteractorForPreviewing()
        {
            return new CommandRenderingStyleForGalleryItemsInteractor(Application, ModelDocument, this);
        }

        public override string UniqueIdentifier
        {
            get { return Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandRenderingStyleForGalleryItems; }
        }
        #endregion

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();
            if (Suspended)
                return;

            // Needs at least two gallery groups, because only the second group, at index 1, is
            // searched for styles.
            if (null == AppearanceGallery || null == AppearanceGallery.Groups || 2 > AppearanceGallery.Groups.Count)
                return;

            RibbonControlGalleryGroup group = AppearanceGallery.Groups[1];
            if (0 == group.Items.Count) // empty catagory
                return;
            // A mixed or unstyled selection selects the group's first item, as does a style that
            // no item matches; items are compared by style UniqueIdentifier, not by name.
            RenderingStyle style = GetStyleFromSelectionSet();
            if (null == style)
            {
                AppearanceGallery.SelectedItem = group.Items[0];
                return;
            }
            foreach (RibbonControlGalleryItem item in group.Items)
            {
                RenderingStyleHandle styleHandle = item.Tag as RenderingStyleHandle;
                if (null != styleHandle &&
                    null != styleHandle.Style &&
                    styleHandle.Style.UniqueIdentifier == style.UniqueIdentifier)
                {
                    AppearanceGallery.SelectedItem = item;
                    return;
                }
            }

            AppearanceGallery.SelectedItem = group.Items[0];
        }
    }
}
