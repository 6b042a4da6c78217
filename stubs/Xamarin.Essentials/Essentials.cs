// Stand-in for Xamarin.Essentials (its served build throws on this platform): Connectivity, Browser and Preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess
        {
            get
            {
                // This stub only ever gives Internet, when any non-loopback interface is up, or
                // None. Xamarin.Essentials can also report Unknown, Local or ConstrainedInternet.
                var up = NetworkInterface.GetAllNetworkInterfaces()
                    .Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
                return up ? NetworkAccess.Internet : NetworkAccess.None;
            }
        }
    }

    public static class Browser
    {
        public static Task<bool> OpenAsync(string uri)
        {
            return OpenAsync(new Uri(uri));
        }

        public static Task<bool> OpenAsync(Uri uri)
        {
            Xamarin.Forms.Device.OpenUri(uri);
            return Task.FromResult(true);
        }
    }

    public static class Preferences
    {
        static string FilePath
        {
            get
            {
                // This stub keeps the values in a JSON file here rather than in the platform's
                // preference store.
                var path = Environment.GetEnvironmentVariable("DALVITRO_PREFERENCES");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DalviTro", "preferences.json");
                return path;
            }
        }

        static Dictionary<string, string> Load(string path)
        {
            if (!File.Exists(path))
                return new Dictionary<string, string>();
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
        }

        public static string Get(string key, string defaultValue)
        {
            return Load(FilePath).TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void Set(string key, string value)
        {
            var path = FilePath;
            var values = Load(path);
            values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonSerializer.Serialize(values));
        }
    }
}
