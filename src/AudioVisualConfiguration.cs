using PELDEBEX.ServerCluster.Server.Config;

namespace PELDEBEX.ServerCluster.AudioVisual
{    
    /// <summary>
    /// Configuration object containing accessors for all the available audiovisual configuration data
    /// </summary>
    public class AudioVisualConfiguration : IAudioVisualConfiguration
    {
        private readonly IAudioVisualServerConfiguration _audioVisualServerConfiguration;
        private readonly IPhoneFolder _phoneFolder;

        /// <summary>
        /// Constructor
        /// </summary>
        public AudioVisualConfiguration(IAudioVisualServerConfiguration audioVisualServerConfiguration, IPhoneFolder phoneFolder)
        {
            _audioVisualServerConfiguration = audioVisualServerConfiguration;
            _phoneFolder = phoneFolder;
        }

        /// <summary>
        /// Returns the host name or IP address of the PBX system.
        /// </summary>
        public string PBXHost
        {
            // Read through on every access, so a change in the server configuration shows up
            // without rebuilding this object.
            get { return _audioVisualServerConfiguration.PBXServerIp; }
        }

        /// <summary>
        /// Returns the port of the PBX system.
        /// </summary>
        public int PBXPort
        {
            get { return _audioVisualServerConfiguration.PBXServerPort; }
        }

        /// <summary>
        /// Gets the prefix of URL for API calls issued to PBX.
        /// </summary>
        public string ApiPrefix
        {
			// Fixed path appended to PBXHost and PBXPort when building API URLs; it is not read
			// from server configuration.
			get { return "/Rest.svc/PhoneService"; }
        }

        /// <summary>
        /// Returns the max packet size (in bytes) that should be 
        /// retrieved from PBX when querying for voicemail or recordings 
        /// to sync with mediasvr.
        /// </summary>
        public long PacketSize
        {
            // 524288 bytes is 512 KiB per packet requested from the PBX.
            get { return 524288; }
        }

        /// <summary>
        /// Returns the path used for temporary storage of files when sycning with 
        /// the phone system.
        /// </summary>
        public string TempPath
        {
            // Taken from the phone folder on each call rather than cached in the constructor.
            get
            {                
                return _phoneFolder.Temp;
            }
        }
    }
}
