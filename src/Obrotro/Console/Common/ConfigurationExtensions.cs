/*
 * Typed readers for appSettings entries in a Configuration object, each falling back to the
 * caller's default when the key is absent or its text doesn't parse.
 */
using System;
using System.Configuration;
using System.Linq;

namespace Obrotro.Console.Common
{
    public static class ConfigurationExtensions
    {
        public static string GetAppSetting(this Configuration appConfig, string key, string defaultValue)
        {
            // Keys match ordinally, so case matters, and the first matching element wins.
            var setting = appConfig.AppSettings.Settings.OfType<KeyValueConfigurationElement>()
                                                        .FirstOrDefault(x => string.Equals(x.Key, key, StringComparison.Ordinal));
            if (setting == null)
            {
                return defaultValue;
            }

            return setting.Value;
        }

        /// <summary>
        /// Accepts "true" or "false" in any case, then any integer: "0" gives false, "1" or "-3"
        /// give true, and text such as "yes" returns the default.
        /// </summary>
        public static bool GetBooleanAppSetting(this Configuration appConfig, string key, bool defaultValue)
        {
            var setting = appConfig.GetAppSetting(key, null);
            if (setting == null) return defaultValue;

            bool val;
            if (bool.TryParse(setting, out val))
            {
                return val;
            }

            int num;
            if (int.TryParse(setting, out num))
            {
                return num != 0;
            }

            return defaultValue;
        }

        public static int GetIntegerAppSetting(this Configuration appConfig, string key, int defaultValue)
        {
            var setting = appConfig.GetAppSetting(key, null);
            if (setting == null) return defaultValue;

            int val;
            if (int.TryParse(setting, out val))
            {
                return val;
            }

            return defaultValue;
        }

        public static TEnum GetEnumAppSetting<TEnum>(this Configuration appConfig, string key, TEnum defaultValue)
        {
            var setting = appConfig.GetAppSetting(key, null);
            if (setting == null) return defaultValue;

            try
            {
                // Matching ignores case; Enum.Parse also accepts numeric text and comma-separated
                // names, and the ArgumentException it throws on anything else maps to the default.
                return (TEnum)Enum.Parse(typeof(TEnum), setting, true);
            }
            catch (ArgumentException)
            {
                return defaultValue;
            }
        }
    }
}
