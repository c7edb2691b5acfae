/*
 * Builds a ribbon panel source for a logical page group, filling it with the items created for the
 * group's controls. It also serves the group's enabled state, visibility and title from the panel
 * sources listed in its UnderlyingControls. Getters read the first linked source and give false or
 * an empty string when none is linked; setters apply to every linked source.
 */
using System.Drawing;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Windows;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    /// <summary>
    /// The AIR-interface for a RibbonPageGroup: the group becomes the source of a ribbon panel,
    /// holding the items of its controls in their order.
    /// </summary>
    internal class SupportForRibbonPageGroup : ISupportForControl
    {
        /// <summary>
        /// Used to create the items of the group's controls, so each kind is built the same way as
        /// anywhere else on the ribbon.
        /// </summary>
        private SupportForRibbon mSupportForRibbon;

        internal SupportForRibbonPageGroup(SupportForRibbon supportForRibbon)
        {
            mSupportForRibbon = supportForRibbon;
        }

        internal SupportForRibbon SupportForRibbon
        {
            get { return mSupportForRibbon; }
        }

        /// <summary>
        /// Creates the panel source of the group with an item for each of its controls; controls
        /// that show no item are left out.
        /// </summary>
        internal RibbonPanelSource CreateActualFromLogical(RibbonPageGroup logicalGroup)
        {
            RibbonPanelSource actualSource = new RibbonPanelSource();
            actualSource.Id = logicalGroup.UniqueIdentifier;
            actualSource.Title = logicalGroup.Text;
            // Title and Name both start as the group's text. SetText later changes only Title, so
            // Name keeps the text given at creation.
            actualSource.Name = logicalGroup.Text;
            actualSource.KeyTip = logicalGroup.KeyTip;
            actualSource.Tag = logicalGroup;
            // Linked before the items are built, so the group already has this source in
            // UnderlyingControls while its controls are created.
            logicalGroup.UnderlyingControls.Add(actualSource);

            foreach (Autodesk.Catalyst.Components.Controls.Objects.RibbonControl logicalControl in logicalGroup.Controls)
            {
                // Each item carries the enabled and visible state its control has at this moment.
                // A control whose kind shows no item gives null and leaves no gap in Items.
                RibbonItem actualItem = SupportForRibbon.CreateActualRibbonItemFromRibbonControl(logicalControl);
                if (actualItem != null)
                {
                    actualSource.Items.Add(actualItem);
                }
            }
            return actualSource;
        }

        #region ISupportForControl Members

        public bool GetEnabled(IControl control)
        {
            foreach (object obj in control.UnderlyingControls)
            {
                RibbonPanelSource actualSource = obj as RibbonPanelSource;
                if (actualSource != null)
                {
                    return actualSource.IsEnabled;
                }
            }
            return false;
        }

        public void SetEnabled(IControl control, bool bEnabled)
        {
            foreach (object obj in control.UnderlyingControls)
            {
                RibbonPanelSource actualSource = obj as RibbonPanelSource;
                if (actualSource != null)
                {
                    actualSource.IsEnabled = bEnabled;
                }
            }
        }

        public bool GetVisible(IControl control)
        {
            foreach (object obj in control.UnderlyingControls)
            {
                RibbonPanelSource actualSource = obj as RibbonPanelSource;
                if (actualSource != null)
                {
                    return actualSource.IsVisible;
                }
            }
            return false;
        }

        public void SetVisible(IControl control, bool bVisibled)
        {
            foreach (object obj in control.UnderlyingControls)
            {
                RibbonPanelSource actualSource = obj as RibbonPanelSource;
                if (actualSource != null)
                {
                    actualSource.IsVisible = bVisibled;
                }
            }
        }

        /// <summary>
        /// Reads Title, the value SetText writes, not Name.
        /// </summary>
        public string GetText(IControl control)
        {
            foreach (object obj in control.UnderlyingControls)
            {
                RibbonPanelSource actualSource = obj as RibbonPanelSource;
                if (actualSource != null)
                {
                    return actualSource.Title;
                }
            }
            return string.Empty;
        }

        public void SetText(IControl control, string text)
        {
            foreach (object obj in control.UnderlyingControls)
            {
                RibbonPanelSource actualSource = obj as RibbonPanelSource;
                if (actualSource != null)
                {
                    actualSource.Title = text;
                }
            }
        }

        /// <summary>
        /// A panel shows no icon.
        /// </summary>
        public void SetIcon(IControl control, Icon icon)
        {
        }

        #endregion
    }
}
