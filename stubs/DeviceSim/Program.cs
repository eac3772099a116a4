// Stand-in for the devices WiFiDMS talks to; not a real device. It is:
//  - WiFi distance sensors (serials from the command line, default 101 102): sensor n listens on UDP 127.0.0.(n+1):60123,
//    talks to the program at 127.0.0.1:60124 and sends a heartbeat "ka" every 2 s; each turns slowly with a small runout;
//  - a USB distance sensor on TCP 127.0.0.1:7001 that sees the AIR stage's position (serial number 201);
//  - an AIR stage on TCP 127.0.0.1:7002 (STOP, PFBOFF 0, MA <counts> 3 1 -> "!" when the move is done; -1270 counts per mil-inch).
// socat links /dev/ttyUSB0 and /dev/ttyUSB1 to the two TCP ports. Each sensor keeps its config and cal tables in memory;
// its signal comes from its target distance through its active cal table (the factory one while that slot is empty).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DeviceSim
{
    class Cal
    {
        public string Descr = "";
        public int Gain = 100;
        public List<double[]> Pnts = new List<double[]>();      // distance mm, signal, snr
    }

    class Sensor
    {
        static readonly CultureInfo IC = CultureInfo.InvariantCulture;
        public readonly object Lock = new object();
        public bool Streaming;
        public Func<double> DistanceMm;                          // target distance
        public Func<double> AngleDeg = () => 0;
        readonly Dictionary<string, string> config = new Dictionary<string, string>();
        readonly SortedDictionary<int, Cal> cals = new SortedDictionary<int, Cal>();
        readonly Cal factory = new Cal { Descr = "factory", Gain = 100 };   // the response while the active slot is empty

        public Sensor(int serial)
        {
            foreach (string kv in new[] { "serial " + serial, "calTable 1", "calTableMax 24", "avg 8", "avgMax 12", "gain 100", "snrMax 255",
                "uom mm", "setTemp 32", "tareN 0", "tareF 0", "opticPwr 1", "fwVer 2003.1" })
                config[kv.Split(' ')[0]] = kv.Split(' ')[1];
            double[][] p = { new[] { 0, -60d, 20 }, new[] { 4, -50d, 40 }, new[] { 8, -41d, 60 }, new[] { 12, -33d, 80 }, new[] { 16, -26d, 100 }, new[] { 20, -20d, 120 } };
            factory.Pnts.AddRange(p);
            cals[1] = new Cal { Descr = factory.Descr, Gain = factory.Gain, Pnts = factory.Pnts.ToList() };
        }

        public static List<string> Split(string line)
        {   // words, a quoted string is one word
            List<string> r = new List<string>(); StringBuilder sb = new StringBuilder(); bool q = false;
            foreach (char ch in line)
            {
                if (ch == '"') { if (q) { r.Add(sb.ToString()); sb.Clear(); } q = !q; }
                else if (!q && (ch == ' ' || ch == '\t')) { if (sb.Length > 0) { r.Add(sb.ToString()); sb.Clear(); } }
                else sb.Append(ch);
            }
            if (sb.Length > 0) r.Add(sb.ToString());
            return r;
        }

        static double D(string s) => double.Parse(s, NumberStyles.Float, IC);
        static string F(double d) => d.ToString("0.######", IC);

        /// answer to one command line, null when none is due
        public string Handle(string line)
        {
            List<string> w = Split(line.Trim().TrimStart('/'));
            if (w.Count == 0) return null;
            lock (Lock)
            {
                switch (w[0])
                {
                    case "getConfig":
                        return "getConfig " + string.Join(" ", config.Select(kv => kv.Key + " " + kv.Value))
                            + " calTableAvail \"" + string.Join(" ", cals.Keys) + "\"";
                    case "setConfig":
                        StringBuilder set = new StringBuilder("setConfig");
                        for (int i = 1; i + 1 < w.Count; i += 2)
                        {
                            if (!config.ContainsKey(w[i]) || w[i] == "serial") continue;
                            config[w[i]] = w[i] == "uom" || w[i] == "fwVer" ? w[i + 1] : F(D(w[i + 1]));
                            set.Append(" " + w[i] + " " + config[w[i]]);
                        }
                        return set.ToString();
                    case "getCal":
                        int k = w.Count > 2 ? int.Parse(w[2]) : int.Parse(config["calTable"]);
                        if (!cals.TryGetValue(k, out Cal c)) return "getCal error calTable " + k;
                        return $"getCal calTable {k} descr \"{c.Descr}\" gain {c.Gain} points \""
                            + string.Join(" ", c.Pnts.Select(p => F(p[0]) + " " + F(p[1]) + " " + (int)p[2])) + "\"";
                    case "setCal":
                        Cal n = new Cal(); int slot = 0;
                        for (int i = 1; i + 1 < w.Count; i += 2)
                        {
                            if (w[i] == "calTable") slot = int.Parse(w[i + 1]);
                            if (w[i] == "gain") n.Gain = int.Parse(w[i + 1]);
                            if (w[i] == "descr") n.Descr = w[i + 1];
                            if (w[i] != "points") continue;
                            double[] v = Split(w[i + 1]).Select(D).ToArray();
                            for (int j = 0; j + 2 < v.Length; j += 3) n.Pnts.Add(new[] { v[j], v[j + 1], v[j + 2] });
                        }
                        if (slot < 1 || n.Pnts.Count < 3) return "setCal error";
                        n.Pnts.Sort((a, b) => a[0].CompareTo(b[0]));
                        cals[slot] = n;
                        return "setCal calTable " + slot;
                    case "T":
                        if (w.Count > 2 && w[1] == "stream")
                        {
                            Streaming = w[2] != "0";
                            if (Streaming && config["opticPwr"] == "0") config["opticPwr"] = "1";   // measuring turns the optics on
                            return null;
                        }
                        return Target();
                    case "stop": Streaming = false; return "stop";
                    case "sa": return "sa";
                    default: return w[0] + " error";
                }
            }
        }

        /// one target packet: the distance through the active cal table
        public string Target()
        {
            lock (Lock)
            {
                double sig = -100, snr = 0;
                if (config["opticPwr"] != "0")
                {
                    if (!cals.TryGetValue(int.Parse(config["calTable"]), out Cal c)) c = factory;
                    double d = Math.Max(c.Pnts[0][0], Math.Min(c.Pnts.Last()[0], DistanceMm()));
                    for (int i = 0; i + 1 < c.Pnts.Count; i++)
                    {
                        double[] a = c.Pnts[i], b = c.Pnts[i + 1];
                        if (d < a[0] || d > b[0] || b[0] == a[0]) continue;
                        double f = (d - a[0]) / (b[0] - a[0]);
                        sig = a[1] + f * (b[1] - a[1]);
                        snr = Math.Round(a[2] + f * (b[2] - a[2]));
                        break;
                    }
                }
                double ang = AngleDeg() * Math.PI / 180;
                return "T temp " + F(25 + 0.1 * Math.Sin(ang)) + " signal " + F(sig) + " snr " + (int)snr
                    + " gX 0 gY " + F(Math.Sin(ang)) + " gZ " + F(Math.Cos(ang)) + " rssi -50";
            }
        }
    }

    static class Program
    {
        static double stageMm = 0;      // AIR stage position

        static void Main(string[] args)
        {
            int[] serials = args.Length > 0 ? args.Select(int.Parse).ToArray() : new[] { 101, 102 };
            DateTime t0 = DateTime.Now;
            for (int n = 0; n < serials.Length; n++)
            {
                Sensor s = new Sensor(serials[n]);
                double baseMm = 5 + serials[n] % 10, phase = 40 * n;
                s.AngleDeg = () => ((DateTime.Now - t0).TotalSeconds * 30 + phase) % 360;   // turns 30 degrees a second
                s.DistanceMm = () => baseMm + 0.05 * Math.Sin(s.AngleDeg() * Math.PI / 180); // with a small runout
                StartWiFi(s, IPAddress.Parse("127.0.0." + (n + 2)));
            }
            Sensor usb = new Sensor(201) { DistanceMm = () => stageMm };
            Serve(7001, '\n', usb.Handle, w => Stream(usb, w));
            Serve(7002, '\r', Stage, null);
            Console.WriteLine("DeviceSim: WiFi sensors " + string.Join(" ", serials) + ", USB sensor on 7001, AIR stage on 7002");
            Thread.Sleep(Timeout.Infinite);
        }

        static void StartWiFi(Sensor s, IPAddress ip)
        {
            UdpClient udp = new UdpClient(new IPEndPoint(ip, 60123));
            IPEndPoint prog = new IPEndPoint(IPAddress.Loopback, 60124);
            Action<string> send = str => { byte[] b = Encoding.ASCII.GetBytes(str); lock (udp) udp.Send(b, b.Length, prog); };
            Run(() => { while (true) { IPEndPoint from = null; string r = s.Handle(Encoding.ASCII.GetString(udp.Receive(ref from))); if (r != null) send(r); } });
            Run(() => { while (true) { send("ka"); Thread.Sleep(2000); } });
            Stream(s, send);
        }

        static void Stream(Sensor s, Action<string> send)
        {
            Run(() => { while (true) { Thread.Sleep(50); if (s.Streaming) send(s.Target()); } });
        }

        /// a serial line served on TCP: one client at a time, lines end in eol
        static void Serve(int port, char eol, Func<string, string> handle, Action<Action<string>> stream)
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, port);
            l.Start();
            Run(() =>
            {
                while (true)
                {
                    TcpClient c = l.AcceptTcpClient();
                    NetworkStream ns = c.GetStream();
                    Action<string> send = str => { byte[] b = Encoding.ASCII.GetBytes(str + eol); try { lock (ns) ns.Write(b, 0, b.Length); } catch (IOException) { } };
                    stream?.Invoke(send);
                    Run(() =>
                    {
                        StringBuilder sb = new StringBuilder(); int ch;
                        try
                        {
                            while ((ch = ns.ReadByte()) >= 0)
                            {
                                if (ch != '\n' && ch != '\r') { sb.Append((char)ch); continue; }
                                string r = sb.Length > 0 ? handle(sb.ToString()) : null;
                                sb.Clear();
                                if (r != null) send(r);
                            }
                        }
                        catch (IOException) { }
                    });
                }
            });
        }

        static string Stage(string line)
        {
            string[] w = line.Trim().Split(' ');
            if (w[0] != "MA" || w.Length < 2) return null;
            double mm = int.Parse(w[1]) / -1270.0 * 0.0254;
            Thread.Sleep(20 + (int)(Math.Abs(mm - stageMm) * 20));    // the move takes a while
            stageMm = mm;
            return "!";
        }

        static void Run(ThreadStart f) { new System.Threading.Thread(f) { IsBackground = true }.Start(); }
    }
}
