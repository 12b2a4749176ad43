// Stand-in for the engine: PlayerPrefs, saved key/value settings.
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// String settings kept in &lt;persistentDataPath&gt;/PlayerPrefs.json, written on each change and on Save.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            WriteIndented = true
        };

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    try
                    {
                        if (File.Exists(FilePath))
                        {
                            values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? values;
                        }
                    }
                    catch (JsonException)
                    {
                    }
                }
                return values;
            }
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Every set rewrites the whole file at once, unlike Unity, which keeps changes in
            // memory until Save is called or the application quits.
            Save();
        }

        public static string GetString(string key)
        {
            return Values.TryGetValue(key, out string v) ? v : "";
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, options));
        }

        /// <summary>Forgets the cache, so the next use reads the file again.</summary>
        internal static void Reset()
        {
            values = null;
        }
    }
}
