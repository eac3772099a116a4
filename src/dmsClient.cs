/*
 * Declares the application and device state enumerations, and a calibration point that pairs a
 * distance with a measured signal and an SNR.
 */
namespace TagState_v1 {
    public enum E_AppState {init, start, standby, connect, run, stop, exit}; // 0-6
    public enum E_DMSstate {off, opening, getConfig, setConfig, getCal, setCal, getTarget, streamStart, stream, streamStop, closing, bpsChange}; // 0-11

    public struct clsCalPnt {
        public clsUOM.DistUOM Distance;
        public double signal;
        public int snr;
   }

}
