/*
 * Drives the F_Cal tab against the serial devices Devices.Start provides, the sensor on
 * /dev/ttyUSB0 and the AIR stage on /dev/ttyUSB1. Ports picks the two ports; StartSweep then sets
 * the range, point count and delay, connects, picks slot 3 and answers the dialogs that start a
 * calibration. The tests check the stage, the chart, the new table, and how stopping Connect ends
 * the loops, and they swap the ports to see what happens when the wrong device answers. Each test
 * waits until the apx function states read off, so no loop outlives it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TagState_v1;
using Xunit;

namespace Tests
{
    /// F_Cal tab: the USB sensor on /dev/ttyUSB0 and the AIR stage on /dev/ttyUSB1 of the device stand-in
    public class FcalTests
    {
        static async Task Ports(frmDMS f, string dms, string stage)
        {
            // The port lists fill after the form starts, so the wait is for more than one item in
            // each.
            ComboBox com = f.Get<ComboBox>("cmbFcal_com"), stg = f.Get<ComboBox>("cmbFcal_stage");
            Assert.True(await FormHost.Until(() => com.Items.Count > 1 && stg.Items.Count > 1), "ports not listed");
            // First throws if the port is not listed.
            com.SelectedItem = com.Items.Cast<clsComConnect>().First(c => c.ConnectString == dms);
            stg.SelectedItem = stg.Items.Cast<clsComConnect>().First(c => c.ConnectString == stage);
        }

        /// connects, then starts a 6 point sweep over 10 mm into slot 3
        static async Task<ComboBox> StartSweep(frmDMS f, bool toEnd = false)
        {
            await Ports(f, "/dev/ttyUSB0", "/dev/ttyUSB1");
            // Range 10 mm over 6 points gives 2 mm steps: 0, 2, 4, 6, 8 and 10 mm.
            f.Get<TextBox>("txtFcal_Range").Text = "10";
            f.Get<TextBox>("txtFcal_Pnts").Text = "6";
            f.Get<TextBox>("txtFcal_delay").Text = "0.1";
            f.Press("btnFcal_TW");
            f.Press("btnFcalConnect");
            ComboBox cals = f.Get<ComboBox>("cmbFcal_cals");
            // The sensor's calibration list reads 24 entries once the connection is up.
            Assert.True(await FormHost.Until(() => cals.Items.Count == 24));
            cals.SelectedIndex = 2;                  // slot 3 gets the new table
            await Task.Delay(500);

            // The watcher starts before the press: the box may open inside PerformClick, and Press
            // would not return until the box is answered.
            Task<bool> home = FormHost.AnswerMessageBox("Stage will now move to home position");
            f.Press("btnFcal_test");
            Assert.True(await home);
            // Yes first drives the stage to the range's end; No skips that step.
            Assert.True(await FormHost.AnswerMessageBox("Move to end point", toEnd ? DialogResult.Yes : DialogResult.No));
            if (toEnd)
            {   // the stage stops at the range's end, then goes home again
                Label dist = f.Get<Label>("lblFcal_distnC");
                // Num is NaN until the label shows a number, which never passes the 0.05 mm test,
                // so the wait lasts up to 30 s.
                Assert.True(await FormHost.Until(() => Math.Abs(dist.Num() - 10) < 0.05, 30000), dist.Text);
                Assert.True(await FormHost.AnswerMessageBox("Stage will now move to home position"));
            }
            Assert.True(await FormHost.AnswerMessageBox("Start Cal", DialogResult.OK));
            return cals;
        }

        [Fact]
        public void ConnectShowsLiveValuesOfTheStagePosition_AndTheCalChart_AStageThatDoesNotAnswerStaysWhereItWas()
        {
            FormHost.Run(async f =>
            {
                await Ports(f, "/dev/ttyUSB0", "/dev/ttyUSB1");
                // A separate clsStage puts the stage at 5 mm before the form connects.
                clsStage stage = new clsStage();        // the stage put at 5 mm first
                Assert.True(await stage.Init(f.Get<ComboBox>("cmbFcal_stage"), clsStage.E_stageType.AIR));
                Assert.True(await stage.GotoDist(5, clsUOM.E_UOM.mm));
                // Closed so that the next Init can open its port.
                stage.Com.Close();
                // Both lists on ttyUSB0, so the stage's Init opens the sensor's port.
                await Ports(f, "/dev/ttyUSB0", "/dev/ttyUSB0");    // the sensor gives no stage answer
                Assert.True(await stage.Init(f.Get<ComboBox>("cmbFcal_stage"), clsStage.E_stageType.AIR));
                // 20 s allows for the stage's retries before the box shows.
                Task<bool> box = FormHost.AnswerMessageBox("stage did not respond (H1)", DialogResult.OK, 20000);
                Assert.False(await stage.HomeX());
                Assert.True(await box);
                box = FormHost.AnswerMessageBox("stage did not respond", DialogResult.OK, 20000);
                Assert.False(await stage.GotoDist(8, clsUOM.E_UOM.mm));     // nor moves
                Assert.True(await box);
                // The failed calls leave ReadDist at the earlier 5 mm, checked to 3 decimals.
                Assert.Equal(5, (await stage.ReadDist()).ToDbl(clsUOM.E_UOM.mm), 3);
                stage.Com.Close();

                f.Press("btnFcalConnect");
                Label dist = f.Get<Label>("lblFcal_distnC");
                // Connect shows the 5 mm left by the stage object above, within 0.01.
                Assert.True(await FormHost.Until(() => Math.Abs(dist.Num() - 5) < 0.01), dist.Text);
                Assert.Equal(24, f.Get<ComboBox>("cmbFcal_cals").Items.Count);
                Assert.Equal(2, f.Get<System.Windows.Forms.DataVisualization.Charting.Chart>("chtFCal").Series.Count);   // signal and SNR
                Assert.Matches(@"^\d+:\d", f.Get<Label>("lblStatus").Text);      // reads : reads per second
                Assert.Empty(f.Field<clsDMS[]>("dmsA")[0].Com.qRXraw);            // its port keeps no raw bytes
                // A second press stops the connection.
                f.Press("btnFcalConnect");
                Assert.True(await FormHost.Until(() => apx.getFuncState("FcalConnect_loop") == apx.E_FuncState.off));

                clsDMS two = new clsDMS { CalNew = new clsCalTable() };     // a table of two points converts nothing
                two.CalNew.AddPnt(0, clsUOM.E_UOM.mm, -60, 20);
                two.CalNew.AddPnt(4, clsUOM.E_UOM.mm, -50, 40);
                two.CalConfirmL.Add(new clsT { signal = -55 });
                f.Field<clsChart>("G_chtFcal").DisplayConfirm(two);
                // After DisplayConfirm with the two-point table, no series holds a point.
                Assert.DoesNotContain(f.Get<System.Windows.Forms.DataVisualization.Charting.Chart>("chtFCal").Series, s => s.Points.Count > 0);
            });
        }

        [Fact]
        public void TestSweepsTheStage_BuildsAndSendsTheNewCalTable()
        {
            FormHost.Run(async f =>
            {
                // toEnd is false, so the stage does not visit the end point first.
                ComboBox cals = await StartSweep(f);

                TextBox err = f.Get<TextBox>("txtFcal_err");
                // Up to 60 s for slot 3 to be listed with the description TBC White.
                Assert.True(await FormHost.Until(() => cals.Items.Cast<clsCalTable>().Any(c => c.Slot == 3 && c.Descr == "TBC White"), 60000), "new table not in the list");
                // Blank lines are removed before counting.
                string[] lines = err.Lines.Where(l => l != "").ToArray();
                Assert.Equal(5, lines.Length);           // confirm sweep: points 2 mm .. 10 mm
                foreach (string l in lines)
                    Assert.InRange(Math.Abs(double.Parse(l.Split(':')[2].Trim().Split(' ')[0])), 0, 0.01);
                // CalTables is indexed here by the slot number 3, although the list entry picked
                // was index 2.
                clsCalTable table = f.Field<clsDMS[]>("dmsA")[0].CalTables[3];
                Assert.Equal(6, table.Pnts.Count);
                // The last point sits at the 10 mm end of the range.
                Assert.InRange(table.Pnts.Last().Distance.ToDbl(clsUOM.E_UOM.mm), 9.99, 10.01);
                f.Press("btnFcalConnect");
                Assert.True(await FormHost.Until(() => apx.getFuncState("FcalConnect_loop") == apx.E_FuncState.off));
            }, 120000);
        }

        [Fact]
        public void ConnectStoppedMidSweep_EndsTheSweepToo()
        {
            FormHost.Run(async f =>
            {
                await StartSweep(f, true);
                // Waits until the status reads cal:1, so Connect is stopped while the sweep is
                // running.
                Assert.True(await FormHost.Until(() => f.Get<TextBox>("txtFcal_status").Text == "cal:1", 30000));
                f.Press("btnFcalConnect");
                Assert.True(await FormHost.Until(() => apx.getFuncState("FcalConnect_loop") == apx.E_FuncState.off));
                // Up to 60 rounds of 500 ms, answering any getTcalReq box, until calmove_ reads
                // off.
                for (int i = 0; i < 60 && apx.getFuncState("calmove_") != apx.E_FuncState.off; i++)
                    await FormHost.AnswerMessageBox("getTcalReq", DialogResult.OK, 500);    // the sensor is no longer read
                Assert.Equal(apx.E_FuncState.off, apx.getFuncState("calmove_"));
            }, 120000);
        }

        [Fact]
        public void NoSensorOnThePort_DmsNotResponding()
        {
            FormHost.Run(async f =>
            {
                // Ports swapped: the sensor list gets the stage and the stage list gets the
                // sensor.
                await Ports(f, "/dev/ttyUSB1", "/dev/ttyUSB0");    // the stage answers no sensor command
                // Started before the press, because the box can open inside the click.
                Task<bool> failed = FormHost.AnswerMessageBox("GetConfig failed");
                f.Press("btnFcalConnect");
                Assert.True(await failed);
                // A second box follows after GetConfig failed.
                Assert.True(await FormHost.AnswerMessageBox("dms not responding"));
                Assert.True(await FormHost.Until(() => apx.getFuncState("FcalConnect_loop") == apx.E_FuncState.off));
            });
        }
    }
}
