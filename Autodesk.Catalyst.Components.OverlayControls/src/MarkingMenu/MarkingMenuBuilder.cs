using System;
using System.Collections.Generic;
using System.Xml;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.MarkingMenuLink;
using Autodesk.Catalyst.Components.OverlayControls.Menus;

namespace Autodesk.Catalyst.Components.OverlayControls.MarkingMenu
{
    /// <summary>
    /// Walks the structure of one marking menu: the "MarkingMenu" element with its attributes
    /// Name, Type and DefaultOFMenu, holding "MenuItems" with a "MenuItem" element an item
    /// (attributes Name, Type, Position, IconFile, HighlightIconFile, DisableIconFile):
    /// <code>
    /// &lt;MarkingMenu Name="Default" Type="Circular" DefaultOFMenu="true"&gt;
    ///   &lt;MenuItems&gt;
    ///     &lt;MenuItem Name="command id" Type="Command" Position="NORTH" /&gt;
    ///   &lt;/MenuItems&gt;
    /// &lt;/MarkingMenu&gt;
    /// </code>
    /// The iterator starts on the menu element; Next moves to the next sibling, and past the last
    /// one it is done with the section that held it.
    /// </summary>
    public class MarkingMenuIterator
    {
        private XmlElement mMenu;
        private XmlElement mCurrent;

        public MarkingMenuIterator(XmlElement menu)
        {
            mMenu = menu;
            mCurrent = menu;
        }

        /// <summary>
        /// Moves to the first element of the name at or after the current one, in document order
        /// within the menu; when there is none the iterator is done.
        /// </summary>
        public void Next(string name)
        {
            XmlNode node = mCurrent;
            while (node != null && !(node is XmlElement && node.Name == name))
            {
                node = NextInDocument(node);
            }
            mCurrent = node as XmlElement;
        }

        /// <summary>
        /// Moves to the next element beside the current one, skipping its children.
        /// </summary>
        public void Next()
        {
            if (mCurrent == null)
            {
                return;
            }
            XmlNode node = mCurrent.NextSibling;
            while (node != null && !(node is XmlElement))
            {
                node = node.NextSibling;
            }
            mCurrent = node as XmlElement;
        }

        /// <summary>
        /// Whether the iterator has left the section (an element of that name) it was in.
        /// </summary>
        public bool IsDone(string sectionName)
        {
            for (XmlNode node = mCurrent; node != null; node = node.ParentNode)
            {
                if (node.Name == sectionName)
                {
                    return false;
                }
            }
            return true;
        }

        public bool HasChildren()
        {
            if (mCurrent != null)
            {
                foreach (XmlNode child in mCurrent.ChildNodes)
                {
                    if (child is XmlElement)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public string CurrentName()
        {
            return Attribute("Name");
        }

        public string CurrentType()
        {
            return Attribute("Type");
        }

        /// <summary>
        /// Whether the current menu asks for the default overflow menu.
        /// </summary>
        public bool HasDefaultOFMenu()
        {
            bool hasMenu;
            return bool.TryParse(Attribute("DefaultOFMenu"), out hasMenu) && hasMenu;
        }

        /// <summary>
        /// The description of the current item; null when the iterator is done.
        /// </summary>
        public MarkingMenuItemInfo CurrentItemInfo()
        {
            if (mCurrent == null)
            {
                return null;
            }
            MarkingMenuStructItemInfo info = new MarkingMenuStructItemInfo();
            info.Name = CurrentName();
            info.Type = CurrentType();
            string position = Attribute("Position");
            if (!string.IsNullOrEmpty(position))
            {
                info.Position = (Position)Enum.Parse(typeof(Position), position, true);
            }
            info.IconFile = Attribute("IconFile");
            info.HighlightIconFile = Attribute("HighlightIconFile");
            info.DisableIconFile = Attribute("DisableIconFile");
            return info;
        }

        private string Attribute(string name)
        {
            return (mCurrent != null && mCurrent.HasAttribute(name)) ? mCurrent.GetAttribute(name) : null;
        }

        private XmlNode NextInDocument(XmlNode node)
        {
            if (node.FirstChild != null)
            {
                return node.FirstChild;
            }
            while (node != mMenu && node.NextSibling == null)
            {
                node = node.ParentNode;
            }
            return node != mMenu ? node.NextSibling : null;
        }
    }

    /// <summary>
    /// Builds the marking menus of a structure configuration: each "MarkingMenu" element under the
    /// root becomes a menu, keyed by its name.
    /// </summary>
    public class MarkingMenuBuilder
    {
        private Application mApplication;
        private string mStructConfig;

        public MarkingMenuBuilder(Application application, string structConfig)
        {
            mApplication = application;
            mStructConfig = structConfig;
        }

        public void BuildControls(Dictionary<string, AirMarkingMenu> menus)
        {
            if (string.IsNullOrEmpty(mStructConfig))
            {
                return;
            }
            XmlDocument structure = new XmlDocument();
            structure.LoadXml(mStructConfig);
            foreach (XmlNode node in structure.GetElementsByTagName("MarkingMenu"))
            {
                MarkingMenuIterator menuItr = new MarkingMenuIterator((XmlElement)node);
                string id = menuItr.CurrentName();
                CircularMarkingMenu menu = CreateMarkingMenu(mApplication, id, menuItr);
                if (menu != null)
                {
                    menus[id] = menu;
                }
            }
        }

        protected virtual CircularMarkingMenu CreateMarkingMenu(Application application, string id, MarkingMenuIterator menuItr)
        {
            return new CircularMarkingMenu(application, id, menuItr);
        }
    }
}
