// Stand-in for the WMI classes of System.Management, which Mono does not implement. It answers
// the one query the licence library makes, "SELECT * FROM Win32_PhysicalMedia", by listing the
// machine's physical disks from /sys/block (those backed by a device) with the serial number the
// kernel reports for each, or null where none can be read.
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private const string sysBlockFolder = "/sys/block";
        private readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            if (query.IndexOf("Win32_PhysicalMedia", StringComparison.OrdinalIgnoreCase) < 0)
                throw new NotSupportedException("Only Win32_PhysicalMedia can be queried: " + query);

            List<ManagementObject> disks = new List<ManagementObject>();
            if (Directory.Exists(sysBlockFolder))
            {
                string[] devices = Directory.GetFileSystemEntries(sysBlockFolder);
                Array.Sort(devices, StringComparer.Ordinal);
                foreach (string device in devices)
                {
                    if (!Directory.Exists(Path.Combine(device, "device")))
                        continue;
                    ManagementObject disk = new ManagementObject();
                    disk.Properties["Tag"] = "/dev/" + Path.GetFileName(device);
                    disk.Properties["SerialNumber"] = readSerialNumber(device);
                    disks.Add(disk);
                }
            }
            return new ManagementObjectCollection(disks);
        }

        private static string readSerialNumber(string device)
        {
            foreach (string file in new[] { Path.Combine(device, "serial"), Path.Combine(device, "device", "serial") })
            {
                try
                {
                    string serial = File.ReadAllText(file).Trim();
                    if (serial.Length > 0)
                        return serial;
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
            return null;
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public int Count { get { return objects.Count; } }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

        /// <summary>
        /// The value of the named property, or null when the object has none.
        /// </summary>
        public object this[string propertyName]
        {
            get
            {
                object value;
                return Properties.TryGetValue(propertyName, out value) ? value : null;
            }
        }
    }
}
