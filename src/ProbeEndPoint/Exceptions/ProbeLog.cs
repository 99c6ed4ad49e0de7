/*
 * Sends a message to the shared LogFactory instance by severity: Error and Fatal go to the
 * matching calls, and any other level, including Warn or Debug, goes to Info.
 */
using log4net.Core;

namespace ProbeEndPoint.Exceptions
{
    public static class ProbeLog
    {
        public static void Log(string message, Level level)
        {
            if (level == Level.Error)
            {
                LogFactory.Instance.Err(message);
            }
            else if (level == Level.Fatal)
            {
                LogFactory.Instance.Fatal(message);
            }
            else LogFactory.Instance.Info(message);
        }
    }
}
