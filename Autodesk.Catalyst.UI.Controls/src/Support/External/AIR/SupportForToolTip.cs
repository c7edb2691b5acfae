/*
 * Turns logical FullToolTip objects into RibbonToolTip instances and shows them through two
 * alternating ControlToolTip windows, either at once or after a WinForms timer delay. The
 * constructor installs CatalystComponentHostService as the ComponentManager help host and sets the
 * global show delays and video options. It also subscribes to ComponentManager's opened and closed
 * events, which copy tool-tip state into the application's ControlManager flags. The static build
 * and update helpers copy tool-tip data between logical controls and ribbon items, and other
 * control support classes call them as well.
 */
namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    using Autodesk.Internal.Windows;
    using Autodesk.Windows;

    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
    using System.IO;
    using System;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    using System.Windows.Forms;

    /// <summary>
    /// Represents support for 
    /// <see cref="Autodesk.Catalyst.Components.Controls.ToolTip"/> objects.
    /// </summary>
    public class SupportForToolTip : ISupportForToolTip
    {
        /// <summary>
        /// mSupport.
        /// </summary>
        private Support mSupport;

        /// <summary>
        /// m_toolTip.
        /// </summary>
        private ControlToolTip m_toolTip;
        /// <summary>
        /// m_secToolTip.
        /// </summary>
        private ControlToolTip m_secToolTip;
        /// <summary>
        /// m_currentUsedToolTip.
        /// </summary>
        private ControlToolTip m_currentUsedToolTip;

        /// <summary>
        /// m_timer.
        /// </summary>
        private System.Windows.Forms.Timer m_timer;

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="SupportForToolTip"/> class.
        /// </summary>
        /// <param name="support">The 
        /// <see cref="Support"/> object.</param>
        internal SupportForToolTip(Support support)
        {
            // Kept so the ComponentManager event handlers can reach the application's
            // ControlManager; those handlers do nothing while this is null.
            mSupport = support;

            // One timer serves every delayed Show; TimeHandler stops it before showing, so each
            // start produces at most one show.
            m_timer = new System.Windows.Forms.Timer();
            m_timer.Tick += new System.EventHandler(TimeHandler);
            // Two windows let Show load new content into one while the other is being closed; help
            // is off until Show copies the flag from each built tool-tip.
            m_toolTip = new ControlToolTip();
            m_toolTip.IsHelpEnabled=false;
            m_secToolTip = new ControlToolTip();
            m_secToolTip.IsHelpEnabled = false;

            // Help requests raised by ribbon tool-tips now reach
            // CatalystComponentHostService.InvokeHelp, which forwards the tool-tip's HelpTopic to
            // the online help service.
            ComponentManager.HostService = new CatalystComponentHostService();
            // Both global delays start at 1000, the same unit SetToolTipShowDelay takes as
            // milliseconds; that method later overwrites these same settings.
            ComponentManager.ToolTipSettings.ProgressiveDisplayDelay = 1000;
            ComponentManager.ToolTipSettings.InitialShowDelay = 1000;
            ComponentManager.ToolTipSettings.IsVideoToolClipAutoPlayEnabled = true;
            ComponentManager.ToolTipSettings.ShowVideoToolClips = true;
            // The handlers keep ControlManager.IsTooltipShowing and IsTooltipHelpEnabled in step
            // with tool-tips opening and closing.
            ComponentManager.ToolTipOpened += new System.EventHandler(this.ComponentManager_ToolTipOpened);
            ComponentManager.ToolTipClosed += new System.EventHandler(this.ComponentManager_ToolTipClosed);
            
        }

        internal Support Support
        {
            get
            {
                return mSupport;
            }
        }

        /// <summary>
        /// Shows a tool-tip that was specified.
        /// </summary>
        /// <param name="toolTip">Tool-tip to show.</param>
        public void Show(
            IToolTip toolTip,
            int millisecondsDelay)
        {
            // Only FullToolTip content can be shown; any other IToolTip is ignored without error.
            FullToolTip logicalToolTip = toolTip as FullToolTip;
            if (logicalToolTip == null)
            {
                return;
            }

            // BuildActualTooltip returns null only for input that is not a FullToolTip, which was
            // already rejected above.
            RibbonToolTip actualToolTip = BuildActualTooltip(toolTip);

            if (actualToolTip == null)
            {
                return;
            }

            // Special code added to Framework to flag when the tool-tips shown
            // should be simple and rendered within the ccanvas (not by windows)
            if (Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.ServiceManager.ApplicationService.SimpleTooltipInCanvas)
            {
                // By default the tool-tips are showing the image by the title/content
                // so we turn that off here and only show the title/content...
                if( actualToolTip.Title != null )
                    actualToolTip.Content = null;

                // In canvas mode the expanded stage is removed, so only the title and content
                // remain, or only the title when one is set.
                actualToolTip.IsProgressive = false;
                actualToolTip.ExpandedContent = null;
                actualToolTip.ExpandedVideo = null;
            }

            // The windows alternate. If the primary is open it is closed and the secondary takes
            // the content; otherwise the secondary is closed and the primary is used. Example:
            // three immediate shows use the primary, then the secondary, then the primary again.
            if (m_toolTip.IsOpen)
            {
                m_toolTip.Close(true);
                m_secToolTip.ContentSource = actualToolTip;
                m_secToolTip.IsHelpEnabled = actualToolTip.IsHelpEnabled;
                // Records which window the timer tick and Close act on.
                m_currentUsedToolTip = m_secToolTip;

            }
            else
            {
                m_secToolTip.Close(true);
                m_toolTip.ContentSource = actualToolTip;
                m_toolTip.IsHelpEnabled = actualToolTip.IsHelpEnabled;
                m_currentUsedToolTip = m_toolTip;

            }
            // A positive delay defers the show to the timer, while a zero or negative delay shows the
            // tool-tip at once.
            if (millisecondsDelay > 0)
            {
                // Only positive delays reach StartTimer, which needs a positive interval. A
                // restart replaces any pending delay, and the tick shows the window just chosen
                // above, so only the latest tool-tip appears.
                StartTimer(millisecondsDelay);
            }
            else
            {
                m_currentUsedToolTip.Show();
            }
            

        }

        /// <summary>
        /// The timer is stopped first so a pending tick cannot reopen a window after Close.
        /// Clearing m_currentUsedToolTip also makes any later tick do nothing.
        /// </summary>
        public void Close()
        {
            m_timer.Stop();
            m_toolTip.Close();
            m_secToolTip.Close();
            if( m_currentUsedToolTip != null )
            {
                m_currentUsedToolTip.Close();
                m_currentUsedToolTip = null;
            }
        }

        /// <summary>
        /// Creates a new ControlToolTip on every call and attaches it to target; null content
        /// selects the single-argument overload.
        /// </summary>
        public void SetToolTip(object target, System.Object content)
        {
            ControlToolTip controlToolTip = new ControlToolTip();

            if (content != null)
            {
                controlToolTip.SetToolTip(target, content);
            }
            else
            {
                controlToolTip.SetToolTip(target);
            }
        }

        /// <summary>
        /// Changes the global ComponentManager delays, replacing the constructor's 1000 values; it
        /// does not affect the delay passed to Show, which drives m_timer.
        /// </summary>
        public void SetToolTipShowDelay(int millisecondsInitialShowDelay, int millisecondsProgressiveDisplayDelay)
        {
            ComponentManager.ToolTipSettings.InitialShowDelay = millisecondsInitialShowDelay;
            ComponentManager.ToolTipSettings.ProgressiveDisplayDelay = millisecondsProgressiveDisplayDelay;

        }

        /// <summary>
        /// Closing clears both the showing and the help-available flags.
        /// </summary>
        private void ComponentManager_ToolTipClosed(object sender, System.EventArgs e)
        {
            if (this.mSupport == null)
                return;
            this.mSupport.Application.ControlManager.IsTooltipShowing = false;
            this.mSupport.Application.ControlManager.IsTooltipHelpEnabled = false;
        }

        private void ComponentManager_ToolTipOpened(object sender, System.EventArgs e)
        {
            if (this.mSupport == null)
                return;
            this.mSupport.Application.ControlManager.IsTooltipShowing = true;
            Autodesk.Internal.Windows.ToolTip tooltip = sender as Autodesk.Internal.Windows.ToolTip;
            if (tooltip != null)
            {
                // Help counts as available only when the tool-tip enables help and has a non-null
                // HelpTopic. If the sender is not this tool-tip type, the flag keeps its last
                // value, which the close handler resets to false.
                this.mSupport.Application.ControlManager.IsTooltipHelpEnabled = tooltip.IsHelpEnabled && tooltip.HelpTopic != null;
            }
        }

        #region Timer
        private void StartTimer(int millisecondsDelay)
        {

            m_timer.Interval = millisecondsDelay;

            m_timer.Start();
        }

        private void TimeHandler(object sender, System.EventArgs e)
        {
            // Stopping first makes each start fire once; the IsOpen check leaves an already open
            // window alone.
            m_timer.Stop();
            if (m_currentUsedToolTip != null)
            {
                if (!m_currentUsedToolTip.IsOpen)
                {
                    m_currentUsedToolTip.Show();
                }
            }

        }
        #endregion

        #region Create and update tool-tip methods

        /// <summary>
        /// Returns null for anything that is not a FullToolTip. Text, help and command fields are
        /// copied directly, and images and video are attached only when their path names an
        /// existing file.
        /// </summary>
        public static RibbonToolTip BuildActualTooltip(IToolTip toolTip)
        {
            FullToolTip logicalToolTip = toolTip as FullToolTip;

            if (logicalToolTip != null)
            {
                RibbonToolTip actualToolTip = new RibbonToolTip();

                actualToolTip.Title = logicalToolTip.Title;

                actualToolTip.Content = logicalToolTip.Content;
                actualToolTip.ExpandedContent = logicalToolTip.ExpandedContent;
                actualToolTip.IsProgressive = logicalToolTip.IsProgressive;

                // A missing image file is skipped and leaves Image unset rather than failing the
                // build.
                if (logicalToolTip.ImageUri != null)
                {
                    FileInfo uriChk = new FileInfo(logicalToolTip.ImageUri);
                    if (uriChk.Exists)
                    {
                        Uri uri = new Uri(logicalToolTip.ImageUri, UriKind.Absolute);
                        actualToolTip.Image = new BitmapImage(uri);
                    }
                }

                if (logicalToolTip.ExpandedImageUri != null)
                {
                    FileInfo uriChk = new FileInfo(logicalToolTip.ExpandedImageUri);
                    if (uriChk.Exists)
                    {
                        Uri uri = new Uri(logicalToolTip.ExpandedImageUri, UriKind.Absolute);
                        actualToolTip.ExpandedImage = new BitmapImage(uri);
                    }
                }

                if( logicalToolTip.ExpandedVideo != null)
                {
                    FileInfo videoChk = new FileInfo(logicalToolTip.ExpandedVideo);
                    if (videoChk.Exists)
                    {
                        Uri videoUri = new Uri(logicalToolTip.ExpandedVideo, UriKind.Absolute);
                        actualToolTip.ExpandedVideo = videoUri;

                        // With a video attached, ExpandedContent is made at least an empty string
                        // instead of null.
                        if (actualToolTip.ExpandedContent == null)
                        {
                            actualToolTip.ExpandedContent = string.Empty;
                        }
                    }
                }

                actualToolTip.CustomContent = logicalToolTip.CustomContent;
                actualToolTip.IsHelpEnabled = logicalToolTip.IsHelpEnabled;
                actualToolTip.HelpSource = logicalToolTip.HelpSource;
                actualToolTip.HelpTopic = logicalToolTip.HelpTopic;

                actualToolTip.Command = logicalToolTip.Command;
                actualToolTip.Mouse = logicalToolTip.Mouse;
                // When the logical tool-tip has no shortcut, one is looked up from the hot-key
                // manager; UpdateShortcut returns an empty string when nothing is found.
                actualToolTip.Shortcut = logicalToolTip.Shortcut == null ? UpdateShortcut(logicalToolTip) : logicalToolTip.Shortcut;

                return actualToolTip;

            }
            else
                return null;
        }

        /// <summary>
        /// Builds the reverse mapping, which copies text, help and command fields but not images or
        /// video, so those are lost going from ribbon to logical and back.
        /// </summary>
        public static FullToolTip BuildVirtualTooltip(RibbonToolTip tooltip)
        {
            return new FullToolTip
               {
                   Title = tooltip.Title,
                   Content = tooltip.Content,
                   ExpandedContent = tooltip.ExpandedContent,
                   IsProgressive = tooltip.IsProgressive,
                   CustomContent = tooltip.CustomContent,
                   IsHelpEnabled = tooltip.IsHelpEnabled,
                   HelpSource = tooltip.HelpSource,
                   HelpTopic = tooltip.HelpTopic,

                   Command = tooltip.Command,
                   Mouse = tooltip.Mouse,
                   Shortcut = tooltip.Shortcut
               };
        }

        /// <summary>
        /// Only the first FullToolTip in the list is used. If the list has entries but none is a
        /// FullToolTip, actualItem.ToolTip is set to null. When ToolTips is null the existing
        /// ToolTip is left unchanged.
        /// </summary>
        public static void UpdateActualToolTips(Autodesk.Catalyst.Components.Controls.Objects.RibbonControl logicalItem, RibbonItem actualItem)
        {
            // Get first logical tool-tip, since RibbonItems only has support for one...
            // Need to check logicalControl.ToolTips.Count to make sure we don't show the 
            // default system tooltips, since the RibbonItems have actual tooltips themselves

            if (logicalItem.ToolTips != null)
            {
                FullToolTip logicalToolTip = null;

                foreach (Autodesk.Catalyst.Components.Controls.Objects.ToolTip toolTip in logicalItem.ToolTips)
                {
                    logicalToolTip = toolTip as FullToolTip;

                    if (logicalToolTip != null)
                        break;
                }
                actualItem.ToolTip = SupportForToolTip.BuildActualTooltip(logicalToolTip);
            }

            // Enabled only when the list exists and has at least one entry; for example, a null
            // list or zero entries gives false.
            actualItem.IsToolTipEnabled = (logicalItem.ToolTips == null || logicalItem.ToolTips.Count == 0) ? false : true;
        }

        private static string UpdateShortcut(Autodesk.Catalyst.Components.Controls.Objects.FullToolTip fullToolTip)
        {
            // The control id derived from the tool-tip is the key for the hot-key lookup.
            string id = Autodesk.Catalyst.Components.Controls.Objects.ToolTips.GetRibbonControlId(fullToolTip);

            Autodesk.Catalyst.Components.Framework.Objects.Application application = (Autodesk.Catalyst.Components.Framework.Objects.Application)Autodesk.Catalyst.Components.Interfaces.Core.Singletons.Application;
            // The lookup runs only with a non-empty id and an available application; otherwise the
            // empty string is returned and becomes the shortcut.
            if (id != string.Empty && application != null)
            {
                string hotKey = application.HotKeyManager.GetHotkey(id);

                if (string.Empty != hotKey)
                {
                    // Key enum names in the hot-key text are replaced with display forms: the name
                    // of Keys.Control becomes "Ctrl" and that of Keys.Return becomes "Enter".
                    string hotKeyResult = hotKey.Replace(Keys.Control.ToString(), "Ctrl");
                    hotKeyResult = hotKeyResult.Replace(Keys.Return.ToString(), "Enter");
                    hotKeyResult = hotKeyResult.Replace(Keys.Return.ToString(), "Enter");

                    return hotKeyResult;
                }
            }

            return string.Empty;
        }
        #endregion
    }
}
