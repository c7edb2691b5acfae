/*
 * Shows a modal picker that lists the application's open documents, optionally filtered by a
 * caller-supplied qualifier, and hands back the one chosen. On load, each document that passes the
 * qualifier has its display name added to the list box, and the document itself is appended to
 * mDocumentsQualified in the same order, so a list index maps straight to a document. OK reads the
 * selection through that index into mDocument. The static Show sets the qualifier, runs the dialog
 * and copies Document back to the caller.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Controls.Dialog;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using CommonDialog = Autodesk.Catalyst.UI.Controls.Dialog.CommonDialog;

namespace Autodesk.Catalyst.UI.Common.UI
{
    public class SelectDocument : CommonDialog
    {
        private Document mDocument;
        /// <summary>
        /// Optional filter; when it is null every open document is listed.
        /// </summary>
        private IDocumentQualifier mDocumentQualifier;
        private IContainer components = null;
        /// <summary>
        /// Runs parallel to listDocuments.Items: entry i is the document whose name sits at row i,
        /// so both must be appended together or OK would return the wrong document.
        /// </summary>
        private List<Document> mDocumentsQualified = new List<Document>();
        private ListBox listDocuments;
        private Button btnCancel;
        private Button btnOK;
        private GroupBox groupDocuments;

        public Document Document
        {
            get
            {
                return mDocument;
            }
        }

        public IDocumentQualifier DocumentQualifier
        {
            get { return mDocumentQualifier; }
            set { mDocumentQualifier = value; }
        }

        public SelectDocument()
        {
            InitializeComponent();
        }

        private void SelectDocument_Load(object sender, System.EventArgs e)
        {
            Application application = Application.ApplicationInstance;

            foreach (Document document in application.Documents)
            {
                bool isQualifed = true;
                if (DocumentQualifier != null)
                {
                    isQualifed = DocumentQualifier.IsQualified(document);
                }
                if (isQualifed)
                {
                    listDocuments.Items.Add(document.DisplayName);
                    mDocumentsQualified.Add(document);
                }
            }
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // SelectedIndex is -1 when no row is chosen; the dialog then stays open and nothing is
            // stored.
            if (listDocuments.SelectedIndex < 0)
            {
                return;
            }
            mDocument = mDocumentsQualified[listDocuments.SelectedIndex];
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The ref argument is overwritten even on Cancel, and then receives null, because
        /// mDocument is set only by an OK click that also closes the dialog.
        /// </summary>
        public static DialogResult Show(IDocumentQualifier qualifier, ref Document document)
        {
            SelectDocument dialog = new SelectDocument();
            dialog.DocumentQualifier = qualifier;
            DialogResult result = dialog.ShowDialog();
            document = dialog.Document;
            return result;
        }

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
            this.listDocuments = new System.Windows.Forms.ListBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupDocuments = new System.Windows.Forms.GroupBox();
            this.groupDocuments.SuspendLayout();
            this.SuspendLayout();
            // 
            // listDocuments
            // 
            this.listDocuments.Location = new System.Drawing.Point(5, 19);
            this.listDocuments.Name = "listDocuments";
            this.listDocuments.Size = new System.Drawing.Size(242, 95);
            this.listDocuments.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(190, 144);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(109, 144);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // groupDocuments
            // 
            this.groupDocuments.Controls.Add(this.listDocuments);
            this.groupDocuments.Location = new System.Drawing.Point(12, 12);
            this.groupDocuments.Name = "groupDocuments";
            this.groupDocuments.Size = new System.Drawing.Size(253, 124);
            this.groupDocuments.TabIndex = 3;
            this.groupDocuments.TabStop = false;
            this.groupDocuments.Text = "Open Documents";
            // 
            // SelectDocument
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(283, 180);
            this.Controls.Add(this.groupDocuments);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "SelectDocument";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Document";
            this.Load += new System.EventHandler(this.SelectDocument_Load);
            this.groupDocuments.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Callers implement this to decide which open documents the picker offers; returning false
        /// for every document leaves the list empty.
        /// </summary>
        public interface IDocumentQualifier
        {
            bool IsQualified(Document document);
        }
    }
}
