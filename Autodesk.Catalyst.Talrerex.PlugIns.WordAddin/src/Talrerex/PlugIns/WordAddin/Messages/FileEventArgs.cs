/*
 * Event payloads for add-in notices. One carries the document that was opened, one the document
 * that was closed, one the storyboard whose snapshots are to be shown, and one carries nothing.
 * Each value is set by the constructor and is only read afterwards.
 */
using System;
using Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Objects;

namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Messages
{
    public class FileOpenedEventArgs : EventArgs
    {
        private Document mDocument = null;

        public FileOpenedEventArgs(Document document)
        {
            mDocument = document;
        }

        public Document Document
        {
            get { return mDocument; }
        }
    }

    public class FileClosedEventArgs : EventArgs
    {
        private Document mDocument = null;

        public FileClosedEventArgs(Document document)
        {
            mDocument = document;
        }

        public Document Document
        {
            get { return mDocument; }
        }
    }

    public class ShowSnapshotsEventArgs : EventArgs
    {
        private Storyboard mStoryboard = null;

        public ShowSnapshotsEventArgs(Storyboard storyboard)
        {
            mStoryboard = storyboard;
        }

        public Storyboard Storyboard
        {
            get { return mStoryboard; }
        }
    }

    /// <summary>
    /// Carries no data; raising the event is the whole notice.
    /// </summary>
    public class BrowserPanelClearStatusEventArgs : EventArgs
    {
    }
}
