namespace ProbeEndpointUI.Properties
{
    using System.Drawing;
    using System.IO;

    /// <summary>
    /// The wizard's images. Each one is a blank placeholder embedded from Properties/Images
    /// (manifest name ProbeEndpointUI.Properties.Images.NAME); replace the files to restore the art.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap Close => Image("Close");
        internal static Bitmap ConfigFormHeader => Image("ConfigFormHeader");
        internal static Bitmap CredentialsNotif => Image("CredentialsNotif");
        internal static Bitmap Maximize => Image("Maximize");
        internal static Bitmap Minimize => Image("Minimize");
        internal static Bitmap Proberesult_Display => Image("Proberesult_Display");
        internal static Bitmap Proberesult_Display_unselected => Image("Proberesult_Display_unselected");
        internal static Bitmap Restore => Image("Restore");
        internal static Bitmap Success => Image("Success");
        internal static Bitmap SuccessIcon => Image("SuccessIcon");
        internal static Bitmap Summary => Image("Summary");
        internal static Bitmap Summary__unselected => Image("Summary__unselected");
        internal static Bitmap alertErrorLarge => Image("alertErrorLarge");
        internal static Bitmap alertErrorMsg => Image("alertErrorMsg");
        internal static Bitmap CheckboxOff => Image("CheckboxOff");
        internal static Bitmap CheckboxOn => Image("CheckboxOn");
        internal static Bitmap HelpIcon => Image("HelpIcon");
        internal static Bitmap Storefront_Credentials => Image("Storefront_Credentials");
        internal static Icon ProbeIcon => new Icon(Stream("ProbeIcon.ico"));

        private static Bitmap Image(string name) => new Bitmap(Stream(name + ".png"));

        private static Stream Stream(string file) =>
            typeof(Resources).Assembly.GetManifestResourceStream("ProbeEndpointUI.Properties.Images." + file);
    }
}
