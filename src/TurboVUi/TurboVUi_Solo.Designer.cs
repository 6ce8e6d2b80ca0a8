using System.Runtime.CompilerServices;
using ComponentFactory.Krypton.Navigator;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Media;
using System.Threading;
using System.Net.Sockets;
using System.IO;
using TurboVUiAudioLib;
using System.Reflection;
using System.Windows.Forms;

namespace TurboVUi
{
    public partial class TurboVUi_Solo : Shared.BrandedForm
    {
        #region Windows Form Designer generated code

        // <summary>
        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        // </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TurboVUi_Solo));
            ComboBoxItem comboBoxItem1 = new ComboBoxItem();
            this.HotkeyMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.setHotkeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.SignalStrength = new System.Windows.Forms.PictureBox();
            this.SignalStrengthImageList = new System.Windows.Forms.ImageList(this.components);
            this.GUIUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.SysTrayMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.centerWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuChoices = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.IndicatorToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.timeLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.radioToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.monitorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.powerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.highToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.restartRadioToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.emergencyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.channelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.activeUsersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textMessagingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eventHistoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.browseHistoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changePasswordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clientConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.gatewayConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateLicenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.technicalSupportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showConsoleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.emergencyRevertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chan2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chan3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chan4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chan5ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.mainTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.pttTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.pttButton = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonPalette = new ComponentFactory.Krypton.Toolkit.KryptonPalette(this.components);
            this.callAlertButton = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.intercomButton = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.replayButton = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.micVUMeter = new Shared.MiniVUMeter();
            this.statusPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.statusLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonManager = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
            this.userComboBox = new TurboVUi_User_Combobox();
            this.radioControl = new TurboVUi.RadioControl.RadioControl();
            this.speakerVolume = new VolumeCtrl();
            this.micVolume = new MicVolumeCtrlWrapper();
            this.HotkeyMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SignalStrength)).BeginInit();
            this.SysTrayMenu.SuspendLayout();
            this.menuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.mainTableLayout.SuspendLayout();
            this.pttTableLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusPanel)).BeginInit();
            this.statusPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // HotkeyMenu
            // 
            this.HotkeyMenu.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.HotkeyMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.HotkeyMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setHotkeyToolStripMenuItem});
            this.HotkeyMenu.Name = "HotkeyMenu";
            this.HotkeyMenu.Size = new System.Drawing.Size(151, 28);
            // 
            // setHotkeyToolStripMenuItem
            // 
            this.setHotkeyToolStripMenuItem.Name = "setHotkeyToolStripMenuItem";
            this.setHotkeyToolStripMenuItem.Size = new System.Drawing.Size(150, 24);
            this.setHotkeyToolStripMenuItem.Text = "Set Hotkey";
            this.setHotkeyToolStripMenuItem.Click += new System.EventHandler(this.setHotkeyToolStripMenuItem_Click);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Menu Items";
            this.columnHeader1.Width = 201;
            // 
            // SignalStrength
            // 
            this.SignalStrength.BackColor = System.Drawing.Color.Transparent;
            this.SignalStrength.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.SignalStrength.Image = ((System.Drawing.Image)(resources.GetObject("SignalStrength.Image")));
            this.SignalStrength.Location = new System.Drawing.Point(20, 47);
            this.SignalStrength.Margin = new System.Windows.Forms.Padding(4);
            this.SignalStrength.Name = "SignalStrength";
            this.SignalStrength.Size = new System.Drawing.Size(40, 40);
            this.SignalStrength.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.SignalStrength.TabIndex = 12;
            this.SignalStrength.TabStop = false;
            this.IndicatorToolTip.SetToolTip(this.SignalStrength, "Radio receive audio signal strength");
            this.SignalStrength.Visible = false;
            // 
            // SignalStrengthImageList
            // 
            this.SignalStrengthImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("SignalStrengthImageList.ImageStream")));
            this.SignalStrengthImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.SignalStrengthImageList.Images.SetKeyName(0, "sig_0.png");
            this.SignalStrengthImageList.Images.SetKeyName(1, "sig_1.png");
            this.SignalStrengthImageList.Images.SetKeyName(2, "sig_2.png");
            this.SignalStrengthImageList.Images.SetKeyName(3, "sig_3.png");
            this.SignalStrengthImageList.Images.SetKeyName(4, "sig_4.png");
            this.SignalStrengthImageList.Images.SetKeyName(5, "sig_5.png");
            // 
            // GUIUpdateTimer
            // 
            this.GUIUpdateTimer.Enabled = true;
            this.GUIUpdateTimer.Interval = 1000;
            this.GUIUpdateTimer.Tick += new System.EventHandler(this.ConnectionStatus_Tick);
            // 
            // SysTrayMenu
            // 
            this.SysTrayMenu.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.SysTrayMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.SysTrayMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.centerWindowToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.SysTrayMenu.Name = "SysTrayMenu";
            this.SysTrayMenu.Size = new System.Drawing.Size(181, 76);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(180, 24);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // centerWindowToolStripMenuItem
            // 
            this.centerWindowToolStripMenuItem.Name = "centerWindowToolStripMenuItem";
            this.centerWindowToolStripMenuItem.Size = new System.Drawing.Size(180, 24);
            this.centerWindowToolStripMenuItem.Text = "Center Window";
            this.centerWindowToolStripMenuItem.Click += new System.EventHandler(this.centerWindowToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(180, 24);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // MenuChoices
            // 
            this.MenuChoices.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.MenuChoices.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.MenuChoices.Name = "ContextMenu1";
            this.MenuChoices.Size = new System.Drawing.Size(61, 4);
            // 
            // timeLabel
            // 
            this.timeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.timeLabel.Location = new System.Drawing.Point(868, 5);
            this.timeLabel.Margin = new System.Windows.Forms.Padding(4);
            this.timeLabel.Name = "timeLabel";
            this.timeLabel.Size = new System.Drawing.Size(94, 24);
            this.timeLabel.StateCommon.Image.Transparency = -1;
            this.timeLabel.StateCommon.ShortText.Color1 = System.Drawing.Color.Black;
            this.timeLabel.StateDisabled.Image.Transparency = -1;
            this.timeLabel.StateNormal.Image.Transparency = -1;
            this.timeLabel.TabIndex = 1;
            this.timeLabel.TabStop = false;
            this.IndicatorToolTip.SetToolTip(this.timeLabel, "Gateway Time");
            this.timeLabel.Values.Text = "00:00:00 am";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectToolStripMenuItem,
            this.quitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(46, 26);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // connectToolStripMenuItem
            // 
            this.connectToolStripMenuItem.Name = "connectToolStripMenuItem";
            this.connectToolStripMenuItem.Size = new System.Drawing.Size(165, 26);
            this.connectToolStripMenuItem.Text = "Disconnect";
            this.connectToolStripMenuItem.Click += new System.EventHandler(this.connectToolStripMenuItem_Click);
            // 
            // quitToolStripMenuItem
            // 
            this.quitToolStripMenuItem.Name = "quitToolStripMenuItem";
            this.quitToolStripMenuItem.Size = new System.Drawing.Size(165, 26);
            this.quitToolStripMenuItem.Text = "Exit";
            this.quitToolStripMenuItem.Click += new System.EventHandler(this.quitToolStripMenuItem_Click);
            // 
            // radioToolStripMenuItem
            // 
            this.radioToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.monitorToolStripMenuItem,
            this.scanToolStripMenuItem,
            this.powerToolStripMenuItem,
            this.toolStripSeparator1,
            this.restartRadioToolStripMenuItem,
            this.emergencyToolStripMenuItem});
            this.radioToolStripMenuItem.Name = "radioToolStripMenuItem";
            this.radioToolStripMenuItem.Size = new System.Drawing.Size(62, 26);
            this.radioToolStripMenuItem.Text = "Radio";
            // 
            // monitorToolStripMenuItem
            // 
            this.monitorToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("monitorToolStripMenuItem.Image")));
            this.monitorToolStripMenuItem.Name = "monitorToolStripMenuItem";
            this.monitorToolStripMenuItem.Size = new System.Drawing.Size(219, 26);
            this.monitorToolStripMenuItem.Text = "Permanent Monitor";
            this.monitorToolStripMenuItem.Click += new System.EventHandler(this.monitorToolStripMenuItem_Click);
            // 
            // scanToolStripMenuItem
            // 
            this.scanToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("scanToolStripMenuItem.Image")));
            this.scanToolStripMenuItem.Name = "scanToolStripMenuItem";
            this.scanToolStripMenuItem.Size = new System.Drawing.Size(219, 26);
            this.scanToolStripMenuItem.Text = "Scan";
            this.scanToolStripMenuItem.Click += new System.EventHandler(this.scanToolStripMenuItem_Click);
            // 
            // powerToolStripMenuItem
            // 
            this.powerToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lowToolStripMenuItem,
            this.highToolStripMenuItem});
            this.powerToolStripMenuItem.Name = "powerToolStripMenuItem";
            this.powerToolStripMenuItem.Size = new System.Drawing.Size(219, 26);
            this.powerToolStripMenuItem.Text = "Power";
            // 
            // lowToolStripMenuItem
            // 
            this.lowToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("lowToolStripMenuItem.Image")));
            this.lowToolStripMenuItem.Name = "lowToolStripMenuItem";
            this.lowToolStripMenuItem.Size = new System.Drawing.Size(124, 26);
            this.lowToolStripMenuItem.Text = "Low";
            this.lowToolStripMenuItem.Click += new System.EventHandler(this.lowToolStripMenuItem_Click);
            // 
            // highToolStripMenuItem
            // 
            this.highToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("highToolStripMenuItem.Image")));
            this.highToolStripMenuItem.Name = "highToolStripMenuItem";
            this.highToolStripMenuItem.Size = new System.Drawing.Size(124, 26);
            this.highToolStripMenuItem.Text = "High";
            this.highToolStripMenuItem.Click += new System.EventHandler(this.highToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(216, 6);
            // 
            // restartRadioToolStripMenuItem
            // 
            this.restartRadioToolStripMenuItem.Name = "restartRadioToolStripMenuItem";
            this.restartRadioToolStripMenuItem.Size = new System.Drawing.Size(219, 26);
            this.restartRadioToolStripMenuItem.Text = "Reboot Radio";
            this.restartRadioToolStripMenuItem.Click += new System.EventHandler(this.restartRadioToolStripMenuItem_Click);
            // 
            // emergencyToolStripMenuItem
            // 
            this.emergencyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("emergencyToolStripMenuItem.Image")));
            this.emergencyToolStripMenuItem.Name = "emergencyToolStripMenuItem";
            this.emergencyToolStripMenuItem.Size = new System.Drawing.Size(219, 26);
            this.emergencyToolStripMenuItem.Text = "Emergency Tx";
            this.emergencyToolStripMenuItem.Click += new System.EventHandler(this.emergencyToolStripMenuItem_Click);
            // 
            // channelToolStripMenuItem
            // 
            this.channelToolStripMenuItem.Name = "channelToolStripMenuItem";
            this.channelToolStripMenuItem.Size = new System.Drawing.Size(76, 26);
            this.channelToolStripMenuItem.Text = "Channel";
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.activeUsersToolStripMenuItem,
            this.textMessagingToolStripMenuItem,
            this.eventHistoryToolStripMenuItem,
            this.browseHistoryToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(55, 26);
            this.viewToolStripMenuItem.Text = "View";
            // 
            // activeUsersToolStripMenuItem
            // 
            this.activeUsersToolStripMenuItem.Name = "activeUsersToolStripMenuItem";
            this.activeUsersToolStripMenuItem.Size = new System.Drawing.Size(194, 26);
            this.activeUsersToolStripMenuItem.Text = "Active Users";
            this.activeUsersToolStripMenuItem.Click += new System.EventHandler(this.activeUsersToolStripMenuItem_Click);
            // 
            // textMessagingToolStripMenuItem
            // 
            this.textMessagingToolStripMenuItem.Name = "textMessagingToolStripMenuItem";
            this.textMessagingToolStripMenuItem.Size = new System.Drawing.Size(194, 26);
            this.textMessagingToolStripMenuItem.Text = "Text Messaging";
            this.textMessagingToolStripMenuItem.Click += new System.EventHandler(this.textMessagingToolStripMenuItem_Click);
            // 
            // eventHistoryToolStripMenuItem
            // 
            this.eventHistoryToolStripMenuItem.Name = "eventHistoryToolStripMenuItem";
            this.eventHistoryToolStripMenuItem.Size = new System.Drawing.Size(194, 26);
            this.eventHistoryToolStripMenuItem.Text = "Recent History";
            this.eventHistoryToolStripMenuItem.Click += new System.EventHandler(this.eventHistoryToolStripMenuItem_Click);
            // 
            // browseHistoryToolStripMenuItem
            // 
            this.browseHistoryToolStripMenuItem.Name = "browseHistoryToolStripMenuItem";
            this.browseHistoryToolStripMenuItem.Size = new System.Drawing.Size(194, 26);
            this.browseHistoryToolStripMenuItem.Text = "Browse History";
            this.browseHistoryToolStripMenuItem.Click += new System.EventHandler(this.browseHistoryToolStripMenuItem_Click);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.changePasswordToolStripMenuItem,
            this.clientConfigToolStripMenuItem,
            this.toolStripSeparator3,
            this.gatewayConfigToolStripMenuItem,
            this.updateLicenseToolStripMenuItem});
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(76, 26);
            this.settingsToolStripMenuItem.Text = "Settings";
            // 
            // changePasswordToolStripMenuItem
            // 
            this.changePasswordToolStripMenuItem.Name = "changePasswordToolStripMenuItem";
            this.changePasswordToolStripMenuItem.Size = new System.Drawing.Size(207, 26);
            this.changePasswordToolStripMenuItem.Text = "Change Password";
            this.changePasswordToolStripMenuItem.Click += new System.EventHandler(this.changePasswordToolStripMenuItem_Click);
            // 
            // clientConfigToolStripMenuItem
            // 
            this.clientConfigToolStripMenuItem.Name = "clientConfigToolStripMenuItem";
            this.clientConfigToolStripMenuItem.Size = new System.Drawing.Size(207, 26);
            this.clientConfigToolStripMenuItem.Text = "Client";
            this.clientConfigToolStripMenuItem.Click += new System.EventHandler(this.clientConfigToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(204, 6);
            // 
            // gatewayConfigToolStripMenuItem
            // 
            this.gatewayConfigToolStripMenuItem.Name = "gatewayConfigToolStripMenuItem";
            this.gatewayConfigToolStripMenuItem.Size = new System.Drawing.Size(207, 26);
            this.gatewayConfigToolStripMenuItem.Text = "Gateway";
            this.gatewayConfigToolStripMenuItem.Click += new System.EventHandler(this.gatewayConfigToolStripMenuItem_Click);
            // 
            // updateLicenseToolStripMenuItem
            // 
            this.updateLicenseToolStripMenuItem.Name = "updateLicenseToolStripMenuItem";
            this.updateLicenseToolStripMenuItem.Size = new System.Drawing.Size(207, 26);
            this.updateLicenseToolStripMenuItem.Text = "Update License";
            this.updateLicenseToolStripMenuItem.Click += new System.EventHandler(this.updateLicenseToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem,
            this.technicalSupportToolStripMenuItem,
            this.showConsoleToolStripMenuItem,
            this.logsToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(55, 26);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(201, 26);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // technicalSupportToolStripMenuItem
            // 
            this.technicalSupportToolStripMenuItem.Name = "technicalSupportToolStripMenuItem";
            this.technicalSupportToolStripMenuItem.Size = new System.Drawing.Size(201, 26);
            this.technicalSupportToolStripMenuItem.Text = "Technical Support";
            this.technicalSupportToolStripMenuItem.Click += new System.EventHandler(this.technicalSupportToolStripMenuItem_Click);
            // 
            // showConsoleToolStripMenuItem
            // 
            this.showConsoleToolStripMenuItem.Name = "showConsoleToolStripMenuItem";
            this.showConsoleToolStripMenuItem.Size = new System.Drawing.Size(201, 26);
            this.showConsoleToolStripMenuItem.Text = "Show Console";
            this.showConsoleToolStripMenuItem.Visible = false;
            this.showConsoleToolStripMenuItem.Click += new System.EventHandler(this.showConsoleToolStripMenuItem_Click);
            // 
            // logsToolStripMenuItem
            // 
            this.logsToolStripMenuItem.Name = "logsToolStripMenuItem";
            this.logsToolStripMenuItem.Size = new System.Drawing.Size(201, 26);
            this.logsToolStripMenuItem.Text = "Logs";
            this.logsToolStripMenuItem.Click += new System.EventHandler(this.logsToolStripMenuItem_Click);
            // 
            // menuStrip
            // 
            this.menuStrip.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.menuStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.radioToolStripMenuItem,
            this.channelToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.settingsToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.emergencyRevertToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(973, 30);
            this.menuStrip.TabIndex = 6;
            this.menuStrip.Text = "menuStrip1";
            // 
            // emergencyRevertToolStripMenuItem
            // 
            this.emergencyRevertToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chan2ToolStripMenuItem,
            this.chan3ToolStripMenuItem,
            this.chan4ToolStripMenuItem,
            this.chan5ToolStripMenuItem});
            this.emergencyRevertToolStripMenuItem.Name = "emergencyRevertToolStripMenuItem";
            this.emergencyRevertToolStripMenuItem.Size = new System.Drawing.Size(142, 24);
            this.emergencyRevertToolStripMenuItem.Text = "Emergency Revert";
            this.emergencyRevertToolStripMenuItem.Visible = false;
            // 
            // chan2ToolStripMenuItem
            // 
            this.chan2ToolStripMenuItem.Name = "chan2ToolStripMenuItem";
            this.chan2ToolStripMenuItem.Size = new System.Drawing.Size(137, 26);
            this.chan2ToolStripMenuItem.Text = "Chan 2";
            this.chan2ToolStripMenuItem.Click += new System.EventHandler(this.chan2ToolStripMenuItem_Click);
            // 
            // chan3ToolStripMenuItem
            // 
            this.chan3ToolStripMenuItem.Name = "chan3ToolStripMenuItem";
            this.chan3ToolStripMenuItem.Size = new System.Drawing.Size(137, 26);
            this.chan3ToolStripMenuItem.Text = "Chan 3";
            this.chan3ToolStripMenuItem.Click += new System.EventHandler(this.chan3ToolStripMenuItem_Click);
            // 
            // chan4ToolStripMenuItem
            // 
            this.chan4ToolStripMenuItem.Name = "chan4ToolStripMenuItem";
            this.chan4ToolStripMenuItem.Size = new System.Drawing.Size(137, 26);
            this.chan4ToolStripMenuItem.Text = "Chan 4";
            this.chan4ToolStripMenuItem.Click += new System.EventHandler(this.chan4ToolStripMenuItem_Click);
            // 
            // chan5ToolStripMenuItem
            // 
            this.chan5ToolStripMenuItem.Name = "chan5ToolStripMenuItem";
            this.chan5ToolStripMenuItem.Size = new System.Drawing.Size(137, 26);
            this.chan5ToolStripMenuItem.Text = "Chan 5";
            this.chan5ToolStripMenuItem.Click += new System.EventHandler(this.chan5ToolStripMenuItem_Click);
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.mainTableLayout);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 30);
            this.kryptonPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new System.Drawing.Size(973, 243);
            this.kryptonPanel1.TabIndex = 34;
            // 
            // mainTableLayout
            // 
            this.mainTableLayout.BackColor = System.Drawing.Color.Transparent;
            this.mainTableLayout.ColumnCount = 2;
            this.mainTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 276F));
            this.mainTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.mainTableLayout.Controls.Add(this.pttTableLayout, 1, 0);
            this.mainTableLayout.Controls.Add(this.radioControl, 0, 0);
            this.mainTableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTableLayout.Location = new System.Drawing.Point(0, 0);
            this.mainTableLayout.Margin = new System.Windows.Forms.Padding(4);
            this.mainTableLayout.Name = "mainTableLayout";
            this.mainTableLayout.RowCount = 1;
            this.mainTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainTableLayout.Size = new System.Drawing.Size(973, 243);
            this.mainTableLayout.TabIndex = 5;
            // 
            // pttTableLayout
            // 
            this.pttTableLayout.BackColor = System.Drawing.Color.Transparent;
            this.pttTableLayout.ColumnCount = 3;
            this.pttTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 52F));
            this.pttTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.pttTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.pttTableLayout.Controls.Add(this.pttButton, 1, 1);
            this.pttTableLayout.Controls.Add(this.callAlertButton, 1, 2);
            this.pttTableLayout.Controls.Add(this.intercomButton, 1, 3);
            this.pttTableLayout.Controls.Add(this.replayButton, 2, 3);
            this.pttTableLayout.Controls.Add(this.micVUMeter, 0, 1);
            this.pttTableLayout.Controls.Add(this.userComboBox, 1, 0);
            this.pttTableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pttTableLayout.Location = new System.Drawing.Point(697, 0);
            this.pttTableLayout.Margin = new System.Windows.Forms.Padding(0);
            this.pttTableLayout.Name = "pttTableLayout";
            this.pttTableLayout.RowCount = 4;
            this.pttTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.pttTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.pttTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.pttTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.pttTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.pttTableLayout.Size = new System.Drawing.Size(276, 243);
            this.pttTableLayout.TabIndex = 37;
            // 
            // pttButton
            // 
            this.pttTableLayout.SetColumnSpan(this.pttButton, 2);
            this.pttButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pttButton.Location = new System.Drawing.Point(56, 42);
            this.pttButton.Margin = new System.Windows.Forms.Padding(4);
            this.pttButton.Name = "pttButton";
            this.pttButton.OverrideDefault.Content.Image.Transparency = -1;
            this.pttButton.OverrideFocus.Content.Image.Transparency = -1;
            this.pttButton.Palette = this.kryptonPalette;
            this.pttButton.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Custom;
            this.pttButton.Size = new System.Drawing.Size(216, 74);
            this.pttButton.StateCommon.Content.Image.Transparency = -1;
            this.pttButton.StateCommon.Content.Padding = new System.Windows.Forms.Padding(-100, -100, -100, -100);
            this.pttButton.StateCommon.Content.ShortText.MultiLine = ComponentFactory.Krypton.Toolkit.InheritBool.True;
            this.pttButton.StateCommon.Content.ShortText.MultiLineH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this.pttButton.StateDisabled.Content.Image.Transparency = -1;
            this.pttButton.StateNormal.Content.Image.Transparency = -1;
            this.pttButton.StatePressed.Content.Image.Transparency = -1;
            this.pttButton.StateTracking.Content.Image.Transparency = -1;
            this.pttButton.TabIndex = 2;
            this.pttButton.Values.Text = "PTT";
            this.pttButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pttButton_MouseDown);
            this.pttButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pttButton_MouseUp);
            // 
            // kryptonPalette
            // 
            this.kryptonPalette.ButtonStyles.ButtonAlternate.OverrideDefault.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonAlternate.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonAlternate.StateCheckedNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonAlternate.StateCheckedPressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonAlternate.StateCheckedTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonAlternate.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonAlternate.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonAlternate.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonAlternate.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonAlternate.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonBreadCrumb.OverrideDefault.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonBreadCrumb.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonBreadCrumb.StateCheckedNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonBreadCrumb.StateCheckedPressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonBreadCrumb.StateCheckedTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonBreadCrumb.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonBreadCrumb.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonBreadCrumb.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonBreadCrumb.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonBreadCrumb.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonButtonSpec.OverrideDefault.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonButtonSpec.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonButtonSpec.StateCheckedNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonButtonSpec.StateCheckedPressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonButtonSpec.StateCheckedTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonButtonSpec.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonButtonSpec.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonButtonSpec.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonButtonSpec.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonButtonSpec.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCalendarDay.OverrideDefault.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCalendarDay.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCalendarDay.StateCheckedNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCalendarDay.StateCheckedPressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCalendarDay.StateCheckedTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCalendarDay.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCalendarDay.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCalendarDay.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCalendarDay.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCalendarDay.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCluster.OverrideDefault.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCluster.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCluster.StateCheckedNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCluster.StateCheckedPressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCluster.StateCheckedTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCluster.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCluster.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCluster.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCluster.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCluster.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCommand.OverrideDefault.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCommand.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCommand.StateCheckedNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCommand.StateCheckedPressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCommand.StateCheckedTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCommand.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCommand.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCommand.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCommand.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCommand.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCommon.OverrideDefault.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCommon.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCommon.StateCheckedNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCommon.StateCheckedPressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCommon.StateCheckedTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCommon.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCommon.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCommon.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCommon.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCommon.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom1.OverrideDefault.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom1.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom1.StateCheckedNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom1.StateCheckedPressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom1.StateCheckedTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom1.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom1.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom1.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom1.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom1.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom2.OverrideDefault.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom2.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom2.StateCheckedNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom2.StateCheckedPressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom2.StateCheckedTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom2.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom2.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom2.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom2.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom2.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom3.OverrideDefault.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom3.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom3.StateCheckedNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom3.StateCheckedPressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom3.StateCheckedTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom3.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom3.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom3.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom3.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonCustom3.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonForm.OverrideDefault.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonForm.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonForm.StateCheckedNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonForm.StateCheckedPressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonForm.StateCheckedTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonForm.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonForm.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonForm.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonForm.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonForm.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonFormClose.OverrideDefault.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonFormClose.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonFormClose.StateCheckedNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonFormClose.StateCheckedPressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonFormClose.StateCheckedTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonFormClose.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonFormClose.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonFormClose.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonFormClose.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonFormClose.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonGallery.OverrideDefault.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonGallery.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonGallery.StateCheckedNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonGallery.StateCheckedPressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonGallery.StateCheckedTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonGallery.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonGallery.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonGallery.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonGallery.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonGallery.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonInputControl.OverrideDefault.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonInputControl.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonInputControl.StateCheckedNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonInputControl.StateCheckedPressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonInputControl.StateCheckedTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonInputControl.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonInputControl.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonInputControl.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonInputControl.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonInputControl.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonListItem.OverrideDefault.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonListItem.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonListItem.StateCheckedNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonListItem.StateCheckedPressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonListItem.StateCheckedTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonListItem.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonListItem.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonListItem.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonListItem.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonListItem.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonLowProfile.OverrideDefault.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonLowProfile.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonLowProfile.StateCheckedNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonLowProfile.StateCheckedPressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonLowProfile.StateCheckedTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonLowProfile.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonLowProfile.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonLowProfile.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonLowProfile.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonLowProfile.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorMini.OverrideDefault.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorMini.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorMini.StateCheckedNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorMini.StateCheckedPressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorMini.StateCheckedTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorMini.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorMini.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorMini.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorMini.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorMini.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorOverflow.OverrideDefault.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorOverflow.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorOverflow.StateCheckedNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorOverflow.StateCheckedPressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorOverflow.StateCheckedTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorOverflow.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorOverflow.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorOverflow.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorOverflow.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorOverflow.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorStack.OverrideDefault.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorStack.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorStack.StateCheckedNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorStack.StateCheckedPressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorStack.StateCheckedTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorStack.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorStack.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorStack.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorStack.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonNavigatorStack.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.OverrideDefault.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(237)))), ((int)(((byte)(250)))));
            this.kryptonPalette.ButtonStyles.ButtonStandalone.OverrideDefault.Back.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(224)))), ((int)(((byte)(239)))));
            this.kryptonPalette.ButtonStyles.ButtonStandalone.OverrideDefault.Back.ColorStyle = ComponentFactory.Krypton.Toolkit.PaletteColorStyle.Linear25;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.OverrideDefault.Border.Color1 = System.Drawing.Color.LightSteelBlue;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.OverrideDefault.Border.Color2 = System.Drawing.Color.LightSteelBlue;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.OverrideDefault.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.OverrideDefault.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateCheckedNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateCheckedPressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateCheckedTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(237)))), ((int)(((byte)(250)))));
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateCommon.Back.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(224)))), ((int)(((byte)(239)))));
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateCommon.Back.ColorStyle = ComponentFactory.Krypton.Toolkit.PaletteColorStyle.Linear25;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateCommon.Border.Color1 = System.Drawing.Color.LightSteelBlue;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateCommon.Border.Color2 = System.Drawing.Color.LightSteelBlue;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateCommon.Border.Rounding = 20;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateCommon.Border.Width = 3;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateCommon.Content.Padding = new System.Windows.Forms.Padding(-1000, -1000, -1000, -1000);
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateDisabled.Back.Color1 = System.Drawing.Color.WhiteSmoke;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateDisabled.Back.Color2 = System.Drawing.Color.WhiteSmoke;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateDisabled.Border.Color1 = System.Drawing.Color.Silver;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateDisabled.Border.Color2 = System.Drawing.Color.Silver;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateDisabled.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateDisabled.Content.ShortText.Color1 = System.Drawing.Color.Silver;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateDisabled.Content.ShortText.Color2 = System.Drawing.Color.Silver;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateTracking.Border.Color1 = System.Drawing.Color.LightSlateGray;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateTracking.Border.Color2 = System.Drawing.Color.LightSlateGray;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateTracking.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this.kryptonPalette.ButtonStyles.ButtonStandalone.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.CalendarDay.OverrideBolded.Content.Image.Transparency = -1;
            this.kryptonPalette.CalendarDay.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.CalendarDay.OverrideToday.Content.Image.Transparency = -1;
            this.kryptonPalette.CalendarDay.StateCheckedNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.CalendarDay.StateCheckedPressed.Content.Image.Transparency = -1;
            this.kryptonPalette.CalendarDay.StateCheckedTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.CalendarDay.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.CalendarDay.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.CalendarDay.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.CalendarDay.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.CalendarDay.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.Common.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.Common.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.Common.StateOthers.Content.Image.Transparency = -1;
            this.kryptonPalette.ContextMenu.StateChecked.ItemImage.Content.Image.Transparency = -1;
            this.kryptonPalette.ContextMenu.StateCommon.Heading.Content.Image.Transparency = -1;
            this.kryptonPalette.ContextMenu.StateCommon.ItemImage.Content.Image.Transparency = -1;
            this.kryptonPalette.ContextMenu.StateDisabled.ItemImage.Content.Image.Transparency = -1;
            this.kryptonPalette.ContextMenu.StateNormal.ItemImage.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderCalendar.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderCalendar.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderCalendar.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderCommon.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderCommon.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderCommon.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderCustom1.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderCustom1.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderCustom1.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderCustom2.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderCustom2.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderCustom2.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderDockActive.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderDockActive.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderDockActive.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderDockInactive.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderDockInactive.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderDockInactive.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderForm.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderForm.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderForm.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderPrimary.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderPrimary.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderPrimary.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderSecondary.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderSecondary.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.HeaderStyles.HeaderSecondary.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.InputControlStyles.InputControlCommon.StateActive.Content.Image.Transparency = -1;
            this.kryptonPalette.InputControlStyles.InputControlCommon.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.InputControlStyles.InputControlCommon.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.InputControlStyles.InputControlCommon.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.InputControlStyles.InputControlCustom1.StateActive.Content.Image.Transparency = -1;
            this.kryptonPalette.InputControlStyles.InputControlCustom1.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.InputControlStyles.InputControlCustom1.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.InputControlStyles.InputControlCustom1.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.InputControlStyles.InputControlRibbon.StateActive.Content.Image.Transparency = -1;
            this.kryptonPalette.InputControlStyles.InputControlRibbon.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.InputControlStyles.InputControlRibbon.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.InputControlStyles.InputControlRibbon.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.InputControlStyles.InputControlStandalone.StateActive.Content.Image.Transparency = -1;
            this.kryptonPalette.InputControlStyles.InputControlStandalone.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.InputControlStyles.InputControlStandalone.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.InputControlStyles.InputControlStandalone.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelBoldControl.OverrideFocus.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelBoldControl.OverrideNotVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelBoldControl.OverridePressed.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelBoldControl.OverrideVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelBoldControl.StateCommon.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelBoldControl.StateDisabled.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelBoldControl.StateNormal.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelBoldPanel.OverrideFocus.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelBoldPanel.OverrideNotVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelBoldPanel.OverridePressed.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelBoldPanel.OverrideVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelBoldPanel.StateCommon.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelBoldPanel.StateDisabled.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelBoldPanel.StateNormal.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCaptionPanel.OverrideFocus.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCaptionPanel.OverrideNotVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCaptionPanel.OverridePressed.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCaptionPanel.OverrideVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCaptionPanel.StateCommon.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCaptionPanel.StateDisabled.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCaptionPanel.StateNormal.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCommon.OverrideFocus.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCommon.OverrideNotVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCommon.OverridePressed.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCommon.OverrideVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCommon.StateCommon.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCommon.StateDisabled.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCommon.StateNormal.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCustom1.OverrideFocus.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCustom1.OverrideNotVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCustom1.OverridePressed.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCustom1.OverrideVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCustom1.StateCommon.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCustom1.StateDisabled.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCustom1.StateNormal.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCustom2.OverrideFocus.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCustom2.OverrideNotVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCustom2.OverridePressed.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCustom2.OverrideVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCustom2.StateCommon.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCustom2.StateDisabled.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCustom2.StateNormal.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCustom3.OverrideFocus.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCustom3.OverrideNotVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCustom3.OverridePressed.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCustom3.OverrideVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCustom3.StateCommon.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCustom3.StateDisabled.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelCustom3.StateNormal.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelItalicControl.OverrideFocus.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelItalicControl.OverrideNotVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelItalicControl.OverridePressed.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelItalicControl.OverrideVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelItalicControl.StateCommon.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelItalicControl.StateDisabled.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelItalicControl.StateNormal.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelItalicPanel.OverrideFocus.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelItalicPanel.OverrideNotVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelItalicPanel.OverridePressed.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelItalicPanel.OverrideVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelItalicPanel.StateCommon.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelItalicPanel.StateDisabled.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelItalicPanel.StateNormal.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelKeyTip.OverrideFocus.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelKeyTip.OverrideNotVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelKeyTip.OverridePressed.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelKeyTip.OverrideVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelKeyTip.StateCommon.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelKeyTip.StateDisabled.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelKeyTip.StateNormal.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelNormalControl.OverrideFocus.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelNormalControl.OverrideNotVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelNormalControl.OverridePressed.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelNormalControl.OverrideVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelNormalControl.StateCommon.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelNormalControl.StateDisabled.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelNormalControl.StateNormal.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelNormalPanel.OverrideFocus.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelNormalPanel.OverrideNotVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelNormalPanel.OverridePressed.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelNormalPanel.OverrideVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelNormalPanel.StateCommon.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelNormalPanel.StateDisabled.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelNormalPanel.StateNormal.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelSuperTip.OverrideFocus.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelSuperTip.OverrideNotVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelSuperTip.OverridePressed.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelSuperTip.OverrideVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelSuperTip.StateCommon.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelSuperTip.StateDisabled.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelSuperTip.StateNormal.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelTitleControl.OverrideFocus.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelTitleControl.OverrideNotVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelTitleControl.OverridePressed.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelTitleControl.OverrideVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelTitleControl.StateCommon.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelTitleControl.StateDisabled.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelTitleControl.StateNormal.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelTitlePanel.OverrideFocus.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelTitlePanel.OverrideNotVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelTitlePanel.OverridePressed.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelTitlePanel.OverrideVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelTitlePanel.StateCommon.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelTitlePanel.StateDisabled.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelTitlePanel.StateNormal.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelToolTip.OverrideFocus.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelToolTip.OverrideNotVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelToolTip.OverridePressed.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelToolTip.OverrideVisited.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelToolTip.StateCommon.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelToolTip.StateDisabled.Image.Transparency = -1;
            this.kryptonPalette.LabelStyles.LabelToolTip.StateNormal.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCommon.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCommon.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCommon.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCommon.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCommon.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCommon.StateSelected.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCommon.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCustom1.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCustom1.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCustom1.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCustom1.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCustom1.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCustom1.StateSelected.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCustom1.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCustom2.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCustom2.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCustom2.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCustom2.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCustom2.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCustom2.StateSelected.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCustom2.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCustom3.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCustom3.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCustom3.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCustom3.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCustom3.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCustom3.StateSelected.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabCustom3.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabDock.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabDock.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabDock.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabDock.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabDock.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabDock.StateSelected.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabDock.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabDockAutoHidden.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabDockAutoHidden.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabDockAutoHidden.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabDockAutoHidden.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabDockAutoHidden.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabDockAutoHidden.StateSelected.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabDockAutoHidden.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabHighProfile.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabHighProfile.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabHighProfile.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabHighProfile.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabHighProfile.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabHighProfile.StateSelected.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabHighProfile.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabLowProfile.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabLowProfile.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabLowProfile.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabLowProfile.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabLowProfile.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabLowProfile.StateSelected.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabLowProfile.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabOneNote.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabOneNote.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabOneNote.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabOneNote.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabOneNote.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabOneNote.StateSelected.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabOneNote.StateTracking.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabStandardProfile.OverrideFocus.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabStandardProfile.StateCommon.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabStandardProfile.StateDisabled.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabStandardProfile.StateNormal.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabStandardProfile.StatePressed.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabStandardProfile.StateSelected.Content.Image.Transparency = -1;
            this.kryptonPalette.TabStyles.TabStandardProfile.StateTracking.Content.Image.Transparency = -1;
            // 
            // callAlertButton
            // 
            this.pttTableLayout.SetColumnSpan(this.callAlertButton, 2);
            this.callAlertButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.callAlertButton.Location = new System.Drawing.Point(56, 124);
            this.callAlertButton.Margin = new System.Windows.Forms.Padding(4);
            this.callAlertButton.Name = "callAlertButton";
            this.callAlertButton.OverrideDefault.Content.Image.Transparency = -1;
            this.callAlertButton.OverrideFocus.Content.Image.Transparency = -1;
            this.callAlertButton.Palette = this.kryptonPalette;
            this.callAlertButton.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Custom;
            this.callAlertButton.Size = new System.Drawing.Size(216, 53);
            this.callAlertButton.StateCommon.Content.Image.Transparency = -1;
            this.callAlertButton.StateDisabled.Content.Image.Transparency = -1;
            this.callAlertButton.StateNormal.Content.Image.Transparency = -1;
            this.callAlertButton.StatePressed.Content.Image.Transparency = -1;
            this.callAlertButton.StateTracking.Content.Image.Transparency = -1;
            this.callAlertButton.TabIndex = 3;
            this.callAlertButton.Values.Text = "Call Alert";
            this.callAlertButton.Click += new System.EventHandler(this.callAlertButton_Click);
            // 
            // intercomButton
            // 
            this.intercomButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.intercomButton.Location = new System.Drawing.Point(56, 185);
            this.intercomButton.Margin = new System.Windows.Forms.Padding(4);
            this.intercomButton.Name = "intercomButton";
            this.intercomButton.OverrideDefault.Content.Image.Transparency = -1;
            this.intercomButton.OverrideFocus.Content.Image.Transparency = -1;
            this.intercomButton.Palette = this.kryptonPalette;
            this.intercomButton.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Custom;
            this.intercomButton.Size = new System.Drawing.Size(104, 54);
            this.intercomButton.StateCommon.Content.Image.Transparency = -1;
            this.intercomButton.StateDisabled.Content.Image.Transparency = -1;
            this.intercomButton.StateNormal.Content.Image.Transparency = -1;
            this.intercomButton.StatePressed.Content.Image.Transparency = -1;
            this.intercomButton.StateTracking.Content.Image.Transparency = -1;
            this.intercomButton.TabIndex = 4;
            this.intercomButton.Values.Text = "Intercom";
            this.intercomButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.intercomButton_MouseDown);
            this.intercomButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.intercomButton_MouseUp);
            // 
            // replayButton
            // 
            this.replayButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.replayButton.Location = new System.Drawing.Point(168, 185);
            this.replayButton.Margin = new System.Windows.Forms.Padding(4);
            this.replayButton.Name = "replayButton";
            this.replayButton.OverrideDefault.Content.Image.Transparency = -1;
            this.replayButton.OverrideFocus.Content.Image.Transparency = -1;
            this.replayButton.Palette = this.kryptonPalette;
            this.replayButton.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Custom;
            this.replayButton.Size = new System.Drawing.Size(104, 54);
            this.replayButton.StateCommon.Content.Image.Transparency = -1;
            this.replayButton.StateDisabled.Content.Image.Transparency = -1;
            this.replayButton.StateNormal.Content.Image.Transparency = -1;
            this.replayButton.StatePressed.Content.Image.Transparency = -1;
            this.replayButton.StateTracking.Content.Image.Transparency = -1;
            this.replayButton.TabIndex = 5;
            this.replayButton.Values.Text = "Replay";
            this.replayButton.Click += new System.EventHandler(this.replayButton_Click);
            // 
            // micVUMeter
            // 
            this.micVUMeter.BackColor = System.Drawing.Color.Transparent;
            this.micVUMeter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.micVUMeter.Location = new System.Drawing.Point(5, 43);
            this.micVUMeter.Margin = new System.Windows.Forms.Padding(5);
            this.micVUMeter.Name = "micVUMeter";
            this.pttTableLayout.SetRowSpan(this.micVUMeter, 3);
            this.micVUMeter.SampleRate = 8000;
            this.micVUMeter.Size = new System.Drawing.Size(42, 195);
            this.micVUMeter.TabIndex = 36;
            // 
            // statusPanel
            // 
            this.statusPanel.Controls.Add(this.speakerVolume);
            this.statusPanel.Controls.Add(this.micVolume);
            this.statusPanel.Controls.Add(this.timeLabel);
            this.statusPanel.Controls.Add(this.statusLabel);
            this.statusPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.statusPanel.Location = new System.Drawing.Point(0, 273);
            this.statusPanel.Margin = new System.Windows.Forms.Padding(4);
            this.statusPanel.Name = "statusPanel";
            this.statusPanel.Size = new System.Drawing.Size(973, 33);
            this.statusPanel.StateCommon.Color1 = System.Drawing.Color.SteelBlue;
            this.statusPanel.StateCommon.ColorStyle = ComponentFactory.Krypton.Toolkit.PaletteColorStyle.OneNote;
            this.statusPanel.TabIndex = 35;
            // 
            // statusLabel
            // 
            this.statusLabel.Location = new System.Drawing.Point(16, 5);
            this.statusLabel.Margin = new System.Windows.Forms.Padding(4);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(173, 24);
            this.statusLabel.StateCommon.Image.Transparency = -1;
            this.statusLabel.StateCommon.ShortText.Color1 = System.Drawing.Color.Red;
            this.statusLabel.StateDisabled.Image.Transparency = -1;
            this.statusLabel.StateNormal.Image.Transparency = -1;
            this.statusLabel.TabIndex = 1;
            this.statusLabel.Values.Text = "Gateway not connected";
            // 
            // userComboBox
            // 
            this.pttTableLayout.SetColumnSpan(this.userComboBox, 2);
            this.userComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.userComboBox.FormattingEnabled = true;
            this.userComboBox.ItemHeight = 21;
            this.userComboBox.Items.AddRange(new object[] {
            comboBoxItem1});
            this.userComboBox.Location = new System.Drawing.Point(56, 4);
            this.userComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.userComboBox.MaxDropDownItems = 20;
            this.userComboBox.Name = "userComboBox";
            this.userComboBox.SelectedUser = ((User)(resources.GetObject("userComboBox.SelectedUser")));
            this.userComboBox.ShowClients = false;
            this.userComboBox.ShowDefaultUser = true;
            this.userComboBox.ShowOfflineRadios = true;
            this.userComboBox.ShowOnlineRadios = true;
            this.userComboBox.ShowRadioGroups = true;
            this.userComboBox.Size = new System.Drawing.Size(216, 27);
            this.userComboBox.Sorted = true;
            this.userComboBox.TabIndex = 1;
            this.userComboBox.Text = "(Default)";
            this.IndicatorToolTip.SetToolTip(this.userComboBox, "Select a user to make a private call");
            this.userComboBox.SelectedIndexChanged += new System.EventHandler(this.userComboBox_OnSelectedItemChange);
            // 
            // radioControl
            // 
            this.radioControl.BackColor = System.Drawing.Color.Transparent;
            this.radioControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radioControl.Location = new System.Drawing.Point(5, 5);
            this.radioControl.Margin = new System.Windows.Forms.Padding(5);
            this.radioControl.Name = "radioControl";
            this.radioControl.Size = new System.Drawing.Size(687, 233);
            this.radioControl.SquashHorizontally = false;
            this.radioControl.SquashVertically = false;
            this.radioControl.TabIndex = 38;
            // 
            // speakerVolume
            // 
            this.speakerVolume.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.speakerVolume.BackColor = System.Drawing.Color.Transparent;
            this.speakerVolume.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("speakerVolume.BackgroundImage")));
            this.speakerVolume.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.speakerVolume.Location = new System.Drawing.Point(816, 2);
            this.speakerVolume.Margin = new System.Windows.Forms.Padding(5);
            this.speakerVolume.MuteImage = ((System.Drawing.Image)(resources.GetObject("speakerVolume.MuteImage")));
            this.speakerVolume.Name = "speakerVolume";
            this.speakerVolume.Size = new System.Drawing.Size(33, 31);
            this.speakerVolume.TabIndex = 38;
            this.speakerVolume.TabStop = false;
            this.IndicatorToolTip.SetToolTip(this.speakerVolume, "Speaker Volume");
            this.speakerVolume.Volume = 1F;
            this.speakerVolume.OnVolumeChange += new System.Windows.Forms.MethodInvoker(this.speakerVolume_OnVolumeChange);
            // 
            // micVolume
            // 
            this.micVolume.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.micVolume.BackColor = System.Drawing.Color.Transparent;
            this.micVolume.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("micVolume.BackgroundImage")));
            this.micVolume.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.micVolume.Location = new System.Drawing.Point(771, 2);
            this.micVolume.Margin = new System.Windows.Forms.Padding(5);
            this.micVolume.MuteImage = ((System.Drawing.Image)(resources.GetObject("micVolume.MuteImage")));
            this.micVolume.Name = "micVolume";
            this.micVolume.Size = new System.Drawing.Size(33, 31);
            this.micVolume.TabIndex = 38;
            this.micVolume.TabStop = false;
            this.IndicatorToolTip.SetToolTip(this.micVolume, "Microphone Volume");
            this.micVolume.Volume = 1F;
            // 
            // TurboVUi_Solo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(973, 306);
            this.Controls.Add(this.SignalStrength);
            this.Controls.Add(this.kryptonPanel1);
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.statusPanel);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimumSize = new System.Drawing.Size(527, 235);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Name = "ObleRo_Solo";
            this.Text = "ObleRo Solo";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TurboVUi_Solo_FormClosing);
            this.Load += new System.EventHandler(this.TurboVUi_Solo_Load);
            this.Shown += new System.EventHandler(this.TurboVUi_Solo_Shown);
            this.Resize += new System.EventHandler(this.TurboVUi_Solo_Resize);
            this.HotkeyMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SignalStrength)).EndInit();
            this.SysTrayMenu.ResumeLayout(false);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.mainTableLayout.ResumeLayout(false);
            this.pttTableLayout.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.statusPanel)).EndInit();
            this.statusPanel.ResumeLayout(false);
            this.statusPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ContextMenuStrip HotkeyMenu;
        private System.Windows.Forms.ToolStripMenuItem setHotkeyToolStripMenuItem;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.PictureBox SignalStrength;
        private System.Windows.Forms.ImageList SignalStrengthImageList;
        private System.Windows.Forms.Timer GUIUpdateTimer;
        private System.Windows.Forms.ContextMenuStrip SysTrayMenu;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem centerWindowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip MenuChoices;
        private System.Windows.Forms.ToolTip IndicatorToolTip;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel timeLabel;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem connectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem radioToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem monitorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scanToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem powerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem highToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem restartRadioToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem emergencyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem channelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem activeUsersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem textMessagingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem eventHistoryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem browseHistoryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem changePasswordToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clientConfigToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem gatewayConfigToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem updateLicenseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem technicalSupportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showConsoleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem logsToolStripMenuItem;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem emergencyRevertToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem chan2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem chan3ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem chan4ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem chan5ToolStripMenuItem;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private System.Windows.Forms.TableLayoutPanel mainTableLayout;
        private System.Windows.Forms.TableLayoutPanel pttTableLayout;
        private ComponentFactory.Krypton.Toolkit.KryptonButton pttButton;
        private ComponentFactory.Krypton.Toolkit.KryptonPalette kryptonPalette;
        private ComponentFactory.Krypton.Toolkit.KryptonButton callAlertButton;
        private ComponentFactory.Krypton.Toolkit.KryptonButton intercomButton;
        private ComponentFactory.Krypton.Toolkit.KryptonButton replayButton;
        private Shared.MiniVUMeter micVUMeter;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel statusPanel;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel statusLabel;
        private ComponentFactory.Krypton.Toolkit.KryptonManager kryptonManager;
        private TurboVUi_User_Combobox userComboBox;
        private TurboVUi.RadioControl.RadioControl radioControl;
        private VolumeCtrl speakerVolume;
        private MicVolumeCtrlWrapper micVolume;
    }
}
