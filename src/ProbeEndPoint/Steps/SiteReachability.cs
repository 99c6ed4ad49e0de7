/*
 * Checks that a StoreFront site answers by fetching its home configuration, and returns the
 * credential built from it. A null result raises a SiteReachabilityException at Info level. Any
 * other error is logged in full and rethrown as one at Error level carrying only the message.
 */
using ProbeEndPoint.Exceptions;

namespace ProbeEndPoint.Steps
{
    public class SiteReachability : IProbeHandler<string, AuthCredential>
    {
        public AuthCredential Handle(string sfUrl)
        {
            try
            {
                // Blocks on the task, so errors arrive wrapped in an AggregateException.
                AuthCredential authCredential = Storefront.GetHomeConfiguration(sfUrl).Result;
                if (authCredential == null)
                {
                    LogFactory.Instance.Info("Reachability failed. Adding stage failure");
                    throw new SiteReachabilityException("Reachability failed. Adding stage failure", log4net.Core.Level.Info);
                }
                else
                {
                    return authCredential;

                }
            }
            catch (SiteReachabilityException)
            {
                throw;
            }
            catch (System.Exception e)
            {
                LogFactory.Instance.Err("Exception in CheckRechability. Exception: " + e.ToString());
                throw new SiteReachabilityException(e.Message, log4net.Core.Level.Error);
            }
        }
    }
}
