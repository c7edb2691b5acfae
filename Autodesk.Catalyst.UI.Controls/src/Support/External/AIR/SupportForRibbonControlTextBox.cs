/*
 * Bridges a logical text-box control to a ribbon RibbonTextBox. CreateActualFromLogial creates the
 * ribbon box, registers it in the logical control's UnderlyingControls and copies properties onto
 * it. Every later getter and setter finds ribbon boxes by scanning that UnderlyingControls list.
 * Getters read the first RibbonTextBox found and return false or empty when there is none. Setters
 * apply the value to every RibbonTextBox in the list. Icon resolution and icon-to-bitmap
 * conversion are delegated to the owning SupportForRibbon.
 */
using System;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Windows;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    public class SupportForRibbonControlTextBox : ISupportForRibbonControlTextBox, ISupportForControl 
    {
        private SupportForRibbon mSupportForRibbon;
        internal SupportForRibbonControlTextBox(SupportForRibbon supportForRibbon) 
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

        internal RibbonTextBox CreateActualFromLogial(RibbonControlTextBox logicalTextBox) 
        {
            RibbonTextBox actualTextBox;
            actualTextBox = new RibbonTextBox();
            // Registering the new box before Update means the getters and setters can reach it as
            // soon as it exists.
            logicalTextBox.UnderlyingControls.Add(actualTextBox);
            Update(logicalTextBox,actualTextBox);
            return actualTextBox;
        }

        private void Update(RibbonControlTextBox logicalTextBox, RibbonTextBox actualTextBox) 
        {
            actualTextBox.Id = logicalTextBox.UniqueIdentifier;
            actualTextBox.Text = logicalTextBox.Text;
            SupportForRibbon.ResolveIconForRibbonControl(logicalTextBox, actualTextBox);
            actualTextBox.ShowImage= logicalTextBox.ShowImage;
            // The Tag keeps a back-reference from the ribbon box to its logical control.
            actualTextBox.Tag = logicalTextBox;
            actualTextBox.Prompt = logicalTextBox.Prompt;
            actualTextBox.SelectTextOnFocus = logicalTextBox.SelectTextOnFocus;
            // Values outside the three listed cases leave ImageLocation at the ribbon box's own
            // default.
            switch (logicalTextBox.ImageLocation) 
            {
                case Autodesk.Catalyst.Components.Controls.Objects.RibbonTextBoxImageLocation.InTextField:
                    actualTextBox.ImageLocation = Autodesk.Windows.RibbonTextBoxImageLocation.InTextField;
                    break;
                case Autodesk.Catalyst.Components.Controls.Objects.RibbonTextBoxImageLocation.BesideTextField:
                    actualTextBox.ImageLocation = Autodesk.Windows.RibbonTextBoxImageLocation.BesideTextField;
                    break;
                case Autodesk.Catalyst.Components.Controls.Objects.RibbonTextBoxImageLocation.AboveTextField:
                    actualTextBox.ImageLocation = Autodesk.Windows.RibbonTextBoxImageLocation.AboveTextField;
                    break;
            }
            actualTextBox.Size = logicalTextBox.RibbonControlSize;
            actualTextBox.ResizeStyle = logicalTextBox.ResizeStyle;
        }

        /// <summary>
        /// These are explicit interface implementations, so they can only be called through an
        /// ISupportForControl reference.
        /// </summary>
        bool ISupportForControl.GetEnabled(IControl control)
        {
            foreach (Object o in control.UnderlyingControls)
            {
                RibbonTextBox actual;
                actual = o as RibbonTextBox;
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
                RibbonTextBox actual;
                actual = o as RibbonTextBox;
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
                RibbonTextBox actual;
                actual = o as RibbonTextBox;
                if (actual != null)
                {
                    return actual.IsVisible;
                }
            }
            return false; 
        }

        /// <summary>
        /// Controls in UnderlyingControls that are not RibbonTextBox instances are ignored, so a
        /// logical control without a created box is a no-op.
        /// </summary>
        public void SetVisible(IControl control, bool bVisibled)
        {
            foreach (Object o in control.UnderlyingControls)
            {
                RibbonTextBox actual;
                actual = o as RibbonTextBox;
                if (actual != null)
                {
                    actual.IsVisible = bVisibled;
                }
            }
        }

        /// <summary>
        /// This overload reads TextValue, as does the IRibbonControlTextBox overload. Both
        /// SetText overloads write Value, not Text.
        /// </summary>
        public String GetText(IControl control)
        {
            foreach (Object o in control.UnderlyingControls)
            {
                RibbonTextBox actual;
                actual = o as RibbonTextBox;
                if (actual != null)
                {
                    return actual.TextValue;
                }
            }
            return String.Empty;
        }

        public void SetText(IControl control, String text)
        {
            foreach (Object o in control.UnderlyingControls)
            {
                RibbonTextBox actual;
                actual = o as RibbonTextBox;
                if (actual != null)
                {
                    actual.Value = text;
                }
            }
        }

        /// <summary>
        /// Each box receives two conversions of the same icon: a small image and a large image.
        /// </summary>
        public void SetIcon(IControl control, System.Drawing.Icon icon)
        {
            foreach (Object o in control.UnderlyingControls)
            {
                RibbonTextBox actual;
                actual = o as RibbonTextBox;
                if (actual != null)
                {
                    actual.Image = SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, false);
                    actual.LargeImage = SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, true);
                }
            }
        }

        /// <summary>
        /// Same lookup as the IControl overload, reached through the text-box interface instead.
        /// </summary>
        public string GetText(IRibbonControlTextBox textBox)
        {
            foreach (Object o in textBox.UnderlyingControls)
            {
                RibbonTextBox actual;
                actual = o as RibbonTextBox;
                if (actual != null)
                {
                    return actual.TextValue;
                }
            }
            return String.Empty;
        }

        public void SetText(IRibbonControlTextBox textBox, string text)
        {
            foreach (Object o in textBox.UnderlyingControls)
            {
                RibbonTextBox actual;
                actual = o as RibbonTextBox;
                if (actual != null)
                {
                    actual.Value = text;
                }
            }
        }
    }
}
