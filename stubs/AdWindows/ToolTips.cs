// Stand-in for the ribbon control library: tooltips. They keep their content; showing one only marks
// it open and tells ComponentManager, which raises ToolTipOpened and ToolTipClosed. Nothing is drawn.

using System;

namespace Autodesk.Windows
{
    /// <summary>
    /// The content of a ribbon tooltip.
    /// </summary>
    public class RibbonToolTip
    {
        public string Title { get; set; }

        public object Content { get; set; }

        public object ExpandedContent { get; set; }

        public object CustomContent { get; set; }

        public bool IsProgressive { get; set; }

        public object Image { get; set; }

        public object ExpandedImage { get; set; }

        public Uri ExpandedVideo { get; set; }

        public bool IsHelpEnabled { get; set; }

        public Uri HelpSource { get; set; }

        public string HelpTopic { get; set; }

        public string Command { get; set; }

        public string Mouse { get; set; }

        public string Shortcut { get; set; }
    }
}

namespace Autodesk.Internal.Windows
{
    using Autodesk.Windows;

    /// <summary>
    /// A tooltip window.
    /// </summary>
    public class ToolTip
    {
        public bool IsHelpEnabled { get; set; }

        public string HelpTopic { get; set; }

        public bool IsOpen { get; private set; }

        public void Show()
        {
            IsOpen = true;
            ComponentManager.RaiseToolTipOpened(this);
        }

        public void Close()
        {
            if (IsOpen)
            {
                IsOpen = false;
                ComponentManager.RaiseToolTipClosed(this);
            }
        }

        /// <summary>
        /// Closes the tooltip; the flag asks for it to go at once, without fading.
        /// </summary>
        public void Close(bool immediately)
        {
            Close();
        }
    }

    /// <summary>
    /// A tooltip that shows a RibbonToolTip, or a content of its own on a target.
    /// </summary>
    public class ControlToolTip : ToolTip
    {
        private RibbonToolTip mContentSource;

        public RibbonToolTip ContentSource
        {
            get { return mContentSource; }
            set
            {
                mContentSource = value;
                HelpTopic = (value == null) ? null : value.HelpTopic;
            }
        }

        public object Target { get; private set; }

        public object Content { get; private set; }

        public void SetToolTip(object target)
        {
            SetToolTip(target, null);
        }

        public void SetToolTip(object target, object content)
        {
            Target = target;
            Content = content;
        }
    }
}
