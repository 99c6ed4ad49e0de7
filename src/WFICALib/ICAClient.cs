namespace WFICALib
{
    /// <summary>
    /// The members of the remote session client's COM object that Ica calls, and the events it
    /// listens to. Ica creates the object from its class id, so only Windows with the client
    /// installed can activate it.
    /// </summary>
    public interface ICAClient
    {
        bool Launch { get; set; }

        bool Connected { get; }

        string Application { get; }

        void LoadIcaFile(string file);

        void Connect();

        void Disconnect();

        void Logoff();

        string GetSessionString(ICASessionString index);

        int GetSessionCount();

        event _IICAClientEvents_OnConnectEventHandler OnConnect;

        event _IICAClientEvents_OnConnectFailedEventHandler OnConnectFailed;

        event _IICAClientEvents_OnDisconnectFailedEventHandler OnDisconnectFailed;

        event _IICAClientEvents_OnICAFileFailedEventHandler OnICAFileFailed;

        event _IICAClientEvents_OnLogoffFailedEventHandler OnLogoffFailed;
    }
}
