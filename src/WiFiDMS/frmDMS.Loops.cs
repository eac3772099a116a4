/*
 * Polling loops for the sensor group held in dmsA, with one teardown helper per loop.
 * WiFiSensor_loop syncs every present sensor on each pass, adds good readings to G_lstHistoryRx,
 * queues tab-separated rows in G_saveDataBuffer and refreshes whichever tab is selected.
 * WiFiFileSave_loop drains that queue to the file in txtSaveDataFile once a second. Each loop
 * keeps running while apx reports its function key as run. Each *End helper shows an optional
 * message, closes links, resets the button, sets that key to off and returns the code it was
 * given, so callers can write `return XEnd(...)`.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace TagState_v1
{
    public partial class frmDMS : Form
    {
        /// <summary>
        /// Holds one static application state value shared by the whole process.
        /// </summary>
        private static class app
        {
            public enum appStateE
            {
                start,
                restart,
                idle,
                connectUSB,
                connectWifi,
                run,
                close,
            }
            public static appStateE state { get; set; }
        }

        /// <summary>
        /// Static, so it works only on the link and button passed in; it clears the function state
        /// under the name of TermLoop.
        /// </summary>
        static bool TermLoopEnd(clsCom com, Button cntr, string msg = "", bool rtn = false)
        {
            if (msg != "") MessageBox.Show(msg);
            com.Close();
            if (cntr != null) X_tagBtn.X_Reset(cntr);
            apx.setFuncState(apx.E_FuncState.off, nameof(TermLoop));
            return rtn;
        }

        /// <summary>
        /// Closes only the first sensor's link; other entries in dmsA are left open.
        /// </summary>
        int WiFiStartEnd(Button cntr, string msg = "", int rtn = -1)
        {
            if (msg != "") MessageBox.Show(msg);
            dmsA[0]?.Com?.Close();
            if (cntr != null) X_tagBtn.X_Reset(cntr);
            apx.setFuncState(apx.E_FuncState.off, strWiFiStart);
            return rtn;
        }

        /// <summary>
        /// Closes no link; it always resets btnWiFiStart and clears the static WifiOn flag.
        /// </summary>
        int WiFiSensorScanEnd(string msg = "", int rtn = -1)
        {
            if (msg != "") MessageBox.Show(msg);
            X_tagBtn.X_Reset(btnWiFiStart);
            clsCom.WifiOn = false;
            apx.setFuncState(apx.E_FuncState.off, nameof(WiFiSensorScan));
            return rtn;
        }

        int FcalConnectEnd(Button cntr, Task<bool> taskCM, string msg = "", int rtn = 0)
        {
            if (msg != "") MessageBox.Show(msg);
            dmsA[0]?.Com?.Close();
            if (cntr != null) X_tagBtn.X_Reset(cntr);
            if (taskCM != null && !taskCM.IsCompleted) apx.setFuncState(apx.E_FuncState.stop, "calmove_");    // a running cal sweep stops at its next point
            apx.setFuncState(apx.E_FuncState.off, nameof(FcalConnect_loop));
            return rtn;
        }

        /// <summary>
        /// Runs in two phases: first every present sensor is stopped in parallel, then each gets
        /// zero optic power pushed with SetConfig. Links close only after both phases finish.
        /// </summary>
        async Task<int> WiFiSensor_loopEnd(Button cntr, string msg = "", int rtn = -1)
        {
            if (msg != "") MessageBox.Show(msg);
            // Slot i matches dmsA[i]; empty slots are filtered out before WhenAll, which does not
            // accept null tasks.
            Task<bool>[] taskA = new Task<bool>[dmsA.Length];
            for (int i = 0; i < dmsA.Length; i++)
            {
                if (dmsA[i] == null) continue;
                taskA[i] = dmsA[i].Stop(true);
            }
            await Task.WhenAll(taskA.Where(task => task != null));
            for (int i = 0; i < dmsA.Length; i++)
            {
                // Clearing the slot means the second WhenAll waits only on SetConfig tasks.
                taskA[i] = null;
                if (dmsA[i] == null) continue;
                // Power is zeroed before SetConfig so the config that gets sent carries the zero.
                dmsA[i].C.opticPwr.ValW = 0;
                taskA[i] = dmsA[i].SetConfig();
            }
            await Task.WhenAll(taskA.Where(task => task != null));
            foreach (clsDMS dms in dmsA) dms?.Com?.Close();
            if (cntr != null) X_tagBtn.X_Reset(cntr);
            apx.setFuncState(apx.E_FuncState.off, strWiFiStart);
            return rtn;
        }

        async Task<int> WiFiStart_loopEnd(Button cntr, string msg = "", int rtn = -1)
        {
            System.Text.StringBuilder sb;
            List<Task<bool>> lstTaskStop;

            // When a message is given, every error queued on each sensor is appended below it and
            // shown in one box.
            if (msg != "")
            {
                sb = new StringBuilder(msg + "\r\n--");
                for (int i = 0; i < dmsA.Count(); i++)
                {
                    if (dmsA[i] == null) continue;
                    while (dmsA[i].ErrorQ.Count > 0)
                    {
                        // A failed dequeue just repeats the Count check, so the queue is still
                        // fully drained.
                        if (dmsA[i].ErrorQ.TryDequeue(out var statErr))
                            sb.Append("\r\n" + statErr.Item1.ToString() + "/" + statErr.ToString());
                    }
                    X_util.X_Clear(dmsA[i].ErrorQ);
                }
                MessageBox.Show(sb.ToString());
            }

            // The stops run in parallel, and links close only after all of them finish.
            lstTaskStop = new List<Task<bool>>();
            foreach (clsDMS dms in dmsA) if (dms != null) lstTaskStop.Add(dms.Stop(false));
            await Task.WhenAll(lstTaskStop);
            foreach (clsDMS dms in dmsA) dms?.Com?.Close();
            if (cntr != null) X_tagBtn.X_Reset(cntr);
            // Re-enables the three connect buttons that the start path disables.
            btnWiFiStart.Enabled = true;
            btnUsbConnect.Enabled = true;
            btnFcalConnect.Enabled = true;
            apx.setFuncState(apx.E_FuncState.off, strWiFiStart);
            return rtn;
        }

        /// <summary>
        /// Never returns. It wakes every second, joins all queued rows and writes them with a
        /// single append. For example, five queued rows become one write of five CRLF-terminated
        /// lines.
        /// </summary>
        async Task<bool> WiFiFileSave_loop()
        {
            System.Text.StringBuilder sb = new StringBuilder();
            while (true)
            {
                await Task.Delay(1000);
                // An empty path unchecks saving on every tick, and WiFiSensor_loop queues rows
                // only while that box is checked.
                if (txtSaveDataFile.Text.Length == 0) {chkSaveData.Checked = false; continue;}

                if(G_saveDataBuffer.Count() > 0)
                {  
                    bool rtn; string str = "";
                    while (G_saveDataBuffer.Count() > 0)
                    {
                        rtn = G_saveDataBuffer.TryDequeue(out str);
                        if (!rtn) {continue;}
                        sb.Append(str + "\r\n");
                        str = null;
                    }
                    try { System.IO.File.AppendAllText(txtSaveDataFile.Text, sb.ToString()); sb.Clear(); }
                    catch (Exception ex) { chkSaveData.Checked = false; MessageBox.Show("save data failed: " + ex.Message); }   //rows stay in sb for the next write
                }
            }
        }

        /// <summary>
        /// Returns 0 once the strWiFiStart state leaves run. A failed read, or a group with no
        /// sensors, ends it through WiFiSensor_loopEnd with -1.
        /// </summary>
        async Task<int> WiFiSensor_loop(Button cntr)
        {
            if (cntr != null) X_tagBtn.X_BackColor(cntr, util.Colors.Green);
            // -1 never equals a combo index, so the first pass on the config tab always rebuilds
            // its controls.
            ConfigChannel = -1;
            cmbConfig_rowSelect.SelectedIndex = 0;

            var qsb = new StringBuilder();
            int loopCnt = 0;
            int saveCnt = 0;
            Stopwatch sw = Stopwatch.StartNew();
            bool IsStandby = false;
            bool firstSave = true;
            X_util.X_Clear(G_saveDataBuffer);
            while (apx.getFuncState(strWiFiStart) == apx.E_FuncState.run)
            {
                X_tagBtn.X_TextFast(lblStatus, $"Read Cnt:{loopCnt++}");
                // In standby, each pass waits 100 ms. Otherwise the pace is set only by the sync
                // calls.
                if (IsStandby) await Task.Delay(100);
                if (X_tagBtn.X_Clicked(btnWifiStandby)) {
                    IsStandby = !IsStandby;
                    if (IsStandby)
                    {
                        // Sensors are stopped one at a time, and only then flagged as standby.
                        foreach (clsDMS dms in dmsA) {if (dms != null) await dms.Stop(true);}
                        foreach (clsDMS dms in dmsA) if (dms != null) dms.Standby = IsStandby;
                        btnWifiSensorStart.BackColor = util.Colors.Blue;
                    }
                    else
                    {
                        foreach (clsDMS dms in dmsA) if (dms != null) dms.Standby = IsStandby;
                        btnWifiSensorStart.BackColor = util.Colors.Green;
                    }
                }

                for (int i = 0; i < dmsA.Length; i++)
                {
                   // G_TaskSyncA shares its index with dmsA and is cleared each pass so a missing
                   // sensor leaves no old task.
                   G_TaskSyncA[i] = null;
                    if (dmsA[i] != null) G_TaskSyncA[i] = dmsA[i].Sync(false, false);
                }
                await Task.WhenAll(G_TaskSyncA.Where(task => task != null));
                bool flgRx = false;
                for (int i = 0; i < dmsA.Length; i++)
                {
                    if (dmsA[i] == null) continue;
                    flgRx = true;
                    // A non-zero Item1 is a failed read; the lowest-index failing sensor ends the
                    // loop and its serial goes in the message. Reading Result here does not block,
                    // because all tasks were awaited above.
                    if (G_TaskSyncA[i].Result.Item1 != 0) return await WiFiSensor_loopEnd(cntr, dmsA[i].C.serial.ToString()+"/sensor read failed");
                }
                // flgRx first means "any sensor present" and is then reused below for "any reading
                // kept".
                if (flgRx == false)     
                {
                    return await WiFiSensor_loopEnd(cntr, "sensor group is null");
                }
                flgRx = false;
                for (int i = 0; i < G_lstHistoryRx.Length; i++)
                {
                    if (dmsA[i] == null) continue;
                    // Only readings with snr of at least 2 and a non-zero distance go into
                    // history; a reading with snr 1 is skipped.
                    if (dmsA[i].Tlast.snr < 2) continue;
                    if (dmsA[i].Tlast.distnC.Scalar == 0.0) continue;
                    G_lstHistoryRx[i].Add(dmsA[i].Tlast);
                    flgRx = true;
                }
                // A row is queued when not in standby and saving is on, and either some reading
                // was kept or the filter option is off.
                if ((!IsStandby)&&chkSaveData.Checked && ((flgRx == true)|| (!chkConfigFilterDataToFile.Checked)))
                {
                    qsb.Clear();
                    // The start time and column header are written once per loop run, as four
                    // groups of seven columns.
                    if (firstSave)
                    {
                        qsb.Append($"Start\t{System.DateTime.Now.ToString()}\r\n");
                        qsb.Append("row\ttare\tangle\tsignal\tsnr\tdistance\ttemperature\t");
                        qsb.Append("row\ttare\tangle\tsignal\tsnr\tdistance\ttemperature\t");
                        qsb.Append("row\ttare\tangle\tsignal\tsnr\tdistance\ttemperature\t");
                        qsb.Append("row\ttare\tangle\tsignal\tsnr\tdistance\ttemperature\r\n");
                        firstSave = false;
                    }
                    for (int i = 0; i < dmsA.Length; i++)
                    {
                        // Each sensor adds its 1-based index and six fields; a missing sensor,
                        // zero snr or zero distance adds six tabs instead, so the columns stay
                        // aligned. The file test is snr 0, not the history test of snr below 2, so
                        // a reading with snr 1 is saved but not graphed.
                        qsb.Append($"{i+1}\t");
                        bool dataHeaderWrites = true;
                        if (dmsA[i] == null) dataHeaderWrites = false;
                        if (dmsA[i]?.Tlast.snr == 0) dataHeaderWrites = false;
                        if (dmsA[i]?.Tlast.distnC.Scalar == 0.0) dataHeaderWrites = false;
                        if (!dataHeaderWrites)
                        {   qsb.Append($"\t\t\t\t\t\t"); continue;}
                        qsb.Append(X_tagBtn.X_toStr(dmsA[i].Tlast.tareN.ToDbl(clsUOM.E_UOM.mm),8) + "\t");
                        qsb.Append(X_tagBtn.X_toStr(dmsA[i].Tlast.angleX,5) + "\t");
                        qsb.Append(X_tagBtn.X_toStr(dmsA[i].Tlast.signal,8) + "\t");
                        qsb.Append($"{dmsA[i].Tlast.snr}\t");
                        qsb.Append(X_tagBtn.X_toStr(dmsA[i].Tlast.distnC.ToDbl(clsUOM.E_UOM.mm),8) + "\t");
                        qsb.Append(X_tagBtn.X_toStr(dmsA[i].Tlast.temp,3) + "\t");
                    }
                    // The row has no line ending; WiFiFileSave_loop adds "\r\n" when it writes.
                    G_saveDataBuffer.Enqueue(qsb.ToString());
                    chkSaveData.Text = $"Save Data:{++saveCnt}";
                }
                if (tabcMain.SelectedTab == tabConfig)
                {
                    // Controls are rebuilt only when the selected row changes. After that, each
                    // pass copies control values into that sensor and its readings back to the
                    // labels.
                    if (ConfigChannel != cmbConfig_rowSelect.SelectedIndex)
                    {
                        ConfigChannel = cmbConfig_rowSelect.SelectedIndex;
                        G_TtoLbl_Config.setDisplayControls(tabConfig);
                        G_CtoCntr_Config.setConfigControls(tabConfig);
                        G_CtoCntr_Config.init(dmsA[ConfigChannel]);
                        G_chtConfig.DisplayCal(dmsA[ConfigChannel], 0);
                    }
                    G_CtoCntr_Config.cntrToC(dmsA[ConfigChannel]);
                    G_TtoLbl_Config.Ttocntr(dmsA[ConfigChannel]);
                    if(X_tagCmb.X_Changed(cmbConfig_cals))
                        G_chtConfig.DisplayCal(dmsA[ConfigChannel], cmbConfig_cals);
                }
                if (tabcMain.SelectedTab == tabDisplay)
                {
                    // Clicking the all-rows tare label resets every sensor; clicking a row's label
                    // resets only that sensor.
                    bool tareReset = X_tagLbl.X_getLblBtnClicked(lblDisplay_tareN0);
                    for (int i = 0; i < lblDisplay_tareNx.Length; i++)
                    {
                        if(tareReset|| X_tagLbl.X_getLblBtnClicked(lblDisplay_tareNx[i]))
                           	dmsA[i]?.tareReset();
                    }
                    // The display and graph tabs share the stopwatch sw, so at most one of them
                    // redraws in any 200 ms window.
                    if (sw.ElapsedMilliseconds > 200)// This section run every 200mSec.
                    {
                        sw.Restart();
                        tblDisplay.SuspendLayout();
                        for (int i = 0; i < G_TtoLbl_displayx.Length; i++)
                        {
                            G_TtoLbl_displayx[i].Ttocntr(dmsA[i]);
                        }
                        tblDisplay.ResumeLayout();
                    }
                }
                if (tabcMain.SelectedTab == tabGraph)
                {
                    // The labels update on every pass, but the chart is rebuilt only on the 200 ms
                    // tick.
                    for (int i = 0; i < G_TtoLbl_Graphx.Length; i++)
                    {
                        G_TtoLbl_Graphx[i].Ttocntr(dmsA[i]);
                    }
                    if (sw.ElapsedMilliseconds > 200)// This section run every 200mSec.
                    {
                        sw.Restart();
                        for (int r = 0; r < G_serRx.Length; r++)
                        {
                            // Each series is rebuilt from its whole history; a receiver whose box
                            // is unchecked stays empty but is still added.
                            G_serRx[r]?.Points?.Clear();
                            if (chkGraph_Rx[r].Checked)
                            {
                                foreach (var T1 in G_lstHistoryRx[r])
                                    G_serRx[r]?.Points?.AddXY(T1.angleX, T1.tareN.Scalar);
                            }
                        }
                        G_chtCMS.ClearChart(); 
                        for (int r = 0; r < G_serRx.Length; r++)
                            G_chtCMS.AddSeries(G_serRx[r]);
                        // Y is fixed at -10 to 10 in tareN's scalar units, however large the
                        // history values are.
                        G_chtCMS.AxisRange(Xmin: 0, Xmax: 360, Ymin: -10, Ymax: 10);
                        // Range locked to one round, 45 degree gaps
                        chtCMS.ChartAreas[0].AxisX.Interval = 45;
                    }
                }
            }
            return await WiFiSensor_loopEnd(cntr, "", 0);
        }

        /// <summary>
        /// Drives the stage back to 0 mm before closing its link, with the button shown yellow
        /// during the move. It then re-enables the calibration selector and sets localName off.
        /// </summary>
        async Task<bool> CalmoveEnd(Button btn, clsStage stage, string localName, bool calRtn = false)
        {
            X_tagBtn.X_BackColor(btn, util.Colors.Yellow);
            await stage.GotoDist(0, clsUOM.E_UOM.mm);
            X_tagBtn.X_Reset(btn);
            stage?.Com?.Close();
            cmbFcal_cals.Enabled = true;

            apx.setFuncState(apx.E_FuncState.off, localName);
            return calRtn;
        }
    }
}
