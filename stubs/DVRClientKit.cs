// Stand-in for the DVR Client Kit ActiveX controls, which can't run here: only the members that
// the program calls. It answers for the servers and cameras listed in the text file that the
// environment variable DVRKIT_SERVERS names (stubs/servers.txt shows the format), read when a
// server connects. Like the real control, it raises its events from the UI thread's message loop
// after the call that causes them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace DVRClientKitModule {
	public interface ICkServer {
		string Host { get; set; }
		string UserName { get; set; }
		string UserPassword { get; set; }
		void Connect();
		void Disconnect();
		DateTime GetServerUTCTime();
		DateTime ConvertUTCTimeToServerTime(DateTime utcTime);
		Object GetMediaDevices();
	}

	public interface ICkMediaDevice {
		string Title { get; }
		bool Enabled { get; }
		bool RecordingEnabled { get; }
		ICkStoredStream GetLastStoredStream();
		void StartLiveView();
		void StopLiveView();
	}

	public interface ICkStoredStream {
		void GetBoundaries(out DateTime start, out DateTime end);
	}

	public static class CLocalizationManager {
		/// <summary>
		/// The number on the "locale" line of the servers file; -1 without one.
		/// </summary>
		public static int GetLocale() {
			foreach(string[] line in ServersFile.Read()) {
				if(line[0] == "locale") {
					return ServersFile.Number(line[1]);
				}
			}
			return -1;
		}
	}

	/// <summary>
	/// Lines of the servers file split at '|': "server | host | user | password | marks...",
	/// "camera | title | marks..." and "locale | number". Blank lines and '#' lines are skipped.
	/// </summary>
	internal static class ServersFile {
		internal const long CANNOT_CONNECT = -2128216060L;
		internal const long AUTHENTIFICATION_ERROR = -2128216062L;
		internal const long TOO_BUSY = -2130313190L;
		internal const int NO_VIDEO = -2128216040;

		internal static List<string[]> Read() {
			List<string[]> lines = new List<string[]>();
			string path = Environment.GetEnvironmentVariable("DVRKIT_SERVERS");
			if(string.IsNullOrEmpty(path)) {
				return lines;
			}
			foreach(string text in File.ReadAllLines(path)) {
				if(text.Trim() != "" && !text.TrimStart().StartsWith("#")) {
					string[] fields = text.Split('|');
					for(int i = 0; i < fields.Length; i++) {
						fields[i] = fields[i].Trim();
					}
					lines.Add(fields);
				}
			}
			return lines;
		}

		internal static bool Has(string[] fields, int from, string mark) {
			return Value(fields, from, mark) != null;
		}

		/// <summary>
		/// "" for a plain mark such as "busy", the rest for one such as "offset 60", else null.
		/// </summary>
		internal static string Value(string[] fields, int from, string mark) {
			for(int i = from; i < fields.Length; i++) {
				if(fields[i] == mark || fields[i].StartsWith(mark + " ")) {
					return fields[i].Substring(mark.Length).Trim();
				}
			}
			return null;
		}

		internal static int Number(string text) {
			return int.Parse(text, CultureInfo.InvariantCulture);
		}
	}

	internal class StubServer : ICkServer {
		internal AxDVRClientKitModule.AxCDVRClientKit kit;
		internal bool connected;
		internal bool removed;
		private string[] fields;
		private StubCamera[] cameras = new StubCamera[0];

		public string Host { get; set; }
		public string UserName { get; set; }
		public string UserPassword { get; set; }

		internal StubServer(AxDVRClientKitModule.AxCDVRClientKit kit) {
			this.kit = kit;
		}

		public void Connect() {
			long status = ServersFile.CANNOT_CONNECT;
			bool mine = false;
			List<StubCamera> found = new List<StubCamera>();
			foreach(string[] line in ServersFile.Read()) {
				if(line[0] == "server") {
					mine = string.Equals(line[1], Host, StringComparison.OrdinalIgnoreCase);
					if(mine) {
						fields = line;
						if(line[2] != UserName || line[3] != UserPassword) {
							status = ServersFile.AUTHENTIFICATION_ERROR;
						} else {
							status = ServersFile.Has(line, 4, "busy") ? ServersFile.TOO_BUSY : 0;
						}
					}
				} else if(line[0] == "camera" && mine) {
					found.Add(new StubCamera(this, line));
				}
			}
			cameras = found.ToArray();
			connected = status == 0;
			kit.PostConnected(this, status);
			if(!connected) {
				kit.PostDisconnected(this, status);
			}
		}

		public void Disconnect() {
			if(connected) {
				Stop();
				kit.PostDisconnected(this, 0);
			}
		}

		internal void Stop() {
			connected = false;
			foreach(StubCamera camera in cameras) {
				camera.live = false;
			}
		}

		public DateTime GetServerUTCTime() {
			return ServersFile.Has(fields, 4, "notime") ? default(DateTime) : DateTime.UtcNow;
		}

		public DateTime ConvertUTCTimeToServerTime(DateTime utcTime) {
			string offset = ServersFile.Value(fields, 4, "offset");
			return offset != null ? utcTime.AddMinutes(ServersFile.Number(offset)) : utcTime;
		}

		public Object GetMediaDevices() {
			return cameras;
		}
	}

	/// <summary>
	/// A camera, which also stands for its last stored stream.
	/// </summary>
	internal class StubCamera : ICkMediaDevice, ICkStoredStream {
		internal bool live;
		private StubServer server;
		private string[] fields;

		internal StubCamera(StubServer server, string[] fields) {
			this.server = server;
			this.fields = fields;
		}

		public string Title { get { return fields[1]; } }
		public bool Enabled { get { return ServersFile.Has(fields, 2, "enabled"); } }
		public bool RecordingEnabled { get { return ServersFile.Has(fields, 2, "recording"); } }

		public ICkStoredStream GetLastStoredStream() {
			return ServersFile.Has(fields, 2, "none") ? null : this;
		}

		/// <summary>
		/// UTC boundaries of an hour-long recording that ended "ended N" minutes ago, or in 1999
		/// for "old".
		/// </summary>
		public void GetBoundaries(out DateTime start, out DateTime end) {
			string ended = ServersFile.Value(fields, 2, "ended");
			if(ServersFile.Has(fields, 2, "old")) {
				end = new DateTime(1999, 12, 31, 0, 0, 0, DateTimeKind.Utc);
			} else {
				end = DateTime.UtcNow.AddMinutes(-(ended != null ? ServersFile.Number(ended) : 0));
			}
			start = end.AddHours(-1);
		}

		/// <summary>
		/// "frame" sends one sample, "error CODE" a notification, and no mark nothing at all.
		/// </summary>
		public void StartLiveView() {
			live = server.connected;
			string error = ServersFile.Value(fields, 2, "error");
			if(live && ServersFile.Has(fields, 2, "frame")) {
				server.kit.PostSample(server, this);
			} else if(live && error != null) {
				server.kit.PostNotification(server, this, ServersFile.Number(error));
			}
		}

		public void StopLiveView() {
			live = false;
		}
	}
}

