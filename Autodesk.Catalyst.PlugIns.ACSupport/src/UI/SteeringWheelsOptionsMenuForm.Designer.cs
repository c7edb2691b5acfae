using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Catalyst.UI.Controls;

namespace Autodesk.Catalyst.PlugIns.ACSupport.UI
{
   partial class SteeringWheelsOptionsMenuForm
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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SteeringWheelsOptionsMenuForm));
         this.showToolMessagesCheckBox = new System.Windows.Forms.CheckBox();
         this.showToolTipsCheckBox = new System.Windows.Forms.CheckBox();
         this.walkToolCheckBox = new System.Windows.Forms.CheckBox();
         this.orbitToolSelectionSensitivityCheckBox = new System.Windows.Forms.CheckBox();
         this.zoomToolEnableIncrementalZoomInCheckBox = new System.Windows.Forms.CheckBox();
         this.lookToolInvertVerticalAxisCheckBox = new System.Windows.Forms.CheckBox();
         this.cancelButton = new System.Windows.Forms.Button();
         this.okButton = new System.Windows.Forms.Button();
         this.restoreDefaultsButton = new System.Windows.Forms.Button();
         this.sizeLabel = new System.Windows.Forms.Label();
         this.opcityLabel = new System.Windows.Forms.Label();
         this.sizeTrackBar = new System.Windows.Forms.TrackBar();
         this.label9 = new System.Windows.Forms.Label();
         this.label10 = new System.Windows.Forms.Label();
         this.label11 = new System.Windows.Forms.Label();
         this.opacityTrackBar = new System.Windows.Forms.TrackBar();
         this.label12 = new System.Windows.Forms.Label();
         this.label13 = new System.Windows.Forms.Label();
         this.label14 = new System.Windows.Forms.Label();
         this.label15 = new System.Windows.Forms.Label();
         this.bigWheelsGroupBox = new System.Windows.Forms.GroupBox();
         this.miniWheelsGroupBox = new System.Windows.Forms.GroupBox();
         this.label25 = new System.Windows.Forms.Label();
         this.label16 = new System.Windows.Forms.Label();
         this.label17 = new System.Windows.Forms.Label();
         this.label18 = new System.Windows.Forms.Label();
         this.label19 = new System.Windows.Forms.Label();
         this.miniOpacityTrackBar = new System.Windows.Forms.TrackBar();
         this.label20 = new System.Windows.Forms.Label();
         this.label21 = new System.Windows.Forms.Label();
         this.label22 = new System.Windows.Forms.Label();
         this.miniSizeTrackBar = new System.Windows.Forms.TrackBar();
         this.label23 = new System.Windows.Forms.Label();
         this.label24 = new System.Windows.Forms.Label();
         this.showToolCursorTextCheckBox = new System.Windows.Forms.CheckBox();
         this.lookToolGroupBox = new System.Windows.Forms.GroupBox();
         this.speedFactorLabel = new System.Windows.Forms.Label();
         this.label7 = new System.Windows.Forms.Label();
         this.label5 = new System.Windows.Forms.Label();
         this.speedFactortrackBar = new System.Windows.Forms.TrackBar();
         this.label4 = new System.Windows.Forms.Label();
         this.keepSceneUprightCheckBox = new System.Windows.Forms.CheckBox();
         this.helpButton = new System.Windows.Forms.Button();
         ((System.ComponentModel.ISupportInitialize)(this.sizeTrackBar)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.opacityTrackBar)).BeginInit();
         this.bigWheelsGroupBox.SuspendLayout();
         this.miniWheelsGroupBox.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.miniOpacityTrackBar)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.miniSizeTrackBar)).BeginInit();
         this.lookToolGroupBox.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.speedFactortrackBar)).BeginInit();
         this.SuspendLayout();
         // 
         // showToolMessagesCheckBox
         // 
         resources.ApplyResources(this.showToolMessagesCheckBox, "showToolMessagesCheckBox");
         this.showToolMessagesCheckBox.Name = "showToolMessagesCheckBox";
         this.showToolMessagesCheckBox.UseVisualStyleBackColor = true;
         // 
         // showToolTipsCheckBox
         // 
         resources.ApplyResources(this.showToolTipsCheckBox, "showToolTipsCheckBox");
         this.showToolTipsCheckBox.Name = "showToolTipsCheckBox";
         this.showToolTipsCheckBox.UseVisualStyleBackColor = true;
         // 
         // walkToolCheckBox
         // 
         resources.ApplyResources(this.walkToolCheckBox, "walkToolCheckBox");
         this.walkToolCheckBox.Name = "walkToolCheckBox";
         this.walkToolCheckBox.UseVisualStyleBackColor = true;
         // 
         // orbitToolSelectionSensitivityCheckBox
         // 
         resources.ApplyResources(this.orbitToolSelectionSensitivityCheckBox, "orbitToolSelectionSensitivityCheckBox");
         this.orbitToolSelectionSensitivityCheckBox.Name = "orbitToolSelectionSensitivityCheckBox";
         this.orbitToolSelectionSensitivityCheckBox.UseVisualStyleBackColor = true;
         // 
         // zoomToolEnableIncrementalZoomInCheckBox
         // 
         resources.ApplyResources(this.zoomToolEnableIncrementalZoomInCheckBox, "zoomToolEnableIncrementalZoomInCheckBox");
         this.zoomToolEnableIncrementalZoomInCheckBox.Name = "zoomToolEnableIncrementalZoomInCheckBox";
         this.zoomToolEnableIncrementalZoomInCheckBox.UseVisualStyleBackColor = true;
         // 
         // lookToolInvertVerticalAxisCheckBox
         // 
         resources.ApplyResources(this.lookToolInvertVerticalAxisCheckBox, "lookToolInvertVerticalAxisCheckBox");
         this.lookToolInvertVerticalAxisCheckBox.Name = "lookToolInvertVerticalAxisCheckBox";
         this.lookToolInvertVerticalAxisCheckBox.UseVisualStyleBackColor = true;
         // 
         // cancelButton
         // 
         this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         resources.ApplyResources(this.cancelButton, "cancelButton");
         this.cancelButton.Name = "cancelButton";
         this.cancelButton.UseVisualStyleBackColor = true;
         // 
         // okButton
         // 
         this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
         resources.ApplyResources(this.okButton, "okButton");
         this.okButton.Name = "okButton";
         this.okButton.UseVisualStyleBackColor = true;
         this.okButton.Click += new System.EventHandler(this.okButton_Click);
         // 
         // restoreDefaultsButton
         // 
         resources.ApplyResources(this.restoreDefaultsButton, "restoreDefaultsButton");
         this.restoreDefaultsButton.Name = "restoreDefaultsButton";
         this.restoreDefaultsButton.UseVisualStyleBackColor = true;
         this.restoreDefaultsButton.Click += new System.EventHandler(this.restoreDefaultsButton_Click);
         // 
         // sizeLabel
         // 
         resources.ApplyResources(this.sizeLabel, "sizeLabel");
         this.sizeLabel.Name = "sizeLabel";
         // 
         // opcityLabel
         // 
         resources.ApplyResources(this.opcityLabel, "opcityLabel");
         this.opcityLabel.Name = "opcityLabel";
         // 
         // sizeTrackBar
         // 
         this.sizeTrackBar.AllowDrop = true;
         resources.ApplyResources(this.sizeTrackBar, "sizeTrackBar");
         this.sizeTrackBar.LargeChange = 1;
         this.sizeTrackBar.Maximum = 2;
         this.sizeTrackBar.Name = "sizeTrackBar";
         // 
         // label9
         // 
         resources.ApplyResources(this.label9, "label9");
         this.label9.Name = "label9";
         // 
         // label10
         // 
         resources.ApplyResources(this.label10, "label10");
         this.label10.Name = "label10";
         // 
         // label11
         // 
         resources.ApplyResources(this.label11, "label11");
         this.label11.Name = "label11";
         // 
         // opacityTrackBar
         // 
         this.opacityTrackBar.AllowDrop = true;
         resources.ApplyResources(this.opacityTrackBar, "opacityTrackBar");
         this.opacityTrackBar.LargeChange = 1;
         this.opacityTrackBar.Maximum = 3;
         this.opacityTrackBar.Name = "opacityTrackBar";
         // 
         // label12
         // 
         resources.ApplyResources(this.label12, "label12");
         this.label12.Name = "label12";
         // 
         // label13
         // 
         resources.ApplyResources(this.label13, "label13");
         this.label13.Name = "label13";
         // 
         // label14
         // 
         resources.ApplyResources(this.label14, "label14");
         this.label14.Name = "label14";
         // 
         // label15
         // 
         resources.ApplyResources(this.label15, "label15");
         this.label15.Name = "label15";
         // 
         // bigWheelsGroupBox
         // 
         this.bigWheelsGroupBox.Controls.Add(this.label15);
         this.bigWheelsGroupBox.Controls.Add(this.label14);
         this.bigWheelsGroupBox.Controls.Add(this.label13);
         this.bigWheelsGroupBox.Controls.Add(this.label12);
         this.bigWheelsGroupBox.Controls.Add(this.opacityTrackBar);
         this.bigWheelsGroupBox.Controls.Add(this.label11);
         this.bigWheelsGroupBox.Controls.Add(this.label10);
         this.bigWheelsGroupBox.Controls.Add(this.label9);
         this.bigWheelsGroupBox.Controls.Add(this.sizeTrackBar);
         this.bigWheelsGroupBox.Controls.Add(this.opcityLabel);
         this.bigWheelsGroupBox.Controls.Add(this.sizeLabel);
         resources.ApplyResources(this.bigWheelsGroupBox, "bigWheelsGroupBox");
         this.bigWheelsGroupBox.Name = "bigWheelsGroupBox";
         this.bigWheelsGroupBox.TabStop = false;
         // 
         // miniWheelsGroupBox
         // 
         this.miniWheelsGroupBox.Controls.Add(this.label25);
         this.miniWheelsGroupBox.Controls.Add(this.label16);
         this.miniWheelsGroupBox.Controls.Add(this.label17);
         this.miniWheelsGroupBox.Controls.Add(this.label18);
         this.miniWheelsGroupBox.Controls.Add(this.label19);
         this.miniWheelsGroupBox.Controls.Add(this.miniOpacityTrackBar);
         this.miniWheelsGroupBox.Controls.Add(this.label20);
         this.miniWheelsGroupBox.Controls.Add(this.label21);
         this.miniWheelsGroupBox.Controls.Add(this.label22);
         this.miniWheelsGroupBox.Controls.Add(this.miniSizeTrackBar);
         this.miniWheelsGroupBox.Controls.Add(this.label23);
         this.miniWheelsGroupBox.Controls.Add(this.label24);
         resources.ApplyResources(this.miniWheelsGroupBox, "miniWheelsGroupBox");
         this.miniWheelsGroupBox.Name = "miniWheelsGroupBox";
         this.miniWheelsGroupBox.TabStop = false;
         // 
         // label25
         // 
         resources.ApplyResources(this.label25, "label25");
         this.label25.Name = "label25";
         // 
         // label16
         // 
         resources.ApplyResources(this.label16, "label16");
         this.label16.Name = "label16";
         // 
         // label17
         // 
         resources.ApplyResources(this.label17, "label17");
         this.label17.Name = "label17";
         // 
         // label18
         // 
         resources.ApplyResources(this.label18, "label18");
         this.label18.Name = "label18";
         // 
         // label19
         // 
         resources.ApplyResources(this.label19, "label19");
         this.label19.Name = "label19";
         // 
         // miniOpacityTrackBar
         // 
         this.miniOpacityTrackBar.AllowDrop = true;
         resources.ApplyResources(this.miniOpacityTrackBar, "miniOpacityTrackBar");
         this.miniOpacityTrackBar.LargeChange = 1;
         this.miniOpacityTrackBar.Maximum = 3;
         this.miniOpacityTrackBar.Name = "miniOpacityTrackBar";
         // 
         // label20
         // 
         resources.ApplyResources(this.label20, "label20");
         this.label20.Name = "label20";
         // 
         // label21
         // 
         resources.ApplyResources(this.label21, "label21");
         this.label21.Name = "label21";
         // 
         // label22
         // 
         resources.ApplyResources(this.label22, "label22");
         this.label22.Name = "label22";
         // 
         // miniSizeTrackBar
         // 
         this.miniSizeTrackBar.AllowDrop = true;
         resources.ApplyResources(this.miniSizeTrackBar, "miniSizeTrackBar");
         this.miniSizeTrackBar.LargeChange = 1;
         this.miniSizeTrackBar.Maximum = 3;
         this.miniSizeTrackBar.Name = "miniSizeTrackBar";
         // 
         // label23
         // 
         resources.ApplyResources(this.label23, "label23");
         this.label23.Name = "label23";
         // 
         // label24
         // 
         resources.ApplyResources(this.label24, "label24");
         this.label24.Name = "label24";
         // 
         // showToolCursorTextCheckBox
         // 
         resources.ApplyResources(this.showToolCursorTextCheckBox, "showToolCursorTextCheckBox");
         this.showToolCursorTextCheckBox.Name = "showToolCursorTextCheckBox";
         this.showToolCursorTextCheckBox.UseVisualStyleBackColor = true;
         // 
         // lookToolGroupBox
         // 
         this.lookToolGroupBox.Controls.Add(this.speedFactorLabel);
         this.lookToolGroupBox.Controls.Add(this.label7);
         this.lookToolGroupBox.Controls.Add(this.label5);
         this.lookToolGroupBox.Controls.Add(this.speedFactortrackBar);
         this.lookToolGroupBox.Controls.Add(this.label4);
         this.lookToolGroupBox.Controls.Add(this.keepSceneUprightCheckBox);
         this.lookToolGroupBox.Controls.Add(this.zoomToolEnableIncrementalZoomInCheckBox);
         this.lookToolGroupBox.Controls.Add(this.orbitToolSelectionSensitivityCheckBox);
         this.lookToolGroupBox.Controls.Add(this.lookToolInvertVerticalAxisCheckBox);
         this.lookToolGroupBox.Controls.Add(this.walkToolCheckBox);
         resources.ApplyResources(this.lookToolGroupBox, "lookToolGroupBox");
         this.lookToolGroupBox.Name = "lookToolGroupBox";
         this.lookToolGroupBox.TabStop = false;
         // 
         // speedFactorLabel
         // 
         resources.ApplyResources(this.speedFactorLabel, "speedFactorLabel");
         this.speedFactorLabel.Name = "speedFactorLabel";
         // 
         // label7
         // 
         resources.ApplyResources(this.label7, "label7");
         this.label7.Name = "label7";
         // 
         // label5
         // 
         resources.ApplyResources(this.label5, "label5");
         this.label5.Name = "label5";
         // 
         // speedFactortrackBar
         // 
         resources.ApplyResources(this.speedFactortrackBar, "speedFactortrackBar");
         this.speedFactortrackBar.LargeChange = 1;
         this.speedFactortrackBar.Maximum = 100;
         this.speedFactortrackBar.Minimum = 1;
         this.speedFactortrackBar.Name = "speedFactortrackBar";
         this.speedFactortrackBar.TickFrequency = 100;
         this.speedFactortrackBar.Value = 1;
         this.speedFactortrackBar.ValueChanged += new System.EventHandler(this.speedFactortrackBar_ValueChanged);
         // 
         // label4
         // 
         resources.ApplyResources(this.label4, "label4");
         this.label4.Name = "label4";
         // 
         // keepSceneUprightCheckBox
         // 
         resources.ApplyResources(this.keepSceneUprightCheckBox, "keepSceneUprightCheckBox");
         this.keepSceneUprightCheckBox.Name = "keepSceneUprightCheckBox";
         this.keepSceneUprightCheckBox.UseVisualStyleBackColor = true;
         // 
         // helpButton
         // 
         resources.ApplyResources(this.helpButton, "helpButton");
         this.helpButton.Name = "helpButton";
         this.helpButton.UseVisualStyleBackColor = true;
         this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
         // 
         // SteeringWheelsOptionsMenuForm
         // 
         this.AcceptButton = this.okButton;
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.CancelButton = this.cancelButton;
         this.Controls.Add(this.helpButton);
         this.Controls.Add(this.lookToolGroupBox);
         this.Controls.Add(this.showToolCursorTextCheckBox);
         this.Controls.Add(this.miniWheelsGroupBox);
         this.Controls.Add(this.bigWheelsGroupBox);
         this.Controls.Add(this.restoreDefaultsButton);
         this.Controls.Add(this.okButton);
         this.Controls.Add(this.cancelButton);
         this.Controls.Add(this.showToolTipsCheckBox);
         this.Controls.Add(this.showToolMessagesCheckBox);
         this.Name = "SteeringWheelsOptionsMenuForm";
         this.ShowIcon = false;
         this.ShowInTaskbar = false;
         this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
         ((System.ComponentModel.ISupportInitialize)(this.sizeTrackBar)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.opacityTrackBar)).EndInit();
         this.bigWheelsGroupBox.ResumeLayout(false);
         this.bigWheelsGroupBox.PerformLayout();
         this.miniWheelsGroupBox.ResumeLayout(false);
         this.miniWheelsGroupBox.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.miniOpacityTrackBar)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.miniSizeTrackBar)).EndInit();
         this.lookToolGroupBox.ResumeLayout(false);
         this.lookToolGroupBox.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.speedFactortrackBar)).EndInit();
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.CheckBox showToolMessagesCheckBox;

      private System.Windows.Forms.CheckBox showToolTipsCheckBox;

      private System.Windows.Forms.CheckBox zoomToolEnableIncrementalZoomInCheckBox;

      private System.Windows.Forms.CheckBox lookToolInvertVerticalAxisCheckBox;

      private System.Windows.Forms.CheckBox walkToolCheckBox;

      private System.Windows.Forms.CheckBox orbitToolSelectionSensitivityCheckBox;

      private System.Windows.Forms.Button cancelButton;

      private System.Windows.Forms.Button okButton;

      private System.Windows.Forms.Button restoreDefaultsButton;
      private System.Windows.Forms.Label sizeLabel;
      private System.Windows.Forms.Label opcityLabel;
      private System.Windows.Forms.TrackBar sizeTrackBar;
      private System.Windows.Forms.Label label9;
      private System.Windows.Forms.Label label10;
      private System.Windows.Forms.Label label11;
      private System.Windows.Forms.TrackBar opacityTrackBar;
      private System.Windows.Forms.Label label12;
      private System.Windows.Forms.Label label13;
      private System.Windows.Forms.Label label14;
      private System.Windows.Forms.Label label15;
      private System.Windows.Forms.GroupBox bigWheelsGroupBox;
      private System.Windows.Forms.GroupBox miniWheelsGroupBox;
      private System.Windows.Forms.Label label25;
      private System.Windows.Forms.Label label16;
      private System.Windows.Forms.Label label17;
      private System.Windows.Forms.Label label18;
      private System.Windows.Forms.Label label19;
      private System.Windows.Forms.TrackBar miniOpacityTrackBar;
      private System.Windows.Forms.Label label20;
      private System.Windows.Forms.Label label21;
      private System.Windows.Forms.Label label22;
      private System.Windows.Forms.TrackBar miniSizeTrackBar;
      private System.Windows.Forms.Label label23;
      private System.Windows.Forms.Label label24;
      private System.Windows.Forms.CheckBox showToolCursorTextCheckBox;
      private System.Windows.Forms.GroupBox lookToolGroupBox;
      private System.Windows.Forms.CheckBox keepSceneUprightCheckBox;
      private System.Windows.Forms.Label speedFactorLabel;
      private System.Windows.Forms.Label label7;
      private System.Windows.Forms.Label label5;
      private System.Windows.Forms.TrackBar speedFactortrackBar;
      private System.Windows.Forms.Label label4;
      private System.Windows.Forms.Button helpButton;
   }
}
