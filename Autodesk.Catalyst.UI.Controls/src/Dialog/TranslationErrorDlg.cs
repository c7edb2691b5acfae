using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Catalyst.UI.Controls.Dialog
{
    public partial class TranslationErrorDlg : CommonDialog
    {
 
        /// <summary>
        /// This method shows the TranslationErrorDlg as a modal dialog box.
        /// </summary>
          public static void ShowErrorNotification( Dictionary<string, int>  data)
        {
            // The data must not be null. An empty dictionary still shows the dialog, with no rows.
            TranslationErrorDlg mErrorNotifyDlg = new TranslationErrorDlg();
            mErrorNotifyDlg.listView1.BeginUpdate();

            foreach (KeyValuePair<string, int> info in data)
            {
                ListViewItem row = new ListViewItem(info.Value.ToString());

                // The count fills the first column, and the key fills the description column with
                // every "AcDb" removed.
                row.SubItems.Add(info.Key.Replace("AcDb",""));
                mErrorNotifyDlg.listView1.Items.Add(row);
             }
            // Grow the window to fit more rows. More than 15 entries add a fixed 330 pixels
            // (20*15+30); 4 to 15 entries add 22 pixels for each row past three, e.g. 10 entries
            // add 154.
            if (data.Count > 15)
                mErrorNotifyDlg.Height += 20*15 + 30 ;
            else if (data.Count > 3)
                mErrorNotifyDlg.Height += (data.Count - 3) * 22;

            mErrorNotifyDlg.listView1.EndUpdate();
          
            mErrorNotifyDlg.ShowDialog();
               
        } // public static void ShowErrorNotification()

        /// <summary>
        /// This method initializes the dialog.
        /// </summary>
        protected TranslationErrorDlg()
        {
            InitializeComponent();
            // This runs after InitializeComponent so the resource texts replace the designer
            // placeholder texts.
            InitUi();
        } // protected TranslationErrorDlg()

        /// <summary>
        /// Init UI texts from resources.
        /// </summary>
        private void InitUi()
        {
            
            mBtnCancel.Text = Properties.Resources.TransErrDlgClose;
            this.Text = Properties.Resources.TransErrDlgCaption;
            HeadingLabel.Text = Properties.Resources.TransErrDlgMessage;
            ColQty.Text = Properties.Resources.TransErrDlgQuantity;
            ColDes.Text = Properties.Resources.TransErrDlgDescription;
        } // private void InitUi()
    } // partial class TranslationErrorDlg
} // namespace Autodesk.Catalyst.UI.Controls.Dialog
