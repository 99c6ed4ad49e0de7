namespace ProbeEndPoint
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The window state of a wizard page off Windows. There Mono reads a maximised window back as
    /// Normal (it reads the 64-bit atoms of _NET_WM_STATE as 32-bit ones), so a page could never
    /// restore, and with no window manager (bare Xvfb) maximise changes nothing at all. So off
    /// Windows a page keeps the state it asked for and maximises by setting its bounds to the
    /// screen's working area; minimising is left to the window manager.
    /// </summary>
    internal sealed class MonoWindowState
    {
        internal static readonly bool OnWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        private FormWindowState state = FormWindowState.Normal;
        private Rectangle restore = Rectangle.Empty;

        internal FormWindowState Get(Form form) =>
            form.WindowState == FormWindowState.Minimized ? FormWindowState.Minimized : state;

        internal void Set(Form form, FormWindowState value)
        {
            if (value == FormWindowState.Maximized)
            {
                if (form.WindowState == FormWindowState.Minimized)
                    form.WindowState = FormWindowState.Normal;
                if (restore.IsEmpty)
                    restore = form.Bounds;
                form.Bounds = Screen.FromControl(form).WorkingArea;
            }
            else
            {
                form.WindowState = value;
                if (value == FormWindowState.Normal && !restore.IsEmpty)
                {
                    form.Bounds = restore;
                    restore = Rectangle.Empty;
                }
            }

            state = value;
        }
    }
}
