namespace Obrotro.Console.Common
{
    /// <summary>
    /// An error whose details may be kept from the user.
    /// </summary>
    public interface IHideErrorDetails
    {
        bool HideErrorDetails { get; }
    }
}
