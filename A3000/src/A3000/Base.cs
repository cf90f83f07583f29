/*
 * Shared vocabulary of the A3000 program: byte- and int-backed enums for device commands, CAN
 * message codes, actor, valve and sensor bit masks, TD commands, messages and phases, range codes
 * and node types and groups. It also defines IA3000Host, the callback contract through which hubs
 * and nodes report events, logging and tracing to the window that hosts them. The only logic lives
 * in the numeric values: several enums are single-bit masks meant to be combined, and some members
 * are aliases that share a value.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace A3000
{
    public enum HandlerMode
    {
        ECC,
        DEMO,
        CAN,

        // LOGICAL (Sortierung fest) hat keinen Handler
        LOGICAL,
    }
    /// <summary>
    /// Backed by byte, so every code fits in one byte; Reset and FlashLoad take the two highest
    /// values.
    /// </summary>
    public enum Command : byte
    {
        SetNightMode = 5,
        SetDayMode = 6,
        ResetStatCounter = 0x10,
        ClearStatistic = 0x11,
        SetMode = 0x29,
        SendSensorBus = 0x32,
        TestChannel = 0x35,
        StartHygFlush = 0x3A,
        TestTrigger = 0x3D,
        TestActor = 0x3E,
        SetMediaCounter = 0x3F,
        ReadEprom = 0x66,
        WriteEprom = 0x67,
        ReadFlash = 0x68,
        TransferData = 0x69,
        TransferEnd = 0x6A,
        // Betriebsbedingung einer Gruppe (Scheduler)
        OCMinus = SetDayMode,       // Zone 0 (A)
        /// <summary>
        /// OCMinus and OCPlus reuse the day and night mode values (6 and 5), so the scheduler sends
        /// the same byte. Enum.ToString on such a value may return either name.
        /// </summary>
        OCPlus = SetNightMode,      // Zone 1 (B)
        Reset = 0xFE,
        FlashLoad = 0xFF
    }

    /// <summary>
    /// Sensor and actor switch codes form one contiguous block from 74 to 87. For example,
    /// Sensor2Off is 77 + 1 = 78 = 0x4E.
    /// </summary>
    public enum CanMsg : byte
    {
        Heartbeat = 0,
        NewSensorNode = 0x30,
        LiveSensorInfo = 0x36,
        LiveActorGlobalBlock = 0x37,
        LiveActorLocalBlock = 56,
        LiveRuntimeReduction = 57,
        Sensor1On = 74,
        Sensor2On = 75,
        Sensor3On = 76,
        Sensor1Off = 77,
        Sensor2Off = 0x4E,
        Sensor3Off = 0x4F,
        Aktor11On = 80,
        Aktor12On = 0x51,
        Aktor21On = 0x52,
        Aktor22On = 0x53,
        Aktor11Off = 84,
        Aktor12Off = 0x55,
        Aktor21Off = 0x56,
        Aktor22Off = 0x57,
        /// <summary>
        /// TransferData and TransferEnd have the same values as the Command members of the same
        /// name.
        /// </summary>
        TransferData = 0x69,
        TransferEnd = 0x6A,
        TransferFailed = 0x6B,
        LiveAquapayInfo = 112,
        StopTD = 0xA5,
        Ack = 240,
        Warning = 241,
        Message = 242
    }

    /// <summary>
    /// Each member is a distinct bit, so several actors can be ORed into one byte, e.g. Actor11 |
    /// Actor21 = 0x05.
    /// </summary>
    public enum Actors : byte
    {
        Actor11 = 0x01,
        Actor12 = 0x02,
        Actor21 = 0x04,
        Actor22 = 0x08,
        Actor3 = 0x10

    }

    public enum Valves : byte
    {
        FAS = 0x1,
        AuK = 0x2,
        RPE = 0x4,
        MSV = 0x8,
        NPW = 0x8
    }
    
    /// <summary>
    /// SBus1 to SBus8 occupy bits 0 to 7 of one byte, so SBus1 | SBus8 = 0x81.
    /// </summary>
    public enum BusSensor : byte
    {   
        SBus1 = 0x1,
        SBus2 = 0x2,
        SBus3 = 0x4,
        SBus4 = 0x8,
        SBus5 = 0x10,
        SBus6 = 0x20,
        SBus7 = 0x40,
        SBus8 = 0x80   
    }

    public enum TdCommand : byte
    {
        Start = 20,
        Stop = 29,
        EmergencyStop = 30,
        BoilerStartPreheating = 21,
        BoilerStopPreheating = 28,
        FittingStartPulse = 34,
        FittingStopPulse = 23,
        FittingStartTD = 25,
        FittingStartCooling = 27,
        MasterStartRelease = 22,
        MasterStartCirculation = 24,
        MasterStartCooling = 26
    }

    public enum TdMode : byte
    {
        Time = 1,
        Temp = 2
    }

    public enum TdMsg : byte
    {   // Messages MASTER => UntereinheitHeizung(ECC,KEM) 
        BoilerPreheatingFinished = 0x42,
        MasterReleaseFinished = 0x2B,
        MasterReleaseFinishedNP = 0x2F,
        MasterCirculationFinished = 44,
        MasterCoolingFinished = 32,

        // Messages UntereinheitKühlung(RE) => UntereinheitHeizung(ECC,KEM)
        FittingTDFinished = 0x1F,
        FittingCoolingFinished = 33
    }

    public enum TDPhase : int
    {
        None = 0,
        Phase1 = 1,
        Phase2 = 2,
        Phase3 = 3,
        Phase4 = 4,
        Phase5 = 5,
        Phase6 = 6,
        Phase7 = 7,
        PhaseS = 100,
        Undefined = 200,
        EmergencyStop = 400,
        // TD beendet (letzte Phase)
        Completed = Phase7
    }

    public enum Set : byte
    {
        SetA = 1,
        SetB = 2
    }

    /// <summary>
    /// Members cm00 to cm90 use only the low five bits (0x00–0x1F), while cmZ1 to cmZ3 set only
    /// bits 5 and 6. A step and a zone can therefore be ORed without overlap, e.g. cmZ2 | cm20 =
    /// 0x48.
    /// </summary>
    public enum cmRange : byte
    {
        cm00 = 0x00,
        cm03 = 0x03,
        cm08 = 0x04,
        cm12 = 0x05,
        cm15 = 0x06,
        cm18 = 0x07,
        cm20 = 0x08,
        cm22 = 0x09,
        cm23 = 0x0a,
        cm24 = 0x0b,
        cm25 = 0x0c,
        cm26 = 0x0d,
        cm27 = 0x0e,
        cm29 = 0x0f,
        cm31 = 0x10,
        cm33 = 0x11,
        cm37 = 0x12,
        cm41 = 0x13,
        cm47 = 0x14,
        cm53 = 0x15,
        cm59 = 0x16,
        cm64 = 0x17,
        cm68 = 0x18,
        cm72 = 0x19,
        cm75 = 0x1a,
        cm78 = 0x1b,
        cm80 = 0x1c,
        cm83 = 0x1d,
        cm86 = 0x1e,
        cm90 = 0x1f,

        cmZ1 = 0x20,
        cmZ2 = 0x40,
        cmZ3 = 0x60
    }

    public enum Range : byte
    {
        Near = 0x01,
        Hand = 0x02,
        Body = 0x04,
        Zone1 = 0x08,
        Zone2 = 0x10,
        Zone3 = 0x20,
    }

    public enum NodeType : int
    {
        EM = 0,
        ApMaster = 12,
        Boiler = 0x0E,
        Master = 0x0D
    }

    /// <summary>
    /// Backed by int so that Alle can be -1. ApMaster, TdMaster and TdHeater equal NodeType
    /// ApMaster, Master and Boiler (12, 13, 14), so casting between the two enums maps these values
    /// across.
    /// </summary>
    public enum NodeGroup : int
    {
        Alle = -1,

        Keine = 0,

        Gruppe01 = 1,
        Gruppe02 = 2,
        Gruppe03 = 3,
        Gruppe04 = 4,
        Gruppe05 = 5,
        Gruppe06 = 6,
        Gruppe07 = 7,
        Gruppe08 = 8,
        Gruppe09 = 9,

        ApMaster = 12,
        TdMaster = 13,
        TdHeater = 14,
        Gruppe15 = 15,

        GruppeFM = 128,

        Init = 255
    }

    /// <summary>
    /// Extending IWin32Window lets the host serve as the owner window for dialogs and message
    /// boxes. Log is overloaded so that messages can come from either a Node or a Hub.
    /// </summary>
    public interface IA3000Host : IWin32Window
    {
        void IsleClicked(Hub hub);
        void IsleAdded(Hub hub);
        void IsleRemoved(Hub hub);
        void IsleConfigurationChanged(Hub hub, string OldName);
        void NodeAdded(Node node);
        void NodeRemoved(Node node);
        void NodeClicked(Node node);
        void NodeSensor(Node node);
        void NodeActor(Node node);
        void NodeConfigurationRead(Node node, Node.TransferParts Part);
        void NodeStatisticRead(Node node);
        void NodeConfigurationChanged(Node node, bool NewNode);
        void NodeWarnigsChanged(Node node);
        void Log(Node node, string message);
        void Log(Hub hub, string message);
        void Trace(string text, System.Drawing.Color col);
        void SetTrace(bool trace);

    }

}
