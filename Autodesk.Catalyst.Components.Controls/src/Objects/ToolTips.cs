using System;
using System.Collections.ObjectModel;

using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;

namespace Autodesk.Catalyst.Components.Controls.Objects
{
    /// <summary>
    /// A tooltip of a control or of an item drawn on the canvas.
    /// </summary>
    public abstract class ToolTip
    {
        /// <summary>
        /// Turns every tooltip of the application off while set.
        /// </summary>
        public static bool IsDisableTooltip { get; set; }

        /// <summary>
        /// The tooltips this one was added to, if any.
        /// </summary>
        internal ToolTips Owner { get; set; }
    }

    /// <summary>
    /// A tooltip with a title, content, an expanded part and a help topic.
    /// </summary>
    public class FullToolTip : ToolTip, IToolTip
    {
        public string Title { get; set; }

        public object Content { get; set; }

        public object ExpandedContent { get; set; }

        public object CustomContent { get; set; }

        /// <summary>
        /// Path of the image shown beside the content.
        /// </summary>
        public string ImageUri { get; set; }

        public string ExpandedImageUri { get; set; }

        /// <summary>
        /// Path of the video shown in the expanded part.
        /// </summary>
        public string ExpandedVideo { get; set; }

        /// <summary>
        /// Whether the expanded part shows after a while.
        /// </summary>
        public bool IsProgressive { get; set; }

        public bool IsHelpEnabled { get; set; }

        public string HelpTopic { get; set; }

        public Uri HelpSource { get; set; }

        public string Command { get; set; }

        public string Mouse { get; set; }

        /// <summary>
        /// The hot key text; when null the hot key of the control's command is shown.
        /// </summary>
        public string Shortcut { get; set; }

        /// <summary>
        /// Shows the tooltip now, unless tooltips are turned off.
        /// </summary>
        public void Show()
        {
            ISupportForToolTip support = ToolTips.Support;
            if (support != null && !IsDisableTooltip)
            {
                support.Show(this, -1);
            }
        }

        public void Close()
        {
            ISupportForToolTip support = ToolTips.Support;
            if (support != null)
            {
                support.Close();
            }
        }

        /// <summary>
        /// Makes this the tooltip of a window control, e.g. a dialog's button.
        /// </summary>
        public void SetToolTip(object target)
        {
            ISupportForToolTip support = ToolTips.Support;
            if (support != null)
            {
                support.SetToolTip(target, this);
            }
        }
    }

    /// <summary>
    /// The tooltips of one control, under the control's identifier; the first FullToolTip is the
    /// one shown.
    /// </summary>
    public class ToolTips : Collection<ToolTip>
    {
        public ToolTips(string identifier)
        {
            Identifier = identifier;
        }

        public string Identifier { get; private set; }

        /// <summary>
        /// Resets the tooltip state of the application: tooltips are on.
        /// </summary>
        public static void Initialize()
        {
            ToolTip.IsDisableTooltip = false;
        }

        /// <summary>
        /// The identifier of the control the tooltip belongs to, or an empty string.
        /// </summary>
        public static string GetRibbonControlId(FullToolTip toolTip)
        {
            return (toolTip == null || toolTip.Owner == null || toolTip.Owner.Identifier == null) ? string.Empty : toolTip.Owner.Identifier;
        }

        /// <summary>
        /// The tooltip shown for these tooltips: the first FullToolTip, else the first one.
        /// </summary>
        public ToolTip ActiveToolTip()
        {
            foreach (ToolTip toolTip in this)
            {
                if (toolTip is FullToolTip)
                {
                    return toolTip;
                }
            }
            return (Count > 0) ? this[0] : null;
        }

        public void Show()
        {
            FullToolTip toolTip = ActiveToolTip() as FullToolTip;
            if (toolTip != null)
            {
                toolTip.Show();
            }
        }

        public void Close()
        {
            ISupportForToolTip support = Support;
            if (support != null)
            {
                support.Close();
            }
        }

        protected override void InsertItem(int index, ToolTip item)
        {
            item.Owner = this;
            base.InsertItem(index, item);
        }

        internal static ISupportForToolTip Support
        {
            get
            {
                ISupport support = Control.ControlSupport;
                return (support == null) ? null : support.SupportForToolTip;
            }
        }
    }
}
