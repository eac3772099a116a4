using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace TagState_v1
{
    /// <summary>
    /// Timestamped values from the sensor. Sent by sensor as a CSV, e.g.  T,230831132249,temp,26.875,signal,-38.5,snr,43
    /// 
    /// A struct does not need a constructor, and will initialize all values to 0
    /// </summary>
    public struct clsT
    {
        /// <summary>
        /// Set from the host clock when listToT runs, not from the list contents. It is
        /// DateTime.MinValue after Clear.
        /// </summary>
        public DateTime Timestamp;
        
        /// <summary>temp in deg C</summary>
        public double temp;

        /// <summary>signal in dBm,  negative value ... 
        /// digitizer code =  4 * dBm + 400, e.g. -40db is 200</summary>
        public double signal;

        /// <summary>signal/noise ratio in db</summary>
        public int snr;

        /// <summary>near display distance format</summary>
        public clsUOM.DistUOM distn;

        /// <summary>far distance format</summary>
        public clsUOM.DistUOM distf;

        /// <summary>fraction of max SNR ... snr/255</summary>
        public double snrp;

        /// <summary>peak fit numerator</summary>
        public int num;

        /// <summary>peak fit denominator</summary>
        public int den;

        /// <summary>x axis gravity value in gee</summary>
        public double gX;

        /// <summary>Y axis gravity value in gee</summary>
        public double gY;

        /// <summary>z axis gravity value in gee</summary>
        public double gZ;

        /// <summary>Battery charging indication </summary>
        public int batChg;

        /// <summary>RSSI wifi signal strength in dbm</summary>
        public int rssi;

        /// <summary>channel 2 signal in dBm,  negative value ...
        /// digitizer code =  4 * dBm + 400, e.g. -40db is 200</summary>
        public double signal2;

        /// <summary>channel 2 signal/noise ratio in db</summary>
        public int snr2;

        /// <summary>channel 2 near display distance format</summary>
        public clsUOM.DistUOM distn2;

        /// <summary>channel 2 far distance format</summary>
        public clsUOM.DistUOM distf2;

        /// <summary>channel 2 fraction of max SNR ... snr/255</summary>
        public double snrp2;

        /// <summary>channel 2 peak fit numerator</summary>
        public int num2;

        /// <summary>channel 2 peak fit denominator</summary>
        public int den2;

        /// <summary>channel 1 SNR, 0-100 percent of max allowed SNR</summary>
        public double snr100;

        /// <summary>channel 2 SNR, 0-100 percent of max allowed SNR</summary>
        public double snr100_2;

        /// <summary>X axis angle of 2 axis tilt sensor</summary>
        public double angleX;

        /// <summary>Y axis angle of 2 axis tilt sensor</summary>
        public double angleY;

        /// <summary>calibration target distance</summary>
        public clsUOM.DistUOM distnC;

        /// <summary>calibration target for far</summary>
        public clsUOM.DistUOM distfC;

        /// <summary>calibration target distance ch2</summary>
        public clsUOM.DistUOM distn2C;

        /// <summary>calibration target for far ch2</summary>
        public clsUOM.DistUOM distf2C;

        /// <summary>near tare ch1</summary>
        public clsUOM.DistUOM tareN;
        /// <summary>far tare ch1</summary>
        public clsUOM.DistUOM tareF;
        /// <summary>distance to use for calibration</summary>
        public clsUOM.DistUOM calDist;


        /// <summary>
        /// Build a T value from a supplied list of key value pairs.
        /// Called from the asynch parsing when a Tval is received.
        /// Normalized So that x axis is normal to the back plane of the sensor and to the right when viewed from the front.;
        /// </summary>
        /// <param name="lstKV">The list of key value pairs. Always read csv as kv pairs, as data can be dropped.</param>
        /// <param name="uom">The units of meausure for distance.</param>
        /// <param name="skip0">if true, then the first key value pair is skipped. This is the case when "T" is prepended.</param>
        /// <returns>
        /// 0 - decode OK
        /// 1 - empty list
        /// 2 - list should have even number of entries
        /// 3 - list should have odd number of entries
        /// </returns>
        public int listToT(List<string> lstKV, clsUOM.E_UOM uom, clsConfig C, bool skip0 = true)
        {
            
            Clear();
            // Set after Clear, which writes DateTime.MinValue. The early returns come after this,
            // so a rejected list still leaves the struct cleared and stamped with the current
            // time.
            Timestamp = DateTime.Now;

            int i = 0;
            
            // An empty list is rejected before the parity checks. A list holding only the tag
            // passes with skip0 and gives a cleared value with only Timestamp and the derived
            // fields set.
            if (lstKV.Count == 0)  return 1;
            if(skip0)
            {
                i = 1;
                // With the leading tag, the count is one tag plus whole pairs, so it must be odd.
                // For example, T,temp,26.875,snr,43 has 5 items.
                if (lstKV.Count % 2 == 0) return 2;
            }
            else
            {
                if (lstKV.Count % 2 != 0) return 3;
            }       // i  can b 0 or 1, whichever the case may be.
            // Keys are matched by ordinal, case-sensitive equality. Unknown keys are skipped, and
            // a key that appears twice leaves the later value.
            while (i < lstKV.Count)       // read value pairs vos item i,  value key in item i+1.
            {
                string key = lstKV[i++];
                string val = lstKV[i++];

                if (key == "temp") util.strToDbl(out this.temp, val, Double.NaN, double.MinValue, double.MaxValue);
                if (key == "signal") util.strToDbl(out this.signal, val, Double.NaN, double.MinValue, double.MaxValue);
                if (key == "snr") util.strToInt(out this.snr, val, 0, Int32.MinValue, Int32.MaxValue);

                if (key == "distn")
                {
                    // Distances carry no unit in the list. The unit comes from the uom argument,
                    // not from C.uom.
                    distn = new clsUOM.DistUOM();
                    util.strToDbl(out distn.Scalar, val, Double.NaN, double.MinValue, double.MaxValue);
                    distn.UOM = uom;
                }
                if (key == "distf")
                {
                    distf = new clsUOM.DistUOM();
                    util.strToDbl(out distf.Scalar, val, Double.NaN, double.MinValue, double.MaxValue);
                    distf.UOM = uom;
                }
                if (key == "snrp") util.strToDbl(out this.snrp, val, Double.NaN, double.MinValue, double.MaxValue);
                if (key == "num") util.strToInt(out this.num, val, 0, Int32.MinValue, Int32.MaxValue);
                if (key == "den") util.strToInt(out this.den, val, 0, Int32.MinValue, Int32.MaxValue);
                
                if (key == "signal2") util.strToDbl(out this.signal2, val, Double.NaN, double.MinValue, double.MaxValue);
                if (key == "snr2") util.strToInt(out this.snr2, val, 0, Int32.MinValue, Int32.MaxValue);
                if (key == "distn2")
                {
                    distn2 = new clsUOM.DistUOM();
                    util.strToDbl(out distn2.Scalar, val, Double.NaN, double.MinValue, double.MaxValue);
                    distn2.UOM = uom;
                }
                if (key == "distf2")
                {
                    distf2 = new clsUOM.DistUOM();
                    util.strToDbl(out distf2.Scalar, val, Double.NaN, double.MinValue, double.MaxValue);
                    distf2.UOM = uom;
                }

                if (key == "snrp2") util.strToDbl(out this.snrp2, val, Double.NaN, double.MinValue, double.MaxValue);
                if (key == "num2") util.strToInt(out this.num2, val, 0, Int32.MinValue, Int32.MaxValue);
                if (key == "den2") util.strToInt(out this.den2, val, 0, Int32.MinValue, Int32.MaxValue);
                

                if (key == "gX") util.strToDbl(out this.gX, val, Double.NaN, double.MinValue, double.MaxValue);
                if (key == "gY") util.strToDbl(out this.gY, val, Double.NaN, double.MinValue, double.MaxValue);
                if (key == "gZ") util.strToDbl(out this.gZ, val, Double.NaN, double.MinValue, double.MaxValue);

                if (key == "batChg") util.strToInt(out this.batChg, val, 0, Int32.MinValue, Int32.MaxValue);
                if (key == "rssi") util.strToInt(out this.rssi, val, 0, Int32.MinValue, Int32.MaxValue);
            }
            // snrMax is built read-only, with Val 0 until the device reports it. The division is
            // done in double, so snr 43 over snrMax 0 gives Infinity (NaN when snr is also 0), not
            // an exception. With snrMax 255, snr 43 gives 16.86.
            this.snr100 = 100.0 * snr / C.snrMax.Val;
            this.snr100_2 = 100.0 * snr2 / C.snrMax.Val;

            // Atan2 returns -pi..pi, which is -180..180 after conversion. Adding 90, then 360 to
            // negatives, keeps the result in 0..360. Example: gY -0.5 and gZ -0.866 give -150, +90
            // is -60, +360 is 300. With gY 0 and gZ 1 the result is 90.
            double angx = Math.Atan2(gY, gZ);
            this.angleY = angx * 180/Math.PI;
            this.angleY += 90;
            if (angleY < 0) angleY += 360;

            // Same 0..360 mapping as above. When no g keys arrive, all three stay 0 from Clear,
            // Atan2(0,0) is 0, and both angles come out as 90.
            double angy = Math.Atan2(gX, gZ);     // guessing here, gravity on x axis, gZ should be off y axis
            this.angleX = angy * 180 / Math.PI;
            this.angleX += 90;
            if (angleX < 0) angleX += 360;
            
            // angleY holds the gY/gZ angle and angleX the gX/gZ angle at this point. Both are
            // passed by reference to util.swap, so what each field finally holds depends on that
            // call. Read the atan2 pairing above together with it.
            util.swap(ref angleX, ref angleY);    // testing or lock mounting

            return 0;
        }

        /// <summary>
        /// initialize the struct to 0's
        /// </summary>
        public void Clear()
        {
            // Only the fields listed here are reset. snr100, snr100_2 and the calibration and tare
            // distances keep whatever they last held.
            Timestamp = DateTime.MinValue;
            temp = 0;
            signal = 0;
            snr = 0;
            distn.Set(0, clsUOM.E_UOM.mm);
            distf.Set(0, clsUOM.E_UOM.mm);
            snrp = 0;
            num = 0;
            den = 0;

            signal2 = 0;
            snr2 = 0;
            distn2.Set(0, clsUOM.E_UOM.mm);
            distf2.Set(0, clsUOM.E_UOM.mm);
            snrp2 = 0;
            num2 = 0;
            den2 = 0;

            gX = 0;
            gY = 0;
            gZ = 0;
            angleX = 0;
            angleY = 0;
            batChg = 0;
            rssi = 0;
        }
    }


    /// <summary>
    /// This has all of the configuration info. Sent as csv and processed, unless a range error occurs.
    /// </summary>
    public class clsConfig
    {
        /// <summary>Wifi SSID</summary>
        public clsConfigValstr SSID { get; set; } = new clsConfigValstr("SSID", 8, 32, false, true);

        /// <summary>pw max is 32 characters</summary>
        public clsConfigValstr SSIDpw { get; set; } = new clsConfigValstr("SSIDpw", 8, 32, false, true);


        /// <summary> digitizer averaging is 2^avg  ... default avgx resolves to 16000 cycles per second A/D conversion  </summary>
        public clsConfigValint avg { get; set; } = new clsConfigValint(12, 0, 12);
        /// <summary>default average.... when device starts</summary>
        public clsConfigValint avgDef { get; set; } = new clsConfigValint(12, 0, 12);
        /// <summary>Max digitizer averaging value supported by the device</summary>
        public clsConfigValint avgMax { get; set; } = new clsConfigValint(true);


        /// <summary>Currently selected cal Table index. This will impact throughput. Needs to be synched from device with every connect, or every save ???</summary>
        public clsConfigValint calTable { get; set; } = new clsConfigValint(1, 1, 24);
        /// <summary>currently selected calTable of channel 2</summary>
        public clsConfigValint calTable2 { get; set; } = new clsConfigValint(1, 1, 24);

        /// <summary>Max address for calibration table on device.. pagecount = ((calTableMax+1)* sizeof(calType) )/0x100 </summary>
        public clsConfigValint calTableMax { get; set; } = new clsConfigValint(true);

        /// <summary>Cal tables available in device. Unit/Customer/factory written, updated on connect update to device, and on cal upload or download. </summary>
        public clsConfigValstr calTableAvail { get; set; } = new clsConfigValstr("",0, 100, true);


        /// <summary>telnet can progress max line length of 255</summary>
        public clsConfigValint cmdLenMax { get; set; } = new clsConfigValint(true);


        /// <summary>"firmware version 2003.1" 4 digit integer or 5 digit decimal</summary>
        public clsConfigValdbl fwVer { get; set; } = new clsConfigValdbl(true);                     // 4 digit integer, 4 digit decimal, and two pad bytes

        /// <summary>WiFiDMS id num ... can be factory set the ssid and password so devices can auto connect</summary>
        public clsConfigValint idNum { get; set; } = new clsConfigValint(1,0, Int32.MaxValue);


        /// <summary>analog gain  .... inverse relationship to signal strength, lower gain to increase signal.</summary>
        public clsConfigValint gain { get; set; } = new clsConfigValint(100, 0, 100);

        /// <summary>channel 2 analog gain  .... inverse relationship to signal strength, lower gain to increase signal.</summary>
        public clsConfigValint gain2 { get; set; } = new clsConfigValint(100, 0, 100);

        /// <summary>serial number, factory set 0-65535</summary>
        public clsConfigValint serial { get; set; } = new clsConfigValint(true);

        /// <summary>max 24 char 255 not included, input on input need 25 chars length, allow 0 chars ???</summary>
        public clsConfigValstr HWstr { get; set; } = new clsConfigValstr("",0,24,true);                 // "WiFiDMS-Vn.2",    size 25, 24 chars plus 255

        /// <summary>max 20, Hardware name version, not printable, This can determine hardware...</summary>
        public clsConfigValstr HWcode { get; set; } = new clsConfigValstr("", 0, 20, true);

        /// <summary>calibration value slope for    </summary>
        public clsConfigValdbl Dpeak { get; set; } = new clsConfigValdbl(1, 0, 100);

        /// <summary>calibration value slope for channel 2    </summary>
        public clsConfigValdbl Dpeak2 { get; set; } = new clsConfigValdbl(1, 0, 100);

        /// <summary>near tare for ch1</summary>
        public clsConfigValdbl tareN { get; set; } = new clsConfigValdbl();

        /// <summary>farar for tare ch1</summary>
        public clsConfigValdbl tareF { get; set; } = new clsConfigValdbl();

        /// <summary>near tare for ch2</summary>
        public clsConfigValdbl tareN2 { get; set; } = new clsConfigValdbl();

        /// <summary>farar for tare ch2</summary>
        public clsConfigValdbl tareF2 { get; set; } = new clsConfigValdbl();

        /// <summary>length UOM to share with connected display</summary>
        public clsConfigValUOM uom { get; set; } = new clsConfigValUOM(clsUOM.E_UOM.mm);

        /// <summary>timer used to set temperature sensor resolution</summary>
        public clsConfigValint setTemp { get; set; } = new clsConfigValint(32, 0, 50);


        /// <summary>timestamp config, should be default on factory defaults</summary>
        public clsConfigValint TformatDef { get; set; } = new clsConfigValint(255, 1, 255);

        /// <summary>timestamp config, which fields should be reported.</summary>
        public clsConfigValint Tformat { get; set; } = new clsConfigValint(255, 1, 255);

        /// <summary>signing field, 24 characters</summary>
        public clsConfigValstr sign { get; set; } = new clsConfigValstr("", 0, 24);

        /// <summary>comma separated string for bit rates supported, e.g. "19200,57600,115200"</summary>
        public clsConfigValstr bpsRange { get; set; } = new clsConfigValstr("",0,100);

        /// <summary>current serial port bit rate, affects module control, and all device dialogs after this point</summary>
        public clsConfigValint bps { get; set; } = new clsConfigValint(19200, 9600, Int32.MaxValue);         // update dialog controls immediatly

        /// <summary>max value allowed for SNR, determines max value and 100% value. 0 max causes NaN and unknown dB value</summary>
        public clsConfigValint snrMax { get; set; } = new clsConfigValint(true);

        /// <summary>controls use of analog data for downstream communcation 0 - speaker only 1- speak and dwnsteam, 2 -downstream only</summary>
        public clsConfigValint analog1 { get; set; } = new clsConfigValint(0, 0, 100);               // 0-downstream, 1 - audio, 2-both
        /// <summary>channel 2 controls use of analog data for downstream communcation 0 - speaker only 1- speak and dwnsteam, 2 -downstream only</summary>
        public clsConfigValint analog2 { get; set; } = new clsConfigValint(0, 0, 100);               // 0-downstream, 1 - audio, 2-both


        /// <summary>device sample clock period, when sampling rate is 0, samples occur at this rate</summary>
        public clsConfigValdbl sampleClkPer { get; set; } = new clsConfigValdbl(true);           // config sample -po xx ... in ns

        /// <summary>probe serview code</summary>
        public clsConfigValstr RCDcode { get; set; } = new clsConfigValstr("",0,9,true);                    // unprintable, as bytes,, logging with 4 byte int

        /// <summary>sleep cycle, min 5 seconds between cycles.</summary>
        public clsConfigValint sleepCycle { get; set; } = new clsConfigValint(true);

        /// <summary>Battery voltage calibration value</summary>
        public clsConfigValdbl batVcal { get; set; } = new clsConfigValdbl(true);


        /// <summary>RC related flag... if this is true then the supplied calibration gain overrides the eeProm value stored in 24 byte cal table </summary>
        public clsConfigValbool RCflag { get; set; } = new clsConfigValbool(true);

        /// <summary>optical power ... no individual control, Laser power is fixed by hardware</summary>
        public clsConfigValint opticPwr { get; set; } = new clsConfigValint(); 


        // not used, or not verified to be used

        /// <summary>Overria, not used</summary>
        public clsConfigValint uiCode { get; set; } = new clsConfigValint();

        /// <summary>IP address factory set... 20 characters</summary>
        public clsConfigValstr IP { get; set; } = new clsConfigValstr("0.0.0.0", 0, 20, true, true);

        /// <summary>IP mask factory set... 20 characters</summary>
        public clsConfigValstr IPmask { get; set; } = new clsConfigValstr("0.0.0.0", 0, 20, true, true);

        /// <summary> passthrough checksum </summary>
        public clsConfigValstr cs { get; set; } = new clsConfigValstr("",0,4,true);                     // not verified with firmware

        
        /// <summary>
        /// Filled once by allProperties on the first call to configWrPending or strBldSetCmd, and
        /// never refreshed. The properties have public setters, so an object assigned to one
        /// afterwards is not seen by those two methods.
        /// </summary>
        private (String, clsConfigVal)[] ConfigProps = null;


        /// <summary>
        /// find a matching config parameter
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public clsConfigVal findConfig(string name)
        {
            // Returns null both when the lookup finds nothing and when the property found is not a
            // clsConfigVal, because of the as cast below.
            object val = util.strToProperty(this, name);
            if (val == null) return null;           // not found, probably ignored, like typeName and TclsConfig element

            clsConfigVal ccV = val as clsConfigVal;
            return ccV;
        }

        /// <summary>
        /// Change to all properties, returns a list of name and clsConfigval items. 
        /// Based on PropertyInfo converted to a list of tuples, each tuple has the name string 
        /// and the value as a clsConfigVal.
        /// </summary>
        /// <returns></returns>
        public (string, clsConfigVal)[] allProperties()
        {
            object obj = this;
            var propertyList = new List<(string, clsConfigVal)>();
            var properties = obj.GetType().GetProperties();

            foreach (var property in properties)
            {
                // Every public property must be a clsConfigVal. Any other type enters the array
                // with a null Item2, and configWrPending and strBldSetCmd read Item2.Avail with no
                // null check. GetProperties promises no fixed order, and that order is the order
                // parameters appear in the set command.
                propertyList.Add((property.Name, property.GetValue(obj) as clsConfigVal));
            }

            return propertyList.ToArray();
        }

        /// <summary>
        /// Return true if there are unwritten config pending.  
        /// W/ no parameters ... True if any config pending
        /// </summary>
        /// <returns></returns>
        public bool configWrPending(bool factory = false)
        {
            if (ConfigProps == null) ConfigProps = allProperties();
            foreach (var kv in ConfigProps)     // avaialable, mode, synched
            {
                clsConfigVal val = kv.Item2;
                // listToConfig sets Avail when the device reports a value, so a value never
                // received is never reported as pending. Factory and normal values are checked
                // separately, one kind per call.
                if (!val.Avail) continue;                               // no point in doing anything
                if (val.Factory != factory) continue;
                if (val.Synched()) continue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// build  a configuration command for pending parameter changes, splits at line length max
        /// </summary>
        /// <param name="maxLine"></param>
        /// <returns></returns>
        public List<string> strBldSetCmd(int maxLine = 255, bool factory = false)
        {
            if (ConfigProps == null) ConfigProps = allProperties();

            StringBuilder sbCmdMax = new StringBuilder();
            List<String> lstCmd = new List<string>();

            if (factory) sbCmdMax.Append("setFactoryConfig");                         // OR factory
            else sbCmdMax.Append("setConfig");

            foreach ((String k,clsConfigVal val) in ConfigProps)     // avaialable, factory, synched
            {
                if (!val.Avail) continue;                               // no point in doing anything
                if (val.Synched()) continue;
                if (val.Factory != factory) continue;
                String newstr = " " + k +" " + val.getValstr(true);
                // The length check counts the leading space of newstr. Example: "setConfig" is 9
                // characters and " gain 80" is 8, total 17. Lines split only between parameters,
                // so one parameter longer than maxLine still goes out on its own line longer than
                // maxLine.
                if (sbCmdMax.Length + newstr.Length > maxLine)
                {
                    lstCmd.Add(sbCmdMax.ToString());
                    sbCmdMax.Clear();
                    if (factory) sbCmdMax.Append("setFactoryConfig");
                    else sbCmdMax.Append("setConfig");
                }
                sbCmdMax.Append(" " + k + " " + val.getValstr(true));
                // Only ForceSet is cleared here. ValW is not copied into Val, so Synched stays
                // false and this parameter goes into every later command. That lasts until the
                // device reports the value back through setValstr, whose Val setter copies it into
                // ValW.
                val.ForceSet = false;                                   // forced value is in the command now
            }
            // The last line is always added. When nothing is pending, the list still holds one
            // entry that is only the command name.
            lstCmd.Add(sbCmdMax.ToString());
            return lstCmd;
        }

        /// <summary>
        /// Applies a device-reported key/value list. Returns 2 or 3 when the count has the wrong
        /// parity, as listToT does, otherwise 0. There is no empty check: an empty list returns 2
        /// with skip0 and 0 without it.
        /// </summary>
        public int listToConfig(List<string> lstKV, bool skip0 = true)
        {
            int i;
            if (skip0)
            {
                i = 1;
                if (lstKV.Count % 2 == 0) return 2;
            }
            else
            {
                i = 0;
                if (lstKV.Count % 2 != 0) return 3;
            }

            while (i < lstKV.Count)       // read value pairs vos item i,  value key in item i+1.
            {
                string key = lstKV[i++];
                string val = lstKV[i++];

                clsConfigVal target = findConfig(key);              // , support non HEX data for all datatypes, uses datatype conversion helper

                // Each unknown key shows its own modal box, and the loop then goes on with the
                // next pair.
                if (target == null) 
                    MessageBox.Show("listToConfig error, missing key:" +  key);
                else
                {
                    // Goes through Val, not ValW, so a pending edit is overwritten by the reported
                    // value and the entry becomes synched. The parse result is not checked; on
                    // failure Val takes ValDef.
                    target.setValstr(val);
                    target.Avail = true;
                }
            }
            return 0;
        }

        /// <summary>
        /// Combo item pairing an averaging exponent with its samples per second. ToString gives the
        /// text the combo shows.
        /// </summary>
        public class clsCmbAvg
        {
            public int avg;
            public double ss;
            public override string ToString()
            { 
                string str = util.dblToFixedLen(ss, 4) + " s/s";
                return str;
            }
        }
        /// <summary>
        /// Adds one entry per averaging exponent from 1 to avgMax.Val, so with avgMax still 0 the
        /// combo is left empty. Exponent 0, which avg allows, has no entry.
        /// </summary>
        public void cmbAvgLoad(ComboBox cmb)
        {
            if (cmb == null) return;
            cmb.Items.Clear();
            for(int i = 1; i <= this.avgMax.Val; i++)
            {
                clsCmbAvg cmbi = new clsCmbAvg();
                cmbi.avg = i;
                double clockPer = sampleClkPer.Val;
                // Fallback period used when the device has not reported one. With it, exponent 12
                // gives 4096 × 0.000096 = 0.393216, about 2.543 s/s, and exponent 1 gives 5208.3
                // s/s.
                if (clockPer == 0) clockPer = 0.000096;
                double dOct = Math.Pow(2, i);
                cmbi.ss = 1 / (clockPer * dOct);
                cmb.Items.Add(cmbi);
            }
            cmbAvgSet(cmb);
        }

        public void cmbAvgSet(ComboBox cmb, int _avg = -1)
        {
            // Without an argument, the pending ValW is selected, not the device Val.
            if (_avg < 0) _avg = avg.ValW;
            foreach (var item in cmb.Items)
            {
                // All items must be clsCmbAvg, as cmbAvgLoad fills them; any other item type
                // throws here.
                clsCmbAvg citem = (clsCmbAvg)item;
                if (citem.avg == _avg)
                {
                    cmb.SelectedItem = item;
                    return;
                }
            }
            // When no entry matches the exponent, the selection is cleared.
            cmb.SelectedIndex = -1;
        }


    }


    /// <summary>
    /// This maintains state of a configuration value.
    /// the actual val, the value to write... pending... othewise they would be the same.
    /// read only and factory are characteristics of the value.
    /// You will need to extend for additional parameter types, other than the ones defined here.
    /// An abstract class, specalized to specific data type.
    /// </summary>
    public abstract class clsConfigVal
    {
        // abstract funcs for value manipulation
        public abstract string getValstr(bool Wr = false);
        public abstract bool setValstr(string str, bool Wr = false);
        public abstract bool Synched();

        public bool Factory { get; private set; }                            // used for ssid, and serial number... factory changes only, with special command
        public bool RO { get; private set; }                                 // read only ... constant value, cannot be written
        public bool Initialized { get; set; } = false;                       // t rue once it has been initialized at least once
        public bool Avail { get; set; } = false;                             // Synch'd indication ... true if it can be synched
        public bool ForceSet { get; set; } = false;                          // Set to true to force and update to device

        public Control Cntr { get; set; } = null;                               // the control associated w/ this parameter

        public object Parent { get; set; } = null;                              // the object this control is used on device, LogDev or devLink

        /// <summary>
        /// Factory and RO are fixed here, since their setters are private.
        /// </summary>
        public clsConfigVal(bool rO = false, bool factory = false, Control cntr = null)
        {
            this.Factory = factory;
            this.RO = rO;
            ForceSet = false;
            Parent = null;
            Cntr = cntr;
            Initialized = false;
        }

    }

    /// <summary>
    /// Handle for a 4 byte integer
    /// </summary>
    public class clsConfigValint : clsConfigVal
    {
        /// <summary>
        /// Both start at 0, not ValDef, and Initialized stays false until a setter runs. For
        /// example, avg reads 0 until the device reports it, though its ValDef is 12.
        /// </summary>
        private int val = 0;
        private int valW = 0;

        /// <summary>generally hex string value... parse to convert to int. keyed in fixed bytes for write.  0 if blank</summary>
        /// <param name="str">strvalue to set</param>
        /// <returns>false on ouside range, and sets val to default</returns>
        public override string getValstr(bool Wr = false)
        {
            if (Wr)
                return ValW.ToString();
            else
                return Val.ToString();
        }

        public override bool setValstr(string str, bool Wr = false)
        {
            // Int32.TryParse uses the current culture and plain integer style, so a hex or decimal
            // string fails. ValDef is then applied through the same setter.
            if (!Int32.TryParse(str, out int val1))
            {
                if (Wr) ValW = ValDef;
                else Val = ValDef;
                return false;
            }
            else
            {
                if (Wr) ValW = val1;
                else Val = val1;
                return true;
            }
        }

        public override bool Synched()
        {
            return (Val == ValW && !ForceSet);
        }

        public int Val
        {
            get { return val; }
            // Device-side value. Setting it also overwrites valW, so any pending edit is dropped
            // and Synched becomes true unless ForceSet is set.
            private set
            {
                val = util.Coerce(value, Min, Max);
                valW = val;
                Initialized = true;
            }
        }

        /// <summary>
        /// Value to write
        /// </summary>
        public int ValW
        {
            get { return valW; }
            // Changes only the pending value. Val stays as the device last reported it, and the
            // difference is what makes Synched false.
            set
            {
                valW = util.Coerce(value, Min, Max);
                Initialized = true;
            }
        }
        public int Min { get; set; } = 0;
        public int Max { get; set; } = 0;
        public int ValDef { get; set; } = 0;            // value Default

        /// <summary>
        /// Used for read-only entries: range 0..int.MaxValue, ValDef 0.
        /// </summary>
        public clsConfigValint(bool ro = false, bool f = false) : base(ro, f)
        {
            ValDef = 0;
            Min = 0;
            Max = int.MaxValue;
        }

        public clsConfigValint(int valdef, int min = 0, int max = 100, bool ro = false, bool f = false) : base(ro, f)
        {
            ValDef = valdef;
            Min = min;
            Max = max;
        }

        public override string ToString()
        {
            return val.ToString();
        }
    }

    /// <summary>
    /// Handle for a 4 byte decimal. casting to float
    /// </summary>
    public class clsConfigValdbl : clsConfigVal
    {
        private double val = 0;
        private double valW = 0;

        /// <summary>generally hex string value... parse to convert to int. keyed in fixed bytes for write.  0 if blank</summary>
        /// <param name="str">strvalue to set</param>
        /// <returns>false on ouside range, and sets val to default, probable casting error may occur. </returns>
        public override string getValstr(bool Wr = false)
        {
            // E6 with invariant culture gives a point decimal in exponent form, seven significant
            // digits. For example, 1.5 becomes 1.500000E+000.
            if (Wr)
                return ValW.ToString("E6", System.Globalization.CultureInfo.InvariantCulture);      // device decimals use a point
            else
                return Val.ToString("E6", System.Globalization.CultureInfo.InvariantCulture);
        }

        public override bool setValstr(string str, bool Wr = false)
        {
            // Float style accepts the exponent form written by getValstr, a sign and surrounding
            // whitespace, but not thousands separators.
            if (!Double.TryParse(str, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double val1))
            {
                if (Wr) ValW = ValDef;
                else Val = ValDef;
                return false;
            }
            else
            {
                if (Wr) ValW = val1;
                else Val = val1;
                return true;
            }
        }

        public override bool Synched()
        {
            return (Val == ValW && !ForceSet);
        }

        public double Val
        {
            get { return val; }
            private set
            {
                val = util.Coerce(value, Min, Max);
                valW = val;
                Initialized = true;
            }
        }

        /// <summary>
        /// Value to write
        /// </summary>
        public double ValW
        {
            get { return valW; }
            set
            {
                valW = util.Coerce(value, Min, Max);
                Initialized = true;
            }
        }
        public double Min { get; set; } = 0;
        public double Max { get; set; } = 0;
        public double ValDef { get; set; } = 0;                     // value Default

        public clsConfigValdbl(bool ro = false, bool f = false) : base(ro, f)
        {
            ValDef = 0;
            Min = 0;
            Max = double.MaxValue;
        }
        public clsConfigValdbl(double valdef, double min = 0, double max = 100, bool ro = false, bool f = false) : base(ro, f)
        {
            ValDef = valdef;
            Min = min;
            Max = max;
        }

        public override string ToString()
        {
            return val.ToString();
        }
    }


    /// <summary>
    /// Handle for a string. The string may have a fixed length, and a specific value.
    /// ... trim includes or excludes the white space at end
    /// </summary>
    public class clsConfigValstr : clsConfigVal
    {
        /// <summary>
        /// Both start null until a setter runs, and getValstr calls ToString on them. A value must
        /// therefore be set before it is read as a string.
        /// </summary>
        private string val;
        private string valW;

        /// <summary>generally hex string value... parse to convert to int. keyed in fixed bytes for write.  0 if blank</summary>
        /// <param name="str">strvalue to set</param>
        /// <returns>false on ouside range, and sets val to default, probable casting error may occur. </returns>
        public override string getValstr(bool Wr = false)
        {
            // The quotes are part of the command text and count toward the line length in
            // strBldSetCmd. For example, abc goes out as "abc", 5 characters.
            if (Wr)
                return "\"" + ValW.ToString() + "\"";
            else
                return "\"" + Val.ToString() + "\"";
        }

        public override bool setValstr(string str, bool Wr = false)
        {
            if (Wr) ValW = str; 
            else Val = str;
            return true;
        }

        public override bool Synched()
        {
            if (ForceSet)
            {
                return false;
            }
            else return Val == ValW;
        }

        public string Val
        {
            get { return val; }
            private set
            {
                // util.strCln cuts the value to MaxLen first. Anything still shorter than MinLen
                // is then replaced by ValDef, which is not itself checked against MinLen or
                // MaxLen. For SSID (MinLen 8), a 5-character entry becomes ValDef.
                val = util.strCln(value, MaxLen,true);
                if (val.Length < MinLen) val = ValDef;
                valW = val;
                Initialized = true;
            }
        }

        /// <summary>
        /// Value to write
        /// </summary>
        public string ValW
        {
            get { return valW; }
            set
            {
                valW = util.strCln(value, MaxLen, true);
                if (valW.Length < MinLen) valW = ValDef;
                Initialized = true;
            }
        }

        /// <summary>null = can be empty</summary>
        public int MinLen { get; set; } = 0;                                // generally this would be a standard length, such as 4 for a hex word
        public int MaxLen { get; private set; } = 0;

        public string ValDef { get; private set; } = "";           // value Default

        public clsConfigValstr(string valdef, int minlen = 0, int maxlen= 100, bool ro = false, bool f = false) : base(ro, f)
        {
            ValDef = valdef;
            MinLen = minlen;
            MaxLen = maxlen;
        }
        public override string ToString()
        {
            return this.Val;
        }
    }

  
    /// <summary>
    /// A boolean handle
    /// </summary>
    public class clsConfigValbool : clsConfigVal
    {
        private bool val = false;
        private bool valW;

        public override string getValstr(bool Wr = false)
        {
            // bool.ToString writes True or False with a capital first letter.
            if (Wr)
                return ValW.ToString();
            else
                return Val.ToString();
        }

        /// <summary>
        /// covers all ways of saying true and false
        /// </summary>
        /// <param name="str"></param>
        /// <param name="Wr"></param>
        /// <returns></returns>
        public override bool setValstr(string str, bool Wr = false)
        {
            // val1 is assigned whether or not util.strToBool succeeds; only the return value
            // reports a failure.
            bool rslt = util.strToBool(out bool val1, str);
            if (Wr) ValW = val1;
            else Val = val1;
            return rslt;
        }

        public override bool Synched()
        {
            if (ForceSet)
            {
                return false;
            }
            else return Val == ValW;
        }

        public bool Val
        {
            get { return val; }
            private set
            {
                val = value;
                valW = val;
                Initialized = true;
            }
        }

        /// <summary>
        /// Value to write
        /// </summary>
        public bool ValW
        {
            get { return valW; }
            set
            {
                valW = value;
                Initialized = true;
            }
        }

        public bool ValDef { get; private set; } = false;                     // value Default

        public clsConfigValbool(bool valdef = false, bool ro = false, bool f = false) : base(ro, f)
        {
            ValDef = valdef;
        }
        public override string ToString()
        {
            return Val.ToString();
        }

    }

    /// <summary>
    /// value of a unit of measure
    /// </summary>
    public class clsConfigValUOM : clsConfigVal
    {
        private clsUOM.E_UOM val;
        private clsUOM.E_UOM valW;

        public override string getValstr(bool Wr = false)
        {
            if (Wr)
                return clsUOM.UOMenumStr(ValW);
            else
                return clsUOM.UOMenumStr(Val);
        }

        /// <summary>
        /// converts a unit of measure string to its enum value
        /// </summary>
        /// <param name="str"></param>
        /// <param name="Wr"></param>
        /// <returns></returns>
        public override bool setValstr(string str, bool Wr = false)
        {
            // Always returns true. The string is checked only as far as UOMstrEnum checks it.
            clsUOM.E_UOM val1 = clsUOM.UOMstrEnum(str);
            if (Wr) ValW = val1;
            else Val = val1;
            return true;
        }

        public override bool Synched()
        {
            if (ForceSet)
            {
                return false;
            }
            else return Val == ValW;
        }

        public clsUOM.E_UOM Val
        {
            get { return val; }
            private set
            {
                val = value;
                valW = val;
                Initialized = true;
            }
        }

        /// <summary>
        /// Value to write
        /// </summary>
        public clsUOM.E_UOM ValW
        {
            get { return valW; }
            set
            {
                valW = value;
                Initialized = true;
            }
        }

        /// <summary>
        /// The constructor replaces this initializer with its argument.
        /// </summary>
        public clsUOM.E_UOM ValDef { get; private set; } = 0;                     // value Default

        public clsConfigValUOM(clsUOM.E_UOM valdef = clsUOM.E_UOM.mm, bool ro = false, bool f = false) : base(ro, f)
        {
            ValDef = valdef;
        }
        public override string ToString()
        {
            return Val.ToString();
        }

    }
}
