/*
 * Checks that the summary shows the store URL and site name from its FormData. It also checks that
 * each Edit button hides the summary and opens its page filled from the same data. The summary is
 * shown again between the two clicks so the second Edit starts from a visible summary.
 */
using System.Windows.Forms;
using ProbeEndPoint;
using Xunit;

namespace ProbeAgent.Tests.Wizard
{
    /// <summary>The summary shows the settings and its Edit buttons go back to their pages.</summary>
    [Collection("Wizard")]
    public class SummaryTests
    {
        public SummaryTests() => TestEnvironment.Init();

        [Fact]
        public void EditButtonsOpenTheirPagesWithTheSettings() => Ui.Run(() =>
        {
            var data = Settings.Sample();
            var summary = Ui.Show(new ViewSummary(data));
            Assert.Equal(data.StorefrontURL, Ui.Get<Label>(summary, "SFValue").Text);
            Assert.Equal(data.ObrotroSiteName, Ui.Get<Label>(summary, "SitenameLabel").Text);

            Ui.Click(summary, "SFEdit");
            Assert.False(summary.Visible);
            Assert.Equal(data.StorefrontURL, Ui.Get<TextBox>(Ui.Page<StorefrontConfiguration>(), "SFTextBox").Text);
            // Sample turns site aggregation on, so the store page must show the on button checked.
            Assert.True(Ui.Get<RadioButton>(Ui.Page<StorefrontConfiguration>(), "SiteAggregationToggleOnButton").Checked);

            // Shown again because the first Edit hid it.
            Ui.Show(summary);
            Ui.Click(summary, "ViewPREdit");
            Assert.False(summary.Visible);
            Assert.Equal(data.ObrotroDirectorURL, Ui.Get<TextBox>(Ui.Page<ProbeResultDisplay>(), "ObrotroDirectorTextBox").Text);
        });
    }
}
