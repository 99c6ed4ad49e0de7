using System.IO.Pipes;

namespace ProbeEndPoint
{
    /// <summary>
    /// The pipe off Windows, where Mono makes it a Unix socket and supports neither Message mode
    /// nor a PipeSecurity.
    /// </summary>
    internal partial class Listener
    {
        /// <summary>
        /// An idle second instance that keeps the socket listening while one request's pipe is
        /// closed and the next is made; without it a client that connects in between is reset.
        /// </summary>
        private NamedPipeServerStream _unixPipeKeeper;

        private NamedPipeServerStream NewUnixPipe()
        {
            if (_unixPipeKeeper == null)
            {
                _unixPipeKeeper = new NamedPipeServerStream("2a70ffbe-3280-46e4-8e4e-5bf2feff4373", PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            }

            return new NamedPipeServerStream("2a70ffbe-3280-46e4-8e4e-5bf2feff4373", PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
        }
    }
}
