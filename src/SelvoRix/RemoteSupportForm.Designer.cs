namespace SelvoRix
{
    partial class RemoteSupportForm
    {
        private System.ComponentModel.IContainer components = null;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonWrapLabel kryptonWrapLabel1;
        private System.Windows.Forms.ProgressBar progressBar;
        private ComponentFactory.Krypton.Toolkit.KryptonButton launchButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kryptonWrapLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonWrapLabel();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.launchButton = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.kryptonWrapLabel1);
            this.kryptonPanel1.Controls.Add(this.progressBar);
            this.kryptonPanel1.Controls.Add(this.launchButton);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new System.Drawing.Size(440, 145);
            this.kryptonPanel1.TabIndex = 0;
            // 
            // kryptonWrapLabel1
            // 
            this.kryptonWrapLabel1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.kryptonWrapLabel1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.kryptonWrapLabel1.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.kryptonWrapLabel1.Location = new System.Drawing.Point(96, 20);
            this.kryptonWrapLabel1.Name = "kryptonWrapLabel1";
            this.kryptonWrapLabel1.Size = new System.Drawing.Size(240, 15);
            this.kryptonWrapLabel1.StateCommon.TextColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.kryptonWrapLabel1.Text = "Please contact your radio dealer for support.";
            // 
            // progressBar
            // 
            this.progressBar.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.progressBar.Location = new System.Drawing.Point(12, 102);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(416, 30);
            this.progressBar.TabIndex = 1;
            // 
            // launchButton
            // 
            this.launchButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.launchButton.Location = new System.Drawing.Point(129, 50);
            this.launchButton.Name = "launchButton";
            this.launchButton.OverrideDefault.Content.Image.Transparency = -1F;
            this.launchButton.OverrideFocus.Content.Image.Transparency = -1F;
            this.launchButton.Size = new System.Drawing.Size(173, 35);
            this.launchButton.StateCommon.Content.Image.Transparency = -1F;
            this.launchButton.StateDisabled.Content.Image.Transparency = -1F;
            this.launchButton.StateNormal.Content.Image.Transparency = -1F;
            this.launchButton.StatePressed.Content.Image.Transparency = -1F;
            this.launchButton.StateTracking.Content.Image.Transparency = -1F;
            this.launchButton.TabIndex = 0;
            this.launchButton.Values.Text = "Launch Remote Support";
            this.launchButton.Click += new System.EventHandler(this.launchButton_Click);
            // 
            // RemoteSupportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(440, 145);
            this.Controls.Add(this.kryptonPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RemoteSupportForm";
            this.Text = "Remote Support";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
