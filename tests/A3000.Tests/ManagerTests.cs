/*
 * Starts the manager form in DEMO mode by writing its config file first, then shows the form and
 * pumps messages so that the load and shown handlers run. It then adds two scheduler rows, lets
 * the scheduler tick once, closes the form, and checks the control center file and the saved
 * options. Private fields and handlers are reached through reflection, by Member and by GetMethod.
 * Any exception raised on the UI thread is caught by a ThreadException handler and asserted null
 * after start and again after close. The finally block puts the user's config file back, or
 * deletes it if there was none before.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using A3000;
using TD.Eyefinder;
using Xunit;

namespace A3000.Tests
{
    // The manager form as Program.Main starts it, in DEMO mode (IntMode=1 in its config file)
    [Collection("Network")]
    public class ManagerTests
    {
        /// <summary>
        /// Looks up an instance or static field of Manager by name, whatever its visibility; pass
        /// null as form for static fields. GetField returns null for an unknown name, so a renamed
        /// field fails here with a NullReferenceException.
        /// </summary>
        private static object Member(object form, string name)
        {
            return typeof(Manager.Manager).GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(form);
        }

        [Fact]
        public void DemoStartShowsNetworkPaneAndClosesCleanly()
        {
            string config = (string)Member(null, "AppConfigFile"), control = (string)Member(null, "ControlCenterFile");
            Directory.CreateDirectory(Manager.Manager.AppDataDirectory);
            // Keeps the user's config text so the finally block can restore it; null means no file
            // existed, and the test's file is deleted afterwards instead.
            string saved = File.Exists(config) ? File.ReadAllText(config) : null;
            File.WriteAllText(config, "[Options]\r\nIntMode=1\r\nAutoProject=1\r\n");
            // With the control center file gone beforehand, its presence after Close can only come
            // from the form writing it.
            File.Delete(control);
            Exception error = null;
            // Keeps only the first exception, because a later one raised as a consequence would
            // otherwise replace the cause.
            ThreadExceptionEventHandler onError = (s, e) => error = error ?? e.Exception;
            Application.ThreadException += onError;
            Manager.Manager form = new Manager.Manager();
            try
            {
                form.Show();                                    // Manager_Load, then Manager_Shown from the message queue
                // Twenty pump rounds give the queued messages from Show time to run before the
                // form's state is checked.
                for (int i = 0; i < 20; i++)
                    Application.DoEvents();
                Assert.Null(error);
                Assert.Equal(HandlerMode.DEMO, Network.HandlerMode);
                Assert.Same(Member(form, "PaneNetwork"), ((NavigationBar)Member(form, "Navigator")).SelectedPane);
                Assert.True(((Control)Member(form, "netPanel")).Visible);
                Assert.False(((Control)Member(form, "nodePanel")).Visible);
                Assert.EndsWith("[ DEMO ]", ((Control)Member(form, "MainFrame")).Text);

                // rows added with "+" become current, take what the detail controls are given, and the accepted
                // rows have a date that the scheduler's tick reads
                BindingSource rows = ((BindingNavigator)Member(form, "bnScheduler")).BindingSource;
                ((NavigationBar)Member(form, "Navigator")).SelectedPane = (NavigationPane)Member(form, "PaneControlCenter");
                Application.DoEvents();
                MethodInfo startStop = typeof(Manager.Manager).GetMethod("bntsbSchedulerStart_Click", BindingFlags.Instance | BindingFlags.NonPublic);
                startStop.Invoke(form, new object[] { null, EventArgs.Empty });      // start and stop hand the "+" button to the navigator again
                startStop.Invoke(form, new object[] { null, EventArgs.Empty });
                for (int i = 1; i <= 2; i++)
                {
                    ((ToolStripItem)Member(form, "bnSchedulerAddNewItem")).PerformClick();
                    // A row added with "+" is the last row and the current one, e.g. position 0
                    // after the first click on an empty table and 1 after the second.
                    Assert.Equal(rows.Count - 1, rows.Position);
                    ((TextBox)Member(form, "tbSchedulerEmSerial")).Text = "00A00" + i;
                    ((ComboBox)Member(form, "cobSchedulerEmAction")).SelectedIndex = i;
                    typeof(Manager.Manager).GetMethod("bntsbSchedulerAccept_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
                }
                System.Data.DataTable table = ((System.Data.DataSet)Member(form, "ControlCenterSet")).Tables["Scheduler"];
                // Each row holds what was set in its loop round: round 1 gives serial "00A001"
                // with action index 1, round 2 gives "00A002" with index 2.
                Assert.Equal(new object[] { "00A001", 1, "00A002", 2 }, new[] { table.Rows[0]["EMSerial"], table.Rows[0]["EMAction"], table.Rows[1]["EMSerial"], table.Rows[1]["EMAction"] });
                // The tick reads the accepted rows' dates; it must not raise an error, which the
                // handler checked after Close would report.
                typeof(Manager.Manager).GetMethod("timerScheduler_Tick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });

                form.Close();                                   // Manager_FormClosing saves the control center and shuts the network down
                Application.DoEvents();
                Assert.Null(error);
                Assert.True(form.IsDisposed);
                Assert.True(File.Exists(control));
                RENLABEX.IniFile written = new RENLABEX.IniFile();
                written.Read(config);
                Assert.True(written.GetBool("Options", "AutoProject", false));  // DEMO neither reads nor writes it
            }
            finally
            {
                Application.ThreadException -= onError;
                // The form is still open only if an assertion failed before Close; disposing it
                // here and shutting the network down keeps the next test of the "Network"
                // collection from starting with a running network.
                if (!form.IsDisposed)
                {
                    form.Dispose();
                    Network.Shutdown();
                }
                if (saved != null)
                    File.WriteAllText(config, saved);
                else
                    File.Delete(config);
            }
        }
    }
}
