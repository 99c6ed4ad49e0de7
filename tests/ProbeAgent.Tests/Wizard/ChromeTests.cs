/*
 * Checks the title bar and buttons that each borderless wizard page draws for itself. The tests
 * cover the maximise, restore and minimise states with their bounds, a drag by the title bar, and
 * a Close button that also disposes pages kept hidden. Each test body runs through Ui.Run on the
 * shared STA thread, which disposes any form left open afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ProbeEndPoint;
using Xunit;

namespace ProbeAgent.Tests.Wizard
{
    /// <summary>Each page's own title bar and buttons (the pages are borderless).</summary>
    [Collection("Wizard")]
    public class ChromeTests
    {
        public ChromeTests() => TestEnvironment.Init();

        /// <summary>
        /// Every page is built at the same location and size, so restored bounds can be compared
        /// with those recorded before maximising.
        /// </summary>
        private static Form NewPage(string page)
        {
            var at = new Point(40, 40);
            var size = new Size(1098, 592);
            switch (page)
            {
                case "store": return Ui.Show(new StorefrontConfiguration(at, FormWindowState.Normal, size, new FormData()));
                case "director": return Ui.Show(new ProbeResultDisplay(at, FormWindowState.Normal, size, new FormData()));
                // Any name other than "store" or "director" gives the summary page, filled from
                // Settings.Sample.
                default: return Ui.Show(new ViewSummary(at, FormWindowState.Normal, size, Settings.Sample()));
            }
        }

        /// <summary>The page's own WindowState (the pages keep it themselves off Windows).</summary>
        private static FormWindowState State(Form page) =>
            page is StorefrontConfiguration s ? s.WindowState : page is ProbeResultDisplay p ? p.WindowState : ((ViewSummary)page).WindowState;

        [Theory]
        [InlineData("store")]
        [InlineData("director")]
        [InlineData("summary")]
        public void MaximiseRestoreMinimiseAndMove(string name) => Ui.Run(() =>
        {
            var page = NewPage(name);
            var normal = page.Bounds;

            Ui.Click(page, "MaxButton");
            Assert.Equal(FormWindowState.Maximized, State(page));
            // Maximised means filling the screen's working area, not its full bounds.
            Assert.Equal(Screen.FromControl(page).WorkingArea, page.Bounds);

            Ui.Click(page, "MaxButton");
            Assert.Equal(FormWindowState.Normal, State(page));
            // Restoring must give back exactly the bounds recorded before maximising.
            Assert.Equal(normal, page.Bounds);

            // dragging the title bar by (50, 20)
            var bar = Ui.Get<Panel>(page, "TopPanel");
            // The drag invokes the private title-bar handlers directly: down at (100, 10), move to
            // (150, 30), then up there, which is a move of (50, 20).
            var down = new MouseEventArgs(MouseButtons.Left, 1, 100, 10, 0);
            page.GetType().GetMethod("TopPanel_MouseDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(page, new object[] { bar, down });
            page.GetType().GetMethod("TopPanel_MouseMove", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(page, new object[] { bar, new MouseEventArgs(MouseButtons.Left, 0, 150, 30, 0) });
            page.GetType().GetMethod("TopPanel_MouseUp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(page, new object[] { bar, new MouseEventArgs(MouseButtons.Left, 1, 150, 30, 0) });
            // The horizontal move may land up to 2 pixels short of 50, while the vertical move
            // must be exact.
            Assert.InRange(page.Left - normal.Left, 48, 50);
            Assert.Equal(20, page.Top - normal.Top);

            Ui.Click(page, "MinButton");
            Assert.Equal(FormWindowState.Minimized, State(page));
        });

        /// <summary>Close ends the wizard: it closes the page and the earlier pages kept hidden.</summary>
        [Theory]
        [InlineData("store")]
        [InlineData("director")]
        [InlineData("summary")]
        public void CloseClosesThePageAndTheHiddenPages(string name) => Ui.Run(() =>
        {
            // The hidden page is always a different kind from the one closed: the summary when
            // closing the store page, the store page otherwise.
            var hidden = NewPage(name == "store" ? "summary" : "store");
            hidden.Hide();
            var page = NewPage(name);
            Ui.Get<Button>(page, "CloseButton").PerformClick();
            Assert.True(page.IsDisposed);
            // Both forms must be disposed, not just hidden, so that Close ends the whole wizard.
            Assert.True(hidden.IsDisposed);
        });
    }
}
