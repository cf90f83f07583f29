// Stand-in for the device: one module (fitting) behind the simulated ECC. It holds its EEPROM (configuration,
// statistic data, name) and its flash/RAM (production data, firmware, statistic counters) as byte images at the
// addresses Node reads, answers reads from them, stores writes, and applies the commands to the state its heartbeat shows.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using A3000;

namespace EccSimulator
{
    public class Module
    {
        // Speicheradressen wie Node sie liest
        public const int NameAdr = 3816, GroupAdr = 2615, BasicAdr = 2544, XBasicAdr = 2616, ProgsAdr = 8, TdAdr = 2608,
            CounterCfgAdr = 2058, StatisticAdr = 2072, FarAdr = 2816, ProductionAdr = 34693, FirmwareAdr = 64844, RamAdr = 1060,
            SensorsAdr = 2416;

        public readonly string Serial;
        public bool Powered = true;
        public Node.OperationMode Mode = Node.OperationMode.On, PrevMode = Node.OperationMode.On;     // PrevMode: vor Identify
        public int Zone;                        // 0 = A, 1 = B
        public byte Actors;                     // Maske wie Actors: A11, A12, A21, A22, A3
        public readonly byte[] Eeprom = new byte[4096], Flash = new byte[65536];
        private readonly Controller Ecc;
        private bool Booting;
        private int WriteAdr, WriteLen;
        private List<byte> WriteData;
        private Timer FlushEnd, TouchEnd;
        private int Flashed;                    // Bytes des laufenden Flash-Vorgangs

        public int Group => Eeprom[GroupAdr] & 0x0F;

        public Module(Controller ecc, string serial, int index)
        {
            Ecc = ecc;
            Serial = serial;
            for (int i = 0; i < Eeprom.Length; i++)
                Eeprom[i] = 0xFF;
            // gueltige Grundkonfiguration, mit den Konfigurationsklassen der Bibliothek gebaut
            Node.BasicCfg basic = new Node.BasicCfg(null) { MessagesActive = true, Hf1Active1 = true, Hf1Runtime = 30, Hf1Interval = 24, TriggerDelay = 2 };
            Node.ChannelConfig progs = new Node.ChannelConfig { ID = 100 + index };
            progs.Set[0, 0, 0].Active = true;
            progs.Set[0, 0, 0].SensorBusActive[0] = index == 1;
            Put(Eeprom, BasicAdr, basic.ToTelegram());
            Put(Eeprom, BasicAdr - 64, new byte[64]);                       // Sensor-Konfiguration
            Put(Eeprom, XBasicAdr, new Node.XBasicCfg().ToTelegram());
            Put(Eeprom, ProgsAdr, progs.ToTelegram());
            Put(Eeprom, TdAdr, new Node.TdConfig().ToTelegram());
            // Sensorbus (8 Teilnehmer je 8 Bytes: Typ<<4|Index, Seriennummer 24 bit, Firmware): das erste Modul hat einen IR-Sensor B00001, Firmware 1.20
            if (index == 1)
                Put(Eeprom, SensorsAdr, new byte[] { 0x10, 0xB0, 0x00, 0x01, 1, 20, 0, 0 });
            Eeprom[GroupAdr] = (byte)index;
            Put(Eeprom, CounterCfgAdr, new Node.CounterConfig().ToTelegram());
            Put(Eeprom, FarAdr, new Node.FarConfig().ToTelegram());
            Put(Eeprom, NameAdr, Encoding.ASCII.GetBytes(("Module " + index).PadRight(32, '\0')));
            // Statistik: TD-Kurve leer, Betriebszeit 100 (x2 h), letzte TD erfolgreich, Temperaturen 20 Grad
            Put(Eeprom, StatisticAdr + 121, new byte[] { 100, 0, 0, 0, 0, 0, 1 });
            for (int i = 0; i < 192; i++)
                Eeprom[StatisticAdr + 128 + i] = 90;
            Put(Flash, ProductionAdr, Encoding.ASCII.GetBytes("2020-01-15"));
            Put(Flash, ProductionAdr + 20, new byte[] { 0x01, 0x02 });
            Put(Flash, FirmwareAdr, Encoding.ASCII.GetBytes("0440"));
            // RAM: Medienzaehler x10 (BE), Stunden seit TD, Betriebszeit, Spuelungen, Zaehler (BE)
            Put(Flash, RamAdr, new byte[] { 0, 0, 0x30, 0x34, 0, 100, 0, 5, 0, 3, 0, 0, 0, 10, 0, 5, 0, 20, 0, 8, 0, 60, 0, 30 });
        }

