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
        private static object Member(object form, string name)
        {
            return typeof(Manager.Manager).GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(form);
        }

        [Fact]
        public void DemoStartShowsNetworkPaneAndClosesCleanly()
        {
            string config = (string)Member(null, "AppConfigFile"), control = (string)Member(null, "ControlCenterFile");
            Directory.CreateDirectory(Manager.Manager.AppDataDirectory);
            string saved = File.Exists(config) ? File.ReadAllText(config) : null;
            File.WriteAllText(config, "[Options]\r\nIntMode=1\r\n");
            File.Delete(control);
            Exception error = null;
            ThreadExceptionEventHandler onError = (s, e) => error = error ?? e.Exception;
            Application.ThreadException += onError;
            Manager.Manager form = new Manager.Manager();
            try
            {
                form.Show();                                    // Manager_Load, then Manager_Shown from the message queue
                for (int i = 0; i < 20; i++)
                    Application.DoEvents();
                Assert.Null(error);
                Assert.Equal(HandlerMode.DEMO, Network.HandlerMode);
                Assert.Same(Member(form, "PaneNetwork"), ((NavigationBar)Member(form, "Navigator")).SelectedPane);
                Assert.True(((Control)Member(form, "netPanel")).Visible);
                Assert.False(((Control)Member(form, "nodePanel")).Visible);
                Assert.EndsWith("[ DEMO ]", ((Control)Member(form, "MainFrame")).Text);

                // a scheduler row added with "+" and accepted has a date that the scheduler's tick reads
                BindingSource rows = ((BindingNavigator)Member(form, "bnScheduler")).BindingSource;
                rows.AddNew();
                rows.EndEdit();
                typeof(Manager.Manager).GetMethod("timerScheduler_Tick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });

                form.Close();                                   // Manager_FormClosing saves the control center and shuts the network down
                Application.DoEvents();
                Assert.Null(error);
                Assert.True(form.IsDisposed);
                Assert.True(File.Exists(control));
            }
            finally
            {
                Application.ThreadException -= onError;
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
