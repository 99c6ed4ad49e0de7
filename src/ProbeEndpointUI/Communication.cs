namespace ProbeEndPoint
{
    using System.IO;
    using System.IO.Pipes;

    /// <summary>
    /// The wizard's side of the service's configuration pipe: one line out (a one-digit request
    /// code followed directly by a JSON payload), one line back.
    /// </summary>
    public static class Communication
    {
        public const string PipeName = "2a70ffbe-3280-46e4-8e4e-5bf2feff4373";

        /// <summary>
        /// Request codes, the service's CONFIG_COMMAND values. Store settings (1) are sent by
        /// StorefrontConfiguration as the literal "1".
        /// </summary>
        public enum ConfigDataRequest
        {
            GetConfigData = 0,
            SetConfigDataDir = 2,
            SetConfigDataAgent = 3
        }

        /// <summary>
        /// Sends one request and returns the reply line. Connect waits up to 30 seconds and throws
        /// if the service does not answer.
        /// </summary>
        public static string Send(ConfigDataRequest request, string payload)
        {
            using (var client = new NamedPipeClientStream(".", PipeName, PipeDirection.InOut, PipeOptions.None))
            {
                client.Connect(30000);
                var reader = new StreamReader(client);
                var writer = new StreamWriter(client);
                writer.WriteLine((int)request + payload);
                writer.Flush();
                return reader.ReadLine();
            }
        }
    }
}
