/*
 * Runs a PbxServer on the configured PBXServerPort over a fresh temporary folder. Tests fill that
 * folder with JSON rows or with the checked-in sample, and Dispose stops the server and then
 * deletes the folder.
 */
using System;
using System.Configuration;
using System.IO;
using Newtonsoft.Json;
using Stubs;

namespace AudioVisual.Tests
{
    /// <summary>
    /// The PBX stand-in on the port of App.config, serving a data folder of the test's own.
    /// </summary>
    public sealed class Pbx : IDisposable
    {
        private readonly PbxServer server;

        public Pbx()
        {
            Folder = Path.Combine(Path.GetTempPath(), "pbx-" + Guid.NewGuid());
            Directory.CreateDirectory(Folder);
            server = new PbxServer(int.Parse(ConfigurationManager.AppSettings["PBXServerPort"]), Folder);
        }

        public string Folder { get; private set; }

        /// <summary>
        /// The sample of stubs/pbx, found above the test's folder.
        /// </summary>
        public static string SampleFolder
        {
            get
            {
                // Climbs one directory at a time from the test binaries until a stubs/pbx folder
                // appears; TrimEnd makes GetDirectoryName step up a level instead of just dropping
                // a trailing slash.
                var folder = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(folder, "stubs", "pbx"))) folder = Path.GetDirectoryName(folder.TrimEnd('/'));
                return Path.Combine(folder, "stubs", "pbx");
            }
        }

        public void CopySample()
        {
            foreach (var file in Directory.GetFiles(SampleFolder)) File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)), true);
        }

        public void Write(string fileName, object rows)
        {
            // Rows go through Json.NET with default settings, so an array of anonymous objects
            // becomes a JSON array of objects named by their properties.
            File.WriteAllText(Path.Combine(Folder, fileName), JsonConvert.SerializeObject(rows));
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
