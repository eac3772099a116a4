/*
 * Runs a UDP loop that moves text packets between the network and two static queues shared with
 * the rest of the program. StartUdp binds to RxPort. Every 10 ms it drains arriving datagrams into
 * WifiRx as ASCII Packets and sends each Packet waiting in WifiTx. Other code enqueues to WifiTx,
 * dequeues from WifiRx, and ends the loop by setting WifiOn to false.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace TagState_v1
{
    public class clsWifi
    {
        public clsWifi()
        {

        }

        public static ConcurrentQueue<Packet> WifiRx { get; set; } = new ConcurrentQueue<Packet>();
        public static ConcurrentQueue<Packet> WifiTx { get; set; } = new ConcurrentQueue<Packet>();
        public static bool WifiOn = false;
        public static int TxPort = 60123;
        public static int RxPort = 60124;


        // enqueue server command/get strings
        public static async Task<bool> StartUdp(bool swapTxRx = false)
        {
            // WifiOn prevents a second loop: a call made while one runs returns false at once.
            // swapTxRx swaps the static port fields themselves, so the change persists for later
            // calls.
            if (WifiOn) return false;
            WifiOn = true;

            if (swapTxRx) util.swap(ref TxPort, ref RxPort);
            using UdpClient Udp = new UdpClient(RxPort);      // closed when the loop ends or throws

            while (WifiOn)
            {
                while (Udp.Available > 0)
                {
                    UdpReceiveResult rx = await Udp.ReceiveAsync();
                    Packet packet = new Packet("", null, -1);
                    packet.IP = rx.RemoteEndPoint.Address;
                    packet.Port = rx.RemoteEndPoint.Port;
                    packet.Str = Encoding.ASCII.GetString(rx.Buffer);
                    WifiRx.Enqueue(packet);
                }

                while (WifiTx.Count > 0)
                {
                    Packet txP;
                    if (WifiTx.TryDequeue(out txP))
                    {
                        // A packet with port 0 is sent to TxPort.
                        if (txP.Port == 0) txP.Port = TxPort;
                        IPEndPoint ep = new IPEndPoint(txP.IP, txP.Port);
                        byte[] bA = Encoding.ASCII.GetBytes(txP.Str);
                        Udp.Send(bA, bA.Length, ep);
                    }
                    txP = null;
                }
                await Task.Delay(10);
            }
            return true;
        }
    }
}
