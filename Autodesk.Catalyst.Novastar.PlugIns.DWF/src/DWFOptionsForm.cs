/*
 * A fixed-size modal dialog with three check boxes and OK and Cancel buttons. The caller shows it
 * and, after OK, reads the three read-only properties, which report the boxes' state at that
 * moment.
 */
using System.Windows.Forms;

/// <summary>
/// The DWF open options dialog: whether the package's views, animations and structured bill of
/// materials are read besides the model.
/// </summary>
public class DWFOptionsForm : Form
{
    /// <summary>
    /// Views and animations start ticked and the structured bill of materials view unticked, so
    /// accepting without changes asks for views and animations only.
    /// </summary>
    private readonly CheckBox mImportViews = new CheckBox { Text = "Import views", Checked = true, Left = 12, Top = 12, Width = 260 };
    private readonly CheckBox mImportAnimations = new CheckBox { Text = "Import animations", Checked = true, Left = 12, Top = 40, Width = 260 };
    private readonly CheckBox mImportStructuredBOMView = new CheckBox { Text = "Import structured BOM view", Left = 12, Top = 68, Width = 260 };

    public DWFOptionsForm()
    {
        Text = "DWF Open Options";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        ClientSize = new System.Drawing.Size(290, 140);
        // Each button's DialogResult closes the modal dialog with that result; AcceptButton and
        // CancelButton tie Enter and Esc to them.
        Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 114, Top = 104 };
        Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 200, Top = 104 };
        Controls.AddRange(new Control[] { mImportViews, mImportAnimations, mImportStructuredBOMView, ok, cancel });
        AcceptButton = ok;
        CancelButton = cancel;
    }

    public bool IsImportViews
    {
        get { return mImportViews.Checked; }
    }

    public bool IsImportAnimations
    {
        get { return mImportAnimations.Checked; }
    }

    public bool IsImportStructuredBOMView
    {
        get { return mImportStructuredBOMView.Checked; }
    }
}
