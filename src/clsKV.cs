/*
 * Keeps the device configuration as a table of typed key/value entries, parses device replies into
 * it, and builds set-commands for entries that have changed. Each entry holds two values: Val,
 * whose setter also resets ValW to match, and ValW, the value to be written. An entry is out of
 * sync when the two differ or ForceSet is on. lineToKVA writes Val and marks the entry Avail,
 * while strBldSetCmd emits ValW for every available, out-of-sync entry of the requested Factory
 * group. Both rely on the constructor having first reordered KVA so that KVA[i].Key == (E_Key)i.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace TagState_v1
{
    public class clsKVAx
    {
        #region variables
        /// <summary>
        /// Rows are in arbitrary order; the constructor replaces this array with one ordered by
        /// E_Key. A full row gives key, default, minimum and maximum (length for strings, value for
        /// numbers), then the read-only and factory flags. Rows with only two flags use the short
        /// constructors, whose range is 0 up to MaxValue.
        /// </summary>
        public clsKV[] KVA = new clsKV[] { new clsKVstr(E_Key.wifiName, "wDMS s1234", 1, 32, false, true),
                        new clsKVstr(E_Key.wifiPW, "12345678", 8, 32, false, true),
                        new clsKVstr(E_Key.udpTest, "UDPtest", 0, 256, false, true),
                        new clsKVint(E_Key.gain, 25, 0, 100, false, false),
                        new clsKVint(E_Key.avg, 12, 0, 12, false, false),
                        new clsKVint(E_Key.avgDef, 12, 0, 12, false, false),
                        new clsKVint(E_Key.avgMax, true, false),
                        new clsKVint(E_Key.calTable, 1, 1, 12, false, false),
                        new clsKVint(E_Key.calTableMax, true, false),
                        new clsKVint(E_Key.cmdLenMax, true, false),
                        new clsKVint(E_Key.idNum, 0, 0, 99, false, false),
                        new clsKVdbl(E_Key.fwVer, true, false),
                        new clsKVint(E_Key.serial, true, true),
                        new clsKVstr(E_Key.HWstr,"",0,40,true,true),
                        new clsKVint(E_Key.HWcode, true,false),
                        new clsKVint(E_Key.RCDcode, true, true),
                        new clsKVdbl(E_Key.Dpeak, 1.0,0,100,false,false) };

        #endregion variables
        #region init
        public clsKVAx()
        {
            // The highest enum value is E_Key.none (17). Used as the count, it gives slots for
            // wifiName through Dpeak and no slot for none.
            int cnt = Enum.GetValues(typeof(E_Key)).Cast<int>().Max();
            clsKV[] kvNew= new clsKV[cnt];
            for (int i = 0; i < cnt; i++)
            {
                // Looks the key up in the unordered initializer. When no row carries it, KeyIndex
                // returns -1, and the key name is shown before Application.Exit is called.
                int Ndx=KeyIndex((E_Key)i);
                if (Ndx < 0)
                {
                    MessageBox.Show("ERROR:E_key could not be found in KVA, index:"+ ((E_Key)i).ToString());
                    Application.Exit();
                }
                // Places each entry at the index equal to its key value. For example, gain (11)
                // moves from row 3 to slot 11.
                kvNew[i] = this.KVA[Ndx];
            }
            this.KVA = kvNew;
        }
        #endregion init
        /// <summary>
        /// Enum.TryParse is case-sensitive here. A name it cannot parse shows a message and yields
        /// E_Key.none, which lineToKVA skips.
        /// </summary>
        public E_Key strKey(string strKey)
        {
            if (Enum.TryParse(strKey, out E_Key ev) == false)
            {
                MessageBox.Show("key error:"+strKey+":");
                return E_Key.none;
            }
            else return ev;
        }
        /// <summary>
        /// Values come from getValstr(true), which is ValW, with strings quoted. Only entries that
        /// are available, not synched and in the requested Factory group are included. When nothing
        /// qualifies, the list still holds one line containing only the prefix.
        /// </summary>
        public List<string> strBldSetCmd(bool factory=false, int maxLine=255)
        {
            StringBuilder sb = new StringBuilder();
            List<string> strList = new List<string>();
            if (factory) sb.Append("/setFactoryConfig");
            else sb.Append("/setConfig");
            foreach (clsKV kv in this.KVA)
            {
                if (!kv.Avail) continue;
                if (kv.Synched()) continue;
                if (kv.Factory != factory) continue;
                string newKm = " " + kv.Key.ToString() + " " + kv.getValstr(true);
                // Starts a new line before a pair would push the current one past maxLine. With
                // maxLine 20, "/setConfig gain 30" is 18 characters; adding " avg 8" (6) would
                // make 24, so that pair goes onto a fresh "/setConfig" line.
                if ((sb.Length + newKm.Length) > maxLine)
                {
                    strList.Add(sb.ToString());
                    sb.Clear();
                    if (factory) sb.Append("/setFactoryConfig");
                    else sb.Append("/setConfig");
                }
                sb.Append(" " + kv.Key.ToString() + " " + kv.getValstr(true));
                // Val is not changed here, so the entry stays unsynched and is emitted again on
                // later calls until Val is set, for example when lineToKVA reads the device's
                // reply.
                kv.ForceSet = false;        // forced value is in the command now
            }
            strList.Add(sb.ToString());
            return strList;
        }
        /// <summary>
        /// Returns 0 on success, 1 when the first token is not cmd, and 2 or 3 when the token count
        /// cannot form key/value pairs. With cmd "/cfg", the tokens "/cfg gain 30" count 3, which
        /// is odd, so they pass. Without cmd, the tokens must come in an even count.
        /// </summary>
        public int lineToKVA(string cmdLine, string cmd = "")
        {
            List<string> strList = util.lineSplit(cmdLine);
            int cnt = 0;
            if (cmd != "")
            {
                // The post-increment consumes the command token, so the pair loop starts at index
                // 1.
                if (cmd != strList[cnt ++]) return 1;
                if ((strList.Count % 2) == 0) return 2;
            }
            else
            {
                if ((strList.Count % 2) != 0) return 3;
            }
            while (cnt < strList.Count)
            {
                string k = strList[cnt++];
                string v = strList[cnt++];
                // Unknown keys are skipped together with their value. Without the skip, E_Key.none
                // would index one past the end of KVA, whose length equals none's value.
                E_Key ekey = strKey(k);
                if(ekey== E_Key.none )
                {
                    continue;
                }
                // setValstr without Wr writes Val, which also resets ValW, so a value read from
                // the device leaves the entry synched. A value that fails to parse becomes the
                // entry's default instead.
                KVA[(int)ekey].setValstr(v);
                // strBldSetCmd sends only entries flagged here, so a key the device has never
                // reported is never written.
                KVA[(int)ekey].Avail = true;
            }
            return 0;

        }
        /// <summary>
        /// Linear search over the current array; returns the first matching index or -1.
        /// </summary>
        private int KeyIndex(E_Key key)
        {
            for (int i = 0; i < KVA.Length; i++)
            {
                if (KVA[i].Key == key) return i;
            }
            return -1;
        }
        #region KV
        /// <summary>
        /// Values 0..16 double as indexes into the reordered KVA. none must remain the last and
        /// largest value, because the constructor uses it as the array length.
        /// </summary>
        public enum E_Key {
            wifiName=0,wifiPW,udpTest,
            avg,avgDef,avgMax,calTable,calTableMax,cmdLenMax,fwVer,
            idNum,gain,serial,HWstr,HWcode,RCDcode,Dpeak,none}
        /// <summary>
        /// Base for one configuration entry. Subclasses store Val and ValW and implement the string
        /// conversions, where Wr selects ValW instead of Val.
        /// </summary>
        public abstract class clsKV
        {
            public abstract string getValstr(bool Wr=false);
            public abstract bool setValstr(string str,bool Wr=false);
            public abstract bool Synched();
            public E_Key Key { get; set; }
            public bool Factory { get; set; }
            public bool RO { get; set; }
            public bool Avail { get; set; } = false;
            public bool Initialized { get; set; }
            /// <summary>
            /// Makes Synched return false, so strBldSetCmd sends the entry even when Val equals
            /// ValW; strBldSetCmd clears the flag once the pair is added.
            /// </summary>
            public bool ForceSet { get; set; } = false;
            public Control Cntr { get; set; } = null;
            public clsKV(E_Key key, bool rO = false, bool factory = false, Control cntr = null)
            {
                this.Key = key;
                this.Factory = factory;
                this.RO = rO;
                this.ForceSet = false;
                this.Cntr = cntr;
                this.Initialized = false;
            }
        }
        /// <summary>
        /// Integer entry whose values pass through util.Coerce with Min and Max on every
        /// assignment.
        /// </summary>
        public class clsKVint:clsKV
        {
            private int val, valW;
            public override string getValstr(bool Wr=false)
            {
                if (Wr) return ValW.ToString();
                return Val.ToString();
            }
            /// <summary>
            /// On text that is not an integer, stores ValDef into the selected value and returns
            /// false. For example, "abc" for gain stores 25.
            /// </summary>
            public override bool setValstr(string str, bool Wr = false)
            {
                if (int.TryParse(str, out int v) == false)
                {
                    if (Wr) ValW = ValDef;
                    else Val = ValDef;
                    return false;
                }
                if(Wr) ValW = v;
                else Val = v;
                return true;
            }
            public override bool Synched() { return (Val == ValW)&&(!ForceSet); }
            /// <summary>
            /// Assigning Val also copies the coerced value into valW. Reading a value from the
            /// device therefore discards any pending ValW edit.
            /// </summary>
            public int Val { get { return val; } set { val = util.Coerce(value, Min, Max); valW = val;Initialized = true; } }
            public int ValW { get { return valW; } set { valW = util.Coerce(value, Min, Max); Initialized = true; } }
            public int Min { get; set; }
            public int Max { get; set; }
            public int ValDef { get; set; }
            public clsKVint(E_Key key, bool ro = false, bool f = false) : base(key, ro, f)
            { ValDef = 0; Val = 0; ValW = 0; Min = 0; Max = int.MaxValue; }
            /// <summary>
            /// Min and Max are set before Val and ValW, so the default is coerced against its own
            /// range. In the shorter constructor, Min and Max are still 0 when Val is assigned 0.
            /// </summary>
            public clsKVint(E_Key key, int valdef, int min = 0, int max = 100, bool ro = false, bool f = false) : base(key, ro, f)
            { this.ValDef = valdef; this.Min = min; this.Max = max; this.Val = valdef;this.ValW = valdef; }
        }
        /// <summary>
        /// Floating-point entry that mirrors clsKVint. Text is read and written with the invariant
        /// culture, so "1.5" uses a dot whatever the system locale.
        /// </summary>
        public class clsKVdbl : clsKV
        {
            private double val,valW;
            public override string getValstr(bool Wr=false) { if(Wr) return ValW.ToString(System.Globalization.CultureInfo.InvariantCulture); return Val.ToString(System.Globalization.CultureInfo.InvariantCulture); }
            public override bool setValstr(string str, bool Wr = false)
            {
                if (double.TryParse(str, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double v) == false)
                {
                    if (Wr) ValW = ValDef;
                    else Val = ValDef;
                    return false;
                }
                if(Wr) ValW = v;
                else Val = v;
                return true;
            }
            public override bool Synched() { return (Val == ValW) && (!ForceSet); }
            public double Val
            {
                get { return val; }
                set
                {
                    val = util.Coerce(value, Min, Max);
                    valW = val;
                    this.Initialized = true;
                }
            }
            public double ValW
            {
                get { return valW; }
                set
                {
                    valW = util.Coerce(value, Min, Max);
                    this.Initialized = true;
                }
            }
            public double Min { get; set; }
            public double Max { get; set; }
            public double ValDef { get; set; }
            public clsKVdbl(E_Key key, bool ro = false, bool f = false) : base(key, ro, f)
            { ValDef = 0; Val = 0; ValW = 0; Min = 0; Max = double.MaxValue; }
            public clsKVdbl(E_Key key, double valdef, double min = 0, double max = 100, bool ro = false, bool f = false) : base(key, ro, f)
            { this.ValDef = valdef; this.Min = min; this.Max = max; this.Val = valdef; this.ValW = valdef; }
        }
        /// <summary>
        /// String entry. getValstr wraps the value in double quotes, and setValstr always returns
        /// true.
        /// </summary>
        public class clsKVstr : clsKV
        {
            private string val, valW;
            public override string getValstr(bool Wr=false) { if (Wr) return "\"" + ValW + "\""; return "\"" + Val + "\""; }
            public override bool setValstr(string str, bool Wr = false)
            {
                if (Wr) ValW = str;
                else Val = str;
                return true;
            }
            public override bool Synched() { if(  ForceSet) { return false; } return Val == ValW; }
            public string Val
            {
                get { return val; }
                set
                {
                    // The value passes through util.strCln with MaxLen. A result shorter than
                    // MinLen is replaced by ValDef; for example, a 4-character wifiPW falls back
                    // to its default because its MinLen is 8.
                    val = util.strCln(value,this.MaxLen,true);
                    if (val.Length < MinLen) val = ValDef;
                    valW = val;
                    this.Initialized = true;
                }
            }
            public string ValW { get { return valW; } set { valW = util.strCln(value, this.MaxLen, true); if (valW.Length < MinLen) valW = ValDef; this.Initialized = true; } }
            public int MinLen { get; set; }
            public int MaxLen { get; set; }
            public string ValDef{ get; set; }
            public clsKVstr(E_Key key, string valdef, int minlen = 0, int maxlen = 100, bool ro = false, bool f = false) : base(key, ro, f)
            { this.ValDef = valdef; this.MinLen = minlen; this.MaxLen = maxlen; this.Val = valdef;this.ValW=valdef; }
        }
        #endregion KV
    }
}
