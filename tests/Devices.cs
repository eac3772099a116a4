using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Tests
{
    /// Starts the device stand-in (WiFi sensors 101 and 102, the USB sensor, the AIR stage) and the serial links
    /// /dev/ttyUSB0 and /dev/ttyUSB1 once for the test run, and stops them when it ends.
    static class Devices
    {
        static readonly List<Process> procs = new List<Process>();

        public static void Start()
        {
            lock (procs)
            {
                if (procs.Count > 0) return;
                Run("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceSim.exe"));
                Wait(() => { try { new TcpClient("127.0.0.1", 7002).Close(); return true; } catch (SocketException) { return false; } });
                Run("socat", "pty,link=/dev/ttyUSB0,raw,echo=0 tcp:127.0.0.1:7001");
                Run("socat", "pty,link=/dev/ttyUSB1,raw,echo=0 tcp:127.0.0.1:7002");
                Wait(() => File.Exists("/dev/ttyUSB0") && File.Exists("/dev/ttyUSB1"));
                // Kill throws for a process that has already exited; that is ignored so the rest
                // are still stopped.
                EventHandler stop = (s, e) => { foreach (Process p in procs) try { p.Kill(); } catch (Exception) { } };
                AppDomain.CurrentDomain.DomainUnload += stop;
                AppDomain.CurrentDomain.ProcessExit += stop;
            }
        }

        static void Run(string file, string args)
        {
            procs.Add(Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false }));
        }

        static void Wait(Func<bool> cond)
        {
            // Gives up silently after 100 tries of 100 ms (10 s); a missing port then shows up as
            // a failing test.
            for (int i = 0; i < 100 && !cond(); i++) Thread.Sleep(100);
        }
    }
}
