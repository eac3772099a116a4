/*
 * Checks the rules the sensor jobs rest on by building the objects directly and comparing their
 * results with fixed numbers and strings. Where a form is needed, FormHost.Run hands an async body
 * a live form, and FormHost.AnswerMessageBox and FormHost.Until wait for dialogs and conditions.
 * Sensor talk is simulated by putting answer lines into Com.qRX before a call and reading what the
 * call put into Com.qTX. Tests that change the INI file or the thread culture put them back before
 * they end, so later tests see the defaults.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TagState_v1;
using Xunit;
using static TagState_v1.clsUOM;

namespace Tests
{
    /// the rules the jobs rest on: the sensor protocol's words, config sync, signal to distance, target parsing, the INI file
    public class RulesTests
    {
        [Fact]
        public void LineSplit_QuotedTextIsOneWord()
        {
            // The double space after "2" gives no empty word, and each quoted part comes back as
            // one word, spaces kept and quotes removed.
            Assert.Equal(new[] { "getCal", "calTable", "2", "descr", "TBC White", "points", "0 -60 20 4 -50 40" },
                util.lineSplit("getCal calTable 2  descr \"TBC White\" points \"0 -60 20 4 -50 40\""));
        }

        [Fact]
        public void Config_ReadValuesAreSynched_AChangedOneBuildsTheSetCommand()
        {
            clsConfig C = new clsConfig();
            // listToConfig returns 0 when every key read had a value; gain is read here so that
            // changing it later makes a write pending.
            Assert.Equal(0, C.listToConfig(util.lineSplit("getConfig serial 101 gain 100 uom mm calTableAvail \"1 3\"")));
            Assert.Equal(101, C.serial.Val);
            Assert.Equal("1 3", C.calTableAvail.Val);
            // Values just read count as in sync, so nothing is pending until ValW sets a new one.
            Assert.False(C.configWrPending());
            C.gain.ValW = 55;
            C.setTemp.ValW = 40;        // never read from the sensor: not sent
            Assert.True(C.configWrPending());
            Assert.Equal(new[] { "setConfig gain 55" }, C.strBldSetCmd());
            // A key at the end of the line with no value makes listToConfig return 2 instead of 0.
            Assert.Equal(2, C.listToConfig(util.lineSplit("getConfig gain")));     // key without value
        }

        [Fact]
        public void SigToDist_InterpolatesInsideTheTable_NothingOutsideIt()
        {
            clsDMS dms = new clsDMS();
            clsCalTable cal = new clsCalTable();
            // The last argument is the point's SNR, as the grid check further down reads it back
            // from p.snr.
            cal.AddPnt(0, E_UOM.mm, -60, 20);
            cal.AddPnt(4, E_UOM.mm, -50, 40);
            clsT t = new clsT { signal = -45.5 };
            Assert.False(dms.sigToDist(ref t, cal));        // two points are not a table
            cal.AddPnt(8, E_UOM.mm, -41, 60);
            // With a third point the table is usable: -45.5 lies between -50 at 4 mm and -41 at 8
            // mm, so 4 + (-45.5 + 50) / (-41 + 50) × 4 = 4 + 4.5 / 9 × 4 = 6 mm.
            Assert.True(dms.sigToDist(ref t, cal));
            Assert.Equal(6.0, t.distnC.ToDbl(E_UOM.mm), 6);
            clsT far = new clsT { signal = -30 };
            // -30 is above the highest signal in the table, -41, so nothing is interpolated and
            // distnC stays 0.
            dms.sigToDist(ref far, cal);
            Assert.Equal(0, far.distnC.Scalar);
        }

        [Fact]
        public void TargetPacket_AngleFromGravity_MalformedPacketRejected_AMissingRssiIsNotTheLastOne()
        {
            clsConfig C = new clsConfig();
            C.listToConfig(util.lineSplit("getConfig snrMax 255"));
            clsT t = new clsT();
            // A full packet returns 0; gravity along +Y only gives angleX 180 degrees, and snr 51
            // of snrMax 255 gives 51 / 255 × 100 = 20.
            Assert.Equal(0, t.listToT(util.lineSplit("T signal -45 snr 51 gX 0 gY 1 gZ 0"), E_UOM.mm, C));
            Assert.Equal(180, t.angleX, 6);
            Assert.Equal(20, t.snr100, 6);
            // A key with no value makes the packet malformed, and listToT returns 2.
            Assert.Equal(2, t.listToT(util.lineSplit("T signal"), E_UOM.mm, C));
            t.listToT(util.lineSplit("T signal -45 rssi -50"), E_UOM.mm, C);
            // This packet has no rssi, so the -50 of the one before must be cleared to 0, not
            // kept.
            t.listToT(util.lineSplit("T signal -45"), E_UOM.mm, C);
            Assert.Equal(0, t.rssi);
        }

        [Fact]
        public void Ini_ABrokenFileIsRewrittenFromTheValuesInUse()
        {
            // FormHost.Dir must exist before the INI file can be written into it.
            Directory.CreateDirectory(FormHost.Dir);
            File.WriteAllText(INI.INIfileName, "{ not json");
            INI.Vals = new INI.clsINIvals();
            INI.Vals.wDMS.row1Serial = 7;
            // The file cannot be parsed, so getINI keeps the values already in INI.Vals and writes
            // them back as JSON with all fields, unset ones such as scopeType included.
            INI.getINI();
            Assert.Equal(7, INI.Vals.wDMS.row1Serial);
            Assert.Contains("\"row1Serial\": 7", File.ReadAllText(INI.INIfileName));
            Assert.Contains("\"scopeType\"", File.ReadAllText(INI.INIfileName));
            // The file and INI.Vals are reset so that other tests reading the INI start from
            // defaults.
            File.Delete(INI.INIfileName);
            INI.Vals = new INI.clsINIvals();
        }

        [Fact]
        public void Config_ForcedValueIsSentOnce_FactoryOneWithTheFactoryCommand_DecimalsWithAPoint()
        {
            // The culture is saved so the finally block can give it back to the thread.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");     // a PC whose decimals are commas
            try
            {
                clsConfig C = new clsConfig();
                // tareN 1.5 must read as one and a half, though de-DE takes a comma as the decimal
                // mark.
                C.listToConfig(util.lineSplit("getConfig sign \"A\" SSID \"HomeNet1\" tareN 1.5"));
                Assert.Equal(1.5, C.tareN.Val);
                // ForceSet makes a value go out though it was not changed.
                C.sign.ForceSet = true;
                C.SSID.ForceSet = true;
                Assert.True(C.configWrPending());
                // Only sign goes into setConfig; the forced SSID is held back for the factory
                // command.
                Assert.Equal(new[] { "setConfig sign \"A\"" }, C.strBldSetCmd());
                // Once sign is sent, the forced SSID does not keep configWrPending true.
                Assert.False(C.configWrPending());
                Assert.Equal(new[] { "setFactoryConfig SSID \"HomeNet1\"" }, C.strBldSetCmd(255, true));
                C.tareN.ValW = 2.25;
                // A double goes out in exponent form with six decimals and a point whatever the
                // culture: 2.25 becomes 2.250000E+000.
                Assert.Equal(new[] { "setConfig tareN 2.250000E+000" }, C.strBldSetCmd());
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }

        [Fact]
        public void CalTable_CopyKeepsRCgainAndChannel_AnEmptyGridCellReadsAsZero()
        {
            clsCalTable cal = new clsCalTable { Slot = 2, Descr = "TBC White", RCgain = 600, Channel = 2 };
            cal.AddPnt(0, E_UOM.mm, -60, 20);
            // The copy must compare equal to a table with RCgain and Channel set; the older
            // CalTable class is checked the same way below.
            clsCalTable copy = new clsCalTable(cal);
            Assert.True(copy.CalEqual(cal));
            clsDMS_old.CalTable old = new clsDMS_old.CalTable { RCgain = 600, channel = 2, descr = "TBC White" };
            old.AddPnt(0, E_UOM.mm, -60, 20);
            Assert.True(new clsDMS_old.CalTable(old).CalEqual(old));

            // toDT builds the grid table Dt in mm, so a row can be added to it as a user would.
            cal.toDT(E_UOM.mm);
            cal.Dt.Rows.Add(4.0, -50.0, null);      // a row added in the grid with its SNR left empty
            // fromDt reads the rows back into Pnts; the empty SNR comes back as 0 beside the first
            // point's 20.
            Assert.True(cal.fromDt());
            Assert.Equal(new[] { 20, 0 }, cal.Pnts.Select(p => p.snr));
        }

        [Fact]
        public void KV_ADefaultInsideItsLimitsIsKept()
        {
            // A default of 8 within 1..12, and of 2.5 within 0..10, stays as Val and is not
            // replaced by a limit.
            Assert.Equal(8, new clsKVAx.clsKVint(clsKVAx.E_Key.avg, 8, 1, 12).Val);
            Assert.Equal(2.5, new clsKVAx.clsKVdbl(clsKVAx.E_Key.Dpeak, 2.5, 0, 10).Val);
        }

        [Fact]
        public void Util_KeyWhoseValueIsLastIsFound_NegativeDistanceKeepsItsSign()
        {
            var lst = util.lineSplit("getCal calTable 2 points \"0 -60 20\"");
            // points is the last key and its value the last word; it is still found and returned
            // without quotes.
            Assert.Equal("0 -60 20", util.keyToValStr("points", lst, true));
            Assert.Equal(2, util.keyToValInt("calTable", util.lineSplit("getConfig calTable 2"), true));
            // The unit written in the string, inch, wins over mm given as default, and the minus
            // sign stays.
            DistUOM d = DistUOMstr("-5.2 inch", E_UOM.mm);
            Assert.Equal(-5.2, d.Scalar, 6);
            Assert.Equal(E_UOM.inch, d.UOM);
        }

        [Fact]
        public void Util_FirstPointOmitted_NoMatchingControlOrBoolGivesTheDefault_ALastBackslashIsKept_OneComboCover()
        {
            // Three evenly spaced values from 2 to 10 are 2, 6 and 10; with these flags the first
            // is dropped, leaving 6 and 10.
            Assert.Equal(new[] { 6.0, 10.0 }, util.calArray(2, 10, 3, true, false, true));
            Assert.True(util.strToBool("x", true));
            // A backslash at the very end escapes nothing, so it stays as its own byte after 'a'.
            Assert.Equal(new[] { (byte)'a', (byte)'\\' }, util.QuotedBin("a\\"));
            FormHost.Run(async f =>
            {   // controls live on the form's thread only
                TabPage tab = f.Get<TabPage>("tabConfig");
                // No control on the tab matches "lbl" and "_none", so FindCntr returns the
                // fallback given last, the tab itself.
                Assert.Same(tab, util.FindCntr(tab, "lbl", "_none", tab));
                ComboBox cmb = f.Get<ComboBox>("cmbConfig_avg");
                cmb.X_enabled(false);
                TextBox first = cmb.X_getTagCmb().TxtCover;
                // A second disable disposes the first cover and lays a new one, so exactly one
                // TextBox sits over the combo.
                cmb.X_enabled(false);
                Assert.True(first.IsDisposed);
                Assert.Single(tab.Controls.OfType<TextBox>(), t => t.Location == cmb.Location);
                cmb.X_Reset();
                Assert.DoesNotContain(tab.Controls.OfType<TextBox>(), t => t.Location == cmb.Location);
                await Task.Delay(1);
            });
        }

        [Fact]
        public void AppLoop_AStateSetByAHandlerCallsTheChangeCallback()
        {
            // The loop class is found by name; CreateInstance with true may use a non-public
            // constructor.
            Type t = typeof(util).Assembly.GetType("TagState_v1.clsAppLoop");
            object loop = Activator.CreateInstance(t, true);
            PropertyInfo state = t.GetProperty("AppState");
            int changes = 0;
            // Each handler sets the next state, init to start and start to exit, which ends the
            // wait below.
            t.GetProperty("InitF").SetValue(loop, (Action)(() => state.SetValue(loop, E_AppState.start)));
            t.GetProperty("StartF").SetValue(loop, (Action)(() => state.SetValue(loop, E_AppState.exit)));
            t.GetProperty("StateChangeF").SetValue(loop, (Action)(() => changes++));
            t.GetProperty("Background10Hz").SetValue(loop, (Func<Task<int>>)(() => Task.FromResult(0)));
            t.GetMethod("StartLoop").Invoke(loop, null);
            // The wait is bounded: at most 100 sleeps of 10 ms, about one second, for the state to
            // reach exit.
            for (int i = 0; i < 100 && (E_AppState)state.GetValue(loop) != E_AppState.exit; i++) Thread.Sleep(10);
            Assert.Equal(2, changes);       // at start, then init -> start
        }

        [Fact]
        public async Task Udp_ThePortIsFreedWhenTheLoopEnds_APortInUseLeavesWiFiOff()
        {
            // Clearing WifiOn ends the receive loop, and its task then yields true.
            Task<bool> loop = clsWifi.StartUdp();
            await Task.Delay(100);
            clsWifi.WifiOn = false;
            Assert.True(await loop);
            // Binding RxPort again works only if the ended loop gave the port up; the socket is
            // closed at once.
            FormHost.HoldPort(clsWifi.RxPort).Close();
            using (FormHost.HoldPort(clsCom.RxPort))
            {
                // With clsCom.RxPort taken, StartUdpQ cannot bind and throws, and WiFi must not be
                // left on.
                await Assert.ThrowsAsync<SocketException>(() => clsCom.StartUdpQ());
                Assert.False(clsCom.WifiOn);
            }
        }

        [Fact]
        public async Task DmsOld_CalAnnouncedInMm_ConfigWriteNotTaken_FailedCalLoadIsRetried()
        {
            clsDMS_old dms = new clsDMS_old();
            dms.Com.openState = clsCom.E_OpenState.Open;     // no port: the test answers through the queues
            dms.CalNew = new clsDMS_old.CalTable { slot = 1, descr = "TBC White" };
            // Points at 0, 0.1 and 0.2 inch carry signals -50, -49.9 and -49.8.
            foreach (double d in new[] { 0.0, 0.1, 0.2 }) dms.CalNew.AddPnt(d, E_UOM.inch, -50 + d, 40);
            dms.Com.qRX.Enqueue("setCal error");
            Assert.False(await dms.SetCal());
            Assert.Contains(" uom mm ", dms.Com.qTX.First());       // the points go in mm

            dms = new clsDMS_old { configInitialized = true };
            dms.Wr.avg = 5;
            // Two answers that are no setConfig echo, then a read-back of avg 0 instead of 5, make
            // the write fail.
            foreach (string a in new[] { "x", "x", "getConfig avg 0" }) dms.Com.qRX.Enqueue(a);
            Assert.False(await dms.SetConfig());
            dms = new clsDMS_old { configInitialized = true };
            dms.Wr.avg = 5;
            foreach (string a in new[] { "setConfig avg 5", "x", "x" }) dms.Com.qRX.Enqueue(a);
            Assert.False(await dms.SetConfig());        // taken, but not read back

            dms = new clsDMS_old();
            dms.Com.openState = clsCom.E_OpenState.Open;
            dms.Com.qRX.Enqueue("getConfig avg x gain 5");
            // avg x cannot be read as a number.
            Assert.False(await dms.GetConfig());        // a bad field is not undone by the good ones after it
            dms.Com.qRX.Enqueue("getConfig analog1 7");
            Assert.True(await dms.GetConfig());
            dms = new clsDMS_old();
            dms.Com.openState = clsCom.E_OpenState.Open;
            // calTableMax 24 is taken, then four answers "x" make the synchronization fail with
            // calsInitialized still false.
            foreach (string a in new[] { "getConfig calTableMax 24", "x", "x", "x", "x" }) dms.Com.qRX.Enqueue(a);
            Assert.False(await dms.DMSsynchronize());
            Assert.False(dms.calsInitialized);
        }

        [Fact]
        public async Task Dms_AConfigWriteNotAnsweredOrNotReadBackFails()
        {
            // Each set is one failing case: the first gives no echo but reads 55 back, the second
            // echoes but reads nothing back.
            foreach (string[] answers in new[] { new[] { "", "", "getConfig gain 55" }, new[] { "setConfig gain 55", "", "" } })
            {
                clsDMS dms = new clsDMS { configInitialized = true };       // no port: the test answers through the queues
                dms.C.listToConfig(util.lineSplit("getConfig gain 100"));
                dms.C.gain.ValW = 55;
                foreach (string a in answers) dms.Com.qRX.Enqueue(a);
                Assert.False(await dms.SetConfig());
            }
        }

        [Fact]
        public void CalGrid_FilledOnceTheTableIsValid_TheBlankRowIsNotDeleted()
        {
            FormHost.Run(async f =>
            {
                DataGridView dgv = new DataGridView();
                f.Controls.Add(dgv);
                clsCalTable cal = new clsCalTable { Slot = 1, Descr = "TBC White" };
                // With no points the grid shows a point-count message first; the box is answered
                // and awaited.
                Task<bool> box = FormHost.AnswerMessageBox("Cal point count");
                clsDataGrid.getClsDataGrid(dgv, cal, E_UOM.mm, true);
                Assert.True(await box);
                // Points at 0, 4 and 8 mm with signals -60, -50 and -40 make the table valid, so
                // the second call binds it.
                for (int i = 0; i < 3; i++) cal.AddPnt(i * 4, E_UOM.mm, -60 + i * 10, 20);
                clsDataGrid grid = clsDataGrid.getClsDataGrid(dgv, cal, E_UOM.mm, true);
                Assert.NotNull(dgv.DataSource);
                Assert.False(grid.UImodChanged);        // binding is no user edit
                // The last row is the grid's blank new row, which DeleteRow must leave in place.
                dgv.CurrentCell = dgv.Rows[dgv.Rows.Count - 1].Cells[0];
                grid.DeleteRow(dgv);
                Assert.Equal(4, dgv.Rows.Count);        // three points and the blank row
            });
        }
    }
}
