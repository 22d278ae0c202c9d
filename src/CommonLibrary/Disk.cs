using System.IO;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Helpers for folders on disk.
    /// </summary>
    public static class Disk
    {
        /// <summary>
        /// Creates the folder when it is missing.
        /// </summary>
        public static void SafeCreateDirectory(string path)
        {
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Deletes every file in the folder; its subfolders stay.
        /// </summary>
        public static void DeleteAllFiles(string folder)
        {
            foreach (var file in Directory.GetFiles(folder)) File.Delete(file);
        }
    }
}
