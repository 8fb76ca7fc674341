/*
 * Wraps one Flash player control as a reusable test window that is either idle or busy.
 * startPlaying records the URL and a stop time and marks the window busy, while the caller stores
 * the client socket through setSocket. Once the stop time passes, computeResult queries the player
 * through the ExternalInterface proxy and sets a result code and message, and initialize resets
 * the player and returns the window to idle.
 */
using System;
using System.Net.Sockets;
using System.ComponentModel;
using System.Windows.Forms;
using Flash.External;
using System.Configuration;

using net.quarania.model;
using net.quarania.utils;

using net.quarania.service;

namespace net.quarania
{
	public partial class SwfForm : System.Windows.Forms.Form
	{
		public static int STATUS_IDLE = 0;
		public static int STATUS_BUSY = 1;

		private int status = STATUS_IDLE;
		/// <summary>
		/// Starts at construction time, so a fresh window already counts as complete; callers check
		/// idle first.
		/// </summary>
		private DateTime timeToStop = DateTime.Now;

		private Socket socket = null; 
		private ExternalInterfaceProxy proxy = null;
		
		private string url = null;
		private int resultCode;
		private string resultMessage = null;

		public int Status
		{
			get
			{
				return this.status;
			}
		}

		public DateTime TimeToStop
		{
			get
			{
				return this.timeToStop;
			}
		}

		public string Url
		{
			get
			{
				return this.url;
			}
		}

		public int ResultCode
		{
			get
			{
				return this.resultCode;
			}
		}

		public string ResultMessage
		{
			get
			{
				return this.resultMessage;
			}
		}

		public SwfForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The proxy wraps the control so SwfUtility can call into the loaded movie, which
			// comes from the configured SWF path.
			this.proxy = new ExternalInterfaceProxy(this.axShockwaveFlash1);

			this.axShockwaveFlash1.LoadMovie(0, ConfigurationSettings.AppSettings[Constants.CONFIG_SWF_PATH]);
		}

		/// <summary>
		/// Resets the player and the result fields, with resultCode -1 meaning no result yet.
		/// </summary>
		public void initialize()
		{
			SwfUtility.reinitialize(this.proxy);
			this.status = STATUS_IDLE;
			this.resultMessage = null;
			this.resultCode = -1;
			this.socket = null;
		}

		/// <summary>
		/// A user close is turned into a minimize, so pooled windows survive; other close reasons
		/// go through.
		/// </summary>
		private void SwfForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				this.WindowState = FormWindowState.Minimized;
			}
		}

		public bool isTestFormIdle()
		{
			return (this.status == STATUS_IDLE);
		}

		public bool isTestFormComplete()
		{
			return (DateTime.Now > this.timeToStop);
		}

		public bool isTestFormInitialized()
		{
			return (SwfUtility.ping(proxy).Equals("OK"));
		}

		/// <summary>
		/// An idle window keeps its previous result; a playing player outranks a completed one, and
		/// anything else is reported as a server error with the player state.
		/// </summary>
		public void computeResult()
		{
			if (this.status == STATUS_IDLE)
			{
				return;
			}

			string state = SwfUtility.getVideoState(this.proxy);
			string isPlaying = SwfUtility.isPlaying(this.proxy);
			string isComplete = SwfUtility.isComplete(this.proxy);
			string totalTime = SwfUtility.getTotalTime(this.proxy);

			if (isPlaying.Equals("y"))
			{
				this.resultCode = Constants.HTTP_RESPONSE_CODE_OK;
				this.resultMessage = Constants.HTTP_RESPONSE_MESSAGE_OK + " Flash media is still playing OK.";
				if (totalTime != null && totalTime.Trim().Length > 0)
				{
					this.resultMessage += " Media length : " + totalTime + "s.";
				}
			}
			else if (isComplete.Equals("y"))
			{
				this.resultCode = Constants.HTTP_RESPONSE_CODE_OK;
				this.resultMessage = Constants.HTTP_RESPONSE_MESSAGE_OK + " Flash media playback completed.";
				if (totalTime != null && totalTime.Trim().Length > 0)
				{
					this.resultMessage += " Media length : " + totalTime + "s.";
				}
			}
			else
			{
				this.resultCode = Constants.HTTP_RESPONSE_CODE_SERVER_ERROR;
				this.resultMessage = Constants.HTTP_RESPONSE_MESSAGE_SERVER_ERROR + " Not playing. Player state: " + state + ".";
			}
		}

		/// <summary>
		/// For example, a testDuration of 30 sets the stop time 30 seconds from now.
		/// </summary>
		public string startPlaying(string url, int testDuration, bool mute)
		{
			this.url = url;
			this.timeToStop = DateTime.Now.AddSeconds(testDuration);
			this.status = STATUS_BUSY;

			return SwfUtility.startPlaying(this.proxy, url, testDuration, mute);
		}

		public string stopPlaying()
		{
			return SwfUtility.stopPlaying(this.proxy);
		}

		public Socket getSocket()
		{
			return this.socket;
		}

		public void setSocket(ref Socket socket)
		{
			this.socket = socket;
		}
	}
}
