using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// Document handlers below each take their own context type, matched by name.
    /// </summary>
    public delegate void DocumentCreatedEventContextHandler(DocumentCreatedEventContext context);

    /// <summary>
    /// Query-close handler; its context is a DocumentEventQueryCloseContext.
    /// </summary>
    public delegate void DocumentEventQueryCloseContextHandler(DocumentEventQueryCloseContext context);

    public delegate void DocumentNewEventContextHandler(DocumentNewEventContext context);

    public delegate void DocumentOpenEventContextHandler(DocumentOpenEventContext context);

    /// <summary>
    /// Save-on-close handler; its context is named DocumentSaveOnCloseEventContext, with the word
    /// Event.
    /// </summary>
    public delegate void DocumentSaveOnCloseContextHandler(DocumentSaveOnCloseEventContext context);

    public delegate void DocumentTranslationContextHandler(DocumentTranslationContext context);

    public delegate void DocumentUpdateEventContextHandler(DocumentUpdateEventContext context);
}
