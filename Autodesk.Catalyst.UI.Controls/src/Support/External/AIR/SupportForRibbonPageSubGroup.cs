/*
 * Bridges a logical page sub-group to a ribbon RibbonRowPanel, and fills that panel with ribbon
 * items built from the sub-group's child controls. Like the other support classes, later getters
 * and setters locate the panel by scanning the logical control's UnderlyingControls. Getters use
 * the first RibbonRowPanel found, while setters update every one.
 */
using System;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Windows;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    class SupportForRibbonPageSubGroup : ISupportForRibbonPageSubGroup, ISupportForControl
    {
        private SupportForRibbon mSupportForRibbon;
        internal SupportForRibbonPageSubGroup(SupportForRibbon supportForRibbon) 
        {
            mSupportForRibbon = supportForRibbon;
        }

        internal SupportForRibbon SupportForRibbon
        {
            get
            {
                return mSupportForRibbon;
            }
        }

        /// <summary>
        /// The panel is registered and configured before its children are created, and the children
        /// are added in the order of logicalSubGroup.Controls.
        /// </summary>
        internal RibbonRowPanel CreateActualFromLogical(RibbonPageSubGroup logicalSubGroup) 
        {
            RibbonRowPanel actualSubGroup;
            actualSubGroup = new RibbonRowPanel();
            logicalSubGroup.UnderlyingControls.Add(actualSubGroup);
            Update(logicalSubGroup, actualSubGroup);
            foreach (Autodesk.Catalyst.Components.Controls.Objects.RibbonControl rc in logicalSubGroup.Controls)
            {
                RibbonItem ri;
                ri = this.SupportForRibbon.CreateActualRibbonItemFromRibbonControl(rc);
                // Child controls for which SupportForRibbon produces no ribbon item are left out
                // of the panel.
                if (ri != null)
                {
                    actualSubGroup.Items.Add(ri);
                }
            }
            return actualSubGroup;
        }

        /// <summary>
        /// Copies only the identifier, back-reference tag and resize settings; text, enabled state,
        /// visibility and images are set separately through the setters below.
        /// </summary>
        private void Update(RibbonPageSubGroup logicalSubGroup, RibbonRowPanel actualSubGroup) 
        {
            actualSubGroup.Id = logicalSubGroup.UniqueIdentifier;
            actualSubGroup.Tag = logicalSubGroup;
            actualSubGroup.ResizeStyle = logicalSubGroup.ResizeStyle;
            actualSubGroup.ResizePriority = logicalSubGroup.ResizePriority;
            actualSubGroup.SubPanelResizeStyle = logicalSubGroup.SubPanelResizeStyle;
        }

        /// <summary>
        /// Returns false when no RibbonRowPanel has been created for the control yet.
        /// </summary>
        bool ISupportForControl.GetEnabled(IControl control)
        {
            foreach (Object o in control.UnderlyingControls)
            {
                RibbonRowPanel actual;
                actual = o as RibbonRowPanel;
                if (actual != null)
                {
                    return actual.IsEnabled;
                }
            }
            return false; 
        }

        void ISupportForControl.SetEnabled(IControl control, bool bEnabled)
        {
            foreach (Object o in control.UnderlyingControls)
            {
                RibbonRowPanel actual;
                actual = o as RibbonRowPanel;
                if (actual != null)
                {
                    actual.IsEnabled = bEnabled;
                }
            }

        }
        public bool GetVisible(IControl control)
        {
            foreach (Object o in control.UnderlyingControls)
            {
                RibbonRowPanel actual;
                actual = o as RibbonRowPanel;
                if (actual != null)
                {
                    return actual.IsVisible;
                }
            }
            return false; 
        }

        public void SetVisible(IControl control, bool bVisibled)
        {
            foreach (Object o in control.UnderlyingControls)
            {
                RibbonRowPanel actual;
                actual = o as RibbonRowPanel;
                if (actual != null)
                {
                    actual.IsVisible = bVisibled;
                }
            }
        }

        /// <summary>
        /// Unlike the text-box support, this reads and writes the panel's Text property directly.
        /// </summary>
        public String GetText(IControl control)
        {
            foreach (Object o in control.UnderlyingControls)
            {
                RibbonRowPanel actual;
                actual = o as RibbonRowPanel;
                if (actual != null)
                {
                    return actual.Text;
                }
            }
            return String.Empty;
        }

        public void SetText(IControl control, String text)
        {
            foreach (Object o in control.UnderlyingControls)
            {
                RibbonRowPanel actual;
                actual = o as RibbonRowPanel;
                if (actual != null)
                {
                    actual.Text = text;
                }
            }
        }

        public void SetIcon(IControl control, System.Drawing.Icon icon)
        {
            foreach (Object o in control.UnderlyingControls)
            {
                RibbonRowPanel actual;
                actual = o as RibbonRowPanel;
                if (actual != null)
                {
                    actual.Image = SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, false);
                    actual.LargeImage = SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, true);
                }
            }
        }    
        
    }
}
