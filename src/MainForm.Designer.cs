#pragma warning disable 1591

namespace net.quarania
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem viewLogsToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutQuaraNiaToolStripMenuItem;
		private System.Net.Sockets.TcpListener tcpListener;
		private System.Windows.Forms.Timer initializeTimer;
		private System.Windows.Forms.Timer socketTimer;
		private System.Windows.Forms.Timer testCompleteTimer;
		private net.quarania.model.License license;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.viewLogsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.aboutQuaraNiaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = "QuaraNia";
			this.notifyIcon1.Visible = true;
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																								this.viewLogsToolStripMenuItem,
																								this.toolStripSeparator1,
																								this.aboutQuaraNiaToolStripMenuItem,
																								this.exitToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(177, 76);
			// 
			// viewLogsToolStripMenuItem
			// 
			this.viewLogsToolStripMenuItem.Image = global::net.quarania.Properties.Resources.Gif_History;
			this.viewLogsToolStripMenuItem.Name = "viewLogsToolStripMenuItem";
			this.viewLogsToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
			this.viewLogsToolStripMenuItem.Text = "View &Logs";
			this.viewLogsToolStripMenuItem.Click += new System.EventHandler(this.viewLogsToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(173, 6);
			// 
			// aboutQuaraNiaToolStripMenuItem
			// 
			this.aboutQuaraNiaToolStripMenuItem.Image = global::net.quarania.Properties.Resources.Gif_Info;
			this.aboutQuaraNiaToolStripMenuItem.Name = "aboutQuaraNiaToolStripMenuItem";
			this.aboutQuaraNiaToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
			this.aboutQuaraNiaToolStripMenuItem.Text = "&About QuaraNia";
			this.aboutQuaraNiaToolStripMenuItem.Click += new System.EventHandler(this.aboutQuaraNiaToolStripMenuItem_Click);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Image = global::net.quarania.Properties.Resources.Gif_Exit;
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
			this.exitToolStripMenuItem.Text = "E&xit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(144, 57);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MainForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		public net.quarania.model.License License
		{
			get
			{
				return this.license;
			}
			set
			{
				this.license = value;
			}
		}
	}
}

#pragma warning restore 1591
