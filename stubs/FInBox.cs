// Stand-in for the f_in_box library's Global class, which tells whether Flash Player is installed.
// Flash Player can't be had here; the stand-in player (AxShockwaveFlash.cs) is built into QuaraNia,
// so it is always installed and has QuaraNia's own version.
using System;

namespace f_in_box__lib
{
	public static class Global
	{
		public static bool IsFlashInstalled
		{
			get { return true; }
		}

		public static Version InstalledFlashVersion
		{
			get { return typeof(Global).Assembly.GetName().Version; }
		}
	}
}
