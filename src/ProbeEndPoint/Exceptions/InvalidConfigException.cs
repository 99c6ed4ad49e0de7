/*
 * Exception that logs its message through ProbeLog at the given level as it is created.
 */
using log4net.Core;
using System;

namespace ProbeEndPoint.Exceptions
{
    public class InvalidConfigException: Exception
    {
        public InvalidConfigException(string message, Level level): base(message)
        {
            ProbeLog.Log(message, level);
        }
    }
}
