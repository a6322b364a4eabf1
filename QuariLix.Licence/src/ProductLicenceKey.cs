using System;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using System.Security.Cryptography;

namespace QuariLix.Licence
{
    /// <summary>
    /// Represents a single product licence key
    /// </summary>
    public class ProductLicenceKey : ProductLicenceInformation
    {
        /// <summary>
        /// Hex SHA-1 of the salts plus DiskSN, Email, ProductName, ProductVersion and the Operation
        /// name, joined by ';'. InstitutionName and PersonResponsible are not hashed, so changing
        /// them keeps the key valid. The result is 40 uppercase hex characters.
        /// </summary>
        private string createLicenceKey()
        {
            //salting
            string salt1 = "<licence-key-salt>";
            string salt2 = "M" + 'e' + 'l' + 'O' + "n";
            salt2.Insert(4, salt2[3].ToString());

            string saltClear = salt1 + salt2 + DiskSN + ";" + Email + ";" + ProductName + ";" + ProductVersion + ";" + Operation.ToString();

            //hashing
            StringBuilder sb;
            using (var sha1 = System.Security.Cryptography.SHA1.Create())
            {
                byte[] bytesSalted = sha1.ComputeHash(Encoding.UTF8.GetBytes(saltClear));

                sb = new StringBuilder(bytesSalted.Length * 2);
                foreach (byte b in bytesSalted) sb.Append(b.ToString("X2"));
            }

            return sb.ToString();
        }

        private string key;

        /// <summary>
        /// Product license key.
        /// </summary>
        public string Key
        {
            get { return key; }
            private set { key = value; }
        }

        /// <summary>
        /// Creates a ProductLicenceKey object.
        /// </summary>
        /// <param name="institutionName">See documentation for <see cref="QuariLix.Licence.ProductLicenceInformation.InstitutionName"/>.</param>
        /// <param name="personResponsible">See documentation for <see cref="QuariLix.Licence.ProductLicenceInformation.PersonResponsible"/>.</param>
        /// <param name="diskSN">See documentation for <see cref="QuariLix.Licence.ProductLicenceInformation.DiskSN"/>.</param>
        /// <param name="email">See documentation for <see cref="QuariLix.Licence.ProductLicenceInformation.Email"/>.</param>
        /// <param name="productName">See documentation for <see cref="QuariLix.Licence.ProductLicenceInformation.ProductName"/>.</param>
        /// <param name="productVersion">See documentation for <see cref="QuariLix.Licence.ProductLicenceInformation.ProductVersion"/>.</param>
        /// <param name="operation">See documentation for <see cref="QuariLix.Licence.ProductLicenceInformation.Operation"/>.</param>
        /// <param name="createKey">Whether to create licence key or not (such behaviour is necessary during object's descendants instantation).</param>
        public ProductLicenceKey(string institutionName, string personResponsible, string diskSN, string email,
            string productName, string productVersion, LicenceKeyOperation operation, bool createKey = true)
            : base(institutionName, personResponsible, diskSN, email, productName, productVersion, operation)
        {
            // Without createKey, Key stays null until it is set, and VerifyKey then throws.
            if (createKey)
            {
                string raw = createLicenceKey();
                StringBuilder result = new StringBuilder(raw);
                // Inserts a dash after every 5 characters, counting the growing length: 40 hex
                // characters become 8 groups of 5 with 7 dashes, 47 in all.
                for (int i = 5; i < result.Length; i = i + 6)
                {
                    result.Insert(i, '-');
                }

                Key = result.ToString();
            }
        }

        /// <summary>
        /// Creates a ProductLicenceKey object.
        /// </summary>
        /// <param name="information">Source object to create new licence from.</param>
        public ProductLicenceKey(ProductLicenceInformation information, bool createKey = true)
            : this(information.InstitutionName, information.PersonResponsible, information.DiskSN, information.Email,
            information.ProductName, information.ProductVersion, information.Operation, createKey)
        { }

