/*
 * Checks the URL validation that the store page runs from its key handlers before Next contacts
 * any server. The cases are an empty URL, a typed URL without a scheme, and a pasted one in either
 * the store box or the gateway box. Each case must show its message and leave Next disabled.
 */
using System.Drawing;
using System.Windows.Forms;
using ProbeEndPoint;
using Xunit;

namespace ProbeAgent.Tests.Wizard
{
    /// <summary>Mistakes the store page checks itself, before Next talks to any server.</summary>
    [Collection("Wizard")]
    public class StoreSettingsTests
    {
        public StoreSettingsTests() => TestEnvironment.Init();

        private static StorefrontConfiguration NewPage() =>
            Ui.Show(new StorefrontConfiguration(new Point(40, 40), FormWindowState.Normal, new Size(1098, 592), new FormData()));

        [Fact]
        public void EmptyStoreUrl_ShowsItsError() => Ui.Run(() =>
        {
            var page = NewPage();
            // Clearing the text and firing the handler once mimics deleting the whole entry.
            Ui.Get<TextBox>(page, "SFTextBox").Text = "";
            Ui.Call(page, "SFTextBox_KeyPress");

            // The empty-field message is built from the URL label's text, a space, then the
            // generic empty error.
            Assert.Equal(Ui.Text("SfUrlLabel") + " " + Ui.Text("EmptyError"), Ui.Get<Label>(page, "SFErrorLabel").Text);
            Assert.True(Ui.Get<Panel>(page, "SFErrorPanel").Visible);
            Assert.Equal(Ui.Text("SFTextBox"), Ui.Get<TextBox>(page, "SFTextBox").Text); // the hint is back
            Assert.False(Ui.Get<Button>(page, "NextButton").Enabled);
        });

        [Fact]
        public void StoreUrlWithoutHttp_ShowsItsError() => Ui.Run(() =>
        {
            var page = NewPage();
            // The URL is typed one character at a time, so the handler sees every prefix; the
            // error must still be shown after the last one.
            Ui.Type(page, "SFTextBox", "SFTextBox_KeyPress", "store.example.test");

            Assert.Equal(Ui.Text("HttpOrHttpsMissingError"), Ui.Get<Label>(page, "SFErrorLabel").Text);
            Assert.True(Ui.Get<Panel>(page, "SFErrorPanel").Visible);
            Assert.False(Ui.Get<Button>(page, "NextButton").Enabled);
        });

        [Theory]
        [InlineData(false, "SFTextBox", "SFErrorLabel")]
        [InlineData(true, "NGTextBox", "NGErrorLabel")]
        public void PastedUrlWithoutHttp_ShowsItsError(bool gateway, string box, string label) => Ui.Run(() =>
        {
            var page = NewPage();
            // The gateway radio button switches the page to the gateway box, whose handler and
            // error label carry the NG prefix.
            if (gateway) Ui.Get<RadioButton>(page, "NetscalerGatewayRadioButton").PerformClick();
            // Setting the whole text and firing the handler once is how a paste reaches the page.
            Ui.Get<TextBox>(page, box).Text = "store.example.test/Obrotro/Store";
            Ui.Call(page, box + "_KeyPress");
            Assert.Equal(Ui.Text("HttpOrHttpsMissingError"), Ui.Get<Label>(page, label).Text);
            Assert.False(Ui.Get<Button>(page, "NextButton").Enabled);
        });
    }
}
