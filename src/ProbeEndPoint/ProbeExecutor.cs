/*
 * Runs each job in a list through a fixed chain of checks against the configured site:
 * reachability, authentication, resource enumeration, then ICA download and launch. Each passed or
 * failed stage is added to a per-job list, and the outcome is published as a ResultItem through
 * IntraServiceChannel. The auth field carries the credential from stage to stage and is used
 * afterwards to log off. Config and user-name checks run once, before any job, so a failure there
 * stops the whole batch with no results.
 */
using log4net.Core;
using Common;
using Common.Utilities.Parsers;
using ProbeEndPoint;
using ProbeEndPoint.Exceptions;
using ProbeEndPoint.Models;
using ProbeEndPoint.Steps.Auth;
using ProbeEndPoint.Steps.Enumeration;
using ProbeEndPoint.Steps.Launch;
using System.Collections.Generic;
using System.IO;
using ProbeEndPoint.Steps;
using System;

public class ProbeExecutor
    {
        /// <summary>
        /// Holds the current job's credential: first the value returned by SiteReachability, then
        /// the value returned by LogonHandler. The finally block logs off with whichever of these
        /// is set.
        /// </summary>
        private AuthCredential auth;

        private IStoreFront _storeFront;

        public ProbeExecutor(IStoreFront storeFront)
        {
            this._storeFront = storeFront;
        }
        /// <summary>
        /// The job executor.
        /// </summary>
        /// <param name="jobItems">
        /// The job items.
        /// </param>
        public void Execute(List<JobItem> jobItems)
        {
            // A missing site config throws before the loop, so no job in the list runs or reports
            // a result.
            var sfConfig = ConfigManager.RetrieveConfigSF();
            if (sfConfig == null)
            {
                throw new InvalidConfigException("No SF URL configured. Skipping task. Rescheduling.", Level.Info);
            }

            // The parsed user name is shared by every job; an invalid one aborts the batch.
            var userName = UserNameParser.getInstance().Parse(sfConfig.UserName);
            if (!(userName.IsValid()))
            {
                throw new InvalidUserException(sfConfig.UserName, Level.Info);
            }

            foreach (JobItem jobItem in jobItems)
            {
                LogFactory.Instance.Info(
                $"Starting probe job. {(jobItem.ProbeType == ProbeType.Applications ? "AppId" : "DesktopId")}: {jobItem.AppId}, Name: {jobItem.AppPublishedName}, Config Id: {jobItem.RuleId}, Browser Name: {jobItem.AppBrowserName}");
                bool pass = false;
                List<ProbeStageResults> probeStageResults = new List<ProbeStageResults>();
                // Mapped before the checks run, so the result's AppLaunchTime is the time the job
                // started.
                var resultItem = MapJobToResultItem(sfConfig, jobItem);
                this.auth = null;
                try
                {
                    LogFactory.Instance.Info("Running reachability check");
                    this.auth = new SiteReachability().Handle(sfConfig.Url);
                    LogFactory.Instance.Info("Reachability passed. Adding stage result");
                    // Zero or negative modes fall back to StoreFront; for example,
                    // AuthenticationMode 0 gives (int)AuthMode.StoreFront.
                    var authMode = sfConfig.AuthenticationMode > 0
                            ? sfConfig.AuthenticationMode
                            : (int)AuthMode.StoreFront;

                    LogFactory.Instance.Info($"Running authentication check. AuthType {(AuthMode)authMode}");                  
                    // Recorded only once reachability has returned. If logon then fails, the list
                    // holds Reachability passed followed by Authentication failed.
                    probeStageResults.Add(new ProbeStageResults(StageType.Reachability, true, "", 0));
                    LogonInput authenticationInput = null;
                    // Only the GatewayMFA mode passes the MFA registration key to the logon input.
                    if(authMode == (int)AuthMode.GatewayMFA)
                    { 
                        authenticationInput = new LogonInput(sfConfig.Url,
                        this.auth, userName.Domain, userName.Username,
                        sfConfig.Password, authMode,
                        sfConfig.MFARegistrationKey);
                    }
                    else
                    {
                        authenticationInput = new LogonInput(sfConfig.Url,
                        this.auth, userName.Domain, userName.Username,
                        sfConfig.Password, authMode);
                    }

                    // If Handle throws, this.auth still holds the reachability value, and the
                    // finally block logs off with it.
                    this.auth = new LogonHandler().Handle(authenticationInput);

                    if (this.auth == null)
                    {
                        // A null credential is turned into an AuthException, so it is recorded as
                        // an authentication failure below; auth is null here, so no log-off
                        // happens.
                        throw new AuthException("auth is null", Level.Debug);
                    }
                    LogFactory.Instance.Info("Authentication passed. Adding stage result");
                    LogFactory.Instance.Info("Running enumeration check");
                    probeStageResults.Add(new ProbeStageResults(StageType.Authentication, true, "", 0));
                    var enumInput = new ResourceEnumerationInput(sfConfig.Url,
                        this.auth, this.auth.UseSSL, jobItem,
                        sfConfig.StorefrontSiteAggregation);
                    var finalResult = new ResourceEnumeration(_storeFront).Handle(enumInput);
                    LogFactory.Instance.Info("Enumeration passed. Adding stage result");
                    LogFactory.Instance.Info("Running download and launch check");
                    probeStageResults.Add(new ProbeStageResults(StageType.Enumeration, true, "", 0));
                        var launchInput = new ResourceLaunchInput(sfConfig.Url,
                        this.auth, finalResult, jobItem.ProbeType);
                    var agentConfig = ConfigManager.RetrieveConfigAgent();
                        // The Ica object takes its timeouts from the agent config and is disposed
                        // at the end of the block, whether the launch succeeds or fails.
                        using (var ica = new Ica(agentConfig.SFTimeOut, agentConfig.LaunchTimeOut, jobItem.ProbeType))
                        {
                            var icaFileWriter = new IcaFileWriter();
                            var icaFile = new ResourceLaunch(ica, _storeFront, icaFileWriter).Handle(launchInput);
                            probeStageResults.Add(new ProbeStageResults(StageType.Launch, true, "", 0));
                            probeStageResults.Add(new ProbeStageResults(StageType.Duration, true, "", 0));
                            // pass becomes true only after every stage has completed without an
                            // exception.
                            pass = true;
                            // The ICA file is deleted only on success; if ResourceLaunch throws,
                            // no path is returned and nothing is deleted here.
                            DeleteFileIfExists(icaFile);
                        }
                }
                catch (SiteReachabilityException)
                {
                    probeStageResults.Add(new ProbeStageResults(StageType.Reachability, false, "", 0));
                }
                catch (AuthException)
                {
                    LogFactory.Instance.Info("Authentication failed. Adding stage failure");
                    probeStageResults.Add(new ProbeStageResults(StageType.Authentication, false, "", 0));
                }
                catch (ResourcesEnumerationException)
                {
                    probeStageResults.Add(new ProbeStageResults(StageType.Enumeration, false, "", 0));
                }
                catch (IcaDownloadException)
                {
                    probeStageResults.Add(new ProbeStageResults(StageType.Launch, false, "", 0));
                }
                catch (AppLaunchException)
                {
                    // The ICA download counts as a passed launch, but the app failing to start is
                    // recorded as a failed Duration stage.
                    probeStageResults.Add(new ProbeStageResults(StageType.Launch, true, "", 0));
                    probeStageResults.Add(new ProbeStageResults(StageType.Duration, false, "", 0));
                }
                catch (Exception e)
                {
                    // Any other exception is logged and rethrown. The finally block still
                    // publishes this job's results, but the remaining jobs in the list do not run.
                    LogFactory.Instance.Fatal(e.StackTrace);
                    throw;
                }
                finally
                {
                    // Runs on every path, so each job that reaches the try block publishes exactly
                    // one result, whether it passed or failed.
                    UpdateResults(pass, probeStageResults, resultItem);
                    // auth is cleared at the start of each job, so only this job's credential is
                    // logged off here.
                    if (this.auth != null)
                    {
                        LogFactory.Instance.Info("Logging off storefront");
                        Storefront.LogOffFromStoreFront(sfConfig.Url, this.auth).GetAwaiter().GetResult();
                    }
                }
            }
        }

        private static void DeleteFileIfExists(string icaFile)
        {
            // Checking first means a missing file is skipped rather than treated as an error.
            if (File.Exists(icaFile))
            {
                File.Delete(icaFile);
            }
        }

        private static void UpdateResults(bool pass, List<ProbeStageResults> probeStageResults, ResultItem resultItem)
        {
            // Stores the overall outcome and the stage list on the result item, then hands it to
            // IntraServiceChannel for publishing.
            resultItem.RunResult = pass;
            resultItem.StageResults = probeStageResults;
            IntraServiceChannel.Instance.InsertResults(resultItem);
        }

        /// <summary>
        /// Copies the job identifiers and the configured user name into a new result item;
        /// RunResult and StageResults are filled in later by UpdateResults.
        /// </summary>
        private static ResultItem MapJobToResultItem(ConfigData sfConfig, JobItem jobItem) => new ResultItem
        {
            AppId = jobItem.AppId,
            EndPointId = jobItem.EndPointId,
            RuleId = jobItem.RuleId,
            StoreFrontUser = sfConfig.UserName,
            SiteId = jobItem.SiteId,
            ProbeType = jobItem.ProbeType,
            AppLaunchTime = DateTime.UtcNow
        };
    }
