using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// The windows of the application's documents, in the order they were opened.
    /// </summary>
    public class Windows : IEnumerable<Window>
    {
        private Application mApplication;
        private List<Window> mWindows = new List<Window>();

        public Windows(Application application)
        {
            mApplication = application;
        }

        public int Count
        {
            get { return mWindows.Count; }
        }

        /// <summary>
        /// Opens a window on the document, when its kind of document shows in windows.
        /// </summary>
        public Window Add(Document document, bool visible)
        {
            Window window = document.CreateWindow(visible);
            if (window != null)
            {
                mWindows.Add(window);
            }
            return window;
        }

        public void Remove(Window window)
        {
            mWindows.Remove(window);
        }

        public List<Window> GetWindowsForDocument(Document document)
        {
            return mWindows.FindAll(window => window.Document == document);
        }

        /// <summary>
        /// The window opened before the given one, or null.
        /// </summary>
        public Window GetPrevious(Window window)
        {
            int index = mWindows.IndexOf(window);
            return index > 0 ? mWindows[index - 1] : null;
        }

        public IEnumerator<Window> GetEnumerator()
        {
            return new List<Window>(mWindows).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
