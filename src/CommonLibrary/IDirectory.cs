namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// The directory operations of the file system.
    /// </summary>
    public interface IDirectory
    {
        bool Exists(string path);

        void CreateDirectory(string path);
    }
}
