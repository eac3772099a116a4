using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TagState_v1;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// Runs the program's main window on an STA thread with its own message loop and hands it to a test.
    static class FormHost
    {
        /// <summary>
        /// A fresh folder for each test run, so the INI file and data files of one run never meet
        /// those of another.
        /// </summary>
        public static readonly string Dir = Path.Combine(Path.GetTempPath(), "wifidms-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Runs before any member of FormHost is used, so INI reads and writes its file under Dir
        /// and not in the user's settings folder.
        /// </summary>
        static FormHost()
        {
            Directory.CreateDirectory(Dir);
            INI.LocalAppsWelralor = Dir;
            INI.INIfileName = Path.Combine(Dir, "welralor_v3.ini");
        }

        static Control ui;     // Mono's WinForms serves one GUI thread: every form of the run lives on this one

        public static void Run(Func<frmDMS, Task> test, int timeoutMs = 60000)
        {
            Devices.Start();        // before the form, which lists the serial ports at start
            // The thread and its message loop are made once and then reused by every later Run.
            if (ui == null)
            {
                ManualResetEventSlim ready = new ManualResetEventSlim();
                Thread t = new Thread(() =>
                {
                    // A handler's exception is logged instead of ending this thread, which would
                    // also end every test after it.
                    Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                    Application.ThreadException += (s, e) => Console.Error.WriteLine("UI thread: " + e.Exception);
                    ui = new Control();
                    // BeginInvoke needs a window handle, and CreateControl makes it here on the UI
                    // thread.
                    ui.CreateControl();
                    // Set before Application.Run: work posted with BeginInvoke waits in the queue
                    // until the loop starts.
                    ready.Set();
                    Application.Run();
                });
                t.SetApartmentState(ApartmentState.STA);
                // A background thread, so the loop, which has no form and never ends by itself,
                // does not keep the process alive.
                t.IsBackground = true;
                t.Start();
                ready.Wait();
            }
            TaskCompletionSource<Exception> done = new TaskCompletionSource<Exception>();
            // An async void body whose awaits resume on the UI thread; every exception has to be
            // caught inside it, because nothing outside awaits it.
            ui.BeginInvoke((Action)(async () =>
            {
                frmDMS f = null;
                try
                {
                    f = new frmDMS();
                    f.Show();
                    await test(f);
                    done.SetResult(null);
                }
                catch (Exception ex) { done.SetResult(ex); }
                finally
                {   // whatever the test left running stops with its form
                    // The form is null if its constructor threw, and the entries of dmsA may be
                    // null.
                    foreach (clsDMS dms in f?.Field<clsDMS[]>("dmsA") ?? new clsDMS[0]) dms?.Com?.Close();
                    apx.FuncState.Clear();
                    clsCom.WifiOn = false;
                    ComUtil.g_cmbBox.Clear();
                    f?.Close();
                }
            }));
            // Only the test thread blocks here; the UI thread keeps pumping.
            Assert.True(done.Task.Wait(timeoutMs), "form test timed out");
            Thread.Sleep(300);     // the UDP loop lets its port go
            // The test's exception goes in as the inner one, so its own stack trace is kept.
            if (done.Task.Result != null) throw new Exception("form test failed", done.Task.Result);
        }

        public static T Get<T>(this Form f, string name) where T : Control
        {
            // Single throws when no control or more than one control has the name.
            return (T)f.Controls.Find(name, true).Single();
        }

        /// clicks a button as a user would: its tab is shown first
        public static void Press(this Form f, string name)
        {
            Button b = f.Get<Button>(name);
            // Selects every tab page around the button, from the inner one out.
            for (Control c = b; c != null; c = c.Parent)
                if (c is TabPage page) ((TabControl)page.Parent).SelectedTab = page;
            b.PerformClick();
        }

        /// starts the WiFi scan and waits until both stand-in sensors are listed
        public static async Task StartScan(this frmDMS f)
        {
            f.Press("btnWiFiStart");
            Assert.True(await Until(() => f.Get<ListBox>("lsbAvail_IP").Items.Count == 2), "sensors 101 and 102 not listed");
        }

        public static async Task StopScan(this frmDMS f)
        {
            f.Press("btnWiFiStart");
            Assert.True(await Until(() => !clsCom.WifiOn));
            await Task.Delay(200);
        }

        /// a UDP port held as another program would: binds only where no other socket has it (the program's own sockets share it)
        public static Socket HoldPort(int port)
        {
            Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp) { ExclusiveAddressUse = true };
            s.Bind(new IPEndPoint(IPAddress.Any, port));
            return s;
        }

        /// a label's number, NaN before it shows one
        public static double Num(this Label l) => double.TryParse(l.Text, out double d) ? d : double.NaN;

        public static T Field<T>(this frmDMS f, string name)
        {
            // Throws NullReferenceException when frmDMS has no private instance field of that
            // name.
            return (T)typeof(frmDMS).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
        }

        /// waits on the UI thread (the message loop keeps running) until cond holds
        public static async Task<bool> Until(Func<bool> cond, int timeoutMs = 10000)
        {
            // Checks every 50 ms, so 10000 ms gives about 200 checks. It checks once more after
            // the time is up, so a condition met during the last delay still counts.
            for (int t = 0; t < timeoutMs; t += 50)
            {
                if (cond()) return true;
                await Task.Delay(50);
            }
            return cond();
        }

        /// answers the first message box whose text holds text (Mono's box keeps it in msgbox_text); false if none shows
        public static Task<bool> AnswerMessageBox(string text, DialogResult answer = DialogResult.OK, int timeoutMs = 10000)
        {
            // Start this before the click that shows the box: the click returns only once the
            // modal box is answered, and the polling goes on inside the box's own loop.
            return Until(() =>
            {
                // A copy of the list, because answering a box closes it and changes OpenForms.
                foreach (Form o in Application.OpenForms.Cast<Form>().ToList())
                {
                    FieldInfo fi = o.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (fi == null || !((string)fi.GetValue(o)).Contains(text)) continue;
                    o.DialogResult = answer;
                    return true;
                }
                return false;
            }, timeoutMs);
        }
    }
}
