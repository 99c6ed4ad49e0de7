/*
 * Minimal logging contract with one string-message method per severity level.
 */
namespace ProbeEndPoint
{
    public interface ILog
    {
        void Debug(string message);

        void Info(string message);

        void Err(string message);

        void Fatal(string message);

        void Warn(string message);
    }
}
