/*
 * Implements two serial stage models on top of Stage_old. One moves in device steps and
 * acknowledges commands with "*"; the other uses commands prefixed with "1" and a status query.
 * Each Init closes any previous port, opens a new clsCom at its own baud rate and checks the
 * controller before returning true. A move sends an absolute-position command, then polls until
 * the expected reply or the ready state arrives within a timeout. ReadDist converts the position
 * reply to mm, which Stage_old turns into other units.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using static TagState_v1.clsStage;
using System.Threading.Tasks;
using System.Diagnostics;
using Stage = TagState_v1.clsStage;
using static TagState_v1.Stage_old;
using static TagState_v1.clsUOM;
using System.Windows;
using System.Data.SqlTypes;

namespace TagState_v1
{
    public class Stage_NEAT : Stage_old
    {
        public override string StageType()
        {
            return "NEAT";
        }
        /// <summary>
        /// The two queries must each be answered with "*" within 1500 ms, in this order. The first
        /// missing answer returns false with a message naming the step.
        /// </summary>
        public override async Task<bool> Init(clsComConnect comCon)
        {
            ComCon = comCon;
            if (Com != null)
            {
                Com.Close();
                await Task.Delay(100);
            }
            Com = new clsCom(ComCon, false);
            Com.Open(9600);
            if (!await Com.SendExpect("MED\r", "*", 1500))
            {
                MessageBox.Show("Stage not responding (Init-1)");
                return false;
            }
            if (!await Com.SendExpect("MFD\r", "*", 1500))
            {
                MessageBox.Show("stage not responding (Init-2)");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Sends "RS" with a 50 ms reply window until an "F" arrives, returning false once
        /// maxWait_ms has passed. The elapsed time is checked after each poll, so the total can
        /// exceed maxWait_ms by up to one poll.
        /// </summary>
        public override async Task<bool> Wait(int maxWait_ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (true)
            {
                if (await Com.SendExpect("RS\r", "F", 50)) return true;
                if (sw.ElapsedMilliseconds > maxWait_ms) return false;
            }
        }
        /// <summary>
        /// The timeout is 7 ms per mI of distance to home plus 2.5 s; for example, 1000 mI gives
        /// 9500 ms. The home command must be acknowledged within 1500 ms before the wait for motion
        /// to end begins.
        /// </summary>
        public override async Task<bool> HomeX()
        {
            DistUOM d = await ReadDist();
            double deltaDist = d.ToDbl(E_UOM.mI);
            int wait_ms = (int)deltaDist * 7 + 2500;
            if(!await   Com.SendExpect("MH+\r", "*", 1500))
            {
                MessageBox.Show("stage not responding (Home-1)");
                return false;
            }
            if(!await Wait(wait_ms))
            {
                MessageBox.Show("stage not responding (Home-2)");
                return false;
            }
            return true;
        }
        public override async Task<bool> GotoDist(double dist, E_UOM uom)
        {
            double mI = UOMconvert(dist, uom, E_UOM.mI);
            // The timeout distance is taken from the requested target before the clamping below.
            double deltaDist = Math.Abs(await ReadMils() - mI);
            if (mI > 2000)
            {
                mI = 2000;
                DialogResult res =
                MessageBox.Show("Max range of stage exceeded (2 Inch max)",
                "Range Error", MessageBoxButtons.OKCancel);
                if (res == DialogResult.Cancel) return false;
            }
            // Negative targets become 0 without a prompt, while targets above 2000 mI prompt and
            // cap at 2000.
            if (mI < 0) mI = 0;
            int Waitms = (int)deltaDist * 7 + 1000;
            // Device counts are -100 per mI, truncated; for example, 500 mI sends "MA -50000". The
            // same Waitms bounds both the acknowledgement and the settle wait.
            int TempI = (int)(mI * -100);
            if (!await Com.SendExpect("MA " + TempI.ToString("#######0") + "\r", "*", Waitms))
            {
                MessageBox.Show("stage not responding (M1)");
                return false;
            }
            if(!await Wait(Waitms))
            { 
                MessageBox.Show("stage not responding (M2)");
                return false;
            }
            return true;
        }
        public override async Task<DistUOM> ReadDist()
        {
            Com.qRX.X_Clear(0);
            Com.qTX.Enqueue("RE" + "\r");
            string TempS = (await Com.qRX.X_dqTimed(1000)).Trim();
            if (TempS == "") TempS = (await Com.qRX.X_dqTimed(1000)).Trim();
            string TempI = TempS.Substring(TempS.IndexOf("E") + 1);
            double TempCnts = Convert.ToDouble(TempI);
            double mm = TempCnts / -10000;
            return new DistUOM(mm, E_UOM.mm);
        }
    }



    /// <summary>
    /// Positions span 0..50 mm, or 0..100 mm with FullRange; with FullRange, controller position 0
    /// corresponds to 50 mm.
    /// </summary>
    public class Stage_NEWPORT : Stage_old
    {
        public override string StageType()
        {
            return "NEWPORT";
        }
        /// <summary>
        /// Task.Delay(100).Wait() blocks the calling thread during the pause. After opening at
        /// 57600 baud, an unreferenced stage is homed (with the warning prompt) and a moving one is
        /// given up to 9 s. Only a final ready status sends "1AC25" and returns true.
        /// </summary>
        public override async Task<bool> Init(clsComConnect comCon)
        {
            ComCon = comCon;
            if (Com != null)
            {
                Com.Close();
                Task.Delay(100).Wait();
            }
            Com = new clsCom(ComCon, false);
            Com.Open(57600);
            eStatus stat = await GetStatus();
            if (stat == eStatus.notRef)
            {
                await Home(true);
                stat = await GetStatus();
            }
            if (stat == eStatus.moving)
            {
                await Wait(9000);
                stat = await GetStatus();
            }
            if (stat == eStatus.ready)
            {
                Com.qTX.Enqueue("1AC25" + "\r\n");
                return true;
            }
            return false;
        }
        /// <summary>
        /// Checks the status first, then again every 100 ms with a blocking delay, until it is
        /// ready or maxWait_ms has passed. Any other state, including error, keeps it polling.
        /// </summary>
        public override async Task<bool> Wait(int maxWait_ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            eStatus stat = await GetStatus();
            while (true)
            {
                if (stat == eStatus.ready) return true;
                if (sw.ElapsedMilliseconds > maxWait_ms)
                {
                    break;
                }
                Task.Delay(100).Wait();
                stat = await GetStatus();
            }
            return false;
        }
        /// <summary>
        /// An unreferenced stage gets a message and the "1OR" command, with up to 9 s to finish.
        /// The stage then moves to 0.1 mm and back to 0 mm, and a final 1 s status wait decides the
        /// result.
        /// </summary>
        public override async Task<bool> HomeX()
        {
            eStatus stat = await GetStatus();
            if (stat == eStatus.notRef)
            {
                MessageBox.Show(
                    "Stage Configuration\r\n" +
                    "Hard reset of home position!\r\n" +
                    "Move target or tip");
                Com.qTX.Enqueue("1OR" + "\r\n");
                if (!await Wait(9000)) return false;
            }
            if (!await GotoDist(0.1, E_UOM.mm)) return false;
            if (!await GotoDist(0, E_UOM.mm)) return false;
            return await Wait(1000); 
        }
        /// <summary>
        /// Targets above the range cap at 50 mm (100 mm with FullRange) after an OK/Cancel prompt;
        /// negative targets pass unchanged. The value is negated and, with FullRange, shifted by
        /// 50. So 30 mm sends "1PA20", 100 mm sends "1PA-50" and 0 mm sends "1PA50"; without
        /// FullRange, 30 mm sends "1PA-30". The result comes only from the 9 s status wait.
        /// </summary>
        public override async Task<bool> GotoDist(double dist, E_UOM uom)
        {
            double mm = UOMconvert(dist, uom, E_UOM.mm);
            double mmMax = 50;
            if(FullRange) mmMax = 100;
            if (mm > mmMax)
            {
                mm = mmMax;
                DialogResult res =
                MessageBox.Show("Max range of stage exceeded",
                "Range Error", MessageBoxButtons.OKCancel);
                if (res == DialogResult.Cancel) return false;
            }
            mm *= -1;
            string strcmd;
            if (!FullRange) strcmd = "1PA" + mm.ToString("###0.######") + "\r\n";
            else strcmd = "1PA" + (mm + 50).ToString("###0.######") + "\r\n";

            Com.qTX.Enqueue(strcmd);
            return await Wait(9000);
        }
        /// <summary>
        /// Reverses the GotoDist mapping. The first three characters of the reply are dropped, and
        /// the rest is parsed in the current culture, negated and, with FullRange, shifted by 50,
        /// so a reading of 20 becomes 30 mm. A reply shorter than three characters returns a
        /// default DistUOM, and an unparsable one reads as 0.
        /// </summary>
        public override async Task<DistUOM> ReadDist()
        {
            Com.qTX.Enqueue("1TP" + "\r\n");
            string strDist = await Com.qRX.X_dqTimed(1000);
            strDist = strDist.Trim();
            if (strDist.Length < 3) return new DistUOM();
            string strDist1 = strDist.Substring(3);
            Double.TryParse(strDist1, out double distmm);
            distmm *= -1;
            if (FullRange) distmm += 50;
            return new DistUOM(distmm, E_UOM.mm);
        }
        /* * * * * * NEWPORT STATUS * * * * *
        the host can retrieve the current positioner error and state
         of the controller with the command "TS?"

        The error and state value are returned as a 18-bit hexadecimal number ("Positioner error and
        state" as shown on the Front Panel display).

        Newport MM4005 Motion Controller / Driver page 105*/

            private enum eStatus
            {
                unknown,
                notRef,config,moving,ready,disabled,jogging,error
            }
            /// <summary>
            /// Returns unknown without sending anything when the port is not open. Otherwise it
            /// reads the "1TS" reply and takes four characters from index 3 as the error field and
            /// two from index 7 as the state code. An error field other than "0000", or a reply
            /// under 8 characters, gives error. For example, "1TS000033" has error field "0000" and
            /// state "33", which maps to ready.
            /// </summary>
            private async Task<eStatus> GetStatus()
        {
            if (Com.openState != clsCom.E_OpenState.Open) return eStatus.unknown;
            Com.qTX.Enqueue("1TS" + "\r\n");
            string strStatus = await Com.qRX.X_dqTimed(1000);
            strStatus = strStatus?.Trim();
            if (strStatus.Length < 8) return eStatus.error;
            string strErr = strStatus.Substring(3, 4);
            string strState = strStatus.Substring(7, 2);
            eStatus stat;
            switch (strState)
            {
                case "14": 
                    stat = eStatus.config;
                    break;
                case "1E":
                case "28":
                    stat = eStatus.moving;
                    break;
                case "32":
                case "33":
                case "34":
                case "35":
                    stat = eStatus.ready;
                    break;
                case "3C":
                case "3E":
                    stat = eStatus.disabled ;
                    break;
                case "46":
                case "47":
                    stat = eStatus.jogging ;
                    break;
                case "0A":
                case "0B":
                case "0C":
                case "0D":
                case "0E":
                case "0F":
                case "10":
                case "11":
                    stat = eStatus.notRef;
                    break;
                default: stat = eStatus.unknown; break;
            }
            if (strErr != "0000") stat = eStatus.error;
            return stat;
        }

    }

}
