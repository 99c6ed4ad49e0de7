/*
 * Runs one probe session through the ICA client COM object. LaunchApp loads an ICA file and
 * connects, then waits for the connection. It then logs on to the Director service and polls until
 * the broker reports a session for the configured user and machine. Last, it logs the session off
 * on both the client and the broker and kills the wfica32 processes. The ICAClient_ methods log
 * client failures and either set _onIcaFileFailed or retry Disconnect and Logoff a bounded number
 * of times. Two one-shot timers, built in the constructor from waits given in seconds, bound the
 * connect wait and the session-check loop, and Dispose releases them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using WFICALib;

namespace ProbeEndPoint
{
    public sealed partial class Ica : IDisposable, IIca
    {

        /// <summary>
        /// Client object created in the constructor, used by LaunchApp and by every ICAClient_
        /// method.
        /// </summary>
        [CLSCompliant(false)] public ICAClient IcaInstance;
        /// <summary>
        /// Set only in the constructor and in ICAClient_OnICAFileFailed, so once true it stays true
        /// for this instance and turns a failed connect into IcaFileDownloadFailed.
        /// </summary>
        bool _onIcaFileFailed;

        /// <summary>
        /// Bounds the busy-wait for Connected; with AutoReset false, Enabled turns false after a
        /// single elapse, which ends the wait.
        /// </summary>
        readonly System.Timers.Timer _connectTimer
        ;
        /// <summary>
        /// Bounds the session-check loop in LaunchApp, one-shot like the connect timer.
        /// </summary>
        readonly System.Timers.Timer _launchTimer
        ;
        /// <summary>
        /// Remaining Disconnect retries; it only counts down, so the two retries are shared across
        /// the instance's whole life.
        /// </summary>
        int _onDisconnectFailedRetry;
        int _onLogoffFailedRetry;
        /// <summary>
        /// Set true only when the broker returns at least one session, and never cleared here, so
        /// it decides the final status of LaunchApp.
        /// </summary>
        bool _icaLaunched;
        /// <summary>
        /// Last session-id list from the broker; the logoff request sends whatever it holds at that
        /// point.
        /// </summary>
        ICollection<string> _sessionids;
        private readonly ProbeType _probeType = ProbeType.Applications;
        private volatile bool _disposed;

        /// <summary>
        /// Wait arguments are in seconds and become timer intervals in milliseconds, so
        /// onConnectWaitTime 30 gives a 30000 ms connect timeout.
        /// </summary>
        public Ica(int onConnectWaitTime, int launchWaitTime, ProbeType probeType)
        {
            // Creates the client from its COM class id instead of a typed constructor; off Windows,
            // the session client stand-in (stubs/SessionClientStandIn).
            var icaObjType = Environment.OSVersion.Platform != PlatformID.Win32NT ? typeof(SessionClientStandIn) : Marshal.GetTypeFromCLSID(new Guid("238F6F83-B8B4-11CF-8771-00A024541EE3"));
            IcaInstance = (ICAClient)Activator.CreateInstance(icaObjType);
            InitializeEvents(IcaInstance);
            // Set before any ICA file is loaded, since LaunchApp loads and connects right after
            // construction.
            IcaInstance.Launch = true;
            _probeType = probeType;
            _onIcaFileFailed = false;
            // Desktops get no Logoff retries, while Applications get two, used up by
            // ICAClient_OnLogoffFailed.
            _onLogoffFailedRetry = _probeType == ProbeType.Applications ? 2 : 0;
            _onDisconnectFailedRetry = 2;
            _connectTimer = new System.Timers.Timer
            {
                Interval = (onConnectWaitTime * 1000),
                AutoReset = false
            };
            _launchTimer = new System.Timers.Timer
            {
                Interval = (launchWaitTime * 1000),
                AutoReset = false
            };
        }


        private int GetCountOfRunningWfica32Processes()
        {
            return Process.GetProcessesByName("wfica32").Length;
        }

        public StatusCode LaunchApp(string icaFilePath)
        {
            LogFactory.Instance.Info("Launching app");
            try
            {
                // Only desktop probes have their ICA file rewritten on disk before loading.
                if (_probeType == ProbeType.Desktops)
                {
                    //Disabling the connection bar by setting the ConnectionBar property to 0. This property disables the display of the Connection bar that shows at the top of the screen.
                    // by default, this bar appears when a connection is made.
                    var contents = File.ReadAllLines(icaFilePath);
                    // Only the first ConnectionBar= line is changed; if the file has none, it is
                    // written back unchanged and no line is added.
                    for (var i = 0; i < contents.Length; i++)
                    {
                        if (contents[i].StartsWith("ConnectionBar="))
                        {
                            contents[i] = "ConnectionBar=0";
                            break;
                        }
                    }
                    File.WriteAllLines(icaFilePath, contents);

                    LogFactory.Instance.Debug("Disabled ConnectionBar property from the ICA for Desktop.");
                }

                // The file must be loaded before Connect, which uses the settings loaded from it.
                IcaInstance.LoadIcaFile(icaFilePath);
                IcaInstance.Connect();
                LogFactory.Instance.Debug(string.Format("ICO Connect() called. Starting timer for {0} ms.", _connectTimer.Interval));
                //On Connect Timer Start
                _connectTimer.Start();

                // Spins without sleeping until the client reports Connected or the one-shot timer
                // elapses and clears Enabled.
                while (IcaInstance.Connected == false && _connectTimer.Enabled)
                {
                }
                _connectTimer.Stop();
                LogFactory.Instance.Debug(string.Format("Exited while loop. Status of ICO Connected property: {0}", IcaInstance.Connected));

                // A failed connect returns before any Director work or process cleanup.
                if (IcaInstance.Connected == false) //If On connect fails
                {
                    LogFactory.Instance.Debug("Inside if block corresponding to ICO Connected property being false.");
                    if (_onIcaFileFailed)
                    {
                        return StatusCode.IcaFileDownloadFailed;
                    }
                    LogFactory.Instance.Debug(string.Format("Number of wfica32 processes: {0}", GetCountOfRunningWfica32Processes()));
                    return StatusCode.AppLaunchFailed;
                }
                else
                {
                    LogFactory.Instance.Debug("Inside else block corresponding to ICO Connected property being true.");
                    //Probe Broker for Session Launch
                    try
                    {
                        // The Director settings are required, and the agent settings supply the
                        // staging and region values used for cloud logon.
                        DirectorConfigData dircfg = ConfigManager.RetrieveConfigDir();
                        AgentConfigData agent = ConfigManager.RetrieveConfigAgent();
                        if (dircfg is null)
                        {
                            LogFactory.Instance.Info("Director url not configured, cannot check session");
                            return StatusCode.AppLaunchFailed;
                        }

                        if (DirectorService.Instance is object)
                        {
                            DirectorService.Instance.DirectorUri = dircfg.Url;
                            DirectorService.Instance.UserName = dircfg.UserName;
                            DirectorService.Instance.Password = dircfg.Password;
                            DirectorService.Instance.Domain = dircfg.Domain;
                            DirectorService.Instance.ClientId = dircfg.ClientId;// cloud
                            DirectorService.Instance.SecretKey = dircfg.ClientSecret;// cloud
                            DirectorService.Instance.CustomerId = dircfg.CustomerId;// cloud
                            DirectorService.Instance.Staging = agent.staging; // cloud
                            DirectorService.Instance.Region = agent.region;// cloud
                        }

                        ConfigData sfcfg = ConfigManager.RetrieveConfigSF();
                        var domainName = "";
                        var userName = "";

                        if (sfcfg is object)
                        {
                            if (sfcfg.UserName.Contains('\\'))
                            {
                                domainName = sfcfg.UserName.Split('\\')[0];
                                userName = sfcfg.UserName.Split('\\')[1];
                            }

                            else if (sfcfg.UserName.Contains('@'))
                            {
                                domainName = sfcfg.UserName.Split('@')[1];
                                userName = sfcfg.UserName.Split('@')[0];
                            }
                        }

                        LogFactory.Instance.Debug("Read the configured user details. Domain name: " + domainName + " , User name: " + userName);

                        // With no Director URL configured, the cloud logon is used instead. A
                        // non-null result from either logon is treated as failure here.
                        var logon = (null == dircfg.Url) ? DirectorService.Instance.LogOnCloud() : DirectorService.Instance.LogOn();
                        if (logon is object)
                        {
                            LogFactory.Instance.Info("Cannot check session launch as Director Logon failed");
                            return StatusCode.AppLaunchFailed;
                        }

                        // Each pass sleeps 120 s before it checks, while the timer is only tested
                        // at the top of the loop. With launchWaitTime 300, checks fall at 120, 240
                        // and 360 s, so the loop can overrun the timeout by up to one sleep.
                        _launchTimer.Start();
                        while (!_icaLaunched && _launchTimer.Enabled)
                        {
                            var waitTime = 120;
                            LogFactory.Instance.Debug(string.Format("Waiting for session launch to complete. Wait time: {0} s", waitTime));
                            Thread.Sleep(waitTime * 1000);
                            LogFactory.Instance.Debug(string.Format("Number of wfica32 processes after session launch wait time: {0}", GetCountOfRunningWfica32Processes()));
                            var machineName = IcaInstance.GetSessionString(ICASessionString.SessionServer);
                            var domain = IcaInstance.GetSessionString(ICASessionString.SessionDomain);
                            var user = IcaInstance.GetSessionString(ICASessionString.SessionUsername);
                            var sessionCount = IcaInstance.GetSessionCount();
                            LogFactory.Instance.Debug(string.Format("ICO returned the following values. sessionCount: {0} , machineName: {1} , domainName: {2} , userName: {3}", sessionCount, machineName, domain, user));

                            // Leaving the loop here still runs the logoff and process cleanup below.
                            if (machineName is null || user is null)
                            {
                                LogFactory.Instance.Info("Machine name or user name from ICO is null.");
                                // Leaves the loop on the first null reading rather than polling
                                // again.
                                break;
                            }

                            // The configured domain wins, and the session's own domain is used
                            // only when the configuration gave none.
                            if (string.IsNullOrEmpty(domainName))
                                domainName = domain;
                            if (user.Contains("\\") && !string.IsNullOrEmpty(domainName))
                            {
                                user = user.Split(new char[] { '\\' })[1];
                            }
                            if (user.Contains("@") && !string.IsNullOrEmpty(domainName))
                            {
                                user = user.Split(new char[] { '@' })[0];
                            }
                            LogFactory.Instance.Debug("Username obtained from ICO after removing domain name: " + user);
                            // If no domain could be found, this pass makes no broker query and the
                            // loop polls again until the timer ends.
                            if (machineName is object && !string.IsNullOrEmpty(domainName))
                            {
                                LogFactory.Instance.Debug("Validating successful session launch.");
                                try
                                {
                                    // Both names get the configured domain (else the session's) as
                                    // prefix, so a server VDA01 is sent as CORP\VDA01.
                                    var item = new ProbeSessionItem
                                    {
                                        siteId = (dircfg.SiteId)
                                    ,
                                        userName = (domainName + "\\" + user)
                                    ,
                                        endpointName = (Globals.EndPointName)
                                    ,
                                        machineName = (domainName + "\\" + machineName)
                                    };

                                    LogFactory.Instance.Info("Checking for sessions on Broker with machineName: " + item.machineName + " , userName: " + item.userName + " , siteid: " + item.siteId + " , endpointName: " + item.endpointName);

                                    // Errors from the broker query are logged and the loop keeps
                                    // polling.
                                    var response = DirectorService.Instance.GetProbeSession(item);
                                    _sessionids = response.GetProbeBrokerSessionsResult;
                                    LogFactory.Instance.Info("Broker returned " + _sessionids.Count + " sessions.");

                                    // Any non-empty reply counts as a launched session, and only
                                    // its first key is logged.
                                    if (_sessionids.Count >= 1)
                                    {
                                        LogFactory.Instance.Debug("Session Key of the broker session: " + _sessionids.OfType<string>().FirstOrDefault());
                                        _icaLaunched = true;
                                        break;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    LogFactory.Instance.Info(ex.ToString());
                                }

                            }
                        }

                        _launchTimer.Stop();
                        LogFactory.Instance.Debug("Calling LogOff() from ICO.");
                        // Client logoff comes first, with a 20 s pause before the broker is asked
                        // to log off the same session ids.
                        IcaInstance.Logoff();
                        Thread.Sleep(20000);

                        //Probe broker to Log off
                        try
                        {

                            var item = new ProbeLogoffItem
                            {
                                operation = "LogOff",
                                siteId = dircfg.SiteId,
                                sessionIds = _sessionids
                            };
                            LogFactory.Instance.Debug("Calling LogOff() on Director.");
                            DirectorService.Instance.ProbeLogoff(item);
                        }
                        catch (Exception ex)
                        {
                            LogFactory.Instance.Info(ex.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        LogFactory.Instance.Info(ex.ToString());
                    }

                    //Kill all the wfica running.
                    foreach (var p in Process.GetProcessesByName("wfica32"))
                    {
                        p.Kill();
                        p.Dispose();
                    }

                    // A result of success needs both a connection and a broker-confirmed session.
                    return _icaLaunched ? StatusCode.AppLaunchSuccess : StatusCode.AppLaunchFailed;

                }
            }
            catch
            {
                throw;
            }
        }

        public void ICAClient_OnConnect()
        {
            LogFactory.Instance.Info("OnConnect passed");
        }

        /// <summary>
        /// Disconnects so that a failed connect does not leave the client half open.
        /// </summary>
        public void ICAClient_OnConnectFailed()
        {
            LogFactory.Instance.Info("OnConnect failed");
            LogFactory.Instance.Debug(string.Format("Number of wfica32 processes: {0}", GetCountOfRunningWfica32Processes()));
            IcaInstance.Disconnect();
        }

        /* Description: When event OnICAFileFailed is raised, setting _onIcaFileFailed to true */

        public void ICAClient_OnICAFileFailed()
        {
            LogFactory.Instance.Err("OnICAFileFailed  failed for app -> " + IcaInstance.Application);
            _onIcaFileFailed = true;
        }

        /// <summary>
        /// Each retry calls Disconnect again and blocks the calling thread for 20 s, and after two
        /// retries further failures are only logged.
        /// </summary>
        public void ICAClient_OnDisconnectFailed()
        {
            LogFactory.Instance.Err("Retry count (" + _onDisconnectFailedRetry + ") Disconnect Failed for app -> " + IcaInstance.Application);
            if (_onDisconnectFailedRetry > 0)
            {
                _onDisconnectFailedRetry -= 1;
                IcaInstance.Disconnect();
                Thread.Sleep(20000);
            }               
        }
        /// <summary>
        /// Works like the Disconnect retry, but the budget set in the constructor is zero for
        /// desktop probes, so for them a failure is only logged.
        /// </summary>
        public void ICAClient_OnLogoffFailed()
        {
            LogFactory.Instance.Debug(string.Format("Number of wfica32 processes when ICO onLogOffFailed event was received: {0}", GetCountOfRunningWfica32Processes()));
            LogFactory.Instance.Debug(string.Format("Number of active ICO sessions: {0}", IcaInstance.GetSessionCount()));
            LogFactory.Instance.Err("Retry count (" + _onLogoffFailedRetry + ") LogOff Failed for app -> " + IcaInstance.Application);
            if (_onLogoffFailedRetry > 0)
            {
                _onLogoffFailedRetry -= 1;
                IcaInstance.Logoff();
                Thread.Sleep(20000);
            }
        }

        #region IDisposable Support
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Timers are released only on the first explicit Dispose, and the volatile flag makes
        /// later calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!_disposed)
                {
                    _connectTimer.Dispose();
                    _launchTimer.Dispose();
                }
                _disposed = true;
            }
        }

        #endregion
    }
}
