namespace TurboVUi
{
    partial class ConnectDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer connect_timer;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel statusPanel;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel statusLabel;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox passwordTextBox;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox usernameTextBox;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel3;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox gatewayComboBox;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton settingsButton;
        private ComponentFactory.Krypton.Toolkit.KryptonButton exitButton;
        private ComponentFactory.Krypton.Toolkit.KryptonButton connectButton;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectDialog));
            this.connect_timer = new System.Windows.Forms.Timer(this.components);
            this.statusPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.statusLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.settingsButton = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.exitButton = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.connectButton = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.passwordTextBox = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.usernameTextBox = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.kryptonLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.gatewayComboBox = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            ((System.ComponentModel.ISupportInitialize)(this.statusPanel)).BeginInit();
            this.statusPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gatewayComboBox)).BeginInit();
            this.SuspendLayout();
            // 
            // connect_timer
            // 
            this.connect_timer.Interval = 5000;
            this.connect_timer.Tick += new System.EventHandler(this.connect_timer_Tick);
            // 
            // statusPanel
            // 
            this.statusPanel.Controls.Add(this.statusLabel);
            this.statusPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.statusPanel.Location = new System.Drawing.Point(0, 250);
            this.statusPanel.Name = "statusPanel";
            this.statusPanel.Size = new System.Drawing.Size(356, 27);
            this.statusPanel.StateCommon.Color1 = System.Drawing.Color.SteelBlue;
            this.statusPanel.StateCommon.ColorStyle = ComponentFactory.Krypton.Toolkit.PaletteColorStyle.OneNote;
            this.statusPanel.TabIndex = 36;
            // 
            // statusLabel
            // 
            this.statusLabel.Location = new System.Drawing.Point(12, 4);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(44, 20);
            this.statusLabel.StateCommon.Image.Transparency = -1F;
            this.statusLabel.StateCommon.ShortText.Color1 = System.Drawing.Color.Red;
            this.statusLabel.StateDisabled.Image.Transparency = -1F;
            this.statusLabel.StateNormal.Image.Transparency = -1F;
            this.statusLabel.TabIndex = 1;
            this.statusLabel.Values.Text = "Status";
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.settingsButton);
            this.kryptonPanel1.Controls.Add(this.exitButton);
            this.kryptonPanel1.Controls.Add(this.connectButton);
            this.kryptonPanel1.Controls.Add(this.passwordTextBox);
            this.kryptonPanel1.Controls.Add(this.usernameTextBox);
            this.kryptonPanel1.Controls.Add(this.kryptonLabel3);
            this.kryptonPanel1.Controls.Add(this.kryptonLabel2);
            this.kryptonPanel1.Controls.Add(this.gatewayComboBox);
            this.kryptonPanel1.Controls.Add(this.kryptonLabel1);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new System.Drawing.Size(356, 250);
            this.kryptonPanel1.TabIndex = 37;
            // 
            // settingsButton
            // 
            this.settingsButton.Location = new System.Drawing.Point(241, 171);
            this.settingsButton.Name = "settingsButton";
            this.settingsButton.OverrideDefault.Content.Image.Transparency = -1F;
            this.settingsButton.OverrideFocus.Content.Image.Transparency = -1F;
            this.settingsButton.Size = new System.Drawing.Size(90, 41);
            this.settingsButton.StateCommon.Content.Image.Transparency = -1F;
            this.settingsButton.StateCommon.Content.Padding = new System.Windows.Forms.Padding(-100);
            this.settingsButton.StateDisabled.Content.Image.Transparency = -1F;
            this.settingsButton.StateNormal.Content.Image.Transparency = -1F;
            this.settingsButton.StatePressed.Content.Image.Transparency = -1F;
            this.settingsButton.StateTracking.Content.Image.Transparency = -1F;
            this.settingsButton.TabIndex = 6;
            this.settingsButton.Values.Text = "Settings";
            this.settingsButton.Click += new System.EventHandler(this.settingsButton_Click);
            // 
            // exitButton
            // 
            this.exitButton.Location = new System.Drawing.Point(121, 171);
            this.exitButton.Name = "exitButton";
            this.exitButton.OverrideDefault.Content.Image.Transparency = -1F;
            this.exitButton.OverrideFocus.Content.Image.Transparency = -1F;
            this.exitButton.Size = new System.Drawing.Size(90, 41);
            this.exitButton.StateCommon.Content.Image.Transparency = -1F;
            this.exitButton.StateCommon.Content.Padding = new System.Windows.Forms.Padding(-100);
            this.exitButton.StateDisabled.Content.Image.Transparency = -1F;
            this.exitButton.StateNormal.Content.Image.Transparency = -1F;
            this.exitButton.StatePressed.Content.Image.Transparency = -1F;
            this.exitButton.StateTracking.Content.Image.Transparency = -1F;
            this.exitButton.TabIndex = 5;
            this.exitButton.Values.Text = "Exit";
            this.exitButton.Click += new System.EventHandler(this.exitButton_Click);
            // 
            // connectButton
            // 
            this.connectButton.Location = new System.Drawing.Point(25, 171);
            this.connectButton.Name = "connectButton";
            this.connectButton.OverrideDefault.Content.Image.Transparency = -1F;
            this.connectButton.OverrideFocus.Content.Image.Transparency = -1F;
            this.connectButton.Size = new System.Drawing.Size(90, 41);
            this.connectButton.StateCommon.Content.Image.Transparency = -1F;
            this.connectButton.StateCommon.Content.Padding = new System.Windows.Forms.Padding(-100);
            this.connectButton.StateDisabled.Content.Image.Transparency = -1F;
            this.connectButton.StateNormal.Content.Image.Transparency = -1F;
            this.connectButton.StatePressed.Content.Image.Transparency = -1F;
            this.connectButton.StateTracking.Content.Image.Transparency = -1F;
            this.connectButton.TabIndex = 4;
            this.connectButton.Values.Text = "Connect";
            this.connectButton.Click += new System.EventHandler(this.connectButton_Click);
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Location = new System.Drawing.Point(106, 127);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.PasswordChar = '*';
            this.passwordTextBox.Size = new System.Drawing.Size(105, 20);
            this.passwordTextBox.TabIndex = 3;
            this.passwordTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.loginField_KeyPress);
            // 
            // usernameTextBox
            // 
            this.usernameTextBox.Location = new System.Drawing.Point(106, 101);
            this.usernameTextBox.Name = "usernameTextBox";
            this.usernameTextBox.Size = new System.Drawing.Size(105, 20);
            this.usernameTextBox.TabIndex = 2;
            this.usernameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.loginField_KeyPress);
            // 
            // kryptonLabel3
            // 
            this.kryptonLabel3.Location = new System.Drawing.Point(29, 127);
            this.kryptonLabel3.Name = "kryptonLabel3";
            this.kryptonLabel3.Size = new System.Drawing.Size(62, 20);
            this.kryptonLabel3.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel3.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel3.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel3.TabIndex = 2;
            this.kryptonLabel3.Values.Text = "Password";
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.Location = new System.Drawing.Point(29, 101);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.Size = new System.Drawing.Size(65, 20);
            this.kryptonLabel2.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel2.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel2.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel2.TabIndex = 2;
            this.kryptonLabel2.Values.Text = "Username";
            // 
            // gatewayComboBox
            // 
            this.gatewayComboBox.DropDownWidth = 288;
            this.gatewayComboBox.Location = new System.Drawing.Point(33, 48);
            this.gatewayComboBox.Name = "gatewayComboBox";
            this.gatewayComboBox.Size = new System.Drawing.Size(298, 21);
            this.gatewayComboBox.StateCommon.Item.Content.Image.Transparency = -1F;
            this.gatewayComboBox.StateDisabled.Item.Content.Image.Transparency = -1F;
            this.gatewayComboBox.StateNormal.Item.Content.Image.Transparency = -1F;
            this.gatewayComboBox.StateTracking.Item.Content.Image.Transparency = -1F;
            this.gatewayComboBox.TabIndex = 1;
            this.gatewayComboBox.Text = "kryptonComboBox1";
            this.gatewayComboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.loginField_KeyPress);
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Location = new System.Drawing.Point(29, 25);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new System.Drawing.Size(126, 20);
            this.kryptonLabel1.StateCommon.Image.Transparency = -1F;
            this.kryptonLabel1.StateDisabled.Image.Transparency = -1F;
            this.kryptonLabel1.StateNormal.Image.Transparency = -1F;
            this.kryptonLabel1.TabIndex = 0;
            this.kryptonLabel1.Values.Text = "ObleRo IP Gateway";
            // 
            // ConnectDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(356, 277);
            this.ControlBox = false;
            this.Controls.Add(this.kryptonPanel1);
            this.Controls.Add(this.statusPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Connect";
            this.TopMost = true;
            this.Shown += new System.EventHandler(this.ConnectDialog_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.statusPanel)).EndInit();
            this.statusPanel.ResumeLayout(false);
            this.statusPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gatewayComboBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
