using Autodesk.Windows;
using Autodesk.Windows.ToolBars;
using System.Xml;
using System.ComponentModel;
using System;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Controls.Support.External.AIR;
using Objects = Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR.UIState
{
    // overridding the default persistent source which uses indices is not so
    // good, we need to save/load the guids not indices, if we are going to inspire
    // idiot users to muck with stuff.
    class QATPersistentObjectSource : IPersistentObjectSource
    {
        static QATPersistentObjectSource mPersistentObjectSource;
        /// <summary>
        /// Created once in the static constructor, so Instance is never null.
        /// </summary>
        static QATPersistentObjectSource()
        {
            mPersistentObjectSource = new QATPersistentObjectSource();
        }
        public static QATPersistentObjectSource Instance
        {
            get
            {
                return mPersistentObjectSource;
            }
        }

        /// <summary>
        /// Only items added here can be resolved by cookie or written by SaveState.
        /// </summary>
        RibbonItemCollection mItems = new RibbonItemCollection();

        public RibbonItemCollection Items
        {
            get
            {
                return mItems;
            }
        }
        #region IPersistentObjectSource Members

        /// <summary>
        /// Linear search with ordinal string equality. The first item with a matching cookie wins,
        /// and null is returned when none matches.
        /// </summary>
        public object GetObjectFromCookie(string cookie)
        {
            // someday find a faster/better way to look this up, but its fast enough for now
            foreach (RibbonItem ribbonItem in mItems)
                if (ribbonItem.Cookie == cookie)
                    return ribbonItem;
            return null;
        }

        public string GetCookieForObject(object obj)
        {

            // Matches by reference, so an equal but distinct item, or anything that is not a
            // RibbonItem, gets null.
            if (obj is RibbonItem)
            {
                // someday find a faster/better way to look this up, but its fast enough for now
                foreach (RibbonItem ribbonItem in Items)
                    if (object.ReferenceEquals(ribbonItem, obj))
                        return ribbonItem.Cookie;
            }
            return null;
        }
        #endregion

        internal void SaveState()
        {
            // Writes UIState/Items/Item nodes: tracked items first with DefaultItem "None", then
            // Save, NewFile and Print, each tagged with its command name.
            XmlDocument xmlDoc = new XmlDocument();

            XmlNode uiStateNode = xmlDoc.CreateElement("UIState");
            xmlDoc.AppendChild(uiStateNode);


            XmlNode itemsNode = xmlDoc.CreateElement("Items");
            uiStateNode.AppendChild(itemsNode);

            foreach (RibbonItem ribbonItem in mItems)
            {
                XmlNode aNode = SaveState(ribbonItem, QuickAccessStandardCommands.None, xmlDoc);
                itemsNode.AppendChild(aNode);
            }

            QuickAccessToolBarSource quickAccessToolBarSource = ComponentManager.QuickAccessToolBar;
            itemsNode.AppendChild(SaveState(
                        quickAccessToolBarSource.FindStandardCommand(
                        QuickAccessStandardCommands.Save),
                        QuickAccessStandardCommands.Save, xmlDoc));

            itemsNode.AppendChild(SaveState(
                        quickAccessToolBarSource.FindStandardCommand(
                        QuickAccessStandardCommands.NewFile),
                        QuickAccessStandardCommands.NewFile, xmlDoc));

            itemsNode.AppendChild(SaveState(
                        quickAccessToolBarSource.FindStandardCommand(
                        QuickAccessStandardCommands.Print),
                        QuickAccessStandardCommands.Print, xmlDoc));

            // do not save states of other ribbon controls such as AdApplicationMenu
            // and OpenFile(since the quickaccess toolbar's open file is not a real one
            // but a proxy.)

            XmlNode quickAccessToolBarItems =
                    UIStateManagger.UIState.GetQuickAccessToolBarItemsState(true);
            // Only the inner XML is copied, so the stored node's first child is Items; LoadState
            // relies on that when it reads FirstChild.
            quickAccessToolBarItems.InnerXml = uiStateNode.InnerXml;
        }

        internal void LoadState()
        {
            XmlNode quickAccessToolBarItems =
                        UIStateManagger.UIState.GetQuickAccessToolBarItemsState();

            // With no saved state, nothing is loaded.
            if (quickAccessToolBarItems == null)
                return;
            // Takes the first child as the Items node written by SaveState; children that are not
            // named Item are skipped.
            XmlNode itemsState = quickAccessToolBarItems.FirstChild;

            foreach (XmlNode itemState in itemsState.ChildNodes)
                LoadState(itemState);
        }
        private void LoadState(XmlNode itemState)
        {
            // Only Item nodes with a non-empty Cookie go further.
            if (!itemState.Name.Equals("Item"))
                return;

            string cookie = ExtractStringValue(itemState.Attributes["Cookie"]);

            if (string.IsNullOrEmpty(cookie))
                return;

            // A missing DefaultItem means None. An unknown name makes Enum.Parse throw, and the
            // match is case-sensitive.
            QuickAccessStandardCommands defaultItem = ExtractValue(
                        itemState.Attributes["DefaultItem"]);

            // if its as a default item (or something I signaled as I am not sure how this
            // actually works under the mythical contract autodesk is always talking about)
            // then use it as such, otherwise lookup the cookie (the path to the ribbon) item
            if (defaultItem != QuickAccessStandardCommands.None)
            {
                ComponentManager.QuickAccessToolBar.FindStandardCommand(defaultItem);
                return;
            }
            GetObjectFromCookie(cookie);
        }

        private XmlNode SaveState(RibbonItem item,
                    QuickAccessStandardCommands commandId, XmlDocument xmlDoc)
        {
            XmlNode node = xmlDoc.CreateElement("Item");
            // every item gets a cookie, that's the path to the original ribbon item
            node.Attributes.Append(CreateStringAttribute("Cookie", item.Cookie, xmlDoc));
            node.Attributes.Append(CreateDefaultItemAttribute(commandId, xmlDoc));
            return node;
        }

        private XmlAttribute CreateStringAttribute(string name, string value, XmlDocument xmlDoc)
        {
            XmlAttribute attribute = xmlDoc.CreateAttribute(name);
            attribute.Value = value;
            return attribute;
        }

        /// <summary>
        /// Writes "True" or "False", which ExtractBooleanValue reads back.
        /// </summary>
        private XmlAttribute CreateBooleanAttribute(string name, bool bValue, XmlDocument xmlDoc)
        {
            BooleanConverter converter = new BooleanConverter();
            XmlAttribute attribute = xmlDoc.CreateAttribute(name);
            attribute.Value = converter.ConvertToString(bValue);
            return attribute;
        }
        private XmlAttribute CreateDefaultItemAttribute(
                    QuickAccessStandardCommands commandId, XmlDocument xmlDoc)
        {
            XmlAttribute attribute = xmlDoc.CreateAttribute("DefaultItem");
            // Stores the member name, e.g. "Save", so the value parses back in ExtractValue.
            attribute.Value = System.Enum.GetName(typeof(QuickAccessStandardCommands), commandId);
            return attribute;
        }
        private QuickAccessStandardCommands ExtractValue(XmlAttribute attr)
        {
            QuickAccessStandardCommands val = QuickAccessStandardCommands.None;
            if (attr != null)
            {
                val = (QuickAccessStandardCommands)System.Enum.Parse(
                            typeof(QuickAccessStandardCommands), attr.Value);
            }
            return val;
        }
        private bool ExtractBooleanValue(XmlAttribute attr)
        {
            // A missing attribute reads as true.
            bool val = true;
            if (attr != null)
            {
                BooleanConverter converter = new BooleanConverter();
                val = (bool)converter.ConvertFrom(attr.Value);
            }
            return val;
        }
        private string ExtractStringValue(XmlAttribute attr)
        {
            // Never returns null; a missing attribute or value gives an empty string.
            string val = string.Empty;
            if (attr != null && attr.Value != null)
                val = attr.Value;
            return val;
        }
    }
}
