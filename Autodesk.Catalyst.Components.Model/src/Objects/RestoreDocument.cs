/*
 * Puts a model window back after an image render finishes. It resumes the document's modifiers and
 * adorners, fires the draw-image event with the stored context, and restores the cursor captured
 * at construction.
 */
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    using System.Windows.Forms;

    using Autodesk.Catalyst.Components.Model.Events;

    public class RestoreDocument : IImageRenderComplete
    {
        private ModelWindow mWindow;

        private ModelWindowEvents mEvents;

        private DrawImageEventContext mCtx;

        private Cursor mActiveCursor;

        public RestoreDocument(ModelWindow window, ModelWindowEvents events, DrawImageEventContext ctx, Cursor cursor)
        {
            mWindow = window;
            mEvents = events;
            mCtx = ctx;
            mActiveCursor = cursor;
        }

        /// <summary>
        /// Does nothing when no window was given.
        /// </summary>
        public void OnComplete()
        {
            if (mWindow != null)
            {
                mWindow.Document.Modifiers.Resume();
                mWindow.Document.Adorners.Resume();
                mEvents.FireDrawImage(mCtx);
                mWindow.MDIChild.Cursor = mActiveCursor;
            }
        }
    }
}
