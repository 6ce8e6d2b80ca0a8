/*
 * Lays out one picture box filling the whole control and routes its mouse-down, double-click,
 * enter and leave events to the VolumeCtrl handlers.
 */
namespace TurboVUi
{
    	partial class VolumeCtrl
	{
		private global::System.ComponentModel.IContainer components;
		private global::System.Windows.Forms.PictureBox pictureBox;
		protected override void Dispose(global::System.Boolean disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.pictureBox = new global::System.Windows.Forms.PictureBox();
			((global::System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			this.pictureBox.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.pictureBox.Location = new global::System.Drawing.Point(0, 0);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new global::System.Drawing.Size(79, 72);
			this.pictureBox.TabIndex = 0;
			this.pictureBox.TabStop = false;
			this.pictureBox.DoubleClick += new global::System.EventHandler(this.pictureBox_DoubleClick);
			this.pictureBox.MouseDown += new global::System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseDown);
			this.pictureBox.MouseEnter += new global::System.EventHandler(this.pictureBox_MouseEnter);
			this.pictureBox.MouseLeave += new global::System.EventHandler(this.pictureBox_MouseLeave);
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = global::System.Drawing.Color.Transparent;
			this.BackgroundImageLayout = global::System.Windows.Forms.ImageLayout.Zoom;
			this.Controls.Add(this.pictureBox);
			this.DoubleBuffered = true;
			this.Name = "VolumeCtrl";
			this.Size = new global::System.Drawing.Size(79, 72);
			((global::System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);
		}
    }
}
