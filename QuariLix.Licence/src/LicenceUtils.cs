/*
 * Licence helpers. One checks an e-mail address by trying to parse it with MailAddress. The others
 * read disk serial numbers through the WMI class Win32_PhysicalMedia.
 */
using System;
using System.Net.Mail;
using System.Management;

namespace QuariLix.Licence
{
    public static class LicenceUtils
    {
        /// <summary>
        /// Is e-mail address valid
        /// </summary>
        public static bool IsValidEmailAddress(string emailAddress)
        {
            try
            {
                MailAddress address = new MailAddress(emailAddress);
                return true;
            }
            catch (FormatException) { return false; }
        }

        /// <summary>
        /// Gets all local disks serial numbers.
        /// </summary>
        public static string[] GetLocalDisksSN()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
            ManagementObjectCollection objectCollection = searcher.Get();

            string[] result = new string[objectCollection.Count];
            int i = 0;
            foreach (ManagementObject o in objectCollection)
            {
                // A missing serial is stored as "None", so the array keeps one entry per media
                // object.
                if (o["SerialNumber"] == null) result[i] = "None"; else result[i] = o["SerialNumber"].ToString();
                i++;
            }
            return result;
        }

        public static string GetFirstLocalDiskSN()
        {
            // Takes the first media object in query order. If the query finds none, indexing
            // throws IndexOutOfRangeException.
            return GetLocalDisksSN()[0].Trim();
        }
    }
}
