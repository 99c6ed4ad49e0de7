/*
 * Checks that Program.FirstForm opens the store page while no settings are stored, and the summary
 * once they are. The stored configuration is read through the Listener started in the constructor.
 * Between the two runs, Settings.Clear and Settings.Store write the registry directly.
 */
using System.Windows.Forms;
using ProbeEndPoint;

using Xunit;

namespace ProbeAgent.Tests.Wizard
{
    /// <summary>The start reads the stored configuration over the pipe and opens the right page.</summary>
    [Collection("Wizard")]
    public class StartTests
    {
        public StartTests()
        {
            TestEnvironment.Init();
            // FirstForm reads the stored configuration through this worker.
            Listener.Instance.StartWorker();
        }

        [Fact]
        public void OpensTheStorePageUntilSettingsAreStored_ThenTheSummary()
        {
            Settings.Clear();
            Ui.Run(() => Assert.IsType<StorefrontConfiguration>(Ui.Show(ProbeEndpointUI.Program.FirstForm())));

            var stored = Settings.Sample();
            Settings.Store(stored);
            Ui.Run(() =>
            {
                var first = Assert.IsType<ViewSummary>(Ui.Show(ProbeEndpointUI.Program.FirstForm()));
                Assert.Equal(stored.StorefrontURL, Ui.Get<Label>(first, "SFValue").Text);
                Assert.Equal(stored.ObrotroDirectorURL, Ui.Get<Label>(first, "SummaryDirectorValue").Text);
                Assert.Equal(1, Ui.Get<FormData>(first, "formData").Region); // from the agent settings
            });
        }
    }
}
