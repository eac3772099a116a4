/*
 * Checks the main window on the form that FormHost.Run creates: the tab set and its order, the
 * menu buttons that select tabs, desktop mode hiding the menu table, and the exit question for
 * both Cancel and OK.
 */
using System.Threading.Tasks;
using System.Windows.Forms;
using TagState_v1;
using Xunit;

namespace Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void StartShowsTheFiveTabs()
        {
            FormHost.Run(async f =>
            {
                TabControl tabs = f.Get<TabControl>("tabcMain");
                // Tab order as well as titles.
                Assert.Equal(new[] { "WiFi", "Display", "Graph", "Config", "F_Cal" },
                    System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<TabPage>(tabs.TabPages), p => p.Text));
                Assert.True(f.Visible);
                // Keeps the lambda async, as FormHost.Run needs.
                await Task.Delay(1);
            });
        }

        [Fact]
        public void MenuSelectsTabs_DesktopModeHidesMenu_ExitAsks()
        {
            FormHost.Run(async f =>
            {
                TabControl tabs = f.Get<TabControl>("tabcMain");
                f.Get<Button>("btnMain_Graph").PerformClick();
                Assert.Equal("Graph", tabs.SelectedTab.Text);
                tabs.X_tabStatus("Display", false);     // with a tab hidden the menu still finds its tab
                f.Get<Button>("btnMain_Graph").PerformClick();
                Assert.Equal("Graph", tabs.SelectedTab.Text);
                // Display is shown again before the next menu presses.
                tabs.X_tabStatus("Display", true);
                // The Admin button selects the Config tab.
                f.Get<Button>("btnMain_Admin").PerformClick();
                Assert.Equal("Config", tabs.SelectedTab.Text);

                // Each press toggles tblMain, so the second press brings it back.
                f.Get<Button>("btnConfig_deskTopMode").PerformClick();
                Assert.False(f.Get<TableLayoutPanel>("tblMain").Visible);
                f.Get<Button>("btnConfig_deskTopMode").PerformClick();
                Assert.True(f.Get<TableLayoutPanel>("tblMain").Visible);

                // Started before the click, because the question box opens inside PerformClick.
                Task<bool> asked = FormHost.AnswerMessageBox("Exit WiFi CMS Control?", DialogResult.Cancel);
                f.Get<Button>("btnMain_Exit").PerformClick();
                Assert.True(await asked);
                Assert.True(f.Visible);     // Cancel keeps the program

                bool exitCalled = false;    // Application.Exit asks each form first: say no, so the test run goes on
                // Only an ApplicationExitCall close is cancelled and recorded; any other close
                // reason goes through.
                f.FormClosing += (s, e) => { if (e.CloseReason == CloseReason.ApplicationExitCall) exitCalled = e.Cancel = true; };
                asked = FormHost.AnswerMessageBox("Exit WiFi CMS Control?", DialogResult.OK);
                f.Get<Button>("btnMain_Exit").PerformClick();
                Assert.True(await asked);
                Assert.True(exitCalled);    // OK exits
            });
        }
    }
}