namespace AxDVRClientKitModule {
	using DVRClientKitModule;

	public delegate void _DVRClientKitEvents_OnServerConnectedEventHandler(Object sender, _DVRClientKitEvents_OnServerConnectedEvent e);
	public delegate void _DVRClientKitEvents_OnServerDisconnectedEventHandler(Object sender, _DVRClientKitEvents_OnServerDisconnectedEvent e);
	public delegate void _DVRClientKitEvents_OnNotificationEventHandler(Object sender, _DVRClientKitEvents_OnNotificationEvent e);
	public delegate void _DVRClientKitEvents_OnSampleEventHandler(Object sender, _DVRClientKitEvents_OnSampleEvent e);

	public class _DVRClientKitEvents_OnServerConnectedEvent {
		public ICkServer pServer;
		public long nStatus;
	}

	public class _DVRClientKitEvents_OnServerDisconnectedEvent {
		public ICkServer pServer;
		public long nConnectionResult;
	}

	public class _DVRClientKitEvents_OnNotificationEvent {
		public ICkMediaDevice pCkMediaDevice;
		public int nCode;
	}

	public class _DVRClientKitEvents_OnSampleEvent {
		public ICkMediaDevice pMediaDevice;
		public Object pSample;
	}

	/// <summary>
	/// Raises the queued events one per timer tick, so each comes from the message loop after the
	/// call that queued it. A removed server's events are dropped, and samples and notifications
	/// only come while the camera's live view is on.
	/// </summary>
	public class AxCDVRClientKit : Control, ISupportInitialize {
		private Queue<Action> pending = new Queue<Action>();
		private Timer timer = new Timer();

