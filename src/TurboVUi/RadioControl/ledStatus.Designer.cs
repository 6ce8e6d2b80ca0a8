/*
 * Creates a 300 ms timer that runs from construction and belongs to the components container, so
 * Dispose stops it, and hooks the Tick and Paint handlers.
 */
namespace TurboVUi.RadioControl
{
    	partial class ledStatus
	{
		private global::System.ComponentModel.IContainer components;
		private global::System.Windows.Forms.Timer timer;
		protected override void Dispose(global::System.Boolean disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			this.timer = new global::System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			this.timer.Enabled = true;
			this.timer.Interval = 300;
			this.timer.Tick += new global::System.EventHandler(this.timer_Tick);
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = global::System.Drawing.Color.Transparent;
			this.DoubleBuffered = true;
			this.Name = "ledStatus";
			this.Size = new global::System.Drawing.Size(160, 212);
			this.Paint += new global::System.Windows.Forms.PaintEventHandler(this.ledStatus_Paint);
			this.ResumeLayout(false);
		}
    }
}
