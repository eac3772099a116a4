/*
 * Drives a two-channel scope over a serial link through the Scope base. The constructor fills
 * defaults and buffers, and Init checks the *IDN? prefix. Getters send a query and parse the
 * trimmed reply, using the invariant culture for numbers and 0 on failure. Most of them cache the
 * result in base fields, at index 0 for channel values. The Coupling, Vdiv, Offset, TrigLevel and
 * Sdiv setters return early when the cache already matches. Otherwise they set change_flag, send
 * the command and block 100 ms. They then read the value back and show a box if it does not match:
 * exactly for coupling, within 1 % otherwise.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace TagState_v1
{
    public class Rigol_DS1102E : Scope
    {


        /// <summary>
        /// These start values (1 ms/div, 1 V/div, no offset, GND coupling) stand until getters
        /// replace them, and the setters compare against them.
        /// </summary>
        public Rigol_DS1102E()
        {
            Sdiv = 0.001;
            TrigLvl = 0;
            TrigSrc = E_TrigSource.CH1;
            TrigMode = E_TrigMode.Edge;


            // The first 10 bytes of the data answer are skipped, leaving 590 samples in data.
            wavDataOffset = 10;
            datab = new byte[600];
            data = new double[datab.Length - wavDataOffset];

            Vdiv = new double[] { 1, 1 };
            Offset = new double[] { 0, 0 };
            Coupling = new Scope.E_coupling[] { E_coupling.GND, E_coupling.GND };
            Meas_total = true;

            Sdelta = 0;

            chartmax = 0; chartmin = 0;

            change_flag = false;

            // Ascending tables of 24 time/div and 12 volt/div steps.
            SdivAvail = new double[24] { 2e-9, 5e-9, 1e-8, 2e-8, 5e-8, 1e-7, 2e-7, 5e-7, 1e-6, 2e-6, 5e-6, 1e-5, 2e-5, 5e-5, 0.0001, 0.0002, 0.0005, 0.001, 0.002, 0.005, 0.01, 0.02, 0.05, 0.1 };
            VdivAvail = new double[12] { 0.002, 0.005, 0.01, 0.02, 0.05, 0.1, 0.2, 0.5, 1, 2, 5, 10 };





        }



        //====================initializers


        public async override Task<bool> Init(clsComConnect comCon)
        {
            this.ComCon = comCon;
            if (Com != null)
            {
                Com.Close(); System.Threading.Tasks.Task.Delay(100).Wait();
            }

            this.Com = new clsCom(comCon, false);

            if (!Com.Open())
                return false;
            else
            {
                Com.qTX.Enqueue("*IDN?");
                string IDNrsp = await X_util.X_dqTimed(Com.qRX, 1000);
                // Only a reply starting with the expected model prefix accepts the device.
                if (IDNrsp.Trim().StartsWith("Rigol Technologies,DS1102E"))
                    return true;
                else
                    return false;
            }
        }

        //====================coupling

        public async override Task<E_coupling> Coupling_get(E_CH ch)
        {
            // For example, CH1 → ":CHAN1:COUP?"; a reply other than DC, AC or GND gives NoChange.
            string comstr = ":" + chTostr(ch) + ":COUP?";
            Com.qTX.Enqueue(comstr);
            string recv = await X_util.X_dqTimed(Com.qRX, 1000);
            recv = recv.Trim();
            E_coupling rtn = E_coupling.NoChange;
            if (recv == "DC") rtn = E_coupling.DC;
            if (recv == "AC") rtn = E_coupling.AC;
            if (recv == "GND") rtn = E_coupling.GND;

            Coupling[0] = rtn; //ch1 only supported

            return rtn;


        }
        public async override Task<E_coupling> Coupling_set(E_CH ch, E_coupling coup)
        {

            if (Coupling[0] == coup)
            {
                return coup;
            }
            change_flag = true;
            // The enum name goes straight into the command, e.g. DC → ":CHAN1:COUP DC".
            string comstr = ":" + chTostr(ch) + ":COUP " + coup.ToString();
            Com.qTX.Enqueue(comstr);
            System.Threading.Tasks.Task.Delay(100).Wait();
            var coup_confirm = await Coupling_get(ch);
            // The returned value is the readback, not the request.
            if (coup_confirm != coup) MessageBox.Show("coupling set error");


            return coup_confirm;

        }

        //====================trigger

        public async override Task<E_TrigMode> TrigMode_get()
        {
            string comstr = ":TRIG:MODE?";
            Com.qTX.Enqueue(comstr);
            string recv = await X_util.X_dqTimed(Com.qRX, 1000);
            recv = recv.Trim();
            var rtn = E_TrigMode.NoChange;
            // Only EDGE is recognised; any other mode gives NoChange.
            if (recv == "EDGE") rtn = E_TrigMode.Edge;


            return rtn;


        }

        /// <summary>
        /// Not cached; CH1, CH2 and EXT map to their enum values, anything else to NoChange.
        /// </summary>
        public async override Task<E_TrigSource> TrigSource_get()
        {
            string comstr = ":TRIG:EDGE:SOUR?";
            Com.qTX.Enqueue(comstr);
            string recv = await X_util.X_dqTimed(Com.qRX, 1000);
            recv = recv.Trim();
            var rtn = E_TrigSource.NoChange;
            if (recv == "CH1") rtn = E_TrigSource.CH1;
            if (recv == "CH2") rtn = E_TrigSource.CH2;
            if (recv == "EXT") rtn = E_TrigSource.EXT;

            return rtn;

        }

        //====================Vdiv

        public async override Task<double> Vdiv_get(E_CH ch)
        {
            string comstr = ":" + chTostr(ch) + ":SCAL?";
            Com.qTX.Enqueue(comstr);
            string recv = await X_util.X_dqTimed(Com.qRX, 1000);
            recv = recv.Trim();
            double rtn = 0;
            // For example, "5.000e-01" → 0.5; a failure gives 0, and that 0 is still cached.
            if (!double.TryParse(recv, NumberStyles.Float, CultureInfo.InvariantCulture, out rtn)) rtn = 0;
            Vdiv[0] = rtn; //ch1 only supported
            return rtn;


        }

        public async override Task<double> Vdiv_set(E_CH ch, double vdiv)
        {

            if (Vdiv[0] == vdiv)
            {
                return vdiv;
            }
            change_flag = true;
            // Format "#0.000" keeps three decimals, e.g. 0.05 → ":CHAN1:SCAL 0.050"; a readback
            // within 1 % of the request passes.
            string comstr = ":" + chTostr(ch) + ":SCAL " + vdiv.ToString("#0.000", CultureInfo.InvariantCulture); ;
            Com.qTX.Enqueue(comstr);
            System.Threading.Tasks.Task.Delay(100).Wait();
            var vdiv_confirm = await Vdiv_get(ch);
            if (!CompApprox(vdiv, vdiv_confirm)) MessageBox.Show("Vdiv set error");
            return vdiv_confirm;

        }

        //====================offset

        public async override Task<double> Offset_get(E_CH ch)
        {
            string comstr = ":" + chTostr(ch) + ":OFFS?";
            Com.qTX.Enqueue(comstr);
            string recv = await X_util.X_dqTimed(Com.qRX, 1000);
            recv = recv.Trim();
            double rtn = 0;
            if (!double.TryParse(recv, NumberStyles.Float, CultureInfo.InvariantCulture, out rtn)) rtn = 0;
            Offset[0] = rtn; //ch1 only supported

            return rtn;
        }

        public async override Task<double> Offset_set(E_CH ch, double offset)
        {

            if (Offset[0] == offset)
            {
                return offset;
            }
            change_flag = true;
            // For example, an offset of -1.25 → ":CHAN1:OFFS -1.250".
            string comstr = ":" + chTostr(ch) + ":OFFS " + offset.ToString("#0.000", CultureInfo.InvariantCulture);
            Com.qTX.Enqueue(comstr);
            System.Threading.Tasks.Task.Delay(100).Wait();
            var offset_confirm = await Offset_get(ch);
            // The check is relative to the requested offset, so a request of 0 passes only on an
            // exact 0 readback.
            if (!CompApprox(offset, offset_confirm)) MessageBox.Show("offset set error");
            return offset_confirm;

        }

        //====================triglevel

        public async override Task<double> TrigLevel_get()
        {
            string comstr = ":TRIG:EDGE:LEV?";
            Com.qTX.Enqueue(comstr);
            string recv = await X_util.X_dqTimed(Com.qRX, 1000);
            recv = recv.Trim();
            double rtn = 0;
            if (!double.TryParse(recv, NumberStyles.Float, CultureInfo.InvariantCulture, out rtn)) rtn = 0;
            TrigLvl = rtn;
            return rtn;

        }

        public async override Task<double> TrigLevel_set(double triglvl)
        {

            if (TrigLvl == triglvl)
            {
                return triglvl;
            }
            change_flag = true;
            // The level goes out with three decimals, e.g. 1.5 → ":TRIG:EDGE:LEV 1.500".
            string comstr = ":TRIG:EDGE:LEV " + triglvl.ToString("#0.000", CultureInfo.InvariantCulture);
            Com.qTX.Enqueue(comstr);
            System.Threading.Tasks.Task.Delay(100).Wait();
            var triglvl_confirm = await TrigLevel_get();
            if (!CompApprox(triglvl, triglvl_confirm)) MessageBox.Show("trigger level set error");



            return triglvl_confirm;

        }

        /// <summary>
        /// Always sets change_flag, with no early return or readback check; the new level comes
        /// from TrigLevel_get, which also updates TrigLvl.
        /// </summary>
        public async override Task<double> TrigLevel_set50(E_CH ch)
        {

            change_flag = true;
            string comstr = ":TRIG%50";
            Com.qTX.Enqueue(comstr);
            System.Threading.Tasks.Task.Delay(100).Wait();
            var triglvl_confirm = await TrigLevel_get();

            return triglvl_confirm;

        }


        //====================Sdiv

        public async override Task<double> Sdiv_get()
        {
            string comstr = ":TIM:SCAL?";
            Com.qTX.Enqueue(comstr);
            string recv = await X_util.X_dqTimed(Com.qRX, 1000);
            recv = recv.Trim();
            double rtn = 0;
            if (!double.TryParse(recv, NumberStyles.Float, CultureInfo.InvariantCulture, out rtn)) rtn = 0;
            Sdiv = rtn;
            return rtn;


        }
        public async override Task<double> Sdiv_set(double sdiv)
        {
            if (Sdiv == sdiv)
            {
                return sdiv;
            }
            change_flag = true;
            // Nine decimals keep the smallest steps, e.g. 5e-7 → "0.000000500" and 2e-9 →
            // "0.000000002".
            string comstr = ":TIM:SCAL " + sdiv.ToString("0.000000000", CultureInfo.InvariantCulture);
            Com.qTX.Enqueue(comstr);
            System.Threading.Tasks.Task.Delay(100).Wait();
            var sdiv_confirm = await Sdiv_get();
            // The box shows the requested and read-back values side by side.
            if (!CompApprox(sdiv, sdiv_confirm))
                MessageBox.Show("sdiv set error\r\nset:" + sdiv.ToString() + ":" + sdiv_confirm.ToString() + "\r\n");

            return sdiv_confirm;



        }

        //====================data



        public async override Task<bool> Wav(E_CH ch)
        {

            // Starts acquisition, sets normal waveform mode and reads away the point-mode reply
            // before the binary data query.
            await System.Threading.Tasks.Task.Delay(100);
            Com.qTX.Enqueue(":RUN");
            Com.qTX.Enqueue(":WAV:MODE NORMal");
            Com.qTX.Enqueue(":WAV:POIN:MODE?");
            await X_util.X_dqTimed(Com.qRX, 1000);
            await QueryDatab(":WAV:DATA?");

            // Each byte b becomes (125 - b) * Vdiv[0] / 25 - Offset[0]; with Vdiv 1 and offset 0,
            // b = 100 → 1.0 and b = 125 → 0.
            for (int cnt = wavDataOffset; cnt < datab.Count(); cnt++)
            {
                byte b = datab[cnt];
                int d1 = 125 - b;
                double d2 = d1 * (Vdiv[0] / 25);
                double d3 = d2 - Offset[0];
                data[cnt - wavDataOffset] = d3;
            }
            // For example, Sdiv 0.001 gives 2e-5 per sample. The chart spans ±4 divisions shifted
            // by -Offset[0], so Vdiv 1 with offset 0.5 gives 3.5 to -4.5.
            Sdelta = Sdiv / 50;
            chartmax = Vdiv[0] * 4 - Offset[0];
            chartmin = Vdiv[0] * -4 - Offset[0];
            return true;
        }


        //====================measure

        public async override Task<bool> Measure_get()
        {
            string comstr = ":MEAS:SOUR?";
            Com.qTX.Enqueue(comstr);
            string recv = await X_util.X_dqTimed(Com.qRX, 1000);
            recv = recv.Trim();
            // Meas_ch keeps its old value when the reply is neither CH1 nor CH2.
            if (recv == "CH1") Meas_ch = E_CH.CH1;
            if (recv == "CH2") Meas_ch = E_CH.CH2;

            comstr = ":MEAS:VPP?";
            Com.qTX.Enqueue(comstr);
            recv = await X_util.X_dqTimed(Com.qRX, 1000);
            recv = recv.Trim();
            // Meas_Vpp and Meas_Freq fall to 0 when their replies do not parse, and the method
            // returns true in every case.
            if (!double.TryParse(recv, NumberStyles.Float, CultureInfo.InvariantCulture, out Meas_Vpp)) Meas_Vpp = 0;

            comstr = ":MEAS:FREQ?";
            Com.qTX.Enqueue(comstr);
            recv = await X_util.X_dqTimed(Com.qRX, 1000);
            recv = recv.Trim();
            if (!double.TryParse(recv, NumberStyles.Float, CultureInfo.InvariantCulture, out Meas_Freq)) Meas_Freq = 0;
            return true;
        }





    }


}
