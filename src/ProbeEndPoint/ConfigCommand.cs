namespace ProbeEndPoint
{
    /// <summary>
    /// The one-digit opcode that starts each line sent to the Listener's pipe.
    /// </summary>
    public enum CONFIG_COMMAND
    {
        READ = 0,
        STORESF = 1,
        STOREDIR = 2,
        STOREAgent = 3
    }
}
