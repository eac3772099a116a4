/*
 * Drives a measuring device through text command lines, using the transmit and receive queues of a
 * communication object. writeCLI sends one command and waits for a reply whose first token echoes
 * that command. GetConfig parses label/value pairs into Rd (read/write settings) and Ro (read-only
 * values), then copies Rd into Wr. SetConfig sends only the fields where Wr differs from Rd and
 * then calls GetConfig again, so GetConfig must succeed before SetConfig will run. GetCals reads
 * every calibration table into CalTables, and SetCal uploads CalNew point by point. GetTarget
 * reads one measurement and turns its signal into near and far distances by linear interpolation
 * over the active table, and DMSsynchronize runs all of these steps in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

using System.Timers;
using System.Collections.Concurrent;
using TagState_v1;

namespace TagState_v1
{
    /// <summary>
    /// Rd holds the settings last parsed from the device, Wr holds the settings the caller wants,
    /// and Ro holds the read-only limits and identity; these three, CalTables and target are shared
    /// by every method below.
    /// </summary>
    public class clsDMS_old
    {
        /// <summary>
        /// Indexed by calibration slot minus one, so slot 1 is at index 0. GetCals replaces the
        /// whole array with one sized to Ro.calTableMax, and GetDistance reads the entry for
        /// Rd.calTable.
        /// </summary>
        public CalTable[] CalTables;
        /// <summary>
        /// Desired settings; SetConfig compares them with Rd field by field and sends the fields
        /// that differ.
        /// </summary>
        public DMSrw Wr;
        /// <summary>
        /// Settings as last parsed by GetConfig; SetCal also sets calTable to 0 when the device's
        /// final reply cannot be parsed.
        /// </summary>
        public DMSrw Rd;
        public DMSro Ro;
        /// <summary>
        /// Latest reading; GetTarget replaces it with a new object rather than updating it in
        /// place.
        /// </summary>
        public Target target;
        /// <summary>
        /// Each public step sets DMSstate when it starts and does not reset it afterwards, so the
        /// value names the last step entered, not whether that step finished.
        /// </summary>
        public enum E_DMSstate {off, opening, getConfig, setConfig, getCal, setCal, getTarget, streamStart, stream, streamStop, closing, CLIdetect, bpsChange}
        public E_DMSstate DMSstate { get; set; } = E_DMSstate.off;
        /// <summary>
        /// When true, writeCLI shows a message box if the second attempt gets no reply.
        /// </summary>
        public static bool debugMessage { get; set; } = false;
        /// <summary>
        /// Table waiting to be uploaded by SetCal; null means there is nothing to upload. SetCal
        /// does not set it back to null, so DMSsynchronize uploads it again on each call until the
        /// caller clears it.
        /// </summary>
        public CalTable CalNew = null;

        /// <summary>
        /// Subtracted from the near distance in GetDistance to give nearTare; farTarePos does the
        /// same for far.
        /// </summary>
        public clsUOM.DistUOM  nearTarePos = new clsUOM.DistUOM();
        public clsUOM.DistUOM  farTarePos = new clsUOM.DistUOM();
        /// <summary>
        /// GetCals sets this true on success and SetCal clears it, so DMSsynchronize reloads the
        /// tables after an upload.
        /// </summary>
        public bool calsInitialized = false;
        /// <summary>
        /// Set only by a GetConfig call that finishes without a parse error; SetConfig refuses to
        /// run until it is true.
        /// </summary>
        public bool configInitialized = false;
        public clsCom Com { get; set; }
        /// <summary>
        /// Starts with 24 empty (null) slots, which matches Ro.calTableMax's default, and a default
        /// connection; GetCals resizes the array to the device's own count.
        /// </summary>
        public clsDMS_old()
        {
            Com = new clsCom();
            CalTables = new CalTable[24];
            Wr = new DMSrw();
            Rd = new DMSrw();
            Ro = new DMSro();
            target = new Target();
            calsInitialized = false;
            configInitialized = false;
        }
        /// <summary>
        /// Runs the parameterless constructor first, then replaces its default connection with one
        /// built from the combo box.
        /// </summary>
        public clsDMS_old(ComboBox cmb) : this()
        {
            Com = new clsCom(cmb, false);
        }
        /// <summary>
        /// Same as the combo box form, but builds the connection from a connection object.
        /// </summary>
        public clsDMS_old(clsComConnect comcon) : this()
        {
            Com = new clsCom(comcon, false);
        }

        /// <summary>
        /// Builds the expected echo token from the command's first word without its slash, sends
        /// the command, and waits for a reply whose first token matches, trying twice. An empty
        /// cmd, or multiLine, sends nothing and only reads the next queued reply, which lets
        /// GetCals and SetCal collect replies to text they have already sent.
        /// </summary>
        public async Task<writeCLIrtn> writeCLI(string cmd, bool multiLine = false)
        {
            /* first check the command is a valid command.  It is possible if in
             * module mode that the DMS is in calibration (module) mode vs trajectory mode.
             * if cmd == ""  then only get a dequey and no transmission */

            string cmdRtn = cmd;
            // A reply that does not echo the command starts a second round, which resends the
            // command before it reads again.
            int attempts = 2;
            writeCLIrtn rtn = new writeCLIrtn(false);
            // Example: "/setConfig avg 4" becomes "/setConfig" here and then "setConfig" after the
            // slash is removed.
            if (cmdRtn.Contains(" ")) cmdRtn = cmdRtn.Split(' ')[0];
            if (cmdRtn.StartsWith("/")) cmdRtn = cmdRtn.Substring(1);

            for (int i = 0; i < attempts; i++) /* repeats on returned error last int =  0 */
            {
                // With multiLine the command text is never sent; it is used only for the echo
                // compare, as in GetCals and SetCal.
                if (cmd != "" && !multiLine)
                {
                    Com.qTX.Enqueue(cmd);
                    Debug.WriteLine("cmd sent:" + cmd);
                }
                // Timed read of one reply from the receive queue, with 1000 as the limit.
                string strCli = await X_util.X_dqTimed(Com.qRX, 1000);
                // Only the second round treats an empty reply as a failure; an empty reply on the
                // first round goes on to the token compare.
                if (i > 0)
                {
                    if (strCli.Length == 0)
                    {
                        if (debugMessage) MessageBox.Show("no data returned:" + cmd + ":multiline:" + multiLine.ToString());
                        // This return carries Err true with lstCLI left null, so callers must
                        // check Err before reading tokens.
                        return new writeCLIrtn(true);
                    }
                }
                rtn.lstCLI = strCli.lineSplit();
                // An empty command accepts whatever reply arrives, so callers such as SetCal check
                // the tokens themselves.
                if (cmd == "") return rtn;
                if (rtn.lstCLI[0] == cmdRtn) return rtn;
                // An "idn?" query is answered with the token "idn", which the plain echo compare
                // would reject.
                if (rtn.lstCLI[0] == "idn" && cmdRtn == "idn?") return rtn;
                Debug.WriteLine("writeCLI second attemp:" + rtn.lstCLI[0]);
            }
            // Both rounds failed to match; the tokens of the last reply are still returned for
            // inspection.
            rtn.Err = true;
            return rtn;
        }

        /// <summary>
        /// Linear interpolation from distance to signal. It scans the segments in order and uses
        /// the first one whose distance range contains dist, returning 0 if the table is invalid or
        /// no segment holds the distance. Example: points (10 mm, 100) and (20 mm, 300) with dist
        /// 15 mm give 100 + 5 * 200 / 10 = 200.
        /// </summary>
        public double distToSig(clsUOM.DistUOM dist, CalTable calTable)
        {
            var Pnts = calTable.Pnts;
            // Checks the slot against a fixed upper bound of 24 and shows message boxes for
            // invalid tables.
            if (!calTable.ValidData(24, true)) return 0;
            double rtn = 0;
            for (int i = 0; i < (Pnts.Length - 1); i++)
            {
                if (dist.ToDbl(clsUOM.E_UOM.mm).InRange(Pnts[i].Distance.ToDbl(clsUOM.E_UOM.mm), Pnts[i + 1].Distance.ToDbl(clsUOM.E_UOM.mm)))
                {
                    rtn = Pnts[i].signal + ((dist - Pnts[i].Distance).ToDbl(clsUOM.E_UOM.mm) *
                        (Pnts[i + 1].signal - Pnts[i].signal)) /
                        (Pnts[i + 1].Distance - Pnts[i].Distance).ToDbl(clsUOM.E_UOM.mm);
                    break;
                }
            }
            return rtn;
        }
        /// <summary>
        /// Inverse of distToSig. Rising-signal segments produce near and falling-signal segments
        /// produce far, and every segment containing the signal is visited from last to first, so
        /// the lowest matching segment of each direction wins. Example: points (0 mm, 0), (10 mm,
        /// 100), (20 mm, 50) with signal 75 give far = 10 + (75 - 100) * 10 / (50 - 100) = 15 and
        /// near = 0 + 75 * 10 / 100 = 7.5. All results are in mm.
        /// </summary>
        public Target sigToDist(Target target, CalTable calTable)
        {
            target.near.Set(0, clsUOM.E_UOM.mm);
            target.far.Set(0, clsUOM.E_UOM.mm);
            target.nearTare.Set(0, clsUOM.E_UOM.mm);
            target.farTare.Set(0, clsUOM.E_UOM.mm);
            var Pnts = calTable.Pnts;
            // A missing table, or one with fewer than three points, leaves all four distances at
            // zero.
            if (Pnts == null) return target;
            if (Pnts.Length < 3) return target;
            for (int i = Pnts.Length - 2; i >= 0; i--)
            {
                if (target.signal.InRange(Pnts[i].signal, Pnts[i + 1].signal))
                {
                    if (Pnts[i].signal < Pnts[i + 1].signal)
                    {
                        target.near.Scalar = Pnts[i].Distance.ToDbl(clsUOM.E_UOM.mm) + ((target.signal - Pnts[i].signal) * (Pnts[i + 1].Distance - Pnts[i].Distance).ToDbl(clsUOM.E_UOM.mm) / (Pnts[i + 1].signal - Pnts[i].signal));
                    }
                    else
                    {
                        target.far.Scalar = Pnts[i].Distance.ToDbl(clsUOM.E_UOM.mm) + ((target.signal - Pnts[i].signal) * (Pnts[i + 1].Distance - Pnts[i].Distance).ToDbl(clsUOM.E_UOM.mm) / (Pnts[i + 1].signal - Pnts[i].signal));
                    }
                }
            }
            return target;
        }
        /// <summary>
        /// Fills near, far and both tare values of t from its signal. It returns false, leaving t
        /// untouched, when no cal is given and Rd.calTable is 0 or names an empty slot.
        /// </summary>
        public bool GetDistance(ref Target t, CalTable cal = null)
        {
            /* in all cases the calTable is the active cal table on the device.
             * if a null is passed this function assumes that the device is in
             * the active target aquisition mode; ie. keep looping using trajctory data only
             * if the value is given it is assumed that the device is in calibration mode (module)
             */

            if (cal == null)
            {
                // Rd.calTable is a 1-based slot, and 0 means no active table.
                if (Rd.calTable == 0) return false;
                if (CalTables[Rd.calTable - 1] == null) return false;
                cal = CalTables[Rd.calTable - 1];
            }
            t = sigToDist(t, cal);
            // Any result below zero, above 999999 or not a number is forced to 0; the same rule
            // applies to far on the next line.
            if ((t.near < 0) || (t.near > 999999) || (Double.IsNaN(t.near.Scalar))) t.near.Scalar = 0;
            if ((t.far < 0) || (t.far > 999999) || (Double.IsNaN(t.far.Scalar))) t.far.Scalar = 0;
            // Tare values are the computed distance minus the tare position stored on this object.
            t.nearTare = t.near - nearTarePos;
            t.farTare = t.far - farTarePos;
            return true;
        }

        /// <summary>
        /// Sends "/T" and parses the reply according to Rd.Tformat, so GetConfig must have read
        /// Tformat first. It then converts the signal to distances and replaces target.
        /// </summary>
        public async Task<bool> GetTarget()
        {
            DMSstate = E_DMSstate.getTarget;
            target.timeStamp = DateTime.Now;
            // Starts from a copy of the previous reading, so fields the reply leaves out keep
            // their old values.
            Target t = new Target(target);
            //                 0       1         2       3       4         5       6        7       8       9
            // pre-RC firmware: command returns:  signal  snr     distN     distF  temp
            // RCT firmware:    command returns:  signal  snr     distN     distF
            writeCLIrtn cli = await writeCLI("/T");
            if (cli.Err) return false;
            // num and den are held here until RCDcode decides which of adj and ran receives each
            // one.
            uint tempNum = 0; uint tempDen = 0;

            /* Tformat is a binary switch field: bit 0x01 reports all parameters by label,
             * otherwise each set bit adds its field to the target output in order */
            if ((Rd.Tformat & 0x01) != 0) /* all parameters */
            {
                // Label/value mode: the i++ inside the switch plus the loop's own i++ steps two
                // tokens at a time. Example: tokens "T signal 1.5 snr 40" read "signal" at 1 with
                // its value at 2, then "snr" at 3 with its value at 4.
                for (int i = 1; i < cli.lstCLI.Count; i++)
                {
                    switch (cli.lstCLI[i++])
                    {
                        case "signal":
                            if (!double.TryParse(cli.lstCLI[i], out t.signal)) t.signal = 0; break;
                        case "snr":
                            if (!uint.TryParse(cli.lstCLI[i], out t.snr)) t.snr = 0; break;
                        case "temp":
                            if (!float.TryParse(cli.lstCLI[i], out t.tempBrd)) t.tempBrd = 0; break;
                        case "distN":
                            if (!double.TryParse(cli.lstCLI[i], out t.near.Scalar)) t.near.Scalar = 0; break;
                        case "distF":
                            if (!double.TryParse(cli.lstCLI[i], out t.far.Scalar)) t.far.Scalar = 0; break;
                        case "snrp":
                            if (!double.TryParse(cli.lstCLI[i], out t.snrp)) t.snrp = 0; break;
                        case "num":
                            if (!uint.TryParse(cli.lstCLI[i], out tempNum)) tempNum = 0; break;
                        case "den":
                            if (!uint.TryParse(cli.lstCLI[i], out tempDen)) tempDen = 0; break;
                    }
                }
            }
            else
            {
                // Positional mode: fields come in the fixed order temp, signal, snr, near, far,
                // snrp, num and den, each present only when its bit is set. Example: Tformat 0x0C
                // puts signal at token 1 and snr at token 2.
                int i = 1;
                if ((Rd.Tformat & 0x02) != 0) /* fld 2 temperature */
                {
                    if (!float.TryParse(cli.lstCLI[i++], out t.tempBrd)) t.tempBrd = 0;
                }
                if ((Rd.Tformat & 0x04) != 0) /* fld 3 signal */
                {
                    if (!double.TryParse(cli.lstCLI[i++], out t.signal)) t.signal = 0;
                }
                if ((Rd.Tformat & 0x08) != 0) /* fld 4 snr */
                {
                    if (!uint.TryParse(cli.lstCLI[i++], out t.snr)) t.snr = 0;
                }
                if ((Rd.Tformat & 0x10) != 0) /* fld 5 near */
                {
                    if (!double.TryParse(cli.lstCLI[i++], out t.near.Scalar)) t.near.Scalar = 0;
                }
                if ((Rd.Tformat & 0x20) != 0) /* fld 6 far */
                {
                    if (!double.TryParse(cli.lstCLI[i++], out t.far.Scalar)) t.far.Scalar = 0;
                }
                if ((Rd.Tformat & 0x40) != 0) /* fld 7 snrp */
                {
                    if (!double.TryParse(cli.lstCLI[i++], out t.snrp)) t.snrp = 0;
                }
                if ((Rd.Tformat & 0x80) != 0) /* fld 8 num/den */
                {
                    if (!uint.TryParse(cli.lstCLI[i++], out tempNum)) tempNum = 0;
                    if (!uint.TryParse(cli.lstCLI[i++], out tempDen)) tempDen = 0;
                }
            }
            // SNR as a percentage of Ro.snrMax. Example: snr 51 with snrMax 255 gives 20. Because
            // the division is done in double, a snrMax of 0 yields infinity or NaN rather than an
            // exception.
            t.snr100 = (float)(((double)100 * (double)t.snr) / Ro.snrMax);
            // With RC firmware num goes to adj and den to ran; with D firmware the mapping is
            // swapped.
            if (Ro.RCDcode == DMSro.E_RCDcode.RC)
            {
                t.adj = tempNum;
                t.ran = tempDen;
            }
            else
            {
                t.ran = tempNum;
                t.adj = tempDen;
            }

            // With an active table, this overwrites any parsed distN and distF values with
            // interpolated ones. With no active table it returns false, and the parsed distances
            // are kept.
            GetDistance(ref t, null);
            target = t;
            return true;
        }
        /// <summary>
        /// Rebuilds CalTables from the device. Every slot first gets a placeholder, and each reply
        /// line then carries one table as "getCal" followed by label/value pairs, until a line
        /// reads "getCal end". Tables that pass ValidData replace their slot's placeholder. A parse
        /// error shows a message and returns false, leaving the tables read so far in place and
        /// calsInitialized unchanged.
        /// </summary>
        public async Task<bool> GetCals(bool module = false)
        {
            DMSstate = E_DMSstate.getCal;
            // Ro.calTableMax comes from GetConfig, so this should run after it.
            CalTables = new CalTable[Ro.calTableMax];
            /* on one device, I saw in stream mode that the loop is going off the end of the caltable[]*/
            for (int i = 0; i < CalTables.Length; i++)
            {
                CalTables[i] = new CalTable();
                CalTables[i].descr = "empty";
                CalTables[i].slot = i + 1;
                CalTables[i].Gain = 100;
                // The placeholder has one point, below the three-point minimum, so interpolation
                // over an empty slot gives 0.
                CalTables[i].Pnts = new clsCalPnt[1];
                CalTables[i].channel = 1;
            }
            writeCLIrtn cli;
            if (module)
            {
                // In module mode the request is wrapped in a module command whose reply must echo
                // "module", and the second call then reads the following reply, which must echo
                // "getCal".
                cli = await writeCLI("/module cmd getCal calTable all calFmt ascii");
                if (cli.Err) return false;
                cli = await writeCLI("/getCal calTable all calFmt ascii", multiLine: true);
                if (cli.Err) return false;
            }
            else
            {
                cli = await writeCLI("/getCal calTable all calFmt ascii");
                if (cli.Err) return false;
            }
            bool CalsEnd = false;
            bool Err = false;
            int pntCntTemp = 0;
            List<clsCalPnt> lstPnts = new List<clsCalPnt>();
            while (!CalsEnd)
            {
                // Any line that does not start with "getCal" ends the read with false.
                if (cli.lstCLI[0] != "getCal") return false;
                if (cli.lstCLI[1] == "end") { CalsEnd = true; break; }
                CalTable cal = new CalTable();
                cal.channel = 1;    //set default to 1 in case old RCsigproc firmware doesn't output channel
                // Same two-token stepping as the label/value mode in GetTarget.
                for (int i = 1; i < cli.lstCLI.Count; i++)
                {
                    switch (cli.lstCLI[i++])
                    {
                        case "channel":
                            if (!int.TryParse(cli.lstCLI[i], out cal.channel)) Err = true; break;
                        case "RCgain":
                            if (!int.TryParse(cli.lstCLI[i], out cal.RCgain)) Err = true; break;
                        case "calTable":
                            if (!int.TryParse(cli.lstCLI[i], out cal.slot)) Err = true; break;
                        case "descr":
                            cal.descr = cli.lstCLI[i];
                            // The description must be 1 to 24 characters, the same rule ValidData
                            // enforces.
                            if (cal.descr.Length > 24 || cal.descr.Length == 0) Err = true; break;
                        case "gain":
                            if (!int.TryParse(cli.lstCLI[i], out cal.Gain)) Err = true; break;
                        case "pntCnt":
                            if (!int.TryParse(cli.lstCLI[i], out pntCntTemp)) Err = true; break;
                        // The value of "points" is itself a token list, taken three at a time as
                        // distance, signal and snr. Example: "10 100 5 20 300 6" gives two points.
                        case "points": // read all points into preCal Table
                            var pnts = cli.lstCLI[i].lineSplit().ToArray();
                            // lstPnts is reused for each table; ToArray gives every table its own
                            // array.
                            lstPnts.Clear();
                            int cnt = 0;
                            while (cnt < pnts.Length)
                            {
                                clsCalPnt cp = new clsCalPnt();
                                if (!double.TryParse(pnts[cnt], out cp.Distance.Scalar)) { Err = true; };
                                // Distances are tagged with the unit from the last GetConfig.
                                cp.Distance.SetUOM(Rd.UOM);
                                if (!double.TryParse(pnts[cnt + 1], out cp.signal)) { Err = true; };
                                if (!Int32.TryParse(pnts[cnt + 2], out cp.snr)) { Err = true; };
                                lstPnts.Add(cp);
                                cnt += 3; /* dist/signal/snr*/
                            }
                            cal.Pnts = lstPnts.ToArray();
                            break;
                        case "cs":
                            break;
                        // An unknown label shows a message but does not set Err, so the table can
                        // still be stored.
                        default:
                            MessageBox.Show("unknown cal label:" + cli.lstCLI[i - 1]); break;
                    }
                }
                if (!Err)
                {
                    // ValidData checks that the slot is between 1 and Ro.calTableMax, which keeps
                    // slot - 1 within the array.
                    if (cal.ValidData(Ro.calTableMax, true)) CalTables[cal.slot - 1] = cal;
                }
                Debug.WriteLine("cal:" + cal.slot.ToString());
                if (Err) { MessageBox.Show("Error during cal read"); return false; }
                // The next table line is read without sending anything.
                string strCli = await X_util.X_dqTimed(Com.qRX, 1000);
                cli.lstCLI = strCli.lineSplit();
            }
            calsInitialized = true;
            return true;
        }
        /// <summary>
        /// Returns true on a parse error, the opposite of TryParse. A value outside min..max is
        /// replaced by def without being flagged. Example: "abc" gives def and true, while "-1"
        /// with min 0 gives def and false.
        /// </summary>
        bool getSingle(string valStr, out float val, float def = 0, float min = 0, float max = float.MaxValue)
        {
            bool tryErr = false;
            if (!float.TryParse(valStr, out val)) { tryErr = true; val = def; }
            if (val < min || val > max) { val = def; }
            return tryErr;
        }
        /// <summary>
        /// A string longer than maxLen is cut to maxLen characters and flagged as an error.
        /// </summary>
        bool getString(string valStr, out string val, int maxLen = 24)
        {
            bool tryErr = false;
            val = valStr;
            if (val.Length > maxLen)
            {
                tryErr = true;
                val = val.Substring(0, maxLen);
            }
            return tryErr;
        }
        /// <summary>
        /// Accepts t, true, f or false in any case, or an integer where nonzero means true. Empty
        /// input gives defVal and an error, while other unparsable text gives false, not defVal,
        /// and an error.
        /// </summary>
        bool getBool(string valStr, out bool val, bool defVal = false)
        {
            val = defVal;
            if (String.IsNullOrEmpty(valStr)) return true;
            valStr = valStr.ToLower().Trim();
            if (valStr == "t" || valStr == "true") { val = true; return false; }
            if (valStr == "f" || valStr == "false") { val = false; return false; }
            int tempInt;
            if (!int.TryParse(valStr, out tempInt))
            {
                val = false; return true;
            }
            else
            {
                val = (tempInt != 0) ? true : false;
                return false;
            }
        }
        /// <summary>
        /// Same rules as getSingle, for whole numbers.
        /// </summary>
        bool getInt(string valStr, out int val, int def = 0, int min = 0, int max = int.MaxValue)
        {
            bool tryErr = false;
            if (!int.TryParse(valStr, out val)) { tryErr = true; val = def; }
            if (val < min || val > max) val = def;
            return tryErr;
        }

        /// <summary>
        /// Parses one reply of label/value pairs into Rd and Ro, ORing each helper's error flag
        /// into Err. Labels that are missing leave their fields unchanged, and unknown labels are
        /// ignored.
        /// </summary>
        public async Task<bool> GetConfig()
        {
            DMSstate = E_DMSstate.getConfig;
            writeCLIrtn cli = await writeCLI("/getConfig");
            if (cli.Err) return false;
            bool Err = false;
            for (int i = 1; i < cli.lstCLI.Count; i++)
            {
                switch (cli.lstCLI[i++])
                {
                    case "analog1":
                        // The result of util.strToInt is negated before the OR, so it is read as a
                        // success flag, unlike the helpers below.
                        Err |= !util.strToInt(out Rd.analog1, cli.lstCLI[i]); break;
                    case "analog2":
                        Err |= getInt(cli.lstCLI[i], out Rd.analog2); break;
                    case "avg":
                        Err |= getInt(cli.lstCLI[i], out Rd.avg); break;
                    case "avgDef":
                        Err |= getInt(cli.lstCLI[i], out Rd.avgDef); break;
                    case "calTable":
                        Err |= getInt(cli.lstCLI[i], out Rd.calTable); break;
                    case "calTable_mod":
                        Err |= getInt(cli.lstCLI[i], out Rd.calTable_mod); break;
                    case "calTable2":
                        Err |= getInt(cli.lstCLI[i], out Rd.calTable2); break;
                    case "dacGain":
                        Err |= getInt(cli.lstCLI[i], out Rd.dacGain); break;
                    case "dacOGoffset":
                        Err |= getInt(cli.lstCLI[i], out Rd.dacOGoffset); break;
                    case "Dpeak":
                        Err |= getSingle(cli.lstCLI[i], out Rd.Dpeak); break;
                    case "Dpeak2":
                        Err |= getSingle(cli.lstCLI[i], out Rd.Dpeak2); break;
                    case "gain":
                        Err |= getInt(cli.lstCLI[i], out Rd.gain); break;
                    case "gain_mod":
                        Err |= getInt(cli.lstCLI[i], out Rd.gain_mod); break;
                    case "gain2":
                        Err |= getInt(cli.lstCLI[i], out Rd.gain2); break;
                    case "posCode":
                        Err |= getInt(cli.lstCLI[i], out Rd.posCode); break;
                    case "potGain":
                        Err |= getInt(cli.lstCLI[i], out Rd.potGain); break;
                    case "potOGgain":
                        Err |= getInt(cli.lstCLI[i], out Rd.potOGgain); break;
                    case "RCgain":
                        Err |= getInt(cli.lstCLI[i], out Rd.RCgain); break;
                    case "RCgain_mod":
                        Err |= getInt(cli.lstCLI[i], out Rd.RCgain_mod); break;
                    case "RCgainOverride":
                        Err |= getBool(cli.lstCLI[i], out Rd.RCgainOverride); break;
                    case "RSforce":
                        Err |= getBool(cli.lstCLI[i], out Rd.RSforce); break;
                    case "setTemp":
                        Err |= getInt(cli.lstCLI[i], out Rd.setTemp);
                        break;
                    /* 1-unknown  2-60DegC  3-55dec  4-50deg   5-45deg    6-40deg 7-35deg 8-30deg 9-25deg    10-20deg 11-15deg 12-10deg  13-5deg 14-0deg*/
                    case "sigGain":
                        Err |= getInt(cli.lstCLI[i], out Rd.sigGain); break;
                    case "sign":
                        Err |= getString(cli.lstCLI[i], out Rd.sign); break;
                    case "sign_mod":
                        Err |= getString(cli.lstCLI[i], out Rd.sign_mod); break;
                    case "sign2":
                        Err |= getString(cli.lstCLI[i], out Rd.sign2); break;
                    case "sigOffset":
                        Err |= getInt(cli.lstCLI[i], out Rd.sigOffset); break;
                    case "TchSelect":
                        Err |= getInt(cli.lstCLI[i], out Rd.TchSelect); break;
                    case "Tformat":
                        // An unparsable Tformat, or one outside 0 to 255, becomes 255.
                        Err |= getInt(cli.lstCLI[i], out Rd.Tformat, 255, 0, 255); break;
                    case "TformatDef": 
                        Err |= getInt(cli.lstCLI[i], out Rd.TformatDef, 255, 0, 255); break;
                    case "uom":
                        // The unit string is converted without any error check.
                        Rd.UOM = clsUOM.UOMstrEnum(cli.lstCLI[i]); break;
                    case "avgMin":
                        Err |= getInt(cli.lstCLI[i], out Ro.avgMin); break;
                    case "avgMax":
                        Err |= getInt(cli.lstCLI[i], out Ro.avgMax); break;
                    case "bpsRange":
                        // This result is ORed in without negation, so it is read as an error flag,
                        // as the helpers' results are.
                        Err |= cli.lstCLI[i].strToIntArray_dep(out Ro.bpsRange); break;
                    case "calTableMax":
                        Err |= getInt(cli.lstCLI[i], out Ro.calTableMax); break;
                    case "calTableMax_mod":
                        Err |= getInt(cli.lstCLI[i], out Ro.calTableMax_mod); break;
                    case "chCnt":
                        Err |= getInt(cli.lstCLI[i], out Ro.chCnt); break;
                    case "cmdLenMax":
                        Err |= getInt(cli.lstCLI[i], out Ro.cmdLenMax); break;
                    case "cmdLenMax_mod":
                        Err |= getInt(cli.lstCLI[i], out Ro.cmdLenMax_mod); break;
                    case "fwVer":
                        Err |= getSingle(cli.lstCLI[i], out Ro.fwVer); break;
                    case "fwVer_mod":
                        Err |= getSingle(cli.lstCLI[i], out Ro.fwVer_mod); break;
                    case "HWcode":
                        Ro.HWcode = Ro.HWcodeConvert(cli.lstCLI[i]); break;
                    case "HWcode_mod":
                        Ro.HWcode_mod = Ro.HWcodeConvert(cli.lstCLI[i]); break;
                    case "RCDcode":
                        // Any value other than "D", in any case, selects RC.
                        Ro.RCDcode = cli.lstCLI[i].ToUpper() == "D" ? DMSro.E_RCDcode.D : DMSro.E_RCDcode.RC; break;
                    case "sampleClkPer":
                        Err |= getSingle(cli.lstCLI[i], out Ro.sampleClkPer); break;
                    case "serial":
                        Err |= getInt(cli.lstCLI[i], out Ro.serial); break;
                    case "serial_mod":
                        Err |= getInt(cli.lstCLI[i], out Ro.serial_mod); break;
                    case "snrMax":
                        Err |= getInt(cli.lstCLI[i], out Ro.snrMax); break;
                }
            }
            // Wr is reset to match Rd here, which drops any change not yet sent, so callers must
            // set Wr after this call.
            Wr.Copy(Rd);
            // A failed parse leaves configInitialized as it was; it does not reset it to false.
            if (!Err) configInitialized = true;
            return !Err;
        }
        /// <summary>
        /// Sends only the fields where Wr differs from Rd, in several /setConfig commands, stopping
        /// at the first command that is not echoed. It then re-reads the device with GetConfig.
        /// DMSrw fields left out of these groups, such as dacGain and the _mod fields, make Rd !=
        /// Wr but produce no command, and the closing GetConfig resets them in Wr.
        /// </summary>
        public async Task<bool> SetConfig()
        {
            DMSstate = E_DMSstate.setConfig;
            if (!configInitialized)
            {
                MessageBox.Show("Error:setConfig called before getConfig");
                Debug.WriteLine("Error:setConfig called before getConfig");
                return false;
            }

            StringBuilder strSet = new StringBuilder();

            // The overloaded == compares every field, so when nothing changed it returns true
            // without any command or re-read.
            if (Rd == Wr) return true;
            if (Rd.analog1 != Wr.analog1) strSet.Append(" analog1 " + Wr.analog1.ToString());
            if (Rd.analog2 != Wr.analog2) strSet.Append(" analog2 " + Wr.analog2.ToString());
            if (Rd.avg != Wr.avg) strSet.Append(" avg " + Wr.avg.ToString());
            if (Rd.avgDef != Wr.avgDef) strSet.Append(" avgDef " + Wr.avgDef.ToString());
            if (Rd.calTable != Wr.calTable) strSet.Append(" calTable " + Wr.calTable.ToString());
            if (Rd.calTable2 != Wr.calTable2) strSet.Append(" calTable2 " + Wr.calTable2.ToString());
            writeCLIrtn cli;
            if (strSet.Length > 0)
            {
                cli = await writeCLI("/setConfig" + strSet.ToString());
                if (cli.Err) return false;      // not answered or not taken
                strSet.Clear();
            }

            if (Rd.Dpeak != Wr.Dpeak) strSet.Append(" Dpeak " + Wr.Dpeak.ToString());
            if (Rd.Dpeak2 != Wr.Dpeak2) strSet.Append(" Dpeak2 " + Wr.Dpeak2.ToString());
            if (Rd.gain != Wr.gain) strSet.Append(" gain " + Wr.gain.ToString());
            if (Rd.gain2 != Wr.gain2) strSet.Append(" gain2 " + Wr.gain2.ToString());
            if (strSet.Length > 0)
            {
                cli = await writeCLI("/setConfig" + strSet.ToString());
                if (cli.Err) return false;
                strSet.Clear();
            }

            // posCode is sent under the label "position", although GetConfig reads it as
            // "posCode".
            if (Rd.posCode != Wr.posCode) strSet.Append(" position " + Wr.posCode.ToString());
            if (Rd.potGain != Wr.potGain) strSet.Append(" potGain " + Wr.potGain.ToString());
            if (Rd.potOGgain != Wr.potOGgain) strSet.Append(" potOGgain " + Wr.potOGgain.ToString());
            if (Rd.RCgain != Wr.RCgain) strSet.Append(" RCgain " + Wr.RCgain.ToString());
            // Boolean settings are sent as 1 or 0.
            if (Rd.RCgainOverride != Wr.RCgainOverride) strSet.Append(" RCgainOverride " + (Wr.RCgainOverride ? 1 : 0).ToString());
            if (strSet.Length > 0)
            {
                cli = await writeCLI("/setConfig" + strSet.ToString());
                if (cli.Err) return false;
                strSet.Clear();
            }

            if (Rd.RSforce != Wr.RSforce) strSet.Append(" RSforce " + (Wr.RSforce ? 1 : 0).ToString());
            if (Rd.setTemp != Wr.setTemp) strSet.Append(" setTemp " + Wr.setTemp.ToString());
            if (Rd.sigGain != Wr.sigGain) strSet.Append(" sigGain " + Wr.sigGain.ToString());
            if (strSet.Length > 0)
            {
                cli = await writeCLI("/setConfig" + strSet.ToString());
                if (cli.Err) return false;
                strSet.Clear();
            }

            // Strings are sent in double quotes, so they can contain spaces.
            if (Rd.sign != Wr.sign) strSet.Append(" sign \"" + Wr.sign + "\"");
            if (Rd.sign2 != Wr.sign2) strSet.Append(" sign2 \"" + Wr.sign2 + "\"");
            if (strSet.Length > 0)
            {
                cli = await writeCLI("/setConfig" + strSet.ToString());
                if (cli.Err) return false;
                strSet.Clear();
            }
            if (Rd.sigOffset != Wr.sigOffset) strSet.Append(" sigOffset " + Wr.sigOffset.ToString());
            if (Rd.TchSelect != Wr.TchSelect) strSet.Append(" TchSelect " + Wr.TchSelect.ToString());
            if (Rd.Tformat != Wr.Tformat) strSet.Append(" Tformat " + Wr.Tformat.ToString());
            if (Rd.TformatDef != Wr.TformatDef) strSet.Append(" TformatDef " + Wr.TformatDef.ToString());
            // The unit goes out as text produced by UOMenumStr.
            if (Rd.UOM != Wr.UOM) strSet.Append(" uom " + clsUOM.UOMenumStr(Wr.UOM, false));
            if (strSet.Length > 0)
            {
                cli = await writeCLI("/setConfig" + strSet.ToString());
                if (cli.Err) return false;
                strSet.Clear();
            }
            return await GetConfig();       // read back what the device took
        }
        /// <summary>
        /// Uploads CalNew in steps. It sends a header line and requires it to be echoed without
        /// "error", then for each point waits for a "setCal point" prompt and sends the point. It
        /// then reads once more, sends "-1 -1 0" to end the points, and checks the calTable value
        /// in the final reply. Returns true when there is nothing to upload.
        /// </summary>
        public async Task<bool> SetCal(bool module = false)
        {
            if (CalNew == null) return true;
            // An invalid table is not sent, and the call returns false.
            if (!CalNew.ValidData(Ro.calTableMax, true)) return "setCal called but NewCal not valid".bRtn(false);
            DMSstate = E_DMSstate.setCal;
            // Cleared before anything is sent, so DMSsynchronize reloads the tables even if the
            // upload fails part way.
            calsInitialized = false;
            StringBuilder strSet = new StringBuilder();
            strSet.Append("/setCal");
            strSet.Append(" channel " + CalNew.channel.ToString());
            strSet.Append(" calTable " + CalNew.slot.ToString());
            strSet.Append(" gain " + CalNew.Gain.ToString());
            strSet.Append(" uom " + clsUOM.UOMenumStr(clsUOM.E_UOM.mm, false));         // points below are sent in mm
            if (module)
            {
                strSet.Append(" RCgain " + CalNew.RCgain.ToString());
                strSet.Append(" pntCnt " + CalNew.Pnts.Length.ToString());
            }
            strSet.Append(" descr \"" + CalNew.descr + "\"");
            writeCLIrtn cli = await writeCLI(strSet.ToString());
            if (cli.Err) return "setCal line1".bRtn(false);
            // The header can be echoed with "error" as its second token, which counts as a
            // failure.
            if (cli.lstCLI[1] == "error") return false;
            /* 1) write number of cal points to be processed
             * "/setCal channel 1 calTable 1 gain  100 uom mm descr \" \" module- adds: RCgain 600 pntCnt 6
             * 2) write descr as per the bin modifier. more than 24 bytes will be truncated */

            // the CLI on pre-2.09 RC writes 1 pnt at a time and checks for errors after each point
            // the onrush of 242 points will overrun the CLI if we do not check for the error accumulated
            // from the CLI during each cal pnt
            // even though the firmware should be capable of reading long buffers of cal pnts all at once
            // and wait for all to complete, it has not been written that way.
            // because of the limitation with process during write command on the CLI, we read back just
            // before each new pnt is loaded.
            // even though the above /setCal syntax is correct per above, the system error about bins read
            // must be stowed for the first point hence the blank line.
            for (int cnt = 0; cnt < CalNew.Pnts.Length; cnt++)
            {
                // Reads the device's prompt for the next point without sending anything.
                cli = await writeCLI("");
                if (cli.Err) return false;

                if (cli.lstCLI[0] != "setCal") return false;
                if (cli.lstCLI[1] != "point") return false;
                strSet.Clear();
                // Example: a point at 12.5 mm with signal 0.1234567 and snr 40 is sent as "12.5
                // 0.123457 40".
                strSet.Append(CalNew.Pnts[cnt].Distance.ToDbl(clsUOM.E_UOM.mm).ToString("0.######") + " " + CalNew.Pnts[cnt].signal.ToString("0.######") + " " + CalNew.Pnts[cnt].snr.ToString());
                // Sent directly rather than through writeCLI, so its reply is taken by the next
                // loop round's read.
                Com.qTX.Enqueue(strSet.ToString());
            }

            /* x)  send blank line to get out of process abort line */
            cli = await writeCLI("");
            if (cli.Err) return false;
            /* x) send negative numbers to end portion and get back all of the calTable Information*/
            Com.qTX.Enqueue("-1 -1 0");

            // Reads the final reply without sending; its first token must be "setCal".
            cli = await writeCLI("setCal", multiLine: true);
            if (cli.Err) return "post load 1".bRtn(false);


            int calTableX = 0;
            bool Err = false;
            for (int i = 1; i < cli.lstCLI.Count; i++)
            {
                switch (cli.lstCLI[i++])
                {
                    case "calTable":
                        if (!int.TryParse(cli.lstCLI[i], out calTableX))
                        {
                            Err = true;
                            // A calTable value that cannot be parsed also clears the active slot,
                            // so GetDistance finds no table until the next GetConfig.
                            Rd.calTable = 0;
                        }
                        break;
                }
            }
            if (Err) return "Err=true on last line".bRtn(false);
            // A slot mismatch is only shown in a message; the method still returns true.
            if (calTableX != CalNew.slot)
            {
                MessageBox.Show($"calTAbleX:{calTableX} calnew.slot:{CalNew.slot}");
            }
            return true;
        }

        /// <summary>
        /// Fills the combo box with one item per slot: the CalTable itself, which displays its
        /// descr, or the string "empty" for a null slot. It then selects the active slot. Returns 1
        /// when there are no tables and 0 otherwise.
        /// </summary>
        public int CalTablesToComboBox(ComboBox cmb)
        {
            cmb.Items.Clear();
            if (CalTables == null) return 1;
            if (CalTables.Length < 1) return 1;
            for (int i = 0; i < CalTables.Length; i++)
            {
                if (CalTables[i] != null)
                    cmb.Items.Add(CalTables[i]);
                else cmb.Items.Add("empty");
            }
            // Rd.calTable is 1-based, so slot 3 selects index 2; any value out of range clears the
            // selection.
            if (Rd.calTable >= 1 && Rd.calTable <= Ro.calTableMax)
                cmb.SelectedIndex = Rd.calTable - 1;
            else cmb.SelectedIndex = -1;
            return 0;
        }

        /// <summary>
        /// One pass of the order the device needs: open the connection, read the config if forced
        /// or not yet read, upload any pending table, load the tables if forced or not yet loaded,
        /// write config changes, then read a target. Every failure returns false, and most of them
        /// stamp target's time.
        /// </summary>
        public async Task<bool> DMSsynchronize(bool ForceInit = false, bool ForceCalLoad = false)
        {
            // Opening is tried once; if the port is still not open, target is cleared and the pass
            // ends.
            if (Com.openState != clsCom.E_OpenState.Open) Com.Open();
            if (Com.openState != clsCom.E_OpenState.Open)
            {
                target.Clear();
                Debug.WriteLine("Connection closed: " + Com.Connect.Name);
                await Task.Delay(10);
                return false;
            }
            if (ForceInit || !configInitialized)
            {
                if (!await GetConfig())
                {
                    Debug.WriteLine("Config failed");
                    target.timeStamp = DateTime.Now;
                    return false;
                }
            }
            // The upload runs before the table load, and SetCal clears calsInitialized, so the
            // newly uploaded table is read back in the same pass.
            if (!await SetCal())
            {
                Debug.WriteLine("SetCal failed");
                target.timeStamp = DateTime.Now;
                return false;
            }
            if (ForceCalLoad || !calsInitialized)
            {
                Debug.WriteLine("loading cal tables");
                // Cleared again below if both load attempts fail, so the next pass retries.
                calsInitialized = true;
                if (!await GetCals())
                {
                    Debug.WriteLine("cal load failed-retry");
                    if (!await GetCals())
                    {
                        Debug.WriteLine("GetCalibrations failed");
                        calsInitialized = false;        // load again next time
                        target.timeStamp = DateTime.Now;
                        return false;
                    }
                }
                Debug.WriteLine("cal loading complete");
            }
            // SetConfig runs after the tables are loaded and ends with GetConfig, which resets Wr
            // to the device's values.
            if (!await SetConfig())
            {
                Debug.WriteLine("SetConfig failed");
                target.timeStamp = DateTime.Now;
                return false;
            }
            if (!await GetTarget())
            {
                Debug.WriteLine("GetTarget failed");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Settings the device lets the host both read and write. Copy, Compare and SetConfig each
        /// list their fields by hand, so a new field has to be added to each of them.
        /// </summary>
        public class DMSrw  /* these parmaters are read/write are are both RC and DL supported */
        {
            public int analog1;   //0=off, 1=load, 2 = new, 3 = Dpeak, 4=DpeakD 5=PEAK- 6=Peak+ 7=SNR 8=SNRerr 9=SNRd
            public int analog2;   //0=off, 1=load, 2 = new, 3 = Dpeak, 4=DpeakD 5=PEAK- 6=Peak+ 7=SNR 8=SNRerr 9=SNRd
            public int avg;       // value of 1-12, 7=default is 31 avgs 4=17, 2=7 ;; the CLI does not currently support 3,5,6,8,9,10,11,12 also RCsigproc v2.021
            public int avgDef;    // 1-12 CLI command restores on next startup
                                  //          to avg unless already set to another value
            public clsUOM.E_UOM UOM = clsUOM.E_UOM.micron;
            public int calTable;
            public int calTable_mod;
            public int calTable2;
            public int dacGain;
            public int dacOGoffset;
            public float Dpeak;
            public float Dpeak2;
            public int gain;
            public int gain_mod;
            public int gain2;
            public int posCode; /* 0-TRC, 1=Pulser, 2=Turnaround 3=RTH 4=Fabricated 5=RC */
            public int potGain;
            public int potOGgain;
            public int RCgain;
            public int RCgain_mod;
            public bool RCgainOverride; /* only valid for RC firmware */
            public bool RSforce;  /* only valid on RC firmware */
            public int setTemp;
            public int sigGain;
            public string sign;
            public string sign_mod;
            public string sign2;
            public int sigOffset;
            public int TchSelect;
            /// <summary>
            /// Bit field read by GetTarget: bit 0x01 selects labelled output, and bits 0x02 to 0x80
            /// each add one positional field.
            /// </summary>
            public int Tformat;
            public int TformatDef;

            public DMSrw() { }
            /// <summary>
            /// Copies every field, UOM included; strings are shared, which is harmless because they
            /// cannot be changed.
            /// </summary>
            public void Copy(DMSrw dms)
            {
                this.analog1 = dms.analog1;
                this.analog2 = dms.analog2;
                this.avg = dms.avg;
                this.avgDef = dms.avgDef;
                this.calTable = dms.calTable;
                this.calTable_mod = dms.calTable_mod;
                this.calTable2 = dms.calTable2;
                this.dacGain = dms.dacGain;
                this.dacOGoffset = dms.dacOGoffset;
                this.Dpeak = dms.Dpeak;
                this.Dpeak2 = dms.Dpeak2;
                this.gain = dms.gain;
                this.gain_mod = dms.gain_mod;
                this.gain2 = dms.gain2;
                this.posCode = dms.posCode;
                this.potGain = dms.potGain;
                this.potOGgain = dms.potOGgain;
                this.RCgain = dms.RCgain;
                this.RCgain_mod = dms.RCgain_mod;
                this.RCgainOverride = dms.RCgainOverride;
                this.RSforce = dms.RSforce;
                this.setTemp = dms.setTemp;
                this.sigGain = dms.sigGain;
                this.sign = dms.sign;
                this.sign_mod = dms.sign_mod;
                this.sign2 = dms.sign2;
                this.sigOffset = dms.sigOffset;
                this.TchSelect = dms.TchSelect;
                this.Tformat = dms.Tformat;
                this.TformatDef = dms.TformatDef;
                this.UOM = dms.UOM;
            }
            // use only == and != when comparing two DMSrw's
            static bool Compare(DMSrw dmsrw1, DMSrw dmsrw2)
            {
                // Floats are compared exactly, and strings by value.
                if (dmsrw1.analog1 != dmsrw2.analog1) return false;
                if (dmsrw1.analog2 != dmsrw2.analog2) return false;
                if (dmsrw1.avg != dmsrw2.avg) return false;
                if (dmsrw1.avgDef != dmsrw2.avgDef) return false;
                if (dmsrw1.calTable != dmsrw2.calTable) return false;
                if (dmsrw1.calTable_mod != dmsrw2.calTable_mod) return false;
                if (dmsrw1.calTable2 != dmsrw2.calTable2) return false;
                if (dmsrw1.dacGain != dmsrw2.dacGain) return false;
                if (dmsrw1.dacOGoffset != dmsrw2.dacOGoffset) return false;
                if (dmsrw1.Dpeak != dmsrw2.Dpeak) return false;
                if (dmsrw1.Dpeak2 != dmsrw2.Dpeak2) return false;
                if (dmsrw1.gain != dmsrw2.gain) return false;
                if (dmsrw1.gain_mod != dmsrw2.gain_mod) return false;
                if (dmsrw1.gain2 != dmsrw2.gain2) return false;
                if (dmsrw1.posCode != dmsrw2.posCode) return false;
                if (dmsrw1.potGain != dmsrw2.potGain) return false;
                if (dmsrw1.potOGgain != dmsrw2.potOGgain) return false;
                if (dmsrw1.RCgain != dmsrw2.RCgain) return false;
                if (dmsrw1.RCgain_mod != dmsrw2.RCgain_mod) return false;
                if (dmsrw1.RCgainOverride != dmsrw2.RCgainOverride) return false;
                if (dmsrw1.RSforce != dmsrw2.RSforce) return false;
                if (dmsrw1.setTemp != dmsrw2.setTemp) return false;
                if (dmsrw1.sigGain != dmsrw2.sigGain) return false;
                if (dmsrw1.sign != dmsrw2.sign) return false;
                if (dmsrw1.sign_mod != dmsrw2.sign_mod) return false;
                if (dmsrw1.sign2 != dmsrw2.sign2) return false;
                if (dmsrw1.sigOffset != dmsrw2.sigOffset) return false;
                if (dmsrw1.TchSelect != dmsrw2.TchSelect) return false;
                if (dmsrw1.Tformat != dmsrw2.Tformat) return false;
                if (dmsrw1.TformatDef != dmsrw2.TformatDef) return false;
                if (dmsrw1.UOM != dmsrw2.UOM) return false;
                return true;
            }
            /// <summary>
            /// Compare reads fields from both operands, so both must be non-null; comparing a DMSrw
            /// with null this way throws.
            /// </summary>
            public static bool operator ==(DMSrw dmsrw1, DMSrw dmsrw2)
            {
                return Compare(dmsrw1, dmsrw2);
            }
            public static bool operator !=(DMSrw dmsrw1, DMSrw dmsrw2)
            {
                return !Compare(dmsrw1, dmsrw2);
            }
        };

        /// <summary>
        /// Values the device reports but does not accept, filled by GetConfig; the defaults below
        /// hold until then.
        /// </summary>
        public class DMSro /* these parmaters are readonly (write not available) and are both RC and DL supported */
        {
            public enum E_HWcode { DMS, DMSv2, mDMS, mDMSv2, muDMS, RCsigProc, RCoMod, unknown }
            /// <summary>
            /// Matches case-insensitively after trimming; any other text gives unknown.
            /// </summary>
            public DMSro.E_HWcode HWcodeConvert(string strHWcode)
            {
                strHWcode = strHWcode.ToLower().Trim();
                if (strHWcode == "dms") return DMSro.E_HWcode.DMS;
                if (strHWcode == "dmsv2") return DMSro.E_HWcode.DMSv2;
                if (strHWcode == "mdms") return DMSro.E_HWcode.mDMS;
                if (strHWcode == "mdmsv2") return DMSro.E_HWcode.mDMSv2;
                if (strHWcode == "mudms") return DMSro.E_HWcode.muDMS;
                if (strHWcode == "rcsigproc") return DMSro.E_HWcode.RCsigProc;
                if (strHWcode == "rcomod") return DMSro.E_HWcode.RCoMod;
                return DMSro.E_HWcode.unknown;
            }
            public int avgMax = 12;         /* (C#)  */
            public int avgMin = 0;          /* (C#)  */
            public int[] bpsRange = new int[] { 19200 };
            public int calTableMax = 24;    /* (C#)  max number of cal tables */
            public int calTableMax_mod = 10; /* (C#)  max number of cal tables  */
            public int chCnt = 1;           /* number of channels 1 or 2 */
            public int cmdLenMax = 80;      /* (C#)  */
            public int cmdLenMax_mod = 80;  /* max line length for cli */
            public List<string> error = new List<string>();   /* in stream mode the error will come out in line 1 of the return */
            public float fwVer = 0.0F;      /* firmware version E.G. 2.03 */
            public float fwVer_mod;
            public DMSro.E_HWcode HWcode = DMSro.E_HWcode.unknown;  /* DMS, DMSv2, mDMS, mDMSv2, muDMS, RCsigProc, RCoMod */
            public DMSro.E_HWcode HWcode_mod = DMSro.E_HWcode.unknown;
            public enum E_RCDcode { RC, D }
            /// <summary>
            /// Decides in GetTarget whether num goes to adj (RC) or to ran (D).
            /// </summary>
            public E_RCDcode RCDcode = E_RCDcode.RC;
            public float sampleClkPer = 0.000096f;
            public int serial;
            public int serial_mod;
            /// <summary>
            /// Divisor used in GetTarget for the snr100 percentage.
            /// </summary>
            public int snrMax = 0xff;       /* max reported snr value */
            public DMSro() { }
        }

        /// <summary>
        /// A value type, so AddPnt and the readers above write straight into array elements.
        /// </summary>
        public struct clsCalPnt
        {
            public clsUOM.DistUOM Distance;
            public double signal;
            public int snr;
        }

        public class Target
        {
            public DateTime timeStamp;
            public UInt16 delta;
            public float tempBrd;
            public double signal;
            public UInt32 snr;
            public double snr100;
            public double snrp;
            public clsUOM.DistUOM near;
            public clsUOM.DistUOM nearTare;
            public clsUOM.DistUOM far;
            public clsUOM.DistUOM farTare;
            public UInt32 ran;
            public UInt32 adj;

            /// <summary>
            /// Copies every field except delta.
            /// </summary>
            public Target(Target t)
            {
                this.timeStamp = t.timeStamp;
                this.tempBrd = t.tempBrd;
                this.signal = t.signal;
                this.snr = t.snr;
                this.snr100 = t.snr100;
                this.snrp = t.snrp;
                this.near = t.near;
                this.nearTare = t.nearTare;
                this.far = t.far;
                this.farTare = t.farTare;
                this.ran = t.ran;
                this.adj = t.adj;
            }
            /// <summary>
            /// A new reading has no signal (NaN) until the device reports one.
            /// </summary>
            public Target()
            {
                this.signal = double.NaN;
            }
            /// <summary>
            /// Marks measured values as absent (NaN) and zeroes distances and counts, stamping the
            /// current time.
            /// </summary>
            public void Clear()
            {
                this.timeStamp = DateTime.Now;
                this.tempBrd = float.NaN;
                this.signal = Double.NaN;
                this.snr = 0;
                this.snr100 = Double.NaN;
                this.snrp = Double.NaN;
                this.near.Scalar = 0;
                this.nearTare.Scalar = 0;
                this.far.Scalar = 0;
                this.farTare.Scalar = 0;
                this.ran = 0;
                this.adj = 0;
            }

        } /* clsTarget */
        /* the two classes clsCalTable and clsPointReadings are stored by the master for reference. They attempt to store the information
         * from the device in full well aware of how it will be stored/managed by the device.  Interval storage of the clsDTUOM is used to
         * manage the data structures whether the clsCalTable or unique.this is a structure in which to manage the cal point information
         * stored on the CLI as a point or a fractional mean.
         * Calibration information (the points used by the device) are always in units of millimeter
         * Since distances in DL/RC may be in feet or inches the display oriented calibration data is stored and used in
         * the selected UOM.  I this requires the internal data will constantly be recalculated as the display changes */
        public class CalTable
        {
            /// <summary>
            /// 1-based slot; ValidData limits it to 1..maxCal, and CalTables stores it at slot - 1.
            /// </summary>
            public int slot;
            public string descr;
            public int Gain;
            public int RCgain;
            public clsCalPnt[] Pnts;

            /// <summary>
            /// Chains to the sized constructor with cal's point count, then copies the points into
            /// that array. A null cal gives an empty table in slot 0.
            /// </summary>
            public CalTable(CalTable cal) :this (cal != null ? cal.Pnts.Length : 0)
            {
                if (cal == null)
                {
                    System.Diagnostics.Debug.WriteLine("---caltable init copy with null");
                    this.slot = 0;
                    this.descr = "empty";
                    this.Gain = 100;
                    this.Pnts = new clsCalPnt[0];
                }
                else
                {
                    this.slot = cal.slot;
                    this.descr = cal.descr;
                    this.Gain = cal.Gain;
                    this.RCgain = cal.RCgain;
                    this.channel = cal.channel;
                    Array.Copy(cal.Pnts, Pnts, cal.Pnts.Length);                        
                }
            }
            public CalTable() : this(0)
            {
            }
            public int channel = 1;
            /// <summary>
            /// A point count outside 0 to 255 is replaced with 0; the points start with default
            /// values.
            /// </summary>
            public CalTable(int calPntCnt)
            {
                slot = 0;
                descr = "";
                Gain = 100;

                if (calPntCnt < 0 || calPntCnt > 255)
                {
                    System.Diagnostics.Debug.WriteLine("---caltable init out of bounds");
                    calPntCnt = 0;
                }
                Pnts = new clsCalPnt[calPntCnt];
            }
            /// <summary>
            /// Passes the point's distance, signal and snr to the overload below.
            /// </summary>
            public bool AddPnt(clsCalPnt calPnt)
            {
                return AddPnt(calPnt.Distance, calPnt.signal, calPnt.snr);
            }
            public bool AddPnt(double scalar, clsUOM.E_UOM uom, double newSignal, int newSnr)
            {
                clsUOM.DistUOM duom = new clsUOM.DistUOM();
                duom.Scalar = scalar;
                duom.UOM = uom;
                return AddPnt(duom, newSignal, newSnr);
            }
            /// <summary>
            /// Grows the array by one on each call (Array.Resize copies it), creating it if it is
            /// null, and always returns true.
            /// </summary>
            public bool AddPnt(clsUOM.DistUOM newDist, double newSignal, int newSnr)
            {
                if (Pnts == null)
                {
                    Pnts = new clsCalPnt[1];
                }
                else
                {
                    Array.Resize(ref Pnts, Pnts.Length + 1);
                }
                Pnts[Pnts.Length - 1].Distance = newDist;
                Pnts[Pnts.Length - 1].signal = newSignal;
                Pnts[Pnts.Length - 1].snr = newSnr;
                return true;
            }
            /// <summary>
            /// Checks point count (at least 3), description length (1 to 24), gain (1 to 100), slot
            /// (1 to maxCal) and channel (1 or 2), in that order. The first failure shows its
            /// message when errDisplay is set and returns false. Point values and order are not
            /// checked.
            /// </summary>
            public bool ValidData(int maxCal = 24, bool errDisplay = true)
            {
                if (Pnts == null) return false;
                /* valid range test */
                if (Pnts.Length < 3)
                {
                    if (errDisplay) MessageBox.Show("Cal point count must be 3 or greater");
                    return false;
                }
                if (descr.Length > 24 || descr.Length == 0)
                {
                    if (errDisplay) MessageBox.Show("Cal description must not be blank or greater than 24 characters");
                    return false;
                }
                if (Gain < 1 || Gain > 100)
                {
                    if (errDisplay) MessageBox.Show("Cal gain cannot be 0");
                    return false;
                }
                if (this.slot < 1 || this.slot > maxCal)
                {
                    if (errDisplay) MessageBox.Show("Cal slot out of range");
                    return false;
                }
                if (this.channel < 1 || this.channel > 2)
                {
                    if (errDisplay) MessageBox.Show("Cal channel out of range");
                    return false;
                }
                return true;
            }
            /// <summary>
            /// Exact comparison that includes each point's unit, so the same distance held in
            /// different units counts as different.
            /// </summary>
            public bool CalEqual(CalTable cal)
            {
                if (cal.Gain != this.Gain) return false;
                if (cal.descr != this.descr) return false;
                if (cal.slot != this.slot) return false;
                if (cal.channel != this.channel) return false;
                if (cal.RCgain != this.RCgain) return false;
                if (cal.Pnts.Length != this.Pnts.Length) return false;
                for (int i = 0; i < cal.Pnts.Length; i++)
                {
                    if (cal.Pnts[i].signal != this.Pnts[i].signal) return false;
                    if (cal.Pnts[i].Distance.Scalar != this.Pnts[i].Distance.Scalar) return false;
                    if (cal.Pnts[i].Distance.UOM != this.Pnts[i].Distance.UOM) return false;
                    if (cal.Pnts[i].snr != this.Pnts[i].snr) return false;
                }
                return true;
            }

            /// <summary>
            /// Returns the indexes of the lowest and highest signal, keeping the first on ties. If
            /// every signal is at or below zero, maxI stays 0 because the maximum starts at 0.
            /// </summary>
            private (int minI, int maxI) sigMaxI(clsCalPnt[] calA)
            {
                double maxS = 0; int maxI = 0;
                double minS = Double.MaxValue; int minI = 0;
                for (int i = 0; i < calA.Length; i++)
                {
                    if (maxS < calA[i].signal)
                    {
                        maxS = calA[i].signal;
                        maxI = i;
                    }
                    if (minS > calA[i].signal)
                    {
                        minS = calA[i].signal;
                        minI = i;
                    }
                }
                return (minI, maxI);
            }
            /// <summary>
            /// Used as the display text of table items in CalTablesToComboBox.
            /// </summary>
            public override string ToString()
            {
                return descr;
            }

        }
        /// <summary>
        /// Reply from writeCLI: Err marks a failure, and lstCLI holds the reply tokens (null when
        /// writeCLI fails with no reply at all).
        /// </summary>
        public class writeCLIrtn
        {
            public List<string> lstCLI;
            public bool Err = false;
            public writeCLIrtn(bool err)
            {
                this.Err = err;
            }
        }

        /* clsDTUOM Data Table with a UOM.  This class is used to manage the machanics of converting the DataTable to a DMS CalTable and back. */
        public class clsDTUOM /* portion of SPU that maps a Point in Space to the DisplayOrientedDataTable */
        {
            /// <summary>
            /// Columns are Distance (double), Signal (double) and SNR (uint), as built by
            /// ToDataTable; DtUOMcalEqual and UOMchange cast cells to these types.
            /// </summary>
            public DataTable Dt { get; set; }
            /// <summary>
            /// Unit of the Distance column; UOMchange keeps it in step with the cells.
            /// </summary>
            public clsUOM.E_UOM UOM { get; set; }
            public string descr { get; set; } = "";
            public int CalGain { get; set; } = 0;
            public int CalRCgain { get; set; } = 0;
            public int channel { get; set; } = 1;
            public int slot { get; set; } = 0;

            /// <summary>
            /// Two null sides count as equal. Each table point is converted to this.UOM and
            /// compared exactly, so a rounding difference in the conversion makes them unequal.
            /// </summary>
            public bool DtUOMcalEqual(CalTable calComp)
            {
                if (this.Dt == null && calComp == null) return true;
                if (this.Dt == null) return false;
                if (calComp == null) return false;
                if (this.Dt.Rows.Count != calComp.Pnts.Length) return false;
                if (this.CalGain != calComp.Gain) return false;
                if (this.CalRCgain != calComp.RCgain) return false;
                if (calComp.descr != this.descr) return false;
                if (calComp.channel != this.channel) return false;
                if (calComp.slot != this.slot) return false;

                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    if ((double)Dt.Rows[i]["Distance"] != calComp.Pnts[i].Distance.ToDbl(this.UOM)) return false;
                    if ((double)Dt.Rows[i]["Signal"] != calComp.Pnts[i].signal) return false;
                    if ((uint)Dt.Rows[i]["SNR"] != calComp.Pnts[i].snr) return false;
                }
                return true;
            }
            /// <summary>
            /// Converts every Distance cell in place from the current unit to the new one, then
            /// records the new unit. With no table only the unit changes.
            /// </summary>
            public void UOMchange(clsUOM.E_UOM uom)
            {
                if (this.UOM == uom) return;
                if (this.Dt == null)
                {
                    this.UOM = uom;
                    return;
                }
                double val;
                int rows = Dt.Rows.Count;
                for (int i = 0; i < rows; i++)
                {
                    val = (double)Dt.Rows[i]["Distance"];
                    Dt.Rows[i]["Distance"] = clsUOM.UOMconvert(val, this.UOM, uom);
                }
                this.UOM = uom;
                return;
            }

            /// <summary>
            /// Point rows come from calDt, but gain, channel, descr, RCgain and slot come from this
            /// object. Distances are tagged with calDt's unit, and a null table returns null.
            /// </summary>
            public CalTable FromDataTable(clsDTUOM calDt)
            {
                CalTable calTableTemp = new CalTable();
                if (calDt.Dt == null) return null;
                calTableTemp.Pnts = new clsCalPnt[calDt.Dt.Rows.Count];
                calTableTemp.Gain = this.CalGain;
                calTableTemp.channel = this.channel;
                calTableTemp.descr = this.descr;
                calTableTemp.RCgain = this.CalRCgain;
                calTableTemp.slot = this.slot;

                for (int i = 0; i < calDt.Dt.Rows.Count; i++)
                {
                    calTableTemp.Pnts[i].Distance = new clsUOM.DistUOM((double)calDt.Dt.Rows[i]["Distance"], calDt.UOM);
                    calTableTemp.Pnts[i].signal = (double)calDt.Dt.Rows[i]["Signal"];
                    calTableTemp.Pnts[i].snr = Convert.ToInt32(calDt.Dt.Rows[i]["SNR"]);
                }
                return calTableTemp;
            }
            /// <summary>
            /// Takes the header fields and unit from ct and builds a new table that replaces Dt,
            /// with distances converted to uom; if ct has no points the table is empty.
            /// </summary>
            public DataTable ToDataTable(clsUOM.E_UOM uom, CalTable ct)
            {
                UOM = uom;
                CalGain = ct.Gain;
                CalRCgain = ct.RCgain;
                channel = ct.channel;
                descr = ct.descr;
                slot = ct.slot;

                Dt = new DataTable("CalTable");
                Dt.Columns.Add("Distance", typeof(double));
                Dt.Columns.Add("Signal", typeof(double));
                Dt.Columns.Add("SNR", typeof(uint));

                if (ct.Pnts != null)
                {
                    for (int i = 0; i < ct.Pnts.Length; i++)
                    {
                        DataRow dataRow = Dt.NewRow();
                        dataRow["Distance"] = ct.Pnts[i].Distance.ToDbl(uom);
                        dataRow["Signal"] = ct.Pnts[i].signal;
                        dataRow["SNR"] = ct.Pnts[i].snr;
                        Dt.Rows.Add(dataRow);
                    }
                }
                return Dt;
            }
        }
    }
}
