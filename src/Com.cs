/*
 * Runs a line-based serial link over either a SerialPort or an FTDI device, plus a shared UDP link
 * to WiFi devices. Open configures the port, clears the queues, sets openState to Open and starts
 * RdWrLoopAsync. That loop polls every 10 ms: it splits received bytes into lines in qRX, keeps
 * raw bytes in qRXraw when rxRaw is set, and sends one qTX line per pass. Close sets a non-Open
 * state, which ends the loop on its next pass. On the WiFi side, StartUdpQ fills the static
 * network info, binds RxPort and runs a receive loop and a send loop while WifiOn is true. The
 * receive loop registers new senders in dicWiFiRx and queues their packets, and the send loop
 * drains WifiTx and sends keep-alives.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using FTD2XX_NET;
using TagState_v1;
using ManagedNativeWifi;
using static TagState_v1.ComUtil;
using System.Windows.Forms;
using System.Collections.Generic;

namespace TagState_v1
{
	/// <summary>
	/// Lines put in qTX go out only while the read/write loop runs, one per 10 ms pass, so a burst
	/// of 20 lines takes at least about 200 ms.
	/// </summary>
	public class clsCom
	{

		// class that handles serial port communication in the app
		public SerialPort com;
		/// <summary>
		/// rxLoadq trims this queue to the newest 100 lines, dropping the oldest first.
		/// </summary>
		public ConcurrentQueue<string> qRX { get; set; } = new ConcurrentQueue<string>();		// receive buffer that can be used by RX event
		public ConcurrentQueue<string> qTX { get; set; } = new ConcurrentQueue<string>();		// transmit buffer
		/// <summary>
		/// Filled only when rxRaw is true and trimmed to RXrawSizeMax entries; SendExpect reads its
		/// replies from here.
		/// </summary>
		public ConcurrentQueue<byte> qRXraw = new ConcurrentQueue<byte>();
		/// <summary>
		/// The limit counts single bytes, not lines: with 1000, the 1001st byte pushes out the
		/// oldest one.
		/// </summary>
		public int RXrawSizeMax { get; set; } = 1000;                                   // max raw packets allowed to backlog

		private FTDI ftdi = new FTDI();
		private FTDI.FT_STATUS ftstatus;
		public clsComConnect Connect = new clsComConnect();

		/// <summary>
		/// Open and Close set this, and both poll loops keep running only while it equals Open.
		/// </summary>
		public enum E_OpenState { Closed, Opening, Open, Closing }; // Closing used to allow loops on this object to lock out
		public E_OpenState openState = E_OpenState.Closed;
		//**WiFi Support members**************************
		public static int     TxPort = 60123;
		/// <summary>
		/// StartUdpQ binds this port for receiving; TxPort is the destination used when a queued
		/// packet's Port is zero or negative.
		/// </summary>
		public static int     RxPort = 60124;

		/// <summary>
		/// Keyed by sender IP. The receive loop adds an entry only after a getConfig reply carrying
		/// a nonzero serial, and removes it after 30 s of silence.
		/// </summary>
		public static ConcurrentDictionary<IPAddress, clsIPdic> dicWiFiRx { get; set; } = new ConcurrentDictionary<IPAddress, clsIPdic>();
		public static ConcurrentQueue<Packet> WifiTx { get; set; } = new ConcurrentQueue<Packet>();
		/// <summary>
		/// StartUdpQ sets this before both UDP loops start, and each loop runs only while it stays
		/// true; Open for WIFI refuses to proceed unless it is true.
		/// </summary>
		public static bool              WifiOn = false;				//WiFi tasks start
		public static IPAddress         ipLocal = new IPAddress(0);	// derived from local computer WiFi
		public static IPAddress         ipMask = new IPAddress(0);	// ditto
		public static IPAddress         ipBroadcast = new IPAddress(0);		// ditto
		public static BssNetworkPack NetPack = null;
		public static string SSID;
		public static string BSSID;
		public static int SigStrength = 0;
		public static ConcurrentQueue<string> dTx = new ConcurrentQueue<string>();	// diagnostic transmit packets
		public static ConcurrentQueue<string> dRx = new ConcurrentQueue<string>();  // diagnostic receive packets

		public class clsIPdic
		{   //class mapping IP addresses to UI device names
			//major indices are key
			public ConcurrentQueue<Packet> WiFiRxQ { get; set; } = new ConcurrentQueue<Packet>();
			/// <summary>
			/// The send loop queues a keep-alive once this is over 10 s old, and the receive loop
			/// drops the entry once it is over 30 s old.
			/// </summary>
			public DateTime lastWiFiRx = DateTime.Now;  // useful if error response desired
			public IPAddress IP;
			public string Name { get; set; } = "";      //if we could not get serial number too bad
			public int serial { get; set; } = 0;
			public override string ToString()
			{
				return Name;
			}
		}

		/// <summary>
		/// On failure it closes the port and marks it Closed. It shows a message only when msg is
		/// non-empty, so the success path calls it with "" and true.
		/// </summary>
		private bool OpenRtn(string msg, bool rtn = false)
		{
			if (!rtn)
			{
				Close();
				openState = E_OpenState.Closed;
			}
			if (msg != "") MessageBox.Show(msg);
			return rtn;
		}
		// constructor
		public clsCom(clsComConnect comcon, bool rxraw = false)
		{
			Connect = new clsComConnect(comcon);
			rxRaw = rxraw;
		}
		public clsCom(ComboBox cmb, bool rxraw = false)
		{
			Connect = new clsComConnect(cmb);
			rxRaw = rxraw;
		}
		/// <summary>
		/// Leaves rxRaw at its property default of true, while the other constructors take it from
		/// an argument that defaults to false.
		/// </summary>
		public clsCom() 
		{ }
		//private vars used by receive routine
		public int cTimeOut { get; set; } = 2000;   // time out for getting reply
		public bool rxRaw { get; set; } = true;
		/// <summary>
		/// Holds a partial line between reads, so a line split across two reads is joined before it
		/// is queued.
		/// </summary>
		private StringBuilder sb { get; set; } = new StringBuilder();
		public Task TqueByteRx { get; set; }		// continuous RX packet assembly thread while port is open
		override public string ToString()
		{
			return Connect.Name;
		}
		/// <summary>
		/// Appends "\n" unless it is already there, so "AT" goes out as "AT\n".
		/// </summary>
		public int WriteLn(string str)
		{
			if (str.EndsWith("\n")) return Write(str);
			else return Write(str + "\n");
		}
		/// <summary>
		/// Returns 0 on success and 1 on any failure. It runs on the loop thread through txSendq,
		/// so an error only goes to the debug output.
		/// </summary>
		public int Write(string data)
		{
			if (Connect.comType == eComTypes.WIFI) { MessageBox.Show("Error:Write function called for WiFi"); return 1; }
			if (openState != E_OpenState.Open) return 1; ;          // because this is called from thread TxRx
			switch (Connect.comType)
			{
				case eComTypes.RS232:
					try
					{
						com.Write(data);
					}
					catch (Exception e)
					{
						Debug.WriteLine("RS232 write exception:" + e.Message);
						return 1;
					}
					break;
				case eComTypes.FTDI:
					uint bytesWritten = 0;
					// A short write counts as failure: for 10 characters with 8 written, the
					// method returns 1.
					ftstatus = ftdi.Write(data, data.Length, ref bytesWritten);
					if (ftstatus != FTDI.FT_STATUS.FT_OK)
					{
						Debug.WriteLine("FTDI write ftstatus error");
						return 1;
					}
					// Write has completed
					if (bytesWritten < data.Length)
					{ Debug.WriteLine("FTDI partial write"); return 1; }
					break;
			}
			return 0;
		}
		/// <summary>
		/// Started on a pool thread by Open. Each pass reads up to 9999 bytes into rxLoadq, sends
		/// at most one queued line, then waits 10 ms. For WIFI it returns at once, because UDP
		/// traffic goes through the static loops.
		/// </summary>
		private async Task RdWrLoopAsync()
		{  // this runs for life of the connection evaluating the RX and TX queues
			uint bytesAvail = 0;
			uint bytesRead = 0;
			byte[] bA = new byte[9999];
			switch (Connect.comType)
			{
				case eComTypes.RS232:
					Stream baseStream = com.BaseStream;
					while (openState == E_OpenState.Open)
					{
						if (com.BytesToRead > 0)
						{
							bytesAvail = (uint)com.BytesToRead;
							// Caps the read to the size of bA.
							if (bytesAvail > 9999) bytesAvail = 9999;
							bytesRead = (uint)(await baseStream.ReadAsync(bA, 0, (int)bytesAvail));
							rxLoadq(ref bA, (int)bytesRead);
						}
						txSendq();
						await Task.Delay(10);
					}
					break;
				case eComTypes.FTDI:
					while (openState == E_OpenState.Open)
					{
						// If the status is not OK, the read is skipped for this pass but the send
						// still happens.
						ftstatus = ftdi.GetRxBytesAvailable(ref bytesAvail);
						if (ftstatus == FTDI.FT_STATUS.FT_OK)
						{
							if (bytesAvail != 0)
							{
								if (bytesAvail > 9999) bytesAvail = 9999;
								ftstatus = ftdi.Read(bA, bytesAvail, ref bytesRead);
								rxLoadq(ref bA, (int)bytesRead);
							}
						}
						txSendq();
						await Task.Delay(10);
					}
					break;
				case eComTypes.WIFI:
					break;
			}
			return;
		}
		private void rxRawSave(byte b)
		{ // deal with Q limit then enqueue
			qRXraw.Enqueue(b);
			while (qRXraw.Count > RXrawSizeMax)
			{
				qRXraw.TryDequeue(out byte c);
			}
		}
		/// <summary>
		/// CR and LF each end a line, and empty lines are dropped, so "OK\r\n" yields the single
		/// entry "OK". Each byte becomes one char. Raw bytes, including terminators, are saved
		/// before this line logic.
		/// </summary>
		private void rxLoadq(ref byte[] bA, int count)
		{ // split received bytes into lines for the RX queue
			for (int i = 0; i < count; i++)
			{
				if (rxRaw) rxRawSave(bA[i]);
				if (bA[i] == 10 || bA[i] == 13)
				{   // only save to string when have new line
					if (sb.Length > 0)
					{
						qRX.Enqueue(sb.ToString());
					}
					while (qRX.Count > 100)
					{
						qRX.TryDequeue(out string f);
					}
					sb.Clear();
				}
				else sb.Append((char)bA[i]);
			}
		}
		/// <summary>
		/// Sends only one line per call, so the loop's 10 ms delay sets the transmit pace.
		/// </summary>
		private void txSendq()
		{ // send one queued line if any
			if (qTX.Count > 0)
			{
				if (qTX.TryDequeue(out string strTmp)) WriteLn(strTmp);
				else
				{
					MessageBox.Show("txSendq failed q access");
				}
			}
		}
		//*******************************Congestion control ********************
		public void RTS(bool assert)
		{
			// Does nothing unless the port is Open; for WIFI no line is touched.
			if (openState != E_OpenState.Open) return;
			switch (Connect.comType)
			{
				case eComTypes.FTDI:
					ftdi.SetRTS(assert);
					break;
				case eComTypes.RS232:
					com.RtsEnable = assert;	// for RS232
					break;
			}
		}
		public void DTR(bool assert)
		{
			if (openState != E_OpenState.Open) return;
			switch (Connect.comType)
			{
				case eComTypes.FTDI:
					ftdi.SetDTR(assert);
					break;
				case eComTypes.RS232:
					com.DtrEnable = assert;	// for RS232
					break;
			}
		}
		//*********ESP32 Support Members**************///
		public async void Esp32BL()  // invoke ESP32 bootloader
		{
			// Because this is async void, the caller gets control back at the first await and
			// cannot observe exceptions. It holds DTR false and RTS true for 200 ms, then sets DTR
			// true and RTS false.
			if (openState != E_OpenState.Open) return;
			DTR(false);
			RTS(true);
			await Task.Delay(200);
			DTR(true);
			RTS(false);
		}
		public async void Esp32Reset()
		{
			// The sequence is both lines false, then 200 ms, then RTS true, then 200 ms, then DTR
			// true, for about 400 ms in all; as async void it returns to the caller at the first
			// await.
			if (openState != E_OpenState.Open) return;
			DTR(false);
			RTS(false);
			await Task.Delay(200);
			RTS(true);
			await Task.Delay(200);
			DTR(true);
		}
		public bool Open()
		{
			// Opening is set first; any failure path goes through OpenRtn, which closes the port
			// and resets the state to Closed.
			openState = E_OpenState.Opening;
			bool b = true;
			switch (Connect.comType)
			{
				case eComTypes.RS232:
					if (Connect.ConnectString == "") return OpenRtn("Open Failed: invalid RS232 port string");
					// Any rate below 300 counts as unset and becomes 19200.
					if (Connect.BPS < 300) Connect.BPS = 19200;
					com = new SerialPort(Connect.ConnectString, Connect.BPS);
					com.NewLine = "\n";
					com.ReadTimeout = cTimeOut;
					com.WriteTimeout = cTimeOut;
					try
					{
						if (com.IsOpen) com.Close();
						com.Open();
					}
					catch (Exception x)
					{
						return OpenRtn("Open Failed:" + x.ToString());
					}
					break;
				case eComTypes.FTDI:
					// These checks run in order, so a later match overrides an earlier one: a name
					// containing both "micro" and "UCM" ends at 19200.
					if (Connect.Name.Contains("muDMS")) Connect.BPS = 250000;
					if (Connect.Name.Contains("mu2DMS")) Connect.BPS = 250000;
					if (Connect.Name.Contains("micro")) Connect.BPS = 1000000;
					if (Connect.Name.Contains("UCM")) Connect.BPS = 19200;
					if (Connect.Name.Contains("wDMS")) Connect.BPS = 115200;
					if (Connect.BPS < 300) { Connect.BPS = 19200;}
					try
					{
						if (ftdi.IsOpen) ftdi.Close();
						// ConnectString is used as the device description to match.
						ftstatus = ftdi.OpenByDescription(Connect.ConnectString);
						if (ftstatus != FTDI.FT_STATUS.FT_OK)
							return OpenRtn("Open Failed:FTDI status");
						ftdi.SetBaudRate((uint)Connect.BPS);
						ftdi.SetTimeouts(2000, 2000);
						ftdi.SetDataCharacteristics(8, 0, 0);
						ftdi.SetFlowControl(0, 0, 0);
						// DTR and RTS are both asserted at open; the reset and bootloader routines
						// toggle them later.
						ftdi.SetDTR(true);
						ftdi.SetRTS(true);
					}                   
					catch (Exception ex)
					{ return OpenRtn("Open Failed:" + ex.ToString()); }
					break;
				case eComTypes.WIFI:
					// No device is opened for WIFI; it needs a chosen device entry and a running
					// UDP loop, and the read/write loop started below returns immediately.
					if (Connect.IPdicVal == null)
					{
						return OpenRtn("open failed: IP not assigned");
					}
					if (!WifiOn)
					{
						return OpenRtn("open failed: WiFi loop not running");
					}
					break;
				default:
					b = false;
					break;
			}
			if (!b)
			{
				return OpenRtn("Open Failed"); 
			}
			else
			{   // Open Succesful
				// Clearing the queues keeps stale lines from an earlier session from being sent or
				// read.
				X_util.X_Clear(qTX);//Member:TX ConcurrentQueue
				X_util.X_Clear(qRX); //Member:RX ConcurrentQueue
				// Must come before Task.Run, since the loop exits on its first check unless the
				// state is already Open.
				openState = E_OpenState.Open;
				TqueByteRx = Task.Run(RdWrLoopAsync);
				return OpenRtn("",true);
			}
		}
		public bool Open(clsComConnect connect)
		{
			// Copies the settings into the existing Connect, so other holders of Connect see the
			// new values.
			Connect.Copy(connect);
			return Open();
		}
		public bool Open(int BPS)
		{
			// Open(Connect) then copies Connect onto itself before opening.
			Connect.BPS = BPS;
			return Open(Connect);
		}
		public void Close()
		{
			// The loop sees a non-Open state on its next pass and stops. Close does not wait for
			// TqueByteRx to finish.
			openState = E_OpenState.Closing;                            // prevent TxRx loops from interfering
			switch (Connect.comType)
			{
				case eComTypes.RS232:
					try { if (com != null) com.Close(); }
					catch (Exception)
					{
						Debug.WriteLine("warning: com exception");
					}
					break;
				case eComTypes.FTDI:
					ftdi.Close();
					break;
				case eComTypes.WIFI:
					break;
			}
			X_util.X_Clear(qTX);
			X_util.X_Clear(qRX);
			openState = E_OpenState.Closed;
		}
		public async Task<bool> SendExpect(string strSend, string strExpect, int msTO = 1500)
		{
			// This local builder shadows the member sb, so the line assembly in rxLoadq is not
			// disturbed.
			StringBuilder sb = new StringBuilder();
			Write(strSend);
			X_util.X_Clear(qRXraw);
			Stopwatch sw = Stopwatch.StartNew();
			while (sw.ElapsedMilliseconds < msTO)
			{
				while (qRXraw.Count > 0)
				{
					if (qRXraw.TryDequeue(out byte bx))
					{
						sb.Append((char)bx);
					}
					if (sb.ToString().Contains(strExpect)) return true;
				}
				await Task.Delay(1);
			}
			return false;
		}
		public static (IPAddress address, IPAddress mask, IPAddress bc) IPinfo()
		{   // returns local IP, net mask and broadcast address
			foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
			{
				if (n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 && n.OperationalStatus == OperationalStatus.Up)
				{
					foreach (UnicastIPAddressInformation ip in n.GetIPProperties().UnicastAddresses)
					{
						if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
						{   // compute the broadcast address
							byte[] ipAdressBytes = ip.Address.GetAddressBytes();
							byte[] subnetMaskBytes = ip.IPv4Mask.GetAddressBytes();
							byte[] broadcastAddress = new byte[4];
							for (int i = 0; i < ipAdressBytes.Length; i++)
							{
								broadcastAddress[i] = (byte)(ipAdressBytes[i] | (subnetMaskBytes[i] ^ 255));
							}
							IPAddress ipbc = new IPAddress(broadcastAddress);
							return (ip.Address, ip.IPv4Mask, ipbc);
						}
					}
				}
			}
			return (null, null, null);
		}
		public static bool SSIDinfo()
		{   //assumes we are on the correct wifi subnet
			bool rtn = false;
			SSID = ""; BSSID = "";
			var ssid = NativeWifi.EnumerateConnectedNetworkSsids().FirstOrDefault();
			if (ssid != null) SSID = ssid.ToString();
			var bssidList = NativeWifi.EnumerateBssNetworks();
			foreach (var network in bssidList)
			{
				if (network.Ssid.ToString() == SSID)
				{
					BSSID = network.Bssid.ToString();
					NetPack = network;
					SigStrength = network.SignalStrength;
					rtn = true;
				}
			}
			return rtn;
		}
		public static int SigStrengthUpdate(string strSSID)
		{   // grab the latest signal strength from the driver
			var bssidList = NativeWifi.EnumerateBssNetworks();
			foreach (var network in bssidList)
			{
				if (network.Ssid.ToString() == strSSID)
				{
					SigStrength = network.SignalStrength;
				}

			}
			return SigStrength;
		}
		public static clsIPdic SerialToIPdic(int serial)
		{   // find serial number in table
			foreach (var e in dicWiFiRx.Values)
			{
				if (serial == e.serial) return e;
			}
			return null;
		}
		private static async Task<bool> StartUdpQ_TX(UdpClient udp)
		{
			Stopwatch swPing = Stopwatch.StartNew();
			while (WifiOn)
			{
				await Task.Delay(10);
				while (WifiTx.Count > 0)
				{
					if (WifiTx.TryDequeue(out var txP))
					{
						// The keep-alive packets carry -1, so they go to TxPort.
						if (txP.Port <= 0) txP.Port = TxPort;
						IPEndPoint ep = new IPEndPoint(txP.IP, txP.Port);
						byte[] d = Encoding.ASCII.GetBytes(txP.Str);
						udp.Send(d, d.Length, ep);
					}
					else
					{
						MessageBox.Show("WifiTx dequeue failed" + txP.IP.ToString());
					}
					txP = null;
				}
				if (swPing.ElapsedMilliseconds > 1000)
				{
					swPing.Restart();
					foreach (var wRx in dicWiFiRx)
					{
						if ((DateTime.Now - wRx.Value.lastWiFiRx).TotalSeconds > 10)
						{
							Debug.WriteLine("KX:" + wRx.Key.ToString() + ":" + wRx.Value?.ToString());
							WifiTx.Enqueue(new Packet("ka", wRx.Value.IP, -1));
						}
					}
				}
			}
			return true;
		}

		private static async Task<bool> StartUdpQ_RX(UdpClient udp, Action uiUpdate = null)
		{
			Stopwatch swPing = Stopwatch.StartNew();
			while (WifiOn)
			{
				await Task.Delay(10);
				while (udp.Available > 0)
				{
					UdpReceiveResult rx = await udp.ReceiveAsync();
					Packet rxP = new Packet("", null) { IP = rx.RemoteEndPoint.Address, Port = rx.RemoteEndPoint.Port, Str = Encoding.ASCII.GetString(rx.Buffer) };
					if (!dicWiFiRx.ContainsKey(rx.RemoteEndPoint.Address))
					{
						Debug.WriteLine("StartUdpQ:new IP found:" + rx.RemoteEndPoint.Address.ToString());
						if (!rxP.Str.StartsWith("getConfig "))    // get wDMS serial number
						{
							WifiTx.Enqueue(new Packet("getConfig", rx.RemoteEndPoint.Address));  // try to get to the device config
							continue;
						}
						List<string> lst = util.lineSplit(rxP.Str);
						int ser = util.keyToValInt("serial", lst);
						if (ser == 0)
						{
							Debug.WriteLine("StartUdpQ: new IP discarded--no serial");
							WifiTx.Enqueue(new Packet("getConfig", rx.RemoteEndPoint.Address));  // try to get to the device config
							continue;
						}
						clsIPdic iPdicVal = new clsIPdic();
						iPdicVal.serial = ser;
						iPdicVal.Name = ser.ToString() + " " + rx.RemoteEndPoint.Address.ToString();
						iPdicVal.IP = rxP.IP;
						dicWiFiRx.TryAdd(rx.RemoteEndPoint.Address, iPdicVal);
						if (uiUpdate != null) uiUpdate();
					}
					dicWiFiRx[rx.RemoteEndPoint.Address].WiFiRxQ.Enqueue(rxP);
					dicWiFiRx[rx.RemoteEndPoint.Address].lastWiFiRx = DateTime.Now;
				}
				if (swPing.ElapsedMilliseconds > 1000)
				{
					swPing.Restart();
					foreach (var wRx in dicWiFiRx)
					{
						if ((DateTime.Now - wRx.Value.lastWiFiRx).TotalSeconds > 30)
						{
							Debug.WriteLine("Connection lost" + wRx.Key.ToString() + ":" + wRx.Value?.ToString());
							clsIPdic by;
							// If the removal fails, it is retried once after 100 ms; uiUpdate runs
							// either way.
							bool res = dicWiFiRx.TryRemove(wRx.Key, out by);
							if (!res)
							{
								await Task.Delay(100);
								res = dicWiFiRx.TryRemove(wRx.Key, out by);
								if (!res) Debug.WriteLine("***dWifiRx remove failed");
							}
							if (uiUpdate != null) uiUpdate();
						}
					}
				}
			}
			return true;
		}
		public static async Task<bool> StartUdpQ(Action uiUpdate = null)
		{
			if (WifiOn) return false;
			dicWiFiRx.Clear();
			var ipinfo = IPinfo();
			// Fills the static SSID, BSSID, NetPack and SigStrength as a side effect.
			var ssidinfo = SSIDinfo();
			ipLocal = ipinfo.address;
			ipMask = ipinfo.mask;
			ipBroadcast = ipinfo.bc;
			Debug.WriteLine("StartUdpQ: ip info loaded");
			// Must be true before the loops start, since each one checks it before its first pass.
			WifiOn = true;
			Debug.WriteLine("StartUdpQ: ready to create Udp client");
			UdpClient Udp;
			try { Udp = new UdpClient(RxPort); }
			catch { WifiOn = false; throw; }		// port in use: the loop is not on
			Debug.WriteLine("StartUdpQ entry");
			if (uiUpdate != null) uiUpdate();
			Task<bool> rx = StartUdpQ_RX(Udp, uiUpdate);
			Task<bool> tx = StartUdpQ_TX(Udp);
			try { await Task.WhenAll(rx, tx); }
			catch { WifiOn = false; Udp.Close(); throw; }		// a send or receive failed: free the port
			Udp.Close();
			Udp.Dispose();
			Debug.WriteLine("UDP loop exit");
			return true;
		}
	}
}
