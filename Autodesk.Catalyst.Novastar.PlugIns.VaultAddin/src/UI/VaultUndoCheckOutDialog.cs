using System;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Objects;
using Autodesk.Catalyst.UI.Controls.Dialog;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.UI
{
    /// <summary>
    /// Provides the UI for the undo check out operation
    /// </summary>
    public partial class VaultUndoCheckOutDialog : CommonDialog
    {
        #region Fields
        private VaultUndoCheckOutOptions mUndoCheckOutOptions;
        #endregion
        #region Constructor and Destructor
        /// <summary>
        /// Instantiates a new instance of the VaultUndoCheckoutDialog class
        /// </summary>
        public VaultUndoCheckOutDialog(VaultUndoCheckOutOptions undoCheckOutOptions)
        {
            InitializeComponent();
            Icon = Properties.Resources.Application32;
            // This is kept for the file view and for the OK handler, which writes the replace
            // choice into it.
            mUndoCheckOutOptions = undoCheckOutOptions;
            fileViewControl.InitializeControl(mUndoCheckOutOptions);
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets the set of Undo Check Out options
        /// </summary>
        public VaultUndoCheckOutOptions UndoCheckOutOptions
        {
            get { return mUndoCheckOutOptions; }
        }
        #endregion
        #region Event Handlers
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Runs only on OK or Enter, through AcceptButton. Cancel leaves ReplaceWorkingCopy as
            // it was. The check box starts checked, so replacing is the default.
            mUndoCheckOutOptions.ReplaceWorkingCopy = checkBoxReplaceWorkingCopy.Checked;
        }
        #endregion
    }
}
