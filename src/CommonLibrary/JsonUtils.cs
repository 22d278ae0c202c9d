/*
 * Reads and writes objects as JSON text or files with Newtonsoft.Json's default settings; files it
 * writes are indented.
 */
using System.IO;
using Newtonsoft.Json;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// JSON reading and writing with Newtonsoft.Json.
    /// </summary>
    public static class JsonUtils
    {
        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static T FromJsonFile<T>(string path)
        {
            // Reads the whole file into memory before parsing, so a missing file throws from
            // File.ReadAllText.
            return FromJson<T>(File.ReadAllText(path));
        }

        public static void ToJsonFile(object value, string path)
        {
            File.WriteAllText(path, JsonConvert.SerializeObject(value, Formatting.Indented));
        }
    }
}
