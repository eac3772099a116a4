/*
 * Base type for signal generators. It keeps the last values read back (Freq, Vpp, Offset) apart
 * from the values to be written (Wr_Freq, Wr_Vpp, Wr_Offset). A factory turns a type name into an
 * instance. TextBox helpers check user input and turn it into Wr_ targets, which a subclass's Sync
 * then writes.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TagState_v1
{
    public abstract class SigGen
    {
        public enum E_sigGenType { DG1022, BK4084 };

        public double Freq = 100;
        public double Vpp = 1;
        public double Offset = 0;
        public clsComConnect ComCon;
        public clsCom Com;
        public bool OutEnabled = false;
        /// <summary>
        /// These write targets are what Sync sends; Val_Init records whether they have been seeded
        /// from the instrument.
        /// </summary>
        public double Wr_Freq = 100;
        public double Wr_Vpp = 1;
        public double Wr_Offset = 0;
        public bool Val_Init = false;

        public abstract Task<bool> Init(clsComConnect comCon);
        public abstract Task<double> Freq_get();
        public abstract Task<double> Freq_set(double freq);
        public abstract Task<double> Vpp_get();
        public abstract Task<double> Vpp_set(double vpp);
        public abstract Task<double> Offset_get();
        public abstract Task<double> Offset_set(double offset);
        public abstract Task<int> Sync();
        public abstract Task<bool> Full_Read();
        public abstract Task<bool> Full_Write(double freq, double vpp, double offs);

        public static SigGen GetSubObj(string strSigGenType)
        {
            SigGen.E_sigGenType sigGenType;
            // Enum.TryParse matches case-sensitively and also accepts numeric strings: "0" gives
            // DG1022, and an undefined number such as "5" falls through the switch to null.
            if (!Enum.TryParse(strSigGenType, out sigGenType)) return null;
            return GetSubObj(sigGenType);
        }

        public static SigGen GetSubObj(SigGen.E_sigGenType sigGenType)
        {
            switch (sigGenType)
            {
                case E_sigGenType.DG1022: return new Rigol_DG1022();
                // BK4084 has no implementation and returns null, so callers must handle null for a
                // known type as well.
                case E_sigGenType.BK4084: return null;
            }
            return null;
        }
        /// <summary>
        /// Max and Min are the waveform peaks: Vpp 1 with Offset 0 gives 0.5 and -0.5.
        /// </summary>
        public double Max { get => Vpp / 2 + Offset;  }
        public double Min { get => Offset - Vpp / 2; }

        public async Task<bool> Init()
        {
            return await Init(ComCon);
        }

        public bool SetWrMinMax(TextBox txtMin, TextBox txtMax)
        {
            bool retBool = true;
            double min = double.NaN;
            double max = double.NaN;
            // Parsing uses the current culture.
            if (!double.TryParse(txtMin.Text, out min)) min = double.NaN;
            if (!double.TryParse(txtMax.Text, out max)) max = double.NaN;
            if (double.IsNaN(max))
            {
                max = 1;
                retBool = false;
            }
            if (double.IsNaN(min))
            {
                min = -1;
                retBool = false;
            }
            if (max > 9)
            {
                max = 9;
                retBool = false;
            }
            if (min < -9)
            {
                min = -9;
                retBool = false;
            }
            if (min >= max)
            {
                min = max - 0.1;
                retBool = false;
            }
            // After any correction, the clamped values are dropped and both boxes are reset to the
            // current Min and Max, so the write targets end up unchanged.
            if (!retBool)
            {
                min = Offset - Vpp / 2;
                max = Vpp / 2 + Offset;
                txtMin.Text = min.ToString();
                txtMax.Text = max.ToString();
            }

            // Min -1 and max 3 give Wr_Vpp 4 and Wr_Offset 1.
            Wr_Vpp = max - min;
            Wr_Offset = (min + max) / 2;
            return retBool;
        }

        public bool SetWrFreq(TextBox txtFreq)
        {
            bool retBool = true;
            double fr = double.NaN;
            // A failed parse leaves fr at 0, which the range check below turns into NaN and then
            // the 1000 default.
            double.TryParse(txtFreq.Text, out fr);
            if (fr < 10 || fr > 5.0000001E6) fr = double.NaN;
            if (double.IsNaN(fr))
            {
                retBool = false;
                fr = 1000;
                txtFreq.Text = fr.ToString();
            }
            Wr_Freq = fr;
            return retBool;
        }
    }
}
