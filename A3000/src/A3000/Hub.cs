/*
 * Hub is a WinForms control that draws one hub as a 150 x 96 bubble and holds its live state.
 * LiveState and LiveEvent decode incoming byte telegrams into supply voltage, port bits, a TD
 * phase and error or event codes. They log changes through Network.Host and invalidate the control
 * so that CommHub_Paint redraws from the updated fields. PeriodicCheck is meant to be called
 * repeatedly: it lets the CommHandler check the hub and marks the hub dead after enough calls.
 * TDClass holds the TD settings, clamped by FirmwareID, and starts or stops TD through Network
 * calls when IP is set, or through a local TdThread when it is not.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using A3000.Properties;

namespace A3000
{
	public class Hub : UserControl, IComparable
	{
		/// <summary>
		/// Sets the control size in the constructor and also feeds the text rectangles in
		/// Rectangles, so changing it moves the text layout too.
		/// </summary>
		public static readonly Size DefaultHubSize = new Size(150, 96);
		public string __Name;
		public CommHandler Handler;
		public string Address;
		public bool Error;
		public string ErrorDescription = "";
		/// <summary>
		/// Number of paints left during which EventDescription is shown; LiveEvent sets it to 10
		/// and each paint takes one away.
		/// </summary>
		public int Event;
		public string EventDescription = "";
		public bool Alive;
		public bool IPReachable = true;
		public bool Reachable;
		/// <summary>
		/// A null IP changes behaviour throughout: ToString returns "FOLDER", TD runs through
		/// TdThread, TD.Phase is derived from child nodes and no lamps are painted.
		/// </summary>
		public IPEndPoint IP;
		public int DestinationPort = -1;
		public string Ident;
		public byte[] MAC;
		public string Serial;
		public string Firmware;
		public uint FirmwareID;
		public IPAddress DestinationIP;
		public int HWIdentNr;
		public string Info = string.Empty;
		public int CleaningModeTime = 255;
		public TDClass TD;
		private string _Description = "";
		private int StatusTD;
		/// <summary>
		/// The value -1 means no telegram has been seen yet, so the first LiveState logs every
		/// tracked bit and later calls log only bits that changed.
		/// </summary>
		private int StatusPort4 = -1;
		private int StatusPort5 = -1;
		private int StatusPort6 = -1;
		/// <summary>
		/// PeriodicCheck increments this; once it is above 90 while Alive, the hub is marked dead.
		/// </summary>
		public int CheckCounter;
		public int TotalNodes;
		public int AliveNodes;
		/// <summary>
		/// Hold counters for outputs 1 and 2: each is set to 60 whenever its bit is seen and counts
		/// down once per telegram without it. The output stays ON while the counter is above 0. OFF
		/// is logged one telegram later, when the counter is exactly 0, and the counter then rests
		/// at -1 until the bit returns.
		/// </summary>
		private int CounterOutput1;
		private int CounterOutput2;
		public string Notes { get => _Description; set => _Description = value; }
		public static StringFormat FontFormat;
		public static Font MySnrFont = new Font("MS Sans Serif", 7f, FontStyle.Regular);
		public static Font MyNotOKFont = new Font("MS Sans Serif", 7f, FontStyle.Regular);
		public static Font MyFont = new Font("Trebuchet MS", 9f, FontStyle.Bold);
		public PortState PortStateInfo = new PortState();
		public CustomizingInfo CustomInfo = new CustomizingInfo();
		public int LiveError;
		public int LiveMessage;
		/// <summary>
		/// Starts at -1 so the first decoded voltage always differs and is logged as a jump of more
		/// than 2.
		/// </summary>
		public decimal LiveVoltage = -1M;
		/// <summary>
		/// Static, so setting it to false stops painting for every Hub.
		/// </summary>
		public static bool PaintHub = true;
		private IContainer components;
		private ToolTip toolTip1;

		public class PortState
		{
			public bool Out1ThermalDisinfection;
			public bool Out2Error;
			public bool Card;
			public bool USV;
			public bool SDCard;
			public bool PowerDown;
			public bool PowerOn;
			public bool In1ThermalDisinfection;
			public bool In2HygieneFlushing;
			public bool In3CleaningMode;
			public bool In4ZoneB;
		}

		/// <summary>
		/// Eight inputs and eight outputs, each with an enable flag, a function text and notes.
		/// </summary>
		public class CustomizingInfo
		{
			public bool Input1;
			public string Input1Function;
			public string Input1Notes;
			public bool Input2;
			public string Input2Function;
			public string Input2Notes;
			public bool Input3;
			public string Input3Function;
			public string Input3Notes;
			public bool Input4;
			public string Input4Function;
			public string Input4Notes;
			public bool Input5;
			public string Input5Function;
			public string Input5Notes;
			public bool Input6;
			public string Input6Function;
			public string Input6Notes;
			public bool Input7;
			public string Input7Function;
			public string Input7Notes;
			public bool Input8;
			public string Input8Function;
			public string Input8Notes;
			public bool Output1;
			public string Output1Function;
			public string Output1Notes;
			public bool Output2;
			public string Output2Function;
			public string Output2Notes;
			public bool Output3;
			public string Output3Function;
			public string Output3Notes;
			public bool Output4;
			public string Output4Function;
			public string Output4Notes;
			public bool Output5;
			public string Output5Function;
			public string Output5Notes;
			public bool Output6;
			public string Output6Function;
			public string Output6Notes;
			public bool Output7;
			public string Output7Function;
			public string Output7Notes;
			public bool Output8;
			public string Output8Function;
			public string Output8Notes;
		}

#pragma warning disable IDE1006 // Benennungsstile
		/// <summary>
		/// Shared brushes; the ON variants use alpha 175 and the OFF variants alpha 10, so an off
		/// lamp shows as a faint outline of colour.
		/// </summary>
		private struct Colors
		{
			public static Pen Border = new Pen(Color.FromArgb(40, Color.DarkBlue));
			public static Brush Name = new SolidBrush(Color.FromArgb(240, Color.White));
			public static Brush NameBack = new SolidBrush(Color.FromArgb(200, Color.Black));

			public static Brush Input_ON = new SolidBrush(Color.FromArgb(175, Color.Lime));
			public static Brush Input_OFF = new SolidBrush(Color.FromArgb(10, Color.Lime));

			public static Brush Output_ON = new SolidBrush(Color.FromArgb(175, Color.Red));
			public static Brush Output_OFF = new SolidBrush(Color.FromArgb(10, Color.Red));

			public static Brush Device_ON = new SolidBrush(Color.FromArgb(175, Color.Yellow));
			public static Brush Device_OFF = new SolidBrush(Color.FromArgb(10, Color.Yellow));
		}

		/// <summary>
		/// Computed once at type initialization from DefaultHubSize and the font heights; e.g.
		/// NameFront starts at x 13 and is 150 - 26 = 124 wide. NameBack is shifted 1 px right and
		/// down to draw a shadow behind the name.
		/// </summary>
		private struct Rectangles
		{
			public static Rectangle NameFront = new Rectangle(13, 30, DefaultHubSize.Width - 26, (int)MyFont.Height);
			public static Rectangle NameBack = new Rectangle(14, 31, DefaultHubSize.Width - 26, (int)MyFont.Height);
			public static Rectangle Serial = new Rectangle(35, 16, DefaultHubSize.Width - 70, (int)MySnrFont.Height);
			public static Rectangle Error = new Rectangle(13, 46, DefaultHubSize.Width - 26, (int)MySnrFont.Height);
			public static Rectangle AliveNodes = new Rectangle(30, DefaultHubSize.Height - 30, DefaultHubSize.Width - 60, (int)MySnrFont.Height);
		}

		static Hub()
		{
			// The typographic format is cloned so that the centering and ellipsis settings do not
			// alter the shared GenericTypographic instance.
			FontFormat = (StringFormat)StringFormat.GenericTypographic.Clone();
			FontFormat.Alignment = StringAlignment.Center; FontFormat.LineAlignment = StringAlignment.Center; FontFormat.Trimming = StringTrimming.EllipsisCharacter;
		}

		public class TDClass
		{
			private Hub Isle;
			public int index = -1;

			/// <summary>
			/// Values outside 1..240 are reset to 1, not clamped; e.g. 300 becomes 1.
			/// </summary>
			public int preHeat = 1;
			public int PreHeat
			{
				get => preHeat;
				set { if (value < 1 || value > 240) value = 1; preHeat = value; }
			}

			/// <summary>
			/// Values outside 0..240 are reset to 0.
			/// </summary>
			public int reHeat;
			public int ReHeat
			{
				get => reHeat;
				set { if (value < 0 || value > 240) value = 0; reHeat = value; }
			}

			private decimal einwirkzeit = 1M;
			public decimal Einwirkzeit
			{
				get => einwirkzeit;
				// Clamped to 1..240 when FirmwareID is above 42 and to 1..20 otherwise; e.g. 30
				// with FirmwareID 42 is stored as 20.
				set => einwirkzeit = Isle.FirmwareID > 42 ? Math.Min(240, Math.Max(value, 1)) : Math.Min(20, Math.Max(value, 1));
			}

			private int sicherheitszeitfenster;
			public int Sicherheitszeitfenster
			{
				get => sicherheitszeitfenster;
				// Clamped to 0..360 when FirmwareID is above 42 and to 0..60 otherwise; negatives
				// become 0.
				set => sicherheitszeitfenster = Isle.FirmwareID > 42 ? Math.Min(360, Math.Max(value, 0)) : Math.Min(60, Math.Max(value, 0));
			}

			public bool ConfirmTD;

			private TDPhase phase = TDPhase.None;
			public TDPhase Phase
			{
				get
				{
					// A hub without IP and without its own phase reports Undefined if any of its
					// nodes has a nonzero TdPhase, and None otherwise.
					if (Isle.IP == null && phase == TDPhase.None)
					{
						var nodes = Network.GetNodeList(Isle);
						foreach (var node in nodes)
							if (node.Live.TdPhase > 0)
								return TDPhase.Undefined;
						return TDPhase.None;
					}
					return phase;
				}
				// Invalidate only queues a repaint, so the paint still sees the new phase assigned
				// right after it.
				set { Isle.Invalidate(); phase = value; }
			}

			/// <summary>
			/// Set by Start; until Start runs it is false, so TransferSettings sends over the
			/// network.
			/// </summary>
			public bool PcDriven;
			private TdThread TdThread;

			public TDClass(Hub isle)
			{
				Isle = isle;
			}

			/// <summary>
			/// Always returns true. With an IP the start goes to the device through Network;
			/// without one a new TdThread is created and started unless one is already running.
			/// </summary>
			public bool Start()
			{
				PcDriven = Isle.IP == null;
				if (!PcDriven)
					Network.StartThermicDesinfection(Isle);
				else if (TdThread == null || !TdThread.Running)
				{
					TdThread = new TdThread(Isle);
					TdThread.Start();
				}

				return true;
			}

			public void TransferSettings()
			{
				if (!PcDriven)
					Network.SetThermicDesinfection(Isle);
			}

			/// <summary>
			/// Does nothing while Phase is None. The path is chosen by IP, not by PcDriven, and a
			/// TdThread is created if missing so that Stop can be called on it.
			/// </summary>
			public bool Stop()
			{
				if (Isle.TD.Phase == TDPhase.None)
					return true;
				if (Isle.IP != null)
					Network.EndThermicDesinfection(Isle);
				else
				{
					if (TdThread == null)
						TdThread = new TdThread(Isle);
					TdThread.Stop();
				}

				return true;
			}

			public void Abort()
			{
				// Passes true to Stop, and only when a thread exists.
				TdThread?.Stop(true);
			}
		}

		public Hub(string name, CommHandler handler)
		{
			InitializeComponent();
			Width = DefaultHubSize.Width; Height = DefaultHubSize.Height;
			// Name must be assigned after InitializeComponent, which sets Name to "Hub".
			Name = name;
			__Name = name;

			Handler = handler;
			TD = new TDClass(this);
		}

		/// <summary>
		/// Orders hubs by Name; any non-Hub object compares as equal.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj is Hub)
				return Name.CompareTo(((Hub)obj).Name);
			return 0;
		}

		/// <summary>
		/// Counts only nodes under this hub, skipping those with serial "FFFFFF", then repaints so
		/// the "alive / total" text updates.
		/// </summary>
		public void Recalc()
		{
			TotalNodes = AliveNodes = 0;
			foreach (Node node in Network.Nodes.Values)
				if (node.HasParentIsle(this) && node.Serial != "FFFFFF")
				{
					TotalNodes++;
					if (node.Alive)
						AliveNodes++;
				}

			this.Invalidate();
		}

		public void PeriodicCheck()
		{
			// With no Handler, neither the check nor the counting happens, so such a hub is never
			// marked dead here.
			if (Handler != null)
			{
				Handler.CheckState(this);

				CheckCounter++;

				if (CheckCounter > 90 && Alive)
				{
					// Going dead also clears MAC and notifies the host, but only on the transition
					// from Alive.
					Alive = false;
					MAC = null;
					Network.Host.IsleConfigurationChanged(this, null);
					this.Invalidate();
				}
			}
		}

		public void SetCleaningModeTime(int Time)
		{
			CleaningModeTime = Time;
			Network.SetCleaningModeTime(this);
		}

		public void LiveEvent(byte[] data)
		{
			// Big-endian code from bytes 4 and 5; e.g. 0x00, 0x03 gives 3 and the resource key
			// "ECCEvent03". The text is shown only when the code changes, and code 0 sets Event to
			// 0.
			int Event = 256 * data[4] + data[5];
			if (Event != LiveMessage)
			{
				LiveMessage = Event;
				this.Event = LiveMessage > 0 ? 10 : 0;
				EventDescription = Texte.ResourceManager.GetString("ECCEvent" + LiveMessage.ToString("00"));
				Network.Host.Trace(EventDescription, Color.Red);
				Network.Host.Log(this, EventDescription);
				Invalidate();
			}
		}

		public void LiveState(byte[] data)
		{
			// The decoding reads up to data[13], so shorter telegrams are ignored.
			if (data.Length < 14)
				return;

			bool IsleChanged = false;
			// Raw big-endian value of bytes 4 and 5 scaled and rounded to 0.1; e.g. raw 750 gives
			// 750 * 0.0048876 * 6.6 = 24.19, stored as 24.2.
			var d2 = decimal.Round((decimal)((256 * data[4] + data[5]) * 0.004887585532746823 * 6.6), 1);

			if (d2 != LiveVoltage)
			{
				// Logged only below 22.0, above 28.8, or on a jump of more than 2 since the last
				// value.
				if (d2 < 22.0M || d2 > 28.8M || Math.Abs(d2 - LiveVoltage) > 2)
				{
					Network.Host.Log(this, "Supply Voltage = " + d2.ToString("0.0") + "V");
				}
				LiveVoltage = d2;
			}

			// Bits 0x04 and 0x08 of data[7] drive outputs 1 and 2 through the hold counters.
			int Status = data[7] & 0x0C;
			if ((Status & 0x04) == 0x04)
			{
				if (CounterOutput1 <= 0)
					Network.Host.Log(this, "Status Output 1 (Thermal disinfection)  = ON");
				CounterOutput1 = 60;
			}
			else
			{
				if (CounterOutput1 == 0)
					Network.Host.Log(this, "Status Output 1 (Thermal disinfection)  = OFF");
				if (--CounterOutput1 < 0) CounterOutput1 = -1;
			}
			PortStateInfo.Out1ThermalDisinfection = (CounterOutput1 > 0);

			if ((Status & 0x08) == 0x08)
			{
				if (CounterOutput2 <= 0)
					Network.Host.Log(this, "Status Output 2 (Error)  = ON");
				CounterOutput2 = 60;
			}
			else
			{
				if (CounterOutput2 == 0)
					Network.Host.Log(this, "Status Output 2 (Error)  = OFF");
				if (--CounterOutput2 < 0) CounterOutput2 = -1;
			}
			PortStateInfo.Out2Error = (CounterOutput2 > 0);

			// In data[6], bit 0x01 gives Card directly and bit 0x10 gives USV inverted, so a set
			// bit means OFF.
			Status = data[6] & 0x11;
			if (StatusPort4 == -1)
			{
				PortStateInfo.Card = (Status & 0x01) == 0x01;
				Network.Host.Log(this, "Status Card = " + (PortStateInfo.Card ? "ON" : "OFF"));

				PortStateInfo.USV = !((Status & 0x10) == 0x10);
				Network.Host.Log(this, "Status USV = " + (PortStateInfo.USV ? "ON" : "OFF"));
				StatusPort4 = Status;
			}
			else
				if (Status != StatusPort4)
			{
				// The XOR of the new and previous masked byte keeps only the changed bits, so only
				// those are updated and logged.
				if (((Status ^ StatusPort4) & 0x01) == 0x01)
				{
					PortStateInfo.Card = (Status & 0x01) == 0x01;
					Network.Host.Log(this, "Status Card = " + (PortStateInfo.Card ? "ON" : "OFF"));
				}
				if (((Status ^ StatusPort4) & 0x10) == 0x10)
				{
					PortStateInfo.USV = !((Status & 0x10) == 0x10);
					Network.Host.Log(this, "Status USV = " + (PortStateInfo.USV ? "ON" : "OFF"));
				}
				StatusPort4 = Status;
			}

			// Only bit 0x20 of data[9] is decoded, inverted into SDCard.
			Status = data[9] & 0x67;
			if (StatusPort5 == -1)
			{
				PortStateInfo.SDCard = !((Status & 0x20) == 0x20);
				Network.Host.Log(this, "Status SdCardDetect = " + (PortStateInfo.SDCard ? "ON" : "OFF"));

				StatusPort5 = Status;
			}
			else
				if (Status != StatusPort5)
			{
				if (((Status ^ StatusPort5) & 0x20) == 0x20)
				{
					PortStateInfo.SDCard = !((Status & 0x20) == 0x20);
					Network.Host.Log(this, "Status SdCardDetect = " + (PortStateInfo.SDCard ? "ON" : "OFF"));
				}
				StatusPort5 = Status;
			}

			// In data[8], PowerDown follows bit 0x04 directly, while PowerOn and the four inputs
			// are inverted: a cleared bit means ON.
			Status = data[8] & 0xFC;
			if (StatusPort6 == -1)
			{
				PortStateInfo.PowerDown = (Status & 0x04) == 0x04;
				Network.Host.Log(this, "Status PowerDown = " + (PortStateInfo.PowerDown ? "ON" : "OFF"));

				PortStateInfo.PowerOn = !((Status & 0x08) == 0x08);
				Network.Host.Log(this, "Status PowerStatus = " + (PortStateInfo.PowerOn ? "ON" : "OFF"));

				PortStateInfo.In1ThermalDisinfection = !((Status & 0x80) == 0x80);
				Network.Host.Log(this, "Status Input 1 (Thermal disinfection) = " + (PortStateInfo.In1ThermalDisinfection ? "ON" : "OFF"));

				PortStateInfo.In2HygieneFlushing = !((Status & 0x40) == 0x40);
				Network.Host.Log(this, "Status Input 2 (Hygiene flushing) = " + (PortStateInfo.In2HygieneFlushing ? "ON" : "OFF"));

				PortStateInfo.In3CleaningMode = !((Status & 0x20) == 0x20);
				Network.Host.Log(this, "Status Input 3 (Cleaningmode) = " + (PortStateInfo.In3CleaningMode ? "ON" : "OFF"));

				PortStateInfo.In4ZoneB = !((Status & 0x10) == 0x10);
				Network.Host.Log(this, "Status Input 4 (Zone B) = " + (PortStateInfo.In4ZoneB ? "ON" : "OFF"));

				StatusPort6 = Status;
			}
			else
				if (Status != StatusPort6)
			{
				if (((Status ^ StatusPort6) & 0x04) == 0x04)
				{
					PortStateInfo.PowerDown = (Status & 0x04) == 0x04;
					Network.Host.Log(this, "Status PowerDown = " + (PortStateInfo.PowerDown ? "ON" : "OFF"));
				}
				if (((Status ^ StatusPort6) & 0x08) == 0x08)
				{
					PortStateInfo.PowerOn = !((Status & 0x08) == 0x08);
					Network.Host.Log(this, "Status PowerStatus = " + (PortStateInfo.PowerOn ? "ON" : "OFF"));
				}
				if (((Status ^ StatusPort6) & 0x80) == 0x80)
				{
					PortStateInfo.In1ThermalDisinfection = !((Status & 0x80) == 0x80);
					Network.Host.Log(this, "Status Input 1 (Thermal disinfection) = " + (PortStateInfo.In1ThermalDisinfection ? "ON" : "OFF"));
				}
				if (((Status ^ StatusPort6) & 0x40) == 0x40)
				{
					PortStateInfo.In2HygieneFlushing = !((Status & 0x40) == 0x40);
					Network.Host.Log(this, "Status Input 2 (Hygiene flushing) = " + (PortStateInfo.In2HygieneFlushing ? "ON" : "OFF"));
				}
				if (((Status ^ StatusPort6) & 0x20) == 0x20)
				{
					PortStateInfo.In3CleaningMode = !((Status & 0x20) == 0x20);
					Network.Host.Log(this, "Status Input 3 (Cleaningmode) = " + (PortStateInfo.In3CleaningMode ? "ON" : "OFF"));
				}
				if (((Status ^ StatusPort6) & 0x10) == 0x10)
				{
					PortStateInfo.In4ZoneB = !((Status & 0x10) == 0x10);
					Network.Host.Log(this, "Status Input 4 (Zone B) = " + (PortStateInfo.In4ZoneB ? "ON" : "OFF"));
				}
				StatusPort6 = Status;
			}

			var tmpModeTD = TDPhase.None;
			var tdStatus = data[13] & 0x0F;
			// Status 1 is decoded on every telegram even when unchanged, so the phase follows
			// data[12]. Any other status leaves tmpModeTD at None, so the phase is non-None only
			// while the status is 1.
			if (tdStatus != StatusTD || tdStatus == 1)
			{
				switch (tdStatus)
				{
					case 0x01:
						// A zero phase byte becomes phase 1, so an active status never reads as
						// None.
						tmpModeTD = (TDPhase)(data[12] != 0 ? data[12] : 1);
						break;

					case 0x02:
						Network.Host.Log(this, "Thermal Disinfection Not Active");
						break;

					case 0x04:
						Network.Host.Log(this, "Thermal Disinfection Captured by PC");
						break;

					case 0x08:
						Network.Host.Log(this, "Thermal Disinfection Captured by PC and Active");
						break;
				}
				StatusTD = tdStatus;
			}

			if (TD.Phase != tmpModeTD)
			{
				TD.Phase = tmpModeTD;
				// Info becomes Mode10 followed by the phase number while the phase is above 0, and
				// empty otherwise; the paint shows it in the serial slot.
				Info = (TD.Phase > 0) ? (Texte.Mode10 + " " + (int)TD.Phase) : string.Empty;
				Network.Host.Log(this, Info);
				IsleChanged = true;
			}

			// Big-endian code from bytes 10 and 11, looked up as three hex digits; e.g. 0x01, 0x2A
			// gives 298 and the key "ECCWarning12A".
			int Error = 256 * data[10] + data[11];
			if (Error != LiveError)
			{
				LiveError = Error;
				this.Error = LiveError != 0;
				if (this.Error)
					ErrorDescription = Texte.ResourceManager.GetString("ECCWarning" + LiveError.ToString("X3"));
				Network.Host.Log(this, ErrorDescription);
				IsleChanged = true;
			}
			// The host is notified once, even when both the phase and the error changed.
			if (IsleChanged)
				Network.Host.IsleConfigurationChanged(this, null);

			this.Invalidate();
		}

		private void CommHub_Paint(object sender, PaintEventArgs e)
		{
			if (!PaintHub)
				return;

			var T = Resources.LightBlueBubble.Width;
			var Mystring = String.Empty;
			// The bubble is orange while TD is active, light blue while alive, and gray when dead.
			if (this.Alive)
				e.Graphics.DrawImage(TD.Phase>0 ? Resources.OrangeBubble : Resources.LightBlueBubble // 150 x 94
				, 0, 0, 150, 94);
			else
				e.Graphics.DrawImage(Resources.GrayBubble, 0, 0, 150, 94); // 150 x 94

			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			e.Graphics.MeasureString(Name, MyFont);
			e.Graphics.DrawString(Name, MyFont, Colors.NameBack, (RectangleF)Rectangles.NameBack, FontFormat);
			e.Graphics.DrawString(Name, MyFont, Colors.Name, (RectangleF)Rectangles.NameFront, FontFormat);
			toolTip1.SetToolTip(this, Name);

			// The address is shown only with ShowInternals, when it differs from the name and with
			// no TD phase; otherwise this slot carries the TD phase text.
			if (Network.ShowInternals && this.Address != Name && TD.Phase == TDPhase.None)
			{
				e.Graphics.MeasureString(Address, MySnrFont);
				e.Graphics.DrawString(Address, MySnrFont, Brushes.WhiteSmoke, (RectangleF)Rectangles.Serial, FontFormat);
			}
			else
			{
				if (TD.Phase > 0)
				{
					if(TD.Phase == TDPhase.Undefined)
						Mystring = "TD " + Texte.TDPhase200;
					else if((int)TD.Phase < 7)
						Mystring = Info == string.Empty ? Texte.Mode10 + " " + (int)TD.Phase : Info;
					e.Graphics.DrawString(Mystring, MySnrFont, Brushes.DarkRed, (RectangleF)Rectangles.Serial, FontFormat);
				}
			}

			// Event text takes precedence over error text, which takes precedence over firmware,
			// all in the same rectangle. Each paint uses up one Event count.
			if (Event > 0)
			{
				Event--;
				e.Graphics.DrawString(EventDescription, MySnrFont, Brushes.Yellow, (RectangleF)Rectangles.Error, FontFormat);
			}
			else
				if (this.Error)
			{
				e.Graphics.DrawString(ErrorDescription, MySnrFont, Brushes.DarkRed, (RectangleF)Rectangles.Error, FontFormat);
				e.Graphics.DrawImage(Resources.Alert, 110, 0, Resources.Alert.Width, Resources.Alert.Height);
			}
			else
				if (Firmware != null && Firmware != "")
			{
				e.Graphics.DrawString("Firmware ID: " + Firmware, MySnrFont, Brushes.WhiteSmoke, (RectangleF)Rectangles.Error, FontFormat);
			}

			// Counts are first drawn gray, then drawn again in red with MyNotOKFont if any child
			// node is not On or not every node is alive.
			Mystring = AliveNodes + " / " + TotalNodes;
			e.Graphics.DrawString(Mystring, MySnrFont, Brushes.DimGray, (RectangleF)Rectangles.AliveNodes, FontFormat);

			// The node values are copied into an array so that both loops go over the same
			// snapshot.
			var NodesLLAArray = new Node[Network.Nodes.Values.Count];
			Network.Nodes.Values.CopyTo(NodesLLAArray, 0);

			foreach (var node in NodesLLAArray)
				if (node.HasParentIsle(this))
					if (node.warnings.Count > 0 || node.messages.Count > 0 || node.Logic.FlushRequest)
					{
						e.Graphics.DrawImage(Resources.Alert, 110, 0, Resources.Alert.Width, Resources.Alert.Height);
						break;
					}

			foreach (var node in NodesLLAArray)
				if (node.HasParentIsle(this))
					if (node.Live.OperationMode != Node.OperationMode.On || AliveNodes != TotalNodes)
					{
						Mystring = AliveNodes + " / " + TotalNodes;
						e.Graphics.DrawString(Mystring, MyNotOKFont, Brushes.Red, (RectangleF)Rectangles.AliveNodes, FontFormat);
						break;
					}

			// Lamps are drawn only for hubs with an IP, on one row at y 68 spaced 9 px apart: four
			// inputs on the left, then SDCard, USV and the two outputs.
			if (IP != null)
			{
				if (PortStateInfo.In1ThermalDisinfection) PaintLamp(e.Graphics, 21, 68, 8, Colors.Input_ON, true); else PaintLamp(e.Graphics, 21, 68, 8, Colors.Input_OFF, true);
				if (PortStateInfo.In2HygieneFlushing) PaintLamp(e.Graphics, 30, 68, 8, Colors.Input_ON, true); else PaintLamp(e.Graphics, 30, 68, 8, Colors.Input_OFF, true);
				if (PortStateInfo.In3CleaningMode) PaintLamp(e.Graphics, 39, 68, 8, Colors.Input_ON, true); else PaintLamp(e.Graphics, 39, 68, 8, Colors.Input_OFF, true);
				if (PortStateInfo.In4ZoneB) PaintLamp(e.Graphics, 48, 68, 8, Colors.Input_ON, true); else PaintLamp(e.Graphics, 48, 68, 8, Colors.Input_OFF, true);

				if (PortStateInfo.SDCard) PaintLamp(e.Graphics, 92, 68, 8, Colors.Device_ON, true); else PaintLamp(e.Graphics, 92, 68, 8, Colors.Device_OFF, true);
				if (PortStateInfo.USV) PaintLamp(e.Graphics, 101, 68, 8, Colors.Device_ON, true); else PaintLamp(e.Graphics, 101, 68, 8, Colors.Device_OFF, true);
				if (PortStateInfo.Out1ThermalDisinfection) PaintLamp(e.Graphics, 110, 68, 8, Colors.Output_ON, true); else PaintLamp(e.Graphics, 110, 68, 8, Colors.Output_OFF, true);
				if (PortStateInfo.Out2Error) PaintLamp(e.Graphics, 119, 68, 8, Colors.Output_ON, true); else PaintLamp(e.Graphics, 119, 68, 8, Colors.Output_OFF, true);
			}
		}

		private void PaintLamp(Graphics g, int x, int y, int width, Brush brush, bool on)
		{
			// Draws nothing when on is false; every call here passes true, so the OFF state shows
			// through the faint OFF brushes.
			if (on)
			{
				g.FillEllipse(brush, x, y, width, width);
				g.DrawEllipse(Colors.Border, x, y, width, width);
			}
		}

		private void CommHub_MouseDown(object sender, MouseEventArgs e)
		{
			// A click is passed to the host, which decides what selecting this hub does.
			Network.Host.IsleClicked(this);
		}

		public override string ToString()
		{
			return IP == null ? "FOLDER" : IP.ToString();
		}

		protected override void Dispose(bool disposing)
		{
			// components owns the tooltip, so disposing it also frees toolTip1.
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			toolTip1 = new ToolTip(components);
			SuspendLayout();
			AutoScaleMode = AutoScaleMode.None;
			BackColor = Color.Transparent;
			DoubleBuffered = true;
			Margin = new Padding(0);
			Name = "Hub";
			Size = new Size(150, 96);
			Paint += new PaintEventHandler(CommHub_Paint);
			MouseDown += new MouseEventHandler(CommHub_MouseDown);
			ResumeLayout(false);
		}
	}
}