        /// <summary>
        /// Verifies whether a given licence key is correct.
        /// </summary>
        /// <param name="keyToVerify">Licence key to verify.</param>
        /// <returns>True if the key is correct, otherwise false</returns>
        public bool VerifyKey(string keyToVerify)
        {
            // Dashes are ignored on both sides, so grouping does not matter; the rest compares
            // ordinally and case-sensitively, and a null argument throws.
            string strippedKeyToVerify = keyToVerify.Replace("-", "");
            string strippedKey = Key.Replace("-", "");
            return strippedKeyToVerify.Equals(strippedKey);
        }

        /// <summary>
        /// Verifies whether the licence key is correct.
        /// </summary>
        /// <returns>True if the key is correct, otherwise false</returns>
        public bool Verify()
        {
            // Recomputes the key from the current fields, so a stored key fails once the disk
            // serial, email, product or operation differs.
            var key = createLicenceKey();
            return this.VerifyKey(key);
        }

        /// <summary>
        /// Saves the license key to Windows Registry.
        /// </summary>
        public bool SaveKeyToRegistry()
        {
            try
            {
                string registryKeyName = ProductLicenceInformation.registryKeyName(ProductName);
                // Opened writable under HKEY_CURRENT_USER, or created when absent; any failure
                // yields false.
                var byteslicenceKey = Registry.CurrentUser.OpenSubKey(registryKeyName, true);
                if (byteslicenceKey == null) byteslicenceKey = Registry.CurrentUser.CreateSubKey(registryKeyName);
                byteslicenceKey.SetValue("LicenceKey", this.Key);
                byteslicenceKey.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public new bool SaveToRegistry()
        {
            // Hides rather than overrides: through a ProductLicenceInformation reference only the
            // base save runs. && writes the key only after the base save succeeds.
            return base.SaveToRegistry() && this.SaveKeyToRegistry();
        }

        /// <summary>
        /// Load key from Windows Registry
        /// </summary>
        public static string LoadKeyFromRegistry(string productName)
        {
            try
            {
                string registryKeyName = ProductLicenceInformation.registryKeyName(productName);
                RegistryKey byteslicenceKey = Registry.CurrentUser.OpenSubKey(registryKeyName, false);
                if (byteslicenceKey == null) return null;
                // A missing value gives null; a non-string value throws and is reported as null.
                string key = (string)byteslicenceKey.GetValue("LicenceKey");
                byteslicenceKey.Close();
                return key;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Load licence from Windows Registry
        /// </summary>
        public new static ProductLicenceKey LoadFromRegistry(string productName, string diskSN)
        {
            try
            {
                ProductLicenceInformation info = ProductLicenceInformation.LoadFromRegistry(productName, diskSN);
                if (info == null) return null;
                string key = ProductLicenceKey.LoadKeyFromRegistry(productName);
                if (key == null) return null;

                // createKey is false so the stored key is kept rather than one computed from the
                // loaded fields; Verify then compares the two.
                return new ProductLicenceKey(info, false) { Key = key };
            }
            catch
            {
                return null;
            }
        }

        public enum LicenceKeyVerificationResult { Error, NoKeyFound, ValidKey, InvalidKey }
        /// <summary>
        /// Load licence from Windows Registry and verify the key
        /// </summary>
        public static LicenceKeyVerificationResult VerifyLicenceKeyFromRegistry(string productName)
        {
            try
            {
                // Any failure inside LoadFromRegistry returns null and maps to NoKeyFound; Error
                // comes from reading the disk serial or from Verify.
                string diskSN = LicenceUtils.GetFirstLocalDiskSN();
                var l = LoadFromRegistry(productName, diskSN);
                if (l == null) return LicenceKeyVerificationResult.NoKeyFound;
                if (!l.Verify()) return LicenceKeyVerificationResult.InvalidKey;
                return LicenceKeyVerificationResult.ValidKey;
            }
            catch
            {
                return LicenceKeyVerificationResult.Error;
            }
        }
    }
}
