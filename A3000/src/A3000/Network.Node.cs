/*
 * Models one networked module as a WinForms control that paints its live state and keeps a local
 * copy of its configuration, statistics, warnings and messages. Incoming telegrams arrive through
 * the public Live* methods, which update LiveInfo and repaint. Repeated PeriodicCheck calls count
 * the calls since the last heartbeat to declare the module lost, and they also schedule name reads
 * and mode resets. TransferData starts a worker thread that takes the requested TransferParts one
 * at a time, sends prepare, data and end telegrams through ECC.Handler, and waits on TransferSt
 * bits and TransferBuffer contents that are filled from outside this class. Read results reach the
 * nested configuration classes through SetTransferedData on the UI thread, and those classes also
 * turn their fields into the byte layouts used in files and save strings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using A3000.Properties;

namespace A3000
{
    /// <summary>
    /// Node implements IComparable through SortKey, so sorting a list of nodes orders them by the
    /// group-and-name key that CalcSortKey builds.
    /// </summary>
    public class Node : UserControl, System.IComparable
    {
        #region private colors
        /// <summary>
        /// Static brushes and pens shared by every node's PaintNode. The alpha argument of FromArgb
        /// sets opacity, so each ...Off variant at 60 is a faint version of the same hue, and
        /// SensorBusNon at alpha 1 is practically invisible.
        /// </summary>
        private struct Colors
        {
            public static Brush
                    Off = new SolidBrush(Color.FromArgb(60, Color.White));
            public static Brush
                    Sensor1 = new SolidBrush(Color.FromArgb(210, Color.GreenYellow)),
                    Sensor1Off = new SolidBrush(Color.FromArgb(60, Color.GreenYellow)),
                    Sensor23 = new SolidBrush(Color.FromArgb(200, Color.YellowGreen)),
                    Sensor23Off = new SolidBrush(Color.FromArgb(60, Color.YellowGreen));
            public static Brush
                    SensorBus = new SolidBrush(Color.FromArgb(240, Color.GreenYellow)),
                    SensorBusOff = new SolidBrush(Color.FromArgb(60, Color.GreenYellow)),
                    SensorBusNon = new SolidBrush(Color.FromArgb(1, Color.GreenYellow));
            public static Brush
                    Actor1 = new SolidBrush(Color.FromArgb(240, Color.Violet)),
                    Actor1Off = new SolidBrush(Color.FromArgb(60, Color.Violet));
            public static Brush
                    Actor2 = new SolidBrush(Color.FromArgb(200, Color.Yellow)),
                    Actor2Off = new SolidBrush(Color.FromArgb(60, Color.Yellow));
            public static Brush
                    Reduction = new SolidBrush(Color.FromArgb(200, Color.Red)),
                    ReductionOff = new SolidBrush(Color.FromArgb(60, Color.Red));
            public static Brush
                    BlueTemperature = Brushes.AliceBlue,
                    RedTemperature = Brushes.MistyRose;
            /// <summary>
            /// RemainderTime is the brush for the credit countdown that PaintNode draws instead of
            /// the temperatures while Logic.RemainderCredit is set.
            /// </summary>
            public static Brush
                    RemainderTime = new SolidBrush(Color.FromArgb(230, Color.White));
            public static Brush
                    Name = new SolidBrush(Color.FromArgb(240, Color.White)),
                    NameBack = new SolidBrush(Color.FromArgb(200, Color.Black));
            public static Brush
                    Zone = new SolidBrush(Color.FromArgb(240, Color.White)),
                    ZoneBack = new SolidBrush(Color.FromArgb(200, Color.Black));
            /// <summary>
            /// Border outlines every lamp, actor circle, display square and the reduction pie.
            /// </summary>
            public static Pen
                    Border = new Pen(Color.FromArgb(80, Color.DarkBlue)),
                    Blocked = new Pen(Color.FromArgb(230, Color.OrangeRed));
        }
        #endregion

        /// <summary>
        /// Fonts shared by all nodes. Temperature is replaced in the static constructor, which is
        /// why these fields are not readonly.
        /// </summary>
        private struct Fonts
        {
            public static Font
                Serial = new Font("MS Sans Serif", 7.0F, FontStyle.Regular),
                Name = new Font("Trebuchet MS", 9.0F, FontStyle.Bold),
                Temperature = new Font("Arial", 10.0F, FontStyle.Bold),
                RemainderTime = new Font("Arial", 12.0F, FontStyle.Bold),
                Zone = new Font("Arial", 10.0F, FontStyle.Bold);
        }
        /// <summary>
        /// Text boxes for PaintNode, sized from DefaultNodeSize. The expression (W - (W - n)) / 2
        /// reduces to n / 2, so with the 150-pixel width NameFront starts at x 31 and is 88 wide,
        /// and Serial starts at x 44 and is 62 wide. Temperature1 starts at x 28 and Temperature2
        /// at x 75, each 47 wide, so the two boxes meet at the centre.
        /// </summary>
        private struct Rectangles
        {
            /// <summary>
            /// NameBack is NameFront moved one pixel right and down. PaintNode draws the name there
            /// first in a dark brush and then in NameFront, which gives the text a drop shadow.
            /// </summary>
            public static Rectangle
                NameFront = new Rectangle(
                    (DefaultNodeSize.Width - (DefaultNodeSize.Width - 62)) / 2,
                    30,
                    DefaultNodeSize.Width - 62,
                    Fonts.Name.Height),
                NameBack = new Rectangle(
                    (DefaultNodeSize.Width - (DefaultNodeSize.Width - 62)) / 2 + 1,
                    31,
                    DefaultNodeSize.Width - 62,
                    Fonts.Name.Height),
                Serial = new Rectangle(
                    (DefaultNodeSize.Width - (DefaultNodeSize.Width - 88)) / 2,
                    16,
                    DefaultNodeSize.Width - 88,
                    Fonts.Serial.Height),
                Temperature1 = new Rectangle(
                    (DefaultNodeSize.Width - (DefaultNodeSize.Width - 56)) / 2,
                    47,
                    (DefaultNodeSize.Width - 56) / 2,
                    Fonts.Temperature.Height),
                Temperature2 = new Rectangle(
                    (DefaultNodeSize.Width - (DefaultNodeSize.Width - 56)) / 2 + (DefaultNodeSize.Width - 56) / 2,
                    47,
                    (DefaultNodeSize.Width - 56) / 2,
                    Fonts.Temperature.Height),
                RemainderTime = new Rectangle(
                    (DefaultNodeSize.Width - (DefaultNodeSize.Width - 62)) / 2,
                    47,
                    DefaultNodeSize.Width - 62,
                    Fonts.RemainderTime.Height),
                Zone = new Rectangle(
                    80,
                    63,
                    DefaultNodeSize.Width - 88,
                    Fonts.Zone.Height),
                ZoneBack = new Rectangle(
                    81,
                    64,
                    DefaultNodeSize.Width - 88,
                    Fonts.Zone.Height);
        }
        /// <summary>
        /// StringFormats for PaintNode, built once by the static constructor below.
        /// </summary>
        private struct StringFormats
        {
            public static StringFormat Default, Temperature1, Temperature2, RemainderTime;
            /// <summary>
            /// Runs once before first use and sets alignment and ellipsis trimming on the four
            /// formats.
            /// </summary>
            static StringFormats()
            {
                // Default is a clone of GenericTypographic, so the alignment and trimming set
                // below change only this copy.
                Default = (StringFormat)StringFormat.GenericTypographic.Clone();
                Temperature1 = new StringFormat();
                Temperature2 = new StringFormat();
                RemainderTime = new StringFormat();

                Default.Alignment = StringAlignment.Center;
                Default.LineAlignment = StringAlignment.Center;
                Default.Trimming = StringTrimming.EllipsisCharacter;

                // Temperature1 aligns Far (right) inside the left box and Temperature2 aligns Near
                // (left) inside the right box, so both readings sit against the common edge at x
                // 75.
                Temperature1.Alignment = StringAlignment.Far;
                Temperature1.LineAlignment = StringAlignment.Center;
                Temperature1.Trimming = StringTrimming.EllipsisCharacter;

                Temperature2.Alignment = StringAlignment.Near;
                Temperature2.LineAlignment = StringAlignment.Center;
                Temperature2.Trimming = StringTrimming.EllipsisCharacter;

                RemainderTime.Alignment = StringAlignment.Center;
                RemainderTime.LineAlignment = StringAlignment.Center;
                RemainderTime.Trimming = StringTrimming.EllipsisCharacter;
            }
        }

        /// <summary>
        /// _Name and _Serial give read-only access to the control's Name and the Serial field.
        /// </summary>
        public string _Name
        {
            get { return Name; }
        }
        public string _Serial
        {
            get { return Serial; }
        }

        // static fields

        public static readonly Size DefaultNodeSize;
        public const int cADDRESS_NO_GROUP = (int)NodeGroup.Init;  // Gruppe 255 = noch keine Gruppe
        /// <summary>
        /// Half of DefaultNodeSize.Width, which is 75 for the 150-pixel default. It is set in the
        /// static constructor, and PaintNode places the sensor-bus lamps and the reduction pie
        /// relative to it.
        /// </summary>
        private static int Center;

        // memory layout of the transferable parts
        private const int ProductionDataStart = 34693;
        /// <summary>
        /// Start addresses and byte counts that go into the prepare telegram in Transfer;
        /// GetPartStartLength maps each TransferParts value to one pair. Several ranges share
        /// addresses: TDCfg, MasterCfg and HeaterCfg all start at 2608, BasicCfg and ApMasterCfg
        /// both start at 2544, and MediaCounter and StatisticRAM both start at 1060.
        /// GetTransferData accepts the master and heater parts only for groups 13 and 14.
        /// </summary>
        private const int ProductionDataLength = 22;
        private const int FirmwareVersionStart = 64844;
        private const int FirmwareVersionLength = 4;
        /// <summary>
        /// 968 equals 24 parameter sets of 40 bytes plus an 8-byte header, the size
        /// ChannelConfig.ToTelegram produces and GetTransferData checks.
        /// </summary>
        private const int FunctionProgsStart = 8;
        private const int FunctionProgsLength = 968;
        private const int SetBusSensorRwStart = 48;
        private const int SetBusSensorRwLength = 8;
        /// <summary>
        /// TDCfg covers 2608..2614. TDGroup is the next byte, 2615, and XBasicCfg follows at 2616.
        /// </summary>
        private const int TDCfgStart = 2608;
        private const int TDCfgLength = 7;
        private const int SensorsStart = 2416;
        private const int SensorsLength = 64;
        private const int SensorCfgStart = 2480;
        private const int SensorCfgLength = 64;
        /// <summary>
        /// 58 matches BasicCfg.ToTelegram; GetTransferData throws for any other length before
        /// writing.
        /// </summary>
        private const int BasicCfgStart = 2544;
        private const int BasicCfgLength = 58;
        private const int XBasicCfgStart = 2616;
        private const int XBasicCfgLength = 24;
        private const int NodeNameStart = 3816;
        private const int NodeNameLength = 32;
        private const int TDGroupStart = 2615;
        private const int TDGroupLength = 1;
        private const int OperTimeStart = 2193;
        private const int OperTimeLength = 2;
        private const int MasterCfgStart = 2608;
        private const int MasterCfgLength = 5;
        private const int HeaterCfgStart = 2608;
        private const int HeaterCfgLength = 3;
        private const int StatisticCfgStart = 2058;
        private const int StatisticCfgLength = 6;
        /// <summary>
        /// StatisticRAM spans 1060..1083. MediaCounter is its first 4 bytes, StatisticFlush (1069)
        /// is its byte at offset 9, and StatisticCounter (1072, 12 bytes) is its last 12 bytes.
        /// These are the same offsets StatisticValues.FromData uses for a 24-byte block.
        /// </summary>
        private const int StatisticRAMStart = 1060;
        private const int StatisticRAMLength = 24;
        private const int StatisticCounterStart = 1072;
        private const int StatisticCounterLength = 12;
        private const int StatisticDataStart = 2072;
        private const int StatisticDataLength = 321;
        private const int StatisticTdOkStart = 2199;
        private const int StatisticTdOkLength = 1;
        private const int StatisticFlushStart = 1069;
        private const int StatisticFlushLength = 1;
        /// <summary>
        /// ApMasterCfg reads the same 14 bytes at 2544 that BasicCfg starts with, interpreted by
        /// ApMasterCfg.FromTelegram instead.
        /// </summary>
        private const int ApMasterCfgStart = 2544;
        private const int ApMasterCfgLength = 14;
        private const int MediaCounterStart = 1060;
        private const int MediaCounterLength = 4;
        private const int FarConfigStart = 2816;
        private const int FarConfigLength = 4;

        // public fields

        public string
            SortKey = "",
            Serial = "";
        /// <summary>
        /// Set by LiveHeartBeat and cleared by PeriodicCheck when heartbeats stop. Painting, name
        /// polling and GetOverview all depend on it.
        /// </summary>
        public bool
            Alive;
        /// <summary>
        /// DemoZone is toggled by SetZone under the demo handler. Group is taken from each
        /// heartbeat, and tmpGroup is the byte GetTransferData sends for a TDGroup write, so it
        /// must hold the new group before SetGroup runs.
        /// </summary>
        public int
            DemoZone = 1,
            Group,
            tmpGroup;
        /// <summary>
        /// Hubs this node belongs to. GetFolderNames, HasParentFolder, HasParentIsle, RecalcIsles
        /// and PeriodicCheck iterate these arrays without a null check, so they must be assigned
        /// before those methods run.
        /// </summary>
        public Hub[]
            Folder;
        /// <summary>
        /// The hub whose Handler carries every telegram for this node; TransferData, the actions
        /// and the flash-loader calls all go through ECC.Handler.
        /// </summary>
        public Hub
            ECC;
        public Hub[]
            Isle;
        /// <summary>
        /// Filled by LoadFromFile. ShortInfo holds at most the first 96 characters of the first
        /// notes line, trimmed, and the _en and _xx fields hold the same for the other two note
        /// sections.
        /// </summary>
        public string
            Notes = "",
            ShortInfo = "";
        /// <summary>
        /// Cleared when the module is lost, regained, sends a non-zero reset heartbeat byte, or
        /// drops to the no-group value. GetOverview requires it to be false.
        /// </summary>
        public bool
            TriedReadConfig;
        public string
            Notes_en = "",
            ShortInfo_en = "",
            Notes_xx = "",
            ShortInfo_xx = "";

        // private fields

        private int
            CheckCounter, PaintCounter;
        /// <summary>
        /// Cleared when a prepare step fails while the module reports Busy, which makes
        /// TransferData refuse further requests. LiveHeartBeat sets it again when the module is
        /// regained or sends a reset heartbeat.
        /// </summary>
        private bool TransferActivated = true;
        /// <summary>
        /// The TransferError value last seen by LiveHeartBeat; a change between heartbeats forces a
        /// repaint so the error state shows.
        /// </summary>
        private bool LastTransferError;
        /// <summary>
        /// The current worker thread. Working checks whether it is alive, and StopTransfer aborts
        /// and joins it.
        /// </summary>
        private Thread TransferTh;
        /// <summary>
        /// Shared by all nodes: each Transfer thread waits while more than five others run, then
        /// increments it and decrements it in its finally block.
        /// </summary>
        private static int WorkingThreads;
        private IContainer components;
        private ToolTip toolTip2;

        // local tree
        public BasicCfg
            Basic;
        /// <summary>
        /// Local images of the module's configuration areas. Each is filled from a transfer, a file
        /// or a save string, and turned back into bytes by its ToTelegram.
        /// </summary>
        public XBasicCfg
            XBasic;
        public ChannelConfig
            Channels;
        public CounterConfig
            Counters;
        public TdConfig
            TD;
        /// <summary>
        /// SensorBusMember objects built from a Sensors read. LiveHeartBeat requests that read
        /// while the list is empty and the heartbeat reports a sensor bus.
        /// </summary>
        public System.Collections.ArrayList
            SensorBusMembers;
        public StatisticValues
            Statistic;
        public SummaryInfo
            Summary;
        public FarConfig
            FAR;

        // additional functions depending on configuration
        public LogicCtrl
            Logic;
        /// <summary>
        /// Logic and Media are handled in this software rather than by the module: LiveActorInfo
        /// and LiveSensorInfo feed them actor and sensor edges, and PeriodicCheck polls Media.
        /// </summary>
        public MediaCtrl
            Media;
        /// <summary>
        /// TdMaster, ReservoirHeater and ApMaster are written only for groups 13, 14 and 12
        /// respectively, as GetTransferData checks.
        /// </summary>
        public TdMasterCfg
            TdMaster;
        public ReserviorHeaterCfg
            ReservoirHeater;
        public ApMasterCfg
            ApMaster;

        // live data
        public LiveInfo
            Live = new LiveInfo();
        /// <summary>
        /// Live holds the latest heartbeat, actor and sensor state; Aquapay holds the latest cabin
        /// status from LiveAquapayInfo.
        /// </summary>
        public AquapayInfo
            Aquapay = new AquapayInfo();
        public byte
            WaitForFlashAck = 0xFF;
        // transfer status
        public TransferStatus TransferSt;
        /// <summary>
        /// -1 while no transfer runs. Transfer sets it to 0 per part and, when writing, advances it
        /// by the bytes already sent of the current part.
        /// </summary>
        public int TransferProgress = -1;
        /// <summary>
        /// Counts bytes written across all parts of one TransferData call, for comparison with
        /// GetTransferCount. The read path does not change it.
        /// </summary>
        public int TransferedDataCount = 0;
        /// <summary>
        /// Incremented before each prepare telegram and sent big-endian in its last two bytes and
        /// in TransferEnd, so replies can be matched. The constructor starts it at a random value.
        /// </summary>
        public ushort TransferId;
        /// <summary>
        /// Filled from outside with the bytes of a read. Transfer clears it before each prepare
        /// telegram and treats fewer than Length bytes as an error.
        /// </summary>
        public System.Collections.Generic.List<byte>
            TransferBuffer = new System.Collections.Generic.List<byte>();
        // message handling
        public System.Collections.Generic.List<Warning>
            warnings = new System.Collections.Generic.List<Warning>();
        /// <summary>
        /// Per-number counters indexed by the warning byte; 256 slots cover every byte value, so
        /// the increment cannot go out of range.
        /// </summary>
        public int[]
            WarningCount = new int[256];
        /// <summary>
        /// messages and MessageCount work like warnings and WarningCount, for LiveMessage.
        /// </summary>
        public System.Collections.Generic.List<Message>
            messages = new System.Collections.Generic.List<Message>();
        public int[]
            MessageCount = new int[256];
        #region Static constructor

        /// <summary>
        /// Sets the default size and centre. Font.Height reflects the current screen resolution, so
        /// the check compares it with the rounded-up height at 120 DPI and, when the two match,
        /// lowers the temperature font by 1.6 points.
        /// </summary>
        static Node()
        {
            DefaultNodeSize = new Size(150, 96);
            Center = DefaultNodeSize.Width / 2;

            if (Math.Ceiling(Node.Fonts.Temperature.GetHeight(120)) == Node.Fonts.Temperature.Height)
            {
                Node.Fonts.Temperature = new Font(Node.Fonts.Temperature.FontFamily, Node.Fonts.Temperature.Size - 1.6F);
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Creates every configuration object up front, so none of the tree fields is null on a new
        /// node; ConfigRead's setter depends on this. Basic, Summary and Media get this node as
        /// owner.
        /// </summary>
        public Node()
        {
            InitializeComponent();
            // Seeding from the clock ticks gives each node a different starting TransferId; the
            // cast to int keeps only the low 32 bits of the tick count.
            Random random = new Random((int)DateTime.Now.Ticks);
            TransferId = (ushort)random.Next(65535);
            // Replaces the 150 x 96 size set in InitializeComponent with Hub.DefaultHubSize.
            this.Width = Hub.DefaultHubSize.Width;
            this.Height = Hub.DefaultHubSize.Height;
            Basic = new BasicCfg(this);
            XBasic = new XBasicCfg();
            Channels = new ChannelConfig();
            SensorBusMembers = new System.Collections.ArrayList();
            Statistic = new StatisticValues();
            Counters = new CounterConfig();
            TD = new TdConfig();
            Summary = new SummaryInfo(this);
            FAR = new FarConfig();
            TdMaster = new TdMasterCfg();
            ReservoirHeater = new ReserviorHeaterCfg();
            ApMaster = new ApMasterCfg();
            Logic = new LogicCtrl();
            Media = new MediaCtrl(this);
        }
        /// <summary>
        /// The control's Name doubles as the module name: PaintNode shows it and a NodeName write
        /// sends it.
        /// </summary>
        public Node(string name)
            : this()
        {
            this.Name = name;
        }
        #endregion

        #region configuration files

        /// <summary>
        /// Reads the text format SaveToFile writes. Each line with a colon is a "Key : hex" pair
        /// whose hex part Tools.DeDump turns into bytes for the matching part, and [Notes],
        /// [Notes_en] and [Notes_xx] blocks run until a line starting with [END in any case.
        /// Exceptions on a line are swallowed and only that line is lost, so a damaged entry leaves
        /// its part unchanged.
        /// </summary>
        public void LoadFromFile(string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    string line = "";
                    // ReadLine returns null at the end of the file, which ends the loop.
                    while (line != null)
                    {
                        line = reader.ReadLine();
                        if (line != null)
                        {
                            try
                            {
                                line = line.Trim();
                                int pos = line.IndexOf(":");
                                if (pos != -1)
                                {
                                    byte[] data = Tools.DeDump(line.Substring(pos + 1));
                                    // Prefixes are tested in this order; "XBasic" does not start
                                    // with "Basic", so each key reaches its own branch. A Basic
                                    // value of 128 bytes also sets the sensors array, as
                                    // BasicCfg.FromTelegram shows, while "Sensors" assigns the
                                    // parsed array itself to Basic.sensors.
                                    if (line.StartsWith("Basic"))
                                        Basic.FromTelegram(data);
                                    else if (line.StartsWith("XBasic"))
                                        XBasic.FromTelegram(data);
                                    else if (line.StartsWith("Channels"))
                                        Channels.FromData(data);
                                    else if (line.StartsWith("Counter"))
                                        Counters.FromData(data);
                                    else if (line.StartsWith("ThermDes"))
                                        TD.FromData(data);
                                    else if (line.StartsWith("Sensors"))
                                        Basic.sensors = data;
                                }
                                // The first line after the marker becomes the start of Notes, and
                                // its first 96 characters, trimmed, become ShortInfo. For example,
                                // a 120-character line gives a ShortInfo of characters 0..95,
                                // trimmed.
                                if (line.StartsWith("[Notes]"))
                                {
                                    Notes = reader.ReadLine();
                                    ShortInfo = Notes.Length <= 96 ? Notes.Trim() : Notes.Substring(0, 96).Trim();
                                    // CRLF follows the first line only when its trimmed start is
                                    // non-empty, so a blank first line is joined directly to the
                                    // next line.
                                    if (ShortInfo.Length > 0)
                                        Notes += "\r\n";
                                    // Peek returns -1 at the end of the stream, so a block without
                                    // an end marker runs to the end of the file, as SaveNullFile's
                                    // output requires.
                                    while (reader.Peek() >= 0)
                                    {
                                        string s = reader.ReadLine();
                                        if (s.ToUpper().StartsWith("[END"))
                                            break;
                                        Notes = Notes + s + "\r\n";
                                    }
                                }
                                // Same handling as [Notes] for the second note language.
                                if (line.StartsWith("[Notes_en]"))
                                {
                                    Notes_en = reader.ReadLine();
                                    ShortInfo_en = Notes_en.Length <= 96 ? Notes_en.Trim() : Notes_en.Substring(0, 96).Trim();
                                    if (ShortInfo_en.Length > 0)
                                        Notes_en += "\r\n";
                                    while (reader.Peek() >= 0)
                                    {
                                        string s = reader.ReadLine();
                                        if (s.ToUpper().StartsWith("[END"))
                                            break;
                                        Notes_en = Notes_en + s + "\r\n";
                                    }
                                }
                                // Same handling as [Notes] for the third note language.
                                if (line.StartsWith("[Notes_xx]"))
                                {
                                    Notes_xx = reader.ReadLine();
                                    ShortInfo_xx = Notes_xx.Length <= 96 ? Notes_xx.Trim() : Notes_xx.Substring(0, 96).Trim();
                                    if (ShortInfo_xx.Length > 0)
                                        Notes_xx += "\r\n";
                                    while (reader.Peek() >= 0)
                                    {
                                        string s = reader.ReadLine();
                                        if (s.ToUpper().StartsWith("[END"))
                                            break;
                                        Notes_xx = Notes_xx + s + "\r\n";
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            // Cleared after loading, so a freshly loaded file counts as unmodified even if bit 7
            // of Basic byte 12 was set in it.
            Basic.Modified = false;
        }

        /// <summary>
        /// Clears Modified before Basic.ToTelegram runs, because ToTelegram writes Modified into
        /// bit 7 of byte 12, so the saved file stores the flag cleared. FileMode.Create replaces an
        /// existing file. Keys are padded so the colons line up; LoadFromFile only checks each
        /// line's prefix.
        /// </summary>
        public void SaveToFile(string fileName)
        {
            Basic.Modified = false;
            using (FileStream stream = new FileStream(fileName, FileMode.Create))
            {
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    writer.WriteLine("[Configuration]");
                    writer.WriteLine("Basic    : " + Tools.HexDump(Basic.ToTelegram(), true));
                    writer.WriteLine("XBasic   : " + Tools.HexDump(XBasic.ToTelegram(), true));
                    writer.WriteLine("Channels : " + Tools.HexDump(Channels.ToTelegram(), true));
                    writer.WriteLine("Counter  : " + Tools.HexDump(Counters.ToTelegram(), true));
                    writer.WriteLine("ThermDes : " + Tools.HexDump(TD.ToTelegram(), true));
                    writer.WriteLine("Sensors  : " + Tools.HexDump(Basic.sensors, true));
                    // Each note block ends with an [End_...] marker, which stops LoadFromFile's
                    // case-insensitive [END test.
                    writer.WriteLine("[Notes]");
                    writer.WriteLine(Notes);
                    writer.WriteLine("[End_Notes]");
                    writer.WriteLine("[Notes_en]");
                    writer.WriteLine(Notes_en);
                    writer.WriteLine("[End_Notes_en]");
                    writer.WriteLine("[Notes_xx]");
                    writer.WriteLine(Notes_xx);
                    writer.WriteLine("[End_Notes_xx]");
                }
            }
        }

        /// <summary>
        /// Writes a zeroed configuration in the layout LoadFromFile parses, with one notes line and
        /// no end marker. Basic gets 64 zero bytes; BasicCfg.FromTelegram reads only the first 58
        /// because the length is not 128.
        /// </summary>
        public void SaveNullFile(string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Create))
            {
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    writer.WriteLine("[Configuration]");
                    writer.WriteLine("Basic    : " + Tools.HexDump(new byte[64], true));
                    writer.WriteLine("XBasic   : " + Tools.HexDump(new byte[24], true));
                    writer.WriteLine("Channels : " + Tools.HexDump(new byte[FunctionProgsLength], true));
                    writer.WriteLine("Counter  : " + Tools.HexDump(new byte[6], true));
                    writer.WriteLine("ThermDes : " + Tools.HexDump(new byte[7], true));
                    writer.WriteLine("Sensors  : " + Tools.HexDump(new byte[64], true));
                    writer.WriteLine("[Notes]");
                    writer.WriteLine("ID 00000");
                }
            }
        }

        /// <summary>
        /// Builds "Key|hex" pairs joined by ';', ending with a Summary pair whose value is a
        /// comma-separated list of key=value items. The ID is padded to five digits, so 42 becomes
        /// "00042", and the date uses the invariant culture so FromSaveString can parse it on any
        /// locale. Values must not contain ';', '|', ',' or '=', because FromSaveString splits on
        /// them.
        /// </summary>
        public string GetSaveString()
        {
            string s = "Basic|" + Tools.HexDump(Basic.ToTelegram(), true);
            s = s + ";XBasic|" + Tools.HexDump(XBasic.ToTelegram(), true);
            s = s + ";Channel|" + Tools.HexDump(Channels.ToTelegram(), true);
            s = s + ";Counter|" + Tools.HexDump(Counters.ToTelegram(), true);
            s = s + ";TD|" + Tools.HexDump(TD.ToTelegram(), true);
            s = s + ";Heater|" + Tools.HexDump(ReservoirHeater.ToTelegram(), true);
            s = s + ";Master|" + Tools.HexDump(TdMaster.ToTelegram(), true);
            s = s + ";ApMaster|" + Tools.HexDump(ApMaster.ToTelegram(), true);
            s = s + ";Summary|AmaturenID=" + Channels.ID.ToString("00000") + ",FirmwareID=" + Summary.FirmwareID + ",HardwareID=" + Summary.HardwareID + ",ProtuctionDate=" + Summary.ProductionDate.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",Group=" + Group.ToString();
            return s;
        }

        /// <summary>
        /// Splitting on both ';' and '|' with empty entries removed gives a flat list of keys and
        /// values: "Basic|0A;TD|0B" becomes Basic, 0A, TD, 0B. The loop steps by two, ignores a
        /// trailing key that has no value, compares keys in lower case, and skips unknown keys.
        /// </summary>
        public void FromSaveString(string Config)
        {
            string[] parts = Config.Split(new char[] { ';', '|' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length - 1; i += 2)
            {
                switch (parts[i].ToLower())
                {
                    case "basic": Basic.FromTelegram(Tools.DeDump(parts[i + 1])); break;
                    case "xbasic": XBasic.FromTelegram(Tools.DeDump(parts[i + 1])); break;
                    case "channel": Channels.FromData(Tools.DeDump(parts[i + 1])); break;
                    case "counter": Counters.FromData(Tools.DeDump(parts[i + 1])); break;
                    case "td": TD.FromData(Tools.DeDump(parts[i + 1])); break;
                    case "heater": ReservoirHeater.FromTelegram(Tools.DeDump(parts[i + 1])); break;
                    case "master": TdMaster.FromData(Tools.DeDump(parts[i + 1])); break;
                    case "apmaster": ApMaster.FromTelegram(Tools.DeDump(parts[i + 1])); break;
                    // "statistik" and "sensobus" are accepted, although GetSaveString writes
                    // neither; "sensobus" is ignored.
                    case "statistik": Statistic.FromData(Tools.DeDump(parts[i + 1])); break;
                    case "summary":
                        // Splitting "AmaturenID=00042,Group=3" on ',' and '=' gives name and value
                        // in turn. Items with an empty value are skipped, so the previous value
                        // stays.
                        string[] values = parts[i + 1].Split(new char[] { ',', '=' });
                        for (int j = 0; j < values.Length - 1; j += 2)
                        {
                            if (values[j + 1].Length != 0)
                            {
                                switch (values[j].ToLower())
                                {
                                    case "amaturenid":
                                        int id;
                                        // A value that is not a number sets the ID to 0 instead of
                                        // keeping the old one.
                                        if (int.TryParse(values[j + 1], out id))
                                            Channels.ID = id;
                                        else
                                            Channels.ID = 0;
                                        break;
                                    case "firmwareid":
                                        Summary.FirmwareID = values[j + 1];
                                        break;
                                    case "hardwareid":
                                        // Dots are removed, so "1.2" becomes "12", matching the
                                        // dotless form SetTransferedData builds.
                                        Summary.HardwareID = values[j + 1].Replace(".", string.Empty);
                                        break;
                                    case "protuctiondate":
                                        // DateTime.Parse throws FormatException on text it cannot
                                        // read. There is no catch here, so the exception reaches
                                        // the caller and the remaining pairs are not applied.
                                        Summary.ProductionDate = DateTime.Parse(values[j + 1], System.Globalization.CultureInfo.InvariantCulture);
                                        break;
                                    case "group":
                                        // A failed TryParse sets Group to 0, and values outside
                                        // 0..15 are also forced to 0.
                                        int.TryParse(values[j + 1], out Group);
                                        if (Group < 0 || Group > 15)
                                            Group = 0;
                                        break;
                                }
                            }
                        }
                        break;
                    case "sensobus":
                        break;
                }
                // Runs after every pair, so Channels does not count as read from the module. The
                // other parts keep the ConfigRead time their parsers set.
                Channels.ConfigRead = DateTime.MinValue;
            }
        }
        #endregion

        #region alive information

        /// <summary>
        /// Builds a three-digit group prefix plus Name, adding 100 to groups below 10. Group 3 with
        /// name "X" gives "103X" and group 12 gives "012..." so groups 10 to 99 sort first, then
        /// groups 0 to 9, then higher values such as 255. Returns true only when the key changed,
        /// so the caller knows a re-sort is needed.
        /// </summary>
        public bool CalcSortKey()
        {
            bool result = false;
            int group;
            string s;
            group = Group;
            if (group < 10)
                group += 100;
            s = group.ToString("000") + Name;
            if (s != SortKey)
            {
                SortKey = s;
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Objects that are not Nodes compare as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is Node)
                return SortKey.CompareTo(((Node)obj).SortKey);
            return 0;
        }

        /// <summary>
        /// Called repeatedly from outside. LiveHeartBeat resets CheckCounter, so the counter
        /// measures calls since the last heartbeat. Past the limit, the alive-to-lost transition
        /// clears live and transfer state once. Within the limit, the method drives Media limits,
        /// repaints the credit countdown, and re-sends mode and zone when their timeout expires; in
        /// both cases a due name read is requested while the node is alive.
        /// </summary>
        public void PeriodicCheck()
        {
            CheckCounter++;
            // A grouped node is lost after more than 10 calls without a heartbeat, an ungrouped
            // one after more than 60.
            if ((Group != cADDRESS_NO_GROUP && CheckCounter > 10) || (Group == cADDRESS_NO_GROUP && CheckCounter > 60))
            {
                // Only the transition from alive runs this cleanup; later calls keep counting
                // without repeating it.
                if (Alive)
                {
                    Alive = false;
                    // Aborts a running transfer so its thread stops waiting for replies from a
                    // module that no longer answers.
                    StopTransfer();
                    // Clearing ConfigRead and TriedReadConfig makes GetOverview true again once
                    // the module returns, so its configuration is read anew.
                    ConfigRead = DateTime.MinValue;
                    TriedReadConfig = false;
                    Live.Actor11 = Live.Actor12 = Live.Actor21 = Live.Actor22 = Live.Actor3 = ActorState.Off;
                    Live.TdPhase = 0;
                    Live.OperationModeDesc = "";
                    Live.OperationMode = OperationMode.On;
                    Network.Host.NodeConfigurationChanged(this, false);
                    Network.Host.Log(this, "Modul lost");
                    this.Invalidate();
                    // The loop variable shadows the Isle field; each hub the node belongs to
                    // recalculates after the loss.
                    foreach (Hub Isle in Isle)
                    {
                        Isle.Recalc();
                    }
                }
            }
            else
            {
                // Media.Actor 1 watches Actor11 and 2 watches Actor21; the current on-state lets
                // ActorLimit check an over-long run while the actor is still on.
                if (Media.Actor > 0)
                    Media.ActorLimit(false, ((Media.Actor == 1) && (Live.Actor11 == ActorState.On)) || ((Media.Actor == 2) && (Live.Actor21 == ActorState.On)));
                // Repaints every 10th call while the credit is shown, so PaintNode's countdown
                // advances. PaintNode resets PaintCounter, so the count restarts after any
                // repaint.
                if ((Logic.Action > 0) && (Logic.RemainderCredit))
                    if (++PaintCounter > 9)
                    {
                        PaintCounter = 0;
                        this.Invalidate();
                    }
                // Live.SetModeOnTimeout starts at DateTime.MaxValue, so this block does nothing
                // until that field is set to an earlier time elsewhere. After that it runs at most
                // every 20 s, and not in Init mode, restoring mode On and zone A when they differ.
                if (Live.OperationMode != OperationMode.Init)
                    if (Live.SetModeOnTimeout < DateTime.Now)
                    {
                        Live.SetModeOnTimeout = DateTime.Now.AddSeconds(20);
                        if (Live.OperationMode != OperationMode.On)
                            SetOperationMode(OperationMode.On);
                        if (Live.TimeZone == 1)
                            SetZone(0);
                    }
            }

            if (Alive)
            {
                // Requests the name while GetNameTimeout has passed and the group is below the
                // no-group value, retrying every 20 s. SetName sets the timeout to MaxValue, which
                // stops polling until LiveHeartBeat or a NodeName write resets it to MinValue.
                if (Summary.GetNameTimeout < DateTime.Now && Group < cADDRESS_NO_GROUP)
                {
                    Summary.GetNameTimeout = DateTime.Now.AddSeconds(20);
                    TransferData(TransferParts.NodeName);
                }
            }
        }

        /// <summary>
        /// Returns true when any of the 24 parameter sets has trigger index 2 active and bit value
        /// 4 set in TriggerAnd. The scan order (set 1 before set 0) does not affect the result.
        /// </summary>
        public bool GetApcActive()
        {
            for (int zone = 0; zone < 3; zone++)
            {
                for (int set = 1; set >= 0; set--)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (Channels.Set[zone, set, i].TriggerActive[2] &&
                            (Channels.Set[zone, set, i].TriggerAnd & 4) == 4)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reads Set[channel, zone, i], and Set is sized [3, 2, 4], so channel must be 0..2 and
        /// zone 0..1. Returns the Runtime of the first of the four entries that is active with
        /// TouchPanelRuntime and FixedRuntime set; otherwise it returns 0 with valid false.
        /// </summary>
        public decimal GetRuntime(int channel, int zone, out bool valid)
        {
            decimal result;
            result = 0;
            valid = false;
            for (int i = 0; i < 4; i++)
                if (Channels.Set[channel, zone, i].Active && Channels.Set[channel, zone, i].TouchPanelRuntime && Channels.Set[channel, zone, i].FixedRuntime)
                {
                    result = Channels.Set[channel, zone, i].Runtime;
                    valid = true;
                    break;
                }
            return result;
        }

        /// <summary>
        /// Writes the value into every matching entry, not only the first one GetRuntime reads.
        /// </summary>
        public void SetRuntime(int channel, int zone, decimal value)
        {
            for (int i = 0; i < 4; i++)
                if (Channels.Set[channel, zone, i].Active && Channels.Set[channel, zone, i].TouchPanelRuntime && Channels.Set[channel, zone, i].FixedRuntime)
                {
                    Channels.Set[channel, zone, i].Runtime = value;
                }
        }

        /// <summary>
        /// Looks through the four entries for one that is active with TouchPanelSensorReach, then
        /// returns the setting of its first active sensor-bus slot (0..7). Returns 0 with valid
        /// false when no such slot exists.
        /// </summary>
        public byte GetSensorReach(int channel, int zone, out bool valid)
        {
            byte result = 0;
            valid = false;
            for (int i = 0; i < 4; i++)
                if (Channels.Set[channel, zone, i].Active && Channels.Set[channel, zone, i].TouchPanelSensorReach)
                    for (int j = 0; j < 8; j++)
                        if (Channels.Set[channel, zone, i].SensorBusActive[j])
                        {
                            result = Channels.Set[channel, zone, i].SensorBusSetting[j];
                            valid = true;
                            return result;
                        }
            return result;
        }

        /// <summary>
        /// Writes every active slot of every matching entry. Decimal.ToByte drops the fraction and
        /// throws OverflowException for values outside 0..255.
        /// </summary>
        public void SetSensorReach(int channel, int zone, decimal value)
        {
            for (int i = 0; i < 4; i++)
                if (Channels.Set[channel, zone, i].Active && Channels.Set[channel, zone, i].TouchPanelSensorReach)
                    for (int j = 0; j < 8; j++)
                        if (Channels.Set[channel, zone, i].SensorBusActive[j])
                        {
                            Channels.Set[channel, zone, i].SensorBusSetting[j] = Decimal.ToByte(value);
                        }
        }

        /// <summary>
        /// In thermal disinfection the phase is appended; phase 3 gives the mode text followed by "
        /// 3".
        /// </summary>
        public string GetOpModeDesc()
        {
            if (Live.OperationMode == OperationMode.ThermicDesinfection)
                return GetModeDesc(Live.OperationMode) + " " + Live.TdPhase.ToString();
            return GetModeDesc(Live.OperationMode);
        }
        /// <summary>
        /// Looks up the resource "Mode" plus the numeric value, so Cleaning looks up "Mode8". The
        /// enum name is used when no text exists.
        /// </summary>
        public static string GetModeDesc(OperationMode mode)
        {
            string s = Texte.ResourceManager.GetString("Mode" + ((Int32)mode).ToString());
            if (s == null)
                s = mode.ToString();
            return s;
        }

        /// <summary>
        /// Resource key "Warning" plus the number, with "Warning 37" style text as the fallback
        /// when no resource exists.
        /// </summary>
        public static string GetWarningDesc(int warning)
        {
            string s = Texte.ResourceManager.GetString("Warning" + warning.ToString());
            if (s == null)
                s = "Warning " + warning.ToString();
            return s;
        }
        /// <summary>
        /// Both the resource text and the fallback text get " on" or " off" appended from state.
        /// </summary>
        public static string GetMessageDesc(int message, bool state)
        {
            string s = Texte.ResourceManager.GetString("Message" + message.ToString());
            if (s == null)
                s = "Message " + message.ToString() + (state ? " on" : " off");
            else
                s = s + (state ? " on" : " off");
            return s;
        }

        /// <summary>
        /// Tests only the first two bytes, so the array must hold at least two. When both are 0xFF
        /// the whole array is zeroed in place, the caller's data included, and true is returned;
        /// for example 0xFF 0xFF 0x05 becomes 0 0 0.
        /// </summary>
        private static bool ZeroIfFF(byte[] data)
        {
            bool result = false;
            if ((data[0] == 0xFF) && (data[1] == 0xFF))
            {
                result = true;
                for (int i = 0; i < data.Length; i++)
                    data[i] = 0;
            }
            return result;
        }

        /// <summary>
        /// 0x00 and 0xFF both read as zero. Otherwise the byte times the step is rounded to one
        /// decimal, so 200 with step 0.01294 gives 2.588, which becomes 2.6.
        /// </summary>
        private static decimal ByteToVoltage(byte val, decimal Increment)
        {
            decimal result;
            if ((val == 0x00) || (val == 0xFF))
                result = decimal.Zero;
            else
                result = decimal.Round(((decimal)val) * Increment, 1);
            return result;
        }
        /// <summary>
        /// 0xFF maps to -1000, which callers use as "no value". val / 2 is integer division before
        /// the decimal cast, so 130 and 131 both give 65 - 25 = 40, and 0 gives -25, which
        /// GetTempString and PaintNode treat as an error or hide.
        /// </summary>
        private static decimal ByteToTemperature(byte val)
        {
            decimal result;
            if (val == 0xFF)
                result = decimal.Zero - 1000;
            else
                result = ((decimal)(val / 2)) - 25;
            return result;
        }
        /// <summary>
        /// Inverse of ByteToTemperature: 40 gives (40 + 25) * 2 = 130, and -1000 gives 0xFF. The
        /// decimal-to-byte cast drops fractions (40.7 gives 131) and throws OverflowException when
        /// (temp + 25) * 2 leaves 0..255, roughly outside -25..102.5.
        /// </summary>
        private static byte TemperatureToByte(decimal temp)
        {
            if (temp == decimal.Zero - 1000)
                return 0xFF;
            temp += 25;
            temp *= 2;
            return (byte)temp;
        }

        /// <summary>
        /// -1000 shows FillChar and -25 shows the error text. Other values are rounded with
        /// decimal.Round, which rounds halves to even, so 22.5 shows "22°" and 23.5 shows "24°".
        /// </summary>
        public static string GetTempString(decimal Temp, string FillChar, bool AddNewLine)
        {
            string s = "";
            if (Temp == 0 - 1000)
                s = FillChar;
            else if (Temp == 0 - 25)
                s = Texte.Error;
            else
                s = decimal.Round(Temp, 0).ToString() + "°";
            if (AddNewLine)
                s += Environment.NewLine;
            return s;
        }

        /// <summary>
        /// For example "A3000 Modul: G: 3 S: " followed by the serial, " - " and the name.
        /// </summary>
        public override string ToString()
        {
            return "A3000 Modul: G: " + Group.ToString() + " S: " + Serial + " - " + Name;
        }

        /// <summary>
        /// Each folder name is followed by ';', so two folders A and B give "A;B;".
        /// </summary>
        public string GetFolderNames()
        {
            string result = "";
            foreach (Hub Folder in Folder)
                result = result + Folder.Name + ";";
            return result;
        }
        /// <summary>
        /// Compares each folder with == against the given hub.
        /// </summary>
        public bool HasParentFolder(Hub parent)
        {
            for (int i = 0; i < Folder.Length; i++)
                if (Folder[i] == parent)
                    return true;
            return false;
        }
        public bool HasParentIsle(Hub Isle)
        {
            for (int i = 0; i < this.Isle.Length; i++)
                if (this.Isle[i] == Isle)
                    return true;
            return false;
        }
        #endregion

        #region Transfer data related

        /// <summary>
        /// Wraps the public _WaitForAck field declared further down.
        /// </summary>
        public byte WaitForAck
        {
            get { return _WaitForAck; }
            set { _WaitForAck = value; }
        }
        /// <summary>
        /// Reads the Error bit, which stays set until the next TransferData resets TransferSt.
        /// </summary>
        public bool TransferError
        {
            get { return (TransferSt & TransferStatus.Error) != 0; }
        }
        public bool Working
        {
            get { return TransferTh != null && TransferTh.IsAlive; }
        }

        /// <summary>
        /// Passing no Config makes Transfer read from the module instead of writing.
        /// </summary>
        public bool TransferData(TransferParts Parts)
        {
            return TransferData(Parts, null);
        }
        /// <summary>
        /// Starts a background transfer and returns right away: true means the thread started or
        /// the demo copy was done, not that data arrived. A null Config means read; otherwise the
        /// write data comes from Config through GetTransferData. Only one transfer per node can
        /// run, so a request while Working returns false.
        /// </summary>
        public bool TransferData(TransferParts Parts, Node Config)
        {
            // With the demo handler no thread runs. A write request copies each part from Config
            // by a ToTelegram and parse round trip, and any request returns true.
            if (ECC.Handler is DemoHandler)
            {
                if ((Parts & TransferParts.WriteConfig) != 0 && Config != null)
                {
                    Basic.FromTelegram(Config.Basic.ToTelegram());
                    XBasic.FromTelegram(Config.XBasic.ToTelegram());
                    Channels.FromData(Config.Channels.ToTelegram());
                    Counters.FromData(Config.Counters.ToTelegram());
                    TD.FromData(Config.TD.ToTelegram());
                }
                return true;
            }

            // Refused after a Busy failure cleared TransferActivated, or while the global
            // TransferStopped is set.
            if (!TransferActivated || TransferStopped)
                return false;
            try
            {
                if (Working)
                {
                    return false;
                }
                else if (ECC == null)
                {
                    return false;
                }
                else
                {
                    // Resetting state before Start means a caller polling right after this call
                    // sees progress 0 and no error from an earlier run.
                    TransferBuffer.Clear();
                    TransferProgress = 0;
                    TransferSt = TransferStatus.None;
                    TransferTh = new Thread(new ParameterizedThreadStart(Transfer));
                    TransferTh.Name = Name + " DataTransfer";
                    // Parts and Config travel in an object array because ParameterizedThreadStart
                    // takes a single object; Transfer unpacks it.
                    TransferTh.Start(new object[] { Parts, Config });
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Thread.Abort raises ThreadAbortException in Transfer, whose handler sends TransferEnd if
        /// a write was under way. Join blocks the caller until the thread has ended.
        /// </summary>
        public void StopTransfer()
        {
            if (Working)
            {
                TransferTh.Abort();
                TransferTh.Join();
            }
        }

        /// <summary>
        /// Global switch for all nodes: while set, TransferData refuses and queued Transfer threads
        /// return before they start.
        /// </summary>
        public static bool TransferStopped = false;
        public byte _WaitForAck = 0;

        /// <summary>
        /// Worker body: processes one part per loop pass until Parts is empty or Error is set. Each
        /// part needs a prepare telegram that something outside acknowledges by clearing Preparing.
        /// A read then waits for TransferEnd and enough bytes in TransferBuffer; a write sends
        /// 7-byte chunks, each waiting for WaitForAck to clear, then TransferEnd. The finally block
        /// resets progress and the shared thread count in every case.
        /// </summary>
        private void Transfer(object Info)
        {
            // Throttle: at most six threads pass this point at once. A stop request lets a waiting
            // thread leave without touching WorkingThreads.
            while (WorkingThreads > 5)
            {
                if (TransferStopped)
                {
                    return;
                }
                Thread.Sleep(10);
            }
            WorkingThreads++;
            try
            {
                TransferedDataCount = 0;
                TransferSt = TransferStatus.None;

                // Set once a config-changing part has been read; at the end it decides whether
                // NodeConfigurationRead is raised.
                bool SendSerNumr = false;
                TransferParts Parts = (TransferParts)((object[])Info)[0];
                // A null Config in the argument array marks a read.
                bool retrieve = (((object[])Info)[1] == null);
                Node Config = (Node)((object[])Info)[1];

                while (Parts != TransferParts.None && (TransferSt & TransferStatus.Error) == 0)
                {
                    // Plain assignment replaces every flag left over from the previous part; the
                    // loop condition has already ruled out Error.
                    TransferSt = TransferStatus.WaitForPrepareAck | (retrieve ? TransferStatus.Receive : TransferStatus.Send);
                    TransferParts CurrentPart = TransferParts.None;
                    int StartAdr = 0, Length = 0;
                    bool EEPRom = false, SetConfigChanged = false;

                    // Takes the highest-priority pending part, removes it from Parts, and reports
                    // whether it lives in EEPROM and whether it changes the configuration.
                    CurrentPart = GetNextTransferPart(ref Parts, out EEPRom, out SetConfigChanged);
                    GetPartStartLength(CurrentPart, out StartAdr, out Length);

                    if (CurrentPart != TransferParts.None)
                    {
                        Command Cmd;
                        if (retrieve)
                        {
                            if (EEPRom)
                                Cmd = Command.ReadEprom;
                            else
                                Cmd = Command.ReadFlash;
                        }
                        else
                        {
                            // Only EEPROM parts can be written; a flash part in a write request
                            // sets Error and ends the transfer.
                            if (!retrieve && !EEPRom)
                            {
                                TransferSt |= TransferStatus.Error;
                                break;
                            }
                            Cmd = Command.WriteEprom;
                        }
                        TransferId++;           //used for Can > identify telegrams
                        Console.WriteLine("DataTransfer: " + Name + " ID: " + TransferId.ToString());
                        // Prepare telegram: command, start address big-endian, length big-endian,
                        // a zero byte, and TransferId big-endian. BasicCfg (start 2544 = 0x09F0,
                        // length 58 = 0x003A) gives cmd, 09, F0, 00, 3A, 00, id high, id low.
                        byte[] Message = new byte[] { (byte)Cmd, (byte)(StartAdr >> 8 & 0xFF), (byte)(StartAdr & 0xFF), (byte)(Length >> 8 & 0xFF), (byte)(Length & 0xFF), 0, (byte)(TransferId >> 8 & 0xFF), (byte)(TransferId & 0xFF) };

                        DateTime TimeOut = DateTime.MinValue;
                        int TimeOutCount = -1;
                        // Preparing is not cleared inside this loop, so the loop ends when
                        // TransferSt is changed from outside, or through the error branch.
                        while ((TransferSt & TransferStatus.Preparing) != 0)
                        {
                            // The first pass always sends, because TimeOut starts at MinValue;
                            // after that the telegram is re-sent after 4 s of silence or at once
                            // when the module reports Busy.
                            if (TimeOut < DateTime.Now || (TransferSt & TransferStatus.Busy) != 0)
                            {
                                TimeOutCount++;
                                // A Busy reply waits 1 s, does not count as a timeout, and clears
                                // the Busy bit with XOR, which is known to be set here.
                                if ((TransferSt & TransferStatus.Busy) != 0)
                                {
                                    Thread.Sleep(1000);
                                    TimeOutCount--;
                                    TransferSt ^= TransferStatus.Busy;
                                }
                                TimeOut = DateTime.Now.AddSeconds(4);
                                // The buffer is cleared on every (re)send, so bytes from an
                                // earlier attempt cannot mix with the new reply.
                                TransferBuffer.Clear();
                                ECC.Handler.Send(Serial, Message);
                            }
                            else if (TimeOutCount == 3 || (TransferSt & TransferStatus.Cancel) != 0)
                            {
                                TransferSt |= TransferStatus.Error;
                                if ((TransferSt & TransferStatus.Busy) != 0)
                                {
                                    TransferActivated = false;      //Die Datenübergabe wird NICHT abgebrochen. Das einzige was
                                }                                   //passiert ist, dass "weitere" Übergaben abgebrochen werden.
                                break;
                            }
                            else
                            {
                                Thread.Sleep(1);
                            }
                        }
                        // A failed prepare ends the whole transfer, and the remaining parts are
                        // not attempted.
                        if ((TransferSt & TransferStatus.Error) != 0)
                            break;
                        if (retrieve)                // Read from node
                        {
                            // After a successful prepare the module has 20 s to deliver the data
                            // and signal TransferEnd.
                            TimeOut = DateTime.Now.AddSeconds(20);
                            while ((TransferSt & TransferStatus.TransferEnd) == 0)
                            {
                                if (TimeOut < DateTime.Now)
                                {
                                    TransferSt |= TransferStatus.Error;
                                    break;
                                }
                                Thread.Sleep(1);
                            }
                            // Fewer bytes than the part length is an error even if TransferEnd
                            // arrived; the trace shows "(End)" in that case, together with the
                            // received and expected counts.
                            if (TransferBuffer.Count < Length)
                            {
                                TransferSt |= TransferStatus.Error;
                                Network.Host.Trace(Serial + " Filetransfer-Error: " + ((TransferSt & TransferStatus.TransferEnd) == 0 ? " " : "(End) ") + TransferBuffer.Count.ToString() + "/" + Length.ToString(), Color.Red);
                                break;
                            }
                            TransferProgress = 0;
                            if (SetConfigChanged)
                                SendSerNumr = true;
                            // SetTransferedData posts to the UI thread with BeginInvoke. ToArray
                            // copies the list, so clearing TransferBuffer afterwards does not
                            // affect the posted data.
                            SetTransferedData(CurrentPart, TransferBuffer.ToArray());
                            // Cleared so no flag from this part carries over; the next pass sets
                            // the flags again.
                            TransferSt = TransferStatus.None;
                        }
                        else     //Write to node
                        {
                            // Runs on the UI thread through Invoke; a wrong length throws there,
                            // and the catch below turns that into Error.
                            byte[] WriteData = GetTransferData(CurrentPart, Config);
                            if (WriteData == null)
                            {
                                TransferSt |= TransferStatus.Error;
                            }
                            else
                            {
                                TransferProgress = 0;
                                // Sends the data in chunks of up to 7 bytes after the command
                                // byte. A 58-byte BasicCfg becomes 8 chunks of 7 and one of 2,
                                // that is 9 telegrams.
                                while (TransferProgress < WriteData.Length && (TransferSt & TransferStatus.Error) == 0)
                                {
                                    Message = new byte[8];
                                    Message[0] = (byte)Command.TransferData;
                                    int RestLength = WriteData.Length - TransferProgress;
                                    if (RestLength > 7) RestLength = 7;
                                    // The message array starts zeroed, so a short last chunk is
                                    // padded with zeros up to 8 bytes.
                                    Array.Copy(WriteData, TransferProgress, Message, 1, RestLength);
                                    TransferProgress += RestLength;
                                    // WaitForAck is cleared from outside when the module
                                    // acknowledges the chunk; each chunk has 4 s for that.
                                    TransferSt |= TransferStatus.WaitForAck;
                                    ECC.Handler.Send(Serial, Message);
                                    TimeOut = DateTime.Now.AddSeconds(4);
                                    while ((TransferSt & TransferStatus.WaitForAck) != 0)
                                    {
                                        Thread.Sleep(1);
                                        if (TimeOut < DateTime.Now)
                                        {
                                            Console.WriteLine("Error: Write Serial " + Serial + " > Ein paket senden und Ack abwarten > Kein Ack bis Timeout (4Sek.)");
                                            TransferSt |= TransferStatus.Error;
                                            break;
                                        }
                                    }
                                    // Adds the chunk length after the wait for the
                                    // acknowledgement.
                                    TransferedDataCount += RestLength;
                                }
                                if ((TransferSt & TransferStatus.Error) != 0)
                                    break;
                                // The end telegram carries the same TransferId as the prepare
                                // telegram.
                                Message = new byte[] { (byte)Command.TransferEnd, 0, 0, 0, 0, 0, (byte)(TransferId >> 8 & 0xFF), (byte)(TransferId & 0xFF) };
                                // XOR toggles Sending instead of clearing it; the module then has
                                // 4 s to confirm with TransferEnd.
                                TransferSt |= TransferStatus.SendTransferEnd;
                                TransferSt ^= TransferStatus.Sending;
                                ECC.Handler.Send(Serial, Message);
                                TimeOut = DateTime.Now.AddSeconds(4);
                                TimeOutCount = -1;
                                while ((TransferSt & TransferStatus.TransferEnd) == 0)
                                {
                                    Thread.Sleep(1);
                                    if (TimeOut < DateTime.Now)
                                    {
                                        TransferSt |= TransferStatus.Error;
                                        break;
                                    }
                                }
                                // Resetting GetNameTimeout makes PeriodicCheck read the name back
                                // after it was written.
                                if ((CurrentPart & TransferParts.NodeName) != 0)
                                {
                                    Summary.GetNameTimeout = DateTime.MinValue;
                                }
                            }
                        }
                    }
                }
                // Raised only for a read without error in which at least one config-changing part
                // arrived; it receives the Parts originally requested, not what remains.
                if ((SendSerNumr) && (retrieve) && ((TransferSt & TransferStatus.Error) == 0))
                    Network.Host.NodeConfigurationRead(this, (TransferParts)((object[])Info)[0]);
            }
            catch (ThreadAbortException)
            {
                // Reached through StopTransfer. Marks Error and Cancel and, during a write, closes
                // the module's transfer with a TransferEnd telegram.
                Console.WriteLine("Transfer aborted: ");
                TransferSt |= TransferStatus.Error | TransferStatus.Cancel;
                //Vorgang beenden
                if ((TransferSt & TransferStatus.Send) != 0)
                    ECC.Handler.Send(Serial, new byte[] { (byte)Command.TransferEnd, 0, 0, 0, 0, 0, (byte)(TransferId >> 8 & 0xFF), (byte)(TransferId & 0xFF) });
                // The finally block below repeats these resets, so progress is -1 and the buffer
                // is empty however the thread ends.
                TransferProgress = -1;
                TransferBuffer.Clear();
            }
            catch (Exception ex)
            {
                // Other exceptions, such as the length and group checks in GetTransferData, end
                // the transfer with Error.
                Console.WriteLine("Transfer error: " + ex.Message);
                TransferSt |= TransferStatus.Error;
            }
            finally
            {
                // WorkingThreads is decremented here only for threads that passed the throttle and
                // incremented it.
                TransferProgress = -1;
                TransferBuffer.Clear();
                WorkingThreads--;
            }
        }

        /// <summary>
        /// Picks one part from Parts in a fixed priority: NodeName, ProductionData,
        /// FirmwareVersion, TDCfg, FunctionProgs, SetBusSensorRw, Sensors, SensorCfg, BasicCfg,
        /// XBasicCfg, TDGroup, MasterCfg, HeaterCfg, the statistic parts, ApMasterCfg,
        /// MediaCounter, OperTime and finally FarConfig. For EMConfig this reads ProductionData and
        /// FirmwareVersion first and FarConfig last. EEPRom selects ReadEprom over ReadFlash and is
        /// required for writing; SetConfigChanged marks parts whose read triggers
        /// NodeConfigurationRead.
        /// </summary>
        private TransferParts GetNextTransferPart(ref TransferParts Parts, out bool EEPRom, out bool SetConfigChanged)
        {
            SetConfigChanged = false;
            EEPRom = false;

            TransferParts Part;
            if ((Part = Parts & TransferParts.NodeName) != 0)
            {
                EEPRom = true;
            }
            else if ((Part = Parts & TransferParts.ProductionData) != 0)
            {
                EEPRom = false;
                SetConfigChanged = true;
            }
            else if ((Part = Parts & TransferParts.FirmwareVersion) != 0)
            {
                EEPRom = false;
                SetConfigChanged = true;
            }
            else if ((Part = Parts & TransferParts.TDCfg) != 0)
            {
                EEPRom = true;
                SetConfigChanged = true;
            }
            else if ((Part = Parts & TransferParts.FunctionProgs) != 0)
            {
                EEPRom = true;
                SetConfigChanged = true;
            }
            else if ((Part = Parts & TransferParts.SetBusSensorRw) != 0)
            {
                EEPRom = true;
                SetConfigChanged = true;
            }
            else if ((Part = Parts & TransferParts.Sensors) != 0)
            {
                EEPRom = true;
                SetConfigChanged = true;
            }
            else if ((Part = Parts & TransferParts.SensorCfg) != 0)
            {
                EEPRom = true;
                SetConfigChanged = true;
            }
            else if ((Part = Parts & TransferParts.BasicCfg) != 0)
            {
                EEPRom = true;
                SetConfigChanged = true;
            }
            else if ((Part = Parts & TransferParts.XBasicCfg) != 0)
            {
                EEPRom = true;
                SetConfigChanged = true;
            }
            else if ((Part = Parts & TransferParts.TDGroup) != 0)
            {
                EEPRom = true;
            }
            else if ((Part = Parts & TransferParts.MasterCfg) != 0)
            {
                EEPRom = true;
                SetConfigChanged = true;
            }
            else if ((Part = Parts & TransferParts.HeaterCfg) != 0)
            {
                EEPRom = true;
                SetConfigChanged = true;
            }
            else if ((Part = Parts & TransferParts.StatisticCfg) != 0)
            {
                EEPRom = true;
            }
            else if ((Part = Parts & TransferParts.StatisticCounter) != 0)
            {
                EEPRom = false;
            }
            else if ((Part = Parts & TransferParts.StatisticData) != 0)
            {
                EEPRom = true;
            }
            else if ((Part = Parts & TransferParts.StatisticRAM) != 0)
            {
                EEPRom = false;
            }
            else if ((Part = Parts & TransferParts.StatisticTdOk) != 0)
            {
                EEPRom = true;
            }
            else if ((Part = Parts & TransferParts.StatisticFlush) != 0)
            {
                EEPRom = false;
            }
            else if ((Part = Parts & TransferParts.ApMasterCfg) != 0)
            {
                EEPRom = true;
                SetConfigChanged = true;
            }
            else if ((Part = Parts & TransferParts.MediaCounter) != 0)
            {
                EEPRom = false;
            }
            else if ((Part = Parts & TransferParts.OperTime) != 0)
            {
                EEPRom = true;
            }
            else if ((Part = Parts & TransferParts.FarConfig) != 0)
            {
                EEPRom = true;
            }
            // XOR removes the chosen bit from the caller's Parts. When no listed bit matched, Part
            // is None and Parts stays unchanged.
            Parts = Parts ^ Part;
            return Part;
        }
        private delegate void SetTransferedDataDelegate(TransferParts Part, byte[] Data);
        /// <summary>
        /// Stores a received part in the matching local structure. Called from the worker thread,
        /// it re-posts itself with BeginInvoke so that the fields and host notifications are
        /// handled on the UI thread, and the worker does not wait for that.
        /// </summary>
        private void SetTransferedData(TransferParts Part, byte[] Data)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new SetTransferedDataDelegate(SetTransferedData), new object[] { Part, Data });
            }
            else
            {
                switch (Part)
                {
                    // Konfigurationsdaten
                    case TransferParts.BasicCfg: Basic.FromTelegram(Data); break;
                    case TransferParts.XBasicCfg: XBasic.FromTelegram(Data); break;
                    case TransferParts.FunctionProgs: Channels.FromData(Data); break;
                    // SetName decodes the name and sets GetNameTimeout to MaxValue, which stops
                    // PeriodicCheck's name polling.
                    case TransferParts.NodeName: Summary.SetName(Data); Network.Host.Log(this, "SetName"); break;
                    case TransferParts.ProductionData:
                        // The first 10 bytes hold a date as text; '-' becomes '/' before
                        // DateTime.Parse, which uses the current culture.
                        string s = System.Text.Encoding.Default.GetString(Data, 0, 10).Replace('-', '/');
                        try { Summary.ProductionDate = DateTime.Parse(s); }
                        catch (Exception ex)
                        {
                            Console.WriteLine("SetTransferedData-Error1 > " + ex.Message);
                            // If parsing fails, the text is taken as dd/MM/yyyy and rearranged to
                            // yyyy/MM/dd. If that fails too, ProductionDate keeps its previous
                            // value.
                            string s2 = s.Substring(6, 4) + "/" + s.Substring(3, 2) + "/" + s.Substring(0, 2);
                            try { Summary.ProductionDate = DateTime.Parse(s2); }
                            catch (Exception ex2) { Console.WriteLine("SetTransferedData-Error2 > " + ex2.Message); }
                        }
                        // Bytes 20 and 21 form a big-endian number padded to five digits: 0x01,
                        // 0x2C gives 300 and the text "00300".
                        Summary.HardwareID = (((uint)Data[20]) * 256 + Data[21]).ToString("00000");
                        break;
                    case TransferParts.SensorCfg: Basic.sensors = Data; break;
                    case TransferParts.FirmwareVersion:
                        // Four text bytes without trailing NULs. Dots are inserted after the
                        // second and then after the first character, so "1234" becomes "1.2.34".
                        // Strings shorter than 2 characters stay as they are.
                        string fw = System.Text.Encoding.Default.GetString(Data).Trim('\0');
                        Summary.FirmwareID = fw.Length >= 2 ? fw.Insert(2, ".").Insert(1, ".") : fw;
                        try
                        {
                            if (Summary.FirmwareID != String.Empty)
                                Summary.FirmwareIDui = Convert.ToUInt32(Summary.FirmwareID.Replace(".", String.Empty));
                            else
                                Console.WriteLine("Warning.Description : FirmwareID nicht bekannt");
                        }
                        catch (Exception ex) { Console.WriteLine("Firmware ID Convert-Error: " + ex.Message); }
                        break;
                    case TransferParts.Sensors:
                        // The 64 bytes hold eight 8-byte records. A record is kept when the high
                        // nibble of its byte 0 (the sensor type) is non-zero and its first four
                        // bytes do not sum to 1020, the sum when all four are 0xFF.
                        SensorBusMembers.Clear();
                        for (int i = 0; i < 64; i += 8)
                        {
                            byte[] snd = new byte[8];
                            Array.Copy(Data, i, snd, 0, 8);
                            if (((snd[0] >> 4) != 0) && ((snd[0] + snd[1] + snd[2] + snd[3]) != 1020))
                            {
                                // Order counts only the kept records, starting at 1, so it can
                                // differ from the record's position.
                                this.SensorBusMembers.Add(new SensorBusMember(this.SensorBusMembers.Count + 1, snd));
                            }
                        }
                        break;
                    case TransferParts.TDCfg: TD.FromData(Data); break;
                    // The single byte becomes Group directly, without CalcSortKey; LiveHeartBeat
                    // updates the sort key when the next heartbeat reports the group.
                    case TransferParts.TDGroup: Group = (int)Data[0]; break;
                    case TransferParts.MasterCfg: TdMaster.FromData(Data); break;
                    case TransferParts.HeaterCfg: ReservoirHeater.FromTelegram(Data); break;
                    case TransferParts.StatisticCfg: Counters.FromData(Data); break;
                    case TransferParts.ApMasterCfg: ApMaster.FromTelegram(Data); break;

                    // Statistikdaten
                    case TransferParts.StatisticFlush: Statistic.FromData(Data); Network.Host.NodeStatisticRead(this); break;
                    case TransferParts.StatisticData: Statistic.FromData(Data); Network.Host.NodeStatisticRead(this); break;
                    case TransferParts.StatisticRAM: Statistic.FromData(Data); Network.Host.NodeStatisticRead(this); break;
                    // 0x01 means success; 0xFF and every other value count as failure.
                    case TransferParts.StatisticTdOk: Statistic.LastTdSuccess = (Data[0] == 0xFF) ? false : (Data[0] == 0x01); Network.Host.NodeStatisticRead(this); break;
                    case TransferParts.StatisticCounter: Statistic.FromData(Data); break;
                    // A big-endian 32-bit value divided by 10: 00 00 01 F4 is 500, stored as 50.
                    case TransferParts.MediaCounter: Statistic.MediaCounter = (UInt32)(Data[0] * 0x1000000 + Data[1] * 0x10000 + Data[2] * 0x100 + Data[3]) / 10; break;
                    // A little-endian 16-bit value doubled: 0x10, 0x00 gives 32. GetTransferData
                    // halves it again for writing.
                    case TransferParts.OperTime: Statistic.OperationTime = (Data[0] + 0x100 * Data[1]) * 2; break;

                    // Far Config
                    case TransferParts.FarConfig: FAR.FromTelegram(Data); break;
                }
            }
        }
        private delegate byte[] GetTransferDataDelegate(TransferParts Part, Node WriteConfig);
        /// <summary>
        /// Produces the bytes to write for one part, mostly from WriteConfig. Called from the
        /// worker thread, it runs synchronously on the UI thread through Invoke, so the UI thread
        /// must keep processing messages while a write runs. The length checks throw before
        /// anything of the part is sent.
        /// </summary>
        private byte[] GetTransferData(TransferParts Part, Node WriteConfig)
        {
            if (this.InvokeRequired)
            {
                return (byte[])this.Invoke(new GetTransferDataDelegate(GetTransferData), new object[] { Part, WriteConfig });
            }
            else
            {
                byte[] Data;
                switch (Part)
                {
                    case TransferParts.BasicCfg:
                        Data = WriteConfig.Basic.ToTelegram();
                        if (Data.Length != 58) { throw new ArgumentException("Basic cfg wrong length"); }
                        return Data;
                    case TransferParts.XBasicCfg:
                        Data = WriteConfig.XBasic.ToTelegram();
                        if (Data.Length != 24) { throw new ArgumentException("Basic cfg 2 wrong length"); }
                        return Data;
                    case TransferParts.FunctionProgs:
                        Data = WriteConfig.Channels.ToTelegram();
                        if (Data.Length != 968) { throw new ArgumentException("Function progs cfg wrong length"); }
                        return Data;
                    case TransferParts.SetBusSensorRw:
                        Data = new byte[8];
                        // The 8 sensor-bus bytes come from this node's own Set[0,0,0], not from
                        // WriteConfig.
                        for (int i = 0; i < 8; i++) Data[i] = this.Channels.Set[0, 0, 0].SensorBusSetting[i];
                        if (Data.Length != 8) { throw new ArgumentException("SetBus SensorRW wrong length"); }
                        return Data;
                    case TransferParts.NodeName:
                        Data = new byte[32];
                        // The name is padded with '\0' and at most 32 characters are encoded into
                        // the zeroed 32-byte array, so a longer name is cut to 32 characters.
                        System.Text.Encoding.Default.GetBytes(WriteConfig.Name.PadRight(32, '\0'), 0, Math.Min(32, WriteConfig.Name.Length), Data, 0);
                        return Data;
                    case TransferParts.SensorCfg:
                        Data = WriteConfig.Basic.sensors;
                        if (Data.Length != 64) { throw new ArgumentException("Sensor cfg wrong length"); }
                        return Data;
                    case TransferParts.TDCfg:
                        Data = WriteConfig.TD.ToTelegram();
                        if (Data.Length != 7) { throw new ArgumentException("TD cfg wrong length"); }
                        return Data;
                    case TransferParts.TDGroup:
                        // Uses this node's tmpGroup, not WriteConfig.
                        return new byte[] { (byte)tmpGroup };
                    case TransferParts.ApMasterCfg:
                        // The group checks throw so that master or heater data reaches only a
                        // module whose group matches; Transfer turns the exception into Error.
                        // These cases take the data from this node, not from WriteConfig.
                        if (this.Group != 12) { throw new Exception("Knoten ist kein aquapaymaster"); }
                        return ApMaster.ToTelegram();
                    case TransferParts.MasterCfg:
                        if (this.Group != 13) { throw new Exception("Knoten ist kein reservoirheater"); }
                        return TdMaster.ToTelegram();
                    case TransferParts.HeaterCfg:
                        if (this.Group != 14) { throw new Exception("Knoten ist kein reservoirheater"); }
                        return ReservoirHeater.ToTelegram();
                    case TransferParts.StatisticCfg:
                        Data = WriteConfig.Counters.ToTelegram();
                        if (Data.Length != 6) { throw new ArgumentException("Statistic cfg wrong length"); }
                        return Data;
                    case TransferParts.MediaCounter:
                        UInt32 MediaCounter = Statistic.MediaCounter;
                        // Little-endian and unscaled: 500 gives F4 01 00 00.
                        Data = new byte[4] { (byte)(MediaCounter & 0xFF), (byte)((MediaCounter >> 8) & 0xFF), (byte)((MediaCounter >> 16) & 0xFF), (byte)((MediaCounter >> 24) & 0xFF) };
                        return Data;
                    case TransferParts.FarConfig:
                        Data = WriteConfig.FAR.ToTelegram();
                        if (Data.Length != 4) { throw new ArgumentException("FAR Config wrong length"); }
                        return Data;
                    case TransferParts.OperTime:
                        // Halved and sent little-endian: OperationTime 32 gives 0x10, 0x00.
                        Int32 OperTime = this.Statistic.OperationTime / 2;
                        Data = new byte[2] { (byte)(OperTime & 0xFF), (byte)((OperTime >> 8) & 0xFF) };
                        return Data;
                    // Parts without a case here, such as Sensors or StatisticData, return null,
                    // which Transfer turns into Error.
                    default: return null;
                }
            }
        }
        /// <summary>
        /// Maps a part to its memory address and byte count. A part without a case gives -1 and -1
        /// and returns false; Transfer does not check the return value.
        /// </summary>
        private bool GetPartStartLength(TransferParts Part, out int Start, out int Length)
        {
            switch (Part)
            {
                case TransferParts.ProductionData:
                    Start = ProductionDataStart;
                    Length = ProductionDataLength;
                    break;
                case TransferParts.FirmwareVersion:
                    Start = FirmwareVersionStart;
                    Length = FirmwareVersionLength;
                    break;
                case TransferParts.FunctionProgs:
                    Start = FunctionProgsStart;
                    Length = FunctionProgsLength;
                    break;
                case TransferParts.SetBusSensorRw:
                    Start = SetBusSensorRwStart;
                    Length = SetBusSensorRwLength;
                    break;
                case TransferParts.StatisticCfg:
                    Start = StatisticCfgStart;
                    Length = StatisticCfgLength;
                    break;
                case TransferParts.TDCfg:
                    Start = TDCfgStart;
                    Length = TDCfgLength;
                    break;
                case TransferParts.Sensors:
                    Start = SensorsStart;
                    Length = SensorsLength;
                    break;
                case TransferParts.SensorCfg:
                    Start = SensorCfgStart;
                    Length = SensorCfgLength;
                    break;
                case TransferParts.BasicCfg:
                    Start = BasicCfgStart;
                    Length = BasicCfgLength;
                    break;
                case TransferParts.XBasicCfg:
                    Start = XBasicCfgStart;
                    Length = XBasicCfgLength;
                    break;
                case TransferParts.NodeName:
                    Start = NodeNameStart;
                    Length = NodeNameLength;
                    break;
                case TransferParts.TDGroup:
                    Start = TDGroupStart;
                    Length = TDGroupLength;
                    break;
                case TransferParts.OperTime:
                    Start = OperTimeStart;
                    Length = OperTimeLength;
                    break;
                case TransferParts.MasterCfg:
                    Start = MasterCfgStart;
                    Length = MasterCfgLength;
                    break;
                case TransferParts.HeaterCfg:
                    Start = HeaterCfgStart;
                    Length = HeaterCfgLength;
                    break;
                case TransferParts.StatisticData:
                    Start = StatisticDataStart;
                    Length = StatisticDataLength;
                    break;
                case TransferParts.StatisticRAM:
                    Start = StatisticRAMStart;
                    Length = StatisticRAMLength;
                    break;
                case TransferParts.StatisticCounter:
                    Start = StatisticCounterStart;
                    Length = StatisticCounterLength;
                    break;
                case TransferParts.StatisticTdOk:
                    Start = StatisticTdOkStart;
                    Length = StatisticTdOkLength;
                    break;
                case TransferParts.StatisticFlush:
                    Start = StatisticFlushStart;
                    Length = StatisticFlushLength;
                    break;
                case TransferParts.ApMasterCfg:
                    Start = ApMasterCfgStart;
                    Length = ApMasterCfgLength;
                    break;
                case TransferParts.MediaCounter:
                    Start = MediaCounterStart;
                    Length = MediaCounterLength;
                    break;
                case TransferParts.FarConfig:
                    Start = FarConfigStart;
                    Length = FarConfigLength;
                    break;
                default:
                    Start = -1;
                    Length = -1;
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Sums the byte counts of the requested parts, for example WriteConfig: 968 + 6 + 7 + 64 +
        /// 58 + 4 + 24 = 1131. Each handled bit is cleared as it is counted; any bit left over,
        /// such as Sensors, TDGroup or Dummy, makes the method throw.
        /// </summary>
        public int GetTransferCount(TransferParts Parts)
        {
            int Count = 0;
            if ((Parts & TransferParts.FunctionProgs) != 0) // channels and sensorbus configuration
            {
                Count += 968;
                Parts ^= TransferParts.FunctionProgs;
            }
            if ((Parts & TransferParts.SetBusSensorRw) != 0) // 8 Statusbytes für SetBus
            {
                Count += 8;
                Parts ^= TransferParts.SetBusSensorRw;
            }
            if ((Parts & TransferParts.TDCfg) != 0)
            {
                Count += 7;
                Parts ^= TransferParts.TDCfg;
            }
            if ((Parts & TransferParts.SensorCfg) != 0)
            {
                Count += 64;
                Parts ^= TransferParts.SensorCfg;
            }
            if ((Parts & TransferParts.BasicCfg) != 0)
            {
                Count += 58;
                Parts ^= TransferParts.BasicCfg;
            }
            if ((Parts & TransferParts.XBasicCfg) != 0)
            {
                Count += 24;
                Parts ^= TransferParts.XBasicCfg;
            }
            if ((Parts & TransferParts.NodeName) != 0)
            {
                Count += 32;
                Parts ^= TransferParts.NodeName;
            }
            if ((Parts & TransferParts.FirmwareVersion) != 0)
            {
                Count += 4;
                Parts ^= TransferParts.FirmwareVersion;
            }
            if ((Parts & TransferParts.ProductionData) != 0)
            {
                Count += 22;
                Parts ^= TransferParts.ProductionData;
            }
            if ((Parts & TransferParts.MasterCfg) != 0)
            {
                Count += 5;
                Parts ^= TransferParts.MasterCfg;
            }
            if ((Parts & TransferParts.HeaterCfg) != 0)
            {
                Count += 3;
                Parts ^= TransferParts.HeaterCfg;
            }
            if ((Parts & TransferParts.StatisticCfg) != 0)
            {
                Count += 6;
                Parts ^= TransferParts.StatisticCfg;
            }
            if ((Parts & TransferParts.StatisticData) != 0)
            {
                Count += 321;
                Parts ^= TransferParts.StatisticData;
            }
            if ((Parts & TransferParts.StatisticRAM) != 0)
            {
                Count += 24;
                Parts ^= TransferParts.StatisticRAM;
            }
            if ((Parts & TransferParts.StatisticCounter) != 0)
            {
                Count += 12;
                Parts ^= TransferParts.StatisticCounter;
            }
            if ((Parts & TransferParts.StatisticTdOk) != 0)
            {
                Count += 1;
                Parts ^= TransferParts.StatisticTdOk;
            }
            if ((Parts & TransferParts.StatisticFlush) != 0)
            {
                Count += 1;
                Parts ^= TransferParts.StatisticFlush;
            }
            if ((Parts & TransferParts.ApMasterCfg) != 0)
            {
                Count += 0x0E;
                Parts ^= TransferParts.ApMasterCfg;
            }
            if ((Parts & TransferParts.MediaCounter) != 0)
            {
                Count += 0x04;
                Parts ^= TransferParts.MediaCounter;
            }
            if ((Parts & TransferParts.FarConfig) != 0)
            {
                Count += 0x04;
                Parts ^= TransferParts.FarConfig;
            }
            if ((Parts & TransferParts.OperTime) != 0)
            {
                Count += 0x02;
                Parts ^= TransferParts.OperTime;
            }
            if (Parts != TransferParts.None)
            {
                throw new Exception("Fehler beim Berechnen der Datenmenge. Unbekannter Konfigurationsbereich.");
            }
            return Count;
        }
        #endregion
        #region node action
        /// <summary>
        /// Sends the one-byte Reset command only through an ECC or CAN handler; with no ECC or
        /// another handler nothing is sent.
        /// </summary>
        public void Reset()
        {
            if (ECC != null)
            {
                if ((ECC.Handler is EccHandler || ECC.Handler is CanHandler))
                    ECC.Handler.Send(Serial, new byte[] { (byte)Command.Reset });
            }
        }
        /// <summary>
        /// With an ECC or CAN handler the handler decides the result. Under the demo handler zone 1
        /// sets DemoZone to 0 and any other value sets it to 1. On success the log names zone 0 as
        /// "A" and anything else as "B".
        /// </summary>
        public bool SetZone(int zone)
        {
            bool result = false;

            if (ECC != null && (ECC.Handler is EccHandler || ECC.Handler is CanHandler))
            {
                result = ECC.Handler.SetZone(this, zone);
            }
            else if (ECC != null && ECC.Handler is DemoHandler)
            {
                if (zone == 1)
                    DemoZone = 0;
                else
                    DemoZone = 1;
                result = true;
            }


            if (result)
                Network.Host.Log(this, "Set Zone: " + (zone == 0 ? "A" : "B"));
            return result;
        }
        /// <summary>
        /// Writes the current Name, because it passes this node as the write source; the name
        /// argument is not read, so Name must be set before the call. The loop retries while
        /// another transfer of this node is running. It ends as soon as the new transfer has
        /// started, or when none is running; the return value reads the Error bit at that moment.
        /// DoEvents keeps UI messages flowing, which the transfer's Invoke into GetTransferData
        /// needs when this runs on the UI thread.
        /// </summary>
        public bool Rename(string name)
        {
            bool result = false;
            do
            {
                result = TransferData(TransferParts.NodeName, this);
                Thread.Sleep(1);
                Application.DoEvents();
            }
            while (Working && !result);
            return (TransferSt & TransferStatus.Error) == 0;
        }
        /// <summary>
        /// Retries until a TDGroup transfer has started and then waits until it has finished,
        /// pumping messages so that GetTransferData's Invoke can run. The byte written is tmpGroup;
        /// the group argument appears only in the log line, and the method returns true whatever
        /// the outcome.
        /// </summary>
        public bool SetGroup(byte group)
        {
            string old = Group.ToString();
            bool result = false;
            while (!result || Working)
            {
                if (!result)
                    result = TransferData(Node.TransferParts.TDGroup, this);
                Thread.Sleep(1);
                Application.DoEvents();
            }
            Network.Host.Log(this, "Set Group (" + old + ">>" + group.ToString() + ")");
            return true;
        }
        /// <summary>
        /// Stores the new value first, because GetTransferData reads Statistic.OperationTime and
        /// halves it. It then waits as in SetGroup and returns true whatever the outcome.
        /// </summary>
        public bool SetOperationTime(int opTime)
        {
            Int32 oldOpTime = this.Statistic.OperationTime;
            Statistic.OperationTime = opTime;
            bool result = false;
            while (!result || Working)
            {
                if (!result)
                    result = TransferData(Node.TransferParts.OperTime, this);
                Thread.Sleep(1);
                Application.DoEvents();
            }
            Network.Host.Log(this, "Reset OperationTime (" + oldOpTime.ToString() + ">>" + opTime.ToString() + ")");
            return true;
        }
        /// <summary>
        /// Stores the value locally, then hands it to the handler; returns false without an ECC.
        /// </summary>
        public bool SetMediaCounter(UInt32 value)
        {
            Statistic.MediaCounter = value;
            return ECC != null && ECC.Handler.SetMediaCounter(this, Statistic.MediaCounter);
        }
        /// <summary>
        /// Reads the MediaCounter part and waits until the transfer thread ends. The result reaches
        /// Statistic.MediaCounter through SetTransferedData's BeginInvoke, which DoEvents
        /// processes.
        /// </summary>
        public UInt32 GetMediaCounter()
        {
            bool ok = false;
            while (!ok || Working)
            {
                if (!ok)
                    ok = TransferData(Node.TransferParts.MediaCounter);
                Thread.Sleep(1);
                Application.DoEvents();
            }
            return Statistic.MediaCounter;
        }
        /// <summary>
        /// With an ECC or CAN handler the handler decides; under the demo handler the mode is set
        /// locally and the host told. Only a successful change is logged.
        /// </summary>
        public bool SetOperationMode(OperationMode mode)
        {
            bool result = false;

            if (ECC != null && (ECC.Handler is EccHandler || ECC.Handler is CanHandler))
            {
                result = ECC.Handler.SetOperationMode(this, mode);
            }
            else if (ECC != null && ECC.Handler is DemoHandler)
            {
                Live.OperationMode = mode;
                Network.Host.NodeConfigurationChanged(this, false);
                result = true;
            }

            if (result)
                Network.Host.Log(this, "Set Operationmode: " + mode.ToString());
            return result;
        }
        /// <summary>
        /// Returns the handler's result for ECC or CAN, true for the demo handler, and false for
        /// other handlers.
        /// </summary>
        public bool TestChannel(int channel, bool start)
        {
            if (ECC != null && (ECC.Handler is EccHandler || ECC.Handler is CanHandler))
                return ECC.Handler.TestChannel(this, channel, start);
            return (ECC.Handler is DemoHandler);
        }
        /// <summary>
        /// Same dispatch as TestChannel, for actors.
        /// </summary>
        public bool TestActor(int actor, bool start)
        {
            if (ECC != null && (ECC.Handler is EccHandler || ECC.Handler is CanHandler))
                return ECC.Handler.TestActor(this, actor, start);
            return (ECC.Handler is DemoHandler);
        }
        /// <summary>
        /// trigger is 1-based: trigger 3 goes to the handler as 2. Values of 0 or below return
        /// false without sending.
        /// </summary>
        public bool TestTrigger(int trigger, bool set)
        {
            if (trigger > 0)
                return ECC.Handler.TestTrigger(this, --trigger, set);
            return false;
        }
        /// <summary>
        /// Returns the result of the handler's SendAndWait for this raw command value.
        /// </summary>
        public bool StartHygFlush()
        {
            return ECC.Handler.SendAndWait(this, (Command)58);
        }
        /// <summary>
        /// Indexes 0..3 pick the counter named in the log; any other index is still sent to the
        /// handler and logs an empty name with old value 0. Nothing happens without an ECC.
        /// </summary>
        public bool ResetStatisticCounter(int index)
        {
            bool result = false;
            if (ECC != null)
            {
                int OldValue;
                string Description;
                switch (index)
                {
                    case 0: Description = "ActionCounter1"; OldValue = Statistic.ActionCounter1; break;
                    case 1: Description = "ActionCounter2"; OldValue = Statistic.ActionCounter2; break;
                    case 2: Description = "ActorRuntime1"; OldValue = Statistic.ActorRuntime1; break;
                    case 3: Description = "ActorRuntime2"; OldValue = Statistic.ActorRuntime2; break;
                    default: Description = string.Empty; OldValue = 0; break;
                }
                result = ECC.Handler.ResetStatisticCounter(this, index);
                if (result)
                    Network.Host.Log(this, "Reset Counter " + Description + " (" + OldValue.ToString() + ">>0)");
            }
            return result;
        }
        /// <summary>
        /// Captures the six counter values before the handler clears them, so the log lines show
        /// old and new values. LastCleaning is reset only with an ECC or CAN handler; the demo
        /// handler returns true without clearing.
        /// </summary>
        public bool ClearStatistic()
        {
            string s1 = "ActionCounter1";
            string os1 = this.Statistic.ActionCounter1.ToString();
            string s2 = "ActionCounter2";
            string os2 = this.Statistic.ActionCounter2.ToString();
            string s3 = "ActorRuntime1";
            string os3 = this.Statistic.ActorRuntime1.ToString();
            string s4 = "ActorRuntime2";
            string os4 = this.Statistic.ActorRuntime2.ToString();
            string s5 = "ActorCounter1";
            string os5 = this.Statistic.ActorCounter1.ToString();
            string s6 = "ActorCounter2";
            string os6 = this.Statistic.ActorCounter2.ToString();

            bool result = false;
            if (ECC != null && (ECC.Handler is EccHandler || ECC.Handler is CanHandler))
            {
                Statistic.LastCleaning = DateTime.MinValue;
                result = ECC.Handler.ClearStatistic(this);
            }


            if (result)
            {
                Network.Host.Log(this, "Reset Statistic " + s1 + " (" + os1 + ">>0)");
                Network.Host.Log(this, "Reset Statistic " + s2 + " (" + os2 + ">>0)");
                Network.Host.Log(this, "Reset Statistic " + s3 + " (" + os3 + ">>0)");
                Network.Host.Log(this, "Reset Statistic " + s4 + " (" + os4 + ">>0)");
                Network.Host.Log(this, "Reset Statistic " + s5 + " (" + os5 + ">>0)");
                Network.Host.Log(this, "Reset Statistic " + s6 + " (" + os6 + ">>0)");
            }
            return result || ECC.Handler is DemoHandler;
        }
        /// <summary>
        /// The flash-loader methods forward to the ECC handler and return false when no ECC is set.
        /// </summary>
        public bool StartFlashLoader(CommHandler.FlashMode mode, byte loadeversion)
        {
            if (ECC != null)
                return ECC.Handler.StartFlashLoader(this, mode, loadeversion);
            return false;
        }
        public bool EndFlashLoader(bool reset)
        {
            if (ECC != null)
                return ECC.Handler.EndFlashLoader(this, reset);
            return false;
        }
        public bool WriteFlashData(int adr, byte[] data)
        {
            if (ECC != null)
                return ECC.Handler.WriteFlashData(this, adr, data);
            return false;
        }
        public bool StartSensorBusFlashLoader(UInt32 sensorSnr, bool reset)
        {
            if (ECC != null)
                return ECC.Handler.StartSensorBusFlashLoader(this, sensorSnr, reset);
            return false;
        }
        public bool EndSensorBusFlashLoader()
        {
            if (ECC != null)
                return ECC.Handler.EndSensorBusFlashLoader(this);
            return false;
        }
        public bool WriteSensorBusFlashData(int adr, byte[] data)
        {
            if (ECC != null)
                return ECC.Handler.WriteSensorBusFlashData(this, adr, data);
            return false;
        }
        #endregion

        #region live data

        /// <summary>
        /// Live state updated by the Live* methods and read by PaintNode and PeriodicCheck.
        /// </summary>
        public class LiveInfo
        {
            public int TimeZone;
            public bool ApActive;
            public bool ApBusy;
            public bool ApGratis;
            public bool ApDisabled;
            public ActorState Actor11, Actor12, Actor21, Actor22, Actor3;
            public int RuntimeReduction;
            public bool[] Sensor = new bool[3];
            public bool[] SensorBus = new bool[8];
            public decimal VoltageActor3, SupplyVoltage, VoltageSensor3;
            /// <summary>
            /// -25 is the value ByteToTemperature gives for byte 0; PaintNode draws a temperature
            /// only above it, so nothing shows until a heartbeat reports one.
            /// </summary>
            public decimal Temperature1 = 0 - 25;
            public decimal Temperature2 = 0 - 25;
            public OperationMode OperationMode = OperationMode.On;
            public String OperationModeDesc;
            public int TdPhase;
            public bool TdAck, TdFinished, TdPulseWhileCirculating;
            public byte TdWaitForMsg, WaitForTDAck;
            public int WaitForAck;
            public OperationMode IdentifyOperationMode;
            /// <summary>
            /// MaxValue keeps PeriodicCheck's mode and zone reset switched off until this is set to
            /// an earlier time.
            /// </summary>
            public DateTime SetModeOnTimeout = DateTime.MaxValue;
            public System.Collections.Generic.List<byte> TransferBuffer = new System.Collections.Generic.List<byte>();
        }
        /// <summary>
        /// Cabin status filled by LiveAquapayInfo; Cabin 0 means no cabin reported.
        /// </summary>
        public class AquapayInfo
        {
            public int Cabin;
            public bool SlotBusy;
            public bool CabinBusy;
            public bool CabinReady;
            public bool CabinExists;
        }
        /// <summary>
        /// One received warning, stamped with the local time of creation; the owner is kept so
        /// Description can check its firmware number.
        /// </summary>
        public class Warning
        {
            private Node owner;
            private DateTime time;
            private byte number;

            public Warning(Node Owner, byte Number)
            {
                owner = Owner;
                time = DateTime.Now;
                number = Number;
            }
            public DateTime Time
            {
                get { return this.time; }
            }
            public byte Number
            {
                get { return this.number; }
            }
            /// <summary>
            /// For a module whose firmware digits form a number below 434, warning numbers below
            /// 128 are looked up 32 higher: warning 5 then uses the text "Warning37". A FirmwareID
            /// that is not numeric leaves the offset at 0.
            /// </summary>
            public string Description
            {
                get
                {
                    int a = 0;
                    try
                    {
                        if (owner.Summary.FirmwareID != String.Empty)
                            a = Convert.ToInt32(owner.Summary.FirmwareID.Replace(".", String.Empty)) < 434 && this.number < 128 ? 32 : 0;
                        else
                            Console.WriteLine("Warning.Description : FirmwareID nicht bekannt");
                    }
                    catch (Exception ex) { Console.WriteLine(ex.Message); }
                    return Node.GetWarningDesc(this.number + a);
                }
            }
        }
        /// <summary>
        /// One received message with its on/off state, stamped with the local time of creation.
        /// </summary>
        public class Message
        {
            private DateTime time;
            private byte number;
            private bool state;

            public Message(byte Number, bool State)
            {
                time = DateTime.Now;
                number = Number;
                state = State;
            }
            public DateTime Time
            {
                get { return this.time; }
            }
            public byte Number
            {
                get { return this.number; }
            }
            public bool State
            {
                get { return this.state; }
            }
            public string Description
            {
                get
                {
                    return Node.GetMessageDesc(this.number, this.state);
                }
            }
        }
        /// <summary>
        /// Applies an actor report: bits 0..4 of info select Actor11, Actor12, Actor21, Actor22 and
        /// Actor3, and each selected actor takes state while the others become Off. For each
        /// changed actor it runs the Logic and Media hooks; for each actor that stays On it checks
        /// Logic's remaining runtime. It repaints once at the end if anything changed.
        /// </summary>
        public void
            LiveActorInfo(ActorState state, byte info)
        {
            // With info 0x05 and state On, Actor11 and Actor21 become On and the other three Off.
            ActorState actor11 = (ActorState)((info & 1) != 0 ? (int)state : 0);
            ActorState actor12 = (ActorState)((info & 2) != 0 ? (int)state : 0);
            ActorState actor21 = (ActorState)((info & 4) != 0 ? (int)state : 0);
            ActorState actor22 = (ActorState)((info & 8) != 0 ? (int)state : 0);
            ActorState actor3 = (ActorState)((info & 16) != 0 ? (int)state : 0);

            bool update = false;
            // Each actor block has the same shape: a switch to On starts logic, counting and
            // Media; a switch to Off stops them; an unchanged On state checks the runtime budget.
            // GlobalBlocked and InternalBlocked change the state but run neither branch.
            if (Live.Actor11 != actor11)
            {
                Live.Actor11 = actor11;
                update = true;
                if (actor11 == ActorState.On)
                {
                    // Logic.Source 12..16 stands for actors 11, 12, 21, 22 and 3; a match passes
                    // the edge on to DoAction.
                    if ((Logic.Action > 0) && (Logic.Source == 12))
                        Logic.DoAction(true);
                    // Logic.TargetActor 1..5 picks the same five actors. Turning on uses up one
                    // unit of Counter, stopping at 0, and records StartRun for the runtime budget.
                    if (Logic.TargetActor == 1)
                    {
                        if (Logic.Counter > 0) Logic.Counter--;
                        Logic.StartRun = DateTime.Now;
                    }
                    if (Media.Actor == 1)
                        Media.ActorLimit(true, true);
                    Network.Host.NodeActor(this);
                }
                else if (actor11 == ActorState.Off)
                {
                    if ((Logic.Action > 0) && (Logic.Source == 12))
                        Logic.DoAction(false);
                    if (Logic.TargetActor == 1)
                    {
                        // On switch-off the elapsed on-time is subtracted from the remaining
                        // Runtime: 10 min with a 4-min run leaves 6 min.
                        Logic.Runtime = Logic.Runtime.Subtract(DateTime.Now.Subtract(Logic.StartRun));
                        Logic.StartRun = DateTime.MinValue;
                    }
                    if (Media.Actor == 1)
                        Media.ActorLimit(true, false);
                }
            }
            else
            {
                // In Mode 3 or 4 an actor that stays On is stopped once its on-time exceeds the
                // remaining Runtime: a trigger-on first when Pulse is set, then a trigger-off.
                if ((actor11 == ActorState.On) && (Logic.TargetActor == 1) && (Logic.Mode > 2) && (Logic.Mode < 5))
                {
                    if (Logic.Runtime < DateTime.Now.Subtract(Logic.StartRun))
                    {
                        if (Logic.Pulse)
                            TestTrigger(Logic.Trigger, true);
                        TestTrigger(Logic.Trigger, false);
                    }
                    // While the credit is shown, each report repaints so the countdown advances.
                    if (Logic.RemainderCredit)
                        update = true;
                }
            }
            if (Live.Actor12 != actor12)
            {
                Live.Actor12 = actor12;
                update = true;
                if (actor12 == ActorState.On)
                {
                    if ((Logic.Action > 0) && (Logic.Source == 13))
                        Logic.DoAction(true);
                    if (Logic.TargetActor == 2)
                    {
                        if (Logic.Counter > 0) Logic.Counter--;
                        Logic.StartRun = DateTime.Now;
                    }
                    Network.Host.NodeActor(this);
                }
                else if (actor12 == ActorState.Off)
                {
                    if ((Logic.Action > 0) && (Logic.Source == 13))
                        Logic.DoAction(false);
                    if (Logic.TargetActor == 2)
                    {
                        Logic.Runtime = Logic.Runtime.Subtract(DateTime.Now.Subtract(Logic.StartRun));
                        Logic.StartRun = DateTime.MinValue;
                    }
                }
            }
            else
            {
                if ((actor12 == ActorState.On) && (Logic.TargetActor == 2) && ((Logic.Mode > 2) && (Logic.Mode < 5)))
                {
                    if (Logic.Runtime < DateTime.Now.Subtract(Logic.StartRun))
                    {
                        if (Logic.Pulse)
                            TestTrigger(Logic.Trigger, true);
                        TestTrigger(Logic.Trigger, false);
                    }
                    if (Logic.RemainderCredit)
                        update = true;
                }
            }
            if (Live.Actor21 != actor21)
            {
                Live.Actor21 = actor21;
                update = true;
                if (actor21 == ActorState.On)
                {
                    if ((Logic.Action > 0) && (Logic.Source == 14))
                        Logic.DoAction(true);
                    if (Logic.TargetActor == 3)
                    {
                        if (Logic.Counter > 0) Logic.Counter--;
                        Logic.StartRun = DateTime.Now;
                    }
                    if (Media.Actor == 2)
                        Media.ActorLimit(true, true);
                    Network.Host.NodeActor(this);
                }
                else if (actor21 == ActorState.Off)
                {
                    if ((Logic.Action > 0) && (Logic.Source == 14))
                        Logic.DoAction(false);
                    if (Logic.TargetActor == 3)
                    {
                        Logic.Runtime = Logic.Runtime.Subtract(DateTime.Now.Subtract(Logic.StartRun));
                        Logic.StartRun = DateTime.MinValue;
                    }
                    if (Media.Actor == 2)
                        Media.ActorLimit(true, false);
                }
            }
            else
            {
                if ((actor21 == ActorState.On) && (Logic.TargetActor == 3) && ((Logic.Mode > 2) && (Logic.Mode < 5)))
                {
                    if (Logic.Runtime < DateTime.Now.Subtract(Logic.StartRun))
                    {
                        if (Logic.Pulse)
                            TestTrigger(Logic.Trigger, true);
                        TestTrigger(Logic.Trigger, false);
                    }
                    if (Logic.RemainderCredit)
                        update = true;
                }
            }
            if (Live.Actor22 != actor22)
            {
                Live.Actor22 = actor22;
                update = true;
                if (actor22 == ActorState.On)
                {
                    if ((Logic.Action > 0) && (Logic.Source == 15))
                        Logic.DoAction(true);
                    if (Logic.TargetActor == 4)
                    {
                        if (Logic.Counter > 0) Logic.Counter--;
                        Logic.StartRun = DateTime.Now;
                    }
                    Network.Host.NodeActor(this);
                }
                else if (actor22 == ActorState.Off)
                {
                    if ((Logic.Action > 0) && (Logic.Source == 15))
                        Logic.DoAction(false);
                    if (Logic.TargetActor == 4)
                    {
                        Logic.Runtime = Logic.Runtime.Subtract(DateTime.Now.Subtract(Logic.StartRun));
                        Logic.StartRun = DateTime.MinValue;
                    }
                }
            }
            else
            {
                if ((actor22 == ActorState.On) && (Logic.TargetActor == 4) && ((Logic.Mode > 2) && (Logic.Mode < 5)))
                {
                    if (Logic.Runtime < DateTime.Now.Subtract(Logic.StartRun))
                    {
                        if (Logic.Pulse)
                            TestTrigger(Logic.Trigger, true);
                        TestTrigger(Logic.Trigger, false);
                    }
                    if (Logic.RemainderCredit)
                        update = true;
                }
            }
            if (Live.Actor3 != actor3)
            {
                this.Live.Actor3 = actor3;
                update = true;
                if (actor3 == ActorState.On)
                {
                    if ((Logic.Action > 0) && (Logic.Source == 16))
                        Logic.DoAction(true);
                    // Actor3 records StartRun but, unlike the other four actors, does not use up
                    // Counter.
                    if (Logic.TargetActor == 5)
                    {
                        Logic.StartRun = DateTime.Now;
                    }
                    Network.Host.NodeActor(this);
                }
                else if (actor3 == ActorState.Off)
                {
                    if ((Logic.Action > 0) && (Logic.Source == 16))
                        Logic.DoAction(false);
                    if (Logic.TargetActor == 5)
                    {
                        Logic.Runtime = Logic.Runtime.Subtract(DateTime.Now.Subtract(Logic.StartRun));
                        Logic.StartRun = DateTime.MinValue;
                    }
                }
            }
            else
            {
                if ((actor3 == ActorState.On) && (Logic.TargetActor == 5) && ((Logic.Mode > 2) && (Logic.Mode < 5)))
                {
                    if (Logic.Runtime < DateTime.Now.Subtract(Logic.StartRun))
                    {
                        if (Logic.Pulse)
                            TestTrigger(Logic.Trigger, true);
                        TestTrigger(Logic.Trigger, false);
                    }
                    if (Logic.RemainderCredit)
                        update = true;
                }
            }

            if (update)
                this.Invalidate();
            // When this node's Logic raises a flush request on its target node, the host is told
            // and the target is repainted so the alert shows.
            if ((Logic.Action == 1) && (Logic.Target != null) && (Logic.Target.Logic.FlushRequest))
            {
                Network.Host.NodeWarnigsChanged(Logic.Target);
                Logic.Target.Invalidate();
            }
        }
        /// <summary>
        /// info is a 1-based code. After subtracting 1, codes 0..5 are the three internal sensors
        /// and 6..21 the eight sensor-bus inputs; in both cases the index is half the code, and an
        /// even code means on. Sensor 0 (an edge on) also notifies the host.
        /// </summary>
        public void LiveSensorInfo(byte info)
        {
            // The byte subtraction wraps, so info 0 becomes 255, matches neither range and only
            // causes a repaint.
            info--;
            if (info < 6)
            {
                // info 4 gives code 3, which means internal sensor 1 is off. Logic.Source 1..3
                // names the internal sensors.
                Live.Sensor[info >> 1] = (info & 1) == 0;
                if ((info >> 1) == (Logic.Source - 1))
                    if (Logic.Action > 0)
                        Logic.DoAction(Live.Sensor[info >> 1]);
                if (Live.Sensor[info >> 1])
                    Network.Host.NodeSensor(this);
            }
            else
            {
                // Sensor-bus codes start after the six internal ones: info 10 gives code 3, which
                // means bus input 1 is off.
                info -= 6;
                if (info < 16)
                {
                    Live.SensorBus[info >> 1] = (info & 1) == 0;
                    // Logic.Source 4..11 names bus inputs 0..7, which is why 3 is added before the
                    // comparison.
                    if (((info >> 1) + 3) == (Logic.Source - 1))
                        if (Logic.Action > 0)
                            Logic.DoAction(Live.SensorBus[info >> 1]);
                    if (Live.SensorBus[info >> 1])
                        Network.Host.NodeSensor(this);
                }
            }
            this.Invalidate();
            if ((Logic.Action == 1) && (Logic.Target != null) && (Logic.Target.Logic.FlushRequest))
            {
                Network.Host.NodeWarnigsChanged(Logic.Target);
                Logic.Target.Invalidate();
            }
        }

        /// <summary>
        /// Processes one heartbeat: it keeps the node alive, decodes group, mode, phase, zone and
        /// Aquapay flags from byte 4 and byte 6, and interprets bytes 5 and 7 according to bits 5-6
        /// of byte 6. A non-zero byte 3 is handled as a reset report instead. Returns true whenever
        /// something changed that the overview should redraw.
        /// </summary>
        public bool LiveHeartBeat(byte[] heartBeat)
        {
            byte zone, TdPhase;
            bool TimeZone = false, ApActive = false, ApBusy = false;
            OperationMode mode;
            // Resetting this counter is what keeps PeriodicCheck from declaring the module lost.
            CheckCounter = 0;

            bool update = false;
            // On regaining a lost module the isles recalculate, name and configuration reads are
            // re-armed, and transfers are allowed again.
            if (!Alive)
            {
                Alive = true;
                update = true;
                RecalcIsles();
                Network.Host.Log(this, "Modul regained");
                Summary.GetNameTimeout = DateTime.MinValue;
                TriedReadConfig = false;
                TransferActivated = true;
            }
            if (this.TransferError != LastTransferError)
            {
                update = true;
                LastTransferError = TransferError;
            }

            // Byte 4: low nibble is the group and high nibble the mode. Byte 6: bits 0-2 TD phase,
            // bit 3 Aquapay busy, bit 4 clear means time zone B, bit 7 Aquapay active.
            if (heartBeat[3] == 0)
            {
                zone = (byte)(heartBeat[4] & 0x0F);
                mode = (OperationMode)(heartBeat[4] >> 4);
                TdPhase = (byte)(heartBeat[6] & 0x07);
                TimeZone = (heartBeat[6] & 0x10) == 0 ? true : false;
                ApActive = (heartBeat[6] & 0x80) == 0x80 ? true : false;
                ApBusy = (heartBeat[6] & 0x08) == 0x08 ? true : false;
            }
            else
            {
                // A non-zero byte 3 stops any transfer, re-arms configuration reading, sets group
                // 0xFF and mode Init, and switches actors 11 to 22 off; Actor3 is left as it was.
                zone = 0xFF;
                StopTransfer();
                TriedReadConfig = false;
                TransferActivated = true;
                ConfigRead = DateTime.MinValue;
                mode = OperationMode.Init;
                TdPhase = 0;
                Live.Actor11 = ActorState.Off;
                Live.Actor12 = ActorState.Off;
                Live.Actor21 = ActorState.Off;
                Live.Actor22 = ActorState.Off;
            }
            // A group change recomputes the sort key. Dropping to the no-group value also forgets
            // the sensor-bus members and re-arms configuration reading.
            if (Group != zone)
            {
                Group = zone;
                if (Group == cADDRESS_NO_GROUP)
                {
                    TriedReadConfig = false;
                    SensorBusMembers.Clear();
                }
                CalcSortKey();
                update = true;
            }
            // Live.TimeZone 1 is zone B, which PaintNode shows as "B".
            if (Live.TimeZone != (TimeZone ? 1 : 0))
            {
                Live.TimeZone = TimeZone ? 1 : 0;
                update = true;
            }
            if (Live.ApActive != (ApActive ? true : false))
            {
                Live.ApActive = ApActive ? true : false;
                update = true;
            }
            if (Live.ApBusy != (ApBusy ? true : false))
            {
                Live.ApBusy = ApBusy ? true : false;
                update = true;
            }
            // When a module leaves Identify mode while Network.IdentifyCounter is positive, it is
            // named from the template, with '*' replaced by the counter in three digits: "Room *"
            // with counter 7 gives "Room 007". The counter then advances.
            if (Live.OperationMode != mode)
            {
                if (Live.OperationMode == OperationMode.Identify && Network.IdentifyCounter > 0)
                {
                    this.Name = Network.IdentifyTemplate.Replace("*", Network.IdentifyCounter.ToString("000"));
                    Live.IdentifyOperationMode = OperationMode.Identify;
                    Network.IdentifyCounter++;
                }
                Live.OperationMode = mode;
                update = true;
                // Entering either cleaning mode records the local time as the last cleaning.
                if (Live.OperationMode == OperationMode.Cleaning || Live.OperationMode == OperationMode.ECCCleaning)
                    Statistic.LastCleaning = DateTime.Now;
            }
            if (Live.TdPhase != TdPhase)
            {
                Live.TdPhase = TdPhase;
                update = true;
            }
            // Bits 5-6 of byte 6 say what bytes 5 and 7 carry: 0 temperatures, 1 voltages, 2
            // reservoir data; value 3 is not handled. The values are read only for groups below
            // 16.
            if (heartBeat[3] == 0)              // Pulse or internal sensor
            {
                int ad = ((heartBeat[6] & 0x60) >> 5);

                if (zone < 16)
                {

                    switch (ad)
                    {
                        case 0: //Temperature
                            // A temperature change repaints here directly but does not set update,
                            // so on its own it does not make the method return true.
                            decimal Temp1 = ByteToTemperature(heartBeat[5]);
                            decimal Temp2 = ByteToTemperature(heartBeat[7]);
                            if (Temp1 != Live.Temperature1 || Temp2 != Live.Temperature2)
                            {
                                Live.Temperature1 = Temp1;
                                Live.Temperature2 = Temp2;
                                this.Invalidate();
                            }
                            break;
                        case 1: //Volatage
                            // Byte 5 times 0.00404 and byte 7 times 0.01294, rounded to one
                            // decimal: byte 150 gives 0.6 and byte 254 gives 3.3.
                            decimal Voltage = ByteToVoltage(heartBeat[5], 0.00404M);
                            decimal Supply = ByteToVoltage(heartBeat[7], 0.01294M);
                            if (Voltage != Live.VoltageActor3 || Supply != Live.SupplyVoltage)
                            {
                                Live.VoltageActor3 = Voltage;
                                Live.SupplyVoltage = Supply;
                                update = true;
                            }
                            break;
                        case 2: //Reservoir

                            decimal VoltageSensor3 = ByteToVoltage(heartBeat[5], 0.00404M);

                            if (VoltageSensor3 != Live.VoltageSensor3)
                            {
                                Live.VoltageSensor3 = VoltageSensor3;
                                update = true;
                            }
                            // Byte 7 with bit 0 set and bit 1 clear reports a sensor bus; if no
                            // members are known yet and no transfer runs, they are read.
                            if (((heartBeat[7] & 0x02) == 0) && ((heartBeat[7] & 0x01) == 1) && (SensorBusMembers.Count == 0) && (!Working))
                                TransferData(Node.TransferParts.Sensors);

                            // Bit 6 of byte 7 pauses Aquapay, and a clear bit 7 means free use.
                            bool ApPause = (heartBeat[7] & 0x40) != 0;
                            bool ApFree = (heartBeat[7] & 0x80) == 0;

                            if (ApPause != Live.ApDisabled)
                            {
                                Live.ApDisabled = ApPause;
                                update = true;
                            }
                            if (ApFree != Live.ApGratis)
                            {
                                Live.ApGratis = ApFree;
                                update = true;
                            }
                            break;
                    }
                }
            }

            if (update)
                this.Invalidate();

            // The caller uses true to refresh the overview.
            return (update);  // forces update of overview
        }

        /// <summary>
        /// status[1] 0xFF means no cabin and clears every field. Otherwise the cabin number is
        /// 1-based (status[1] 0 gives cabin 1) and the bits of status[2] give the slot and cabin
        /// flags.
        /// </summary>
        public void LiveAquapayInfo(byte[] status)
        {
            if (status[1] != 0xFF)
            {
                Aquapay.Cabin = status[1] + 1;
                Aquapay.SlotBusy = (status[2] & 0x80) != 0;
                Aquapay.CabinBusy = (status[2] & 0x04) != 0;
                Aquapay.CabinReady = (status[2] & 0x02) != 0;
                Aquapay.CabinExists = (status[2] & 0x01) != 0;
            }
            else
            {
                Aquapay.Cabin = 0;
                Aquapay.SlotBusy = false;
                Aquapay.CabinBusy = false;
                Aquapay.CabinReady = false;
                Aquapay.CabinExists = false;
            }
        }
        /// <summary>
        /// Warning number 0x44 is dropped without logging or counting. Others are counted, logged
        /// and kept in the list, which holds at most the 256 newest entries. The first warning in
        /// an empty list also repaints the ECC hub so its alert shows.
        /// </summary>
        public void LiveWarning(byte number)
        {
            if (number == 0x44)
                return;
            Warning warning = new Warning(this, number);
            this.WarningCount[number]++;
            Network.Host.Log(this, warning.Description);
            this.warnings.Add(warning);
            if (this.warnings.Count == 1)
            {
                this.Invalidate();
                this.ECC.Invalidate();
            }
            while (this.warnings.Count > 256)
            {
                this.warnings.RemoveAt(0);
            }
            Network.Host.NodeWarnigsChanged(this);
        }
        /// <summary>
        /// Clears the list and replaces the counter array with a new zeroed one, then repaints and
        /// tells the host.
        /// </summary>
        public void ConfirmWarnings()
        {
            warnings.Clear();
            WarningCount = new int[256];
            this.Invalidate();
            Network.Host.NodeWarnigsChanged(this);
        }

        /// <summary>
        /// Same bookkeeping as LiveWarning for messages, without a filtered number and without
        /// repainting the hub.
        /// </summary>
        public void LiveMessage(byte number, bool state)
        {
            Message message = new Message(number, state);
            this.MessageCount[number]++;
            Network.Host.Log(this, message.Description);
            this.messages.Add(message);
            if (this.messages.Count == 1)
            {
                this.Invalidate();
            }
            while (this.messages.Count > 256)
            {
                this.messages.RemoveAt(0);
            }
            Network.Host.NodeWarnigsChanged(this);
        }
        /// <summary>
        /// Clears the list and the counters, then repaints and tells the host.
        /// </summary>
        public void ConfirmMessages()
        {
            messages.Clear();
            MessageCount = new int[256];
            this.Invalidate();
            Network.Host.NodeWarnigsChanged(this);
        }
        #endregion
        #region display node

        /// <summary>
        /// Each hub the node belongs to recalculates; the loop variable shadows the Isle field.
        /// </summary>
        private void RecalcIsles()
        {
            foreach (Hub Isle in Isle)
            {
                Isle.Recalc();
            }
        }

        private void Node_MouseDown(object sender, MouseEventArgs e)
        {
            Network.Host.NodeClicked(this);
        }

        /// <summary>
        /// Draws a filled, bordered square; the square is used for sensor-bus displays.
        /// </summary>
        private void PaintDisplay(Graphics g, int x, int y, int width, Brush brush)
        {
            g.FillRectangle(brush, x, y, width, width);
            g.DrawRectangle(Node.Colors.Border, x, y, width, width);
        }
        /// <summary>
        /// Draws a filled, bordered circle only when on is true.
        /// </summary>
        private void PaintLamp(Graphics g, int x, int y, int width, Brush brush, bool on)
        {
            if (on)
            {
                g.FillEllipse(brush, x, y, width, width);
                g.DrawEllipse(Node.Colors.Border, x, y, width, width);
            }
        }
        /// <summary>
        /// Draws nothing for Off. Both blocked states add a vertical orange-red bar 2 pixels to the
        /// right of the circle.
        /// </summary>
        private void PaintActor(Graphics g, int x, int y, int width, Brush brush, ActorState state)
        {
            if (state != ActorState.Off)
            {
                g.FillEllipse(brush, x, y, width, width);
                g.DrawEllipse(Node.Colors.Border, x, y, width, width);
                if (state != ActorState.On)
                {
                    g.DrawLine(Pens.OrangeRed, x + width + 2, y, x + width + 2, y + width);
                }
            }
        }

        /// <summary>
        /// Paints the bubble background chosen from the mode and logic state, then text lines, the
        /// credit or the temperatures, actor and sensor lamps, the reduction pie, the alert icon,
        /// and the zone letter with the Aquapay icon. Only the background, the status line and the
        /// name are drawn while the node is not alive.
        /// </summary>
        private void PaintNode(object sender, PaintEventArgs e)
        {
            int ad = 8;
            // Resetting here means PeriodicCheck's forced repaint comes 10 calls after the last
            // paint of any kind.
            PaintCounter = 0;
            Bitmap bitmap;
            // Thermal disinfection shows red in phase 5 and orange otherwise. Orange also marks a
            // logic action whose credit has run out (CheckAction(false) false), Off has its own
            // bubble, and a node that is not alive is grey.
            if (Alive)
            {
                if (Live.OperationMode == OperationMode.ThermicDesinfection)
                {
                    if (Live.TdPhase == 5)
                        bitmap = Resources.RedBubble;
                    else
                        bitmap = Resources.OrangeBubble;
                }
                else if ((Logic.Action > 0) && !Logic.CheckAction(false))
                    bitmap = Resources.OrangeBubble;
                else if (Live.OperationMode == OperationMode.Off)
                    bitmap = Resources.BlueBubble_ModeOFF;
                else
                    bitmap = Resources.BlueBubble;
            }
            else
            {
                bitmap = Resources.GrayBubble;
            }
            e.Graphics.DrawImage(bitmap, 0, 0, DefaultNodeSize.Width, DefaultNodeSize.Height);

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // The small top line shows the mode text in any mode other than On, the serial in mode
            // On only when internals are shown, and the serial when the node is not alive.
            string s = "";
            if (Alive)
            {
                if (Live.OperationMode == OperationMode.On)
                {
                    if (Network.ShowInternals)
                        s = Serial;
                }
                else
                    s = GetOpModeDesc();
            }
            else
                s = Serial;
            if (s != "")
                e.Graphics.DrawString(s, Fonts.Serial, Brushes.WhiteSmoke, Rectangles.Serial, StringFormats.Default);

            // The serial stands in when no name is set; the tooltip is updated only for a real
            // name.
            if (Name != "")
            {
                s = Name;
                toolTip2.SetToolTip(this, Name);
            }
            else
                s = Serial;
            e.Graphics.DrawString(s, Fonts.Name, Colors.NameBack, Rectangles.NameBack, StringFormats.Default);
            e.Graphics.DrawString(s, Fonts.Name, Colors.Name, Rectangles.NameFront, StringFormats.Default);

            if (Alive)
            {
                // While the credit is shown it replaces the temperatures: Mode 1 or 2 shows
                // Counter in four digits, and Mode 3 or 4 the remaining runtime.
                if (Logic.RemainderCredit)
                {
                    if (Logic.Mode == 1 || Logic.Mode == 2)
                        s = Logic.Counter.ToString("0000");
                    else if (Logic.Mode == 3 || Logic.Mode == 4)
                    {
                        // While the actor runs (StartRun set), the time already spent is
                        // subtracted: 10 min of runtime started 4 min ago shows 00:06:00.
                        TimeSpan ts = Logic.StartRun > DateTime.MinValue ? Logic.Runtime.Subtract(DateTime.Now.Subtract(Logic.StartRun)) : Logic.Runtime;
                        s = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
                    }
                    else if (Logic.Mode == 5)
                    {
                        // Mode 5 counts down to Count1 minutes after StartTime: Count1 30 started
                        // 10 min ago shows 00:20:00, and an unset StartTime shows the full
                        // interval. Only hours, minutes and seconds are shown.
                        TimeSpan ts = Logic.StartTime > DateTime.MinValue ? Logic.StartTime.Add(TimeSpan.FromMinutes(Logic.Count1)).Subtract(DateTime.Now) : TimeSpan.FromMinutes(Logic.Count1);
                        s = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
                    }
                    else
                        s = string.Empty;
                    e.Graphics.DrawString(s, Fonts.RemainderTime, Colors.RemainderTime, Rectangles.RemainderTime, StringFormats.RemainderTime);
                }
                else
                {
                    // Only values above -25 are drawn. Unlike GetTempString, ToString("#0") rounds
                    // halves away from zero, so 22.5 shows 23°.
                    if (Live.Temperature1 > 0 - 25)
                    {
                        s = Live.Temperature1.ToString("#0") + "°";
                        e.Graphics.DrawString(s, Fonts.Temperature, Colors.RedTemperature, Rectangles.Temperature1, StringFormats.Temperature1);
                    }
                    if (Live.Temperature2 > 0 - 25)
                    {
                        s = Live.Temperature2.ToString("#0") + "°";
                        e.Graphics.DrawString(s, Fonts.Temperature, Colors.BlueTemperature, Rectangles.Temperature2, StringFormats.Temperature2);
                    }
                }
                // With ad 8 the actor circles sit at x 113 and 123 (y 32) and at x 116 and 126 (y
                // 43).
                PaintActor(e.Graphics,
                           123 - ad - 2, 32, ad, Colors.Actor1, Live.Actor11);
                PaintActor(e.Graphics,
                           123, 32, ad, Colors.Actor1, Live.Actor12);
                PaintActor(e.Graphics,
                           126 - ad - 2, 43, ad, Colors.Actor2, Live.Actor21);
                PaintActor(e.Graphics,
                           126, 43, ad, Colors.Actor2, Live.Actor22);

                PaintLamp(e.Graphics, 18, NodeNameLength, ad, Colors.Sensor1, Live.Sensor[0]);
                PaintLamp(e.Graphics, 15, 43, ad, Colors.Sensor23, Live.Sensor[1]);
                PaintLamp(e.Graphics, 18, 54, ad, Colors.Sensor23, Live.Sensor[2]);

                // Known bus members are drawn first in the dim brush, as squares for type 2 and as
                // circles otherwise, at x Center - 45 + i * 9, that is 30 to 93; the live lamps
                // below are drawn on top.
                if (this.SensorBusMembers.Count > 0)
                {
                    for (int i = 0; i < this.SensorBusMembers.Count; i++)
                    {
                        if (((SensorBusMember)this.SensorBusMembers[i]).Type == 2)
                            PaintDisplay(e.Graphics, Center - 45 + i * (ad + 1), 68, ad, Colors.SensorBusOff);
                        else
                            PaintLamp(e.Graphics, Center - 45 + i * (ad + 1), 68, ad, Colors.SensorBusOff, true);
                    }
                }
                // Each of the eight bus inputs that is on lights a lamp in the full brush at the
                // same positions.
                for (int i = 0; i < 8; i++)
                    PaintLamp(e.Graphics, Center - 45 + i * (ad + 1), 68, ad, Colors.SensorBus, Live.SensorBus[i]);

                // The pie sweeps 90 degrees per reduction step clockwise from the top:
                // RuntimeReduction 2 fills half the circle.
                if (Live.RuntimeReduction != 0)
                {
                    e.Graphics.FillEllipse(Colors.Off, Center - 7, 65, 15, 15);
                    e.Graphics.FillPie(Colors.Reduction, Center - 7, 65, 15, 15, -90, (90 * Live.RuntimeReduction));
                    e.Graphics.DrawEllipse(Colors.Border, Center - 7, 65, 15, 15);
                }
                // The alert icon shows while warnings or messages are stored or this node has a
                // flush request.
                if (warnings.Count > 0 || messages.Count > 0 || Logic.FlushRequest)
                {
                    e.Graphics.DrawImage(A3000.Properties.Resources.Alert, 110, 0, A3000.Properties.Resources.Alert.Width, A3000.Properties.Resources.Alert.Height);
                }
                // The zone letter and the Aquapay icon show only for groups below 10 and group 15.
                if (Group < 10 || Group == 15)
                {
                    string zone = Live.TimeZone == 1 ? "B" : "A";
                    e.Graphics.DrawString(zone, Fonts.Zone, Colors.ZoneBack, Rectangles.ZoneBack, StringFormats.Default);
                    e.Graphics.DrawString(zone, Fonts.Zone, Colors.Zone, Rectangles.Zone, StringFormats.Default);

                    // The icon shows free unless busy, and the disabled state also shows the busy
                    // image.
                    if (Live.ApActive)
                    {
                        Bitmap b = Resources.ApFree;
                        if (Live.ApBusy) b = Resources.ApBusy;
                        if (Live.ApDisabled) b = Resources.ApBusy;
                        e.Graphics.DrawImage(b, 119, 55, b.Width, b.Height);
                    }
                }
            }
        }
        #endregion

        #region component designer

        /// <summary>
        /// Disposes the designer components, including the tooltip, when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer setup turns on double buffering, makes the background transparent, and
        /// wires the MouseDown and Paint handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "Node";
            this.Size = new System.Drawing.Size(150, 96);
            this.toolTip2.SetToolTip(this, "");
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Node_MouseDown);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.PaintNode);
            this.ResumeLayout(false);
        }
        #endregion

        #region persistent configuration management

        /// <summary>
        /// True when the node is alive, has a group, has no configuration part read yet and no read
        /// attempt is recorded. This is the condition for reading its configuration.
        /// </summary>
        public bool GetOverview
        {
            get
            {
                return this.Alive && this.Group != cADDRESS_NO_GROUP &&
                       this.ConfigRead == DateTime.MinValue &&
                       this.TriedReadConfig == false;
            }
        }

        /// <summary>
        /// The newest ConfigRead of the eight configuration parts; MinValue means none has been
        /// read.
        /// </summary>
        public DateTime ConfigRead
        {
            get
            {
                DateTime result = DateTime.MinValue;
                if (this.Basic != null)
                    if (result < Basic.ConfigRead) result = Basic.ConfigRead;
                if (this.XBasic != null)
                    if (result < XBasic.ConfigRead) result = XBasic.ConfigRead;
                if (this.Channels != null)
                    if (result < Channels.ConfigRead) result = Channels.ConfigRead;
                if (this.Counters != null)
                    if (result < Counters.ConfigRead) result = Counters.ConfigRead;
                if (this.TD != null)
                    if (result < TD.ConfigRead) result = TD.ConfigRead;
                if (this.TdMaster != null)
                    if (result < TdMaster.ConfigRead) result = TdMaster.ConfigRead;
                if (this.ReservoirHeater != null)
                    if (result < ReservoirHeater.ConfigRead) result = ReservoirHeater.ConfigRead;
                if (this.ApMaster != null)
                    if (result < ApMaster.ConfigRead) result = ApMaster.ConfigRead;
                return result;
            }
            // Sets all parts to one time; MinValue marks the whole configuration as unread. Every
            // part must exist, which the constructor ensures.
            set
            {
                this.Basic.ConfigRead = XBasic.ConfigRead = Channels.ConfigRead = Counters.ConfigRead = this.TD.ConfigRead
                    = this.TdMaster.ConfigRead = this.TdMaster.ConfigRead = ReservoirHeater.ConfigRead = ApMaster.ConfigRead = value;
            }
        }

        /// <summary>
        /// The module's basic configuration with the 58-byte layout of ToTelegram and FromTelegram.
        /// Several byte-sized settings are exposed twice under different names through properties
        /// that share one backing byte.
        /// </summary>
        public class BasicCfg
        {
            private Node owner;
            public bool Modified;               // this flag is used when configuration file is saved
            public int TriggerDelay;
            public bool WedelCodes;
            public bool Actor1DoubleLoad;
            public bool Actor1TimeMode;
            public bool Actor1Impulse;
            public bool Actor2DoubleLoad;
            public bool Actor2TimeMode;
            public bool Actor2Impulse;
            public int Actor1Low;
            public int Actor1High;
            public int Actor2Low;
            public int Actor2High;
            public bool Actor1HFPWOn;
            public bool Actor1TD;
            public bool Actor2HFPWOn;
            public bool Actor2TD;
            public bool Actor3HFPWOn;
            public bool Actor3TD;
            public int Actor1StartImpulse;
            public int Actor2StartImpulse;
            public int Actor3StartImpulse;
            public byte Actor1StopImpulse;
            public byte Actor2StopImpulse;
            public byte Actor3StopImpulse;
            public bool ApcModeMaster;
            public bool ApcModeSetA;
            public bool ApcModeSetB;
            public bool ApcModeVolume;
            public int ApcSupplyUnit;
            public byte ApcPayTime;
            public byte ApcExpTime;
            public bool Sensor1Mode;//0: ElementsActivity/ ElementsReed
            public int Sensor2Mode;
            public int Sensor3Mode;
            public bool Sensor2CountMode;

            public bool MessagesActive;
            public bool TempSensor1Active;
            public decimal TempSensor1Limit;
            public bool TempSensor2Active;
            public decimal TempSensor2Limit;
            public byte TempHysterese;

            public bool GluCh1;
            public bool GluCh2;
            public bool GluCh3;
            public bool GluPeakLoad1;
            public bool GluPeakLoad2;
            public bool GluIntern;
            public decimal GluOffset;
            public int ClnSwitchOff, ClnTrigger, ClnPowerOnTime;

            public bool Hf1Active1;
            public bool Hf1Active2;
            public bool Hf1Active3;
            public int Hf1Runtime;
            public float Hf1Interval;
            public bool Hf2Active;
            public bool Hf2Active1;
            public int Hf2Runtime1;
            public float Hf2Interval1;
            public bool Hf2Active2;
            public byte Hf2Runtime2_FixFlushActors;
            /// <summary>
            /// Hf2Runtime2 and FixFlushActors share one byte; the float setter drops the fraction.
            /// </summary>
            public float Hf2Runtime2
            {
                get { return Hf2Runtime2_FixFlushActors; }
                set { Hf2Runtime2_FixFlushActors = (byte)value; }
            }
            public int FixFlushActors
            {
                get { return Hf2Runtime2_FixFlushActors; }
                set { Hf2Runtime2_FixFlushActors = (byte)value; }
            }
            public byte Hf2Interval2_PonFlushActors;
            /// <summary>
            /// Hf2Interval2 is stored in half units, so 2.5 becomes 5, while PonFlushActors reads
            /// and writes the same byte unscaled.
            /// </summary>
            public float Hf2Interval2
            {
                get { return ((float)Hf2Interval2_PonFlushActors) / 2; }
                set { Hf2Interval2_PonFlushActors = (byte)(value * 2); }
            }
            public int PonFlushActors
            {
                get { return Hf2Interval2_PonFlushActors; }
                set { Hf2Interval2_PonFlushActors = (byte)value; }
            }
            public bool Hf2Active3;
            public byte Hf2Interval3_DynFlushActors;
            /// <summary>
            /// Same sharing as Hf2Interval2, between Hf2Interval3 and DynFlushActors.
            /// </summary>
            public float Hf2Interval3
            {
                get { return ((float)Hf2Interval3_DynFlushActors) / 2; }
                set { Hf2Interval3_DynFlushActors = (byte)(value * 2); }
            }
            public int DynFlushActors
            {
                get { return Hf2Interval3_DynFlushActors; }
                set { Hf2Interval3_DynFlushActors = (byte)value; }
            }
            public int Hf2Runtime3;
            public bool ParameterSwitchOption;
            public bool pHySp1ZoneA, pHySp1ZoneB, pHySp2ZoneA, pHySp2ZoneB;
            public int PWMAktor1, PWMAktor2, PWMAktor3;
            public byte Actor1Direction, Actor2Direction;
            public bool PowerOnFlush;
            public bool ListenMasterHB;

            // virtual member type properties
            public bool NetFlushEnabled;
            /// <summary>
            /// FromTelegram sets this to the local time; the Node.ConfigRead property takes the
            /// newest value over all parts.
            /// </summary>
            public DateTime ConfigRead = DateTime.MinValue;
            /// <summary>
            /// Written to bit 6 of byte 32. FromTelegram also copies it into NetFlushEnabled.
            /// </summary>
            public bool EnableNetFlush = true;
            public int IrGrDevice1AktorTyp, IrGrDevice2AktorTyp, IrGrDevice3AktorTyp, IrGrDevice4AktorTyp;
            public int IrGrDevice5AktorTyp, IrGrDevice6AktorTyp, IrGrDevice7AktorTyp, IrGrDevice8AktorTyp;
            /// <summary>
            /// The 64-byte sensor configuration sent by SensorCfg; a 128-byte Basic telegram also
            /// fills it.
            /// </summary>
            public byte[] sensors = new byte[64];
            public BasicCfg(Node Owner)
            {
                owner = Owner;
            }
            /// <summary>
            /// Layout: byte 0 sensor modes, 1-2 flags, 3-4 temperature limits, 5 hysteresis, 6
            /// GluOffset, 7-8 cleaning settings, 9-12 first flush settings, 13 trigger delay, 14-21
            /// actor currents, 22-27 second flush settings, 28-30 PWM, 31-32 actor flags, 33-38
            /// start and stop impulses, 39-42 device types, 43-52 zero, 53-57 Apc settings.
            /// </summary>
            public byte[] ToTelegram()
            {
                byte[] result = new byte[58];
                int cur = 0;
                if (Sensor1Mode) result[cur] |= 4;
                // Sensor2Mode 0..3 is written as bit patterns 01, 00, 11 and 10 in bits 0-1. Other
                // values leave both bits clear, which reads back as mode 1.
                if (Sensor2Mode == 0) result[cur] |= 1;
                else if (Sensor2Mode == 1) result[cur] |= 0;
                else if (Sensor2Mode == 2) result[cur] |= 3;
                else if (Sensor2Mode == 3) result[cur] |= 2;
                // Sensor3Mode 0 sets bit 3, 1 sets nothing, and 2 sets bit 4.
                if (Sensor3Mode == 0) result[cur] |= 8;
                else if (Sensor3Mode == 1) result[cur] |= 0;
                else if (Sensor3Mode == 2) result[cur] |= 16;
                if (Sensor2CountMode) result[cur] |= 32;
                if (ListenMasterHB) result[cur] |= 64;
                cur++;
                if (MessagesActive) result[cur] |= 1;
                if (TempSensor1Active) result[cur] |= 2;
                if (TempSensor2Active) result[cur] |= 4;
                if (WedelCodes) result[cur] |= 8;
                if (ParameterSwitchOption) result[cur] |= 0x10;
                if (PowerOnFlush) result[cur] |= 0x80;
                cur++;
                if (GluPeakLoad1) result[cur] |= 0x01;
                if (GluPeakLoad2) result[cur] |= 0x02;
                if (GluCh1) result[cur] |= 0x04;
                if (GluCh2) result[cur] |= 0x08;
                if (GluCh3) result[cur] |= 0x10;
                if (GluIntern) result[cur] |= 0x20;
                cur++;
                // TemperatureToByte throws when a limit is outside the byte range.
                result[cur++] = TemperatureToByte(TempSensor1Limit);
                result[cur++] = TemperatureToByte(TempSensor2Limit);
                result[cur++] = TempHysterese;
                // GluOffset goes in tenths: 2.5 becomes 25.
                result[cur++] = (byte)(GluOffset * 10);
                result[cur++] = (byte)ClnSwitchOff;
                // ClnTrigger fills bits 0-1 of byte 8, and the four pHySp flags fill bits 2 to 5.
                result[cur] = (byte)ClnTrigger;
                result[cur] |= (pHySp1ZoneA ? (byte)4 : (byte)0);
                result[cur] |= (pHySp1ZoneB ? (byte)8 : (byte)0);
                result[cur] |= (pHySp2ZoneA ? (byte)16 : (byte)0);
                result[cur] |= (pHySp2ZoneB ? (byte)32 : (byte)0);
                cur++;
                result[cur++] = (byte)Hf1Runtime;
                result[cur++] = (byte)ClnPowerOnTime;
                // The interval is stored in half units: 3.5 becomes 7.
                result[cur++] = (byte)(Hf1Interval * 2.0);
                if (Hf1Active1) result[cur] |= 0x01;
                if (Hf1Active2) result[cur] |= 0x02;
                if (Hf1Active3) result[cur] |= 0x04;
                if (Hf2Active) result[cur] |= 0x08;
                if (Hf2Active1) result[cur] |= 0x10;
                if (Hf2Active2) result[cur] |= 0x20;
                if (Hf2Active3) result[cur] |= 0x40;
                // Modified travels in bit 7 of byte 12, which is why SaveToFile clears it first.
                if (Modified) result[cur] |= 0x80;
                cur++;
                result[cur++] = (byte)TriggerDelay;
                // Each current is 16-bit little-endian: 1000 gives 0xE8, 0x03.
                result[cur++] = (byte)(Actor1High % 256);
                result[cur++] = (byte)(Actor1High / 256);
                result[cur++] = (byte)(Actor1Low % 256);
                result[cur++] = (byte)(Actor1Low / 256);
                result[cur++] = (byte)(Actor2High % 256);
                result[cur++] = (byte)(Actor2High / 256);
                result[cur++] = (byte)(Actor2Low % 256);
                result[cur++] = (byte)(Actor2Low / 256);
                result[cur++] = (byte)(Hf2Interval1 * 2.0);
                result[cur++] = (byte)Hf2Runtime1;
                result[cur++] = Hf2Interval2_PonFlushActors;
                result[cur++] = Hf2Runtime2_FixFlushActors;
                result[cur++] = Hf2Interval3_DynFlushActors;
                result[cur++] = (byte)Hf2Runtime3;
                result[cur++] = (byte)PWMAktor1;
                result[cur++] = (byte)PWMAktor2;
                result[cur++] = (byte)PWMAktor3;
                if (Actor1DoubleLoad) result[cur] |= 0x01;
                if (Actor1TimeMode) result[cur] |= 0x02;
                if (Actor1Impulse) result[cur] |= 0x04;
                if (Actor2DoubleLoad) result[cur] |= 0x08;
                if (Actor2TimeMode) result[cur] |= 0x10;
                if (Actor2Impulse) result[cur] |= 0x20;
                // The directions are expected to be 0 or 1; they take bits 6 and 7.
                result[cur] |= (byte)(Actor1Direction << 6);
                result[cur] |= (byte)(Actor2Direction << 7);
                cur++;
                if (Actor1HFPWOn) result[cur] |= 0x01;
                if (Actor1TD) result[cur] |= 0x02;
                if (Actor2HFPWOn) result[cur] |= 0x04;
                if (Actor2TD) result[cur] |= 0x08;
                if (Actor3HFPWOn) result[cur] |= 0x10;
                if (Actor3TD) result[cur] |= 0x20;
                if (EnableNetFlush) result[cur] |= 0x40;
                cur++;
                // Start impulses are stored in tens: 125 becomes 12, and reads back as 120.
                result[cur++] = (byte)(Actor1StartImpulse / 10);
                result[cur++] = Actor1StopImpulse;
                result[cur++] = (byte)(Actor2StartImpulse / 10);
                result[cur++] = Actor2StopImpulse;
                result[cur++] = (byte)(Actor3StartImpulse / 10);
                result[cur++] = Actor3StopImpulse;
                // Two device types share one byte, low nibble first; values above 15 spill into
                // the other nibble or are lost.
                result[cur] = (byte)IrGrDevice1AktorTyp;
                result[cur++] |= (byte)(IrGrDevice2AktorTyp << 4);
                result[cur] = (byte)IrGrDevice3AktorTyp;
                result[cur++] |= (byte)(IrGrDevice4AktorTyp << 4);
                result[cur] = (byte)IrGrDevice5AktorTyp;
                result[cur++] |= (byte)(IrGrDevice6AktorTyp << 4);
                result[cur] = (byte)IrGrDevice7AktorTyp;
                result[cur++] |= (byte)(IrGrDevice8AktorTyp << 4);
                // Bytes 43 to 52 stay zero.
                cur += 10;
                if (ApcModeSetA) result[cur] |= 0x01;
                if (ApcModeSetB) result[cur] |= 0x02;
                if (ApcModeMaster) result[cur] |= 0x04;
                if (ApcModeVolume) result[cur] |= 0x08;
                cur++;
                // The supply unit is 16-bit little-endian.
                result[cur++] = (byte)(ApcSupplyUnit % 256);
                result[cur++] = (byte)(ApcSupplyUnit / 256);
                result[cur++] = ApcPayTime;
                result[cur++] = ApcExpTime;
                return result;
            }
            /// <summary>
            /// Parses a 58-byte telegram, or a 128-byte one whose first 64 bytes are the sensor
            /// configuration. A telegram starting with 0xFF 0xFF is treated as all zeros, and in
            /// that case Hf2Active is forced on afterwards. Currents are clamped to
            /// Ampere.MaxValue.
            /// </summary>
            public void FromTelegram(byte[] data)
            {
                bool preset = ZeroIfFF(data);
                int shift = 0;
                // The 128-byte form copies the sensor bytes and shifts every following offset by
                // 64.
                if (data.Length == 128)
                {
                    sensors = new byte[64];
                    Array.Copy(data, sensors, sensors.Length);
                    shift = 64;
                }
                Sensor1Mode = ((data[shift]) & 0x04) != 0;
                // The inverse of ToTelegram: bits 01 give 0, 00 give 1, 11 give 2 and 10 give 3.
                if (((data[shift]) & 0x01) == 0x01 && ((data[shift]) & 0x02) == 0x00) Sensor2Mode = 0;
                else if (((data[shift]) & 0x01) == 0x00 && ((data[shift]) & 0x02) == 0x00) Sensor2Mode = 1;
                else if (((data[shift]) & 0x01) == 0x01 && ((data[shift]) & 0x02) == 0x02) Sensor2Mode = 2;
                else if (((data[shift]) & 0x01) == 0x00 && ((data[shift]) & 0x02) == 0x02) Sensor2Mode = 3;
                // Bit 3 alone gives 0, neither bit gives 1, and bit 4 alone or both bits give 2.
                if (((data[shift]) & 0x08) == 0x08 && (((data[shift]) & 0x10) == 0)) Sensor3Mode = 0;
                else if (((data[shift]) & 0x08) == 0x00 && (((data[shift]) & 0x10) == 0)) Sensor3Mode = 1;
                else if (((data[shift]) & 0x08) == 0x00 && (((data[shift]) & 0x10) == 16)) Sensor3Mode = 2;
                else Sensor3Mode = 2;
                Sensor2CountMode = (data[shift] & 0x20) != 0;
                ListenMasterHB = (data[shift] & 0x40) != 0;
                shift++;
                MessagesActive = (data[shift] & 1) != 0;
                TempSensor1Active = (data[shift] & 2) != 0;
                TempSensor2Active = (data[shift] & 4) != 0;
                WedelCodes = (data[shift] & 8) != 0;
                ParameterSwitchOption = (data[shift] & 0x10) != 0;
                PowerOnFlush = (data[shift] & 0x80) != 0;
                shift++;
                GluPeakLoad1 = (data[shift] & 0x01) != 0;
                GluPeakLoad2 = (data[shift] & 0x02) != 0;
                GluCh1 = (data[shift] & 0x04) != 0;
                GluCh2 = (data[shift] & 0x08) != 0;
                GluCh3 = (data[shift] & 0x10) != 0;
                GluIntern = (data[shift] & 0x20) != 0;
                shift++;
                TempSensor1Limit = ByteToTemperature(data[shift++]);
                TempSensor2Limit = ByteToTemperature(data[shift++]);
                TempHysterese = data[shift++];
                // Tenths back to decimal: 25 gives 2.5.
                GluOffset = ((decimal)data[shift++]) / 10;
                ClnSwitchOff = data[shift++];
                ClnTrigger = data[shift] & 0x03;
                pHySp1ZoneA = ((data[shift] & 0x04) != 0);
                pHySp1ZoneB = ((data[shift] & 0x08) != 0);
                pHySp2ZoneA = ((data[shift] & 0x10) != 0);
                pHySp2ZoneB = ((data[shift] & 0x20) != 0);
                shift++;

                Hf1Runtime = data[shift++];
                ClnPowerOnTime = data[shift++];
                Hf1Interval = ((float)data[shift++]) / 2;
                Hf1Active1 = (data[shift] & 0x01) != 0;
                Hf1Active2 = (data[shift] & 0x02) != 0;
                Hf1Active3 = (data[shift] & 0x04) != 0;
                Hf2Active = (data[shift] & 0x08) != 0;
                Hf2Active1 = (data[shift] & 0x10) != 0;
                Hf2Active2 = (data[shift] & 0x20) != 0;
                Hf2Active3 = (data[shift] & 0x40) != 0;
                Modified = (data[shift] & 0x80) != 0;
                shift++;
                TriggerDelay = data[shift++];
                // Each 16-bit current is capped at Ampere.MaxValue, so stored values above that
                // limit read back as the limit.
                Actor1High = Math.Min((int)(data[shift] + 256 * data[shift + 1]), Ampere.MaxValue);
                shift += 2;
                Actor1Low = Math.Min((int)(data[shift] + 256 * data[shift + 1]), Ampere.MaxValue);
                shift += 2;
                Actor2High = Math.Min((int)(data[shift] + 256 * data[shift + 1]), Ampere.MaxValue);
                shift += 2;
                Actor2Low = Math.Min((int)(data[shift] + 256 * data[shift + 1]), Ampere.MaxValue);
                shift += 2;
                Hf2Interval1 = ((float)data[shift++]) / 2;
                Hf2Runtime1 = data[shift++];
                Hf2Interval2_PonFlushActors = data[shift++];
                Hf2Runtime2_FixFlushActors = data[shift++];
                Hf2Interval3_DynFlushActors = data[shift++];
                Hf2Runtime3 = data[shift++];
                PWMAktor1 = data[shift++];
                PWMAktor2 = data[shift++];
                PWMAktor3 = data[shift++];
                Actor1DoubleLoad = (data[shift] & 0x01) != 0;
                Actor1TimeMode = (data[shift] & 0x02) != 0;
                Actor1Impulse = (data[shift] & 0x04) != 0;
                Actor2DoubleLoad = (data[shift] & 0x08) != 0;
                Actor2TimeMode = (data[shift] & 0x10) != 0;
                Actor2Impulse = (data[shift] & 0x20) != 0;
                Actor1Direction = (byte)((data[shift] & 0x40) == 0 ? 0 : 1);
                Actor2Direction = (byte)((data[shift] & 0x80) == 0 ? 0 : 1);
                shift++;
                Actor1HFPWOn = (data[shift] & 0x01) != 0;
                Actor1TD = (data[shift] & 0x02) != 0;
                Actor2HFPWOn = (data[shift] & 0x04) != 0;
                Actor2TD = (data[shift] & 0x08) != 0;
                Actor3HFPWOn = (data[shift] & 0x10) != 0;
                Actor3TD = (data[shift] & 0x20) != 0;
                EnableNetFlush = (data[shift] & 0x40) != 0;
                NetFlushEnabled = EnableNetFlush;
                shift++;
                // Stored tens become the impulse value: 12 gives 120.
                Actor1StartImpulse = data[shift++] * 10;
                Actor1StopImpulse = data[shift++];
                Actor2StartImpulse = data[shift++] * 10;
                Actor2StopImpulse = data[shift++];
                Actor3StartImpulse = data[shift++] * 10;
                Actor3StopImpulse = data[shift++];
                IrGrDevice1AktorTyp = data[shift] & 0x0F;
                IrGrDevice2AktorTyp = (data[shift++] >> 4) & 0x0F;
                IrGrDevice3AktorTyp = data[shift] & 0x0F;
                IrGrDevice4AktorTyp = (data[shift++] >> 4) & 0x0F;
                IrGrDevice5AktorTyp = data[shift] & 0x0F;
                IrGrDevice6AktorTyp = (data[shift++] >> 4) & 0x0F;
                IrGrDevice7AktorTyp = data[shift] & 0x0F;
                IrGrDevice8AktorTyp = (data[shift++] >> 4) & 0x0F;
                shift += 10;
                ApcModeSetA = (data[shift] & 0x01) != 0;
                ApcModeSetB = (data[shift] & 0x02) != 0;
                ApcModeMaster = (data[shift] & 0x04) != 0;
                ApcModeVolume = (data[shift] & 0x08) != 0;
                shift++;
                ApcSupplyUnit = data[shift] + 256 * data[shift + 1];
                shift += 2;
                ApcPayTime = data[shift++];
                ApcExpTime = data[shift++];
                // A telegram that arrived as 0xFF 0xFF (and was zeroed) gets Hf2Active on, so this
                // default differs from an all-zero telegram.
                if (preset)
                    Hf2Active = true;
                ConfigRead = DateTime.Now;
            }
        }
        /// <summary>
        /// 24 raw message configuration bytes kept as an array.
        /// </summary>
        public class XBasicCfg
        {
            public DateTime ConfigRead = DateTime.MinValue;
            public byte[] messages = new byte[24];
            public byte[] ToTelegram()
            {
                byte[] result = new byte[24];
                Array.Copy(messages, result, result.Length);
                return result;
            }
            /// <summary>
            /// data must hold at least 24 bytes. Unlike the other parts, this parser does not
            /// update ConfigRead.
            /// </summary>
            public void FromTelegram(byte[] data)
            {
                Array.Copy(data, messages, messages.Length);
            }
        }
        /// <summary>
        /// The function programs: an ID plus 24 parameter sets, addressed as Set[zone, set,
        /// channel] with 3 zones, 2 sets and 4 channels.
        /// </summary>
        public class ChannelConfig
        {
            public int ID;
            public DateTime ConfigRead = DateTime.MinValue;
            public ParameterSet[,,] Set = new ParameterSet[3, 2, 4];
            public ChannelConfig()
            {
                for (int zone = 0; zone < 3; zone++)
                {
                    for (int set = 0; set < 2; set++)
                    {
                        for (int chn = 0; chn < 4; chn++)
                        {
                            Set[zone, set, chn] = new ParameterSet();
                        }
                    }
                }
            }
            /// <summary>
            /// 968 bytes: ID little-endian in bytes 0-1, active masks in bytes 2-7, then 24 records
            /// of 40 bytes in set, zone, channel order. The record for set 1, zone 2, channel 3
            /// starts at 8 + 40 * (12 + 8 + 3) = 928. Inactive records stay zero but keep their
            /// place.
            /// </summary>
            public byte[] ToTelegram()
            {
                byte[] result = new byte[(24 * ParameterSet.ByteLength) + 8];

                result[0] = (byte)(ID % 256);
                result[1] = (byte)(ID / 256);
                int cur = 8;
                for (int set = 0; set < 2; set++)
                {
                    for (int zone = 0; zone < 3; zone++)
                    {
                        for (int chn = 0; chn < 4; chn++)
                        {
                            if (Set[zone, set, chn].Active)
                            {
                                Array.Copy(Set[zone, set, chn].ToByteArray(), 0, result, cur, ParameterSet.ByteLength);
                                // The mask byte is 2 + 3 * set + zone, with one bit per channel:
                                // set 1, zone 2, channel 3 sets bit 3 of byte 7.
                                result[2 + 3 * set + zone] |= (byte)(1 << chn);
                            }
                            cur += ParameterSet.ByteLength;
                        }
                    }
                }
                return result;
            }
            /// <summary>
            /// The inverse of ToTelegram: a set mask bit loads the record and a clear bit clears
            /// the set, so inactive sets lose their previous values. A telegram starting with 0xFF
            /// 0xFF is zeroed first.
            /// </summary>
            public void FromData(byte[] data)
            {
                ZeroIfFF(data);
                ID = data[0] + 256 * data[1];
                int cur = 8;
                for (int set = 0; set < 2; set++)
                {
                    for (int zone = 0; zone < 3; zone++)
                    {
                        for (int chn = 0; chn < 4; chn++)
                        {
                            if ((data[2 + 3 * set + zone] & (1 << chn)) != 0)
                                Set[zone, set, chn].FromByteArray(data, cur);
                            else
                                Set[zone, set, chn].Clear();
                            cur += ParameterSet.ByteLength;
                        }
                    }
                }
                ConfigRead = DateTime.Now;
            }
            /// <summary>
            /// 14 feature bytes, one per feature, combined over the channels. The bit is zone + 4 *
            /// set, so set A uses bits 0-2 and set B bits 4-6; zone 1 of set B gives 0x20.
            /// </summary>
            internal byte[] GetFlagBytes()
            {
                byte[] result = new byte[0x0E];
                for (int set = 0; set < 2; set++)
                {
                    for (int zone = 0; zone < 3; zone++)
                    {
                        for (int chn = 0; chn < 4; chn++)
                        {
                            int mask = 1 << (zone + 4 * set);
                            result[0x00] |= (byte)(Set[zone, set, chn].SensorActive[0] ? mask : 0);
                            result[0x01] |= (byte)(Set[zone, set, chn].SensorActive[1] ? mask : 0);
                            result[0x02] |= (byte)(Set[zone, set, chn].SensorActive[2] ? mask : 0);
                            result[0x03] |= (byte)(Set[zone, set, chn].SensorBusActive[0] ? mask : 0);
                            result[0x04] |= (byte)(Set[zone, set, chn].SensorBusActive[1] ? mask : 0);
                            result[0x05] |= (byte)(Set[zone, set, chn].SensorBusActive[2] ? mask : 0);
                            result[0x06] |= (byte)(Set[zone, set, chn].SensorBusActive[3] ? mask : 0);
                            result[0x07] |= (byte)(Set[zone, set, chn].SensorBusActive[4] ? mask : 0);
                            result[0x08] |= (byte)(Set[zone, set, chn].SensorBusActive[5] ? mask : 0);
                            result[0x09] |= (byte)(Set[zone, set, chn].SensorBusActive[6] ? mask : 0);
                            result[0x0A] |= (byte)(Set[zone, set, chn].SensorBusActive[7] ? mask : 0);
                            result[0x0B] |= (byte)(Set[zone, set, chn].Actors[0].Mode != 0 ? mask : 0);
                            result[0x0C] |= (byte)(Set[zone, set, chn].Actors[1].Mode != 0 ? mask : 0);
                            result[0x0D] |= (byte)(Set[zone, set, chn].Actors[2].Mode != 0 ? mask : 0);
                        }
                    }
                }
                return result;
            }
            /// <summary>
            /// Copies each active set A entry into set B through its byte form; inactive entries
            /// only mark the B entry inactive and keep its other fields.
            /// </summary>
            public void CopySetAtoB()
            {
                byte[] bytes = new byte[ParameterSet.ByteLength];
                for (int zone = 0; zone < 3; zone++)
                {
                    for (int chn = 0; chn < 4; chn++)
                    {
                        if (Set[zone, 0, chn].Active)
                        {
                            Array.Copy(Set[zone, 0, chn].ToByteArray(), 0, bytes, 0, ParameterSet.ByteLength);
                            Set[zone, 1, chn].FromByteArray(bytes, 0);
                            Set[zone, 1, chn].Active = true;
                        }
                        else
                        {
                            Set[zone, 1, chn].Active = false;
                        }
                    }
                }
            }

            /// <summary>
            /// One parameter set, 40 bytes in ToByteArray and FromByteArray.
            /// </summary>
            public class ParameterSet
            {
                /// <summary>
                /// Per-actor settings. Pulse times are stored in tens, so only multiples of 10
                /// survive a round trip.
                /// </summary>
                public struct Actor
                {
                    public byte
                        Mode,
                        PWM;
                    public int
                        TriggerPulseTime;
                    public bool
                        Left;
                    public int
                        StartPulseTime,
                        StopPulseTime;
                }
                public Actor[]
                    Actors = new Actor[3];
                public bool[]
                    SensorActive = new bool[3],
                    SensorBusActive = new bool[8],
                    TriggerActive = new bool[4],
                    SensorState = new bool[3],
                    SensorNormal = new bool[4];
                public byte[]
                    SensorBusSetting = new byte[8];
                public Node Parent;
                public bool
                    Active,
                    Modified,
                    FixedRuntime,
                    MaximumReflection,
                    ExposureTime,           //expositionszeit
                    TriggerExposureTime,
                    SecurityStop,
                    Inverted,
                    StopOnNegativeSensorEdge,
                    StopOnPositiveSensorEdge,
                    StartOnNegativeSensorEdge,
                    StartOnPositiveSensorEdge;
                public byte
                    TempSensor1Mode,
                    TempSensor2Mode;
                public bool
                    SensorBus1And,
                    Inhibit1,
                    Inhibit2,
                    Trigger;
                public byte
                    ExposureTimeValue;
                public int
                    IssueWarningNumber;
                public bool
                    SensorBus8And,
                    TempSensor1Protection;
                public int DigSensorAnd;
                public bool
                     TempSensor2And,
                     TempSensor1And,
                     TouchPanelSensorReach,
                     TouchPanelRuntime;
                public int
                    TriggerAnd;
                public bool
                    StartOnSensorState;
                public string
                    Name = "";
                public decimal Runtime, StartDelay, StopDelay,
                               SensorInhibitTime1, SensorInhibitTime2,
                               Sicherheitsabschaltung, MaximumReflectionTime;

                public ParameterSet()
                {
                    for (int i = 0; i < Actors.Length; i++)
                    {
                        Actors[i] = new Actor();
                    }
                }

                /// <summary>
                /// Loads the all-zero record, which resets every field, then marks the set
                /// inactive, because FromByteArray marks it active.
                /// </summary>
                public void Clear()
                {
                    FromByteArray(empty);
                    Active = false;
                }
                /// <summary>
                /// Layout: 0 edge and mode flags, 1 temperature modes and flags, 2 actor modes and
                /// sensor flags, 3 bus sensors, 4 flags and warning number, 5-6 runtime, 7 panel
                /// and AND flags, 8-19 delays and times, 20-26 pulse times, 27-29 PWM, 30 triggers,
                /// 31 sensor states, 32-39 bus settings.
                /// </summary>
                public byte[] ToByteArray()
                {
                    byte[] result = new byte[ByteLength];
                    if (FixedRuntime) result[0] |= 0x01;
                    if (MaximumReflection) result[0] |= 0x02;
                    if (ExposureTime) result[0] |= 0x04;
                    if (SecurityStop) result[0] |= 0x08;
                    if (StopOnNegativeSensorEdge) result[0] |= 0x10;
                    if (StopOnPositiveSensorEdge) result[0] |= 0x20;
                    if (StartOnNegativeSensorEdge) result[0] |= 0x40;
                    if (StartOnPositiveSensorEdge) result[0] |= 0x80;

                    // Temperature modes take bits 0-1 and 2-3, so values above 3 spill into the
                    // next field.
                    result[1] |= TempSensor1Mode;
                    result[1] |= (byte)(TempSensor2Mode << 2);
                    if (SensorBus1And) result[1] |= 0x10;
                    if (Inhibit1) result[1] |= 0x20;
                    if (Inhibit2) result[1] |= 0x40;
                    if (Trigger) result[1] |= 0x80;
                    // Actor modes take bits 0-1, 2-3 and 4 onward; FromByteArray reads back only
                    // bit 4 for the third actor.
                    result[2] |= Actors[0].Mode;
                    result[2] |= (byte)(Actors[1].Mode << 2);
                    result[2] |= (byte)(Actors[2].Mode << 4);
                    if (SensorActive[0]) result[2] |= 0x20;
                    if (SensorActive[1]) result[2] |= 0x40;
                    if (SensorActive[2]) result[2] |= 0x80;
                    for (int i = 0; i < 8; i++)
                        if (SensorBusActive[i]) result[3] |= (byte)(1 << i);
                    if (Actors[0].Left) result[4] |= 0x01;
                    if (Actors[1].Left) result[4] |= 0x02;
                    if (SensorBus8And) result[4] |= 0x04;
                    // IssueWarningNumber fills bits 3-7, so only 0..31 reads back unchanged.
                    result[4] |= (byte)(IssueWarningNumber << 3);
                    // Times go in tenths as 16-bit little-endian: 12.5 s becomes 125, that is
                    // 0x7D, 0x00.
                    ushort total = (ushort)(Runtime * 10);
                    result[5] = (byte)(total % 256);
                    result[6] = (byte)(total / 256);
                    if (TouchPanelRuntime) result[7] |= 0x01;
                    if (TouchPanelSensorReach) result[7] |= 0x02;
                    if (TempSensor1And) result[7] |= 0x04;
                    if (TempSensor2And) result[7] |= 0x08;
                    // DigSensorAnd is masked to 3 bits (112 = 0x70), so values 0..7 survive.
                    result[7] |= (byte)((DigSensorAnd << 4) & 112);
                    if (TempSensor1Protection) result[7] |= 0x80;

                    total = (ushort)(StartDelay * 10);
                    result[8] = (byte)(total % 256);
                    result[9] = (byte)(total / 256);
                    total = (ushort)(StopDelay * 10);
                    result[10] = (byte)(total % 256);
                    result[11] = (byte)(total / 256);
                    // Unlike the other times, SensorInhibitTime1 is stored as whole units, not
                    // tenths.
                    result[12] = (byte)SensorInhibitTime1;
                    total = (ushort)(SensorInhibitTime2 * 10);
                    result[13] = (byte)(total % 256);
                    result[14] = (byte)(total / 256);
                    result[15] = ExposureTimeValue;
                    total = (ushort)(Sicherheitsabschaltung * 10);
                    result[16] = (byte)(total % 256);
                    result[17] = (byte)(total / 256);
                    total = (ushort)(MaximumReflectionTime * 10);
                    result[18] = (byte)(total % 256);
                    result[19] = (byte)(total / 256);
                    // Pulse times are stored in tens: 250 becomes 25.
                    result[20] = (byte)(Actors[0].StartPulseTime / 10);
                    result[21] = (byte)(Actors[0].StopPulseTime / 10);
                    result[22] = (byte)(Actors[1].StartPulseTime / 10);
                    result[23] = (byte)(Actors[1].StopPulseTime / 10);
                    result[24] = (byte)(Actors[0].TriggerPulseTime / 10);
                    result[25] = (byte)(Actors[1].TriggerPulseTime / 10);
                    result[26] = (byte)(Actors[2].TriggerPulseTime / 10);
                    result[27] = Actors[0].PWM;
                    result[28] = Actors[1].PWM;
                    result[29] = Actors[2].PWM;
                    if (TriggerActive[0]) result[30] |= 0x01;
                    if (TriggerActive[1]) result[30] |= 0x02;
                    if (TriggerActive[2]) result[30] |= 0x04;
                    if (TriggerActive[3]) result[30] |= 0x08;
                    // TriggerAnd fills the high nibble, so 0..15 survive.
                    result[30] |= (byte)((TriggerAnd << 4) & 0xF0);
                    if (SensorState[0]) result[31] |= 0x01;
                    if (SensorState[1]) result[31] |= 0x02;
                    if (SensorState[2]) result[31] |= 0x04;
                    if (StartOnSensorState) result[31] |= 0x08;
                    if (SensorNormal[0]) result[31] |= 0x10;
                    if (SensorNormal[1]) result[31] |= 0x20;
                    if (SensorNormal[2]) result[31] |= 0x40;
                    if (SensorNormal[3]) result[31] |= 0x80;
                    // 32 - 39
                    for (int j = 0; j < 8; j++)
                        result[32 + j] = SensorBusSetting[j];
                    return result;
                }
                public void FromByteArray(byte[] data)
                {
                    FromByteArray(data, 0);
                }
                /// <summary>
                /// Needs 40 bytes starting at from. It sets Active, so a caller that wants an
                /// inactive set must clear Active afterwards, as Clear does.
                /// </summary>
                public void FromByteArray(byte[] data, int from)
                {
                    int cur = from;
                    Active = true;
                    FixedRuntime = (data[cur] & 0x01) != 0;
                    MaximumReflection = (data[cur] & 0x02) != 0;
                    ExposureTime = (data[cur] & 0x04) != 0;
                    SecurityStop = (data[cur] & 0x08) != 0;
                    StopOnNegativeSensorEdge = (data[cur] & 0x10) != 0;
                    StopOnPositiveSensorEdge = (data[cur] & 0x20) != 0;
                    StartOnNegativeSensorEdge = (data[cur] & 0x40) != 0;
                    StartOnPositiveSensorEdge = (data[cur] & 0x80) != 0;

                    TempSensor1Mode = (byte)(data[cur + 1] & 3);
                    TempSensor2Mode = (byte)((data[cur + 1] & 12) >> 2);
                    SensorBus1And = (data[cur + 1] & 0x10) != 0;
                    Inhibit1 = (data[cur + 1] & 0x20) != 0;
                    Inhibit2 = (data[cur + 1] & 0x40) != 0;
                    Trigger = (data[cur + 1] & 0x80) != 0;

                    Actors[0].Mode = (byte)(data[cur + 2] & 3);
                    Actors[1].Mode = (byte)((data[cur + 2] & 12) >> 2);
                    Actors[2].Mode = (byte)((data[cur + 2] & 16) >> 4);
                    SensorActive[0] = (data[cur + 2] & 0x20) != 0;
                    SensorActive[1] = (data[cur + 2] & 0x40) != 0;
                    SensorActive[2] = (data[cur + 2] & 0x80) != 0;
                    for (int i = 0; i < 8; i++)
                        SensorBusActive[i] = (data[cur + 3] >> i & 1) != 0;
                    Actors[0].Left = (data[cur + 4] & 0x01) != 0;
                    Actors[1].Left = (data[cur + 4] & 0x02) != 0;
                    SensorBus8And = (data[cur + 4] & 0x04) != 0;
                    IssueWarningNumber = (data[cur + 4] >> 3) & 0x1F;
                    // Tenths back to decimal: 0x7D, 0x00 gives 12.5.
                    Runtime = ((data[cur + 5] + 256 * data[cur + 6]) / 10M);
                    TouchPanelRuntime = (data[cur + 7] & 0x01) != 0;
                    TouchPanelSensorReach = (data[cur + 7] & 0x02) != 0;
                    TempSensor1And = (data[cur + 7] & 0x04) != 0;
                    TempSensor2And = (data[cur + 7] & 0x08) != 0;
                    DigSensorAnd = (data[cur + 7] & 0x70) >> 4;
                    TempSensor1Protection = (data[cur + 7] & 0x80) != 0;
                    StartDelay = (data[cur + 8] + 256 * data[cur + 9]) / 10M;
                    StopDelay = (data[cur + 10] + 256 * data[cur + 11]) / 10M;
                    SensorInhibitTime1 = data[cur + 12];
                    SensorInhibitTime2 = (data[cur + 13] + 256 * data[cur + 14]) / 10M;
                    ExposureTimeValue = data[cur + 15];
                    Sicherheitsabschaltung = (data[cur + 16] + 256 * data[cur + 17]) / 10M;
                    MaximumReflectionTime = (data[cur + 18] + 256 * data[cur + 19]) / 10M;
                    Actors[0].StartPulseTime = data[cur + 20] * 10;
                    Actors[0].StopPulseTime = data[cur + 21] * 10;
                    Actors[1].StartPulseTime = data[cur + 22] * 10;
                    Actors[1].StopPulseTime = data[cur + 23] * 10;
                    Actors[0].TriggerPulseTime = data[cur + 24] * 10;
                    Actors[1].TriggerPulseTime = data[cur + 25] * 10;
                    Actors[2].TriggerPulseTime = data[cur + 26] * 10;
                    Actors[0].PWM = data[cur + 27];
                    Actors[1].PWM = data[cur + 28];
                    Actors[2].PWM = data[cur + 29];
                    TriggerActive[0] = (data[cur + 30] & 0x01) != 0;
                    TriggerActive[1] = (data[cur + 30] & 0x02) != 0;
                    TriggerActive[2] = (data[cur + 30] & 0x04) != 0;
                    TriggerActive[3] = (data[cur + 30] & 0x08) != 0;
                    TriggerAnd = (data[cur + 30] & 0xF0) >> 4;
                    SensorState[0] = (data[cur + 31] & 0x01) != 0;
                    SensorState[1] = (data[cur + 31] & 0x02) != 0;
                    SensorState[2] = (data[cur + 31] & 0x04) != 0;
                    StartOnSensorState = (data[cur + 31] & 0x08) != 0;
                    SensorNormal[0] = (data[cur + 31] & 0x10) != 0;
                    SensorNormal[1] = (data[cur + 31] & 0x20) != 0;
                    SensorNormal[2] = (data[cur + 31] & 0x40) != 0;
                    SensorNormal[3] = (data[cur + 31] & 0x80) != 0;
                    for (int i = 0; i < 8; i++)
                        SensorBusSetting[i] = data[cur + 32 + i];
                }
                /// <summary>
                /// The hex dump of the 40-byte form, for display.
                /// </summary>
                public override string ToString()
                {
                    byte[] data = this.ToByteArray();
                    return Tools.HexDump(data, 0, data.Length - 1, true);
                }
                /// <summary>
                /// The record size shared by every offset calculation; empty is sized from it when
                /// the type is initialized.
                /// </summary>
                public static int ByteLength = 40;
                private static byte[] empty = new byte[ByteLength];
            };
        }
        /// <summary>
        /// The statistic counter configuration: two flag bytes and two 16-bit thresholds in a
        /// 6-byte telegram.
        /// </summary>
        public class CounterConfig
        {
            public DateTime ConfigRead = DateTime.MinValue;
            public byte
                Counter1Flags,
                Counter2Flags;
            public Int32 Counter1Threshhold, Counter2Threshhold;
            /// <summary>
            /// Thresholds are written little-endian, so bits above 16 are lost.
            /// </summary>
            public byte[] ToTelegram()
            {
                return new byte[6] { this.Counter1Flags, this.Counter2Flags, (byte)(this.Counter1Threshhold & 0xFF), (byte)((this.Counter1Threshhold >> 8) & 0xFF), (byte)(this.Counter2Threshhold & 0xFF), (byte)((this.Counter2Threshhold >> 8) & 0xFF) };
            }
            /// <summary>
            /// A telegram shorter than 6 bytes (but at least 2, for the 0xFF check) keeps the old
            /// values but still updates ConfigRead.
            /// </summary>
            public void FromData(byte[] data)
            {
                ZeroIfFF(data);
                int cur = 0;
                if (data.Length >= 6)
                {
                    Counter1Flags = data[cur];
                    Counter2Flags = data[cur + 1];
                    Counter1Threshhold = data[cur + 2] + 256 * data[cur + 3];
                    Counter2Threshhold = data[cur + 4] + 256 * data[cur + 5];
                }
                ConfigRead = DateTime.Now;
            }
        }
        /// <summary>
        /// The thermal disinfection configuration in a 7-byte telegram; bytes 5 and 6 stay zero.
        /// </summary>
        public class TdConfig
        {
            public DateTime ConfigRead = DateTime.MinValue;
            public bool Speed;
            public bool InvokeSensor;
            public decimal InvokeTime = 3.5M;
            public int InvokeMode;
            public bool Cool;
            public decimal CoolTemp = 30M;
            public int CoolMode;
            public decimal CoolTime = 2M;
            public int Security;
            public decimal TimeTriggeredTD = 80M;
            public int ValveMode;
            /// <summary>
            /// Byte 0: bit 0 Speed, bit 1 InvokeSensor, bits 2-7 (InvokeTime - 0.5) * 2. Byte 1:
            /// bit 0 InvokeMode, bits 1-5 (CoolTemp - 30) * 2, bit 6 Cool, bit 7 CoolMode. Byte 2:
            /// bits 0-5 (CoolTime - 0.5) * 2, bits 6-7 Security. Byte 3 is ValveMode and byte 4
            /// TimeTriggeredTD.
            /// </summary>
            public byte[] ToTelegram()
            {
                byte b;
                byte[] res = new byte[7];
                if (Speed) res[0] |= 0x01;
                if (InvokeSensor) res[0] |= 0x02;
                // InvokeTime 3.5 gives 6, which is 24 after the shift. CoolTemp 37.5 gives 15,
                // which is 30 after the shift.
                b = (byte)((InvokeTime - 0.5M) * 2M);
                res[0] |= (byte)(b << 2);
                res[1] = (byte)(InvokeMode & 0x01);
                b = (byte)((CoolTemp - 30M) * 2M);
                res[1] |= (byte)(b << 1);
                if (Cool) res[1] |= 0x40;
                res[1] |= (byte)((CoolMode & 0x01) << 7);
                b = (byte)((CoolTime - 0.5M) * 2M);
                res[2] = b;
                res[2] |= (byte)(Security << 6);
                res[3] = (byte)ValveMode;
                // 80 degrees gives (80 + 25) * 2 = 210.
                res[4] = TemperatureToByte(TimeTriggeredTD);
                return res;
            }
            /// <summary>
            /// Decodes the layout of ToTelegram and clamps InvokeTime and CoolTime to at most 20
            /// and CoolTemp to at most 45: invoke bits 6 give 3.5, and the largest code 63 would
            /// give 32, capped at 20.
            /// </summary>
            public void FromData(byte[] data)
            {
                ZeroIfFF(data);
                Speed = ((data[0] & 0x01) == 0x01);
                InvokeSensor = ((data[0] & 0x02) == 0x02);
                InvokeTime = Math.Min((((decimal)(data[0] >> 2)) / 2M + 0.5M), 20);
                InvokeMode = data[1] & 0x01;
                CoolTemp = Math.Min((((decimal)((data[1] >> 1) & 0x1F)) / 2M + 30M), 45);
                Cool = ((data[1] & 0x40) == 0x40);
                CoolMode = ((data[1] >> 7) & 0x01);
                CoolTime = Math.Min((((decimal)(data[2] & 0x3F)) / 2M + 0.5M), 20);
                Security = (data[2] >> 6) & 0x03;
                ValveMode = data[3] & 0x03;
                // The temperature is held within 62..80, so the no-value -1000 and the zeroed -25
                // both read as 62.
                TimeTriggeredTD = Math.Min(Math.Max(ByteToTemperature(data[4]), 62), 80);
                ConfigRead = DateTime.Now;
            }
        }
        /// <summary>
        /// The reservoir heater configuration: target temperature, sensor type and MaxTime in 3
        /// bytes.
        /// </summary>
        public class ReserviorHeaterCfg
        {
            public DateTime ConfigRead = DateTime.MinValue;
            public decimal TargetTemp;
            public byte SensorType;
            public int MaxTime = 3;    //1..24h  defaultwert 3h
            /// <summary>
            /// Unlike the other parsers this one does not zero an 0xFF 0xFF telegram. A 2-byte
            /// telegram keeps the previous MaxTime.
            /// </summary>
            public void FromTelegram(byte[] data)
            {
                ConfigRead = DateTime.Now;
                TargetTemp = ByteToTemperature(data[0]);
                SensorType = data[0x01];
                if (data.Length > 2)
                    MaxTime = Tools.ToInteger(data[0x02], 3, 1, 24);

                ConfigRead = DateTime.Now;
            }
            /// <summary>
            /// The target temperature goes through TemperatureToByte, which throws outside its
            /// range.
            /// </summary>
            public byte[] ToTelegram()
            {
                byte[] tel = new byte[3];
                tel[0] = TemperatureToByte(this.TargetTemp);
                tel[1] = this.SensorType;
                tel[2] = (byte)this.MaxTime;
                return tel;
            }
        }
        /// <summary>
        /// The TD master configuration sent by MasterCfg.
        /// </summary>
        public class TdMasterCfg
        {
            public DateTime ConfigRead = DateTime.MinValue;
            public bool Phase3ValveOpen;
            public bool Phase4QuickHeating;
            public int Phase3WaitTime = 3; //1..24h defaultwert 3h
            public decimal Phase3HotWaterTemp;
            public decimal Phase6CoolWaterTemp;
            /// <summary>
            /// Bytes 0-1 are the two flags as 0 or 1, byte 2 the wait time, bytes 3-4 the two
            /// temperatures, and byte 5 is zero.
            /// </summary>
            public byte[] ToTelegram()
            {
                byte[] tel = new byte[6];
                tel[0] = (byte)(this.Phase3ValveOpen ? 1 : 0);
                tel[1] = (byte)(this.Phase4QuickHeating ? 1 : 0);
                tel[2] = (byte)this.Phase3WaitTime;
                tel[3] = Node.TemperatureToByte(this.Phase3HotWaterTemp);
                tel[4] = Node.TemperatureToByte(this.Phase6CoolWaterTemp);
                tel[5] = 0;
                return tel;
            }
            /// <summary>
            /// Reads only the first 5 bytes; an 0xFF 0xFF telegram is zeroed first, so both
            /// temperatures then read as -25.
            /// </summary>
            public void FromData(byte[] data)
            {
                ConfigRead = DateTime.Now;
                Node.ZeroIfFF(data);
                Phase3ValveOpen = data[0x00] != 0;
                Phase4QuickHeating = data[0x01] != 0;
                Phase3WaitTime = Tools.ToInteger(data[0x02], 3, 1, 24);
                Phase3HotWaterTemp = ByteToTemperature(data[0x03]);
                Phase6CoolWaterTemp = ByteToTemperature(data[0x04]);
            }
        }
        /// <summary>
        /// The Aquapay master configuration in the 14-byte ApMasterCfg area.
        /// </summary>
        public class ApMasterCfg
        {
            public DateTime ConfigRead = DateTime.MinValue;

            public bool OperationMulti;
            public bool Display;
            public bool StartSensor;
            public byte StartSensorRange;
            public bool PayUnitVolume;
            public int SupplyUnit;
            public byte VolumeCounter;
            public byte PayTime, ExpTime, ReleaseDelay;

            public int ClnSwitchOff, ClnTrigger;
            public bool Aktor11Inverted, Aktor12Inverted, Aktor21Inverted, Aktor22Inverted;
            public bool Sensor1Positiv, Sensor2Positiv, Sensor3Inverted;

            /// <summary>
            /// Byte 1 holds the mode flags in bits 1-4, bytes 2-7 the range, times, counter and
            /// ClnSwitchOff, bytes 8-9 the supply unit little-endian, byte 10 the sensor polarity
            /// flags, byte 11 the actor inversion flags, and bytes 12-13 are zero. ClnTrigger is
            /// not part of this telegram.
            /// </summary>
            public byte[] ToTelegram()
            {
                byte[] result = new byte[14];
                int cur = 0;
                result[cur] |= 64; // Treiber AktorPWmEn = True fest setzen
                cur++;
                if (this.OperationMulti) result[cur] |= 0x02;
                if (this.PayUnitVolume) result[cur] |= 0x04;
                if (this.StartSensor) result[cur] |= 0x08;
                if (this.Display) result[cur] |= 0x10;
                cur++;
                result[cur++] = this.StartSensorRange;
                result[cur++] = this.PayTime;
                result[cur++] = this.ExpTime;
                result[cur++] = this.VolumeCounter;
                result[cur++] = this.ReleaseDelay;
                result[cur++] = (byte)this.ClnSwitchOff;
                result[cur++] = (byte)(this.SupplyUnit % 256);
                result[cur++] = (byte)(this.SupplyUnit / 256);

                if (Sensor1Positiv) result[cur] |= 0x01;
                if (Sensor2Positiv) result[cur] |= 0x02;
                if (Sensor3Inverted) result[cur] |= 0x40;
                cur++;
                if (Aktor11Inverted) result[cur] |= 0x01;
                if (Aktor12Inverted) result[cur] |= 0x02;
                if (Aktor21Inverted) result[cur] |= 0x04;
                if (Aktor22Inverted) result[cur] |= 0x08;
                cur++;
                return result;
            }
            /// <summary>
            /// Skips byte 0, which ToTelegram writes as a fixed value, and decodes the rest of the
            /// ToTelegram layout.
            /// </summary>
            public void FromTelegram(byte[] data)
            {
                ZeroIfFF(data);
                int cur = 0;
                cur++;
                this.OperationMulti = (data[cur] & 0x02) != 0;
                this.PayUnitVolume = (data[cur] & 0x04) != 0;
                this.StartSensor = (data[cur] & 0x08) != 0;
                this.Display = (data[cur] & 0x10) != 0;
                cur++;
                this.StartSensorRange = data[cur++];
                this.PayTime = data[cur++];
                this.ExpTime = data[cur++];
                this.VolumeCounter = data[cur++];
                this.ReleaseDelay = data[cur++];
                this.ClnSwitchOff = data[cur++];
                this.SupplyUnit = data[cur] + 256 * data[cur + 1];
                cur += 2;

                Sensor1Positiv = ((data[cur] & 0x01) != 0);
                Sensor2Positiv = ((data[cur] & 0x02) != 0);
                Sensor3Inverted = ((data[cur] & 0x40) != 0);
                cur++;
                Aktor11Inverted = ((data[cur] & 0x01) != 0);
                Aktor12Inverted = ((data[cur] & 0x02) != 0);
                Aktor21Inverted = ((data[cur] & 0x04) != 0);
                Aktor22Inverted = ((data[cur] & 0x08) != 0);
                cur++;
                ConfigRead = DateTime.Now;
            }
        }

        /// <summary>
        /// Statistics of one module, filled from several transfer parts. FromData tells them apart
        /// by length alone.
        /// </summary>
        public class StatisticValues
        {
            public DateTime
                ReadTime = DateTime.MinValue,
                PollTime = DateTime.MinValue;
            public uint
                MediaCounter;
            public decimal[]
                TdTemp = new decimal[120],
                Temp1 = new decimal[96],
                Temp2 = new decimal[96];
            public int
                ActionCounter1,
                ActionCounter2,
                ActorCounter1,
                ActorCounter2,
                ActorRuntime1,
                ActorRuntime2,
                LastTdHours;
            public bool
                LastTdSuccess;
            public int
                OperationTime;
            public int
                LastFixedFlashHours,
                LastDynFlashHours,
                LastAlarmHours;
            public DateTime
                LastCleaning = DateTime.MinValue;
            public int T1Index, T2Index;
            public int PollCycle;
            /// <summary>
            /// Counts 10 for each sample above the limit whose previous sample was also above it.
            /// With limit 65, the samples 66, 70, 70, 60, 70 give 20.
            /// </summary>
            public int OverTempLimit(int TempLimit)
            {
                int ot = 0;
                bool hotFront = false;
                for (int i = 0; i < TdTemp.Length; i++)
                {
                    if (hotFront && TdTemp[i] > TempLimit)
                        ot += 10;
                    hotFront = TdTemp[i] > TempLimit;
                }
                return ot;
            }
            /// <summary>
            /// Percentage of heat above the limit compared with an ideal of (80 - TempLimit) * 120.
            /// The limit must be below 80, otherwise the divisor is zero or negative. With limit 70
            /// and all 120 samples at 75, the first sample has no hot predecessor, so 119 * 5 = 595
            /// of 1200 gives 50.
            /// </summary>
            public int TDQuality(int TempLimit)
            {
                decimal idealAmount = (80 - TempLimit) * 120;
                decimal realAmount = 0M;
                bool hotFront = false;
                for (int i = 0; i < TdTemp.Length; i++)
                {
                    // Samples are rounded to whole degrees before comparing; -1000 entries never
                    // count as hot.
                    int tmp = (int)decimal.Round(TdTemp[i]);
                    if (hotFront && tmp > TempLimit)
                        realAmount += tmp - TempLimit;
                    hotFront = tmp > TempLimit;
                }
                return (int)decimal.Round((realAmount / idealAmount) * 100);
            }
            /// <summary>
            /// -1000 marks samples without data, so fresh arrays contribute nothing to the quality
            /// checks.
            /// </summary>
            public StatisticValues()
            {
                for (int i = 0; i < TdTemp.Length; i++)
                    TdTemp[i] = 0 - 1000;
                for (int i = 0; i < Temp1.Length; i++)
                {
                    Temp1[i] = 0 - 1000;
                    Temp2[i] = 0 - 1000;
                }
            }
            /// <summary>
            /// Dispatches on the data length: 4 bytes, 12 bytes (the StatisticCounter block), 324
            /// bytes, and 24 bytes (the StatisticRAM block). Any other length only updates
            /// ReadTime.
            /// </summary>
            public void FromData(byte[] data)
            {
                ReadTime = DateTime.Now;
                int cur = 0;
                if (data.Length == 4)
                {
                    // A 4-byte block sets only LastDynFlashHours, from byte 0.
                    LastDynFlashHours = data[0];
                }
                else if (data.Length == 12)
                {
                    // The six counters are 16-bit big-endian, unlike most other fields, which are
                    // little-endian.
                    ActorCounter1 = 256 * data[cur] + data[cur + 1];
                    cur += 2;
                    ActorCounter2 = 256 * data[cur] + data[cur + 1];
                    cur += 2;
                    ActionCounter1 = 256 * data[cur] + data[cur + 1];
                    cur += 2;
                    ActionCounter2 = 256 * data[cur] + data[cur + 1];
                    cur += 2;
                    ActorRuntime1 = 256 * data[cur] + data[cur + 1];
                    cur += 2;
                    ActorRuntime2 = 256 * data[cur] + data[cur + 1];
                    cur += 2;
                }
                else if (data.Length == 324)
                {
                    // Bytes 0-119 hold the TD curve, bytes 120-124 are skipped, bytes 125 and 126
                    // are the ring positions, byte 127 the TD result, and 128-223 and 224-319 the
                    // two temperature rings.
                    for (int i = 0; i < 120; i++)
                        TdTemp[i] = ByteToTemperature(data[cur + i]);
                    cur += 120;
                    cur++;
                    cur += 2;
                    cur++;
                    cur++;
                    T1Index = data[cur++];
                    T2Index = data[cur++];
                    LastTdSuccess = data[cur++] == 1;
                    // The head is the last written slot, index * 8 - 1, wrapped into 0..95: index
                    // 3 gives 23, index 0 gives 95 and index 13 gives 7.
                    int Temp1Head = T1Index * 8 - 1;
                    if (Temp1Head >= 96) Temp1Head = 7;
                    else if (Temp1Head < 0) Temp1Head = 95;
                    int Temp2Head = T2Index * 8 - 1;
                    if (Temp2Head >= 96) Temp2Head = 7;
                    else if (Temp2Head < 0) Temp2Head = 95;
                    // Walks each ring backwards from its head, so slot 95 of the result holds the
                    // newest value: with head 23, Temp1[95] comes from ring byte 23 and Temp1[71]
                    // from ring byte 95. 0xFF bytes become -1000.
                    for (int i = 95; i >= 0; i--)
                    {
                        if (data[cur + Temp1Head] != 0xFF)
                            Temp1[i] = ByteToTemperature(data[cur + Temp1Head]);
                        else
                            Temp1[i] = 0 - 1000;
                        if (data[cur + 96 + Temp2Head] != 0xFF)
                            Temp2[i] = ByteToTemperature(data[cur + 96 + Temp2Head]);
                        else
                            Temp2[i] = 0 - 1000;
                        if (--Temp1Head < 0) Temp1Head = 95;
                        if (--Temp2Head < 0) Temp2Head = 95;
                    }
                }
                else if (data.Length == 24)
                {
                    // Bytes 0-3 are the media counter, big-endian and divided by 10. Byte 4 is
                    // LastTdHours, bytes 5-6 the operation time (little-endian, doubled), bytes
                    // 7-9 the hour counters, 10-11 are skipped, and 12-23 are the counters in the
                    // same form as the 12-byte block.
                    MediaCounter = (uint)(data[cur] * 0x1000000 + data[cur + 1] * 0x10000 + data[cur + 2] * 0x100 + data[cur + 3]) / 10; cur += 4;
                    LastTdHours = data[cur++];
                    OperationTime = (data[cur] + 0x100 * data[cur + 1]) * 2; cur += 2;
                    LastFixedFlashHours = data[cur++];
                    LastAlarmHours = data[cur++];
                    LastDynFlashHours = data[cur++];
                    cur += 2;
                    ActorCounter1 = 256 * data[cur] + data[cur + 1];
                    cur += 2;
                    ActorCounter2 = 256 * data[cur] + data[cur + 1];
                    cur += 2;
                    ActionCounter1 = 256 * data[cur] + data[cur + 1];
                    cur += 2;
                    ActionCounter2 = 256 * data[cur] + data[cur + 1];
                    cur += 2;
                    ActorRuntime1 = 256 * data[cur] + data[cur + 1];
                    cur += 2;
                    ActorRuntime2 = 256 * data[cur] + data[cur + 1];
                    cur += 2;
                }
            }
        }
        /// <summary>
        /// Identification data of the module, filled by the ProductionData, FirmwareVersion and
        /// NodeName reads and by save strings.
        /// </summary>
        public class SummaryInfo
        {
            private Node owner;
            public string
                HardwareID = "",
                FirmwareID = "",
                AmaturenID = "";
            public uint
                FirmwareIDui;
            public DateTime
                ProductionDate = DateTime.MinValue;
            /// <summary>
            /// PeriodicCheck requests the name once this time has passed: MinValue requests it at
            /// once, and MaxValue, set by SetName, stops the requests.
            /// </summary>
            public DateTime
                GetNameTimeout = DateTime.MinValue;
            public byte LoaderVersion;

            public SummaryInfo(Node owner)
            {
                this.owner = owner;
            }
            /// <summary>
            /// NUL and 0xFF are both trimmed, so a name area filled with either decodes as empty.
            /// </summary>
            private static readonly char[] NameFillChars = { '\0', (char)0xFF };
            /// <summary>
            /// Decodes the 32 name bytes with the system default encoding. An empty name gets a
            /// default for groups 12, 13 and 14, and "&lt;&gt;" otherwise; Network.RenameNode
            /// applies the result.
            /// </summary>
            public void SetName(byte[] Data)
            {
                GetNameTimeout = DateTime.MaxValue;
                string name = System.Text.Encoding.Default.GetString(Data).Trim(NameFillChars);
                if (name == "")
                {
                    if (owner.Group == 12)
                        name = "AP Master";
                    if (owner.Group == 13)
                        name = "TD Master";
                    else if (owner.Group == 14)
                        name = "TD Tank";
                }
                Network.RenameNode(owner, (name == "" ? "<>" : name));
            }

        }
        /// <summary>
        /// One sensor-bus device decoded from an 8-byte record of the Sensors read.
        /// </summary>
        public class SensorBusMember
        {
            private static string[] SensorTypes = new string[] { "Typ0", "IR-Sensor", "Display", "IR-GR-Sensor", "Typ4", "Typ5", "Typ6", "Typ7", "Typ8", "Typ9", "Typ10", "Typ11", "Typ12", "Typ13", "Typ14" };

            public int Address;
            public int Type;
            public int Index;
            public string Description;
            public bool FlashOnly;
            /// <summary>
            /// Byte 0 has the type in its high nibble and the index in its low nibble, and bytes
            /// 1-3 form a big-endian 24-bit address. Record 0x21 00 12 34 as first member gives
            /// type 2 ("Display"), index 1 and the text "1 Display 2 [001234]". Type values index
            /// SensorTypes, which has 15 entries.
            /// </summary>
            public SensorBusMember(int Order, byte[] telegram)
            {
                Address = ((int)telegram[3] + (((int)telegram[2]) << 8) + (((int)telegram[1]) << 16));
                Index = telegram[0] & 0x0F;
                Type = (telegram[0] & 0xF0) >> 4;
                Description = Order.ToString() + " " + SensorTypes[this.Type] + " " + (this.Index + 1).ToString() + " [" + Address.ToString("X6") + "]";
            }
        }
        /// <summary>
        /// Four flag bytes; a fixed marker value in byte 0 tells whether the module uses this area.
        /// </summary>
        public class FarConfig
        {
            public byte[] FarFlags = new byte[4];
            public bool InUse;
            public bool Show = true;
            /// <summary>
            /// Rebuilds the stored flags as well: the marker goes in byte 0, Show in bit 0 of byte
            /// 1, and bytes 2-3 become zero.
            /// </summary>
            public byte[] ToTelegram()
            {
                FarFlags[0] = 0x5A;
                FarFlags[1] = (byte)(Show ? 0x01 : 0x00);
                FarFlags[2] = 0x00;
                FarFlags[3] = 0x00;
                byte[] result = new byte[4];
                Array.Copy(FarFlags, result, result.Length);
                return result;
            }
            /// <summary>
            /// data needs at least 4 bytes. Show is updated only when the marker is present, so it
            /// keeps its previous value otherwise.
            /// </summary>
            public void FromTelegram(byte[] data)
            {
                Array.Copy(data, FarFlags, FarFlags.Length);
                InUse = FarFlags[0] == 0x5A;
                if (InUse)
                {
                    Show = ((int)FarFlags[1] & 0x01) == 0x01;
                }
            }
            public DateTime ConfigRead = DateTime.MinValue;
        }

        /// <summary>
        /// Node-to-node logic handled in this software. A source sensor or actor edge on this node
        /// runs DoAction, which triggers or flags the Target node. Counter and Runtime are held on
        /// the target side, and LiveActorInfo uses them up on the node whose TargetActor matches
        /// the switching actor.
        /// </summary>
        public class LogicCtrl
        {
            public TimeSpan Runtime;
            public DateTime StartRun = DateTime.MinValue;
            public DateTime StartTime = DateTime.MinValue;
            public int Counter;
            /// <summary>
            /// FlushRequest is set on a target by Action 1 and shown as an alert; RemainderCredit
            /// makes PaintNode show the remaining credit instead of the temperatures.
            /// </summary>
            public bool FlushRequest, RemainderCredit;

            public int Action;
            public int Mode;
            public int Source;
            public Node Target;
            public int Trigger;
            public bool Pulse;
            public int TargetActor;
            public int Count1, Count2;

            /// <summary>
            /// A sensor edge on runs the configured Action; an edge off sends a trigger-off for any
            /// Action above 0. Trigger numbers are 1-based, as TestTrigger expects.
            /// </summary>
            public void DoAction(bool SensorOn)
            {
                if (SensorOn)
                {
                    switch (Action)
                    {
                        // Action 1 requests a flush on the target when the watched actor is off. A
                        // TargetActor outside 1..5 keeps the request set to true.
                        case 1:
                            {
                                bool on = true;
                                switch (this.TargetActor)
                                {
                                    case 1: on = Target.Live.Actor11 == ActorState.Off; break;
                                    case 2: on = Target.Live.Actor12 == ActorState.Off; break;
                                    case 3: on = Target.Live.Actor21 == ActorState.Off; break;
                                    case 4: on = Target.Live.Actor22 == ActorState.Off; break;
                                    case 5: on = Target.Live.Actor3 == ActorState.Off; break;
                                }
                                Target.Logic.FlushRequest = on; break;
                            }
                        // Action 2 turns the trigger on and, with Pulse, off again at once.
                        case 2:
                            Target.TestTrigger(Trigger, true);
                            if (Pulse)
                                Target.TestTrigger(Trigger, false);
                            break;
                        case 3:
                            switch (Mode)
                            {
                                // Mode 1: within Count2 hours of StartTime the trigger fires while
                                // Counter is above 0; once the counter is spent, an actor still
                                // running is stopped. Outside the window a new window starts with
                                // Counter = Count1, provided Count1 and Count2 are positive.
                                case 1: //Zählung Hoch Zaehler 
                                    if (Target.Logic.StartTime.Add(TimeSpan.FromHours(Count2)) > DateTime.Now)
                                    {
                                        if (Target.Logic.Counter > 0)
                                        {
                                            Target.TestTrigger(Trigger, true);
                                            if (Pulse)
                                                Target.TestTrigger(Trigger, false);
                                        }
                                        else
                                        {
                                            bool on = false;
                                            switch (this.TargetActor)
                                            {
                                                case 1: on = Target.Live.Actor11 == ActorState.On; break;
                                                case 2: on = Target.Live.Actor12 == ActorState.On; break;
                                                case 3: on = Target.Live.Actor21 == ActorState.On; break;
                                                case 4: on = Target.Live.Actor22 == ActorState.On; break;
                                                case 5: on = Target.Live.Actor3 == ActorState.On; break;
                                            }
                                            if (on)
                                            {
                                                if (Pulse) Target.TestTrigger(Trigger, true);
                                                Target.TestTrigger(Trigger, false);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if ((Count1 > 0) && (Count2 > 0))
                                        {
                                            Target.Logic.StartTime = DateTime.Now;
                                            Target.Logic.Counter = Count1;
                                            Target.TestTrigger(Trigger, true);
                                            if (Pulse)
                                                Target.TestTrigger(Trigger, false);
                                        }
                                    }
                                    break;
                                // Mode 2 works like Mode 1, but the window is the current day,
                                // compared by day of month.
                                case 2: //Zählung Tag Zaehler
                                    if (Target.Logic.StartTime.Day == DateTime.Now.Day)
                                    {
                                        if (Target.Logic.Counter > 0)
                                        {
                                            Target.TestTrigger(Trigger, true);
                                            if (Pulse) Target.TestTrigger(Trigger, false);
                                        }
                                        else
                                        {
                                            bool on = false;
                                            switch (this.TargetActor)
                                            {
                                                case 1: on = Target.Live.Actor11 == ActorState.On; break;
                                                case 2: on = Target.Live.Actor12 == ActorState.On; break;
                                                case 3: on = Target.Live.Actor21 == ActorState.On; break;
                                                case 4: on = Target.Live.Actor22 == ActorState.On; break;
                                                case 5: on = Target.Live.Actor3 == ActorState.On; break;
                                            }
                                            if (on)
                                            {
                                                if (Pulse) Target.TestTrigger(Trigger, true);
                                                Target.TestTrigger(Trigger, false);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (Count1 > 0)
                                        {
                                            Target.Logic.StartTime = DateTime.Now;
                                            Target.Logic.Counter = Count1;
                                            Target.TestTrigger(Trigger, true);
                                            if (Pulse) Target.TestTrigger(Trigger, false);
                                        }
                                    }
                                    break;
                                // Mode 3: within Count2 hours the trigger fires while Runtime is
                                // left; outside the window Runtime is refilled to Count1 minutes,
                                // provided both counts are positive.
                                case 3: //Zeit Nachf.Zeit
                                    if (Target.Logic.StartTime.Add(TimeSpan.FromHours(Count2)) > DateTime.Now)
                                    {
                                        if (Target.Logic.Runtime.TotalSeconds > 0)
                                        {
                                            Target.TestTrigger(Trigger, true);
                                            if (Pulse)
                                                Target.TestTrigger(Trigger, false);
                                        }
                                    }
                                    else
                                    {
                                        if ((Count1 > 0) && (Count2 > 0))
                                        {
                                            Target.Logic.StartTime = DateTime.Now;
                                            Target.Logic.Runtime = TimeSpan.FromMinutes(Count1);
                                            Target.TestTrigger(Trigger, true);
                                            if (Pulse)
                                                Target.TestTrigger(Trigger, false);
                                        }
                                    }
                                    break;
                                // Mode 4 works like Mode 3, with the current day as the window.
                                case 4: //Zeit Tag Laufzeit
                                    if (Target.Logic.StartTime.Day == DateTime.Now.Day)
                                    {
                                        if (Target.Logic.Runtime.TotalSeconds > 0)
                                        {
                                            Target.TestTrigger(Trigger, true);
                                            if (Pulse)
                                                Target.TestTrigger(Trigger, false);
                                        }
                                    }
                                    else
                                    {
                                        if (Count1 > 0)
                                        {
                                            Target.Logic.StartTime = DateTime.Now;
                                            Target.Logic.Runtime = TimeSpan.FromMinutes(Count1);
                                            Target.TestTrigger(Trigger, true);
                                            if (Pulse)
                                                Target.TestTrigger(Trigger, false);
                                        }
                                    }
                                    break;
                                // Mode 5: fires at most once every Count1 minutes, restarting
                                // StartTime each time it fires.
                                case 5: //Eigene Triggerzeit
                                    if (Target.Logic.StartTime.Add(TimeSpan.FromMinutes(Count1)) < DateTime.Now)
                                    {
                                        Target.Logic.StartTime = DateTime.Now;
                                        Target.TestTrigger(Trigger, true);
                                        if (Pulse)
                                            Target.TestTrigger(Trigger, false);
                                    }
                                    break;
                                default:
                                    Target.TestTrigger(Trigger, true);
                                    if (Pulse)
                                        Target.TestTrigger(Trigger, false);
                                    break;
                            }
                            break;
                    }
                }
                else
                {
                    // An edge off sends a trigger-off for any configured Action.
                    if (Action > 0)
                    Target.TestTrigger(Trigger, false);
                }
            }

            /// <summary>
            /// Reports whether credit remains, refilling it first when recharge is true or the
            /// window has ended. Actions 1, 2 and unknown values report true. PaintNode calls this
            /// with recharge false to choose the orange bubble.
            /// </summary>
            public bool CheckAction(bool recharge)
            {
                switch (Action)
                {
                    case 1: //virtual Flush
                        return true;
                    case 2: //virtual Flush-Trigger
                        return true;
                    case 3: //virtual logic
                        switch (Mode)
                        {
                            case 1: //Zählung Hoch Zählintervall
                                if (recharge || StartTime.Add(TimeSpan.FromHours(Count2)) < DateTime.Now)
                                {
                                    if ((Count1 > 0) && (Count2 > 0))
                                    {
                                        Counter = Count1;
                                    }
                                }
                                // Mode 1 refills Counter to Count1 only when both counts are
                                // positive.
                                return Counter > 0;
                            case 2: //Zählung Hoch Tagesende
                                if (recharge || StartTime.Day != DateTime.Now.Day)
                                {
                                    if ((Count1 > 0))
                                    {
                                        Counter = Count1;
                                    }
                                }
                                return Counter > 0;
                            case 3: //Zeit Nachfüllzeit
                                if (recharge || StartTime.Add(TimeSpan.FromHours(Count2)) < DateTime.Now)
                                {
                                    if ((Count1 > 0) && (Count2 > 0))
                                    {
                                        Runtime = TimeSpan.FromMinutes(Count1);
                                    }
                                }
                                // Modes 3 and 4 report credit while any Runtime minutes remain.
                                return Runtime.TotalMinutes > 0;
                            case 4: //Zeit Tageslaufzeit
                                if (recharge || StartTime.Day != DateTime.Now.Day)
                                {
                                    if ((Count1 > 0))
                                    {
                                        Runtime = TimeSpan.FromMinutes(Count1);
                                    }
                                }
                                return Runtime.TotalMinutes > 0;
                            case 5: //Eigene Triggerzeit
                                if (recharge || StartTime.Add(TimeSpan.FromMinutes(Count1)) < DateTime.Now)
                                {
                                    if ((Count1 > 0))
                                    {
                                        StartTime = DateTime.MinValue;
                                    }
                                }
                                // Mode 5 reports credit once Count1 minutes have passed since
                                // StartTime; a refill sets StartTime to MinValue, which makes this
                                // true.
                                return StartTime.Add(TimeSpan.FromMinutes(Count1)) < DateTime.Now;
                            default:
                                return true;
                        }
                    default:
                        return true;
                }
            }
        }
        /// <summary>
        /// Watches one actor (Actor 1 = Actor11, 2 = Actor21) and raises warnings 128 to 131 for
        /// too few or too many activations per ActTime minutes, and for too little or too much
        /// on-time per RunTime minutes. An ActTime or RunTime of 0 disables that check.
        /// </summary>
        public class MediaCtrl
        {
            private Node owner;
            public DateTime CheckActTime = DateTime.MinValue;
            public DateTime CheckRunTime = DateTime.MinValue;
            public int Actor = 0;
            public int Counter = 0;
            public int Runtime = 0;

            public int ActMIN;
            public int ActMAX;
            public int ActTime;
            public int RunMIN;
            public int RunMAX;
            public int RunTime;

            public MediaCtrl(Node owner)
            {
                this.owner = owner;
            }
            /// <summary>
            /// AddNext true comes from LiveActorInfo on an edge of the watched actor; AddNext false
            /// comes from PeriodicCheck with the actor's current state. Both calls then check
            /// whether the counting windows have ended.
            /// </summary>
            public void ActorLimit(bool AddNext, bool ActorOn)
            {
                if (AddNext)
                {
                    // An edge to on counts one activation. For the runtime check, an edge to on
                    // records its start time, and an edge to off adds the seconds since then.
                    if (ActTime > 0)
                        if (ActorOn) Counter++;
                    if (RunTime > 0)
                    {
                        if (ActorOn) CheckRunTime = DateTime.Now;
                        else Runtime += (int)(DateTime.Now - CheckRunTime).TotalSeconds;
                    }
                }
                else if (RunTime > 0)
                {
                    if (ActorOn)
                    {
                        // While the actor stays on, the on-time counted so far plus the current
                        // run is compared with RunMAX, so an over-long run is reported before the
                        // actor turns off.
                        if (Runtime + (int)(DateTime.Now - CheckRunTime).TotalSeconds > RunMAX)
                        {
                            owner.LiveWarning((byte)131);
                            CheckRunTime = DateTime.Now;
                            Runtime = 0;
                        }
                    }
                }

                // At the end of an ActTime window, fewer than ActMIN activations raise warning 128
                // and more than ActMAX raise 129, and counting restarts. With ActTime 60, ActMIN 2
                // and ActMAX 10, an 11th activation inside the hour raises 129 at once through the
                // else branch.
                if (CheckActTime.Add(TimeSpan.FromMinutes(ActTime)) < DateTime.Now)
                {
                    if ((ActTime > 0) && (Counter < ActMIN))
                        owner.LiveWarning((byte)128);
                    if ((ActTime > 0) && (Counter > ActMAX))
                        owner.LiveWarning((byte)129);
                    CheckActTime = DateTime.Now;
                    Counter = 0;
                }
                else if ((ActTime > 0) && (Counter > ActMAX))
                {
                    owner.LiveWarning((byte)129);
                    CheckActTime = DateTime.Now;
                    Counter = 0;
                }
                // At the end of a RunTime window, less on-time than RunMIN seconds raises 130 and
                // more than RunMAX raises 131. Exceeding RunMAX earlier raises 131 at once.
                if (CheckRunTime.Add(TimeSpan.FromMinutes(RunTime)) < DateTime.Now)
                {
                    if ((RunTime > 0) && (Runtime < RunMIN))
                        owner.LiveWarning((byte)130);
                    if ((RunTime > 0) && (Runtime > RunMAX))
                        owner.LiveWarning((byte)131);

                    CheckRunTime = DateTime.Now;
                    Runtime = 0;
                }
                else if ((RunTime > 0) && (Runtime > RunMAX))
                {
                    owner.LiveWarning((byte)131);
                    CheckRunTime = DateTime.Now;
                    Runtime = 0;
                }
            }
        }
        #endregion
        #region transfer definitions
        /// <summary>
        /// One bit per transferable memory area; TransferData takes any combination, and Transfer
        /// handles one bit per pass in GetNextTransferPart's order.
        /// </summary>
        [Flags]
        public enum TransferParts : uint
        {
            None = 0x00000000,
            ProductionData = 0x00000001,
            FirmwareVersion = 0x00000002,
            FunctionProgs = 0x00000004,
            StatisticCfg = 0x00000008,
            TDCfg = 0x00000010,
            Sensors = 0x00000020,
            SensorCfg = 0x00000040,
            BasicCfg = 0x00000080,
            NodeName = 0x00000100,
            TDGroup = 0x00000200,
            MasterCfg = 0x00000400,
            HeaterCfg = 0x00000800,
            StatisticCounter = 0x00001000,
            StatisticData = 0x00002000,
            StatisticFlush = 0x00004000,
            MediaCounter = 0x00008000,
            SetBusSensorRw = 0x00010000,
            FarConfig = 0x00020000,
            OperTime = 0x00040000,
            XBasicCfg = 0x00080000,
            ApMasterCfg = 0x00100000,
            StatisticRAM = 0x00200000,
            StatisticTdOk = 0x00400000,
            Dummy = 0x80000000,
            /// <summary>
            /// The read sets per module kind. Each includes ProductionData and FirmwareVersion,
            /// which are flash parts and can only be read.
            /// </summary>
            EMConfig = ProductionData | FirmwareVersion | FunctionProgs | StatisticCfg | TDCfg | SensorCfg | BasicCfg | FarConfig | XBasicCfg,
            TMConfig = ProductionData | FirmwareVersion | MasterCfg | FarConfig,
            /// <summary>
            /// The write sets drop the flash parts, because Transfer rejects writing anything that
            /// is not EEPROM.
            /// </summary>
            WriteTMConfig = MasterCfg | FarConfig,
            THConfig = ProductionData | FirmwareVersion | HeaterCfg | FarConfig,
            WriteTHConfig = HeaterCfg | FarConfig,
            AMConfig = ProductionData | FirmwareVersion | SensorCfg | FarConfig | ApMasterCfg,
            WriteAMConfig = SensorCfg | FarConfig | ApMasterCfg,

            /// <summary>
            /// The configuration parts written for a standard module; every one of them is an
            /// EEPROM part. The demo path of TransferData copies the configuration when a request
            /// contains any of these bits.
            /// </summary>
            WriteConfig = FunctionProgs | StatisticCfg | TDCfg | SensorCfg | BasicCfg | FarConfig | XBasicCfg,
            Statistic = StatisticData | StatisticRAM,
            StatisticLog = StatisticRAM | StatisticTdOk,
        }
        /// <summary>
        /// Progress and result bits of a transfer. Transfer sets most of them, while Preparing,
        /// WaitForAck, Busy, Cancel and TransferEnd are also changed from outside while it waits.
        /// </summary>
        [Flags]
        public enum TransferStatus
        {
            None = 0x00000000,
            Working = 0x00000001,
            Send = 0x00000002,
            Receive = 0x00000004,
            Preparing = 0x00000008,
            Sending = 0x00000010,
            Receiving = 0x00000020,
            WaitForAck = 0x00000040,
            SendTransferEnd = 0x00000080,
            TransferEnd = 0x00000100,
            Busy = 0x00000200,
            Error = 0x00000400,
            Cancel = 0x00000800,

            /// <summary>
            /// WaitForPrepareAck sets Preparing, the bit the prepare loop waits to see cleared.
            /// </summary>
            WaitForPrepareAck = Working | Preparing,
            WaitForTransferEnd = Working | Send | SendTransferEnd,
            AcceptTransferData = Working | Receive | Receiving,
            AcceptTransferError = Sending | Receiving,
        }
        #endregion

        /// <summary>
        /// Mode values 0..15 cover every value of the heartbeat's 4-bit mode field, so the cast in
        /// LiveHeartBeat always names a member.
        /// </summary>
        public enum OperationMode
        {
            Off = 0,
            Identify = 1,
            On = 2,
            Poweron = 3,
            Emergyncy = 4,
            Mode5 = 5,
            StandBy = 6,
            Mode7 = 7,
            Cleaning = 8,
            ECCCleaning = 9,
            ThermicDesinfection = 10,
            Mode11 = 11,
            Battery = 12,
            Mode13 = 13,
            Init = 14,
            IsleLock = 15,
        }
        /// <summary>
        /// LiveActorInfo copies the reported state into the selected actors; PaintActor draws the
        /// two blocked states with an extra bar.
        /// </summary>
        public enum ActorState
        {
            Off = 0,
            On = 1,
            GlobalBlocked = 2,
            InternalBlocked = 3
        }
    }
}
