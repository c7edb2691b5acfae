/*
 * Shows a dialog that hosts an embedded web browser with a toolbar of Home, Back and Forward
 * buttons. The browser opens a fixed news page when the form is built. Home navigates to that page
 * again, and Back and Forward walk the browser's history. After every navigation, OnNavigated sets
 * each arrow's Enabled flag from CanGoBack and CanGoForward. The constructor disables both arrows
 * up front because no history exists before the first page loads.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Novastar.UI.Commands.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Commands
{
    public class MarketingKickOutHost : Autodesk.Catalyst.UI.Controls.Dialog.CommonDialog
    {
        /// <summary>
        /// This designer container is released in Dispose and stays null unless designer code
        /// creates components.
        /// </summary>
        private IContainer components = null;
        private WebBrowser MarketingKickOutBrowser;
        private ToolStrip toolStrip1;
        private ToolStripButton Home;
        private ToolStripButton Back;
        private ToolStripButton Forward;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarketingKickOutHost));
            this.MarketingKickOutBrowser = new System.Windows.Forms.WebBrowser();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.Home = new System.Windows.Forms.ToolStripButton();
            this.Back = new System.Windows.Forms.ToolStripButton();
            this.Forward = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();

            // 
            // MarketingKickOutBrowser
            // 
            this.MarketingKickOutBrowser.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.MarketingKickOutBrowser.Location = new System.Drawing.Point(0, 30);
            this.MarketingKickOutBrowser.Margin = new System.Windows.Forms.Padding(5);
            this.MarketingKickOutBrowser.MinimumSize = new System.Drawing.Size(33, 31);
            this.MarketingKickOutBrowser.Name = "MarketingKickOutBrowser";
            this.MarketingKickOutBrowser.Size = new System.Drawing.Size(1064, 736);
            this.MarketingKickOutBrowser.TabIndex = 0;
            this.MarketingKickOutBrowser.Url = new System.Uri("http://www.vendor.example/publishernews", System.UriKind.Absolute);
            this.MarketingKickOutBrowser.Navigated += new
                System.Windows.Forms.WebBrowserNavigatedEventHandler(this.OnNavigated);

            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Home,
            this.Back,
            this.Forward});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip1.Size = new System.Drawing.Size(1064, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // Home
            // 
            this.Home.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.Home.Image = ((System.Drawing.Image)(resources.GetObject("Home.Image")));
            this.Home.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Home.Name = "Home";
            this.Home.Size = new System.Drawing.Size(23, 22);
            this.Home.Text = Resources.PublisherNewsHome;
            this.Home.Click += new System.EventHandler(this.OnClickHome);
            // 
            // Back
            // 
            this.Back.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.Back.Image = ((System.Drawing.Image)(resources.GetObject("Back.Image")));
            this.Back.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Back.Name = "Back";
            this.Back.Size = new System.Drawing.Size(23, 22);
            this.Back.Text = Resources.PublisherNewsBack;
            this.Back.Click += new System.EventHandler(this.OnClickBack);
            // 
            // Forward
            // 
            this.Forward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.Forward.Image = ((System.Drawing.Image)(resources.GetObject("Forward.Image")));
            this.Forward.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Forward.Name = "Forward";
            this.Forward.Size = new System.Drawing.Size(23, 22);
            this.Forward.Text = Resources.PublisherNewsForward;
            this.Forward.Click += new System.EventHandler(this.OnClickForward);

            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1064, 766);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.MarketingKickOutBrowser);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "MarketingKickOutHost";
            this.ShowIcon = false;
            this.Text =  Resources.PublisherNewsTitle;
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public MarketingKickOutHost()
        {
            InitializeComponent();
            Back.Enabled = false;
            Forward.Enabled = false;
        }

        private void OnClickHome(Object sender, EventArgs e)
        {
            MarketingKickOutBrowser.Navigate("www.vendor.example/publishernews");
        }

        private void OnClickBack(Object sender, EventArgs e)
        {
            MarketingKickOutBrowser.GoBack();
        }

        private void OnClickForward(Object sender, EventArgs e)
        {
            MarketingKickOutBrowser.GoForward();
        }

        private void OnNavigated(Object sender, WebBrowserNavigatedEventArgs e)
        {
            // Example: after following one link, CanGoBack is true and CanGoForward is false, so
            // only Back is enabled. Pressing Back from there turns Back off and Forward on.
            if (MarketingKickOutBrowser.CanGoBack)
            {
                Back.Enabled = true;
            }
            else
            {
                Back.Enabled = false;
            }

            if (MarketingKickOutBrowser.CanGoForward)
            {
                Forward.Enabled = true;
            }
            else
            {
                Forward.Enabled = false;
            }
        }
    }
}
