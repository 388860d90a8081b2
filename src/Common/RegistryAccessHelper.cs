using System;
using Microsoft.Win32;

namespace Fentetia.Pcee.Common
{
    public static class RegistryAccessHelper
    {
        private const String AppKeyName = @"SOFTWARE\Fentetia\PCEE";

        /// <summary>
        /// Reads the named value from the program's key, or gives the default when the key or the
        /// value is missing.
        /// </summary>
        public static T GetAppKeyValue<T>(String name, T defaultValue)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(AppKeyName))
            {
                var value = key == null ? null : key.GetValue(name);
                return value == null ? defaultValue : (T)value;
            }
        }
    }
}
