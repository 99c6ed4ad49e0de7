/*
 * Serves configuration requests from a local client over a single-instance named pipe. StartWorker
 * creates the pipe and starts an asynchronous wait; on Windows the pipe is restricted to
 * LocalSystem and Administrators, and elsewhere NewUnixPipe builds it. RequestCallback then reads
 * one line and dispatches on its leading digit, either to read all configuration or to store one
 * part of it through ConfigManager. It writes a one-line reply and replaces the pipe with a new
 * one for the next client. StopWorker clears Running and disposes the pipe, and the callback
 * checks Running before restarting after an error.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using System.Web.Script.Serialization;

namespace ProbeEndPoint
{
    internal partial class Listener
    {
        /// <summary>
        /// The one live server pipe. It is replaced after every request and nulled by StopWorker,
        /// and RequestCallback reads it instead of the async state.
        /// </summary>
        private NamedPipeServerStream _namedPipeServerStream;
        private static readonly object _singletonLock = new object();
        private static volatile Listener _instance;
        public bool Running { get; protected set; }

        public static Listener Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_singletonLock)
                    {
                        if (_instance == null)
                            _instance = new Listener();
                    }
                }
                return _instance;
            }
        }

        public void StartWorker()
        {
            if (!Running)
            {
                try {

                    PipeSecurity pipeSecurity = new PipeSecurity();

                    // Allow LocalSystem full access.
                    pipeSecurity.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null),
                        PipeAccessRights.FullControl, AccessControlType.Allow));
                    // Allow local Administrators full access.
                    pipeSecurity.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null),
                        PipeAccessRights.FullControl, System.Security.AccessControl.AccessControlType.Allow));

                    // One server instance, so a second client waits for the next pipe. The pipe
                    // uses message mode and is asynchronous so that BeginWaitForConnection can be
                    // used, and zero buffer sizes leave sizing to the system. The access rules
                    // above apply only on Windows, because NewUnixPipe takes no arguments.
                    _namedPipeServerStream =
                        Environment.OSVersion.Platform != PlatformID.Win32NT ? NewUnixPipe() :
                        new NamedPipeServerStream("2a70ffbe-3280-46e4-8e4e-5bf2feff4373", PipeDirection.InOut, 1, PipeTransmissionMode.Message, PipeOptions.Asynchronous, 0, 0, pipeSecurity);
                    // Returns at once; RequestCallback runs when a client connects.
                    _namedPipeServerStream.BeginWaitForConnection(RequestCallback, _namedPipeServerStream);

                    LogFactory.Instance.Info("Listening for configuration script.");
                } catch(Exception e) {
                    LogFactory.Instance.Info(e.Message);
                    LogFactory.Instance.Err(e.ToString());
                }

            }
            // Set even when pipe creation failed above, so a further StartWorker call does nothing
            // until StopWorker clears the flag.
            Running = true;
        }

        public void StopWorker()
        {
            Running = false;
            LogFactory.Instance.Info("Stopping Listener");
            // The flag is cleared before the pipe goes away, so the error path in RequestCallback
            // does not build a new listener. _unixPipeKeeper is released as well.
            _namedPipeServerStream?.Dispose();
            _namedPipeServerStream = null;
            _unixPipeKeeper?.Dispose();
            _unixPipeKeeper = null;
        }

        //Request Format is opCodeConfigJsonString
        public void RequestCallback(IAsyncResult request)
        {
            LogFactory.Instance.Info("Listener received request.");
            try
            {
                // Completes the connection. It throws when StopWorker has disposed the pipe or set
                // it to null, and the catch at the end handles that.
                _namedPipeServerStream.EndWaitForConnection(request);

                using (StreamReader reader = new StreamReader(_namedPipeServerStream))
                {
                    StreamWriter writer = new StreamWriter(_namedPipeServerStream);
                    // Reads one request up to the first line break. A client that sends no line
                    // ending must close its end for ReadLine to return.
                    string requestMessage = reader.ReadLine();

                    // An empty or null line, or a non-digit first character, throws here, and the
                    // catch logs it and makes a new pipe.
                    int operationCode = int.Parse(requestMessage.Substring(0, 1), CultureInfo.InvariantCulture);
                    String configString = requestMessage.Substring(1, requestMessage.Length - 1);

                    String responseString = null;

                    // An opcode that matches no case leaves responseString null, and
                    // WriteLine(null) then sends just an empty line.
                    switch (operationCode)
                    {
                        case (int)CONFIG_COMMAND.READ:
                            LogFactory.Instance.Info("Listener reading the registry values.");
                            ConfigData configDataSF = ConfigManager.RetrieveConfigSF();
                            DirectorConfigData configDataDir = ConfigManager.RetrieveConfigDir();
                            AgentConfigData configDataAgent = ConfigManager.RetrieveConfigAgent();

                            LogFactory.Instance.Info("Listener read the registry values successfully.");

                            AllConfigData allConfigData = new AllConfigData() { sfConfigData = configDataSF, dirConfigData = configDataDir, agentConfigData = configDataAgent };
                            // The reply carries all three configuration sets in one serialized
                            // object.
                            responseString = SerializeHelper.Instance.GetAllConfigData(allConfigData);

                            break;
                        case (int)CONFIG_COMMAND.STORESF:
                            LogFactory.Instance.Info("Listener storing SF registry values.");

                            bool storedSF = ConfigManager.StoreConfigSF(DeserializeHelper.Instance.GetConfigDataSF(configString));
                            if (storedSF == false)
                            {
                                LogFactory.Instance.Info("Error in Listener storing SF registry values.");
                            }

                            // Store replies are the text of the bool, True or False, sent after
                            // any failure is logged.
                            responseString = storedSF.ToString();

                            break;
                        case (int)CONFIG_COMMAND.STOREDIR:
                            LogFactory.Instance.Info("Listener storing DIR registry values.");

                            bool storedDir = ConfigManager.StoreConfigDir(DeserializeHelper.Instance.GetConfigDataDir(configString));
                            if (storedDir == false)
                            {
                                LogFactory.Instance.Info("Error in Listener storing DIR registry values.");
                            }

                            responseString = storedDir.ToString();
                            break;

                        case (int)CONFIG_COMMAND.STOREAgent:
                            LogFactory.Instance.Info("Listener storing AGENT registry values.");
                            bool storedAgent = ConfigManager.StoreConfigAgent(DeserializeHelper.Instance.GetConfigDataAgent(configString));
                            if (storedAgent == false)
                            {
                                LogFactory.Instance.Info("Error in Listener storing AGENT registry values.");
                            }

                            responseString = storedAgent.ToString();
                            break;
                        default:
                            break;
                    }

                    // AutoFlush makes WriteLine push the reply onto the pipe immediately.
                    writer.AutoFlush = true;
                    writer.WriteLine(responseString);
                    writer.Close();
                    writer.Close();

                    // The pipe is closed and recreated for every request; after a failure the
                    // catch recreates it through StartWorker unless the listener was stopped.
                    _namedPipeServerStream.Close();
                    _namedPipeServerStream.Dispose();
                    _namedPipeServerStream = null;

                    // listen for the next configuration request
                    PipeSecurity pipeSecurity = null;

                    pipeSecurity = new PipeSecurity();
                    // Allow LocalSystem full access.
                    pipeSecurity.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null),
                        PipeAccessRights.FullControl, AccessControlType.Allow));
                    // Allow local Administrators full access.
                    pipeSecurity.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null),
                        PipeAccessRights.FullControl, System.Security.AccessControl.AccessControlType.Allow));

                    // Built exactly as in StartWorker. A change to the pipe name, options or
                    // access rules must be made in both places, or clients would reach a
                    // differently configured pipe after the first request.
                    _namedPipeServerStream =
                        Environment.OSVersion.Platform != PlatformID.Win32NT ? NewUnixPipe() :
                        new NamedPipeServerStream("2a70ffbe-3280-46e4-8e4e-5bf2feff4373", PipeDirection.InOut, 1, PipeTransmissionMode.Message, PipeOptions.Asynchronous, 0, 0, pipeSecurity);
                    _namedPipeServerStream.BeginWaitForConnection(RequestCallback, _namedPipeServerStream);

                }
            } catch(Exception e) {
                LogFactory.Instance.Info(e.Message);
                LogFactory.Instance.Err(e.ToString());
                // Skipped after StopWorker. Otherwise the broken pipe is dropped, and Running is
                // cleared so that the !Running check in StartWorker lets it create and wait on a
                // fresh pipe.
                if (Running)
                {
                    _namedPipeServerStream?.Dispose();
                    Running = false;
                    StartWorker();
                }
            }
        }
    }
}
