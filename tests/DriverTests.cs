using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TagState_v1;
using Xunit;

namespace Tests
{
    /// the instrument drivers, answered through their queues (no instrument here)
    public class DriverTests
    {
        [Fact]
        public async Task Scope_WavReadsTheDataAnswer()
        {
            foreach (Scope scope in new Scope[] { new Rigol_DS1102E(), new Rigol_DS2072() })
            {
                scope.Com = new clsCom();
                scope.Com.qRX.Enqueue("NORMAL");        // the answer to the query before the data
                Task feed = Task.Run(async () =>
                {   // every sample 100; its bytes also make text lines
                    while (!scope.Com.qTX.Contains(":WAV:DATA?")) await Task.Delay(5);
                    scope.Com.qRX.Enqueue("#8000");
                    foreach (byte b in Enumerable.Repeat((byte)100, scope.datab.Length)) scope.Com.qRXraw.Enqueue(b);
                });
                Assert.True(await scope.Wav(Scope.E_CH.CH1));
                await feed;
                Assert.Equal(scope is Rigol_DS1102E ? 1.0 : -1.0, scope.data.Last(), 6);
                Assert.Empty(scope.Com.qRX);
            }
        }

        [Fact]
        public async Task Rigol2072_ChannelTwoHasItsOwnSettings_CommandsKeepAPoint()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");     // a PC whose decimals are commas
            try
            {
                Rigol_DS2072 scope = new Rigol_DS2072 { Com = new clsCom() };
                scope.Vdiv = new double[] { 0.5, 2 };
                scope.Offset = new double[] { 0.5, 0 };
                foreach (string a in new[] { "1.000", "-0.250", "DC" }) scope.Com.qRX.Enqueue(a);
                Assert.Equal(1, await scope.Vdiv_set(Scope.E_CH.CH2, 1));
                Assert.Equal(-0.25, await scope.Offset_set(Scope.E_CH.CH2, -0.25));
                Assert.Equal(Scope.E_coupling.DC, await scope.Coupling_set(Scope.E_CH.CH2, Scope.E_coupling.DC));
                Assert.Equal(new[] { 0.5, 1 }, scope.Vdiv);
                Assert.Equal(new[] { 0.5, -0.25 }, scope.Offset);
                Assert.Equal(new[] { Scope.E_coupling.GND, Scope.E_coupling.DC }, scope.Coupling);
                Assert.Contains(":CHAN2:SCAL 1.000", scope.Com.qTX);
                Assert.Contains(":CHAN2:OFFS -0.250", scope.Com.qTX);
                Assert.False(scope.CompApprox(-0.25, 0.25));        // a negative setting read back with the wrong sign
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }

        [Fact]
        public async Task Keithley_ChannelTenAndUpAddressed()
        {
            Keithley_2700 dmm = new Keithley_2700 { Com = new clsCom(), SuppressErrors = true };
            Assert.Equal(0, await dmm.GetVoltMeter(12));        // no error answer: channel not available
            Assert.Contains("rout:close (@112)\r\n", dmm.Com.qTX);
        }
    }
}
