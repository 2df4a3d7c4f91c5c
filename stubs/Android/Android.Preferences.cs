// Stand-in for the Android.Preferences namespace of Mono.Android (not served here): the app's default shared
// preferences, a string key-value store kept as a JSON file in the user's data folder
// (ApplicationData/jalleLio/prefs.json, or the file named by the JALLELIO_PREFS environment variable).
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Newtonsoft.Json;

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        private static readonly Dictionary<string, SharedPreferencesFile> opened = new Dictionary<string, SharedPreferencesFile>();

        internal static string PreferencesPath
        {
            get
            {
                string overridePath = System.Environment.GetEnvironmentVariable("JALLELIO_PREFS");
                if (!string.IsNullOrEmpty(overridePath))
                    return Path.GetFullPath(overridePath);
                return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData, System.Environment.SpecialFolderOption.Create), "jalleLio", "prefs.json");
            }
        }

        /// <summary>The folder that holds the preferences file: the app's data folder on this machine.</summary>
        internal static string DataFolder => Path.GetDirectoryName(PreferencesPath);

        /// <summary>
        /// The context is ignored, and the file comes from PreferencesPath alone. On Android, the
        /// default file is named after the context's package.
        /// </summary>
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
        {
            string path = PreferencesPath;
            lock (opened)
            {
                if (!opened.TryGetValue(path, out SharedPreferencesFile preferences))
                {
                    preferences = new SharedPreferencesFile(path);
                    opened.Add(path, preferences);
                }
                return preferences;
            }
        }

        private sealed class SharedPreferencesFile : Java.Lang.Object, ISharedPreferences
        {
            private readonly string path;
            private readonly Dictionary<string, string> values;

            public SharedPreferencesFile(string path)
            {
                this.path = path;
                values = Load(path);
            }

            public string GetString(string key, string defValue)
            {
                lock (values)
                    return values.TryGetValue(key, out string value) ? value : defValue;
            }

            public ISharedPreferencesEditor Edit() => new Editor(this);

            /// <summary>Applies the edits (a null value removes the key) and writes the file; false when it cannot be written.</summary>
            internal bool Write(Dictionary<string, string> edits)
            {
                lock (values)
                {
                    foreach (KeyValuePair<string, string> edit in edits)
                    {
                        if (edit.Value == null)
                            values.Remove(edit.Key);
                        else
                            values[edit.Key] = edit.Value;
                    }
                    try
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        string temporary = path + ".tmp";
                        File.WriteAllText(temporary, JsonConvert.SerializeObject(values, Formatting.Indented));
                        if (File.Exists(path))
                            File.Replace(temporary, path, null);
                        else
                            File.Move(temporary, path);
                        return true;
                    }
                    catch (IOException)
                    {
                        return false;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        return false;
                    }
                }
            }

            private static Dictionary<string, string> Load(string path)
            {
                try
                {
                    if (File.Exists(path))
                        return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>();
                }
                catch (JsonException)
                {
                    // Like Android with a damaged preferences file: start empty.
                }
                return new Dictionary<string, string>();
            }
        }

        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferencesFile preferences;
            private readonly Dictionary<string, string> edits = new Dictionary<string, string>();

            public Editor(SharedPreferencesFile preferences)
            {
                this.preferences = preferences;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                // As on Android, putting null removes the key.
                edits[key] = value;
                return this;
            }

            public ISharedPreferencesEditor Remove(string key)
            {
                edits[key] = null;
                return this;
            }

            /// <summary>
            /// The edits stay in the editor after writing, so committing again rewrites them.
            /// Android's editor clears its pending edits once committed.
            /// </summary>
            public bool Commit() => preferences.Write(edits);

            /// <summary>
            /// This writes to disk at once, like Commit. On Android, Apply updates memory at once
            /// and writes the file in the background.
            /// </summary>
            public void Apply() => preferences.Write(edits);
        }
    }
}
