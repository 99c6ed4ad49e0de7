/*
 * Launches an app from a file path and returns a StatusCode.
 */
namespace ProbeEndPoint
{
    public interface IIca
    {
        StatusCode LaunchApp(string icaFilePath);

    }
}
