using System.Drawing;
using System.Windows.Forms;

namespace net.quarania
{
	// The page Program shows when license.dat is missing, unreadable or out of date.
	public class NoLicenseForm : System.Windows.Forms.Form
	{
		public NoLicenseForm()
		{
			this.Text = "QuaraNia - No License";
			this.ClientSize = new Size(400, 120);
			this.Controls.Add(new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter,
				Text = "No valid license was found for QuaraNia.\r\nPlease place the license.dat issued to you beside QuaraNia.exe and start QuaraNia again." });
		}
	}
}