        private static void Put(byte[] mem, int adr, byte[] data)
        {
            Array.Copy(data, 0, mem, adr, data.Length);
        }

        private void Frame(params byte[] frame)
        {
            int snr = Convert.ToInt32(Serial, 16);
            byte[] d = new byte[4 + frame.Length];
            d[1] = (byte)(snr >> 16); d[2] = (byte)(snr >> 8); d[3] = (byte)snr;
            Array.Copy(frame, 0, d, 4, frame.Length);
            Ecc.Send(d);
        }

        // [Heartbeat, 0, 0, Loader, Modus|Gruppe, Temp1, Flags (0x10 = Zone A), Temp2]
        internal void Heartbeat()
        {
            if (!Powered)
                return;
            lock (this)
            {
                Frame((byte)CanMsg.Heartbeat, 0, 0, (byte)(Booting ? 1 : 0), (byte)((int)Mode << 4 | Group), 90, (byte)((Zone == 0 ? 0x10 : 0) | Ecc.TdPhase), 0xFF);
                Booting = false;
            }
        }

        internal void Command(byte[] t)
        {
            lock (this)
            {
                byte a = t.Length > 1 ? t[1] : (byte)0, b = t.Length > 2 ? t[2] : (byte)0;
                switch ((A3000.Command)t[0])
                {
                    case A3000.Command.ReadEprom:
                    case A3000.Command.ReadFlash:
                        Read(t[0] == (byte)A3000.Command.ReadEprom ? Eeprom : Flash, t);
                        return;
                    case A3000.Command.WriteEprom:
                        WriteAdr = t[1] << 8 | t[2];
                        WriteLen = t[3] << 8 | t[4];
                        if (WriteAdr + WriteLen > Eeprom.Length)
                        {
                            Frame((byte)CanMsg.TransferFailed, t[6], t[7]);
                            return;
                        }
                        WriteData = new List<byte>();
                        break;
                    case A3000.Command.TransferData:
                        for (int i = 1; i < t.Length; i++)
                            WriteData?.Add(t[i]);
                        break;
                    case A3000.Command.TransferEnd:
                        if (WriteData != null)
                        {
                            Array.Copy(WriteData.ToArray(), 0, Eeprom, WriteAdr, Math.Min(WriteLen, WriteData.Count));
                            Array.Copy(Eeprom, StatisticAdr + 121, Flash, RamAdr + 5, 2);     // die Betriebszeit im RAM folgt dem EEPROM-Wert
                            Console.WriteLine(Serial + ": " + WriteLen + " bytes written at " + WriteAdr);
                            WriteData = null;
                        }
                        Frame((byte)CanMsg.TransferEnd, t[6], t[7]);
                        return;
                    case A3000.Command.SetDayMode: Zone = 0; break;
                    case A3000.Command.SetNightMode: Zone = 1; break;
                    case A3000.Command.SetMode:
                        if (Mode != Node.OperationMode.Identify)
                            PrevMode = Mode;
                        Mode = (Node.OperationMode)(a & 0x0F);
                        break;
                    case A3000.Command.TestChannel: SetActor(a - 1, b != 0); break;       // Kanal 1..4 -> Aktor 11, 12, 21, 22
                    case A3000.Command.TestActor: SetActor(a, b != 0); break;
                    case A3000.Command.TestTrigger:
                        if (a < 3)
                            Frame((byte)CanMsg.LiveSensorInfo, (byte)(2 * a + (b != 0 ? 1 : 2)));
                        break;
                    case A3000.Command.ResetStatCounter:       // ActionCounter1, ActionCounter2, ActorRuntime1, ActorRuntime2
                        if (a < 4)
                            Put(Flash, RamAdr + 16 + 2 * a, new byte[2]);
                        break;
                    case A3000.Command.ClearStatistic:
                        Put(Flash, RamAdr + 12, new byte[12]);
                        for (int i = 0; i < 120; i++)
                            Eeprom[StatisticAdr + i] = 0xFF;
                        break;
                    case A3000.Command.SetMediaCounter: Put(Flash, RamAdr, new byte[] { a, b, t[3], t[4] }); break;
                    case A3000.Command.StartHygFlush:
                        Flash[RamAdr + 9] = 0;                  // Stunden seit der letzten Spuelung
                        SetActor(0, true);
                        FlushEnd?.Dispose();
                        FlushEnd = new Timer(s => { lock (this) SetActor(0, false); }, null, 3000, Timeout.Infinite);
                        break;
                    case A3000.Command.Reset:
                        Restart();
                        return;
                    case (A3000.Command)TdCommand.Start: Ecc.Td(true); break;       // die ECC fuehrt die TD
                    case (A3000.Command)TdCommand.Stop: Ecc.Td(false); break;
                    case A3000.Command.FlashLoad:
                    case A3000.Command.SendSensorBus:
                        // Ack mit Unterbefehl, beim Start mit der Loader-Version; Ende mit Reset startet neu.
                        // Sensorbus: nur fuer einen Teilnehmer dieses Moduls (Seriennummer im Start)
                        if (t[0] == (byte)A3000.Command.SendSensorBus && a == CommHandler.FlashStart && !HasBusMember(b, t[3], t[4]))
                            return;
                        Flashed = a == CommHandler.FlashStart ? 0 : Flashed + (a == CommHandler.FlashData ? t.Length - 5 : 0);
                        if (a == CommHandler.FlashEnd)
                            Console.WriteLine(Serial + ": " + Flashed + " bytes flashed" + (t[0] == (byte)A3000.Command.SendSensorBus ? " (sensor bus)" : ""));
                        Frame((byte)CanMsg.Ack, t[0], a, 1);
                        if (t[0] == (byte)A3000.Command.FlashLoad && a == CommHandler.FlashEnd && b != 0)
                            Restart();
                        return;
                }
                Frame((byte)CanMsg.Ack, t[0]);
            }
        }

