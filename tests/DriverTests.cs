/*
 * Drives the instrument drivers with no instrument attached: each test gives a driver a new
 * clsCom, preloads the answers into qRX (text) or qRXraw (bytes), then checks the commands left in
 * qTX and the values stored or returned. Two tests switch the thread to de-DE, where number
 * formatting uses a comma, and assert that commands still carry a decimal point.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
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
                // A new clsCom per model, so answers or commands from the previous model cannot
                // leak into this one.
                scope.Com = new clsCom();
                scope.Com.qRX.Enqueue("NORMAL");        // the answer to the query before the data
                // The data answer is fed only once ":WAV:DATA?" has been sent, so no earlier query
                // can consume the header or the raw bytes; the loop polls qTX every 5 ms.
                Task feed = Task.Run(async () =>
                {   // every sample 100; its bytes also make text lines
                    while (!scope.Com.qTX.Contains(":WAV:DATA?")) await Task.Delay(5);
                    scope.Com.qRX.Enqueue("#8000");
                    // One byte per entry of datab, so the raw byte count equals the driver's
                    // buffer length, and every byte is 100.
                    foreach (byte b in Enumerable.Repeat((byte)100, scope.datab.Length)) scope.Com.qRXraw.Enqueue(b);
                });
                Assert.True(await scope.Wav(Scope.E_CH.CH1));
                await feed;
                // The two models turn the same byte 100 into values of opposite sign, 1.0 and
                // -1.0, checked to six decimals.
                Assert.Equal(scope is Rigol_DS1102E ? 1.0 : -1.0, scope.data.Last(), 6);
                // Both text answers, "NORMAL" and the header, must have been consumed.
                Assert.Empty(scope.Com.qRX);
            }
        }

        [Fact]
        public async Task Rigol2072_ChannelTwoHasItsOwnSettings_CommandsKeepAPoint()
        {
            // Saved so that the finally block can restore this thread's culture for the tests that
            // follow.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");     // a PC whose decimals are commas
            try
            {
                Rigol_DS2072 scope = new Rigol_DS2072 { Com = new clsCom() };
                // Index 0 is CH1 and index 1 is CH2; CH1's values are kept distinct so that a
                // write to the wrong index would show.
                scope.Vdiv = new double[] { 0.5, 2 };
                scope.Offset = new double[] { 0.5, 0 };
                // One readback for each of the three set calls below, in the order they are made.
                foreach (string a in new[] { "1.000", "-0.250", "DC" }) scope.Com.qRX.Enqueue(a);
                Assert.Equal(1, await scope.Vdiv_set(Scope.E_CH.CH2, 1));
                Assert.Equal(-0.25, await scope.Offset_set(Scope.E_CH.CH2, -0.25));
                Assert.Equal(Scope.E_coupling.DC, await scope.Coupling_set(Scope.E_CH.CH2, Scope.E_coupling.DC));
                // Only index 1 changes, so CH1 keeps 0.5 and 0.5.
                Assert.Equal(new[] { 0.5, 1 }, scope.Vdiv);
                Assert.Equal(new[] { 0.5, -0.25 }, scope.Offset);
                // CH1 shows GND, a coupling the test never set.
                Assert.Equal(new[] { Scope.E_coupling.GND, Scope.E_coupling.DC }, scope.Coupling);
                Assert.Contains(":CHAN2:SCAL 1.000", scope.Com.qTX);
                Assert.Contains(":CHAN2:OFFS -0.250", scope.Com.qTX);
                Assert.False(scope.CompApprox(-0.25, 0.25));        // a negative setting read back with the wrong sign
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }

        [Fact]
        public void DG1022_FrequencyKeepsItsDecimal_CommandsKeepAPoint_SyncTakesWhatWasSent()
        {
            Task<int> sync = Task.Run(() =>
            {   // on a pool thread: an error box would block it, and the test then fails by time
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");     // a PC whose decimals are commas
                // Frequency 1234.56 is sent with one decimal, as 1234.6, and the queued readbacks
                // answer with that rounded value.
                Rigol_DG1022 gen = new Rigol_DG1022 { Com = new clsCom(), Val_Init = true, Wr_Freq = 1234.56, Wr_Vpp = 1.5, Wr_Offset = 0.25 };
                // Six answers: frequency, amplitude and offset, twice over.
                foreach (string a in new[] { "1234.6", "1.50", "0.250", "1234.6", "1.50", "0.250" }) gen.Com.qRX.Enqueue(a);
                // Task.Run unwraps the returned Task<int>, so sync completes only when Sync itself
                // does.
                Task<int> rtn = gen.Sync();
                Assert.Contains("FREQ 1234.6", gen.Com.qTX);
                Assert.Contains("VOLT 1.50", gen.Com.qTX);
                Assert.Contains("VOLT:OFFS 0.250", gen.Com.qTX);
                return rtn;
            });
            Assert.True(sync.Wait(20000), "error box");
            // A result of 0 is expected when the readbacks match what was sent.
            Assert.Equal(0, sync.Result);
        }

        [Fact]
        public void SigGen_MinMaxThatIsNoNumberKeepsTheSettings()
        {
            FormHost.Run(async f =>
            {   // text boxes live on the form's thread
                Rigol_DG1022 gen = new Rigol_DG1022 { Vpp = 2, Offset = 1 };
                // A min that is not a number, next to a valid max.
                TextBox min = new TextBox { Text = "abc" }, max = new TextBox { Text = "3" };
                Assert.False(gen.SetWrMinMax(min, max));
                // Wr_Vpp and Wr_Offset hold the Vpp 2 and Offset 1 set above; nothing is taken
                // from max 3.
                Assert.Equal(2, gen.Wr_Vpp);
                Assert.Equal(1, gen.Wr_Offset);
                // Keeps the lambda an async Func<frmDMS, Task>, as FormHost.Run needs.
                await Task.Delay(1);
            });
        }

        [Fact]
        public async Task Keithley_ChannelTenAndUpAddressed()
        {
            // No answer is queued at all.
            Keithley_2700 dmm = new Keithley_2700 { Com = new clsCom(), SuppressErrors = true };
            // With qRX empty and errors suppressed, the reading comes back as 0.
            Assert.Equal(0, await dmm.GetVoltMeter(12));        // no error answer: channel not available
            // Channel 12 is addressed as @112 in the close command, which ends in CR LF.
            Assert.Contains("rout:close (@112)\r\n", dmm.Com.qTX);
        }
    }
}
