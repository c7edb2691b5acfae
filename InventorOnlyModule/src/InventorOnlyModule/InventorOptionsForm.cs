using System;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Novastar.Toolkits.InventorOnlyModule
{
    /// <summary>
    /// The open options of an Inventor file: the project file its references are found through,
    /// the structured BOM view and the import precision. The translator enables the options that
    /// apply to the file being opened.
    /// </summary>
    public class InventorOptionsForm : Form
    {
        private readonly TextBox m_textProjectFile = new TextBox();
        private readonly Button m_btnBrowse = new Button();
        private readonly CheckBox m_checkStructuredBOM = new CheckBox();
        private readonly NumericUpDown m_numericPrecision = new NumericUpDown();
        private readonly Button m_btnOK = new Button();
        private readonly Button m_btnCancel = new Button();

        public InventorOptionsForm()
        {
            Text = "Inventor Open Options";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new System.Drawing.Size(360, 130);
            m_textProjectFile.SetBounds(10, 10, 260, 20);
            m_btnBrowse.SetBounds(280, 8, 70, 24);
            m_btnBrowse.Text = "Browse...";
            m_btnBrowse.Click += OnBrowse;
            m_checkStructuredBOM.SetBounds(10, 40, 340, 20);
            m_checkStructuredBOM.Text = "Import the structured BOM view";
            m_numericPrecision.SetBounds(10, 68, 80, 20);
            m_numericPrecision.DecimalPlaces = 2;
            m_numericPrecision.Increment = 0.1m;
            m_numericPrecision.Maximum = 1;
            m_btnOK.SetBounds(190, 98, 75, 24);
            m_btnOK.Text = "OK";
            m_btnOK.DialogResult = DialogResult.OK;
            m_btnCancel.SetBounds(275, 98, 75, 24);
            m_btnCancel.Text = "Cancel";
            m_btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = m_btnOK;
            CancelButton = m_btnCancel;
            Controls.AddRange(new Control[] { m_textProjectFile, m_btnBrowse, m_checkStructuredBOM, m_numericPrecision, m_btnOK, m_btnCancel });
        }

        /// <summary>The folder the project file browser starts in.</summary>
        public string InitialDirectory { get; set; }

        public string ProjectFile
        {
            get { return m_textProjectFile.Text; }
            set { m_textProjectFile.Text = value; }
        }

        public bool ImportStructuredBOMView
        {
            get { return m_checkStructuredBOM.Checked; }
            set { m_checkStructuredBOM.Checked = value; }
        }

        public double ImportPrecision
        {
            get { return (double)m_numericPrecision.Value; }
            set { m_numericPrecision.Value = (decimal)value; }
        }

        /// <summary>Enables the project file, the structured BOM view and the precision options.</summary>
        public void ConfigureUI(bool projectFile, bool structuredBOMView, bool precision)
        {
            m_textProjectFile.Enabled = projectFile;
            m_btnBrowse.Enabled = projectFile;
            m_checkStructuredBOM.Enabled = structuredBOMView;
            m_numericPrecision.Enabled = precision;
        }

        public bool IsProjectFileEnabled
        {
            get { return m_textProjectFile.Enabled; }
        }

        public bool IsStructuredBOMViewEnabled
        {
            get { return m_checkStructuredBOM.Enabled; }
        }

        public bool IsPrecisionEnabled
        {
            get { return m_numericPrecision.Enabled; }
        }

        private void OnBrowse(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Project Files (*.ipj)|*.ipj";
                dialog.InitialDirectory = InitialDirectory;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    ProjectFile = dialog.FileName;
                }
            }
        }
    }
}
