/*
 * Runs the sensor form end to end over WiFi, with sensors 101 and 102 answering from loopback
 * addresses. StartRun fills the row serials, starts the scan and then the run; StopRun ends the
 * run, waits until btnWiFiStart is enabled again, and only then stops the scan. The tests drive
 * the form through its controls, wait with FormHost.Until, and read private fields such as dmsA
 * and G_serRx to see the sensors' state.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using TagState_v1;
using Xunit;

namespace Tests
{
    public class WiFiDmsRunTests
    {

        /// rows R1=101 (6 mm target), R2=102 (7 mm); the scan running; then the run started from its button
        static async Task StartRun(frmDMS f, string r1 = "101", string r2 = "102")
        {
            f.Get<TextBox>("txtWifiSnR1").Text = r1;
            f.Get<TextBox>("txtWifiSnR2").Text = r2;
            // Rows 3 and 4 get serial 0, so they have no sensor, and the display and the file show
            // them empty.
            f.Get<TextBox>("txtWifiSnR3").Text = "0";
            f.Get<TextBox>("txtWifiSnR4").Text = "0";
            await f.StartScan();
            // The run button toggles; this press starts the run on the sensors the scan found.
            f.Press("btnWifiSensorStart");
        }

        static async Task StopRun(frmDMS f)
        {
            f.Press("btnWifiSensorStart");
            // An enabled scan button is the sign that the run has ended, so the scan can then be
            // stopped.
            Assert.True(await FormHost.Until(() => f.Get<Button>("btnWiFiStart").Enabled), "run did not stop");
            await f.StopScan();
        }

        [Fact]
        public void DisplayShowsTheRows_TareResets_StandbyPausesAndResumes_SecondClickStops()
        {
            FormHost.Run(async f =>
            {
                await StartRun(f);
                f.Press("btnMain_Display");
                Label dist1 = f.Get<Label>("lblDisplay_distnC1"), tare1 = f.Get<Label>("lblDisplay_tareN1");
                Assert.True(await FormHost.Until(() => Math.Abs(dist1.Num() - 6) < 0.1), dist1.Text);
                Assert.True(await FormHost.Until(() => Math.Abs(f.Get<Label>("lblDisplay_distnC2").Num() - 7) < 0.1));
                // Row 3 has serial 0 and shows 0.
                Assert.Equal(0, f.Get<Label>("lblDisplay_distnC3").Num());
                Assert.True(tare1.Num() > 5);

                // Clicking the tare label brings up a Reset button in tblDisplay; after it, row
                // 1's tare goes from above 5 to about 0.
                InvokeClick(tare1);
                Button reset = f.Get<TableLayoutPanel>("tblDisplay").Controls.OfType<Button>().Single(b => b.Text == "Reset");
                reset.PerformClick();
                Assert.True(await FormHost.Until(() => Math.Abs(tare1.Num()) < 0.2), tare1.Text);
                Assert.True(f.Get<Label>("lblDisplay_tareN2").Num() > 5);      // only row 1

                clsDMS[] dmsA = f.Field<clsDMS[]>("dmsA");
                f.Press("btnWifiStandby");
                // In standby the sensor reports snr 0; a second press must bring back readings
                // with snr above 2.
                Assert.True(await FormHost.Until(() => dmsA[0].Standby && dmsA[0].Tlast.snr == 0));
                f.Press("btnWifiStandby");
                Assert.True(await FormHost.Until(() => !dmsA[0].Standby && dmsA[0].Tlast.snr > 2), "readings did not resume");

                await StopRun(f);
                Assert.True(f.Get<Button>("btnFcalConnect").Enabled);
            });
        }

        static void InvokeClick(Control c)
        {
            // OnClick is protected, so a Click on a Label is raised through reflection.
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void GraphPlotsTheCheckedRows_ConfigWritesGainToTheSensor()
        {
            FormHost.Run(async f =>
            {
                await StartRun(f);
                var series = f.Field<System.Windows.Forms.DataVisualization.Charting.Series[]>("G_serRx");
                // G_serRx holds one series per row; with row 2 unchecked its series must stay
                // empty.
                f.Get<CheckBox>("chkGraph_R2").Checked = false;
                f.Press("btnMain_Graph");
                Assert.True(await FormHost.Until(() => series[0].Points.Count > 3));
                Assert.All(series[0].Points, p => Assert.InRange(p.YValues[0], 5.9, 6.1));   // tare against angle
                // More than three distinct X values show the angle axis moving while the Y values
                // stay near 6.
                Assert.True(series[0].Points.Select(p => p.XValue).Distinct().Count() > 3);
                Assert.Empty(series[1].Points);

                f.Press("btnMain_Admin");
                TextBox gain = f.Get<TextBox>("txtConfig_gain");
                // The Admin tab first shows channel 0, whose gain reads 100.
                Assert.True(await FormHost.Until(() => f.Field<int>("ConfigChannel") == 0 && gain.Text == "100"));   // row 0 shown
                // Typing the new gain is enough to send it; the test waits for 55 to be read back
                // into dmsA[0].
                gain.Text = "55";
                clsDMS[] dmsA = f.Field<clsDMS[]>("dmsA");
                Assert.True(await FormHost.Until(() => dmsA[0].C.gain.Val == 55), "gain not read back from the sensor");
                await StopRun(f);
            });
        }

        [Fact]
        public void SaveDataWritesHeaderAndRows_FilterKeepsOnlyValidRows_AFailedWriteKeepsItsRows()
        {
            string file = Path.Combine(FormHost.Dir, "save.txt");
            FormHost.Run(async f =>
            {
                CheckBox save = f.Get<CheckBox>("chkSaveData");
                f.Get<TextBox>("txtSaveDataFile").Text = Path.Combine(FormHost.Dir, "none", "save.txt");   // a folder that is not there
                f.Get<CheckBox>("chkConfigFilterDataToFile").Checked = true;
                save.Checked = true;
                // The failed-write box is answered within 30 s, and saving must be unchecked
                // afterwards.
                Task<bool> failed = FormHost.AnswerMessageBox("save data failed", DialogResult.OK, 30000);
                // Only row 1 gets a sensor; row 2 is 0.
                await StartRun(f, "101", "0");
                Assert.True(await failed);
                Assert.False(save.Checked);
                f.Get<TextBox>("txtSaveDataFile").Text = file;
                save.Checked = true;            // the rows of the failed write, header first, come with the next
                Assert.True(await FormHost.Until(() => File.Exists(file) && File.ReadAllLines(file).Length > 4));
                string[] lines = File.ReadAllLines(file);
                Assert.StartsWith("Start\t", lines[0]);
                Assert.StartsWith("row\ttare\tangle\tsignal\tsnr\tdistance\ttemperature", lines[1]);
                string[] row = lines[2].Split('\t');
                Assert.Equal("1", row[0]);
                Assert.InRange(double.Parse(row[5]), 5.9, 6.1);      // distance
                // Each row takes seven columns (row, tare, angle, signal, snr, distance,
                // temperature), so row 2 starts at index 7 and its tare at index 8 is empty.
                Assert.Equal("2", row[7]);                            // empty row 2
                Assert.Equal("", row[8]);

                // the sensor's optics off: its rows are not valid, and the filter keeps them out
                clsCom.WifiTx.Enqueue(new Packet("setConfig opticPwr 0", System.Net.IPAddress.Parse("127.0.0.2")));
                clsDMS[] dmsA = f.Field<clsDMS[]>("dmsA");
                Assert.True(await FormHost.Until(() => dmsA[0].Tlast.snr == 0));
                // The line count is taken after 1.5 s; with the filter on, no line may be added in
                // the next 2 s.
                await Task.Delay(1500);
                int n = File.ReadAllLines(file).Length;
                await Task.Delay(2000);
                Assert.Equal(n, File.ReadAllLines(file).Length);
                f.Get<CheckBox>("chkConfigFilterDataToFile").Checked = false;
                Assert.True(await FormHost.Until(() => File.ReadAllLines(file).Length > n));
                // Unfiltered, the invalid row keeps only its number: 1, six empty fields, then row
                // 2's 2.
                Assert.Equal("1\t\t\t\t\t\t\t2", string.Join("\t", File.ReadAllLines(file).Last().Split('\t').Take(8)));
                f.Get<CheckBox>("chkSaveData").Checked = false;
                await StopRun(f);
            });
        }

        [Fact]
        public void Errors_NoSensorFound_ScanNotRunning_ASilentSensorsErrorIsShown()
        {
            FormHost.Run(async f =>
            {
                // Starting without a scan is refused with a message, and the start button comes
                // back.
                Task<bool> box = FormHost.AnswerMessageBox("WiFi Scan not running");
                f.Press("btnWifiSensorStart");
                Assert.True(await box);
                Assert.True(await FormHost.Until(() => f.Get<Button>("btnWiFiStart").Enabled));

                box = FormHost.AnswerMessageBox("no WiFi sensors found");
                // Serial 999 is not among the scanned sensors.
                await StartRun(f, "999", "0");
                Assert.True(await box);
                Assert.True(await FormHost.Until(() => f.Get<Button>("btnWiFiStart").Enabled));

                using (UdpClient mute = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.9"), clsCom.TxPort)))
                {   // a sensor that gave its serial, then answers nothing: the message says why
                    byte[] hello = System.Text.Encoding.ASCII.GetBytes("getConfig serial 555");
                    mute.Send(hello, hello.Length, new IPEndPoint(IPAddress.Loopback, clsCom.RxPort));
                    // The list grows from two sensors to three once serial 555 is heard.
                    Assert.True(await FormHost.Until(() => f.Get<ListBox>("lsbAvail_IP").Items.Count == 3));
                    box = FormHost.AnswerMessageBox("GetTarget failed", DialogResult.OK, 30000);
                    f.Get<TextBox>("txtWifiSnR1").Text = "555";
                    f.Press("btnWifiSensorStart");
                    Assert.True(await box);
                    Assert.True(await FormHost.Until(() => f.Get<Button>("btnWiFiStart").Enabled, 30000));
                }
                await f.StopScan();
            });
        }
    }
}
