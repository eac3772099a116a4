using FTD2XX_NET;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows.Forms;

using System.Text.Json;
using System.Text.Json.Serialization;
using static TagState_v1.clsCom;

using ManagedNativeWifi;
using System.Text.Unicode;
using System.Text.Encodings.Web;
using System.Drawing;
using static TagState_v1.clsUOM;

namespace TagState_v1
{
    public static class ComUtil
    {
        #region Variables
        public static bool FTDIflag;
        #endregion
        #region Constructors
        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string dllToLoad);

        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr hModule);
        #endregion
        #region Functions

        public static async Task<List<rtnWfiNet>> WiFiAPscanAsync(bool lowSpeedOnly = true, TimeSpan? ts = null)
        {
            if (ts == null) ts = TimeSpan.FromSeconds(10);
            List<rtnWfiNet> rtn = new List<rtnWfiNet>();
            await NativeWifi.ScanNetworksAsync(ts.Value);
            var availableNetworks = NativeWifi.EnumerateBssNetworks();
            foreach (var network in availableNetworks)
            {
                rtnWfiNet w = new rtnWfiNet();
                w.SSID = network.Ssid.ToString();
                w.BSSID = network.Bssid.ToString();
                w.SigStrengh = network.SignalStrength;
                w.LowSpeed = network.Band < 4.9;
                w.Band = network.Band;
                if (lowSpeedOnly && !w.LowSpeed) continue;
                rtn.Add(w);
            }
            return rtn;
        }

        /// <summary>
        /// Add a cmbbox to the list of boxes to keep updated with available connections
        /// </summary>
        /// <param name="cmb"></param>
        public static bool AddCmbBox(ComboBox cmb)
        {
            if (cmb == null) return false;
            if (!g_cmbBox.Exists(val => val == cmb))
            {
                g_cmbBox.Add(cmb);
            }
            return true;
        }

        public static void FindComs_RS()
        {
            g_coms = g_coms.FindAll(c => c.comType != eComTypes.RS232);
            string[] ports = System.IO.Ports.SerialPort.GetPortNames();
            foreach (string p in ports)
            {
                clsComConnect c = new clsComConnect();
                c.Name = "COM: " + p;
                c.ShortName = p;
                c.ConnectString = p;
                c.comType = eComTypes.RS232;
                g_coms.Add(c);
            }
        }
        public static void FindComs_FTDI()
        {
            g_coms = g_coms.FindAll(c => c.comType != eComTypes.FTDI);
            FTDI myFtdiDevice = new FTDI();
            uint ftdiDeviceCount = 0;
            List<FTDI.FT_DEVICE_INFO_NODE> lDevices = new List<FTDI.FT_DEVICE_INFO_NODE>();
            FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;

            // Determine the number of FTDI devices connected to the machine
            ftStatus = myFtdiDevice.GetNumberOfDevices(ref ftdiDeviceCount);
            // Allocate storage for device info list
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[ftdiDeviceCount];
            ftStatus = myFtdiDevice.GetDeviceList(ftdiDeviceList);
            foreach (FTDI.FT_DEVICE_INFO_NODE d in ftdiDeviceList)
            {
                if (d.Description.TrimStart().StartsWith("muDMS") || d.Description.TrimStart().StartsWith("mu2DMS")
                    || d.Description.TrimStart().StartsWith("bDMS") || d.Description.TrimStart().StartsWith("microDMS")
                    || d.Description.TrimStart().StartsWith("wDMS") || d.Description.TrimStart().StartsWith("Welralor")
                    || d.Description.TrimStart().StartsWith("UCM"))
                {
                    clsComConnect c = new clsComConnect();
                    c.Name = "USB: " + d.Description;
                    c.ShortName = d.Description;
                    c.ConnectString = d.Description;
                    c.comType = eComTypes.FTDI;
                    g_coms.Add(c);
                }
            }
        }

        public static void cmbBPSlist(ComboBox cmb, int[] bpsList = null)
        {
            int selected = cmbGetBPS(cmb);
            cmb.Items.Clear();
            if (bpsList == null)
            {
                foreach (int i in BPSlistDefault) cmb.Items.Add(i);
                cmb.SelectedIndex = Array.IndexOf(BPSlistDefault, selected);
            }
            else
            {
                foreach (int i in bpsList) cmb.Items.Add(i);
                cmb.SelectedIndex = Array.IndexOf(bpsList, selected);
            }
        }
        public static int cmbGetBPS(ComboBox cmb)
        {
            if (cmb.SelectedIndex < 0) return 19200;
            int item = (int)cmb.SelectedItem;
            return item;
        }
        #endregion
        #region Private Async
        /// <summary>
        /// Fills in the registered comboBoxes from the global clsComConnect list.
        /// 1. Load available RS232 coms to the global list
        /// 2. Check for presence of FTDI driver.
        /// 3. If present add FTDI devices whose description starts with "muDMS, mu2DMS, bDMS, microDMS, wDMS, Welralor, UCM"
        /// 4. Add items to each registered combo box and select the first one.
        /// </summary>
        public static async Task FindComsAsync()
        {
            if (inProg_FindComsAsync) return;
            inProg_FindComsAsync = true;
            IntPtr handler = LoadLibrary("FTD2XX.DLL");
            if (handler == IntPtr.Zero) FTDIflag = false;
            else FTDIflag = true;
            FreeLibrary(handler);

            //reset cmb boxes
            Color[] cmbBcolor = new Color[g_cmbBox.Count()];
            for (int i = 0; i < g_cmbBox.Count(); i++)
            {
                g_cmbBox[i].Items.Clear();
                g_cmbBox[i].DropDownStyle = ComboBoxStyle.DropDown;
                g_cmbBox[i].Text = "Scanning...";
                cmbBcolor[i] = g_cmbBox[i].BackColor;
                g_cmbBox[i].BackColor = Color.Yellow;
            }

            g_coms.Clear();
            await Task.Run(() =>
            {
                FindComs_RS();
                if (FTDIflag) FindComs_FTDI();
            });

            for (int i = 0; i < g_cmbBox.Count(); i++)
            {
                g_cmbBox[i].BackColor = cmbBcolor[i];
                g_cmbBox[i].Text = "";
                g_cmbBox[i].DropDownStyle = ComboBoxStyle.DropDownList;
                g_cmbBox[i].Items.AddRange(g_coms.ToArray());
                if (g_cmbBox[i].Items.Count > 0) g_cmbBox[i].SelectedIndex = 0;

            }
            inProg_FindComsAsync = false;



        }
        #endregion
        #region Public Async
        /// <summary>
        /// Loads list of rtnWfiNet. returns a task
        /// <param name="lowSpeedOnly">Filter for only networks below 4.9 GHz</param>
        /// </summary>
        public static async Task<List<rtnWfiNet>> ScanWiFiAP_Async(bool lowSpeedOnly = true, TimeSpan? ts = null)
        {
            if (ts == null) ts = TimeSpan.FromSeconds(10);
            List<rtnWfiNet> rtn = new List<rtnWfiNet>();
            await NativeWifi.ScanNetworksAsync(ts.Value);
            var availableNetworks = NativeWifi.EnumerateBssNetworks();
            foreach (var network in availableNetworks)
            {
                rtnWfiNet w = new rtnWfiNet();
                w.SSID = network.Ssid.ToString();
                w.BSSID = network.Bssid.ToString();
                w.SigStrengh = network.SignalStrength;
                w.LowSpeed = network.Band < 4.9;
                w.Band = network.Band;
                if (lowSpeedOnly && !w.LowSpeed) continue;
                rtn.Add(w);
            }
            return rtn;
        }
        #endregion
        #region Variables
        public static List<clsComConnect> g_coms { get; set; } = new List<clsComConnect>();
        public static int[] BPSlistDefault = new int[] { 9600, 19200, 38400, 57600, 62500, 115200, 125000, 200000, 250000, 1000000 };
        private static bool inProg_FindComsAsync = false;
        /// <summary>
        /// Combo boxes to keep updated with available connections
        /// </summary>
        public static List<ComboBox> g_cmbBox { get; set; } = new List<ComboBox>();
        #endregion
        #region Public Enums
        #region Public Classes
        /// <summary>
        /// Structure and default class for a single SSID wifi network for scanning results.
        /// </summary>
        public class rtnWfiNet
        {
            public string SSID { get; set; }
            public string BSSID { get; set; }
            public int SigStrengh { get; set; }
            /// <summary>
            /// False if uses higher freq like 5g.
            /// </summary>
            public bool LowSpeed { get; set; }
            public float Band { get; set; }
        }
        public enum eComTypes
        {
            RS232,
            FTDI,
            WIFI,
        }

        #endregion
        #endregion
    }

    /// <summary>
    /// Defines a com port to connect to. Used in ComUtil in a global list.
    /// </summary>
    public class clsComConnect
    {
        public string Name { get; set; } = "";
        public string ShortName { get; set; } = "";
        public ComUtil.eComTypes comType { get; set; } = ComUtil.eComTypes.RS232;
        public string ConnectString { get; set; } = "";
        /// <summary>
        /// Defaults to 19200 bits per second.
        /// </summary>
        public int BPS { get; set; } = 19200;
        public clsCom.clsIPdic IPdicVal { get; set; } = null;

        public ComboBox Cmb { get; set; } = null;
        /// <summary>
        /// Constructor for empty
        /// </summary>
        public clsComConnect() 
        {
        }
        /// <summary>
        /// Construct from a cmbBox bound to com definitions.
        /// </summary>
        /// <param name="cmb"></param>
        public clsComConnect(ComboBox cmb)
        {
            if (cmb == null) return;
            Cmb = cmb;
            if (cmb.SelectedIndex < 0) return;
            Copy((clsComConnect)cmb.SelectedItem);
        }
        /// <summary>
        /// Copy a single comdef to here. Not a link though.
        /// </summary>
        /// <param name="comcon"></param>
        public clsComConnect(clsComConnect comcon)
        {
            Copy(comcon);
        }
        /// <summary>
        /// Copy another comclass. not a reference.
        /// </summary>
        /// <param name="c"></param>
        public void Copy(clsComConnect c)
        {
            if (c != null)
            {
                BPS = c.BPS;
                ConnectString = c.ConnectString;
                Name = c.Name;
                ShortName = c.ShortName;
                comType = c.comType;
                Cmb = c.Cmb;
            }
            else
            {
                ConnectString = "";
                comType = ComUtil.eComTypes.RS232;
            }
        }
        public override string ToString()
        {
            return Name;
        }
    }
    public class rtnWfiNet
    {
        public string SSID { get; set; }
        public string BSSID { get; set; }
        public int SigStrengh { get; set; }
        public bool LowSpeed { get; set; }
        public float Band { get; set; }
    }
    /// <summary>
    /// A string packet with an optional IP address and port.
    /// </summary>
    public class Packet
    {
        public string Str;
        public IPAddress IP;
        public int Port;
        public Packet(string str = "", System.Net.IPAddress iP = null, int port = -1)
        {
            Str = str; IP = iP; Port = port;
        }
    }
}//namespace
