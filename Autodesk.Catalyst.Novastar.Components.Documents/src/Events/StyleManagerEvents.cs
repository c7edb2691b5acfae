using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Events
{
    /// <summary>
    /// The changes of the style handles of one illustration document's style manager; the sender
    /// of each context is the style handle (the manager for a purge).
    /// </summary>
    public class StyleManagerEvents
    {
        private IllustrationDocument mDocument;

        public StyleManagerEvents(IllustrationDocument document)
        {
            mDocument = document;
        }

        public IllustrationDocument Document
        {
            get { return mDocument; }
        }

        public event EventContextHandler OnSetStyleHandleAsDefault;
        public event EventContextHandler OnStyleHandleAdded;
        public event EventContextHandler OnStyleHandleRemoved;
        public event EventContextHandler OnStyleHandleRename;
        public event EventContextHandler OnPurgeUnusedStyles;

        public void FireSetStyleHandleAsDefault(EventContext context)
        {
            if (OnSetStyleHandleAsDefault != null)
                OnSetStyleHandleAsDefault(context);
        }

        public void FireStyleHandleAdded(EventContext context)
        {
            if (OnStyleHandleAdded != null)
                OnStyleHandleAdded(context);
        }

        public void FireStyleHandleRemoved(EventContext context)
        {
            if (OnStyleHandleRemoved != null)
                OnStyleHandleRemoved(context);
        }

        public void FireStyleHandleRename(EventContext context)
        {
            if (OnStyleHandleRename != null)
                OnStyleHandleRename(context);
        }

        public void FirePurgeUnusedStyles(EventContext context)
        {
            if (OnPurgeUnusedStyles != null)
                OnPurgeUnusedStyles(context);
        }
    }

    /// <summary>
    /// Events of all style managers: a manager was asked for the styles of an owner type it had
    /// none of yet (the sender is that type), so that a plug-in can give it its own defaults.
    /// </summary>
    public class StaticStyleManagerEvents
    {
        public static readonly StaticStyleManagerEvents Instance = new StaticStyleManagerEvents();

        public event EventContextHandler OnManagerInitialized;

        public void FireManagerInitialized(EventContext context)
        {
            if (OnManagerInitialized != null)
                OnManagerInitialized(context);
        }
    }
}
