/*
 * Drives a stage through a serial link, choosing its behavior on each call from StageType. Only
 * the AIR case sends commands: for NEAT and NEWPORT, Init returns false and the move and home
 * calls return true without acting. For AIR the position is never read back. AirX_mI holds the
 * last commanded position in mI; it starts as NaN, is set by a successful HomeX or GotoDist, and
 * is what ReadDist returns for every type. Stage_old is an abstract base whose subclasses
 * implement the device calls while it supplies the homing dialog and unit wrappers.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TagState_v1
{
    public class clsStage
    {
        public enum E_stageType { none, NEAT, AIR, NEWPORT };
        public E_stageType StageType {get;set; } = E_stageType.AIR;
        public clsCom Com;
        public clsComConnect ComCon = new clsComConnect();
        /// <summary>
        /// NaN means unknown. HomeX and GotoDist treat NaN as a full 3000 mI travel when sizing
        /// their timeouts.
        /// </summary>
        private double AirX_mI { get; set; } = double.NaN;

        public bool FullRange { get; set; } = true;

        /// <summary>
        /// Reconnects using the stored ComCon and StageType.
        /// </summary>
        public async Task<bool> Init()
        {
            return await Init(ComCon, StageType);
        }

        /// <summary>
        /// The selected item must be a clsComConnect, otherwise the cast throws
        /// InvalidCastException.
        /// </summary>
        public async Task<bool> Init(ComboBox cmbStageCom, E_stageType stage = E_stageType.none)
        {
            if (stage == E_stageType.none) stage = StageType;
            bool okBool = false;
            okBool = await Init((clsComConnect)cmbStageCom.SelectedItem, stage);
            return okBool;
        }

        /// <summary>
        /// For AIR, stores comCon so that Init() reuses it, closes any open port, and waits 100 ms
        /// before opening a new clsCom at 9600 baud; the result of Open is returned. For none,
        /// returns true without opening anything.
        /// </summary>
        public async Task<bool> Init(clsComConnect comCon, E_stageType stage = E_stageType.none)
        {
            if (stage == E_stageType.none) stage = StageType;
            switch (stage)
            {
                case E_stageType.NEWPORT: return false;
                case E_stageType.AIR:
                    ComCon = comCon;
                    if (Com != null) { Com.Close(); await Task.Delay(100); }
                    Com = new clsCom(ComCon, true);
                    return Com.Open(9600);
                case E_stageType.NEAT: return false;
                default: return true;
            }
        }
 
        /// <summary>
        /// Returns false on Cancel at any prompt or on a failed HomeX. Answering No skips the trip
        /// to MaxDist and returns true. The distance shown after the trip is the cached AIR value,
        /// not a reading from the stage.
        /// </summary>
        public async Task<bool> Home(bool Warn = true, double MaxDist = 0)
        {
            DialogResult dres = DialogResult.OK;
            if (Warn) dres = MessageBox.Show("Stage will now move to home position." +
                "\r\nLoosen sensor tip to prevent damage.", "", MessageBoxButtons.OKCancel);
            if (dres == DialogResult.Cancel) return false;
            if (!await HomeX()) return false;
            if (MaxDist > 0)
            {
                dres = MessageBox.Show("Move to Max Distance?", "", MessageBoxButtons.YesNoCancel);
                if (dres == DialogResult.Cancel) return false;
                if (dres == DialogResult.Yes)
                {
                    await GotoMills(MaxDist);
                    double MaxStop = await ReadMils();
                    dres = MessageBox.Show("Stage will now move to home position.\r\nLoosen sensor tip to prevent damage." +
                        "\r\nStage distance = " + MaxStop.ToString("###,##0.000"), "", MessageBoxButtons.OKCancel);
                    if (dres == DialogResult.Cancel) return false;
                    if (!await HomeX()) return false;
                }
            }
            return true;
        }

        /// <summary>
        /// For AIR, stops the axis and sends the move-to-zero command, waiting for "!" for a time
        /// scaled by the cached distance. On success the cache becomes 0. Other types return true
        /// without acting.
        /// </summary>
        public async Task<bool> HomeX()
        {
            switch (StageType)
            {
                case E_stageType.AIR:
                    bool stageOK = false;
                    double deltaDist = await ReadMils();
                    // The timeout is 15 ms per mI plus 2 s, with the fraction dropped by the cast.
                    // For example, the unknown default of 3000 gives 47000 ms, and 200 gives 5000
                    // ms.
                    if (double.IsNaN(deltaDist)) deltaDist = 3000;
                    int Waitms = (int)(deltaDist) * 15 + 2000;
                    // STOP and PFBOFF 0 are sent without waiting for a reply; each is followed by
                    // a 10 ms pause before the next command.
                    Com.Write("STOP\r");
                    await Task.Delay(10);
                    Com.Write("PFBOFF 0\r");
                    await Task.Delay(10);
                    stageOK = await Com.SendExpect("MA 0 3 1\r", "!", Waitms);
                    if (!stageOK) { MessageBox.Show("stage did not respond (H1)"); return false; }
                    AirX_mI = 0;
                    break;
                case E_stageType.none: break;
                case E_stageType.NEAT: break;
                case E_stageType.NEWPORT: break;
            }
            return true;
        }

        /// <summary>
        /// For AIR this only pauses 10 ms; every type returns true.
        /// </summary>
        public async Task<bool> Wait(int maxWait_ms)
        {
            switch (StageType)
            {
                case E_stageType.AIR: await Task.Delay(10); break;
                case E_stageType.none: break;
                case E_stageType.NEAT: break;
                case E_stageType.NEWPORT: break;
            }
            return true;
        }

        /// <summary>
        /// Converts the target to mI. For AIR it then limits the target to 0..3000 with a message
        /// when outside, and Cancel on the over-range prompt returns false. NEAT, NEWPORT and none
        /// return true without moving.
        /// </summary>
        public async Task<bool> GotoDist(double dist, clsUOM.E_UOM uom)
        {
            double mI = clsUOM.UOMconvert(dist, uom, clsUOM.E_UOM.mI);
            switch (StageType)
            {
                case E_stageType.AIR:

                    if (mI < 0) { mI = 0; MessageBox.Show("Range < 0 not allowed"); }
                    if (mI > 3000)
                    {
                        mI = 3000;
                        DialogResult res = MessageBox.Show("Max range of stage exceeded (3 Inch max)",
                            "Range Error", MessageBoxButtons.OKCancel);
                        if (res == DialogResult.Cancel) return false;
                    }

                    // Targets under 0.1 mI become 0.1, so a request for 0 moves to 0.1 and AirX_mI
                    // records 0.1.
                    if (mI < 0.1) { mI = 0.1; }
                    // The timeout distance is the gap from the cached position, or 3000 when that
                    // is unknown. Moving from 500 to 1500 mI gives 1000, which yields 17000 ms.
                    double deltaDist = 3000;
                    if (!double.IsNaN(await ReadMils()))
                    {
                        clsUOM.DistUOM val = await ReadDist();
                        deltaDist = Math.Abs(val.ToDbl(clsUOM.E_UOM.mI) - mI); // time proportinal to distance
                    }

                    int Waitms = (int)deltaDist * 15 + 2000; // time proportinal to distance
                    // Converts mI to signed device counts at -1270 per mI, truncating toward zero.
                    // For example, 1000 mI becomes "MA -1270000 3 1".
                    int TempI = (int)(mI * -1270);
                    bool stageOK = await Com.SendExpect("MA " + TempI.ToString("#######0") + " 3 1\r", "!", Waitms);
                    if (!stageOK) MessageBox.Show("stage did not respond");
                    // The cache changes only when the stage acknowledged with "!", so a failed
                    // move keeps the old value.
                    if (stageOK) AirX_mI = mI;
                    return stageOK;

                case E_stageType.none:
                case E_stageType.NEWPORT:
                default:
                    return true;
            }
        }

        public async Task<bool> GotoDist(clsUOM.DistUOM distUOM)
        {
            return await GotoDist(distUOM.Scalar, distUOM.UOM);
        }


        public async Task<bool> GotoMills(double mI)
        {
            return await GotoDist(mI, clsUOM.E_UOM.mI);
        }

        /// <summary>
        /// For AIR this is the cached commanded position. The other types also reach the same
        /// cached value, after a 1 ms delay.
        /// </summary>
        public async Task<clsUOM.DistUOM> ReadDist()
        {
            switch (StageType)
            {
                case E_stageType.NEWPORT: await Task.Delay(1); break;
                case E_stageType.AIR: return new clsUOM.DistUOM(AirX_mI, clsUOM.E_UOM.mI);
                case E_stageType.NEAT: await Task.Delay(1); break;
                case E_stageType.none: await Task.Delay(1); break;
            }
            return new clsUOM.DistUOM(AirX_mI, clsUOM.E_UOM.mI);
        }

        public async Task<double> ReadMils()
        {
            clsUOM.DistUOM val = await ReadDist();
            return val.ToDbl(clsUOM.E_UOM.mI);
        }

        public async Task<double> ReadMM()
        {
            clsUOM.DistUOM val = await ReadDist();
            return val.ToDbl(clsUOM.E_UOM.mm);
        }



    }

    #region Stage_Abstract
    /// <summary>
    /// Abstract variant in which each stage model supplies StageType, Init, HomeX, Wait, GotoDist
    /// and ReadDist. This class provides the connection helpers, the homing dialog and the unit
    /// wrappers that call them.
    /// </summary>
    public abstract class Stage_old
    {
        public enum E_stageType { none, NEAT, AIR, NEWPORT };
        public clsCom Com;

        public clsComConnect ComCon = new clsComConnect();
        public bool FullRange { get; set; } = true;

        public abstract string StageType();
        public abstract Task<bool> Init(clsComConnect com);
        public abstract Task<bool> HomeX();
        public abstract Task<bool> Wait(int maxWait_ms);
        public abstract Task<bool> GotoDist(double dist, clsUOM.E_UOM uom);
        public abstract Task<clsUOM.DistUOM> ReadDist();

        public async Task<bool> Init()
        {
            return await Init(ComCon);
        }
        public async Task<bool> Init(ComboBox cmbStageCom)
        {
            bool okBool = false;
            okBool = await Init((clsComConnect)cmbStageCom.SelectedItem);
            return okBool;
        }

        public async Task<bool> Home(bool Warn)
        {
            return await Home(Warn, 0);
        }

        /// <summary>
        /// Same dialog flow as clsStage.Home, but the results of HomeX and GotoMills are not
        /// consulted, so the return value reflects only the answers to the prompts.
        /// </summary>
        public async Task<bool> Home(bool Warn, double MaxDist)
        {
            DialogResult DResult = DialogResult.OK;
            if (Warn) DResult = MessageBox.Show("Stage will now move to home position." +
                "\r\nLoosen sensor tip to prevent damage.", "", MessageBoxButtons.OKCancel);
            if (DResult == DialogResult.Cancel) return false;
            await HomeX();
            if (MaxDist > 0)
            {
                DResult = MessageBox.Show("Move to Max Distance?", "", MessageBoxButtons.YesNoCancel);
                if (DResult == DialogResult.Cancel) return false;
                if (DResult == DialogResult.Yes)
                {
                    await GotoMills(MaxDist);
                    double MaxStop = await ReadMils();
                    DResult = MessageBox.Show("Stage will now move to home position.\r\nLoosen sensor tip to prevent damage." +
                        "\r\nStage distance = " + MaxStop.ToString("###,##0.000"), "", MessageBoxButtons.OKCancel);
                    if (DResult == DialogResult.Cancel) return false;
                    await HomeX();
                }
            }

            return true;
        }

        public async Task<bool> GotoDist(clsUOM.DistUOM distUOM)
        {
            return await GotoDist(distUOM.Scalar, distUOM.UOM);
        }


        public async Task<bool> GotoMills(double mI)
        {
            return await GotoDist(mI, clsUOM.E_UOM.mI);
        }

        /// <summary>
        /// Converts whatever unit the subclass's ReadDist returns into mI; both subclasses report
        /// mm.
        /// </summary>
        public async Task<double> ReadMils()
        {
            clsUOM.DistUOM val = await ReadDist();
            return val.ToDbl(clsUOM.E_UOM.mI);
        }


    }
    #endregion
}
