using System.Configuration;

namespace PELDEBEX.ServerCluster.Server.Config
{
    /// <summary>
    /// Reads where the PBX is from the app settings PBXServerIp and PBXServerPort.
    /// </summary>
    public class AudioVisualServerConfiguration : IAudioVisualServerConfiguration
    {
        public string PBXServerIp
        {
            get { return ConfigurationManager.AppSettings["PBXServerIp"]; }
        }

        public int PBXServerPort
        {
            get { return int.Parse(ConfigurationManager.AppSettings["PBXServerPort"]); }
        }
    }
}
