/*
 * Lets the user pick an import precision from three preset entries or one custom entry, and
 * returns it as a double. The combo box drives the text box: the first three entries load a
 * resource string and lock the box, and the fourth unlocks it and restores the last custom text.
 * Every text change is parsed, and text that is not a positive number turns red and disables OK.
 * Valid text typed under the custom entry is remembered, and the ImportPrecision setter writes to
 * that same memory before switching to the custom entry.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Catalyst.UI.Controls.Dialog;

namespace Autodesk.Catalyst.UI.Controls.Dialog
{
    public class TranslatorImportOptionDialog : CommonDialog
    {
        private System.ComponentModel.IContainer components;
        private Label mLblImportPrecision;
        private ComboBox mImportPrecisionComboBox;
        private TextBox mImportPrecisionTextBox;
        private Button mBtnOK;
        private Button mBtnCancel;
        /// <summary>
        /// Text shown when the custom entry (index 3) is selected; written by the ImportPrecision
        /// setter and by each valid edit made while that entry is selected.
        /// </summary>
        private string mLastSavedCustomPrecisionString;
        private Button mBtnHelp;


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TranslatorImportOptionDialog));
            this.mLblImportPrecision = new System.Windows.Forms.Label();
            this.mImportPrecisionComboBox = new System.Windows.Forms.ComboBox();
            this.mImportPrecisionTextBox = new System.Windows.Forms.TextBox();
            this.mBtnOK = new System.Windows.Forms.Button();
            this.mBtnCancel = new System.Windows.Forms.Button();
            this.mBtnHelp = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mLblImportPrecision
            // 
            resources.ApplyResources(this.mLblImportPrecision, "mLblImportPrecision");
            this.mLblImportPrecision.Name = "mLblImportPrecision";
            // 
            // mImportPrecisionComboBox
            // 
            this.mImportPrecisionComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.mImportPrecisionComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.mImportPrecisionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mImportPrecisionComboBox.FormattingEnabled = true;
            this.mImportPrecisionComboBox.Items.AddRange(new object[] {
            resources.GetString("mImportPrecisionComboBox.Items"),
            resources.GetString("mImportPrecisionComboBox.Items1"),
            resources.GetString("mImportPrecisionComboBox.Items2"),
            resources.GetString("mImportPrecisionComboBox.Items3")});
            resources.ApplyResources(this.mImportPrecisionComboBox, "mImportPrecisionComboBox");
            this.mImportPrecisionComboBox.Name = "mImportPrecisionComboBox";
            this.mImportPrecisionComboBox.SelectedIndexChanged += new System.EventHandler(this.mImportPrecisionComboBox_SelectedIndexChanged);
            // 
            // mImportPrecisionTextBox
            // 
            resources.ApplyResources(this.mImportPrecisionTextBox, "mImportPrecisionTextBox");
            this.mImportPrecisionTextBox.Name = "mImportPrecisionTextBox";
            this.mImportPrecisionTextBox.TextChanged += new System.EventHandler(this.mImportPrecisionTextBox_TextChanged);
            // 
            // mBtnOK
            // 
            resources.ApplyResources(this.mBtnOK, "mBtnOK");
            this.mBtnOK.Name = "mBtnOK";
            this.mBtnOK.UseVisualStyleBackColor = true;
            this.mBtnOK.Click += new System.EventHandler(this.mBtnOK_Click);
            // 
            // mBtnCancel
            // 
            resources.ApplyResources(this.mBtnCancel, "mBtnCancel");
            this.mBtnCancel.Name = "mBtnCancel";
            this.mBtnCancel.UseVisualStyleBackColor = true;
            this.mBtnCancel.Click += new System.EventHandler(this.mBtnCancel_Click);
            // 
            // mBtnHelp
            // 
            resources.ApplyResources(this.mBtnHelp, "mBtnHelp");
            this.mBtnHelp.Name = "mBtnHelp";
            this.mBtnHelp.UseVisualStyleBackColor = true;
            this.mBtnHelp.Click += new System.EventHandler(this.mBtnHelp_Click);
            // 
            // TranslatorImportOptionDialog
            // 
            this.AcceptButton = this.mBtnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mBtnHelp);
            this.Controls.Add(this.mBtnCancel);
            this.Controls.Add(this.mBtnOK);
            this.Controls.Add(this.mImportPrecisionTextBox);
            this.Controls.Add(this.mImportPrecisionComboBox);
            this.Controls.Add(this.mLblImportPrecision);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TranslatorImportOptionDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        public TranslatorImportOptionDialog()
        {
            InitializeComponent();
            this.mImportPrecisionComboBox.SelectedItem = mImportPrecisionComboBox.Items[1];
            this.mImportPrecisionTextBox.Text = Properties.Resources.ImportPrecisionMedRes;
            this.mImportPrecisionTextBox.ReadOnly = true;
            // Empty until a custom value is set or typed, so selecting the custom entry first
            // shows an empty box, which fails to parse and disables OK.
            this.mLastSavedCustomPrecisionString = "";
            this.mBtnHelp.Image = HelpTopicImage;
        }


        public double ImportPrecision
        {
            get
            {
                // Parses the box with current-culture rules and falls back to 0.01 on any failure,
                // so text "abc" yields 0.01. The sign is not checked here; the text handler
                // disables OK for values of zero or less.
                double precision = 0.01;
                try
                {
                    precision = Double.Parse(this.mImportPrecisionTextBox.Text);
                }
                catch(Exception)
                {
                    precision = 0.01;
                }
                return precision;
            }
            set
            {
                this.mLastSavedCustomPrecisionString = value.ToString();
                // Index 3 is the custom entry; the selection handler copies the saved string into
                // the box.
                this.mImportPrecisionComboBox.SelectedIndex = 3;
            }
        }


        /// <summary>
        /// Index 0, 1 and 2 load the high, medium and low resource values into a disabled box;
        /// index 3 restores the saved custom text and enables editing. Each Text assignment raises
        /// TextChanged, so validation and the OK state follow every switch.
        /// </summary>
        private void mImportPrecisionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            int selectedIndex = this.mImportPrecisionComboBox.SelectedIndex;
            switch (selectedIndex)
            {
                case 0:
                    this.mImportPrecisionTextBox.Text = Properties.Resources.ImportPrecisionHiRes;
                    this.mImportPrecisionTextBox.ReadOnly = true;
                    this.mImportPrecisionTextBox.Enabled = false;
                    break;
                case 1:
                    this.mImportPrecisionTextBox.Text = Properties.Resources.ImportPrecisionMedRes;
                    this.mImportPrecisionTextBox.ReadOnly = true;
                    this.mImportPrecisionTextBox.Enabled = false;
                    break;
                case 2:
                    this.mImportPrecisionTextBox.Text = Properties.Resources.ImportPrecisionLowRes;
                    this.mImportPrecisionTextBox.ReadOnly = true;
                    this.mImportPrecisionTextBox.Enabled = false;
                    break;
                case 3:
                    this.mImportPrecisionTextBox.Text = mLastSavedCustomPrecisionString;
                    this.mImportPrecisionTextBox.ReadOnly = false;
                    this.mImportPrecisionTextBox.Enabled = true;
                    break;
                default:
                    break;
            }
        }


        private void mImportPrecisionTextBox_TextChanged(object sender, EventArgs e)
        {
            double precision = 0.0;
            try
            {
                // "0" parses but fails the check below; "0.5" passes, turns the text black and
                // enables OK.
                precision = Double.Parse(this.mImportPrecisionTextBox.Text);
            }
            catch(Exception)
            {
                this.mImportPrecisionTextBox.ForeColor = Color.Red;
                this.mBtnOK.Enabled = false;
                return;
            }
            if(precision <= 0.0)
            {
                this.mImportPrecisionTextBox.ForeColor = Color.Red;
                this.mBtnOK.Enabled = false;
                return;
            }
            this.mImportPrecisionTextBox.ForeColor = Color.Black;
            this.mBtnOK.Enabled = true;
            // Only custom edits are saved, so the preset strings written by the selection handler
            // never overwrite the custom value.
            if(this.mImportPrecisionComboBox.SelectedIndex == 3)
            {
                mLastSavedCustomPrecisionString = this.mImportPrecisionTextBox.Text;
            }
        }


        private void mBtnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }


        private void mBtnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }


        private void mBtnHelp_Click(object sender, EventArgs e)
        {
            this.OnShowHelpContext(sender, e);
        }


        #region Properties: public

        public override string ContextID
        {
            get { return "LINK_ID_INSERTOTHERCADFILES"; }
        }

        #endregion
    }
}
