/*
 * Context objects handed to application-level event handlers, each adding to the shared base the
 * data its event needs. Document-related events use the constructor that makes the application
 * both the context's application and its sender, with timing None. Query contexts carry a writable
 * permission flag, so a handler's answer travels back in the same object that was passed in. Other
 * contexts carry read-only data fixed at construction, except the command-line arguments, which
 * anyone holding the context may set.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Settings;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// Context of an application event.
    /// </summary>
    public class ApplicationEventContext : EventContext
    {
        public ApplicationEventContext(Application application, object sender, EventContextTiming timing)
            : base(application, sender, timing)
        {
        }

        public ApplicationEventContext(Application application, object sender)
            : base(application, sender)
        {
        }

        /// <summary>
        /// Sender is the application itself and timing is None, so every context built through this
        /// constructor has that timing.
        /// </summary>
        public ApplicationEventContext(Application application, Document document)
            : base(application, application, EventContextTiming.None, document)
        {
        }
    }

    /// <summary>
    /// The application has nothing to do.
    /// </summary>
    public class ApplicationEventIdleContext : ApplicationEventContext
    {
        public ApplicationEventIdleContext(Application application, object sender)
            : base(application, sender)
        {
        }
    }

    /// <summary>
    /// Asks whether copy, cut or paste may run now; any handler may permit it.
    /// </summary>
    public class ApplicationEventClipboardQueryContext : ApplicationEventContext
    {
        /// <summary>
        /// Starts false, so the operation stays refused unless a handler sets it to true; a later
        /// handler can set it back, because the setter accepts any value.
        /// </summary>
        private bool mIsPermitted;

        public ApplicationEventClipboardQueryContext(Application application, Document document)
            : base(application, document)
        {
        }

        public bool IsPermitted
        {
            get { return mIsPermitted; }
            set { mIsPermitted = value; }
        }
    }

    /// <summary>
    /// The copy, cut, paste and clear contexts add nothing to the base; only their type tells the
    /// operations apart.
    /// </summary>
    public class ApplicationEventClipboardCopyContext : ApplicationEventContext
    {
        public ApplicationEventClipboardCopyContext(Application application, Document document)
            : base(application, document)
        {
        }
    }

    public class ApplicationEventClipboardCutContext : ApplicationEventContext
    {
        public ApplicationEventClipboardCutContext(Application application, Document document)
            : base(application, document)
        {
        }
    }

    public class ApplicationEventClipboardPasteContext : ApplicationEventContext
    {
        public ApplicationEventClipboardPasteContext(Application application, Document document)
            : base(application, document)
        {
        }
    }

    public class ApplicationEventClipboardClearContext : ApplicationEventContext
    {
        public ApplicationEventClipboardClearContext(Application application, Document document)
            : base(application, document)
        {
        }
    }

    /// <summary>
    /// Asks whether the selection may be deleted now.
    /// </summary>
    public class ApplicationEventDeleteQueryContext : ApplicationEventContext
    {
        /// <summary>
        /// False by default, as in the clipboard query: deletion is refused unless a handler
        /// permits it, and the last write wins.
        /// </summary>
        private bool mIsPermitted;

        public ApplicationEventDeleteQueryContext(Application application, Document document)
            : base(application, document)
        {
        }

        public bool IsPermitted
        {
            get { return mIsPermitted; }
            set { mIsPermitted = value; }
        }
    }

    /// <summary>
    /// Deletes the selection; the first handler that deals with it sets Handled.
    /// </summary>
    public class ApplicationEventDeleteContext : ApplicationEventContext
    {
        public ApplicationEventDeleteContext(Application application, Document document)
            : base(application, document)
        {
        }
    }

    /// <summary>
    /// A setting of the application changed.
    /// </summary>
    public class ApplicationEventSettingsContext : ApplicationEventContext
    {
        /// <summary>
        /// Only the setting's name is carried, not its value.
        /// </summary>
        private string mSettingName;

        public ApplicationEventSettingsContext(Application application, object sender, string settingName)
            : base(application, sender)
        {
            mSettingName = settingName;
        }

        public string SettingName
        {
            get { return mSettingName; }
        }
    }

    /// <summary>
    /// The file given on the command line is offered to the handlers before it is opened.
    /// </summary>
    public class ApplicationEventProcessCommandLineContext : ApplicationEventContext
    {
        /// <summary>
        /// Not set by the constructor, so it stays null until someone holding the context assigns
        /// it.
        /// </summary>
        private string mCommandLineArgs;

        public ApplicationEventProcessCommandLineContext(Application application, Document document)
            : base(application, document)
        {
        }

        public string CommandLineArgs
        {
            get { return mCommandLineArgs; }
            set { mCommandLineArgs = value; }
        }
    }

    /// <summary>
    /// The user interface theme changed.
    /// </summary>
    public class ApplicationEventThemeChangedContext : ApplicationEventContext
    {
        /// <summary>
        /// Holds only the theme passed in; the previous theme is not carried.
        /// </summary>
        private UITheme mTheme;

        public ApplicationEventThemeChangedContext(Application application, object sender, UITheme theme)
            : base(application, sender)
        {
            mTheme = theme;
        }

        public UITheme Theme
        {
            get { return mTheme; }
        }
    }
}
