using System.IO;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Implementation of <see cref="IDirectory"/> over <see cref="Directory"/>.
    /// </summary>
    public class DirectoryProxy : IDirectory
    {
        public bool Exists(string path)
        {
            return Directory.Exists(path);
        }

        public void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }
    }
}
