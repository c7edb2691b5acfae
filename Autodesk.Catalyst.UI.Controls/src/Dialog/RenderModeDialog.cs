/*
 * Lets the user choose software or hardware rendering through two radio buttons, backed by the
 * TryWithSoftware flag of the display settings in the application's settings collection. The
 * constructor reads the stored mode and checks the matching button. Each button's CheckedChanged
 * handler records the choice in mTypeRenderMode. Only the OK handler writes that choice back to
 * the settings before closing, while Cancel closes without writing anything.
 */
using System;
using Autodesk.Catalyst.Components.Display.PlugIn;
using Settings = Autodesk.Catalyst.Components.Display.PlugIn.Settings;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using System.Windows.Forms;

namespace Autodesk.Catalyst.UI.Controls.Dialog
{
    /// <summary>
    /// This class is for Rendering Mode.
    /// </summary>
    public partial class RenderModeDialog : CommonDialog
    {
        #region "Public enumeration"

        /// <summary>
        /// This enum for rendering mode.
        /// </summary>
        public enum TypeRenderMode
        {
            SoftwareRenderMode = 0,
            HardwareRenderMode = 1,
        }
        #endregion

        #region "Private members"
        /// <summary>
        /// Holds the mode picked in the form until OK writes it out. It is seeded by the
        /// constructor's Checked assignments, not by its default value.
        /// </summary>
        private TypeRenderMode mTypeRenderMode;
        #endregion

        #region "Constructors"

        /// <summary>
        /// This constructor of Rendering Mode dialog.
        /// </summary>
        public RenderModeDialog()
        {
            // Must run first: it creates the radio buttons and wires their CheckedChanged
            // handlers, so the assignments below also fire those handlers and set mTypeRenderMode.
            InitializeComponent();

            if (RenderMode == TypeRenderMode.SoftwareRenderMode)
            {
                radioButton1.Checked = true;
                radioButton2.Checked = false;
            }
            else if (RenderMode == TypeRenderMode.HardwareRenderMode)
            {
                radioButton1.Checked = false;
                radioButton2.Checked = true;
            }
        }
        #endregion

        #region "Private methods"
        /// <summary>
        /// Only the button that becomes checked updates the field, so the unchecking event of the
        /// other button leaves it unchanged.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton1.Checked)
                mTypeRenderMode = TypeRenderMode.SoftwareRenderMode;
        }

        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton2.Checked)
                mTypeRenderMode = TypeRenderMode.HardwareRenderMode;
        }

        /// <summary>
        /// Writes the pending choice to the shared settings object; if the user never changed
        /// anything, this writes back the mode read at construction.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            RenderMode = mTypeRenderMode;
            Close();
        }
        
        #endregion

        #region "Private Property"
        private TypeRenderMode RenderMode
        {
            get
            {
                // The settings entry is looked up by the display settings identifier and cast. If
                // it is missing, the getter falls back to hardware mode.
                Settings settings = (Settings)Singletons.Application.Settings[Autodesk.Catalyst.Components.Interfaces.Names.Settings.DisplaySettings.UniqueIdentifier];
                if (settings != null)
                {
                    if (settings.TryWithSoftware)
                        return TypeRenderMode.SoftwareRenderMode;
                    else
                        return TypeRenderMode.HardwareRenderMode;

                }
                else
                    return TypeRenderMode.HardwareRenderMode;
            }
            set
            {
                Settings settings = (Settings)Singletons.Application.Settings[Autodesk.Catalyst.Components.Interfaces.Names.Settings.DisplaySettings.UniqueIdentifier];
                // With no settings entry the value is dropped silently. Any value other than
                // SoftwareRenderMode clears TryWithSoftware.
                if (settings != null)
                    switch (value)
                    {
                        case TypeRenderMode.SoftwareRenderMode:
                            settings.TryWithSoftware = true;
                            break;
                        default:
                            settings.TryWithSoftware = false;
                            break;
                    }
            }
        }
     
        #endregion

        /// <summary>
        /// Closes without touching the settings, so the choice in mTypeRenderMode is discarded.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            Close();
        }
    }

}
