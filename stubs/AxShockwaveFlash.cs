// Stand-in for the Flash Player ActiveX control (AxShockwaveFlashObjects.AxShockwaveFlash) running
// QuaraNia's player movie. Flash Player can't be had and Mono has no ActiveX, so this plain control
// answers the movie's callbacks itself: it reads the stream at the URL it is given with
// System.Net.WebRequest (file: and http: URLs) on a background thread, and decodes no media.
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace AxShockwaveFlashObjects
{
	public class AxShockwaveFlash : Control, ISupportInitialize
	{
		private volatile bool movieLoaded;
		private volatile Playback playback = new Playback();

		public AxHost.State OcxState { get; set; }

		public void BeginInit() { }

		public void EndInit() { }

		public void LoadMovie(int layer, string path)
		{
			this.movieLoaded = File.Exists(path);
		}

		internal string CallFunction(string functionName, object[] arguments)
		{
			Playback current = this.playback;
			switch (functionName)
			{
				case "ping": return this.movieLoaded ? "OK" : "";
				case "startPlaying":
					current.Stop();
					this.playback = current = new Playback();
					current.Start((string)arguments[0]);
					return current.State;
				case "isPlaying": return current.Reading ? "y" : "n";
				case "isComplete": return current.Complete ? "y" : "n";
				case "isConnectionError": return current.State == "connectionError" ? "y" : "n";
				case "getVideoState": return current.State;
				case "getTotalTime": return "";
				case "stopPlaying":
					current.Stop();
					return current.State;
				case "reInitialize":
					current.Stop();
					this.playback = current = new Playback();
					return current.State;
			}
			throw new ArgumentException("The player movie has no callback " + functionName);
		}

		// One stream read from its start until its end, a failure or Stop.
		private class Playback
		{
			private readonly object sync = new object();
			private WebRequest request;
			private bool stopped;

			public volatile string State = "disconnected";
			public volatile bool Reading;
			public volatile bool Complete;

			public void Start(string url)
			{
				this.State = "loading";
				this.Reading = true;
				Thread thread = new Thread(delegate () { Read(url); });
				thread.IsBackground = true;
				thread.Start();
			}

			public void Stop()
			{
				lock (this.sync)
				{
					this.stopped = true;
					this.Reading = false;
					this.State = "stopped";
					if (this.request != null)
					{
						this.request.Abort();
					}
				}
			}

			private void Read(string url)
			{
				try
				{
					lock (this.sync)
					{
						if (this.stopped) return;
						this.request = WebRequest.Create(url);
					}
					using (WebResponse response = this.request.GetResponse())
					using (Stream stream = response.GetResponseStream())
					{
						byte[] buffer = new byte[8192];
						while (stream.Read(buffer, 0, buffer.Length) > 0)
						{
							Set("playing", true, false);
						}
					}
					Set("stopped", false, true);
				}
				catch (Exception)
				{
					Set("connectionError", false, false);
				}
			}

			private void Set(string state, bool reading, bool complete)
			{
				lock (this.sync)
				{
					if (this.stopped) return;
					this.State = state;
					this.Reading = reading;
					this.Complete = complete;
				}
			}
		}
	}
}
