/*
 * Exercises library parts without a network: the IniFile settings store, MediaControl's runtime
 * counting, and a node configuration's round trips through its save string and a node file. It
 * also covers drawing of nodes and hubs and Tools.DeDump for debug input. Each test instance gets
 * its own temporary directory, created in the constructor and deleted with all its content in
 * Dispose.
 */
using System;
using System.IO;
using A3000;
using RENLABEX;
using Xunit;

namespace A3000.Tests
{
    public class LibraryTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps instances from sharing a directory.
        /// </summary>
        private readonly string Dir = Path.Combine(Path.GetTempPath(), "a3k-lib-" + Guid.NewGuid().ToString("N"));

        public LibraryTests() { Directory.CreateDirectory(Dir); }
        public void Dispose() { Directory.Delete(Dir, true); }

        [Fact]
        public void IniFile_WritesReadsBackAndKeepsDefaults()
        {
            string file = Path.Combine(Dir, "a.ini");
            var ini = new IniFile();
            // Read returns false for a missing file and leaves the object usable.
            Assert.False(ini.Read(file));                       // missing file: empty, still usable
            // The default given to a getter is stored too, which is why it appears in the written
            // file below.
            Assert.Equal(15, ini.GetInt("Options", "AutoStartDelayTime", 15));
            ini.Set("Options", "AutoProject", true);
            ini.Set("Options", "Language", "de");
            ini.Set("Net", "Port", 5000);
            // Write takes no path: it writes to the file given to Read.
            Assert.True(ini.Write());

            var back = new IniFile();
            Assert.True(back.Read(file));
            Assert.True(back.GetBool("options", "autoproject", false));   // keys ignore case
            Assert.Equal("de", back.GetString("Options", "Language", "en"));
            Assert.Equal(5000, back.GetInt("Net", "Port", 0));
            Assert.Equal(15, back.GetInt("Options", "AutoStartDelayTime", 0)); // the default was written
            Assert.Equal(7, back.GetInt("Options", "Missing", 7));
            back.Set("Net", "Port", "abc");
            // Set stores the text; GetInt falls back to its default when it cannot parse it.
            Assert.Equal(3, back.GetInt("Net", "Port", 3));                 // unparsable -> default

            // a key that stands twice: the last one counts and the lines after it are read
            File.WriteAllText(file, "[Options]\nLanguage = en\nLanguage = fr\n[Net]\nPort = 6000\n");
            // Reading again into the same object takes the file's values.
            Assert.True(back.Read(file));
            Assert.Equal("fr", back.GetString("Options", "Language", ""));
            Assert.Equal(6000, back.GetInt("Net", "Port", 0));
        }

        [Fact]
        public void MediaControl_CountsTheActorsWholeRuntime()
        {
            var media = new Node("n1").Media;
            media.RunTime = 10;
            media.RunMAX = 600;
            media.ActorLimit(true, true);                           // actor on
            // Moving the check time 90 seconds into the past makes the next call count 90 seconds
            // of runtime without waiting.
            media.CheckRunTime = DateTime.Now.AddSeconds(-90);
            media.ActorLimit(true, false);                          // off after a minute and a half
            // The range allows for the time taken between the two calls.
            Assert.InRange(media.Runtime, 90, 91);
        }

        /// <summary>
        /// Sets a non-default value in each configuration part compared below, so a round trip that
        /// drops a part shows up.
        /// </summary>
        private static Node ConfiguredNode()
        {
            var node = new Node("n1");
            node.Channels.ID = 4242;
            node.Group = 3;
            node.Basic.TriggerDelay = 7;
            node.Basic.Actor1High = 5;
            node.Basic.Actor1Low = 2;
            node.Basic.sensors[3] = 0x5A;
            node.XBasic.messages[1] = 0x11;
            node.Counters.Counter1Flags = 3;
            node.Counters.Counter2Threshhold = 1234;
            node.TD.InvokeTime = 5M;
            node.TdMaster.Phase3WaitTime = 6;
            node.ReservoirHeater.MaxTime = 9;
            node.Summary.FirmwareID = "4.3.5";
            node.Notes = "ID 04242";
            return node;
        }

        /// <summary>
        /// Concatenates hex dumps of the configuration telegrams, separated by "|", so one string
        /// comparison covers all parts.
        /// </summary>
        private static string Config(Node n)
        {
            return Tools.HexDump(n.Basic.ToTelegram(), true) + "|" + Tools.HexDump(n.XBasic.ToTelegram(), true) + "|" + Tools.HexDump(n.Channels.ToTelegram(), true)
                + "|" + Tools.HexDump(n.Counters.ToTelegram(), true) + "|" + Tools.HexDump(n.TD.ToTelegram(), true) + "|" + Tools.HexDump(n.Basic.sensors, true);
        }

        [Fact]
        public void NodeConfiguration_SurvivesSaveString()
        {
            Node node = ConfiguredNode();
            var copy = new Node("n2");
            copy.FromSaveString(node.GetSaveString());

            // Saving the copy yields the same string, so parsing neither lost nor added anything.
            Assert.Equal(node.GetSaveString(), copy.GetSaveString());
            Assert.Equal(4242, copy.Channels.ID);
            Assert.Equal(3, copy.Group);
            Assert.Equal(6, copy.TdMaster.Phase3WaitTime);
            Assert.Equal(9, copy.ReservoirHeater.MaxTime);
            Assert.Equal("4.3.5", copy.Summary.FirmwareID);
        }

        [Fact]
        public void NodeConfiguration_SurvivesIdFile()
        {
            Node node = ConfiguredNode();
            // The file name carries the channel ID 4242, zero-padded to five digits.
            string file = Path.Combine(Dir, "04242.node");
            node.SaveToFile(file);
            var copy = new Node("n2");
            copy.LoadFromFile(file);

            Assert.Equal(Config(node), Config(copy));
            Assert.Equal(5, copy.Basic.Actor1High);
            Assert.Equal(0x5A, copy.Basic.sensors[3]);
            // StartsWith, not Equal, so text after the saved notes does not fail the check.
            Assert.StartsWith("ID 04242", copy.Notes);
        }

        [Fact]
        public void NodeAndHub_PaintWithTheirImages()
        {
            // the network view draws nodes and hubs with the library's bitmaps (a missing one throws)
            using (var hub = new Hub("ecc", null) { Alive = true })
            using (var node = new Node("n1") { Alive = true, Group = 1, ECC = hub })
            using (var bmp = new System.Drawing.Bitmap(150, 96))
            {
                // Isle and Folder are set to empty arrays before drawing.
                node.Isle = node.Folder = new Hub[0];
                // No assertion: the test passes if drawing does not throw.
                node.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, 150, 96));
                hub.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, 150, 96));
            }
        }

        [Fact]
        public void DeDump_ParsesDebugInput()
        {
            // the debug box sends what the user typed, with or without blanks ("*3:0A0B")
            Assert.Equal(new byte[] { 0x0A, 0x0B, 0xFF }, Tools.DeDump("0A0bff"));
            Assert.Equal(new byte[] { 0x0A, 0x0B, 0xFF }, Tools.DeDump(" 0A 0B FF"));
            // An odd number of hex digits throws FormatException.
            Assert.Throws<FormatException>(() => Tools.DeDump("0A0"));
        }
    }
}
