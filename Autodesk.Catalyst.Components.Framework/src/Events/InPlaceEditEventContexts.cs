using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// The base of the contexts of the in-place text editor shown over a window.
    /// </summary>
    public class InPlaceEditEventContexts : EventContext
    {
        public InPlaceEditEventContexts(Application application, Document document)
            : base(application, application, EventContextTiming.None, document)
        {
        }
    }

    /// <summary>
    /// Shows the editor with its text at a place of the window.
    /// </summary>
    public class InPlaceEditShowEventContext : InPlaceEditEventContexts
    {
        public InPlaceEditShowEventContext(Application application, Document document)
            : base(application, document)
        {
            Text = string.Empty;
            Prefix = string.Empty;
            Suffix = string.Empty;
        }

        public string Text { get; set; }
        public Rectangle ShowPlace { get; set; }
        public bool MultiLines { get; set; }
        public bool AutoSize { get; set; }
        public bool AutoHide { get; set; }
        public bool SelectAll { get; set; }
        public bool Border { get; set; }
        public bool NeedCallBackValidation { get; set; }
        public bool SetMaxInputCount { get; set; }
        public int MaxInputCount { get; set; }
        public string Prefix { get; set; }
        public string Suffix { get; set; }
        // Shows at once, without the first-show selection of the whole text.
        public bool Straightway { get; set; }
    }

    public class InPlaceEditHideEventContext : InPlaceEditEventContexts
    {
        public InPlaceEditHideEventContext(Application application, Document document)
            : base(application, document)
        {
        }

        // The text in the editor when it was hidden.
        public string Text { get; set; }
    }

    public class InPlaceEditOpenedEventContext : InPlaceEditEventContexts
    {
        public InPlaceEditOpenedEventContext(Application application, Document document)
            : base(application, document)
        {
        }
    }

    /// <summary>
    /// The editor closed with a value; a listener may refuse it.
    /// </summary>
    public class InPlaceEditClosedEventContext : InPlaceEditEventContexts
    {
        public InPlaceEditClosedEventContext(Application application, Document document, string newValue)
            : base(application, document)
        {
            NewValue = newValue;
            Permited = true;
        }

        public string NewValue { get; set; }
        public bool Permited { get; set; }
    }

    public class InPlaceEditChangeStyleEventContext : InPlaceEditEventContexts
    {
        public InPlaceEditChangeStyleEventContext(Application application, Document document)
            : base(application, document)
        {
        }

        public string FontName { get; set; }
        public Color FontColor { get; set; }
        public float FontSize { get; set; }
        public Color BackGroundColor { get; set; }
        public FontStyle FontStyle { get; set; }
    }

    /// <summary>
    /// The user changed the text; with call-back validation a listener says whether it is valid.
    /// </summary>
    public class InPlaceEditTextChangedEventContext : InPlaceEditEventContexts
    {
        public InPlaceEditTextChangedEventContext(Application application, Document document, string oldText, string newText)
            : base(application, document)
        {
            OldText = oldText;
            NewText = newText;
            IsValidated = true;
        }

        public string OldText { get; set; }
        public string NewText { get; set; }
        public bool IsValidated { get; set; }
    }

    public class InPlaceEditSizeChangedEventContext : InPlaceEditEventContexts
    {
        public InPlaceEditSizeChangedEventContext(Application application, Document document, Size size)
            : base(application, document)
        {
            Size = size;
        }

        public Size Size { get; set; }
    }

    /// <summary>
    /// Puts new text into the open editor.
    /// </summary>
    public class InplaceEditChangeTextEventContext : InPlaceEditEventContexts
    {
        public InplaceEditChangeTextEventContext(Application application, Document document, string text)
            : base(application, document)
        {
            Text = text;
        }

        public string Text { get; set; }
    }
}
