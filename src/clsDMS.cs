using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Concurrent;

namespace TagState_v1
{
#pragma warning disable CA1416

    //CLI data files and variables
    public class clsDMS
    {

        public clsCom Com { get; set; }                               //low level com port functions
        public clsT Tlast
        {
            get => tlast;
            set => tlast = value;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private clsT tlast = default;

        public ConcurrentQueue<clsT> qT { get; set; } = new ConcurrentQueue<clsT>();            //log queue
        public SortedDictionary<int, clsCalTable> CalTables { get; set; }             //basically a dictionary of calTables   0=empty/not trained
        public clsConfig C { get; set; } = new clsConfig();                           //prototype for configuration parameters
        public clsCalTable CalNew { get; set; } = null;                               //CalTable used for calibration
        public clsT Tcal
        {
            get => tcal;                                  //save T for later display of resistance and signal.
            set => tcal = value;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private clsT tcal = default;

        public List<clsT> CalConfirmL { get; set; } = new List<clsT>();                //list of confirmation steps for a cal table 
        public List<clsUOM.DistUOM> CalDistL { get; set; } = new List<clsUOM.DistUOM>();//list of column A distances as DistUOM objects  
        public List<clsUOM.DistUOM> CalConfirmErrL { get; set; } = new List<clsUOM.DistUOM>();//error of the confirm relative to requested dist
        public bool MsgBoxError { get; set; } = true;       //display error message with sync()
        public bool calsInitialized { get; set; } = false;           //true when we have accessed one time
        public bool configInitialized { get; set; } = false;           //true when we have accessed one time
        public bool ErrorLog { get; set; } = false;         //log errors
        public ConcurrentQueue<(int, string)> ErrorQ { get; set; } = new ConcurrentQueue<(int, string)>();               //queue of errorCodes from all methods
        public bool sendNewCal { get; set; } = false;                //tells Dms.Sync to initiate SetCal("C" reads properties directly
        public E_DMSstate DMSstate { get; set; } = E_DMSstate.off;   //set in this DLL to track current state.
        private Stopwatch swStream = Stopwatch.StartNew();           //track and limit repeat "T stream 1" requests
        private bool calsReloaded_ { get; set; } = false;
        public bool Standby { get; set; } = false;                    //when true, sync only updates target, opticPWR=0
        public bool streamOn { get; set; } = false;                  //if false, we need to "T stream 0"
        public DateTime StreamAlive { get; set; } = DateTime.Now;    //if > 20sec after now, send keepAlive ("/sa") packet
        public bool tareResetFlag { get; set; } = false;             //if true, set TareN=cT.distnC and TareF=cT.distfC on next Sync() call
        public bool getTcal { get; set; } = false;                   //copy last received Target to Tcal on next Sync() call

        #region "init and init related  ---------------------------------"

        //constructor.
        public clsDMS()
        {
            Com = new clsCom();

            CalTables = new SortedDictionary<int, clsCalTable>();
            calsInitialized = false;
            configInitialized = false;
        }

        public clsDMS(ComboBox cmb) : this()
        {   //create clsDMS object with COM combobox handled by clsDMS
            Com = new clsCom(cmb, false);   //we do not open port here because of multiple constructors in DLL each with different cmb
        }

        public clsDMS(clsComConnect comcon) : this()
        {   //create clsDMS object with clsComConnect object defining Com port
            Com = new clsCom(comcon, false);   //init comcon object but don't open port here
        }

        // tells DMSClass to set the tare to the last target reading (relative to face and tip)
        public void tareReset()
        {
            tareResetFlag = true;                           //don't do it now unless sync() is in progress
        }

        public async Task<(int er, bool delta)> Sync(bool ForceInit = false, bool ForceCalLoad = false)
        {   //This cycles through support functions, syncing changes to the DWM class data and also updating the target.
            //The main timer just calls Sync and checks which lists have updates whenever we return with CalReload.Status==0 (as CalReload.Status)
            //ForceInit will load cals and config if still connected, but not zero the powerup flag so Tag DMS is skipped
            //else Sync() will call getConfig ones, then only again after first power-up off/on.
            //if CalReload.Status < 0, MSgboxError controls message for the status code.
            //Also, updates array with target so caller doesn't have to call getTarget separately.
            #region "check port connection"
            if (Com == null) return await SyncRtn("Com=null", -1);     //Com object never created
            if (Com.Connect == null) return await SyncRtn("Com.Connect=null", -1); //comd object not initailized yet.

            if (Com.Connect.comType == ComUtil.eComTypes.WIFI)
            {
                if (Com.Connect.IPdicVal == null) return await SyncRtn("IP dictionary not setup", -1);    //Setup IP dictionary for WiFi adaptor
            }

            if (Com.openState != clsCom.E_OpenState.Open) Com.Open();  //open port if not done already
            if (Com.openState != clsCom.E_OpenState.Open) {
                System.Diagnostics.Debug.WriteLine($"Connection closed: {Com.Connect.Name}");
                return await SyncRtn("", -1);                         //Comm Port error not allowed

            }
            #endregion

            #region "Handle Actions that don't need a response CLI"
            //Set new Cal if C.SendNewCal
            if (sendNewCal && calsInitialized && configInitialized)
            {
                if (!await SetCal()) return await SyncRtn("SetCal failed", -1);
            }

            //init must happen after Setcal since we may edit config which needs SetCFg()
            if (ForceInit || !configInitialized)
            {
                if (!await GetConfig()) return await SyncRtn("GetConfig failed", -1);
            }

            //updates CalTables** required before calling getTarget
            if (!calsInitialized | ForceCalLoad)
            {
                if (!await GetCals()) {
                    System.Diagnostics.Debug.WriteLine($"cal load failed-retry");
                    if (!await GetCals()) return await SyncRtn("GetCal failed", -1);
                }
                System.Diagnostics.Debug.WriteLine($"cal loading complete");
            }

            //handle tareReset request. Put here so Config gets re-synced on the next lp
            if (tareResetFlag)
            {
                tareResetFlag = false;          //clear flag
                C.tareN.ValW =  Tlast.distnC.ToDbl(clsUOM.E_UOM.mm);
                C.tareF.ValW =  Tlast.distfC.ToDbl(clsUOM.E_UOM.mm);
            }


            if (Standby) C.opticPwr.ValW = 0;  //so GetTarget() returns 0 signal

            //logic to sync any configuration variable changes.
            if (C.configWrPending(false))
            {
                if (!await SetConfig()) return await SyncRtn("SetConfig failed", -1);
            }

            //handle standby mode
            if (Standby)
            {
                Tlast = new clsT();
                await Task.Delay(10);
                return await SyncRtn("", 0);
            }

            #endregion

            #region "Do GetTarget and analyze"
            //sets Target. done in case of a single test call of Sync()
            if (!await GetTarget()) return await SyncRtn("GetTarget failed", -1);

            if (getTcal)      //save last analyzed target as Tcal
            {
                Tcal = Tlast;
                getTcal = false;
            }

            return await SyncRtn("", 0);
            #endregion
        }

        public async Task<bool> Stop(bool confirm = true)
        {
            writeCLIrtn rtn;

            if (confirm) rtn = await TxRxCLI("stop", false);
            else
            {
                TxCLI("stop");
                rtn = new writeCLIrtn(false);
            }
            streamOn = false;

            return rtn.Err;
        }

        public async Task<bool> SetCal_old()
        {   //set cal table using C.CalNew (was previously stored in the EEprom). 
            //after the last point is sent we recieve the *require calTable index* to write to the command string!!!
            //This is to fall back to last calTableSlot if PC requests something invalid. 
            //We then query the CalTables for the actual slot statusa dn descr to re-populaate the data for the pc. should be same as CalNew. 
            if (!sendNewCal) return true;
            sendNewCal = false;
            if (CalNew == null) return await QuietRtn("sendNewCal with null cal object", false);
            if (!CalNew.ValidData(false, C.calTableMax.Val)) return await QuietRtn("setCal called but NewCal not valid", false);

            DMSstate = E_DMSstate.setCal;



            calsInitialized = false;    //we need to reload the CalTables variable on the next TestCom()
            //set cal header
            StringBuilder strSet = new StringBuilder();
            clsUOM.E_UOM uomCal = CalNew.Pnts[0].Distance.UOM;  //make sure all the same
            strSet.Append("setCal");
            if (CalNew.Channel != 1) strSet.Append(" channel " + CalNew.Channel.ToString());
            strSet.Append(" calTable " + CalNew.Slot.ToString());
            strSet.Append(" gain " + CalNew.Gain.ToString());
            strSet.Append(" uom " + clsUOM.UOMenumStr(uomCal, false));
            strSet.Append(" descr \"" + CalNew.Descr + "\"");

            writeCLIrtn cli = await TxRxCLI(strSet.ToString(), false);       //send header and send one point per line
            if (cli.Err) return util.bRtn($"setCal line1", false, false);
            if (cli.lstCLI[1] == "error") return false;                   //check for setCal error
           
            for (int cnt = 0; cnt < CalNew.Pnts.Count; cnt++)
            {   //new point lines at required CLI structure:  "-1 -1 0"
                cli = await TxRxCLI("");     //only returns when we receive a response

                if (cli.Err) return false;                  //major timeout error
                if (cli.lstCLI[0] != "setCal") return false;
                if (cli.lstCLI[1] != "point") return false;   //not valid responce
                strSet.Clear();
                strSet.Append(
                    CalNew.Pnts[cnt].Distance.ToDbl(clsUOM.E_UOM.mm).ToString("0.######") + " " +
                    CalNew.Pnts[cnt].signal.ToString("0.######") + " " +
                    CalNew.Pnts[cnt].snr.ToString());
                Com.qTX.Enqueue(strSet.ToString());
            }

            cli = await TxRxCLI("");     //only returns when we receive a response
            if (cli.Err) return false;                  //major timeout error

            //Stop point list
            Com.qTX.Enqueue("-1 -1 0");
            //Request cal confirmation required CLI structure:  "setCal -1 -1 -1 "

            cli = await TxRxCLI("setCal", true);              //
            if (cli.Err)
            {
                return util.bRtn($"post load 1", false, false);              //major timeout error
            }
            int calTableX = 0;
            bool Err1 = false;
            for (int i = 1; i < cli.lstCLI.Count;)
            {
                switch (cli.lstCLI[i++])
                {
                    case "calTable":
                        if (!int.TryParse(cli.lstCLI[i], out calTableX)) Err1 = true;
                        break;
                    default: break;
                }
                i++;
            }
            if (Err1) return util.bRtn($"Err=true on last line", false, false);       //didn't return calTableAvail (what cal table to use)
            if (calTableX != CalNew.Slot)   //the latter 2 tests should nbever evaluate as all pojnts were written to the requested slot, until memory (fualts?)
            {   //prompting may not be necessary since we should never be allowed to create a confirmation for a slot which we don't know the status of. 
                MessageBox.Show($"calTAbleX:{calTableX} calnew.slot:{CalNew.Slot}");
            }
            return true;
        }

        public async Task<bool> SetCal()
        {   //set cal table using C.CalNew (was previously stored in the EEprom). 
            //all points are sent with the header in a single command line.
            if (!sendNewCal) return true;
            sendNewCal = false;
            if (CalNew == null) return await SetCalRtn($"sendNewCal with null cal object", false);
            if (!CalNew.ValidData(false, C.calTableMax.Val)) return await SetCalRtn($"setCal called but CalNew not valid", false);

            DMSstate = E_DMSstate.setCal;
            StringBuilder strSet = new StringBuilder();
            await TxRxCLI("stop", false);                   //tell DMS to stop (in case it is)
            //construct command
            clsUOM.E_UOM uomCal = CalNew.Pnts[0].Distance.UOM;  //make sure all the same
            strSet.Append("setCal");
            if (CalNew.Channel != 1) strSet.Append(" channel " + CalNew.Channel.ToString());
            strSet.Append(" calTable " + CalNew.Slot.ToString());
            strSet.Append(" gain " + CalNew.Gain.ToString());
            strSet.Append(" uom " + clsUOM.UOMenumStr(uomCal, false));
            strSet.Append(" descr \"" + CalNew.Descr + "\"");
            strSet.Append(" points \"");
            for (int cnt = 0; cnt < CalNew.Pnts.Count; cnt++)   //all points, prefix with space, suffix with spaces between vallues
                strSet.Append(" " +
                    CalNew.Pnts[cnt].Distance.ToDbl(clsUOM.E_UOM.mm).ToString("0.######") + " " +
                    CalNew.Pnts[cnt].signal.ToString("0.######") + " " +
                    CalNew.Pnts[cnt].snr.ToString());
            //send command
            writeCLIrtn cli = await TxRxCLI(strSet.ToString(), false);
            if (cli.Err) return await SetCalRtn("strSet error on TxRx", false);
            //if no error the CalTables in the DMS=the same as used in calculations
            return await SetCalRtn("", true);
        }

        public enum RdCLIfilter { target, notTarget, any };
        public async Task<string> RdCLI(RdCLIfilter filter)
        {   //read com donPOrt or WiFi Queues according to bluetooth/usb or wifi
            string strCli = "";
            for (int i = 0; i < 5; i++)
            {
                if (Com.Connect.comType == ComUtil.eComTypes.WIFI)
                {   //WiFi connection
                    Packet rxP = await X_util.X_dqTimed(Com.Connect.IPdicVal.WiFiRxQ, 1000);
                    if (rxP == null) return "";
                    else strCli = rxP.Str.Trim();
                }
                else //USB or Bluetooth
                    strCli = (await X_util.X_dqTimed(Com.qRX, 1000)).Trim();

                if (strCli == "") return "";
                if (filter == RdCLIfilter.any) return strCli;
                bool T = strCli.StartsWith("T") || strCli.StartsWith("getTarget");
                if (filter == RdCLIfilter.notTarget && !T) return strCli;
                if (filter == RdCLIfilter.target & T) return strCli;
            }
            return "";
        }

        /// Checks whether the next packet available to Rx is a target packet
        public bool RxCLIPeak_isTarget()
        {
            if (Com.Connect.comType == ComUtil.eComTypes.WIFI)
            {
                if (Com.Connect.IPdicVal.WiFiRxQ.Count == 0) return false;
                else
                {
                    if (Com.Connect.IPdicVal.WiFiRxQ.TryPeek(out Packet p))
                        if (p.Str.StartsWith("T ")) return true;
                    return false;
                }
            }
            else //USB or Bluetooth
            {
                if (Com.qRX.Count == 0) return false;
                else
                {
                    if (Com.qRX.TryPeek(out string s))
                        if (s.StartsWith("T ")) return true;
                    return false;
                }
            }
        }

        /// <summary>   Query how many packets are available. </summary>
        /// <returns>   the number of packets waiting in the receive queue. </returns>
        public int RxCLI_cnt()
        {
            if (Com.Connect.comType == ComUtil.eComTypes.WIFI)
            {   //WiFi connection
                return Com.Connect.IPdicVal.WiFiRxQ.Count;
            }
            else //USB or Bluetooth
                return Com.qRX.Count;
        }

        public async Task<string> RxCLI()
        {
            string str = "";
            if (Com.Connect.comType == ComUtil.eComTypes.WIFI)
            {   //WiFi connection
                Packet rxp = await X_util.X_dqTimed(Com.Connect.IPdicVal.WiFiRxQ, 1000);
                if (rxp == null) str = null;
                else str = rxp.Str.Trim();
            }
            else //USB or Bluetooth
                str = (await X_util.X_dqTimed(Com.qRX, 1000)).Trim();
            if (str == "sa")
            {
                StreamAlive = DateTime.Now;
            }
            return str;
        }

        public void TxCLI(string cmd)
        {
            if (Com.Connect.comType == ComUtil.eComTypes.WIFI)
            {   //WiFi connection
                clsCom.WifiTx.Enqueue(new Packet(cmd, Com.Connect.IPdicVal.IP, -1));
            }
            else //USB or Bluetooth
            {
                if (cmd.StartsWith("/")) Com.qTX.Enqueue(cmd);       //add a slash if missing
                else Com.qTX.Enqueue("/" + cmd);
            }
#if DEBUG
            System.Diagnostics.Debug.WriteLine($"cmd sent:{cmd}");
#endif
        }

        public class writeCLIrtn
        {   //multiple values returned from TxRxCLI (originall just string and Err)
            public string strCLI;              //raw return value
            public List<string> lstCLI;        //raw split 
            public bool Err = false;             //error flag
            public writeCLIrtn(bool err)
            {
                Err = err;
            }
        }

        public async Task<writeCLIrtn> TxRxCLI(string cmd, bool TXsuppress = false)
        {   //Function to transmit a command and return the response from the DMS
            string cmdRtn = cmd;                           //validate return value when return string@3 returned
            int attempts = 2;
            writeCLIrtn rtn = new writeCLIrtn(false);

            //"/" prefix sent to Queue, but with no "/" the return value does not have one either. Strip/skip it here
            if (cmdRtn.StartsWith("/")) cmdRtn = cmdRtn.Substring(1);
            //only first word is returned by DLL
            if (cmdRtn.Contains(" ")) cmdRtn = cmdRtn.Split(' ')[0];

            if (cmd != "" && !TXsuppress) TxCLI(cmd);

            do
            {
                rtn.strCLI = await RxCLI();
                if (rtn.strCLI == null || rtn.strCLI == "")
                {
                    TxCLI("stop");                                      //on no or improper response, send stop 
                    if (cmd != "stop") TxCLI(cmd);                     //reissue command
                    System.Diagnostics.Debug.WriteLine($"writeCLI retry:{X_util.X_SafeGet(rtn.lstCLI, 0, "")}");
                    streamOn = false;
                    attempts--;
                    continue;
                }

                if (cmd != "") //we are looking fora  response
                {
                    if (rtn.strCLI.StartsWith("T ") || //drop target packets
                        rtn.strCLI.StartsWith("ka ") || //drop leftover keepAlive packets
                        rtn.strCLI.StartsWith("sa ")) //drop leftover sa packets
                        continue;   //usually due to a 2 second timeout Stop (send action) being sent by the sync()
                    rtn.lstCLI = util.lineSplit(rtn.strCLI);
                    if (X_util.X_SafeGet(rtn.lstCLI, 0, "") == cmdRtn) return rtn;
                    continue;
                }
                //if we are looking forTarget packets
                return rtn;     //nothing to validate

            } while (attempts > 0);
            rtn.Err = true;                                             //indicate a major error occured
            return rtn;
        }

        //standard status CLI packet with error descriptor
        public async Task<List<writeCLIrtn>> TargetCLI_X()   //writes packet, verifies return value. Repeats once if incorrect packet returned
           //according to interface spec. sending "T" resets LP filters. don't recommend
        {   //Request DMS target status and save in cT in the Class
            int attempts = 2;
            List<writeCLIrtn> rtnL = new List<writeCLIrtn>();
            writeCLIrtn rtn = new writeCLIrtn(false);

            //streaming mode is much faster, but "stop" also exits streaming
            string cmd = "T stream 1";                          //start continuous mode
            for (int i = 0; i < attempts; i++)
            {
                if (!streamOn)
                {
                    TxCLI(cmd);                               //enqueue command to stream
                    streamOn = true;
                    StreamAlive = DateTime.Now;                    //keepAlive timer reset
                }
                if (swStream.ElapsedMilliseconds > 2000)   //no need to spam this so limit to query every 2 secs
                {
                    swStream.Restart();
                    if ((DateTime.Now - StreamAlive).TotalSeconds > 20) TxCLI("sa");  //send keep live every 20 sec

                }
                while (true)
                {
                    rtn.strCLI = await RxCLI();
                    if (rtn.strCLI == null) break;                  //timed out waiting for "T" packet
                    if (rtn.strCLI.StartsWith("T "))
                    {
                        rtn.lstCLI = util.lineSplit(rtn.strCLI);
                        rtnL.Add(rtn);                                 //select the last packet with this structure
                    }
                    else System.Diagnostics.Debug.WriteLine($"packet discarded:{C.serial.ToString()}:{rtn.strCLI}");

                    if (RxCLI_cnt() == 0)
                        break;
                }

                if (rtnL.Count == 0)
                {
                    System.Diagnostics.Debug.WriteLine($"writeCLI second attemp:{X_util.X_SafeGet(rtn.lstCLI, 0, "")}");
                    TxCLI("stop");                          //on no or improper response, send stop 
                    streamOn = false;
                }
            }
            return rtnL;                                              //full attempts, return error
        }

        public async Task<List<writeCLIrtn>> TargetCLI()   //writes packet, verifies return value. Repeats once if incorrect packet returned
          //according to interface spec. sending "T" resets LP filters. don't recommend
        {   //Request DMS target status and save in cT in the Class
            int attempts = 2;
            List<writeCLIrtn> rtnL = new List<writeCLIrtn>();
            writeCLIrtn rtn = new writeCLIrtn(false);
            string cmd = "T stream 1";                          //start continuous mode
            for (int i = 0; i < attempts; i++)
            {
                if (!streamOn)
                {
                    TxCLI(cmd);                               //enqueue command to stream
                    streamOn = true;
                    StreamAlive = DateTime.Now;                    //keepAlive timer reset
                }
                if (swStream.ElapsedMilliseconds > 2000)   //no need to spam this so limit to query every 2 secs
                {
                    swStream.Restart();
                    if ((DateTime.Now - StreamAlive).TotalSeconds > 20) TxCLI("sa");  //send keep live every 20 sec

                }
                while (true)
                {
                    rtn.strCLI = await RxCLI();
                    if (rtn.strCLI == null) break;                  //timed out waiting for "T" packet
                    if (rtn.strCLI.StartsWith("T "))
                    {
                        rtn.lstCLI = util.lineSplit(rtn.strCLI);
                        rtnL.Add(rtn);                                 //select the last packet with this structure
                    }
                    else System.Diagnostics.Debug.WriteLine($"packet discarded:{C.serial.ToString()}:{rtn.strCLI}");

                    if (rtnL.Count > 0)
                        if (RxCLI_cnt() == 0)
                            return rtnL;
                }

                System.Diagnostics.Debug.WriteLine($"writeCLI attemp:{i.ToString()}:{X_util.X_SafeGet(rtn.lstCLI, 0, "")}");
                TxCLI("stop");                          //on no or improper response, send stop 
                streamOn = false;
            }
            return rtnL;
        }

        public async Task<writeCLIrtn> TargetCLI_old()   //writes packet, verifies return value. Repeats once if incorrect packet returned
            //according to interface spec. sending "T" resets LP filters. don't recommend
        {   //Request DMS target status and save in cT in the Class
            int attempts = 2;
            writeCLIrtn rtn = new writeCLIrtn(false);

            //streaming mode is much faster, but "stop" also exits streaming
            string cmd = "T stream 1";                          //start continuous mode
            for (int i = 0; i < attempts; i++)
            {
                if (!streamOn)
                {
                    TxCLI(cmd);                               //enqueue command to stream
                    streamOn = true;
                    StreamAlive = DateTime.Now;                    //keepAlive timer reset
                }
                if (swStream.ElapsedMilliseconds > 2000)   //no need to spam this so limit to query every 2 secs
                {
                    swStream.Restart();
                    if ((DateTime.Now - StreamAlive).TotalSeconds > 20) TxCLI("sa");  //send keep live every 20 sec

                }
                while (true)
                {
                    rtn.strCLI = await RxCLI();
                    if (rtn.strCLI == null) break;                  //timed out waiting for "T" packet
                    if (!rtn.strCLI.StartsWith("T "))
                    {
                        System.Diagnostics.Debug.WriteLine($"packet discarded:{C.serial.ToString()}:{rtn.strCLI}");
                        continue;     //not a "T ..." packet, keep waiting 
                    }
                    rtn.lstCLI = util.lineSplit(rtn.strCLI);
                    return rtn;                                 //return the status packet
                }

                System.Diagnostics.Debug.WriteLine($"writeCLI second attemp:{X_util.X_SafeGet(rtn.lstCLI, 0, "")}");
                TxCLI("stop");                          //on no or improper response, send stop 
                streamOn = false;
            }
            rtn.Err = true;
            return rtn;                                             //full attempts, return error
        }

        /// <summary> 
        /// Function to collect configuration variables from DMS. 
        /// configuration is established as an instance of a class in this DLL (C). If the DMS interface 
        /// changes, then these items should also change. 
        /// </summary>
        /// <returns>True if no write error and no response error and at least 12 CLI items</returns>
        public async Task<bool> GetConfig()
        {

            DMSstate = E_DMSstate.getConfig;
            writeCLIrtn rtn = await TxRxCLI("getConfig", false);  //error message displayed by calling function
            if (rtn.Err) return false;
            int iStatus = C.listToConfig(rtn.lstCLI, true);
            if (iStatus != 0) return false;
            configInitialized = true;
            return true;
            
        }

        /// <summary> 
        /// Function to retrieve calibration tables from DMS. With option to
        /// "stop" streaming mode as required. When streaming is active the DMS responds at
        /// every Low Pass filter interval (consumes serial bus resources). 
        /// If getCal is called when streaming mode is active then the return value is a full packet with header and tail with data in
        /// between. 
        /// When iterating through the calTables, this function adds Cal tables to the dictionary. If the same calTable
        /// slot is returned a second time, the earlier copy is replaced.
        /// </summary>
        /// <returns>True if no write error and no response error and valid lists</returns>
        public async Task<bool> GetCals()
        {
            DMSstate = E_DMSstate.getCal;
            CalTables.Clear();                                  //clsDMS level dictionary. delete and reload if necessary
            List<clsCalPnt> lstPnts = new List<clsCalPnt>();    //temp storage for each cal until too new SortedDictionary<int, clsCalTable> CalTables
            List<int> lstC = new List<int>();                   //list of calTables used to create loops
            if (streamOn)
            {
                await TxRxCLI("stop", false);                      //streaming conflicts with this command execution
                streamOn = false;
            }

            if (C.calTableAvail.Avail)                          //list from DMS is most efficient
            {
                List<string> lstStr = util.lineSplit(C.calTableAvail.Val); //not available until we reboot or aquired a new unit so....
                foreach (string s in lstStr) lstC.Add(int.Parse(s));
            }
            else
                for (int i = 1; i <= C.calTableMax.Val; i++) lstC.Add(i);    //data entry units (unlikely scenario, but possible)


            clsCalTable cal;                                    //instance of clsCalTable created for eack cal table present in DMS
            foreach (int cali in lstC)
            {   //read all the tables into calTables***
                writeCLIrtn rtn = await TxRxCLI("getCal calTable " + cali.ToString(), false); //at time or writing, api not update to include optional calTable
                if (rtn.Err) return GetCalsRtn($"cal table error:{cali}", false);

                cal = new clsCalTable();
                cal.Channel = 1;

                for (int i = 1; i < rtn.lstCLI.Count;)
                {
                    switch (rtn.lstCLI[i])
                    {   //alternate command word and value
                        case "channel":             //not in api as of Jun 2024
                            if (!int.TryParse(rtn.lstCLI[i + 1], out cal.Channel))
                                return GetCalsRtn("cal " + cali.ToString() + " ch", false);
                            break;
                        case "RCgain":             //not in api as of Jun 2024
                            if (!int.TryParse(rtn.lstCLI[i + 1], out cal.RCgain))
                                return GetCalsRtn("cal " + cali.ToString() + " RCgain", false);
                            break;

                        case "calTable":
                            if (!int.TryParse(rtn.lstCLI[i + 1], out cal.Slot))         //calTable number in DMS
                                return GetCalsRtn("cal " + cali.ToString() + " calTable", false);
                            break;
                        case "descr":
                            cal.Descr = rtn.lstCLI[i + 1];                                  //calTable name
                            if (cal.Descr.Length > 24 || cal.Descr.Length == 0)
                                return GetCalsRtn("cal " + cali.ToString() + " descr", false);
                            break;
                        case "gain":
                            if (!int.TryParse(rtn.lstCLI[i + 1], out cal.Gain))
                                return GetCalsRtn("cal " + cali.ToString() + " gain", false);
                            break;
                        case "pntCnt":
                            if (!int.TryParse(rtn.lstCLI[i + 1], out int pntCntTemp))
                                return GetCalsRtn("cal " + cali.ToString() + " pntCnt", false);
                            break;
                        case "points":
                            string[] pnts = util.lineSplit(rtn.lstCLI[i + 1]).ToArray();  //string with space sparator
                            lstPnts.Clear();
                            if (pnts.Length % 3 > 0)
                                return GetCalsRtn("cal " + cali.ToString() + " points length", false);
                            for (int cnt = 0; cnt < pnts.Length; cnt += 3)
                            {
                                clsCalPnt cp = new clsCalPnt();              //temp clsCalPnt structure
                                string s1 = pnts[cnt];
                                double d1 = util.strToDbl(s1, min: double.MinValue, max: double.MaxValue);
                                cp.Distance.Scalar = d1;
                                cp.Distance.UOM = C.uom.Val;
                                if (!double.TryParse(pnts[cnt + 1], out cp.signal))
                                    return GetCalsRtn("cal " + cali.ToString() + " points Y", false);
                                if (!int.TryParse(pnts[cnt + 2], out cp.snr))
                                    return GetCalsRtn("cal " + cali.ToString() + " points Z", false);
                                lstPnts.Add(cp);                                       //all the points   
                            }
                            cal.Pnts = lstPnts.ToList();                               //copy of temp list for each cal table
                            break;
                        case "cs":      //don't complan about the error message as last value. will be added in future versions
                            break;
                        default: MessageBox.Show("unknown cal label:" + rtn.lstCLI[i]); break; //catch new command if the interface was updated     
                    }
                    i += 2;
                }
                System.Diagnostics.Debug.WriteLine($"getCal:{cal.Slot.ToString()}:");
                if (CalTables.ContainsKey(cal.Slot)) //just in case something funny from DMS
                {
                    System.Diagnostics.Debug.WriteLine($"***cal slot dupe:{cal.Slot.ToString()}:{C.serial.Val.ToString()}");
                    CalTables.Remove(cal.Slot);
                }
                CalTables.Add(cal.Slot, cal);           //add DMS calTable indexed by calTable index
            }
            calsInitialized = true;
            calsReloaded_ = true;   //signal caller that CalTable read is success and we have loaded new cals
            return true;
        }

        /// <summary>   Function to Send replacement (changed) configuration parameters DMS. 
        /// configuration is established as an instance of a class in this DLL (C). 
        /// It writes variables with the write flag set to True, then update the class. 
        /// Before calling setConfig Set valWitem="C", and Val=new value in the class. </summary>
        /// <returns>   True if no errors, false if com errors or parameters not set. </returns>
        public async Task<bool> SetConfig()
        {
            DMSstate = E_DMSstate.setConfig;
            if (!configInitialized)
            {
                MessageBox.Show("Error:setConfig called before getConfig");
                System.Diagnostics.Debug.WriteLine("Error:setConfig called before getConfig");
                return false;
            }
            List<string> lstSetLines = C.strBldSetCmd(255, false);   //build up to ~16 lines of 8 each
            bool Err = false;
            foreach (string line in lstSetLines)
            {
                Err |= (await TxRxCLI(line, false)).Err;
            }
            Err |= !await GetConfig();                                        //also refreshes the Class and confirms values entered and available in DMS
            return !Err;


        }

        public async Task<bool> GetTarget()
        {   //Get TargetStatus from DMS

            DMSstate = E_DMSstate.getTarget;
            clsT t = new clsT();

            List<writeCLIrtn> rtnL = await TargetCLI();
            writeCLIrtn rtn;
            if (rtnL.Count > 0) rtn = rtnL.Last();
            else return false;

            int iStatus = t.listToT(rtn.lstCLI, clsUOM.E_UOM.mm, C, true);
            if (iStatus > 0) return false;

            //convert signal into distance using CalTables. 
            //We could do this in a separate function, but the target data is already stored here. 
            if (CalTables.TryGetValue(C.calTable.Val, out clsCalTable ct))
                sigToDist(ref t, ct);        //convert signal to distance
            //let N=near face and F=far face;
            t.tareN = new clsUOM.DistUOM(t.distnC.ToDbl(clsUOM.E_UOM.mm) - C.tareN.Val, clsUOM.E_UOM.mm);
            t.tareF = new clsUOM.DistUOM(t.distfC.ToDbl(clsUOM.E_UOM.mm) - C.tareF.Val, clsUOM.E_UOM.mm);
            Tlast = t;
            return true;
        }

        public int CalTablesToComboBox(ComboBox cmb)
        {
            if (cmb == null) return 0;
            cmb.Items.Clear();
            if (CalTables == null) return 1;
            for (int i = 1; i <= C.calTableMax.Val; i++)
            {   //calTableMax is per cabinet limits
                if (CalTables.TryGetValue(i, out clsCalTable calTableX))
                    cmb.Items.Add(calTableX);
                else
                {
                    clsCalTable calTable = new clsCalTable();   //just add eempty
                    calTable.Descr = "empty";
                    calTable.Slot = i;
                    cmb.Items.Add(calTable);
                }
            }
            if (C.calTable.Val >= 1 && C.calTable.Val <= C.calTableMax.Val)
                cmb.SelectedIndex = C.calTable.Val - 1;
            else cmb.SelectedIndex = -1;  //make no selection
            return 0;
        }

        #endregion
        #region "sub-functions" 

        public double distToSig(clsUOM.DistUOM dist, clsCalTable calTable)
        {   //interpolate signal given distance in mm, and one DleftCalCurve data table
            //WARRNING We don't call if the cal table interpolated to 0.0 in GetTarget(). 
            var calPnts = calTable.Pnts;
            if (!calTable.ValidData(true, 24)) return 0;   //no interpolation on an invalid table
            double y = 0;

            for (int i = 0; i < calPnts.Count - 1; i++) //2nd to last item is last interval
                if (util.InRange(dist.ToDbl(clsUOM.E_UOM.mm), calPnts[i].Distance.ToDbl(clsUOM.E_UOM.mm), calPnts[i + 1].Distance.ToDbl(clsUOM.E_UOM.mm)))  //high value (higher resistance) = lower signal
                {
                    y = calPnts[i].signal + (dist - calPnts[i].Distance).ToDbl(clsUOM.E_UOM.mm) *
                    (calPnts[i + 1].signal - calPnts[i].signal) / (calPnts[i + 1].Distance - calPnts[i].Distance).ToDbl(clsUOM.E_UOM.mm);
                    break;
                }
            return y;
        }

        public bool sigToDist(ref clsT target, clsCalTable calTable)
        {   //interpolate distance given signal, a ByRef TargetStatus structure, and a calTable
            bool ltHardResistance = C.RCDcode.Val != "D" && C.RCDcode.Val != "d"; //don't calculate resistance in this DMS mode. 

            var calPnts = calTable.Pnts;
            if (calPnts == null || calPnts.Count < 3) return false;    //need at least two sets of values (3 to ignore low valued head item)

            for (int i = calPnts.Count - 2; i >= 0; i--) //go along table and pick the interval
            {
                if (util.InRange(target.signal, calPnts[i].signal, calPnts[i + 1].signal))
                //High resistance = lower signal and high signal=lower range
                {
                    //keep old condition tests in with logic so we can change individual requirements easily.
                    //The interpolations MUST BE CODED AS LATE AS POSSIBLE!!!
                    //assiging bad values (divide by zero) to a variable/plotting point can take out the whole task causing a lockup.
                    if (calPnts[i].signal < calPnts[i + 1].signal)  //high signal = lower distance (8V1)
                    {
                        target.distnC.Scalar = calPnts[i].Distance.ToDbl(clsUOM.E_UOM.mm) + ((target.signal - calPnts[i].signal) *
                            (calPnts[i + 1].Distance - calPnts[i].Distance).ToDbl(clsUOM.E_UOM.mm) / (calPnts[i + 1].signal - (calPnts[i].signal)));
                        target.distnC.UOM = clsUOM.E_UOM.mm;
                        //for SNR curvei
                        double snrN = calPnts[i].snr +
                            (target.signal - calPnts[i].signal) * (calPnts[i + 1].snr - (double)calPnts[i].snr) / (calPnts[i + 1].signal - calPnts[i].signal);

                        if (ltHardResistance)
                        {
                            double snrp = target.snr * 100 / snrN;
                            if (ltHardResistance) target.snrp = snrp;
                        }

                    }
                    else //( TQ or Commanded)
                    {
                        target.distfC.Scalar = calPnts[i].Distance.ToDbl(clsUOM.E_UOM.mm) + ((target.signal - calPnts[i].signal) *
                            (calPnts[i + 1].Distance - calPnts[i].Distance).ToDbl(clsUOM.E_UOM.mm) / (calPnts[i + 1].signal - (calPnts[i].signal)));
                        target.distfC.UOM = clsUOM.E_UOM.mm;
                    }

                }
            }

            return true;
        }

        //helper to both return and display the error message in a standard way
        async Task<(int er, bool delta)> SyncRtn(string str = "", int status = -1)   //we aren't going to do . status = 2)
        {
            if (str != "")
            {
                if (MsgBoxError) MessageBox.Show(str);
                ErrorQ.Enqueue((status, str));          //log error messages and codes in the calling sequence
                X_util.X_Clear(ErrorQ, 99);             //allow no more than 99 items in the last (to limit memory)
            }
            if (status != 0)                            //clear values if bad call
            {
                Tlast.Clear();
                await Task.Delay(1);
            }

            bool cr = false;
            if (calsReloaded_ && calsInitialized)
            {
                cr = true;
                calsReloaded_ = false;
            }

            return (status, cr);
        }

        //helper to return a value in a standard way (the message is not displayed)
        internal static async Task<bool> QuietRtn(string msg = "", bool rtn = false)   //we aren't going to do . status = 2)
        {
            await Task.Delay(1);
            return rtn;
        }

        //helper to both return and display the error message in a standard way. the difference is that setCal still has to clear some variables
        async Task<bool> SetCalRtn(string msg = "", bool rtn = false)   //we aren't going to do . status = 2)
        {
            if (msg != "") MessageBox.Show(msg);
            await Task.Delay(1);
            configInitialized = false;
            calsInitialized = false;
            return rtn;
        }

        //helper to both return and display the error message in a standard way
        bool GetCalsRtn(string msg = "", bool rtn = false)
        {
            CalTables.Clear();
            calsInitialized = false;
            calsReloaded_ = true;
            if (msg != "") MessageBox.Show(msg);
            return rtn;
        }

        #endregion

    }
}
