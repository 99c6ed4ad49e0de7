/*
 * Process-wide constants and mutable static settings. They hold an XML request-token template with
 * placeholders, two fixed user-agent strings, the machine name and assembly version, an empty
 * launch-parameters XML body, and client-certificate slots with validity flags. The static
 * properties are plain get/set with no locking, so the last assignment wins for every reader.
 */
using System;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;

namespace ProbeEndPoint
{
    public static class Globals
    {
        /// <summary>
        /// __service__ and __service_url__ are literal markers to be replaced with real values
        /// before the payload is sent. The requested lifetime 0.00:05:00 is five minutes.
        /// </summary>
        public const string xmlPayloadTemplate = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>" +
           "<requesttoken xmlns = \"http://obrotro.com/delivery-services/1-0/auth/requesttoken\">" +
                "<for-service>" +
                     "__service__" +
                "</for-service >" +
                "<for-service-url>" +
                     "__service_url__" +
                "</for-service-url>" +
                "<reqtokentemplate></reqtokentemplate>" +
                "<requested-lifetime> 0.00:05:00 </requested-lifetime >" +
            "</requesttoken>";

        public const string userAgent = "ObrotroReceiver/20.2.0.65534 Windows/10.0 SelfService/20.2.0.9 (Release) X1Class CWACapable";
        public const string probeUserAgent = "ProbeAgent/2402.1.0.0";

        /// <summary>
        /// Read once when Globals is first used. If COMPUTERNAME is unset, GetEnvironmentVariable
        /// returns null and so does this.
        /// </summary>
        public static string EndPointName { get; set; } = Environment.GetEnvironmentVariable("COMPUTERNAME");
        public static string EndPointVersion { get; set; } = Assembly.GetExecutingAssembly().GetName().Version.ToString();


        public const string icaLaunchXmlPayload = "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                                                + "<q1:launchparams xmlns:q1=\"http://obrotro.com/delivery-services/1-0/launchparams\">" +
                                        "</q1:launchparams>";


        /// <summary>
        /// Client certificates for mtls
        /// </summary>
        public static X509Certificate2 SFCertificate { get; set; } = null;
        /// <summary>
        /// Null until assigned. The matching Insecure, ProceedWithInvalidCert and Invalid flags
        /// below all start false, one set for SF and one for Director.
        /// </summary>
        public static X509Certificate2 DirectorCertificate { get; set; } = null;
        public static bool SFCertificateInsecure { get; set; } = false;
        public static bool DirectorCertificateInsecure { get; set; } = false;
        public static bool ProceedWithInvalidCertSF { get; set; } = false;
        public static bool ProceedWithInvalidCertDir { get; set; } = false;

        public static bool SFCertificateInvalid { get; set; } = false;
        public static bool DirectorCertificateInvalid { get; set; } = false;
    }
}
