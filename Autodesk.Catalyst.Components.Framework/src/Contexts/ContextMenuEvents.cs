/*
 * Declares four void delegate types. Each takes one context object: a general context-menu
 * context, or one for query-contents, query-source or show.
 */
namespace Autodesk.Catalyst.Components.Framework.Contexts
{
    public delegate void ContextMenuEventContextHandler(ContextMenuEventContext context);

    public delegate void ContextMenuEventQueryContentsContextHandler(ContextMenuEventQueryContentsContext context);

    public delegate void ContextMenuEventQuerySourceContextHandler(ContextMenuEventQuerySourceContext context);

    public delegate void ContextMenuEventShowContextHandler(ContextMenuEventShowContext context);
}
