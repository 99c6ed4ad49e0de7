/*
 * Exception that logs its message through ProbeLog at the given level as it is created.
 */
using log4net.Core;
using System;

namespace ProbeEndPoint.Exceptions
{
    public class SiteReachabilityException : Exception
    {
        public SiteReachabilityException(string message, Level level) : base(message)
        {
            ProbeLog.Log(message, level);
        }
    }
}
