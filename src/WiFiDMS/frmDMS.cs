/*
 * Drives up to four WiFi sensor rows and one calibration sensor from a single form. The
 * constructor loads saved settings into the controls, binds per-row label helpers, charts and
 * polar series, then starts COM port discovery and the file-save loop. The scan routine starts a
 * UDP receive queue whose callback refills the list of heard sensors. WiFiStart_loop then matches
 * each row's serial number to a heard sensor, syncs every matched row and hands over to the sensor
 * loop. The F_Cal path reuses dmsA[0] over a COM port, keeps syncing it, and can launch Calmove,
 * which steps a stage to build and check a new cal table. Each long-running routine checks
 * apx.funcState under its own name first and keeps looping only while apx.getFuncState reports run
 * for that name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Forms;
using static TagState_v1.clsStage;

namespace TagState_v1
{
    public partial class frmDMS : Form
    {
        #region fields
        /// <summary>
        /// Rows whose serial number matches no heard sensor stay null, and the loops below skip
        /// null entries.
        /// </summary>
        clsDMS[] dmsA = new clsDMS[4];                          //WiFi rows R1-R4; [0] is also the F_Cal DMS
        /// <summary>
        /// One Sync task per row, or null for a missing row. Results are read back by index after
        /// Task.WhenAll, so each index must match dmsA.
        /// </summary>
        Task<(int er, bool delta)>[] G_TaskSyncA = new Task<(int er, bool delta)>[4];
        string strWiFiStart = nameof(WiFiStart_loop);           //funcState name of the WiFi DMS loop
        int ConfigChannel = -1;                                 //row shown on the Config tab
        clsDMStoControl.clsConfigControl G_CtoCntr_Config = new clsDMStoControl.clsConfigControl();
        clsDMStoControl.clsTtolabel G_TtoLbl_Config = new clsDMStoControl.clsTtolabel();
        /// <summary>
        /// Created fresh on each F_Cal connect and null before the first one.
        /// </summary>
        clsDMStoControl.clsTtolabel G_TtoLbl_Fcal;
        /// <summary>
        /// Index i is bound to the display controls tagged with row number i+1. The graph binders
        /// below follow the same pairing.
        /// </summary>
        clsDMStoControl.clsTtolabel[] G_TtoLbl_displayx = new clsDMStoControl.clsTtolabel[4];
        clsDMStoControl.clsTtolabel[] G_TtoLbl_Graphx = new clsDMStoControl.clsTtolabel[4];
        clsChart G_chtFcal;
        clsChart G_chtConfig;
        clsChart G_chtCMS;
        List<clsT> G_lstHistoryR1 = new List<clsT>();
        List<clsT> G_lstHistoryR2 = new List<clsT>();
        List<clsT> G_lstHistoryR3 = new List<clsT>();
        List<clsT> G_lstHistoryR4 = new List<clsT>();
        /// <summary>
        /// Array view over the four named history lists, built in the constructor. Clearing a named
        /// list also empties the matching array entry, because both refer to the same list.
        /// </summary>
        List<clsT>[] G_lstHistoryRx;
        System.Windows.Forms.DataVisualization.Charting.Series[] G_serRx = new System.Windows.Forms.DataVisualization.Charting.Series[4];
        CheckBox[] chkGraph_Rx;
        Label[] lblDisplay_tareNx;
        /// <summary>
        /// Concurrent queue, so text lines can be added and removed from different threads without
        /// a lock.
        /// </summary>
        System.Collections.Concurrent.ConcurrentQueue<string> G_saveDataBuffer = new System.Collections.Concurrent.ConcurrentQueue<string>();
        #endregion

        public frmDMS()
        {
            InitializeComponent();

            // Must run before the next lines, which copy the loaded values into the controls.
            INI.getINI();
            txtSaveDataFile.Text = INI.Vals.wDMS.saveDataFile;
            chkSaveData.Checked = INI.Vals.wDMS.saveData;
            chkConfigFilterDataToFile.Checked = INI.Vals.wDMS.OutOfRangeDiscard;
            txtWifiSnR1.Text = INI.Vals.wDMS.row1Serial.ToString();
            txtWifiSnR2.Text = INI.Vals.wDMS.row2Serial.ToString();
            txtWifiSnR3.Text = INI.Vals.wDMS.row3Serial.ToString();
            txtWifiSnR4.Text = INI.Vals.wDMS.row4Serial.ToString();

            G_chtFcal = new clsChart(chtFCal);
            G_chtConfig = new clsChart(chtConfig);
            G_chtCMS = new clsChart(chtCMS);
            G_TtoLbl_Config.setDisplayControls(tabConfig);
            G_CtoCntr_Config.setConfigControls(tabConfig);

            // The order of these arrays fixes index 0 as row 1 through index 3 as row 4, the same
            // as dmsA.
            G_lstHistoryRx = new List<clsT>[] { G_lstHistoryR1, G_lstHistoryR2, G_lstHistoryR3, G_lstHistoryR4 };
            chkGraph_Rx = new CheckBox[] { chkGraph_R1, chkGraph_R2, chkGraph_R3, chkGraph_R4 };
            lblDisplay_tareNx = new Label[] { lblDisplay_tareN1, lblDisplay_tareN2, lblDisplay_tareN3, lblDisplay_tareN4 };
            // One colour per row index, so R1 is red and R4 is orange.
            System.Drawing.Color[] serColor = { util.Colors.Red, util.Colors.Blue, util.Colors.Green, System.Drawing.Color.Orange };
            for (int i = 0; i < dmsA.Length; i++)
            {
                G_TtoLbl_displayx[i] = new clsDMStoControl.clsTtolabel();
                G_TtoLbl_displayx[i].setDisplayControls(tblDisplay, (i + 1).ToString());
                G_TtoLbl_Graphx[i] = new clsDMStoControl.clsTtolabel();
                G_TtoLbl_Graphx[i].setDisplayControls(tabGraph, (i + 1).ToString());
                // Each polar series is named after its row, so i = 0 gives "R1".
                G_serRx[i] = clsChart.TemplatePolar("R" + (i + 1), serColor[i]);
                lblDisplay_tareNx[i].X_getTagLbl().BtnAvail = true;   //click for tare reset
            }
            // The extra tare label outside the four-row array gets the same click setting.
            lblDisplay_tareN0.X_getTagLbl().BtnAvail = true;

            ComUtil.AddCmbBox(cmbFcal_com);
            ComUtil.AddCmbBox(cmbFcal_stage);
            // Not awaited, so the constructor continues while COM ports are found.
            ComUtil.FindComsAsync();
            // Called without await from the constructor.
            WiFiFileSave_loop();
        }

        #region WIFI SCan

        /// <summary>
        /// Returns 1 at once when the scan state is already active. Otherwise it starts the UDP
        /// queue with WiFiDataUpdate as its callback and then polls signal strength until the state
        /// leaves run. Both exit paths return -1 through WiFiSensorScanEnd.
        /// </summary>
        async private Task<int> WiFiSensorScan(Button cntr = null)
        {
            if (apx.funcState(nameof(WiFiSensorScan))) return 1;

            X_tagBtn.X_BackColor(btnWiFiStart, util.Colors.Green);
            Task<bool> TaskRtn = clsCom.StartUdpQ(WiFiDataUpdate);
            // Waits at most 10 × 9 ms, about 90 ms, for the WiFi link to report on.
            for (int i = 0; i < 10 && !clsCom.WifiOn; i++) await Task.Delay(9);
            if (!clsCom.WifiOn) return WiFiSensorScanEnd("WiFi loop failed to start", -1);

            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            if (clsCom.NetPack != null) lblStatus2.Text = "rssi:" + clsCom.NetPack.SignalStrength;
            while (true)
            {
                await Task.Delay(100);
                if (apx.getFuncState(nameof(WiFiSensorScan)) != apx.E_FuncState.run) break;
                // Polling every 100 ms means the rssi label refreshes roughly every 2.0–2.1 s.
                if (sw.ElapsedMilliseconds > 2000)
                {
                    int rssi = clsCom.SigStrengthUpdate(clsCom.SSID);
                    lblStatus2.Text = "rssi:" + rssi;
                    sw.Restart();
                }

            }
            return WiFiSensorScanEnd("", -1);
        }

        private void WiFiDataUpdate()
        {   //UI callback of clsCom.StartUdpQ: list the sensors heard
            // The selection is saved because Clear drops it. It is restored only if an equal item
            // is added back.
            object sel = lsbAvail_IP.SelectedItem;
            lsbAvail_IP.Items.Clear();
            foreach (clsCom.clsIPdic ipd in clsCom.dicWiFiRx.Values) lsbAvail_IP.Items.Add(ipd);
            if (sel != null && lsbAvail_IP.Items.Contains(sel)) lsbAvail_IP.SelectedItem = sel;
        }

        async private void btnLoopStart_Click(object sender, EventArgs e)
        {
            await WiFiSensorScan();
        }

        private void txtBroadcast_Click(object sender, EventArgs e)
        {
            // Sends the text to the broadcast address rather than to one sensor.
            clsCom.WifiTx.Enqueue(new Packet(txtBroadcast.Text, clsCom.ipBroadcast));
        }

        private void btnTxIP_Click(object sender, EventArgs e)
        {
            Packet pk = new Packet(txtTxIP.Text, null);
            int indx = lsbAvail_IP.SelectedIndex;
            // With nothing selected, the first listed sensor is used. An empty list shows the
            // message instead of sending.
            if (indx == -1 && lsbAvail_IP.Items.Count > 0) indx = 0;
            if (indx >= 0) pk.IP = ((clsCom.clsIPdic)lsbAvail_IP.Items[indx]).IP;
            else
            {
                MessageBox.Show("no remote IP known");
                return;
            }
            clsCom.WifiTx.Enqueue(pk);
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            txtFcTerm.Text = "";
        }
        /// <summary>
        /// Lists each access point found as SSID/BSSID/strength in txtAPscan. Its state is set back
        /// to off directly at the end.
        /// </summary>
        async private void btnComWiFiAPscan_Click(object sender, EventArgs e)
        {
            if (apx.funcState(nameof(btnComWiFiAPscan_Click))) return;

            X_tagBtn.X_BackColor(btnComWiFiAPscan, util.Colors.Yellow);
            List<ComUtil.rtnWfiNet> lstWiFi = await ComUtil.WiFiAPscanAsync(true);
            txtFcTerm.AppendText("\r\n");
            foreach (var nm in lstWiFi)
            {
                txtAPscan.AppendText(nm.SSID + "/" + nm.BSSID + "/" + nm.SigStrengh + "\r\n");
            }
            X_tagBtn.X_Reset(btnComWiFiAPscan);
            apx.setFuncState(apx.E_FuncState.off, nameof(btnComWiFiAPscan_Click));
        }
        #endregion  

        #region WifiAsSensor

        /// <summary>
        /// Builds one WiFi DMS per row from its serial box and drops rows with no matching sensor.
        /// It syncs all remaining rows at the same time and stops with -1 if none match or any sync
        /// fails. Otherwise it returns whatever WiFiSensor_loop returns. The three connect buttons
        /// are disabled here before any exit path.
        /// </summary>
        async private Task<int> WiFiStart_loop(Button cntr = null, bool wifi_Usb = true)  
        {
            if (apx.funcState(strWiFiStart)) return 1;
            if (cntr != null) X_tagBtn.X_BackColor(cntr, util.Colors.Yellow);
            btnWiFiStart.Enabled = false;
            btnUsbConnect.Enabled = false;
            btnFcalConnect.Enabled = false;

            if (!clsCom.WifiOn) return await WiFiStart_loopEnd(cntr, "WiFi Scan not running", -1);

            TextBox[] txtWifiSnRxA = { txtWifiSnR1, txtWifiSnR2, txtWifiSnR3, txtWifiSnR4 };
            // dmsA.Count() is 4, so every row is rebuilt on each start and earlier DMS objects are
            // replaced.
            for (int i = 0; i < dmsA.Count(); i++) 
            {
                dmsA[i] = new clsDMS();
                dmsA[i].MsgBoxError = false;
                dmsA[i].Com = new clsCom();
                dmsA[i].Com.Connect.comType = ComUtil.eComTypes.WIFI;
                dmsA[i].Com.Connect.IPdicVal = clsCom.SerialToIPdic(txtWifiSnRxA[i].X_toInt());
                // A null result means the serial has not been heard by the scan, so the row is
                // removed from use.
                if (dmsA[i].Com.Connect.IPdicVal == null) dmsA[i] = null;
            }

            bool allNull = true;
            foreach (clsDMS e in dmsA) { if (e != null) allNull = false; }
            if(allNull) return await WiFiStart_loopEnd(cntr, "no WiFi sensors found", -1);

            // Each Sync starts before any is awaited, so the rows initialise in parallel.
            for (int i = 0; i < dmsA.Count(); i++) //init all dms modules
            {
                G_TaskSyncA[i] = null; 
                if(dmsA[i] != null) G_TaskSyncA[i] = dmsA[i].Sync(false);
            }
            // Null tasks are filtered out because Task.WhenAll cannot take a null entry.
            await Task.WhenAll(G_TaskSyncA.Where(task => task != null)); 

            cmbConfig_rowSelect.Items.Clear(); 
            X_tagCmb.X_getTagCmb(cmbConfig_rowSelect);
            for (int i = 0; i < dmsA.Count(); i++) //check that all modules are connected
            {
                // An entry is added for every index, null rows included, so the combo index always
                // equals the dmsA index. Index 0 shows "row 0".
                cmbConfig_rowSelect.Items.Add("row " + i);
                if (dmsA[i] == null) { continue; }
                // Reading Result does not block here, because every task finished in the WhenAll
                // above.
                if (G_TaskSyncA[i].Result.er != 0) return await WiFiStart_loopEnd(cntr, "Module connect failed (init)", -1);
            }
            cmbConfig_rowSelect.SelectedIndex = 0;

            // This is always 0 just after the line above, so config controls start on dmsA[0].
            int conCh = cmbConfig_rowSelect.SelectedIndex;
            G_CtoCntr_Config.init(dmsA[conCh]);

            int loopRtn = await WiFiSensor_loop(cntr);

            return await WiFiStart_loopEnd(cntr, "", loopRtn);
        }

        async private void btnWifiDMStest_Click(object sender, EventArgs e)
        {
            await WiFiStart_loop(btnWifiSensorStart, true);
        }
        #endregion

        private void btnSaveDefaults_Click(object sender, EventArgs e)
        {
            setDefaults();
        }

        /// <summary>
        /// Mirrors the constructor: control values go back into INI.Vals, then setINI writes them
        /// out.
        /// </summary>
        private void setDefaults()
        {
            INI.Vals.wDMS.saveDataFile = txtSaveDataFile.Text;
            INI.Vals.wDMS.saveData = chkSaveData.Checked;
            INI.Vals.wDMS.OutOfRangeDiscard = chkConfigFilterDataToFile.Checked;
            INI.Vals.wDMS.row1Serial = txtWifiSnR1.X_toInt();
            INI.Vals.wDMS.row2Serial = txtWifiSnR2.X_toInt();
            INI.Vals.wDMS.row3Serial = txtWifiSnR3.X_toInt();
            INI.Vals.wDMS.row4Serial = txtWifiSnR4.X_toInt();
            INI.setINI();
        }

        async private void btnFcConnect_Click(object sender, EventArgs e)
        {
            await TermLoop(btnFcConnect);
        }

        /// <summary>
        /// Opens the selected sensor, or the first listed one, and prints each received packet
        /// until the TermLoop state leaves run. Returns true at once if the state is already
        /// active.
        /// </summary>
        async private Task<bool> TermLoop(Button cntr)
        {   //terminal: show what the selected sensor sends in txtFcTerm
            clsCom com = new clsCom();
            if (apx.funcState(nameof(TermLoop))) return true;
            X_tagBtn.X_BackColor(cntr, util.Colors.Green);
            com.Connect.comType = ComUtil.eComTypes.WIFI;
            int indx = lsbAvail_IP.SelectedIndex;
            if (indx == -1 && lsbAvail_IP.Items.Count > 0) indx = 0;
            if (indx < 0) return TermLoopEnd(com, cntr, "no remote IP known");
            com.Connect.IPdicVal = (clsCom.clsIPdic)lsbAvail_IP.Items[indx];
            if (!com.Open()) return TermLoopEnd(com, cntr);
            while (apx.getFuncState(nameof(TermLoop)) == apx.E_FuncState.run)
            {
                // The 100 ms timeout lets the loop re-check its state even when nothing arrives. A
                // null packet is skipped.
                Packet pk = await X_util.X_dqTimed(com.Connect.IPdicVal.WiFiRxQ, 100);
                if (pk != null) txtFcTerm.AppendText(pk.Str.Trim() + "\r\n");
            }
            return TermLoopEnd(com, cntr, "", true);
        }

        private void tabWiFi_Click(object sender, EventArgs e)
        {

        }



        /// <summary>
        /// Replaces dmsA[0] with a COM-port DMS, so it shares the slot that WiFi row 1 uses. On a
        /// failed sync it ends with code 1 before the loop and 2 inside it. A normal stop returns
        /// 0.
        /// </summary>
        async Task<int> FcalConnect_loop(Button cntr = null)
        {
            if (apx.funcState(nameof(FcalConnect_loop))) return 1;
            if (cntr != null) X_tagBtn.X_BackColor(cntr, util.Colors.Yellow);
            X_tagBtn.X_Reset(btnFcal_test);

            Task<bool> TaskCM = null;

            dmsA[0] = new clsDMS(cmbFcal_com);
            var dmsRtn = await dmsA[0].Sync(false);
            if (dmsRtn.er != 0) return FcalConnectEnd(cntr, TaskCM, "dms not responding", 1);

            G_TtoLbl_Fcal = new clsDMStoControl.clsTtolabel();
            G_TtoLbl_Fcal.setDisplayControls(tabF_Cal, "");

            clsDMStoControl.clsConfigControl CtoCntr = new clsDMStoControl.clsConfigControl();
            // The empty suffix binds these helpers to the single set of controls on the F_Cal tab.
            CtoCntr.setConfigControls(tabF_Cal, "");
            CtoCntr.init(dmsA[0]);

            G_chtFcal.DisplayCal(dmsA[0], cmbFcal_cals);

            if (cntr != null) X_tagBtn.X_BackColor(cntr, util.Colors.Green);

            int cnt = 0;
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();

            while (true)
            {
                if (X_tagBtn.X_Clicked(btnFcal_test))
                {
                    // Calmove is started without await, so syncing and display updates keep
                    // running during a calibration. Its task is kept for FcalConnectEnd.
                    TaskCM = Calmove(btnFcal_test);
                }

                cnt++;
                // Loop rate in passes per second. For example, 50 passes in 2.5 s gives 20.
                double ss = cnt / sw.Elapsed.TotalSeconds;
                X_tagBtn.X_TextFast(lblStatus,(cnt + ":" + ss));

                // Control values are pushed into the DMS before each Sync, and a reported delta
                // reloads the controls from it afterwards.
                CtoCntr.cntrToC(dmsA[0]);
             
                dmsRtn = await dmsA[0].Sync(false);
                if (dmsRtn.er != 0) return FcalConnectEnd(cntr, TaskCM, "dms not responding", 2);

                if (dmsRtn.delta)
                {
                    CtoCntr.init(dmsA[0]);
                }

                if (X_tagCmb.X_Changed(cmbFcal_cals))
                {
                    G_chtFcal.DisplayCal(dmsA[0], cmbFcal_cals);
                    // Resets the chart axis to 0–20 each time a different cal is chosen.
                    G_chtFcal.AxisRange(0, 20d);
                }

                G_TtoLbl_Fcal.Ttocntr(dmsA[0]);

                if (apx.getFuncState(nameof(FcalConnect_loop)) != apx.E_FuncState.run) break;
            }
            return FcalConnectEnd(cntr, TaskCM, "", 0);
        }

        /// <summary>
        /// Returns false at once if it is already running. Pass one steps the stage through
        /// CalDistL and pairs each reading with the stage's measured distance to build CalNew. Pass
        /// two revisits the points from index 1, converts the signals through CalNew and logs the
        /// error at each point. sendNewCal is set only when both passes finish. Every early exit
        /// goes through CalmoveEnd with false.
        /// </summary>
        async Task<bool> Calmove(Button btn)
        {
            string localName = "calmove_";
            if (apx.funcState(localName)) return false;

            clsStage stage = new clsStage();
            X_tagBtn.X_BackColor(btn, util.Colors.Green);
            cmbFcal_cals.Enabled = false;

            if (!await stage.Init(cmbFcal_stage, clsStage.E_stageType.AIR)) return await CalmoveEnd(btn, stage, localName, false);

            // Builds the target distances from the DMS unit and the range and point-count boxes.
            // The last element is the far end used for the trial move below.
            dmsA[0].CalDistL = util.calArrayUOM(dmsA[0].C.uom.Val, 0, txtFcal_Range.X_toDbl("range error", 1d, 0.1, 100d), txtFcal_Pnts.X_toInt("pnt cnt error", 51));
            // Both per-run lists start empty so results from an earlier run are not mixed in.
            dmsA[0].CalConfirmErrL = new List<clsUOM.DistUOM>();

            await stage.Home();
            var rtnMP = MessageBox.Show("Move to end point", "", MessageBoxButtons.YesNo);
            if (rtnMP == DialogResult.Yes)
            {
                // Moves to the far end and back only if the user agrees, as a check of the full
                // travel before calibrating.
                clsUOM.DistUOM endPnt = dmsA[0].CalDistL[dmsA[0].CalDistL.Count - 1];

                await stage.GotoDist(endPnt);
                await stage.Home();
            }

            var rtnSC = MessageBox.Show("Start Cal", "", MessageBoxButtons.OKCancel);
            if (rtnSC == DialogResult.Cancel) return await CalmoveEnd(btn, stage, localName, false);

            clsChart calCht = new clsChart(chtFCal, clsChart.E_ContextMenu.none);

            List<clsT> calL = new List<clsT>();
            clsCalTable selCal = (clsCalTable)cmbFcal_cals.SelectedItem;
            // The new table takes the slot of the cal selected in the combo.
            int newCalSlot = selCal.Slot;
            for (int pnt = 0; pnt < dmsA[0].CalDistL.Count; pnt++)
            {
                if (apx.getFuncState(localName) != apx.E_FuncState.run) return await CalmoveEnd(btn, stage, localName, false);

                await stage.GotoDist(dmsA[0].CalDistL[pnt]);
                // The settle time box is in seconds. For example, 0.5 waits 500 ms; the cast
                // truncates, so 0.0015 becomes 1 ms.
                await Task.Delay((int)(txtFcal_delay.X_toDbl() * 1000));

                // Handshake: setting getTcal asks for a reading, and the wait ends when it is
                // cleared, at most 99 × 10 ms ≈ 0.99 s. This is repeated four times, and only the
                // reading after the fourth is kept.
                dmsA[0].getTcal = true; //wait for req response
                for (int i = 0; i < 99 && dmsA[0].getTcal; i++) 
                    await Task.Delay(10);
                // A timeout only shows a message. The step still goes on to read Tcal.
                if (dmsA[0].getTcal) MessageBox.Show("getTcalReq: false");

                dmsA[0].getTcal = true; //wait for req response
                for (int i = 0; i < 99 && dmsA[0].getTcal; i++) 
                    await Task.Delay(10);
                if (dmsA[0].getTcal) MessageBox.Show("getTcalReq: false");

                dmsA[0].getTcal = true; //wait for req response
                for (int i = 0; i < 99 && dmsA[0].getTcal; i++) 
                    await Task.Delay(10);
                if (dmsA[0].getTcal) MessageBox.Show("getTcalReq: false");

                dmsA[0].getTcal = true;
                for (int i = 0; i < 99 && dmsA[0].getTcal; i++) 
                    await Task.Delay(10);
                if (dmsA[0].getTcal) MessageBox.Show("getTcalReq: false");

                clsT t = dmsA[0].Tcal;

                // The stage's read-back distance is stored rather than the commanded one, so the
                // table reflects where the stage actually stopped.
                clsUOM.DistUOM c = await stage.ReadDist();
                t.calDist = c;
                calL.Add(t);

                txtFcal_status.Text = "cal:" + pnt;
                txtFcal_sigSave.Text = dmsA[0].CalDistL[pnt].ToString() + " : " + t.signal + " : " + t.snr;

                // Rebuilt after every point so the chart shows the table growing. The rebuild
                // after the loop uses the complete list.
                dmsA[0].CalNew = clsCalTable.TlistToCal(calL, newCalSlot, txtFcal_Descr.Text, 100);
                G_chtFcal.DisplayCal(dmsA[0].CalNew);
            }

            dmsA[0].CalNew = clsCalTable.TlistToCal(calL, newCalSlot, txtFcal_Descr.Text, 100);
            calL.Clear();
            dmsA[0].CalConfirmL.Clear();
            txtFcal_err.Clear();
            // Starts at index 1, so the first cal point is not confirmed.
            for (int pnt = 1; pnt < dmsA[0].CalDistL.Count; pnt++)
            {
                if (apx.getFuncState(localName) != apx.E_FuncState.run) return await CalmoveEnd(btn, stage, localName, false);

                await stage.GotoDist(dmsA[0].CalDistL[pnt]);

                await Task.Delay((int)(txtFcal_delay.X_toDbl() * 1000));


                dmsA[0].getTcal = true; //wait for req response
                for (int i = 0; i < 99 && dmsA[0].getTcal; i++) await Task.Delay(10);
                if (dmsA[0].getTcal) MessageBox.Show("getTcalReq: false");

                dmsA[0].getTcal = true; //wait for req response
                for (int i = 0; i < 99 && dmsA[0].getTcal; i++) await Task.Delay(10);
                if (dmsA[0].getTcal) MessageBox.Show("getTcalReq: false");

                dmsA[0].getTcal = true; //wait for req response
                for (int i = 0; i < 99 && dmsA[0].getTcal; i++) await Task.Delay(10);
                if (dmsA[0].getTcal) MessageBox.Show("getTcalReq: false");

                dmsA[0].getTcal = true; //wait for req response
                for (int i = 0; i < 99 && dmsA[0].getTcal; i++) await Task.Delay(10);
                if (dmsA[0].getTcal) MessageBox.Show("getTcalReq: false");

                clsT t = dmsA[0].Tcal;
                // Fills in the distance for t from its signal using the just-built CalNew, which
                // distnC then holds.
                dmsA[0].sigToDist(ref t, dmsA[0].CalNew);

                clsUOM.DistUOM stageDist = await stage.ReadDist();
                // Positive when the stage is further than the sensor reports. For example, 5.000
                // mm on the stage against 4.998 mm from the sensor gives 0.002 mm.
                var err = stageDist - t.distnC;
                txtFcal_err.AppendText(stageDist.ToStr(clsUOM.E_UOM.mm, 8) + " : " + t.distnC.ToStr(clsUOM.E_UOM.mm, 8) + " : " + err.ToStr(clsUOM.E_UOM.mm, 8) + "\r\n");

                dmsA[0].CalConfirmL.Add(t);

                txtFcal_status.Text = "cal:" + pnt;
                txtFcal_sigSave.Text = dmsA[0].CalDistL[pnt].ToString() + " : " + t.signal + " : " + t.snr;
                G_chtFcal.DisplayConfirm(dmsA[0]);
            }
            // Set only here, after both passes complete without the state leaving run.
            dmsA[0].sendNewCal = true;
            return await CalmoveEnd(btn, stage, localName, true);
        }




        async private void btnFcalConnect_Click(object sender, EventArgs e)
        {

            await FcalConnect_loop(btnFcalConnect);

        }



        private void btnGraph_clear_Click(object sender, EventArgs e)
        {
            // These are the same lists held in G_lstHistoryRx, so the array view is cleared too.
            G_lstHistoryR1.Clear();
            G_lstHistoryR2.Clear();
            G_lstHistoryR3.Clear();
            G_lstHistoryR4.Clear();

        }

        /// <summary>
        /// Picks or names a data file and creates it empty if it does not exist. Only the text box
        /// changes here; setDefaults stores the path.
        /// </summary>
        private void label42_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            // Set the title and filter for the dialog
            saveFileDialog.Title = "Open or create a file";
            saveFileDialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
            saveFileDialog.OverwritePrompt = false; // Don't overwrite if the file exists

            // Show the dialog and check the result
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                string filePath = saveFileDialog.FileName;
                txtSaveDataFile.Text = filePath;

                System.Diagnostics.Debug.WriteLine("File selected or created: " + filePath);

                // Check if the file exists, if not, create it
                if (!File.Exists(filePath))
                {
                    File.WriteAllText(filePath, ""); // Create an empty file
                    System.Diagnostics.Debug.WriteLine("New file created.");
                }
            }

        }

        /// <summary>
        /// Resets every menu button and highlights the pressed one. Buttons 0–3 open the tab with
        /// the matching name, and button 4 asks before exiting the application.
        /// </summary>
        private void btnMain_Menu_Click(object sender, EventArgs e)
        {
            bool exit = false;
            Button press = (Button)sender;
            Button[] btnMenu = { btnMain_Connect, btnMain_Display, btnMain_Graph, btnMain_Admin, btnMain_Exit };
            for (int i = 0; i < btnMenu.Length; i++)
            {
                X_tagBtn.X_Reset(btnMenu[i]);
                if (btnMenu[i] == press)
                {
                    btnMenu[i].BackColor = util.Colors.Green;
                    if (i == 0) X_tagTab.X_findPageIndex(tabcMain, "WiFi", true);
                    if (i == 1) X_tagTab.X_findPageIndex(tabcMain, "Display", true);
                    if (i == 2) X_tagTab.X_findPageIndex(tabcMain, "Graph", true);
                    if (i == 3) X_tagTab.X_findPageIndex(tabcMain, "Config", true);
                    if (i == 4) exit = true;
                }
            }
            if (exit)
            {
                DialogResult rt = MessageBox.Show("Exit WiFi CMS Control?", "Exit", MessageBoxButtons.OKCancel);
                if (rt == DialogResult.OK) Application.Exit();
            }
        }

        private void btnConfig_deskTopMode_Click(object sender, EventArgs e)
        {
            // Each click flips the main table between shown and hidden.
            tblMain.Visible = !tblMain.Visible;
        }

        private void btnFcal_DA_Click(object sender, EventArgs e)
        {
            txtFcal_Descr.Text = "Diffuse Aluminum";
        }

        private void btnFcal_TW_Click(object sender, EventArgs e)
        {
            txtFcal_Descr.Text = "TBC White";
        }

        private void btnFcTerm0_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Disposes the designer-created components only when called with disposing true, then
        /// hands off to the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
