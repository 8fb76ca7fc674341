using System.Drawing;
using System.Windows.Forms;

namespace net.quarania
{
	// The dialog Program shows when the file that SwfPath names is not found.
	public class SwfNotFoundForm : System.Windows.Forms.Form
	{
		public SwfNotFoundForm()
		{
			this.Text = "QuaraNia - Player Movie Not Found";
			this.ClientSize = new Size(400, 120);
			this.Controls.Add(new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter,
				Text = "The player movie was not found.\r\nPlease set SwfPath in QuaraNia.exe.config to its location and start QuaraNia again." });
		}
	}
}
