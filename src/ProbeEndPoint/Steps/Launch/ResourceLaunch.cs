/*
 * Launches an enumerated resource. It fetches the resource's ICA content from StoreFront, writes
 * it to a file named from the app title, starts the launch on that file and returns the file name.
 * The launch status maps to IcaDownloadException or AppLaunchException, and every other failure
 * becomes an AppLaunchException at Info level.
 */
using ProbeEndPoint.Exceptions;
using ProbeEndPoint.Models;

namespace ProbeEndPoint.Steps.Launch
{
    public class ResourceLaunch : IProbeHandler<ResourceLaunchInput, string>
    {
        private IIca _ica;
        private IStoreFront _storeFront;
        private Common.IIcaFileWriter _icaFileWriter;

        public ResourceLaunch(IIca ica, IStoreFront storeFront, Common.IIcaFileWriter icaFileWriter)
        {
            _ica = ica;
            _storeFront = storeFront;
            _icaFileWriter = icaFileWriter;
        }

        public string Handle(ResourceLaunchInput data)
        {
            return Launch(data.webUrl, data.creds, data.app);
        }

        private string Launch(string webUrl, AuthCredential auth, ApplicationInfo app)
        {
            string fileName = null;
            try
            {
                string icaFileContent = _storeFront.RetrieveIca(webUrl, auth, app);
                fileName = _icaFileWriter.WriteIcaFile(app.AppTitle, icaFileContent);

                StatusCode status = _ica.LaunchApp(fileName);

                // Only this status counts as a download failure. Any status other than the three
                // checked raises an invalid status error.
                if (status == StatusCode.IcaFileDownloadFailed)
                {
                    throw new IcaDownloadException("ICA Download failed. Adding stage failure", log4net.Core.Level.Info);
                }
                else
                {
                    LogFactory.Instance.Info("ICA download passed. Adding stage result");
                    if (status == StatusCode.AppLaunchFailed)
                    {
                        throw new AppLaunchException("ICA Launch failed. Adding stage failure", log4net.Core.Level.Info);
                    }
                    else if (status == StatusCode.AppLaunchSuccess)
                    {
                        LogFactory.Instance.Info("ICA Launch passed. Adding stage result");
                    }
                    else
                        throw new AppLaunchException("Invalid status code", log4net.Core.Level.Info);
                }
            }
            catch (AppLaunchException)
            {
                throw;
            }
            catch (IcaDownloadException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                // Failures while fetching the ICA content or writing the file also end here, so
                // they are reported as launch failures.
                throw new AppLaunchException(ex.ToString(), log4net.Core.Level.Info);
            }

            // Reached only after AppLaunchSuccess.
            return fileName;
        }
    }

}
