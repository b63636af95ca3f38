/*
 * Starts the Windows Forms application: it sets up logging, applies the UI culture returned by
 * CLocalizationManager and hooks exception handlers that only log. It then runs the Main form with
 * the first command-line argument. The file also holds the plain data classes for camera snapshot
 * state, per-server and per-camera scan results read by HTMLReport, and server connection
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using DVRClientKitModule;

namespace ZalriNia.CameraStatusReport
{
static class Program
	{
	/// <summary>
	/// The main entry point for the application.
	/// </summary>
	[STAThread]
	static void Main(string[] args)
		{
	    AH.Log.Initialize(null);

	    try
	    {
	        var locale = CLocalizationManager.GetLocale();
	        // Locales -1 and 1033 keep the default culture. Any failure here is swallowed, so
	        // startup continues with the default culture.
	        if (locale != -1 && locale != 1033)
	        {
	            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(locale);
	            // Sets the formatting culture to the UI culture so both match.
	            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;
	            AH.Log.Trace("UICulture: {0}.", Thread.CurrentThread.CurrentUICulture.Name);
	        }
	    }
	    catch
	    {
	    }
		// Both handlers only write the exception to the log.
		Application.ThreadException += new ThreadExceptionEventHandler(UiExceptionHandler);
		AppDomain.CurrentDomain.UnhandledException += NonUiExceptionHandler;
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);
		// Passes an empty string when there are no arguments.
		Application.Run(new Main(args.Length>0 ? args[0] : ""));
		}

	private static void UiExceptionHandler(object sender, ThreadExceptionEventArgs e)
		{
        AH.Log.Error(null, "UI exception" + e.Exception);
        }

	private static void NonUiExceptionHandler(object sender, UnhandledExceptionEventArgs e)
		{
        AH.Log.Error(null, "Unhandled exception: " + e.ExceptionObject);
        }
	}

	    public class CamItem
	{
		public int camID;
		public string errStr;
		public bool bDone;
		public ICkMediaDevice mediaDev;
		public string fileNameStr;

		public CamItem(ICkMediaDevice mDev)
			{
			mediaDev=mDev;
			// camID stays -1 until assigned. An empty errStr is read by HTMLReport as a usable
			// snapshot.
			camID=-1;
			errStr="";
			bDone=false;
			}
	}

	public class ServerResults
		{
		public string name;
	    public bool connectionResults;
	    public string errorMessage, errorTimeMessage, currentTime;
		/// <summary>
		/// The constructor replaces this list with the cams argument.
		/// </summary>
		public List<CameraResults> aCamerasResults=new List<CameraResults>();

		/// <summary>
		/// The argument order is name, connection flag, error, current time, time error, cameras;
		/// currentTime comes before errorTimeMessage here.
		/// </summary>
		public ServerResults(string n, bool cr, string em, string ct, string te, List<CameraResults> cams)
			{
			name=n;
			connectionResults=cr;
			errorMessage=em;
			errorTimeMessage=te;
			currentTime=ct;
			aCamerasResults = cams;
			}
		}

	public class CameraResults
		{
		public string name;
		public bool enabled, recEnabled, liveVideoActive;
		/// <summary>
		/// Compared in minutes against HTMLReport.ArchiveAgeLimitMinutes. A zero age is printed
		/// with the zero-seconds message.
		/// </summary>
		public TimeSpan archiveAge;
		public ICkMediaDevice mediaDev;
		public string errorArchiveAge, errorOnSample;
		/// <summary>
		/// The constructor does not set camera, so it stays null until assigned elsewhere.
		/// </summary>
		public CamItem camera;

		/// <summary>
		/// eaa is the archive error that the report shows instead of the age when it is non-empty.
		/// </summary>
		public CameraResults(string n, bool en, bool re, bool lva, TimeSpan aa, ICkMediaDevice md, string eaa)
			{
			name=n;
			enabled=en;
			recEnabled=re;
			liveVideoActive=lva;
			archiveAge=aa;
			mediaDev=md;
			errorArchiveAge=eaa;
			}
		}

    public class ServerConfig
        {
        public string Name;
        public string Host;
        public string Port;
        public string UserName;
        public string Password;
        public bool Check;

        public ServerConfig(string name, string host, string port, string userName, string password, bool check)
            {
            Name = name;
            Host = host;
            Port = port;
            UserName = userName;
            Password = password;
            Check = check;
            }

        public override string ToString()
            {
            return string.Format("ServerConfig: Name={0}, Host={1}, Port={2}, UserName={3}, Password={4}, Check={5}", Name, Host, Port, UserName, Password, Check);
            }
        }
}
