// STAND-IN for System.Management (Windows Management Instrumentation), which Mono lacks.
// Only what SlpRtComm's GetDevicePropertyString calls. It answers
//   Select * from Win32_PnPEntity Where PNPDeviceID = '<enumerator>\\<device>\\<instance>'
// (a WQL string: a backslash takes the next character as it is)
// from the stand-in printer's configuration (SLPRTAPI_CONFIG, else SlpRtApi.conf beside this
// assembly): the device is there when a configured port is named by its device path
// \\?\<enumerator>#<device>#<instance>#{interface class}. Its HardwareID is a string array, as in
// WMI; an unknown device gives an empty collection.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            const string Prefix = "PNPDeviceID = '";
            int start = query.IndexOf(Prefix, StringComparison.OrdinalIgnoreCase);
            // Only this single Win32_PnPEntity query form is answered; any other query throws
            // ArgumentException here, where WMI would run it.
            if (!query.StartsWith("Select * from Win32_PnPEntity ", StringComparison.OrdinalIgnoreCase) || start < 0 || !query.EndsWith("'"))
            {
                throw new ArgumentException("Invalid query: " + query);
            }
            start += Prefix.Length;
            string deviceId = Text.RegularExpressions.Regex.Replace(query.Substring(start, query.Length - 1 - start), @"\\(.)", "$1");

            var found = new List<ManagementObject>();
            string[] id = deviceId.Split('\\');
            if (id.Length == 3 && ConfiguredPorts().Any(port => port.StartsWith(@"\\?\" + string.Join("#", id) + "#", StringComparison.OrdinalIgnoreCase)))
            {
                found.Add(new ManagementObject(new[] { id[0] + "\\" + id[1] }));
            }
            return new ManagementObjectCollection(found);
        }

        // The port names of the stand-in printer's configuration ("port NAME KIND" lines)
        private static IEnumerable<string> ConfiguredPorts()
        {
            string path = Environment.GetEnvironmentVariable("SLPRTAPI_CONFIG");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(Path.GetDirectoryName(typeof(ManagementObjectSearcher).Assembly.Location), "SlpRtApi.conf");
            }
            if (!File.Exists(path))
            {
                return Enumerable.Empty<string>();
            }
            return File.ReadAllLines(path)
                .Select(line => line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                .Where(words => words.Length > 1 && words[0] == "port")
                .Select(words => words[1]);
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : IDisposable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator<ManagementObject> GetEnumerator()
        {
            return objects.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObject : IDisposable
    {
        private readonly string[] hardwareId;

        internal ManagementObject(string[] hardwareId)
        {
            this.hardwareId = hardwareId;
        }

        // Win32_PnPEntity's properties: only HardwareID is asked for
        public object this[string propertyName]
        {
            get
            {
                // An unknown property throws ArgumentException here, whereas System.Management
                // throws ManagementException.
                if (propertyName != "HardwareID")
                {
                    throw new ArgumentException("Not found: " + propertyName);
                }
                return hardwareId;
            }
        }

        public void Dispose()
        {
        }
    }
}
