/*
 * Holds the Manager form's shared static paths and run-time flags, a buffered event log and a
 * sound notifier. Most paths hang off a per-company folder under the common application data
 * folder; log files, ID files, statistics and config files are placed there. LogEvent collects
 * tab-separated lines in one shared StringBuilder while logging is on. A timer appends that buffer
 * to a daily file each minute, and Stop can either flush or discard it. BeepEvent plays the
 * configured system sound for sensor, actor or warning events on a new thread per call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Text;
using System.Data.OleDb;
using CrystalDecisions.Windows.Forms;
using CrystalDecisions.Shared;

namespace A3000.Manager
{

	public partial class Manager : System.Windows.Forms.Form, IA3000Host
	{
		private static string AppDirectory = System.Windows.Forms.Application.StartupPath;
		private static string AppManualsDirectory = AppDirectory + @"\Manuals";
		private static string ProjectDirectory = System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal);
		public static string WorkDirectory = System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal);
		/// <summary>
		/// Static field initializers run in textual order, so this field must stay above every
		/// field that concatenates it. It also depends on the assembly's company name.
		/// </summary>
		public static string AppDataDirectory = System.Environment.GetFolderPath (System.Environment.SpecialFolder.CommonApplicationData) + @"\" + System.Windows.Forms.Application.CompanyName + @"\Aqua3000open";
		private static string StatisticDirectory = AppDataDirectory + @"\Statistic";
		public static string IDFileDirectory = AppDataDirectory + @"\ID";
		public static string IDExportDirectory = AppDataDirectory + @"\ID_Export";
		private static string LogFileDirectory = AppDataDirectory + @"\Logs";
		private static string DemoDirectory = AppDataDirectory + @"\Demo";
		private static string AppDataManualsDirectory = AppDataDirectory + @"\Manuals";
		private static string AppConfigFile = AppDataDirectory + @"\A3000 OPEN.config";
		private static string AutoProjecFile = AppDataDirectory + @"\A3000 OPEN.network";
		//Control Center
		private static string ControlCenterFile = AppDataDirectory + @"\Control.xml";

		/// <summary>
		/// Fixed at 100 slots, all null until filled.
		/// </summary>
		public static string[] IDInfoText = new string[100];
		private static string MgrIDInfoFunctionFile = AppDataDirectory + @"\IDInfoFunction.xml";
		private static string MgrIdInfoFile = AppDataDirectory + @"\IDInfo.xml";
		public static bool MasterMode = false;
		/// <summary>
		/// Starts in Personnel mode until changed elsewhere.
		/// </summary>
		public static A3kRunMode RunMode = A3kRunMode.Personnel;
		public static string BetaVersion = string.Empty;
		public static bool CRRuntimeOK = false;

		public static class LogEvent
		{
			/// <summary>
			/// Fires first after one minute, then every minute on a thread-pool thread. Write,
			/// Add, Start and Stop lock the buffer, so they never run on it at the same time.
			/// </summary>
			private static System.Threading.Timer LogTimer = new System.Threading.Timer (new TimerCallback (Write), null, 60000, 60000);

			private static bool logging;
			private static StringBuilder logcache = new StringBuilder ();

			public static void Start()
			{
				lock (logcache)
				{
				// A repeated Start while already logging keeps the buffered entries and adds no
				// second header. The header fills the Add columns (time, source id, source name,
				// number, type, message) with the version, the software name and fixed labels.
				if (!logging)
				{
					logcache.Remove (0, logcache.Length);
					logcache.Append (System.DateTime.Now.ToString () + "\t" + CurrentVersion + "\t" + CurrentSoftware + "\t" + "MNr" + "\t" + "Info" + "\t" + "Start logging" + "\r\n");
				}
				logging = true;
				}

			}	// Start

			public static void Stop (bool store)
			{
				// Write is called while this lock is held, which works because a C# lock can be
				// re-entered by the same thread. With store false, the stop line and all pending
				// entries are thrown away.
				lock (logcache)
				if (logging)
				{
					logging = false;
					logcache.Append (System.DateTime.Now.ToString () + "\t" + CurrentVersion + "\t" + CurrentSoftware + "\t" + "MNr" + "\t" + "Info" + "\t" + "Stop logging" + "\r\n");
					if (store)
					{
						Write (null);
					}
					else
					{
						logcache.Remove (0, logcache.Length);
					}
				}
			}	// Stop

			public static void Add (string sourceid, string sourcename, string number, string type, string message)
			{
				lock (logcache)
				if (logging)
				{
					// Entries are dropped silently while logging is off. The timestamp uses the
					// current culture's date format.
					logcache.Append (System.DateTime.Now.ToString () + "\t" + sourceid + "\t" + sourcename + "\t" + number + "\t" + type + "\t" + message + "\r\n");
				}
			}	// Add

			public static void Write (object obj)
			{
				lock (logcache)
				if (logcache.Length > 0)
				{
					try
					{
						if (!System.IO.Directory.Exists (LogFileDirectory))
						{
							System.IO.Directory.CreateDirectory (LogFileDirectory);
						}
						// The name is aqua3000open plus a four-digit year and two-digit month and
						// day, then .log. Append mode makes each flush on the same day add to one
						// file. The date is read at flush time, not when the entry was added.
						using (System.IO.StreamWriter sw = new System.IO.StreamWriter (LogFileDirectory + @"\" + @"aqua3000open" + System.DateTime.Now.Year.ToString ("0000") + System.DateTime.Now.Month.ToString ("00") + System.DateTime.Now.Day.ToString ("00") + @".log", true, System.Text.Encoding.UTF8))
						{
							sw.Write (logcache);
							sw.Close ();
						}
						// The buffer is cleared only after a successful write. If writing fails,
						// the entries stay and the next timer tick retries them.
						logcache.Remove (0, logcache.Length);
					}
					catch (System.Exception err)
					{
						Console.WriteLine ("LogEvent-Save Error : " + err.Message);
					}
				}
			}	// Write	
		}	// LogEvent

		public static class BeepEvent
		{
			public static bool ActorBeep;
			public static bool SensorBeep;
			public static bool WarningBeep;
			/// <summary>
			/// These numbers must match the cases in DoBeep.
			/// </summary>
			public enum EventType { Sensor = 1, Weapon = 2, Warning = 3 }	// Werte wie in DoBeep (Weapon = Actor)
			private static System.Media.SystemSound actorsound = System.Media.SystemSounds.Beep;
			private static System.Media.SystemSound sensorsound = System.Media.SystemSounds.Beep;
			private static System.Media.SystemSound warningsound = System.Media.SystemSounds.Beep;

			/// <summary>
			/// Setter only. Both 0 and any value outside 1 to 5 store null, and DoBeep then falls
			/// back to Console.Beep rather than staying silent. Silence comes from SensorBeep being
			/// false.
			/// </summary>
			public static int SensorSound	// 0-5
			{
				set
				{
					switch (value)
					{
					    case 0:
							sensorsound = null;
							break;
					    case 1:
							sensorsound = System.Media.SystemSounds.Asterisk;
							break;
					    case 2:
							sensorsound = System.Media.SystemSounds.Beep;
							break;
						case 3: 
							sensorsound = System.Media.SystemSounds.Exclamation;
							break;
						case 4: 
							sensorsound = System.Media.SystemSounds.Hand;
							break;

						case 5:
							sensorsound = System.Media.SystemSounds.Question;
							break;
						default:
							sensorsound = null;
							break;
					}
				}	// set
			}	// SensorSound

			/// <summary>
			/// Same mapping as SensorSound: null (0 or out of range) means a console beep.
			/// </summary>
			public static int ActorSound	// 0-5
			{
				set
				{
					switch (value)
					{
					    case 0:
							actorsound = null;
							break;
					    case 1:
							actorsound = System.Media.SystemSounds.Asterisk;
							break;
					    case 2:
							actorsound = System.Media.SystemSounds.Beep;
							break;
						case 3: 
							actorsound = System.Media.SystemSounds.Exclamation;
							break;
						case 4: 
							actorsound = System.Media.SystemSounds.Hand;
							break;
						case 5:
							actorsound = System.Media.SystemSounds.Question;
							break;
						default:
							actorsound = null;
							break;
					}
				}	// set
			}	// ActorSound

			/// <summary>
			/// Same mapping as SensorSound, applied to warnings.
			/// </summary>
			public static int WarningSound	// 0-5
			{
				set
				{
					switch (value)
					{
					    case 0:
							warningsound = null;
							break;
					    case 1:
							warningsound = System.Media.SystemSounds.Asterisk;
							break;
					    case 2:
							warningsound = System.Media.SystemSounds.Beep;
							break;
						case 3: 
							warningsound = System.Media.SystemSounds.Exclamation;
							break;
						case 4: 
							warningsound = System.Media.SystemSounds.Hand;
							break;
						case 5:
							warningsound = System.Media.SystemSounds.Question;
							break;
						default:
							warningsound = null;
							break;
					}
				}	// set
			}	// WarningSound

			/// <summary>
			/// A new thread per call keeps the caller from waiting while Console.Beep plays. DoBeep
			/// unboxes the argument as an int and acts only on 1 to 3.
			/// </summary>
			public static void Beep (object sound)
			{
				Thread beepthread = new Thread (new ParameterizedThreadStart (DoBeep));
				beepthread.Start (sound);
			}	// Beep

			private static void DoBeep(object sound)
			{
				// The Beep flags and sound fields are read here on the beep thread, so they
				// reflect their values when the thread runs, not when Beep was called.
				switch ((int)sound)
				{
					case 1:		// Sensor

						if (SensorBeep)
						{
							if (sensorsound == null)
							{	// Beep default
								Console.Beep ();
							}
							else
							{	// Machine sound
								sensorsound.Play ();
							}
						}
						break;
					case 2:		// Actor

						if (ActorBeep)
						{
							if (actorsound == null)
							{	// Beep default
								Console.Beep ();
							}
							else
							{	// Machine sound
								actorsound.Play ();
							}
						}
						break;
					case 3:		// Warning
					{
						if (WarningBeep)
						{
							if (warningsound == null)
							{	// Beep default
								Console.Beep ();
							}
							else
							{	// Machine sound
								warningsound.Play ();
							}
						}
						break;
					}
					default:
						break;
				}
			}	// DoBeep
		}

		/// <summary>
		/// Expert has the lowest value (0) and Open the highest (4).
		/// </summary>
		public enum A3kRunMode
		{
			Expert = 0,
			Technician = 1,
			Personnel = 2,
			Guest = 3,
			Open = 4
		}

		private delegate void TraceDelegate (string text, Color color);
		private delegate void NodeDelegate (Node node);
		private delegate void HubDelegate (Hub hub);
		private delegate void HubChangedDelegate(Hub hub, string OldName);
		private delegate void NodeConfigReadDelegate(Node node, Node.TransferParts Part);
		private delegate void NodeConfigChangedDelegate(Node node, bool NewNode);
	}
}
