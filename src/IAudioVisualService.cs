namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// Captures calls, recordings and voicemails from the PBX.
    /// </summary>
    public interface IAudioVisualService
    {
        void Process();
    }
}
