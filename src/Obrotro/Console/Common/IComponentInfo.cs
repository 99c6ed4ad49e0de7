namespace Obrotro.Console.Common
{
    /// <summary>
    /// Base information about the component hosting the Common library.
    /// </summary>
    public interface IComponentInfo
    {
        string Version { get; }
        string ComponentName { get; }

        /// <summary>
        /// Placed in front of every generated error ID.
        /// </summary>
        string ErrorIdPrefix { get; }
    }
}
