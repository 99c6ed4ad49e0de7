/*
 * Exception whose constructor writes its message to the probe log at the given level.
 */
using log4net.Core;
using System;

namespace ProbeEndPoint.Exceptions
{
    public class AppLaunchException : Exception
    {
        public AppLaunchException(string message, Level level) : base(message)
        {
            ProbeLog.Log(message, level);
        }
    }
}
