using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

namespace Autodesk.Catalyst.Components.Interfaces.Controls.Handlers
{
	/// <summary>
	/// This interface extends the <see cref="IRibbonControlHandler"/> to provide a control handler for gallery-type ribbon controls.  Gallery-type ribbon
	/// controls display images such as graphs and can wrap to multiple rows if the space on the drop down list where they are rendered is too small to display
	/// all of their values.
	/// </summary>
	public interface IRibbonControlGalleryHandler : IRibbonControlHandler, IControlHandler
    {
        /// <summary>
        /// This method is called when a control is in preview state. Currently there's no faster way to know the mouse enter a galleryItem, so we
		/// need this callback function to give a notification when peek item changed.
        /// </summary>
		void OnPreview( IRibbonControlGalleryItem galleryItem );

        /// <summary>
        /// This method is called when a control is in committed preview state. Currently, because there's no fast way to figure out if a item of a gallery control is in committed state,
		/// we need a notification function here to do special works when changing commit state.
        /// </summary>
        void OnPreviewCommit();

        /// <summary>
        /// This method is called when a control is not in preview state.
        /// </summary>
		void OnPreviewAbort( IRibbonControlGalleryItem galleryItemPeek );
    }
}
