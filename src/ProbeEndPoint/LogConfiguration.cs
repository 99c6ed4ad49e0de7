// Reads the log4net section of the running program's .config file (ProbeEndPoint.exe.config,
// ProbeEndpointUI.exe.config) when Log asks for its logger.
[assembly: log4net.Config.XmlConfigurator]
