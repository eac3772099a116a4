using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace TagState_v1
{
    /// <summary>
    /// A calibration table. Holds a list of calibration points with slot, description and gain.
    /// </summary>
    public class clsCalTable
    {

        /// <summary>cal slot in device, * Note 24 it the max, and it is 1 based on the device</summary>
        public int Slot;

        /// <summary>cal descrption</summary>
        public String Descr;

        /// <summary>gain used to take calibration sweep</summary>
        public int Gain;

        /// <summary>Rubber connectoror power levels at time of calibration... note this does not apply to all sensors</summary>
        public int RCgain;

        /// <summary>each point has the distance, signal and snr at the distance</summary>
        public List<clsCalPnt> Pnts;

        /// <summary> Datatable for use for downlink and display</summary>
        public DataTable Dt;

        /// <summary>units of measure for display and typically used for server upload</summary>
        public clsUOM.E_UOM Dt_UOM;

        /// <summary>cal slot in device, * Note 24 it the max, and it is 1 based on the device</summary>
        public int Dt_Slot;

        /// <summary>cal descrption</summary>
        public String Dt_Descr;

        /// <summary>gain used to take calibration sweep .. 0 is used when it is in an array</summary>
        public int Dt_Gain;

        /// <summary>Rubber connectoror power levels at time of calibration... note this does not apply to all sensors</summary>
        public int Dt_RCgain;

        /// <summary>copy constructor with an object of same type. make a unique instance</summary>
        /// <param name="cal"></param>
        public clsCalTable(clsCalTable cal) : this()        // constructor chaining
        {
            // A null source gives slot 0 and the description "empty", which ValidData rejects.
            // Only the members are copied, not Dt or the Dt_ fields, so the copy has no table
            // until toDT is called.
            if(cal == null) 
            {
                System.Diagnostics.Debug.WriteLine("---caltable init copy with null");
                this.Slot = 0;
                this.Descr = "empty";
                this.Gain = 100;
                this.Pnts = new List<clsCalPnt>();
            }
            else
            {
                this.Slot = cal.Slot;
                this.Descr = cal.Descr;
                this.Gain = cal.Gain;
                this.RCgain = cal.RCgain;
                this.Channel = cal.Channel;
                this.Pnts = cal.Pnts.ToList();                              // how to make a shallow copy of a list
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so Channel stays 1 unless the copy
        /// constructor or TlistToCal sets it.
        /// </summary>
        public int Channel = 1;             // all channel 1 at this point.

        /// <summary>channel of the values in the data table</summary>
        public int Dt_Channel = 1;

        /// <summary>default constructor, with unintialized cal points list</summary>
        public clsCalTable()
        {
            this.Slot = 0;
            this.Descr = "";
            this.Gain = 100;
            this.Pnts = new List<clsCalPnt>();
        }

        /// <summary>Distance at maximum distance of cal table, to scale distance on a gauge.</summary>
        /// <returns></returns>
        public clsUOM.DistUOM MaxDist()
        {
            // Uses the last point, so this is the maximum only while points are stored in
            // increasing distance. An empty list gives a default DistUOM.
            if (Pnts.Count == 0) return new clsUOM.DistUOM();
            else return Pnts[Pnts.Count - 1].Distance;
        }

        /// <summary>Distance at the peak signal of the cal table.</summary>
        /// <returns></returns>
        public clsUOM.DistUOM PeakDist()
        {
            if (Pnts.Count == 0) return new clsUOM.DistUOM();

            // The strict > keeps the first of equal peaks: signals 3, 7, 7 give index 1. If no
            // signal is above 0, the first point's distance is returned.
            double maxSignal = 0;
            int maxi = 0;
            for (int i = 0; i < Pnts.Count; i++)
            {
                if (Pnts[i].signal > maxSignal)
                {
                    maxSignal = Pnts[i].signal;
                    maxi = i;
                }
            }
            return Pnts[maxi].Distance;
        }


        /// <summary>add cal point with </summary>
        /// <param name="calPnt"></param>
        public bool AddPnt(clsCalPnt calPnt)
        {
            return AddPnt(calPnt.Distance, calPnt.signal, calPnt.snr);
        }

        /// <summary>Add a cal point  </summary>
        /// <param name="scalar"></param>
        /// <param name="uom"></param>
        /// <param name="newSignal"></param>
        /// <param name="newSnr"></param>
        public bool AddPnt(double scalar, clsUOM.E_UOM uom, double newSignal, int newSnr)
        {
            clsUOM.DistUOM newDist;
            newDist.Scalar = scalar;
            newDist.UOM = uom;

            return AddPnt(newDist, newSignal, newSnr);
        }

        /// <summary>Add a cal point  </summary>
        /// <param name="newDist"></param>
        /// <param name="newSignal"></param>
        /// <param name="newSnr"></param>
        public bool AddPnt(clsUOM.DistUOM newDist, double newSignal, int newSnr)
        {
            // Pnts is public and can be set to null, so it is recreated here.
            if(Pnts == null)
            {
                this.Pnts = new List<clsCalPnt>();
            }
            clsCalPnt newPnt;
            newPnt = new clsCalPnt();
            newPnt.Distance = newDist;
            newPnt.signal = newSignal;
            newPnt.snr = newSnr;
            this.Pnts.Add(newPnt);
            return true;
        }

        /// <summary>
        /// valiidate member data, option to display error
        /// </summary>
        /// <param name="errDisplay"></param>
        /// <param name="maxCal"></param>
        /// <returns></returns>
        public bool ValidData(bool errDisplay = true, int maxCal = 24)
        {
            // Checks stop at the first failure, so only one message is shown. The rules are at
            // least 3 points, a description of 1 to 24 characters, gain 1 to 100, slot 1 to
            // maxCal, and channel 1 or 2. A null Pnts returns false without any message.
            if (Pnts == null) return false;
            if (this.Pnts.Count < 3)
            {
                if (errDisplay) MessageBox.Show("Cal point count must be 3 or greater");
                return false;
            }
            if (this.Descr.Length > 24 || this.Descr.Length == 0)
            {
                if (errDisplay) MessageBox.Show("Cal description must not be blank or greater than 24 characters");
                return false;
            }
            if (this.Gain < 1 || this.Gain > 100)
            {
                if (errDisplay) MessageBox.Show("Cal gain cannot be 0");
                return false;
            }
            if (this.Slot < 1 || this.Slot > maxCal)
            {
                if (errDisplay) MessageBox.Show("Cal slot out of range");
                return false;
            }
            if (this.Channel < 1 || this.Channel > 2)
            {
                if (errDisplay) MessageBox.Show("Cal channel out of range");
                return false;
            }
            return true;
        }

        /// <summary>change distance to a desired</summary>
        /// <param name="uom"></param>
        public void Dt_UOMchange(clsUOM.E_UOM uom)
        {
            // Converts the Distance column in place from Dt_UOM to uom. Dt_UOM must describe the
            // table's current unit, or values are converted twice. Without a table only the unit
            // is recorded.
            if (this.Dt_UOM == uom) return;                     // same UOM, no change 

            if (this.Dt == null)
            {
                this.Dt_UOM = uom;              // save as the current distance S/B same as the config variable.
                return;
            }

            double dist;
            for (int i = 0; i < Dt.Rows.Count; i++)
            {
                dist = (double)Dt.Rows[i]["Distance"];
                Dt.Rows[i]["Distance"] = clsUOM.UOMconvert(dist, this.Dt_UOM, uom);
            }
            this.Dt_UOM = uom;
        }

        /// <summary>have cal tables changed since last write of dt rom this class?</summary>
        /// <param name="cal"></param>
        /// <returns></returns>
        public bool CalEqual(clsCalTable cal)
        {
            // cal must not be null. Points are compared in order with exact equality, including
            // the unit, so the same length stored in two different units counts as different.
            if (cal.Gain != this.Gain) return false;
            if (cal.Descr != this.Descr) return false;
            if (cal.Slot != this.Slot) return false;
            if (cal.Channel != this.Channel) return false;
            if (cal.RCgain != this.RCgain) return false;

            if (cal.Pnts.Count != this.Pnts.Count) return false;

            for(int i = 0; i < cal.Pnts.Count; i++)
            {
                if (cal.Pnts[i].signal != this.Pnts[i].signal) return false;
                if (cal.Pnts[i].Distance.Scalar != this.Pnts[i].Distance.Scalar) return false;
                if (cal.Pnts[i].Distance.UOM != this.Pnts[i].Distance.UOM) return false;
                if (cal.Pnts[i].snr != this.Pnts[i].snr) return false;
            }
            return true;
        }

        /// <summary>
        /// Do the values in the dt table still match the values of the intenal class
        /// </summary>
        /// <returns></returns>
        public bool Dt_CalEqual()
        {
            // Each point is converted to Dt_UOM before an exact compare with the table, so any
            // round-off in the conversion makes them differ. SNR is read as uint, the type toDT
            // gives that column.
            if (Dt == null) return false;
            if(Pnts ==  null) return false;
            if (Dt.Rows.Count != Pnts.Count)return false;
            if (Dt_Gain != this.Gain) return false;
            if (this.Dt_RCgain != this.RCgain) return false;
            if (this.Dt_Descr != this.Descr) return false;
            if (this.Dt_Channel != this.Channel) return false;
            if (this.Dt_Slot != this.Slot) return false;


            for (int i = 0; i < Dt.Rows.Count; i++)
            { 
                double x = (double)Dt.Rows[i]["Distance"];
                var z = this.Pnts[i];
                if (x != z.Distance.ToDbl(this.Dt_UOM)) return false;
                if ((double)Dt.Rows[i]["Signal"] != this.Pnts[i].signal) return false;
                if ((uint)Dt.Rows[i]["SNR"] != this.Pnts[i].snr) return false;
            }
            return true;
        }

        public override string ToString()
        {
            return this.Slot + ": " + this.Descr;
        }


        /// <summary>
        /// Given a supplied list of T objects ... create a calibration table.
        /// This is used after a cal run, where a list of T items is formed, so that
        /// Calibration is available on download and svae of the selected table in the UI.
        /// </summary>
        /// <param name="Tlist"></param>
        /// <param name="slot"></param>
        /// <returns></returns>
        public static clsCalTable TlistToCal(List<clsT> Tlist, int slot, String descr, int gain = 100, int channel = 1)
        {
            // Distances come from calDist of each T, in list order. RCgain stays 0.
            clsCalTable cal = new clsCalTable();
            cal.Channel = channel;
            cal.Descr = descr;
            cal.Gain = gain;
            cal.Slot = slot;
            for(int i = 0; i < Tlist.Count; i++)
            {
                clsCalPnt pnt;
                pnt = new clsCalPnt();
                pnt.Distance = Tlist[i].calDist;
                pnt.signal = Tlist[i].signal;
                pnt.snr = Tlist[i].snr;
                cal.Pnts.Add(pnt);
            }
            return cal;
        }

        /// <summary>build datatable</summary>
        /// <param name="uom">Output UOM amoung length that is supported by this sensor</param>
        /// <returns>dt that is bound to dgv on cal dialog, and is used for downlink</returns>
        public DataTable toDT(clsUOM.E_UOM uom)
        {
            // Each call builds a new table and replaces Dt, and anything bound to the old table
            // keeps the old one. The Dt_ fields record the header values for this table; fromDt
            // writes them back and Dt_CalEqual compares them.
            Dt = new DataTable("CalTable");
            Dt.Columns.Add("Distance", typeof(double));
            Dt.Columns.Add("Signal", typeof(double));
            Dt.Columns.Add("SNR", typeof(uint));

            if (Pnts != null)
            {
                for (int i = 0; i < this.Pnts.Count; i++)
                {
                    DataRow dr;
                    dr = Dt.NewRow();
                    dr["Distance"] = Pnts[i].Distance.ToDbl(uom);
                    dr["Signal"] = Pnts[i].signal;
                    dr["SNR"] = Pnts[i].snr;
                    Dt.Rows.Add(dr);
                }
            }

            Dt_Channel = Channel;
            Dt_Descr = Descr;
            Dt_Gain = Gain;
            Dt_RCgain = RCgain;
            Dt_Slot = Slot;
            Dt_UOM = uom;

            return Dt;
        }

        /// <summary>
        /// given an instance of Dt, update the database in this oject with the data table info
        /// used when the edit of cal data table is complete.
        /// </summary>
        /// <returns></returns>
        public bool fromDt()
        {
            // An empty table returns false and leaves the members unchanged. Otherwise the header
            // values are taken from the Dt_ fields, even if every row below is dropped and Pnts
            // ends up empty.
            if (Dt.Rows.Count == 0) return false;

            this.Gain = this.Dt_Gain;
            this.Channel = this.Dt_Channel;
            this.Descr = this.Dt_Descr;
            this.RCgain = this.Dt_RCgain;
            this.Slot = this.Dt_Slot;

            var tlist = new List<clsCalPnt>();

            // For example, a row with Distance empty, Signal 0 and SNR empty reads as 0, 0, 0 and
            // is dropped; a row of 0, 5, 0 is kept.
            for (int i = 0; i < Dt.Rows.Count; i++)
            {
                var dist = Dt.Rows[i].IsNull("Distance") ? 0 : Convert.ToDouble(Dt.Rows[i]["Distance"]);    // an empty cell reads as 0
                var sig = Dt.Rows[i].IsNull("Signal") ? 0 : Convert.ToDouble(Dt.Rows[i]["Signal"]);
                var snr = Dt.Rows[i].IsNull("SNR") ? 0 : Convert.ToInt32(Dt.Rows[i]["SNR"]);
                if (dist == 0 && sig == 0 && snr == 0) continue;            // trying to eliminate empty row 

                clsCalPnt pnt;
                pnt = new clsCalPnt();
                // Distances are read in the table's unit, Dt_UOM.
                pnt.Distance = new clsUOM.DistUOM(dist, this.Dt_UOM);
                pnt.signal = sig;
                pnt.snr = snr;
                tlist.Add(pnt);
            }

            this.Pnts = tlist.ToList();

            return true;
        }
    }
}
