/*
 * Drives a signal generator by putting text commands on Com.qTX and taking replies from Com.qRX,
 * each reply read through X_util.X_dqTimed with a 1000 timeout argument. Init opens the link and
 * checks the identity string. Each setter does nothing if the cached value already equals the
 * target. Otherwise it sends the command, reads the value back through the matching getter (which
 * refreshes the cached field) and shows a message box if the two disagree. Sync fills the Wr_
 * targets from a first full read, then writes them with Full_Write; Change_Flag tells Full_Write
 * whether any setter actually sent something.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TagState_v1
{
    public class Rigol_DG1022 : SigGen
    {
        private bool Change_Flag = false;

        public override async Task<bool> Init(clsComConnect comCon)
        {
            ComCon = comCon;
            // A link left from an earlier Init is closed first, with a blocking 100 ms pause
            // before the new one opens.
            if (Com != null) { Com.Close(); Task.Delay(100).Wait(); }
            Com = new clsCom(ComCon, false);
            if (!Com.Open()) return false;

            // test connection
            Com.qTX.Enqueue("*IDN?");
            Task.Delay(100).Wait();
            string IDNrsp = await X_util.X_dqTimed(Com.qRX, 1000);
            // Any reply that does not start with this identity prefix fails Init, with the new
            // link left open.
            if (!IDNrsp.Trim().StartsWith("RIGOL TECHNOLOGIES,DG1022")) return false;

            // query output state
            Com.qTX.Enqueue("OUTP?");
            Task.Delay(100).Wait();
            // The OUTP? reply is read and discarded, so it is taken off qRX rather than left for
            // the next query to read.
            await X_util.X_dqTimed(Com.qRX, 1000);

            return true;
        }
        public override async Task<double> Freq_get()
        {
            string comstr = "FREQ?";
            Com.qTX.Enqueue(comstr);
            Task.Delay(100).Wait();
            string recv = (await X_util.X_dqTimed(Com.qRX, 1000)).Trim();
            double rtn = 0;
            // An unparsable reply becomes 0, and that 0 is also cached in Freq.
            if (!double.TryParse(recv, NumberStyles.Float, CultureInfo.InvariantCulture, out rtn)) rtn = 0;
            Freq = rtn;
            return rtn;
        }
        public override async Task<double> Freq_set(double freq)
        {
            // This is an exact double comparison against the last value read or set, so 1000.0
            // against a cached 1000.04 still sends.
            if (Freq == freq) return freq;      // No change
            Change_Flag = true;
            // Rounding to 0.1 keeps the value compared at the check below equal to the one-decimal
            // string sent: 1000.04 becomes 1000.0 and is sent as "FREQ 1000.0".
            freq = Math.Round(freq, 1);
            string comstr = "FREQ " + freq.ToString("#######0.0", CultureInfo.InvariantCulture);
            Com.qTX.Enqueue(comstr);
            Task.Delay(100).Wait();
            var freq_confirm = await Freq_get();
            // A mismatch gets exactly one resend and readback before it is reported.
            if (freq != freq_confirm)
            {
                Task.Delay(100).Wait();
                Com.qTX.Enqueue(comstr);
                Task.Delay(100).Wait();
                freq_confirm = await Freq_get();
            }
            if (freq != freq_confirm) MessageBox.Show("freq set error: set:" +
                freq.ToString() + " confirm:" + freq_confirm.ToString());
            return freq_confirm;
        }
        public override async Task<double> Vpp_get()
        {
            string comstr = "VOLT?";
            Com.qTX.Enqueue(comstr);
            Task.Delay(100).Wait();
            string recv = (await X_util.X_dqTimed(Com.qRX, 1000)).Trim();
            double rtn = 0;
            if (!double.TryParse(recv, NumberStyles.Float, CultureInfo.InvariantCulture, out rtn)) rtn = 0;
            Vpp = rtn;
            return rtn;
        }
        public override async Task<double> Vpp_set(double vpp)
        {
            if (Vpp == vpp) return vpp;      // No change
            Change_Flag = true;
            // Vpp is not rounded before sending, so the check allows 0.01: 1.234 is sent as "VOLT
            // 1.23", and the readback 1.23 differs by 0.004 and passes.
            string comstr = "VOLT " + vpp.ToString("#0.00", CultureInfo.InvariantCulture);
            Com.qTX.Enqueue(comstr);
            Task.Delay(100).Wait();
            var vpp_confirm = await Vpp_get();
            if (Math.Abs(vpp - vpp_confirm) > 0.01) MessageBox.Show("Vpp set error");
            return vpp_confirm;
        }
        public override async Task<double> Offset_get()
        {
            string comstr = "VOLT:OFFS?";
            Com.qTX.Enqueue(comstr);
            Task.Delay(100).Wait();
            string recv = (await X_util.X_dqTimed(Com.qRX, 1000)).Trim();
            double rtn = 0;
            if (!double.TryParse(recv, NumberStyles.Float, CultureInfo.InvariantCulture, out rtn)) rtn = 0;
            Offset = rtn;
            return rtn;
        }
        public override async Task<double> Offset_set(double offset)
        {
            if (Offset == offset) return offset;    // No change
            Change_Flag = true;
            // The offset is sent with three decimals but checked with a 0.01 tolerance.
            string comstr = "VOLT:OFFS " + offset.ToString("#0.000", CultureInfo.InvariantCulture);
            Com.qTX.Enqueue(comstr);
            // Unlike the other setters, this one awaits the pause instead of blocking the thread.
            await Task.Delay(100);
            var offset_confirm = await Offset_get();
            if (Math.Abs(offset - offset_confirm) > 0.01) MessageBox.Show("Offs set error");
            return offset_confirm;
        }
        public override async Task<int> Sync()
        {
            // On the first call the targets are seeded from the instrument, so that first write
            // sends nothing because every setter finds its cached value equal.
            if (!Val_Init) // intial state
            {
                await Full_Read();
                Wr_Freq = Freq;
                Wr_Vpp = Vpp;
                Wr_Offset = Offset;
                Val_Init = true;
            }

            await Full_Write(Wr_Freq, Wr_Vpp, Wr_Offset);

            // The tolerances match the digits each setter sends: under 0.1 for frequency, and at
            // most 0.01 for Vpp and offset, compared against values just refreshed by Full_Write.
            if (Math.Abs(Wr_Freq - Freq) < 0.1 && Math.Abs(Wr_Vpp - Vpp) <= 0.01 && Math.Abs(Wr_Offset - Offset) <= 0.01) return 0; // good - write complete, to the digits sent
            return 1; // bad - unknown write error 
        }
        public override async Task<bool> Full_Read()
        {
            await Freq_get();
            await Vpp_get();
            await Offset_get();
            return true;
        }
        public override async Task<bool> Full_Write(double freq, double vpp, double offs)
        {
            // The flag is cleared here so only setters in this call can raise it. A raised flag
            // adds a 100 ms settle before the final read.
            Change_Flag = false;
            await Freq_set(freq);
            await Vpp_set(vpp);
            await Offset_set(offs);
            if (Change_Flag) await Task.Delay(100);
            await Full_Read();
            return true;
        }
    }
}
