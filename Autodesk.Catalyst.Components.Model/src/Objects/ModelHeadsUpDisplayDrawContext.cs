using System.Collections.Generic;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Framework.Objects;
using DisplayGeometry = Autodesk.Catalyst.Components.Display.Geometry.Geometry;
using DisplayAttributes = Autodesk.Catalyst.Components.Display.Attributes.Attributes;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// What the heads-up displays of a model window draw over the scene. Each drawn geometry takes
    /// the attributes pushed so far, so an enclosing control's opacity applies to what it holds,
    /// and the control it belongs to, so that a pick of the geometry finds the control.
    /// </summary>
    public class ModelHeadsUpDisplayDrawContext : HeadsUpDisplayDrawContext
    {
        private readonly ModelWindow mModelWindow;
        private readonly DisplayList mDisplayList;
        private readonly Stack<DisplayAttributes> mAttributes = new Stack<DisplayAttributes>();
        private readonly Stack<object> mHitTestItems = new Stack<object>();
        private readonly Dictionary<DisplayListItem, object> mHitTestItemOfDrawn = new Dictionary<DisplayListItem, object>();

        public ModelHeadsUpDisplayDrawContext(ModelWindow modelWindow)
        {
            mModelWindow = modelWindow;
            ModelDocument document = modelWindow != null ? modelWindow.ModelDocument : null;
            ModelSheet sheet = document != null ? document.ActiveModelSheet : null;
            mDisplayList = new DisplayList(sheet != null ? sheet.Scene : null);
            mAttributes.Push(new DisplayAttributes());
        }

        public ModelWindow ModelWindow
        {
            get { return mModelWindow; }
        }

        /// <summary>
        /// What was drawn, in order.
        /// </summary>
        public DisplayList DisplayList
        {
            get { return mDisplayList; }
        }

        /// <summary>
        /// The attributes that apply to what is drawn now.
        /// </summary>
        public DisplayAttributes PeekAttribute
        {
            get { return mAttributes.Peek(); }
        }

        /// <summary>
        /// Adds an attribute to those that apply until the matching PopAttribute.
        /// </summary>
        public void PushAttribute(Attribute attribute)
        {
            DisplayAttributes attributes = new DisplayAttributes();
            foreach (Attribute current in mAttributes.Peek())
            {
                attributes.Add(current);
            }
            attributes.Add(attribute);
            mAttributes.Push(attributes);
        }

        public void PopAttribute()
        {
            // The bottom set, with no attribute, stays.
            if (mAttributes.Count > 1)
                mAttributes.Pop();
        }

        /// <summary>
        /// What is drawn until the matching PopHitTestItem belongs to the item.
        /// </summary>
        public void PushHitTestItem(object item)
        {
            mHitTestItems.Push(item);
        }

        public void PopHitTestItem()
        {
            if (mHitTestItems.Count > 0)
                mHitTestItems.Pop();
        }

        /// <summary>
        /// Draws a geometry with the attributes that apply now.
        /// </summary>
        public void Draw(DisplayGeometry geometry)
        {
            if (geometry == null)
                return;
            DisplayListItem item = new DisplayListItem(geometry, mAttributes.Peek());
            mDisplayList.Add(item);
            if (mHitTestItems.Count > 0)
            {
                mHitTestItemOfDrawn[item] = mHitTestItems.Peek();
            }
        }

        /// <summary>
        /// Draws the items of a display list built by a heads-up display, each with its own
        /// attributes after those that apply now; they belong to the pushed hit test item.
        /// </summary>
        public void Draw(DisplayList displayList)
        {
            if (displayList == null)
                return;
            foreach (DisplayListItem listItem in displayList.Items)
            {
                if (listItem == null || listItem.Geometry == null)
                    continue;
                DisplayAttributes attributes = new DisplayAttributes();
                foreach (Attribute current in mAttributes.Peek())
                {
                    attributes.Add(current);
                }
                if (listItem.Attributes != null)
                {
                    foreach (Attribute own in listItem.Attributes)
                    {
                        attributes.Add(own);
                    }
                }
                DisplayListItem item = new DisplayListItem(listItem.Geometry, attributes);
                mDisplayList.Add(item);
                if (mHitTestItems.Count > 0)
                {
                    mHitTestItemOfDrawn[item] = mHitTestItems.Peek();
                }
            }
            foreach (DisplayList inner in displayList.Lists)
            {
                Draw(inner);
            }
        }

        /// <summary>
        /// The control a drawn item belongs to, or null.
        /// </summary>
        public object GetHitTestItem(DisplayListItem item)
        {
            object hitTestItem;
            return mHitTestItemOfDrawn.TryGetValue(item, out hitTestItem) ? hitTestItem : null;
        }

        /// <summary>
        /// While one of the items is active, what follows is drawn fully opaque. Returns whether an
        /// attribute was pushed, which the caller pops.
        /// </summary>
        public bool PushOpaqueIfChildActive(IEnumerable<HeadsUpDisplayItem> children)
        {
            if (children == null)
                return false;
            foreach (HeadsUpDisplayItem child in children)
            {
                if (child != null && child.Active)
                {
                    PushAttribute(OpacityAttribute.AbsoluteOpaque);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Draws an item, fully opaque while it is active.
        /// </summary>
        public void DrawOpaqueIfActive(HeadsUpDisplayItem item)
        {
            if (item == null)
                return;
            bool pushed = item.Active;
            if (pushed)
                PushAttribute(OpacityAttribute.AbsoluteOpaque);
            item.Draw(this);
            if (pushed)
                PopAttribute();
        }
    }
}
