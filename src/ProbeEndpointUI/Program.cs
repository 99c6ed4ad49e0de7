namespace ProbeEndpointUI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using ProbeEndPoint;

    public static class Program
    {
        /// <summary>
        /// Starts the wizard on the page FirstForm picks.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            LogFactory.Initialize(new Log());
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(FirstForm());
        }

        /// <summary>
        /// Reads the stored configuration from the service (GetConfigData). With store and Director
        /// settings stored it returns the summary; otherwise the store page with an empty FormData.
        /// Region and Stage come from the agent settings either way.
        /// </summary>
        public static Form FirstForm()
        {
            AllConfigData config = null;
            try
            {
                config = DeserializeHelper.Instance.GetAllConfigData(Communication.Send(Communication.ConfigDataRequest.GetConfigData, "{}"));
            }
            catch (Exception ex)
            {
                LogFactory.Instance.Err("Cannot read the stored configuration: " + ex);
            }

            var formData = new FormData();
            if (config?.agentConfigData != null)
            {
                formData.Region = config.agentConfigData.region;
                formData.Stage = config.agentConfigData.staging;
            }

            ConfigData sf = config?.sfConfigData;
            DirectorConfigData dir = config?.dirConfigData;
            if (sf == null || dir == null)
            {
                var size = new Size(1098, 592);
                Rectangle area = Screen.PrimaryScreen.WorkingArea;
                var location = new Point(area.X + Math.Max(0, (area.Width - size.Width) / 2), area.Y + Math.Max(0, (area.Height - size.Height) / 2));
                return new StorefrontConfiguration(location, FormWindowState.Normal, size, formData);
            }

            formData.AuthenticationMode = sf.AuthenticationMode;
            formData.SiteAggregationCheckBoxChecked = sf.StorefrontSiteAggregation == 1;
            if (sf.AuthenticationMode == 0)
            {
                formData.StorefrontURL = sf.Url;
                formData.StorefrontUsername = sf.UserName;
                formData.StorefrontPassword = sf.Password;
            }
            else
            {
                formData.NetscalerGatewayUrl = sf.Url;
                formData.NetscalerGatewayUserName = sf.UserName;
                formData.NetscalerGatewayPassword = sf.Password;
                formData.MFARegistrationKey = sf.MFARegistrationKey == "-1" ? null : sf.MFARegistrationKey;
            }

            // As ProbeResultDisplay saves it: cloud settings carry a client id, on-premises ones a URL.
            formData.CloudCheckBoxChecked = !string.IsNullOrEmpty(dir.ClientId);
            formData.ObrotroSiteId = dir.SiteId;
            formData.ObrotroSiteName = dir.SiteName;
            if (formData.CloudCheckBoxChecked == true)
            {
                formData.CloudClientID = dir.ClientId;
                formData.CloudSecretKey = dir.ClientSecret;
                formData.CloudCustomerId = dir.CustomerId;
            }
            else
            {
                formData.ObrotroDirectorURL = dir.Url;
                formData.ObrotroDirectorUsername = dir.UserName;
                formData.ObrotroDirectorPassword = dir.Password;
                formData.ObrotroDirectorDomain = dir.Domain;
            }

            return new ViewSummary(formData);
        }
    }
}
