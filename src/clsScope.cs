/*
 * Base for oscilloscope drivers: it holds cached settings, sample buffers and channel conversion
 * helpers. GetSubObj builds a concrete driver from an E_scopeType or its name. Drivers implement
 * the per-setting queries and setters, which fill these cached fields. Full_Read refreshes channel
 * 1's settings before fetching the waveform. Full_Write clears change_flag, runs five setters and
 * waits 400 ms only if one of them set the flag.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace TagState_v1
{
    public abstract class Scope
    {
        public enum E_scopeType { Rigol_1102E, Rigol_2072 };
        public enum E_CH { NoChange, CH1, CH2 };
        public enum E_TrigSource { NoChange, CH1, CH2, EXT };
        public enum E_TrigMode { NoChange, Edge };


        public clsComConnect ComCon;
        public clsCom Com;
        /// <summary>
        /// Tables of allowed time/div and volt/div steps, filled by the driver's constructor.
        /// </summary>
        public double[] SdivAvail;
        public double[] VdivAvail;



        //manual data entry
        public double Sdiv;
        public double TrigLvl;
        public E_TrigSource TrigSrc;
        public E_TrigMode TrigMode;

        public double[] Vdiv;
        public double[] Offset;
        public E_coupling[] Coupling;


        //measure data
        public E_CH Meas_ch;
        public bool Meas_total;
        public double Meas_Vpp;
        public double Meas_Freq;


        //datafile
        public enum E_coupling { NoChange, AC, DC, GND };
        /// <summary>
        /// Time between waveform samples, set by the driver's Wav.
        /// </summary>
        public double Sdelta;
        /// <summary>
        /// Leading bytes of datab skipped before the sample bytes; data is sized datab.Length minus
        /// this count.
        /// </summary>
        public int wavDataOffset;
        public byte[] datab;
        public double[] data;
        public double chartmax;
        public double chartmin;

        /// <summary>
        /// Set by any setter that sends a command; Full_Write clears it first and reads it
        /// afterwards.
        /// </summary>
        public bool change_flag;


        //abtract functions

        public abstract Task<bool> Init(clsComConnect comCon);
        public abstract Task<E_coupling> Coupling_get(E_CH ch);
        public abstract Task<E_coupling> Coupling_set(E_CH ch, E_coupling coup);
        public abstract Task<E_TrigMode> TrigMode_get();
        public abstract Task<E_TrigSource> TrigSource_get();
        public abstract Task<double> Vdiv_get(E_CH ch);
        public abstract Task<double> Vdiv_set(E_CH ch, double vdiv);
        public abstract Task<double> Offset_get(E_CH ch);
        public abstract Task<double> Offset_set(E_CH ch, double offset);
        public abstract Task<double> TrigLevel_get();
        public abstract Task<double> TrigLevel_set(double triglvl);
        public abstract Task<double> TrigLevel_set50(E_CH ch);
        public abstract Task<double> Sdiv_get();
        public abstract Task<double> Sdiv_set(double sdiv);
        public abstract Task<bool> Wav(E_CH ch);
        public abstract Task<bool> Measure_get();


        /// <summary>
        /// Returns null when the string names no E_scopeType value, e.g. "Rigol_2072" works but
        /// "DS2072" does not.
        /// </summary>
        public static Scope GetSubObj(string strScopeType)
        {
            E_scopeType scopeType;
            if (!Enum.TryParse(strScopeType, out scopeType)) return null;
            else return GetSubObj(scopeType);
        }

        public static Scope GetSubObj(E_scopeType scopeType)
        {


            switch (scopeType)
            {
                case E_scopeType.Rigol_1102E: return new Rigol_DS1102E();
                case E_scopeType.Rigol_2072: return new Rigol_DS2072();
            }

            return null;
        }

        /// <summary>
        /// NoChange maps to an empty string, so commands built from it carry no channel.
        /// </summary>
        public string chTostr(E_CH ch)
        {
            string strch = "";
            if (ch == E_CH.CH1) strch = "CHAN1";
            if (ch == E_CH.CH2) strch = "CHAN2";
            return strch;

        }
        /// <summary>
        /// Case and surrounding spaces are ignored, e.g. " chan2 " → CH2; anything else → NoChange.
        /// </summary>
        public E_CH strToch(string ch)
        {
            E_CH Ch = E_CH.NoChange;
            ch = ch.Trim().ToUpper();
            if (ch == "CH1" || ch == "CHAN1") Ch = E_CH.CH1;
            if (ch == "CH2" || ch == "CHAN2") Ch = E_CH.CH2;

            return Ch;
        }
        public int chToInt(E_CH ch)
        {
            if (ch == E_CH.CH1) return 1;
            if (ch == E_CH.CH2) return 2;
            return 0;
        }
        public E_CH intToch(int ch)
        {
            if (ch == 1) return E_CH.CH1;
            if (ch == 2) return E_CH.CH2;
            return E_CH.NoChange;
        }
        public bool CompApprox(double v1, double v2)
        {
            return CompApprox(v1, v2, 1);
        }
        /// <summary>
        /// True when v2 is within percent of v1, measured relative to |v1|: v1 1.0 and v2 1.005
        /// give 0.5 %, which passes at 1 %. Equal values pass even when both are 0. A v1 of 0 with
        /// a non-zero v2 divides by zero, gives infinity and fails.
        /// </summary>
        public bool CompApprox(double v1, double v2, double percent)
        {
            double diff = Math.Abs(v1 - v2);
            if (diff == 0) return true;
            double delta = 100 * diff / Math.Abs(v1);
            if (delta <= percent) return true;
            else return false;
        }

        /// <summary>sends a data query and reads its binary answer into datab; 1 s without a byte ends it</summary>
        protected async Task QueryDatab(string query)
        {
            Com.RXrawSizeMax = Math.Max(Com.RXrawSizeMax, datab.Length);       // the whole answer must fit the raw queue
            X_util.X_Clear(Com.qRXraw);
            Com.qTX.Enqueue(query);
            Array.Clear(datab, 0, datab.Length);
            // Each byte received resets t, so the wait ends only after 1000 ms with no new byte or
            // when datab is full; bytes never received stay 0 from the clear above.
            for (int i = 0, t = 0; i < datab.Length && t < 1000; )
                if (Com.qRXraw.TryDequeue(out datab[i])) { i++; t = 0; } else { await Task.Delay(10); t += 10; }
            X_util.X_Clear(Com.qRX);                                            // its bytes also came in as text lines
        }
        //====================initializers

        public async Task<bool> Init()
        {
            return await Init(ComCon);
        }

        /// <summary>
        /// Reads channel 1 only; Vdiv_get and Offset_get run before Wav because Wav scales samples
        /// with the cached Vdiv[0] and Offset[0].
        /// </summary>
        public async Task<bool> Full_Read()
        {
            await Coupling_get(E_CH.CH1);
            await Sdiv_get();
            await Vdiv_get(E_CH.CH1);
            await Offset_get(E_CH.CH1);
            await TrigLevel_get();
            await Wav(E_CH.CH1);
            await Measure_get();
            return true;
        }

        /// <summary>
        /// Each setter skips a value equal to its cached one, so the 400 ms wait runs only when at
        /// least one command was actually sent.
        /// </summary>
        public async Task<bool> Full_Write(E_CH ch, E_coupling coup, double sdiv, double vdiv, double offs, double triglvl)
        {
            change_flag = false;
            await Coupling_set(ch, coup);
            await Sdiv_set(sdiv);
            await Vdiv_set(ch, vdiv);
            await Offset_set(ch, offs);
            await TrigLevel_set(triglvl);
            if (change_flag) await System.Threading.Tasks.Task.Delay(400);
            return true;
        }

    }

    
}
