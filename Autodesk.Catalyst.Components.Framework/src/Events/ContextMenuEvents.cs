/*
 * Holds three context-menu event channels (query source, show and query contents), each stored in
 * a private handler field behind a custom event accessor that routes subscription through the base
 * class's IncrementListeners and DecrementListeners. Callers raise them with the Fire methods,
 * which do nothing when no handler is subscribed or Enabled is false. Query-source handlers are
 * called one at a time, so the first handler that marks the context Handled ends the chain. The
 * other two channels are plain multicast calls that reach every subscriber.
 */
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    public class ContextMenuEvents : Events
    {
        ContextMenuEventQuerySourceContextHandler mOnQuerySource;

        public event ContextMenuEventQuerySourceContextHandler OnContextMenuEventQuerySource
        {
            add
            {
                // The base helper takes the current delegate and the new handler and returns a
                // Delegate, which is cast back to the handler type and stored; the field stays
                // null until something subscribes.
                mOnQuerySource = (ContextMenuEventQuerySourceContextHandler)IncrementListeners(mOnQuerySource, value);
            }
            remove
            {
                mOnQuerySource = (ContextMenuEventQuerySourceContextHandler)DecrementListeners(mOnQuerySource, value);
            }
        }

        ContextMenuEventShowContextHandler mOnShow;

        public event ContextMenuEventShowContextHandler OnContextMenuEventShow
        {
            add
            {
                mOnShow = (ContextMenuEventShowContextHandler)IncrementListeners(mOnShow, value);
            }
            remove
            {
                mOnShow = (ContextMenuEventShowContextHandler)DecrementListeners(mOnShow, value);
            }
        }

        ContextMenuEventQueryContentsContextHandler mOnQueryContents;

        public event ContextMenuEventQueryContentsContextHandler OnContextMenuEventQueryContents
        {
            add
            {
                mOnQueryContents = (ContextMenuEventQueryContentsContextHandler)IncrementListeners(mOnQueryContents, value);
            }
            remove
            {
                mOnQueryContents = (ContextMenuEventQueryContentsContextHandler)DecrementListeners(mOnQueryContents, value);
            }
        }

        public ContextMenuEvents(Application application) : base(application) { }

        public void FireQuerySource(ContextMenuEventQuerySourceContext context)
        {
            if (mOnQuerySource != null && Enabled == true)
            {
                // Walking GetInvocationList, instead of invoking the multicast delegate, lets the
                // loop check Handled after each handler: with handlers A, B and C, if B sets
                // Handled then C is never called.
                foreach (System.Delegate lDelegate in mOnQuerySource.GetInvocationList())
                {
                    ContextMenuEventQuerySourceContextHandler lHandler = (ContextMenuEventQuerySourceContextHandler)lDelegate;
                    lHandler(context);
                    if (context.Handled == true)
                        break;
                }
            }
        }

        public void FireShow(ContextMenuEventShowContext context)
        {
            // Unlike FireQuerySource, there is no early stop here: every subscriber runs, whatever
            // it does to the context.
            if (mOnShow != null && Enabled == true)
                mOnShow(context);
        }

        public void FireQueryContents(ContextMenuEventQueryContentsContext context)
        {
            if (mOnQueryContents != null && Enabled == true)
                mOnQueryContents(context);
        }

        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }

        public override string UniqueIdentifier
        {
            get { return "Catalyst-Events-ContextMenu"; }
        }
    }
}
