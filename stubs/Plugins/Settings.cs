// Stand-in for the Plugin.Settings library: the phone's settings store, kept here in a JSON file
// under the user's local application data folder so that values survive a restart.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue);
        bool AddOrUpdateValue<T>(string key, T value);
        void Clear();
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        /// <summary>
        /// The file the values are kept in; a test points it at its own file.
        /// </summary>
        public static string Archivo { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "ElnoRa", "settings.json");

        public static ISettings Current { get; } = new ArchivoSettings();
    }

    class ArchivoSettings : ISettings
    {
        Dictionary<string, string> Leer() =>
            File.Exists(CrossSettings.Archivo)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(CrossSettings.Archivo))
                : new Dictionary<string, string>();

        void Guardar(Dictionary<string, string> valores)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(CrossSettings.Archivo));
            File.WriteAllText(CrossSettings.Archivo, JsonConvert.SerializeObject(valores));
        }

        public T GetValueOrDefault<T>(string key, T defaultValue) =>
            Leer().TryGetValue(key, out var valor) ? JsonConvert.DeserializeObject<T>(valor) : defaultValue;

        public bool AddOrUpdateValue<T>(string key, T value)
        {
            var valores = Leer();
            valores[key] = JsonConvert.SerializeObject(value);
            Guardar(valores);
            return true;
        }

        public void Clear() => Guardar(new Dictionary<string, string>());
    }
}
