namespace Autodesk.Catalyst.Novastar.UI.Commands.Controls
{
    partial class FieldEditorsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FieldEditorsForm));
            this.mComboBoxMeasureFrom = new FieldComboBox();
            this.mlabelZ = new FieldLabel();
            this.mlabelY = new FieldLabel();
            this.mlabelX = new FieldLabel();
            this.mZ = new FieldLabel();
            this.mY = new FieldLabel();
            this.mX = new FieldLabel();
            this.SuspendLayout();
            // 
            // mComboBoxMeasureFrom
            // 
            this.mComboBoxMeasureFrom.BackColor = System.Drawing.SystemColors.Window;
            this.mComboBoxMeasureFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.mComboBoxMeasureFrom, "mComboBoxMeasureFrom");
            this.mComboBoxMeasureFrom.FormattingEnabled = true;
            this.mComboBoxMeasureFrom.Name = "mComboBoxMeasureFrom";
            // 
            // mlabelZ
            // 
            this.mlabelZ.Actived = true;
            this.mlabelZ.EditorType = Autodesk.Catalyst.Novastar.UI.Commands.Objects.TriadHUDsDecorator.TriadHUDsType.Unknown;
            resources.ApplyResources(this.mlabelZ, "mlabelZ");
            this.mlabelZ.Label = null;
            this.mlabelZ.Name = "mlabelZ";
            // 
            // mlabelY
            // 
            this.mlabelY.Actived = true;
            this.mlabelY.EditorType = Autodesk.Catalyst.Novastar.UI.Commands.Objects.TriadHUDsDecorator.TriadHUDsType.Unknown;
            resources.ApplyResources(this.mlabelY, "mlabelY");
            this.mlabelY.Label = null;
            this.mlabelY.Name = "mlabelY";
            // 
            // mlabelX
            // 
            this.mlabelX.Actived = true;
            this.mlabelX.EditorType = Autodesk.Catalyst.Novastar.UI.Commands.Objects.TriadHUDsDecorator.TriadHUDsType.Unknown;
            resources.ApplyResources(this.mlabelX, "mlabelX");
            this.mlabelX.Label = null;
            this.mlabelX.Name = "mlabelX";
            // 
            // mZ
            // 
            this.mZ.Actived = true;
            this.mZ.EditorType = Autodesk.Catalyst.Novastar.UI.Commands.Objects.TriadHUDsDecorator.TriadHUDsType.Unknown;
            resources.ApplyResources(this.mZ, "mZ");
            this.mZ.Label = null;
            this.mZ.Name = "mZ";
            // 
            // mY
            // 
            this.mY.Actived = true;
            this.mY.EditorType = Autodesk.Catalyst.Novastar.UI.Commands.Objects.TriadHUDsDecorator.TriadHUDsType.Unknown;
            resources.ApplyResources(this.mY, "mY");
            this.mY.Label = null;
            this.mY.Name = "mY";
            // 
            // mX
            // 
            this.mX.Actived = true;
            this.mX.EditorType = Autodesk.Catalyst.Novastar.UI.Commands.Objects.TriadHUDsDecorator.TriadHUDsType.Unknown;
            resources.ApplyResources(this.mX, "mX");
            this.mX.Label = null;
            this.mX.Name = "mX";
            // 
            // FieldEditorsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Fuchsia;
            this.ControlBox = false;
            this.Controls.Add(this.mComboBoxMeasureFrom);
            this.Controls.Add(this.mlabelZ);
            this.Controls.Add(this.mlabelY);
            this.Controls.Add(this.mlabelX);
            this.Controls.Add(this.mZ);
            this.Controls.Add(this.mY);
            this.Controls.Add(this.mX);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FieldEditorsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TransparencyKey = System.Drawing.Color.Fuchsia;
            this.ResumeLayout(false);

        }

        #endregion

        private FieldLabel mX;
        private FieldLabel mY;
        private FieldLabel mZ;
        private FieldLabel mlabelX;
        private FieldLabel mlabelY;
        private FieldLabel mlabelZ;
        private FieldComboBox mComboBoxMeasureFrom;
    }
}