		public AxHost.State OcxState { get; set; }

		public event _DVRClientKitEvents_OnServerConnectedEventHandler OnServerConnected;
		public event _DVRClientKitEvents_OnServerDisconnectedEventHandler OnServerDisconnected;
		public event _DVRClientKitEvents_OnNotificationEventHandler OnNotification;
		public event _DVRClientKitEvents_OnSampleEventHandler OnSample;

		public AxCDVRClientKit() {
			timer.Interval = 1;
			timer.Tick += new EventHandler(RaiseNext);
		}

		public void BeginInit() {
		}

		public void EndInit() {
		}

		public ICkServer CreateServer(string name) {
			return new StubServer(this);
		}

		public void RemoveServer(ICkServer server) {
			StubServer stub = server as StubServer;
			if(stub != null) {
				stub.removed = true;
				stub.Stop();
			}
		}

		/// <summary>
		/// Encodes a frame of this kit's as JPEG; anything else gives null.
		/// </summary>
		public void DecodeKeySampleToJpeg(Object sample, Object theta, out Object bitmap, out uint length) {
			bitmap = null;
			length = 0;
			Bitmap frame = sample as Bitmap;
			if(frame != null) {
				using(MemoryStream stream = new MemoryStream()) {
					frame.Save(stream, ImageFormat.Jpeg);
					byte[] jpeg = stream.ToArray();
					bitmap = jpeg;
					length = (uint)jpeg.Length;
				}
			}
		}

		public string GetExceptionDescription(int code) {
			switch(code) {
				case (int)ServersFile.CANNOT_CONNECT:
					return "Cannot connect to the server.";
				case (int)ServersFile.AUTHENTIFICATION_ERROR:
					return "The user name or password is wrong.";
				case (int)ServersFile.TOO_BUSY:
					return "The server is too busy.";
				case ServersFile.NO_VIDEO:
					return "The camera sends no video.";
				default:
					return "Error " + code + ".";
			}
		}

		internal void PostConnected(StubServer server, long status) {
			Post(server, delegate {
				if(OnServerConnected != null) {
					OnServerConnected(this, new _DVRClientKitEvents_OnServerConnectedEvent { pServer = server, nStatus = status });
				}
			});
		}

		internal void PostDisconnected(StubServer server, long status) {
			Post(server, delegate {
				if(OnServerDisconnected != null) {
					OnServerDisconnected(this, new _DVRClientKitEvents_OnServerDisconnectedEvent { pServer = server, nConnectionResult = status });
				}
			});
		}

		internal void PostNotification(StubServer server, StubCamera camera, int code) {
			Post(server, delegate {
				if(camera.live && OnNotification != null) {
					OnNotification(this, new _DVRClientKitEvents_OnNotificationEvent { pCkMediaDevice = camera, nCode = code });
				}
			});
		}

		/// <summary>
		/// The frame shows the camera's title and the time it was taken.
		/// </summary>
		internal void PostSample(StubServer server, StubCamera camera) {
			Post(server, delegate {
				if(camera.live && OnSample != null) {
					Bitmap frame = new Bitmap(320, 240);
					using(Graphics graphics = Graphics.FromImage(frame)) {
						graphics.Clear(Color.DarkSlateGray);
						graphics.DrawString(camera.Title + "\n" + DateTime.Now, Control.DefaultFont, Brushes.White, 10, 10);
					}
					OnSample(this, new _DVRClientKitEvents_OnSampleEvent { pMediaDevice = camera, pSample = frame });
				}
			});
		}

		private void Post(StubServer server, Action raise) {
			pending.Enqueue(delegate {
				if(!server.removed) {
					raise();
				}
			});
			timer.Start();
		}

		private void RaiseNext(Object sender, EventArgs e) {
			timer.Stop();
			Action next = pending.Dequeue();
			if(pending.Count > 0) {
				timer.Start();
			}
			next();
		}

		protected override void Dispose(bool disposing) {
			if(disposing) {
				timer.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}

namespace AxDVRClientTools {
	/// <summary>
	/// Stand-in for the kit's screen control: a plain control.
	/// </summary>
	public class AxCScreen : Control, ISupportInitialize {
		public AxHost.State OcxState { get; set; }

		public void BeginInit() {
		}

		public void EndInit() {
		}
	}
}
