using PELDEBEX.Library.CommonLibrary;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    public partial class PhoneFolder
    {
        /// <summary>
        /// Uses the real file system under the given root.
        /// </summary>
        public PhoneFolder(string root)
            : this(root, new DirectoryProxy())
        {
        }
    }
}
