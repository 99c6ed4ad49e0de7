/*
 * Subscribes this Ica instance's handlers to one success event of an ICA client (connect) and four
 * failure events (connect, launch file, disconnect, logoff); a client only reaches these handlers
 * after InitializeEvents has run on it.
 */
using WFICALib;

namespace ProbeEndPoint
{
    public sealed partial class Ica
    {
        /// <summary>
        /// Wires the client's events to the ICAClient_On* handlers.
        /// </summary>
        private void InitializeEvents(ICAClient client)
        {
            client.OnConnect += ICAClient_OnConnect;
            client.OnConnectFailed += ICAClient_OnConnectFailed;
            client.OnICAFileFailed += ICAClient_OnICAFileFailed;
            client.OnDisconnectFailed += ICAClient_OnDisconnectFailed;
            client.OnLogoffFailed += ICAClient_OnLogoffFailed;
        }
    }
}
