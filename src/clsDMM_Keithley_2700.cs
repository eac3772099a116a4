/*
 * Driver for the K2700 meter built on DMM, sending every command through Com.qTX. Init reopens the
 * port with 19200 and checks the identity string. It then clears and checks the error queue, sets
 * up DC-volt reading and resets LastChannel to -1. GetVoltMeter reroutes and reconfigures only
 * when the channel differs from the last completed read.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace TagState_v1
{
    public class Keithley_2700 : DMM
    {
        /// <summary>
        /// Channel of the last completed read; the -1 set by Init forces setup on the next read.
        /// </summary>
        private int LastChannel = 0;

        public async override Task<bool> Init(clsComConnect comCon)
        {
            ComCon = comCon;
            if (ComCon == null) return false;


            if (Com != null)
            {
                Com.Close(); System.Threading.Tasks.Task.Delay(100).Wait();
            }

            Com = new clsCom(comCon, false);
            // Opened with 19200, whereas the other drivers call Open() without arguments.
            if (!Com.Open(19200)) return false;
        
                Com.qTX.Enqueue("\r\n*rst\r\n");
                X_util.X_Clear(Com.qRX);
                Com.qTX.Enqueue("*idn?\r\n");
                string strTemp = await X_util.X_dqTimed(Com.qRX, 1000);
                // A missing or wrong identity reply shows the reply text and fails Init.
                if (!strTemp.StartsWith("KEITHLEY INSTRUMENTS"))
                {
                    MessageBox.Show("Keithley not found\r\nidn string error:" + strTemp);
                    return false;
                }
                Com.qTX.Enqueue("syst:cle\r\n");
                X_util.X_Clear(Com.qRX);
                Com.qTX.Enqueue("syst:err?\r\n");
                strTemp = await X_util.X_dqTimed(Com.qRX, 1000);
                // A reply starting "0," means the just-cleared error queue is empty.
                if (!strTemp.StartsWith("0,"))
                {
                    MessageBox.Show("Keithley control error\r\nqueue not cleared");
                    return false;
                }
                X_util.X_Clear(Com.qRX);
                Com.qTX.Enqueue("format:elem read\r\n");
                Com.qTX.Enqueue("function 'volt:dc'\r\n");
                Com.qTX.Enqueue("volt:dc:nplc 5\r\n");
                LastChannel = -1;
                return true;

       

        }
        public  override async Task<double> GetVoltMeter(int ch)
        {
            X_util.X_Clear(Com.qRX);

            bool changeflag = false;
            if (LastChannel != ch) changeflag = true;

            if (changeflag)
            {
                Com.qTX.Enqueue("format:elem read\r\n");
                Com.qTX.Enqueue("function 'volt:dc'\r\n");
                Com.qTX.Enqueue("volt:dc:nplc 5\r\n");
                System.Diagnostics.Debug.WriteLine("DMM init -ch change");

                if (ch > 0)
                {
                    Com.qTX.Enqueue("rout:close (@1" + ch.ToString("00") + ")\r\n");      // slot 1, two digit channel
                    System.Threading.Tasks.Task.Delay(300).Wait();
                    System.Diagnostics.Debug.WriteLine("DMM 300mS delay");
                    X_util.X_Clear(Com.qRX);
                    Com.qTX.Enqueue("syst:err?\r\n");
                    string strTemp = await X_util.X_dqTimed(Com.qRX, 1000);
                    if (!strTemp.StartsWith("0,"))
                    {
                        if(!SuppressErrors)   MessageBox.Show("error: channel not available", "error", MessageBoxButtons.OKCancel);
                        return 0;
                    }
                }

            }
            System.Diagnostics.Debug.WriteLine("DMM read start");
            Com.qTX.Enqueue("read?\r\n");
            string Ktemp = await X_util.X_dqTimed(Com.qRX, 1000);
            Ktemp = Ktemp.Trim();
            double Vtemp = 0;

            // Parsed with the invariant culture so a "." decimal point is read the same under any
            // UI culture; a parse failure, NaN or a value beyond ±100 all give 0.
            double.TryParse(Ktemp, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out Vtemp);
            if (double.IsNaN(Vtemp)) Vtemp = 0;
            if (Vtemp > 100 || Vtemp < -100) Vtemp = 0;

            LastChannel = ch;
            System.Diagnostics.Debug.WriteLine("DMM exit");
            return Vtemp;

        }


    }

}
