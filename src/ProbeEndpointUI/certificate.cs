namespace ProbeEndPoint
{
    using System;
    using System.Drawing;
    using System.Security.Cryptography.X509Certificates;
    using System.Windows.Forms;

    /// <summary>
    /// Asks whether to go on with a server whose certificate is not trusted. It shows
    /// Globals.DirectorCertificate (director true) or Globals.SFCertificate (director false) and
    /// records the answer in Globals.ProceedWithInvalidCertDir or Globals.ProceedWithInvalidCertSF.
    /// </summary>
    public class certificate : Form
    {
        private readonly bool director;

        public certificate(bool director = false)
        {
            // Answer reads this field, so it has to be set before the call below.
            this.director = director;
            // Starts the flag at false, so closing with the title-bar box still leaves it false
            // and an earlier true does not carry over.
            Answer(false);

            X509Certificate2 cert = director ? Globals.DirectorCertificate : Globals.SFCertificate;
            Text = "Untrusted certificate";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            ClientSize = new Size(480, 260);
            Font = new Font("Segoe UI", 9F);

            // With no certificate in Globals, the details box stays empty.
            var details = new TextBox
            {
                Name = "CertificateDetails",
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Location = new Point(12, 52),
                Size = new Size(456, 150),
                Text = cert == null ? "" : string.Join(Environment.NewLine,
                    "Issued to: " + cert.Subject,
                    "Issued by: " + cert.Issuer,
                    "Valid from: " + cert.NotBefore + " to " + cert.NotAfter,
                    "Thumbprint: " + cert.Thumbprint),
            };
            var message = new Label
            {
                Location = new Point(12, 9),
                Size = new Size(456, 40),
                Text = "The " + (director ? "Director" : "store") + " server's certificate is not trusted. Proceed anyway?",
            };
            var proceed = new Button { Name = "ProceedButton", Text = "Proceed", Location = new Point(292, 220), Size = new Size(84, 28) };
            var cancel = new Button { Name = "CancelButton", Text = "Cancel", Location = new Point(384, 220), Size = new Size(84, 28), DialogResult = DialogResult.Cancel };
            // Proceed sets no DialogResult, so read the answer from the Globals flag, not from the
            // ShowDialog result.
            proceed.Click += (s, e) => { Answer(true); Close(); };
            cancel.Click += (s, e) => { Answer(false); Close(); };
            // Enter clicks Proceed and Esc clicks Cancel.
            AcceptButton = proceed;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { message, details, proceed, cancel });
        }

        /// <summary>
        /// Writes only the flag for the server this dialog was opened for.
        /// </summary>
        private void Answer(bool proceed)
        {
            if (director)
                Globals.ProceedWithInvalidCertDir = proceed;
            else
                Globals.ProceedWithInvalidCertSF = proceed;
        }
    }
}
