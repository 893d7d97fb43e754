/*
 * Keeps app settings that persist across launches in the Plugin.Settings store. Each property
 * reads its value through CrossSettings.Current with a fixed key and a typed default, and writes
 * it back with AddOrUpdateValue. Values are saved as soon as they are set, with no caching, so
 * every get goes back to the store. Among other things, BaseService reads GymServiceRestSettings
 * to find the address it calls.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace ElnoRa.App.Helpers
{
    /// <summary>
    /// This is the Settings static class that can be used in your Core solution or in any
    /// of your client applications. All settings are laid out the same exact way with getters
    /// and setters. 
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Every access goes back to CrossSettings.Current, so no store instance is held by this
        /// class.
        /// </summary>
        static ISettings AppSettings
        {
            get
            {
                return CrossSettings.Current;
            }
        }

        #region Setting Constants

        /// <summary>
        /// Each key string identifies one stored value, so renaming a key leaves values saved under
        /// the old name unreadable.
        /// </summary>
        const string SettingsKey = "settings_key";
        static readonly string SettingsDefault = string.Empty;

        const string tipoDocumentoSettingsKey = "tipoDocumentoSettings_key";
        /// <summary>
        /// The int defaults are 0 and the string defaults are empty, which is what a getter returns
        /// before anything was saved.
        /// </summary>
        static readonly int tipoDocumentoSettingsDefault = 0;

        const string numeroDocumentoSettingsKey = "numeroDocumentoSettings_key";
        static readonly string numeroDocumentoSettingsDefault = "";

        const string idNotifySettingsKey = "idNotifySettings_key";
        static readonly int idNotifySettingsDefault = 0;

        const string ClienteIdSettingsKey = "clienteIdSettings_key";
        static readonly string ClienteIdSettingsDefault = string.Empty;

        const string fullNameSettingsKey = "fullNameSettings_key";
        static readonly string fullNameSettingsDefault = "";

        const string gymServiceRestSettingsKey = "gymServiceRestSettings_key";
        static readonly string gymServiceRestSettingsDefault = "";

        const string jsonGymSettingsKey = "jsonGymSettings_key";
        static readonly string jsonGymSettingsDefault = "";

        const string nombreGymSettingsKey = "nombreGymSettings_key";
        static readonly string nombreGymSettingsDefault = "";

        const string listaGymsSettingsKey = "listaGymsSettings_key";
        /// <summary>
        /// The shared address the gym list is fetched from.
        /// </summary>
        static readonly string listaGymsSettingsDefault = "https://api.fitnessclubs.example/";



        #endregion

        /// <summary>
        /// GeneralSettings uses its own generic key and is separate from the named properties
        /// below.
        /// </summary>
        public static string GeneralSettings
        {
            get
            {
                return AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(SettingsKey, value);
            }
        }

        /// <summary>
        /// The overload of GetValueOrDefault and AddOrUpdateValue is chosen by the default's type,
        /// so this value is stored as an int.
        /// </summary>
        public static int TipoDocumentoSettings
        {
            get => AppSettings.GetValueOrDefault(tipoDocumentoSettingsKey, tipoDocumentoSettingsDefault);
            set => AppSettings.AddOrUpdateValue(tipoDocumentoSettingsKey, value);
        }

        public static string NumeroDocumentoSettings
        {
            get => AppSettings.GetValueOrDefault(numeroDocumentoSettingsKey, numeroDocumentoSettingsDefault);
            set => AppSettings.AddOrUpdateValue(numeroDocumentoSettingsKey, value);
        }

        public static int IdNotifySettings
        {
            get => AppSettings.GetValueOrDefault(idNotifySettingsKey, idNotifySettingsDefault);
            set => AppSettings.AddOrUpdateValue(idNotifySettingsKey, value);
        }



        /// <summary>
        /// The client identifier is kept as a string, not a Guid, so callers must parse it
        /// themselves.
        /// </summary>
        public static string ClienteIdSettings
        {
            get => AppSettings.GetValueOrDefault(ClienteIdSettingsKey, ClienteIdSettingsDefault);
            set => AppSettings.AddOrUpdateValue(ClienteIdSettingsKey, value);
        }

        public static string FullNameSettings
        {
            get => AppSettings.GetValueOrDefault(fullNameSettingsKey, fullNameSettingsDefault);
            set => AppSettings.AddOrUpdateValue(fullNameSettingsKey, value);
        }


        /// <summary>
        /// BaseService copies this value into its shared base address each time a BaseService is
        /// constructed.
        /// </summary>
        public static string GymServiceRestSettings
        {
            get => AppSettings.GetValueOrDefault(gymServiceRestSettingsKey, gymServiceRestSettingsDefault);
            set => AppSettings.AddOrUpdateValue(gymServiceRestSettingsKey, value);
        }

        public static string JsonGymSettings
        {
            get => AppSettings.GetValueOrDefault(jsonGymSettingsKey, jsonGymSettingsDefault);
            set => AppSettings.AddOrUpdateValue(jsonGymSettingsKey, value);
        }
        public static string NombreGymSettings
        {
            get => AppSettings.GetValueOrDefault(nombreGymSettingsKey, nombreGymSettingsDefault);
            set => AppSettings.AddOrUpdateValue(nombreGymSettingsKey, value);
        }

        /// <summary>
        /// Unlike the other strings, this one falls back to a preset address when nothing has been
        /// saved.
        /// </summary>
        public static string ListaGymsSettings
        {
            get => AppSettings.GetValueOrDefault(listaGymsSettingsKey, listaGymsSettingsDefault);
            set => AppSettings.AddOrUpdateValue(listaGymsSettingsKey, value);
        }

        /// <summary>
        /// This clears the whole settings store of the plugin, not only the keys declared above, so
        /// every getter returns its default again afterwards.
        /// </summary>
        public static void Clear()
        {
            CrossSettings.Current.Clear();
        }
    }
}
