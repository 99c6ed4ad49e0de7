namespace ProbeEndPoint
{
    using System.Windows.Forms;

    public partial class StorefrontConfiguration
    {
        private readonly MonoWindowState monoWindowState = new MonoWindowState();

        /// <summary>
        /// The Form's own on Windows; off Windows see MonoWindowState.
        /// </summary>
        public new FormWindowState WindowState
        {
            get => MonoWindowState.OnWindows ? base.WindowState : monoWindowState.Get(this);
            set { if (MonoWindowState.OnWindows) base.WindowState = value; else monoWindowState.Set(this, value); }
        }
    }
}
