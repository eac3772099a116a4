// Stand-in for ManagedNativeWifi (the Windows WLAN API), which does not run here.
// The networks are read from the text file named by the environment variable WIFIDMS_NETWORKS,
// one network a line: SSID BSSID signalStrength bandGHz. None when it is unset; the first is the connected one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ManagedNativeWifi
{
    public class NetworkIdentifier
    {
        private readonly string text;
        public NetworkIdentifier(string text) { this.text = text; }
        public override string ToString() { return text; }
    }

    public class BssNetworkPack
    {
        public NetworkIdentifier Ssid { get; set; }
        public NetworkIdentifier Bssid { get; set; }
        public int SignalStrength { get; set; }
        public float Band { get; set; }
    }

    public static class NativeWifi
    {
        public static IEnumerable<BssNetworkPack> EnumerateBssNetworks()
        {
            string file = Environment.GetEnvironmentVariable("WIFIDMS_NETWORKS");
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) return new List<BssNetworkPack>();
            return File.ReadAllLines(file)
                .Select(l => l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                .Where(f => f.Length >= 4)
                .Select(f => new BssNetworkPack
                {
                    Ssid = new NetworkIdentifier(f[0]),
                    Bssid = new NetworkIdentifier(f[1]),
                    SignalStrength = int.Parse(f[2]),
                    Band = float.Parse(f[3], System.Globalization.CultureInfo.InvariantCulture)
                }).ToList();
        }

        public static IEnumerable<NetworkIdentifier> EnumerateConnectedNetworkSsids()
        {
            return EnumerateBssNetworks().Take(1).Select(n => n.Ssid);
        }

        public static async Task<IEnumerable<Guid>> ScanNetworksAsync(TimeSpan timeout)
        {
            await Task.Delay(10);
            return new Guid[0];
        }
    }
}
