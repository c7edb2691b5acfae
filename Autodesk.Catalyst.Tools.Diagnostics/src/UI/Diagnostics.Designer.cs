using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Environments;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Profiles;
using Autodesk.Catalyst.Components.Shapes;
using Autodesk.Catalyst.Tools.Diagnostics.Nodes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Tools.Diagnostics.UI
{
  /// <summary>
  /// Component-based diagnostics window.
  /// </summary>
  public partial class Diagnostics : UserControl
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;

    #region Dispose
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    #region Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Diagnostics));
        this.toolStrip1 = new System.Windows.Forms.ToolStrip();
        this.toolUpdate = new System.Windows.Forms.ToolStripButton();
        this.btnSavePosition = new System.Windows.Forms.ToolStripButton();
        this.clearBtn = new System.Windows.Forms.ToolStripButton();
        this.renderingQualityToolStripButton = new System.Windows.Forms.ToolStripButton();
        this.treeView = new System.Windows.Forms.TreeView();
        this.btnReportStorageObjectCounter = new System.Windows.Forms.ToolStripButton();
        this.toolStrip1.SuspendLayout();
        this.SuspendLayout();
        // 
        // toolStrip1
        // 
        this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolUpdate,
            this.btnSavePosition,
            this.clearBtn,
            this.renderingQualityToolStripButton,
            this.btnReportStorageObjectCounter});
        this.toolStrip1.Location = new System.Drawing.Point(0, 0);
        this.toolStrip1.Name = "toolStrip1";
        this.toolStrip1.Size = new System.Drawing.Size(221, 25);
        this.toolStrip1.TabIndex = 0;
        this.toolStrip1.Text = "toolStrip1";
        // 
        // toolUpdate
        // 
        this.toolUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.toolUpdate.Image = global::Autodesk.Catalyst.Tools.Diagnostics.Properties.Resources.Update;
        this.toolUpdate.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolUpdate.Name = "toolUpdate";
        this.toolUpdate.Size = new System.Drawing.Size(23, 22);
        this.toolUpdate.Text = "Update";
        this.toolUpdate.ToolTipText = "Update Selected Node";
        this.toolUpdate.Click += new System.EventHandler(this.toolUpdate_Click);
        // 
        // btnSavePosition
        // 
        this.btnSavePosition.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.btnSavePosition.Image = global::Autodesk.Catalyst.Tools.Diagnostics.Properties.Resources.Node;
        this.btnSavePosition.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnSavePosition.Name = "btnSavePosition";
        this.btnSavePosition.Size = new System.Drawing.Size(23, 22);
        this.btnSavePosition.Text = "Save Position";
        this.btnSavePosition.Click += new System.EventHandler(this.btnSavePosition_Click);
        // 
        // clearBtn
        // 
        this.clearBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.clearBtn.Image = global::Autodesk.Catalyst.Tools.Diagnostics.Properties.Resources.Clear;
        this.clearBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.clearBtn.Name = "clearBtn";
        this.clearBtn.Size = new System.Drawing.Size(23, 22);
        this.clearBtn.Text = "toolStripButton1";
        this.clearBtn.ToolTipText = "Clear Diagnostic Output";
        this.clearBtn.Click += new System.EventHandler(this.clearBtn_Click);
        // 
        // renderingQualityToolStripButton
        // 
        this.renderingQualityToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.renderingQualityToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("renderingQualityToolStripButton.Image")));
        this.renderingQualityToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.renderingQualityToolStripButton.Name = "renderingQualityToolStripButton";
        this.renderingQualityToolStripButton.Size = new System.Drawing.Size(23, 22);
        this.renderingQualityToolStripButton.Click += new System.EventHandler(this.renderingQualityToolStripButton_Click);
        // 
        // treeView
        // 
        this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
        this.treeView.Location = new System.Drawing.Point(0, 25);
        this.treeView.Name = "treeView";
        this.treeView.Size = new System.Drawing.Size(221, 215);
        this.treeView.TabIndex = 1;
        // 
        // btnReportStorageObjectCounter
        // 
        this.btnReportStorageObjectCounter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.btnReportStorageObjectCounter.Image = ((System.Drawing.Image)(resources.GetObject("btnReportStorageObjectCounter.Image")));
        this.btnReportStorageObjectCounter.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnReportStorageObjectCounter.Name = "btnReportStorageObjectCounter";
        this.btnReportStorageObjectCounter.Size = new System.Drawing.Size(23, 22);
        this.btnReportStorageObjectCounter.Text = "toolStripButton1";
        this.btnReportStorageObjectCounter.ToolTipText = "Report StorageObject ID counter";
        this.btnReportStorageObjectCounter.Click += new System.EventHandler(this.btnReportStorageObjectCounter_Click);
        // 
        // Diagnostics
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.treeView);
        this.Controls.Add(this.toolStrip1);
        this.Name = "Diagnostics";
        this.Size = new System.Drawing.Size(221, 240);
        this.toolStrip1.ResumeLayout(false);
        this.toolStrip1.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton toolUpdate;
    private System.Windows.Forms.TreeView treeView;
    private System.Windows.Forms.ToolStripButton btnSavePosition;
    private global::System.Windows.Forms.ToolStripButton clearBtn;
    private global::System.Windows.Forms.ToolStripButton renderingQualityToolStripButton;
    private global::System.Windows.Forms.ToolStripButton btnReportStorageObjectCounter;
    }
}
