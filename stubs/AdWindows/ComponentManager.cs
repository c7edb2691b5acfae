// Stand-in for the ribbon control library: the process-wide settings and services of the ribbon
// components, the info center toolbar, the quick access toolbar and the kept UI state (in memory).

using System;
using System.Xml;
using Autodesk.Windows.ToolBars;

namespace Autodesk.Windows
{
    /// <summary>
    /// The host's services for the ribbon components, e.g. showing help.
    /// </summary>
    public interface IComponentHostService
    {
        void InvokeHelp(object sender);
    }

    /// <summary>
    /// Maps the objects kept in a saved UI state to and from the cookies that name them.
    /// </summary>
    public interface IPersistentObjectSource
    {
        object GetObjectFromCookie(string cookie);

        string GetCookieForObject(object obj);
    }

    public class ToolTipSettings
    {
        public int InitialShowDelay { get; set; }

        public int ProgressiveDisplayDelay { get; set; }

        public bool IsVideoToolClipAutoPlayEnabled { get; set; }

        public bool ShowVideoToolClips { get; set; }
    }

    public static class ComponentManager
    {
        private static ToolTipSettings sToolTipSettings = new ToolTipSettings();
        private static InfoCenterToolBar sInfoCenterToolBar = new InfoCenterToolBar();
        private static QuickAccessToolBarSource sQuickAccessToolBar = new QuickAccessToolBarSource();

        public static IComponentHostService HostService { get; set; }

        public static ToolTipSettings ToolTipSettings
        {
            get { return sToolTipSettings; }
        }

        public static InfoCenterToolBar InfoCenterToolBar
        {
            get { return sInfoCenterToolBar; }
        }

        public static QuickAccessToolBarSource QuickAccessToolBar
        {
            get { return sQuickAccessToolBar; }
        }

        public static event EventHandler ToolTipOpened;

        public static event EventHandler ToolTipClosed;

        internal static void RaiseToolTipOpened(object toolTip)
        {
            if (ToolTipOpened != null)
            {
                ToolTipOpened(toolTip, EventArgs.Empty);
            }
        }

        internal static void RaiseToolTipClosed(object toolTip)
        {
            if (ToolTipClosed != null)
            {
                ToolTipClosed(toolTip, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// The kept UI state, an XML document held in memory.
    /// </summary>
    public class UIState
    {
        private XmlDocument mDocument = new XmlDocument();

        public UIState()
        {
            mDocument.AppendChild(mDocument.CreateElement("UIState"));
        }

        /// <summary>
        /// The node that keeps the quick access toolbar items, made when asked to create it.
        /// </summary>
        public XmlNode GetQuickAccessToolBarItemsState(bool create)
        {
            XmlNode node = mDocument.DocumentElement.SelectSingleNode("QuickAccessToolBarItems");
            if (node == null && create)
            {
                node = mDocument.DocumentElement.AppendChild(mDocument.CreateElement("QuickAccessToolBarItems"));
            }
            return node;
        }

        public XmlNode GetQuickAccessToolBarItemsState()
        {
            return GetQuickAccessToolBarItemsState(false);
        }
    }

    public static class UIStateManagger
    {
        private static UIState sUIState = new UIState();

        public static UIState UIState
        {
            get { return sUIState; }
        }
    }
}

namespace Autodesk.Windows.ToolBars
{
    /// <summary>
    /// The standard commands of the quick access toolbar.
    /// </summary>
    public enum QuickAccessStandardCommands
    {
        None,
        NewFile,
        Open,
        Save,
        Print,
        Undo,
        Redo
    }

    /// <summary>
    /// The items of the quick access toolbar; each standard command has its button.
    /// </summary>
    public class QuickAccessToolBarSource
    {
        private System.Collections.Generic.Dictionary<QuickAccessStandardCommands, RibbonItem> mStandardCommands =
            new System.Collections.Generic.Dictionary<QuickAccessStandardCommands, RibbonItem>();

        public RibbonItem FindStandardCommand(QuickAccessStandardCommands command)
        {
            RibbonItem item;
            if (!mStandardCommands.TryGetValue(command, out item))
            {
                item = new RibbonButton();
                item.Cookie = command.ToString();
                mStandardCommands.Add(command, item);
            }
            return item;
        }
    }

    /// <summary>
    /// The info center toolbar of the window's title bar, with its exchange button.
    /// </summary>
    public class InfoCenterToolBar
    {
        private RibbonPanelSource mSource = new RibbonPanelSource();

        public InfoCenterToolBar()
        {
            ExchangeButtonTooltip = new RibbonToolTip();
        }

        public RibbonPanelSource Source
        {
            get { return mSource; }
        }

        public RibbonItemCollection Items
        {
            get { return mSource.Items; }
        }

        public object ExchangeButtonTooltip { get; set; }

        public bool IsExchangeButtonVisible { get; set; }
    }
}
