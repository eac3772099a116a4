/*
 * Reads DC voltage from a bench multimeter over a serial link, switching on DMMtype between the
 * K2700 and S3055 command sets. Init opens a fresh clsCom and checks the *IDN? reply. For K2700 it
 * also clears the error queue and sets up DC-volt reading. GetVoltMeter then dispatches to the
 * matching read routine. Init sets LastChannel to -1, so the first K2700 read resends setup and
 * routing; later reads resend them only when the channel changes.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace TagState_v1
{
    public class clsDMM
    {
        public enum E_DMMtype { K2700, S3055 }

        /// <summary>
        /// Channel of the last completed K2700 read; GetVoltMeterK2700 compares against it to skip
        /// resending setup.
        /// </summary>
        private int LastChannel { get; set; } = 0;

        public E_DMMtype DMMtype { get; set; }
        public clsComConnect ComCon { get; set; }
        public clsCom Com { get; set; } = null;


        public async Task<bool> Init()
        {
            return await Init(ComCon, DMMtype);
        }
        /// <summary>
        /// The port comes from cmb and the type from the text of cmbType's selection, which must
        /// not be null because ToString is called on it; text that names no E_DMMtype value falls
        /// back to K2700.
        /// </summary>
        public async Task<bool> Init(ComboBox cmb, ComboBox cmbType)
        {
            string strType = cmbType.SelectedItem.ToString();
            E_DMMtype dmmType;
            if (!Enum.TryParse(strType, out dmmType))
                dmmType = E_DMMtype.K2700;

            return await Init((clsComConnect)cmb.SelectedItem, dmmType);

        }
        public async Task<bool> Init(clsComConnect comCon, E_DMMtype dmmType)
        {
            // ComCon is stored before the null check, so a failed call with null also clears the
            // stored connection.
            ComCon = comCon;
            if (ComCon == null) return false;

            DMMtype = dmmType;

            // Closes any earlier port and blocks 100 ms before a new clsCom is built on the same
            // connection.
            if (Com != null)
            {
                Com.Close(); System.Threading.Tasks.Task.Delay(100).Wait();
            }

            Com = new clsCom(comCon, false);
            if (!Com.Open()) return false;

            LastChannel = -1;

            switch (DMMtype)
            {
                case E_DMMtype.K2700:
                    if (!Com.Open(19200)) return false;
                    // Resets the meter, then empties qRX so the *idn? reply read next is not mixed
                    // with earlier lines.
                    Com.Write("\r\n*rst\r\n");
                    X_util.X_Clear(Com.qRX);
                    Com.Write("*idn?\r\n");
                    string strTemp = await X_util.X_dqTimed(Com.qRX, 1000);
                    if (!strTemp.StartsWith("KEITHLEY INSTRUMENTS"))
                    {
                        MessageBox.Show("Keithley not found\r\nidn string error:" + strTemp);
                        return false;
                    }
                    // Clears the error queue and then queries it; a reply starting "0," means no
                    // error is pending.
                    Com.Write("syst:cle\r\n");
                    X_util.X_Clear(Com.qRX);
                    Com.Write("syst:err?\r\n");
                    strTemp = await X_util.X_dqTimed(Com.qRX, 1000);
                    if (!strTemp.StartsWith("0,"))
                    {
                        MessageBox.Show("Keithley control error\r\nqueue not cleared");
                        return false;
                    }
                    X_util.X_Clear(Com.qRX);
                    // These are the same three setup lines that GetVoltMeterK2700 resends on each
                    // channel change.
                    Com.Write("format:elem read\r\n");
                    Com.Write("function 'volt:dc'\r\n");
                    Com.Write("volt:dc:nplc 5\r\n");

                    return true;


                case E_DMMtype.S3055:
                    Com.qTX.Enqueue("*IDN?");
                    string IDNrsp = await X_util.X_dqTimed(Com.qRX, 1000);
                    if (!IDNrsp.Trim().StartsWith("Siglent Technologies,SDM3055"))
                        return false;
                    else
                        return true;

                default: return true;
            }



        }


        /// <summary>
        /// Sends two read? queries and parses only the second reply; the first is read and dropped.
        /// A reply that fails to parse, is NaN or lies beyond ±100 gives 0, e.g. "150" → 0.
        /// </summary>
        public async Task<double> GetVoltMeterS3055()
        {
            string strtemp = "";
            double Vtemp = -1;

            Com.qTX.Enqueue("read?");
            strtemp = await X_util.X_dqTimed(Com.qRX, 1000);

            Com.qTX.Enqueue("read?");
            strtemp = await X_util.X_dqTimed(Com.qRX, 1000);

            Vtemp = 0;
            double.TryParse(strtemp.Trim(), out Vtemp);
            if (double.IsNaN(Vtemp)) Vtemp = 0;
            if (Vtemp > 100 || Vtemp < -100) Vtemp = 0;

            return Vtemp;

        }
        private async Task<double> GetVoltMeterK2700(int ch)
        {
            X_util.X_Clear(Com.qRX);


            bool changeflag = false;
            if (LastChannel != ch) changeflag = true;

            if (changeflag)
            {
                Com.Write("format:elem read\r\n");
                Com.Write("function 'volt:dc'\r\n");
                Com.Write("volt:dc:nplc 5\r\n");

                if (ch > 0)
                {
                    Com.Write("rout:close (@10" + ch.ToString("0") + ")\r\n");
                    await Task.Delay(300);
                    System.Diagnostics.Debug.WriteLine("DMM 300mS delay");
                    X_util.X_Clear(Com.qRX);
                    Com.Write("syst:err?\r\n");
                    string strTemp = await X_util.X_dqTimed(Com.qRX, 1000);
                    if (!strTemp.StartsWith("0,"))
                    {
                        MessageBox.Show("error: channel not available", "error", MessageBoxButtons.OKCancel);
                        return 0;
                    }
                }

            }
            System.Diagnostics.Debug.WriteLine("DMM read start");
            Com.Write("read?\r\n");
            string Ktemp = await X_util.X_dqTimed(Com.qRX, 1000);
            Ktemp = Ktemp.Trim();
            double Vtemp = 0;

            // On a parse failure TryParse leaves 0, so unreadable replies and out-of-range values
            // both come back as 0.
            double.TryParse(Ktemp, out Vtemp);
            if (double.IsNaN(Vtemp)) Vtemp = 0;
            if (Vtemp > 100 || Vtemp < -100) Vtemp = 0;

            LastChannel = ch;
            System.Diagnostics.Debug.WriteLine("DMM exit");
            return Vtemp;

        }

        /// <summary>
        /// Dispatches on DMMtype; ch matters only for K2700, and a type value outside the enum
        /// returns NaN.
        /// </summary>
        public async Task<double> GetVoltMeter(int ch = 1)
        {

            switch (DMMtype)
            {
                case E_DMMtype.K2700:
                    return await GetVoltMeterK2700(ch);
                case E_DMMtype.S3055:
                    return await GetVoltMeterS3055();
                default:
                    return double.NaN;
            }

        }



    }



}
