// Stand-in for the BepInEx loader's API, R2API's network attribute and HarmonyX's UnpatchSelf.
using System;
using System.IO;
using System.Linq;

namespace BepInEx
{
    public sealed class BepInPlugin : Attribute
    {
        public BepInPlugin(string guid, string name, string version) { GUID = guid; }
        public string GUID { get; }
    }

    public sealed class BepInDependency : Attribute { public BepInDependency(string guid) { } }

    public abstract class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
        public Configuration.ConfigFile Config { get; }
        public Logging.ManualLogSource Logger { get; } = new Logging.ManualLogSource();

        protected BaseUnityPlugin()
        {
            var guid = ((BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin))).GUID;
            Config = new Configuration.ConfigFile("BepInEx/config/" + guid + ".cfg");
        }
    }
}

namespace BepInEx.Logging
{
    public sealed class ManualLogSource
    {
        public void LogInfo(object data) => Console.WriteLine(data);
        public void LogError(object data) => Console.Error.WriteLine(data);
    }
}

namespace BepInEx.Configuration
{
    public sealed class ConfigFile
    {
        private readonly string path;

        public ConfigFile(string path) { this.path = path; }

        // The value of the file's "Key = value" line, else the default.
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            // Unlike BepInEx, this stub only reads the file, ignores the section and description,
            // and takes the first matching key from any section; BepInEx matches the key within
            // its section and writes new settings to the file.
            var pair = !File.Exists(path) ? null : File.ReadLines(path).Select(l => l.Split('=', 2))
                .FirstOrDefault(p => p.Length == 2 && p[0].Trim() == key);
            return new ConfigEntry<T> { Value = pair == null ? defaultValue : (T)Convert.ChangeType(pair[1].Trim(), typeof(T)) };
        }
    }

    public sealed class ConfigEntry<T> { public T Value { get; set; } }
}

namespace R2API.Utils
{
    public enum CompatibilityLevel { NoNeedForSync }
    public enum VersionStrictness { DifferentModVersionsAreOk }

    public sealed class NetworkCompatibility : Attribute
    {
        public NetworkCompatibility(CompatibilityLevel level, VersionStrictness strictness) { }
    }
}

namespace HarmonyLib
{
    public static class HarmonyExtensions
    {
        public static void UnpatchSelf(this Harmony harmony) => harmony.UnpatchAll(harmony.Id);
    }
}