        private bool HasBusMember(byte s1, byte s2, byte s3)
        {
            for (int i = SensorsAdr; i < SensorsAdr + 64; i += 8)
                if (Eeprom[i] >> 4 != 0 && Eeprom[i + 1] == s1 && Eeprom[i + 2] == s2 && Eeprom[i + 3] == s3)
                    return true;
            return false;
        }

        // Beruehrung an der Armatur: Sensor ein (Identify endet, sonst laeuft der Aktor des Sensors), nach 1 s wieder aus
        internal void Touch(int sensor)
        {
            if (sensor < 1 || sensor > 3 || !Powered)
                return;
            lock (this)
            {
                Console.WriteLine(Serial + ": sensor " + sensor + " touched");
                Frame((byte)CanMsg.LiveSensorInfo, (byte)(2 * sensor - 1));
                bool flow = Mode != Node.OperationMode.Identify;
                if (flow)
                    SetActor(2 * sensor - 2, true);     // Sensor 1 -> Aktor 11, 2 -> 21, 3 -> 3
                else
                    Mode = PrevMode;
                TouchEnd?.Dispose();
                TouchEnd = new Timer(s => { lock (this) { Frame((byte)CanMsg.LiveSensorInfo, (byte)(2 * sensor)); if (flow) SetActor(2 * sensor - 2, false); } }, null, 1000, Timeout.Infinite);
            }
        }

        private void Read(byte[] mem, byte[] t)
        {
            int adr = t[1] << 8 | t[2], len = t[3] << 8 | t[4];
            if (adr + len > mem.Length)
            {
                Frame((byte)CanMsg.TransferFailed, t[6], t[7]);
                return;
            }
            Frame((byte)CanMsg.Ack, t[0]);
            for (int i = 0; i < len; i += 4)
            {
                byte[] f = { (byte)CanMsg.TransferData, t[6], t[7], (byte)(i / 4), 0xFF, 0xFF, 0xFF, 0xFF };
                Array.Copy(mem, adr + i, f, 4, Math.Min(4, mem.Length - adr - i));
                Frame(f);
                if (i % 64 == 60)
                    Thread.Sleep(1);                // der CAN-Bus ist langsamer als UDP
            }
            Frame((byte)CanMsg.TransferEnd, t[6], t[7]);
        }

        private void SetActor(int actor, bool on)
        {
            if (actor < 0 || actor > 4)
                return;
            Actors = (byte)(on ? Actors | 1 << actor : Actors & ~(1 << actor));
            if (actor < 4)
                Frame((byte)((on ? (int)CanMsg.Aktor11On : (int)CanMsg.Aktor11Off) + actor));
        }

        private void Restart()
        {
            Console.WriteLine(Serial + ": reset");
            Mode = Node.OperationMode.On;
            Zone = 0;
            Actors = 0;
            Booting = true;
        }
    }
}
