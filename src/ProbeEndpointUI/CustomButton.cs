namespace ProbeEndPoint
{
    using System.Windows.Forms;

    /// <summary>
    /// A flat image button (window chrome, step icons) that draws no focus rectangle over its image.
    /// </summary>
    public class CustomButton : Button
    {
        protected override bool ShowFocusCues => false;
    }
}
