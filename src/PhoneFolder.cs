/*
 * Resolves a root storage folder and derives from it the failed and unprocessed folders for
 * phones, recordings and voicemails, plus a temp folder. Missing folders are created at
 * construction. These IPhoneFolder paths are what HeaderDao combines with its JSON file names.
 * Existence checks and creation go through the injected IDirectory.
 */
using System;
using System.IO;
using System.Reflection;
using log4net;

using PELDEBEX.Library.CommonLibrary;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    public partial class PhoneFolder : IPhoneFolder
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Starts as the configured folder and is rewritten in place until it holds the final
        /// AudioVisual path.
        /// </summary>
        private string root;

        private readonly IDirectory _directory;

        #region constructors

        public PhoneFolder()
            : this(null)
        {

        }
        /// <summary>
        /// The folder setup runs inside the constructor, so creating an instance touches the disk
        /// and can throw.
        /// </summary>
        public PhoneFolder(string root, IDirectory directoryProxy)
        {
            this.root = root;
            _directory = directoryProxy;

            CreateDirectoryIfNotExistsOrSetToDefaultFolder();
        }
        #endregion constructors

        private void CreateDirectoryIfNotExistsOrSetToDefaultFolder()
        {
            // A root counts as absolute only when its second character is a drive colon. For
            // example, "data" becomes CurrentDirectory\data, while "D:\data" is kept as is.
            if (!string.IsNullOrEmpty(root) && (root.Length < 2 || root.Substring(1, 1) != ":"))
            {
                root = Path.Combine(Environment.CurrentDirectory, root);
            }

            if (!root.IsNull())
                try
                {
                    // If the configured root cannot be checked or created, the exception is
                    // swallowed and root is cleared, so the current directory is used instead.
                    if (!_directory.Exists(root)) _directory.CreateDirectory(root);
                }
                catch (Exception)
                {
                    root = null;
                }

            if (root.IsNull()) root = Environment.CurrentDirectory;

            // AudioVisual is appended in every case; e.g. D:\data becomes D:\data\AudioVisual, and
            // the fallback becomes CurrentDirectory\AudioVisual.
            root = Path.Combine(root, "AudioVisual");

            Logger.InfoFormat("The AudioVisual is stored in the folder {0}.", root);

            // Combining root, "Phone\" and "Failed" yields root\Phone\Failed; the same pattern
            // builds the other five subfolders.
            PhoneFailed = Path.Combine(root, @"Phone\", "Failed");

            PhoneUnprocessed = Path.Combine(root, @"Phone\", "Unprocessed");

            RecordingFailed = Path.Combine(root, @"Recording\", "Failed");

            RecordingUnprocessed = Path.Combine(root, @"Recording\", "Unprocessed");

            VoicemailFailed = Path.Combine(root, @"Voicemail\", "Failed");

            VoicemailUnprocessed = Path.Combine(root, @"Voicemail\", "Unprocessed");

            Temp = Path.Combine(root, "Temp");

            // Unlike the first check, a failure here is not recovered: it is wrapped in
            // ApplicationException and construction fails.
            try
            {
                if (!_directory.Exists(root)) _directory.CreateDirectory(root);

                if (!_directory.Exists(PhoneFailed)) _directory.CreateDirectory(PhoneFailed);

                if (!_directory.Exists(PhoneUnprocessed)) _directory.CreateDirectory(PhoneUnprocessed);

                if (!_directory.Exists(RecordingFailed)) _directory.CreateDirectory(RecordingFailed);

                if (!_directory.Exists(RecordingUnprocessed)) _directory.CreateDirectory(RecordingUnprocessed);

                if (!_directory.Exists(VoicemailFailed)) _directory.CreateDirectory(VoicemailFailed);

                if (!_directory.Exists(VoicemailUnprocessed)) _directory.CreateDirectory(VoicemailUnprocessed);

                if (!_directory.Exists(Temp)) _directory.CreateDirectory(Temp);

                // Temp is handed to Disk.DeleteAllFiles each time an instance is constructed,
                // after the folder is known to exist.
                Disk.DeleteAllFiles(Temp);
            }
            catch (Exception e)
            {
                throw new ApplicationException("The AudioVisual Folder is unavailable.", e);
            }
        }

        /// <summary>
        /// These setters only store a path and create no folder, so a path assigned after
        /// construction must already exist.
        /// </summary>
        public string PhoneFailed { get; set; }
        public string PhoneUnprocessed { get; set; }
        public string RecordingFailed { get; set; }
        public string RecordingUnprocessed { get; set; }
        public string VoicemailFailed { get; set; }
        public string VoicemailUnprocessed { get; set; }
        public string Temp { get; set; }
    }
}
