/*
 * Implements the ribbon button-group support interface but reports fixed values and changes
 * nothing: enabled and visible read as false, text reads as empty, and the setters and SetIcon
 * have no effect. The only state is the SupportForRibbon passed to the internal constructor, which
 * the SupportForRibbon property returns.
 */
using Support = Autodesk.Catalyst.UI.Controls.Support;
using Model = Autodesk.Catalyst.Components.Controls.Objects;
using Interfaces = Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Windows;
using Handlers = Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    // solely used for receiving and controlling logical control to native autodesk.windows
    // item level for buttons group
    public class SupportForRibbonControlButtonGroup :
                Autodesk.Catalyst.Components.Interfaces.Controls.Support.ISupportForRibbonControlButtonGroup
    {
        /// <summary>
        /// Set only by the constructor, and no member reads it except the property below.
        /// </summary>
        private SupportForRibbon mSupportForRibbon;
        internal SupportForRibbonControlButtonGroup(SupportForRibbon supportForRibbon)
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

        #region ISupportForRibbonControlButtonGroup Members
        /// <summary>
        /// Walks the control's underlying controls without acting on them and always returns false.
        /// </summary>
        bool Autodesk.Catalyst.Components.Interfaces.Controls.Support.ISupportForControl.GetEnabled(Interfaces.IControl control)
        {
            foreach (object obj in control.UnderlyingControls)
            {
            }
            return false;
        }
        /// <summary>
        /// Walks the underlying controls the same way, and bEnabled is never applied.
        /// </summary>
        void Autodesk.Catalyst.Components.Interfaces.Controls.Support.ISupportForControl.SetEnabled(Interfaces.IControl control, bool bEnabled)
        {
            foreach (object obj in control.UnderlyingControls)
            {
            }
        }

        /// <summary>
        /// Like the enabled state, the rest is neither reported nor changed.
        /// </summary>
        public bool GetVisible(Interfaces.IControl control)
        {
            return false;
        }

        public void SetVisible(Interfaces.IControl control, bool bVisibled)
        {
        }

        /// <summary>
        /// Returns string.Empty, not null, so callers can use the result without a null check.
        /// </summary>
        public string GetText(Interfaces.IControl control)
        {
            return string.Empty;
        }

        public void SetText(Interfaces.IControl control, string text)
        {
        }

        public void SetIcon(Interfaces.IControl control, System.Drawing.Icon icon)
        {
        }
        #endregion
    }
}
