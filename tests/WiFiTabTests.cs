/*
 * Tests the WiFi tab's sensor scan, terminal, access-point scan and saved defaults through the
 * form's controls. The static constructor writes a list of networks to a file and names it in
 * WIFIDMS_NETWORKS before any test of the class runs, so the RSSI label and the AP scan have fixed
 * networks to show. Tests that need sensors start the scan themselves and stop it before they end.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TagState_v1;
using Xunit;

namespace Tests
{
    public class WiFiTabTests
    {
        static WiFiTabTests()
        {   // the WLAN stand-in's networks: the first is the connected one
            string nets = Path.Combine(FormHost.Dir, "networks.txt");
            // Each line gives name, BSSID, RSSI and frequency in GHz.
            File.WriteAllLines(nets, new[] { "HomeNet 00:11:22:33:44:55 -42 2.4", "Lab5G 66:77:88:99:aa:bb -60 5.2", "Guest 12:34:56:78:9a:bc -70 2.437" });
            Environment.SetEnvironmentVariable("WIFIDMS_NETWORKS", nets);
        }

        [Fact]
        public void ScanListsTheSensorsAndRssi_SecondClickStops_APortInUseStopsItAtOnce()
        {
            FormHost.Run(async f =>
            {
                Label status = f.Get<Label>("lblStatus2");
                string before = status.Text;
                using (FormHost.HoldPort(clsCom.RxPort))
                {   // another program has the port
                    // The held port makes the loop fail to start; the box is answered and the
                    // status label must not change.
                    Task<bool> box = FormHost.AnswerMessageBox("WiFi loop failed to start");
                    f.Press("btnWiFiStart");
                    Assert.True(await box);
                    await Task.Delay(300);
                    Assert.Equal(before, status.Text);
                }
                await f.StartScan();
                // Sorted so the check does not hang on which sensor answered first.
                string[] names = f.Get<ListBox>("lsbAvail_IP").Items.Cast<object>().Select(o => o.ToString()).OrderBy(n => n).ToArray();
                Assert.Equal(new[] { "101 127.0.0.2", "102 127.0.0.3" }, names);
                // The status shows the first network's RSSI, -42.
                Assert.Equal("rssi:-42", f.Get<Label>("lblStatus2").Text);
                await f.StopScan();
                // Once the scan stops, the button is back to its default colour.
                Assert.Equal(f.Get<Button>("btnWiFiStart").X_getTagBtn().BackColorDef, f.Get<Button>("btnWiFiStart").BackColor);
            });
        }

        [Fact]
        public void TerminalShowsTheSensorsAnswer_ClearEmptiesIt()
        {
            FormHost.Run(async f =>
            {
                await f.StartScan();
                ListBox lsb = f.Get<ListBox>("lsbAvail_IP");
                // Selecting serial 102 in the list makes the terminal talk to that sensor only.
                lsb.SelectedIndex = lsb.Items.Cast<clsCom.clsIPdic>().ToList().FindIndex(d => d.serial == 102);
                TextBox term = f.Get<TextBox>("txtFcTerm");
                f.Press("btnFcConnect");
                f.Get<TextBox>("txtTxIP").Text = "getConfig";
                f.Press("btnTxIP");
                Assert.True(await FormHost.Until(() => term.Text.Contains("getConfig serial 102 ")), term.Text);
                Assert.DoesNotContain("serial 101", term.Text);
                f.Press("btnFcConnect");        // second click stops the terminal
                f.Press("btnClear");
                Assert.Equal("", term.Text);
                await f.StopScan();
            });
        }

        [Fact]
        public void NoSensorKnown_SaysSo()
        {
            FormHost.Run(async f =>
            {
                // Without a scan no sensor address is known, so sending and connecting both stop
                // with this message and TermLoop stays off.
                Task<bool> box = FormHost.AnswerMessageBox("no remote IP known");
                f.Press("btnTxIP");
                Assert.True(await box);
                box = FormHost.AnswerMessageBox("no remote IP known");
                f.Press("btnFcConnect");
                Assert.True(await box);
                Assert.Equal(apx.E_FuncState.off, apx.getFuncState("TermLoop"));
            });
        }

        [Fact]
        public void APscanListsTheLowBandNetworksOnly()
        {
            FormHost.Run(async f =>
            {
                TextBox ap = f.Get<TextBox>("txtAPscan");
                f.Press("btnComWiFiAPscan");
                // Guest at 2.437 GHz and HomeNet at 2.4 GHz are listed as name/BSSID/RSSI; Lab5G
                // at 5.2 GHz is not.
                Assert.True(await FormHost.Until(() => ap.Text.Contains("Guest")));
                Assert.Contains("HomeNet/00:11:22:33:44:55/-42", ap.Text);
                Assert.DoesNotContain("Lab5G", ap.Text);
            });
        }

        [Fact]
        public void SavedDefaultsComeBackAtTheNextStart()
        {
            string data = Path.Combine(FormHost.Dir, "data.txt");
            FormHost.Run(async f =>
            {
                f.Get<TextBox>("txtSaveDataFile").Text = data;
                f.Get<CheckBox>("chkConfigFilterDataToFile").Checked = false;
                f.Get<TextBox>("txtWifiSnR2").Text = "102";
                f.Press("btnSaveDefaults");
                await Task.Delay(1);
            });
            // Resetting Vals makes the second form read the saved file, not the values still in
            // memory.
            INI.Vals = new INI.clsINIvals();    // the next start reads the file
            FormHost.Run(async f =>
            {
                Assert.Equal(data, f.Get<TextBox>("txtSaveDataFile").Text);
                Assert.False(f.Get<CheckBox>("chkConfigFilterDataToFile").Checked);
                Assert.Equal("102", f.Get<TextBox>("txtWifiSnR2").Text);
                await Task.Delay(1);
            });
            // The file and Vals are reset so later tests start from defaults.
            File.Delete(INI.INIfileName);
            INI.Vals = new INI.clsINIvals();
        }
    }
}
