/*
 * Finds the StoreFront resource that a probe job should launch. GetResources fetches the resource
 * list, using the gateway URL when the credential marks a gateway. It narrows the list by the
 * job's published or browser name, with rules that depend on site aggregation. GetAppToLaunch then
 * picks the first candidate whose ID name part matches. No match ends in a
 * ResourcesEnumerationException at Info level, while unexpected errors are logged and rewrapped at
 * Error level.
 */
using ProbeEndPoint.Models;
using ProbeEndPoint.Exceptions;
using System.Linq;
using System.Collections.Generic;
using System;

namespace ProbeEndPoint.Steps.Enumeration
{
    public class ResourceEnumeration : IProbeHandler<ResourceEnumerationInput, ApplicationInfo>
    {
        private IStoreFront _storeFront;
        public ResourceEnumeration(IStoreFront storeFront)
        {
            _storeFront = storeFront;
        }

        private ApplicationInfo GetResources(string webUrl, AuthCredential creds, bool useSsl, JobItem jobItem, int sfSiteAggregation)
        {
            try
            {
                IEnumerable<ApplicationInfo> appsToLaunch = null;

                var webUri = creds.IsNsgPresent ? creds.SFURL_NSG : webUrl;
                // Waits synchronously on the task. A failure surfaces as an AggregateException and
                // reaches the general catch, which keeps only its message.
                List<ApplicationInfo> resources = _storeFront.GetResourcesFromStoreFront(webUri, creds, useSsl).Result;
                
                if (sfSiteAggregation == (int)SfSiteAggregation.Enable)
                {   // aggregation on 
                    // With aggregation on, applications match on an exact title. Desktops match
                    // when their title appears anywhere in AppBrowserName, ignoring case: a
                    // desktop titled Office matches the name Site1 Office Desktop.
                    appsToLaunch = jobItem.ProbeType == ProbeType.Applications ?
                        resources.Where(a => a.AppTitle == jobItem.AppPublishedName) :
                        resources.Where(a => jobItem.AppBrowserName.IndexOf(a.AppTitle, StringComparison.OrdinalIgnoreCase) >= 0);
                }
                else
                {   // aggregation off
                    // With aggregation off, a desktop's DesktopId must equal AppBrowserName.
                    appsToLaunch = jobItem.ProbeType == ProbeType.Applications ?
                        resources.Where(a => a.AppTitle == jobItem.AppPublishedName) :
                        resources.Where(a => a.DesktopId == jobItem.AppBrowserName);
                }

                // The filter is lazy, so this count and GetAppToLaunch each run it over the list.
                if (appsToLaunch.Count() == 0)
                {
                    throw new ResourcesEnumerationException("Enumeration failed. Adding stage failure", log4net.Core.Level.Info);
                }

                var app = GetAppToLaunch(jobItem,sfSiteAggregation,appsToLaunch);
                if (app == null)
                {
                    throw new ResourcesEnumerationException("App is null.", log4net.Core.Level.Info);
                }

                return app;
            }
            catch (ResourcesEnumerationException)
            {
                throw;
            }
            catch (Exception e)
            {
                LogFactory.Instance.Err(e.ToString());
                throw new ResourcesEnumerationException(e.Message, log4net.Core.Level.Error);
            }

        }

        private static ApplicationInfo GetAppToLaunch(JobItem jobItem, int sfSiteAggregation, IEnumerable<ApplicationInfo> appsToLaunch)
        {
            ApplicationInfo app = null;
            foreach (var a in appsToLaunch)
            {
                LogFactory.Instance.Info(a.ID);
                // An ID must split on dots into exactly two parts: Store.Notepad gives Notepad.
                // With aggregation, Store.Apps\Notepad is cut to Notepad after the last backslash.
                // An ID such as Store.App.v2 has three parts.
                string[] split = a.ID.Split('.');
                //comparing only desktop/app name instead of complete desktop/app path since complete path contains \\ and / respectively
                //Only applicable for Store Site Aggregation
                if (sfSiteAggregation == (int)SfSiteAggregation.Enable && split.Length == 2)
                    split[1] = split[1].Split('\\').Last();

                // One badly formed candidate ends the whole search, even if a later candidate
                // would match.
                if (split.Length != 2)
                {
                    LogFactory.Instance.Info("Enumeration failed. Adding stage failure");
                    throw new ResourcesEnumerationException("Incorrect format of the App name", log4net.Core.Level.Info);
                }

                // Name parts compare ignoring case, and the first match in list order wins. With
                // aggregation, a name part contained in AppBrowserName also counts.
                if (split[1].Equals(jobItem.AppBrowserName, StringComparison.OrdinalIgnoreCase))
                {
                    app = a;
                    break;
                }
                else if (sfSiteAggregation == (int)SfSiteAggregation.Enable && jobItem.AppBrowserName.IndexOf(split[1], StringComparison.OrdinalIgnoreCase) >= 0)    //If SfSiteAggregation is enabled, then comparing the subnames
                {
                    LogFactory.Instance.Info("StorefrontSiteAggregation is enabled");
                    app = a;
                    break;
                }
            }

            return app;
        }

        public ApplicationInfo Handle(ResourceEnumerationInput data)
        {
            return GetResources(data.webUrl, data.creds, data.useSsl, data.jobItem, data.sfSiteAggregation);
        }
    }
}
