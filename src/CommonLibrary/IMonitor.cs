namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// A background monitor that can be started and stopped.
    /// </summary>
    public interface IMonitor
    {
        void Start();

        void Stop();
    }
}
