using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// The delegate type used with Events that do not pass contexts
    /// </summary>
    /// 
    /// <param name="context">The event context</param>
    public delegate void ApplicationEventIdleContextHandler(ApplicationEventContext context);

    /// <summary>
    /// The delegate type used with application events
    /// </summary>
    /// 
    /// <param name="context">The event context</param>
    public delegate void ApplicationEventContextHandler(ApplicationEventContext context);

    /// <summary>
    /// The delegate type used with ApplicationEventClipboardQuery events
    /// </summary>
    /// 
    /// <param name="context">The event context</param>
    public delegate void ApplicationEventClipboardQueryContextHandler(ApplicationEventClipboardQueryContext context);

    /// <summary>
    /// The delegate type used with ApplicationEventClipboardCopy events
    /// </summary>
    /// 
    /// <param name="context">The event context</param>
    public delegate void ApplicationEventClipboardCopyContextHandler(ApplicationEventClipboardCopyContext context);

    /// <summary>
    /// The delegate type used with ApplicationEventClipboardCut events
    /// </summary>
    /// 
    /// <param name="context">The event context</param>
    public delegate void ApplicationEventClipboardCutContextHandler(ApplicationEventClipboardCutContext context);

    /// <summary>
    /// The delegate type used with ApplicationEventClipboardPaste events
    /// </summary>
    /// 
    /// <param name="context">The event context</param>
    public delegate void ApplicationEventClipboardPasteContextHandler(ApplicationEventClipboardPasteContext context);

    /// <summary>
    /// The delegate type used with ApplicationEventClipboardClear events
    /// </summary>
    /// 
    /// <param name="context">The event context</param>
    public delegate void ApplicationEventClipboardClearContextHandler(ApplicationEventClipboardClearContext context);

    /// <summary>
    /// The delegate type used with ApplicationEventDeleteQuery events
    /// </summary>
    /// 
    /// <param name="context">The event context</param>
    public delegate void ApplicationEventDeleteQueryContextHandler(ApplicationEventDeleteQueryContext context);

    /// <summary>
    /// The delegate type used with ApplicationEventDelete events
    /// </summary>
    /// 
    /// <param name="context">The event context</param>
    public delegate void ApplicationEventDeleteContextHandler(ApplicationEventDeleteContext context);

    /// <summary>
    /// The delegate type used with ApplicationEventProcessCommandLine events
    /// </summary>
    /// 
    /// <param name="context">The event context</param>
    public delegate void ApplicationEventProcessCommandLineContextHandler(
        ApplicationEventProcessCommandLineContext context);

    /// <summary>
    /// The delegate type used with ApplicationEventThemeChanged events
    /// </summary>
    /// 
    /// <param name="context">The event context</param>
    public delegate void ApplicationEventThemeChangedContextHandler(
        ApplicationEventThemeChangedContext context);
}
