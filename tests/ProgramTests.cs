/*
 * Runs the program's entry point and its standalone forms on their own STA threads and checks them
 * from the test thread. Each window is found by polling Application.OpenForms for its type name
 * and is closed through Invoke, because it belongs to the other thread. Licences are built from
 * XML with times set relative to now.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using net.quarania;
using net.quarania.utils;
using Xunit;

public class ProgramTests
{
	// Runs Program.Main as QuaraNia.exe does, waits for the window it opens and closes it.
	private static void StartShowsNoLicenseWindow()
	{
		Thread thread;
		RunningMainForm.OnNewStaThread(() => 0, out thread, _ => typeof(MainForm).Assembly.EntryPoint.Invoke(null, null));
		Form window = null;
		RunningMainForm.WaitFor(() => (window = RunningMainForm.FindForm("NoLicenseForm")) != null, "No no-licence window was shown");
		window.Invoke((MethodInvoker)window.Close);
		// The ten-second join expects Main to return once its only window has closed.
		Assert.True(thread.Join(10000));
	}

	[Fact]
	public void StartWithoutLicenseFileOrWithCorruptOneShowsNoLicenseWindow()
	{
		File.Delete(Constants.LICENSE_FILENAME);
		StartShowsNoLicenseWindow();
		Assert.Contains("Starting QuaraNia", RunningMainForm.ReadLog());

		// This second case has a licence file present that cannot be read as a licence.
		File.WriteAllText(Constants.LICENSE_FILENAME, "not an encrypted license");
		try
		{
			StartShowsNoLicenseWindow();
		}
		finally
		{
			File.Delete(Constants.LICENSE_FILENAME);
		}
	}

	[Fact]
	public void LicenseIsValidOnlyBetweenItsStartAndExpiryTimes()
	{
		// NewLicense starts a licence daysLeft−60 days from now and ends it daysLeft days from
		// now. For 30 that gives a start 30 days ago and an expiry 30 days ahead, so it is valid.
		// For −1 it expired yesterday, and for 90 it only starts in 30 days.
		Assert.True(RunningMainForm.NewLicense("FULL", 30).isValid());
		Assert.False(RunningMainForm.NewLicense("FULL", -1).isValid());
		Assert.False(RunningMainForm.NewLicense("FULL", 90).isValid());
	}

	[Fact]
	public void SwfNotFoundFormOpensAsDialogNamingTheSetting()
	{
		Thread thread;
		DialogResult result = DialogResult.None;
		SwfNotFoundForm dialog = RunningMainForm.OnNewStaThread(() => new SwfNotFoundForm(), out thread, f => result = f.ShowDialog());
		// OnNewStaThread returns as soon as the dialog is constructed, before ShowDialog runs, so
		// the test waits until it is actually shown.
		RunningMainForm.WaitFor(() => dialog.IsHandleCreated && dialog.Visible, "The dialog was not shown");
		string text = (string)dialog.Invoke((Func<string>)(() => dialog.Controls[0].Text));
		Assert.Contains("SwfPath", text);
		Assert.Contains("QuaraNia.exe.config", text);
		dialog.Invoke((MethodInvoker)dialog.Close);
		Assert.True(thread.Join(10000));
		// A modal dialog closed by Close, with no DialogResult set, reports Cancel.
		Assert.Equal(DialogResult.Cancel, result);
	}
}
