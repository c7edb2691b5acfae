using System;

namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Messages
{
    /// <summary>
    /// Event data telling listeners whether the browser panel should be shown; the value is fixed
    /// at construction and cannot change afterwards.
    /// </summary>
    public class ShowBrowserPanelEventArgs : EventArgs
    {
        private bool mbShowBrowser = false;

        /// <summary>
        /// Constructor with argument specifying whether the browser panel is shown
        /// </summary>
        /// <param name="showBrowser"></param>
        public ShowBrowserPanelEventArgs(bool showBrowser)
        {
            this.mbShowBrowser = showBrowser;
        }

        /// <summary>
        /// Return whether the browser panel is shown
        /// </summary>
        public bool ShowBrowser
        {
            get
            {
                return this.mbShowBrowser;
            }
        }
    }

    /// <summary>
    /// Event data carrying the document whose first storyboard should be selected; the document may
    /// be null.
    /// </summary>
    public class SelectFirstStoryboardArgs : EventArgs
    {
        private Objects.Document mDocument = null;

        public SelectFirstStoryboardArgs(Objects.Document document)
        {
            mDocument = document;
        }

        public Objects.Document Document
        {
            get
            {
                return mDocument;
            }
        }
    }
}
