/*
 * Driver for the S3055 meter built on DMM. Init reopens the port and accepts the meter only if its
 * *IDN? reply has the expected prefix. GetVoltMeter sends two read? queries and returns the
 * second.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace TagState_v1
{
    public class SDM3055 : DMM
    {

        private  int LastChannel = 0;

        public async override Task<bool> Init(clsComConnect comCon)
        {
            ComCon = comCon;
            if (Com!= null)
            {
                Com.Close(); System.Threading.Tasks.Task.Delay(100).Wait();
            }

            Com = new clsCom(comCon, false);
        
            if (!Com.Open()) return false;
          
                LastChannel = -1;


                Com.qTX.Enqueue("*IDN?");
                string IDNrsp = await X_util.X_dqTimed(Com.qRX, 1000);
                if (IDNrsp.Trim().StartsWith("Siglent Technologies,SDM3055"))
                    return true;
                else
                    return false;
           


        }
        /// <summary>
        /// ch only detects a change from LastChannel, which triggers the status-register setup
        /// string; no routing command is sent. A parse failure, NaN or a value beyond ±100 returns
        /// 0.
        /// </summary>
        public  override async Task<double> GetVoltMeter(int ch)
        {
            string strtemp = "";
            double Vtemp = -1;

            X_util.X_Clear(Com.qRX);

            bool changeflag = false;
            if (LastChannel != ch) changeflag = true;

            if (changeflag)
            {
                Com.qTX.Enqueue(":*ESE 60;*SRE 48;*CLS;");

            }
            System.Diagnostics.Debug.WriteLine("DMM read start");

            // The first reply is trimmed and then replaced by the second.
            Com.qTX.Enqueue("read?");
            strtemp = await X_util.X_dqTimed(Com.qRX, 1000);
            strtemp=strtemp.Trim();

            Com.qTX.Enqueue("read?");
            strtemp = await X_util.X_dqTimed(Com.qRX, 1000);
            strtemp = strtemp.Trim();

            Vtemp = 0;
            double.TryParse(strtemp, out Vtemp);
            if (double.IsNaN(Vtemp)) Vtemp = 0;
            if (Vtemp > 100 || Vtemp < -100) Vtemp = 0;

            LastChannel = ch;           
            System.Diagnostics.Debug.WriteLine("DMM exit");
            return Vtemp;

        }


    }

}
