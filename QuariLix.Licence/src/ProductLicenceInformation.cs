using System;
using System.Linq;
using System.Text;
using Microsoft.Win32;

namespace QuariLix.Licence
{
    /// <summary>
    /// Represents a single product licence
    /// </summary>
    public class ProductLicenceInformation
    {
        /// <summary>
        /// The character that is used to separate licence information components. Must not occur in any
        /// licence information string component.
        /// </summary>
        private const char separatorChar = ';';

        private const bool addNewLine = false;
        private const bool szyfrowanie = true;

        /// <summary>
        /// Is e-mail address valid
        /// </summary>
        /// <param name="emailAddress"></param>
        /// <returns></returns>
        private static bool isValidEmailAddress(string emailAddress)
        {
            return LicenceUtils.IsValidEmailAddress(emailAddress);
        }

        //Remove all version changes besides major and minor
        private static string prepareVersionString(string version)
        {
            version = version.Trim();
            string[] versionSplit = version.Split(new char[] { '.' });
            if (versionSplit.Length >= 2)
                return (versionSplit[0] + '.' + versionSplit[1]);
            else
                return version;
        }

        private string institutionName = null;

        /// <summary>
        /// The name of the institution that owns the product this licences applies to.
        /// Field is optional (empty string must be accepted).
        /// It must not contain the ';' character.
        /// </summary>
        public string InstitutionName
        {
            get { return institutionName; }
            private set { institutionName = value; }
        }

        private string personResponsible = null;

        /// <summary>
        /// The name of the person responsible for managing the program's licences in the institution.
        /// It must not contain the ';' character.
        /// </summary>
        public string PersonResponsible
        {
            get { return personResponsible; }
            private set { personResponsible = value; }
        }

        private string diskSN = null;

        /// <summary>
        /// Serial number of the computer's local disk.
        /// It must not contain the ';' character.
        /// </summary>
        public string DiskSN
        {
            get { return diskSN; }
            private set { diskSN = value; }
        }

        private string email = null;

        /// <summary>
        /// The e-mail address that users of this licence can contact if support is required.
        /// </summary>
        public string Email
        {
            get { return email; }
            private set { email = value; }
        }

        private string productName = null;

        /// <summary>
        /// The name of the product the licence applies to.
        /// It must not contain the ';' character.
        /// </summary>
        public string ProductName
        {
            get { return productName; }
            private set { productName = value; }
        }

        private string productVersion = null;

        /// <summary>
        /// A new licence is required each time the product version changes. Only the major and minor
        /// product version is used (other changes are discarded).
        /// It must not contain the ';' character.
        /// </summary>
        public string ProductVersion
        {
            get { return productVersion; }
            private set { productVersion = value; }
        }

        private LicenceKeyOperation operation;
        /// <summary>
        /// Create and release the licence
        /// </summary>
        public LicenceKeyOperation Operation
        {
            get { return operation; }
            private set { operation = value; }
        }

        public override string ToString()
        {
            return ProductName + " " + ProductVersion + " (" + Email + ")";
        }

        /// <summary>
        /// Creates a ProductLicenceInformation object.
        /// </summary>
        /// <param name="institutionName">See documentation for <see cref="QuariLix.Licence.ProductLicenceInformation.InstitutionName"/>.</param>
        /// <param name="personResponsible">See documentation for <see cref="QuariLix.Licence.ProductLicenceInformation.PersonResponsible"/>.</param>
        /// <param name="diskSN">See documentation for <see cref="QuariLix.Licence.ProductLicenceInformation.DiskSN"/>.</param>
        /// <param name="email">See documentation for <see cref="QuariLix.Licence.ProductLicenceInformation.Email"/>.</param>
        /// <param name="productName">See documentation for <see cref="QuariLix.Licence.ProductLicenceInformation.ProductName"/>.</param>
        /// <param name="productVersion">See documentation for <see cref="QuariLix.Licence.ProductLicenceInformation.ProductVersion"/>.</param>
        /// <param name="operation">See documentation for <see cref="QuariLix.Licence.ProductLicenceInformation.Operation"/>.</param>
        public ProductLicenceInformation(string institutionName, string personResponsible, string diskSN, string email,
            string productName, string productVersion, LicenceKeyOperation operation)
        {
            this.InstitutionName = institutionName.Trim();
            this.PersonResponsible = personResponsible.Trim();
            this.DiskSN = diskSN.Trim().Replace(separatorChar, '#');
            this.Email = email.Trim();
            this.ProductName = productName.Trim().Replace(separatorChar, '#');
            this.ProductVersion = prepareVersionString(productVersion).Replace(separatorChar, '#');
            this.Operation = operation;

            if (String.IsNullOrEmpty(PersonResponsible)) throw new ArgumentException(
                "Name of person responsible for managing program licence must be provided");
            if (String.IsNullOrEmpty(Email)) throw new ArgumentException("E-mail address must be provided");
            if (String.IsNullOrEmpty(ProductName)) throw new ArgumentException("Product name must be provided");
            if (String.IsNullOrEmpty(ProductVersion)) throw new ArgumentException("Product version must be provided");
            if (!isValidEmailAddress(Email)) throw new ArgumentException("E-mail address is not valid");
        }

        private string blendDiskSN()
        {
            Random rand = new Random();
            Func<char> nextRandChar = () =>
            {
                //we don't want it to be equal to separator character
                char result = (char)rand.Next('A', 'Z');
                if (result == separatorChar) result = '#';
                return result;
            };

            StringBuilder result1 = new StringBuilder();
            for (int i = 0; i < 12; i++) result1.Append(nextRandChar());

            for (int i = DiskSN.Length - 1; i >= 0; i--)
            {
                result1.Append(DiskSN[i]);
                result1.Append(nextRandChar());
                result1.Append(nextRandChar());
            }

            for (int i = 0; i < 23; i++) result1.Append(nextRandChar());

            return result1.ToString();
        }

        private static string recoverDiskSN(string blendedDiskSN)
        {
            int length = blendedDiskSN.Length;
            string modifiedDiskSN = blendedDiskSN.Substring(12, length - 23 - 12);
            length = modifiedDiskSN.Length;
            if (length % 3 != 0) throw new System.Exception("Error #72");
            StringBuilder result = new StringBuilder();
            for (int i = length - 1 - 2; i >= 0; i = i - 3) result.Append(modifiedDiskSN[i]);
            return result.ToString();
        }

        /// <summary>
        /// Creates a licence information string.
        /// </summary>
        public string GenerateLicenceInformationString()
        {
            try
            {
                StringBuilder result = new StringBuilder();

                string sep = separatorChar.ToString();
                result.Append(InstitutionName.Replace(separatorChar, '#') + sep);
                result.Append(PersonResponsible.Replace(separatorChar, '#') + sep);
                result.Append(blendDiskSN() + sep);
                result.Append(Email + sep);
                result.Append(ProductName.Replace(separatorChar, '#') + sep);
                result.Append(ProductVersion.Replace(separatorChar, '#') + sep);
                result.Append(Operation.ToString());
                if (szyfrowanie) result = new StringBuilder(new Cipher("<licence-cipher-password>").EncryptString(result.ToString()));

                return result.ToString();
            }
            catch
            {
                throw new System.Exception("Error while creating licence information string");
            }
        }

        /// <summary>
        /// Parses a licence information string.
        /// </summary>
        public static ProductLicenceInformation ParseLicenceDataString(string licenceInformationString)
        {
            try
            {
                //if email attachment was sent in HTML format
                if (licenceInformationString.Contains("---BoD---") && licenceInformationString.Contains("---EoD---"))
                {
                    string beg = "---BoD---";
                    string end = "---EoD---";
                    int indexBeg = licenceInformationString.LastIndexOf(beg) + beg.Length;
                    int indexEnd = licenceInformationString.LastIndexOf(end);
                    licenceInformationString = licenceInformationString.Substring(indexBeg, indexEnd - indexBeg);
                }

                licenceInformationString = licenceInformationString.Replace("\r\n", "");
                if (szyfrowanie) licenceInformationString = new Cipher("<licence-cipher-password>").DecryptString(licenceInformationString);

                string[] components = licenceInformationString.Split(new char[] { separatorChar });
                if (components.Length != 7) //6 components + operation
                    throw new System.ArgumentException("Wrong licence information string format");

                string institutionName = components[0];
                string personResponsible = components[1];
                string diskSN = recoverDiskSN(components[2]);
                string email = components[3];
                string productName = components[4];
                string productVersion = components[5];
                LicenceKeyOperation operation = (LicenceKeyOperation)Enum.Parse(typeof(LicenceKeyOperation), components[6]);

                return new ProductLicenceInformation(institutionName, personResponsible, diskSN, email,
                    productName, productVersion, operation);
            }
            catch
            {
                throw new System.Exception("Error while parsing licence information string");
            }
        }

        protected static string registryKeyName(string productName)
        {
            return @"Software\QuariLix\Licences\" + productName;
        }

        public static bool ClearRegistry(string productName)
        {
            string registryKeyName = ProductLicenceInformation.registryKeyName("");
            var registryKey = Registry.CurrentUser.OpenSubKey(registryKeyName, true);
            if (registryKey == null) return true;

            var subKeyNames = registryKey.GetSubKeyNames();
            // Registry key names ignore case, and Mono's registry keeps them in lower case.
            if (!subKeyNames.Contains(productName, StringComparer.OrdinalIgnoreCase)) return false;

            registryKey.DeleteSubKeyTree(productName);
            return registryKey.OpenSubKey(productName) == null;
        }

        /// <summary>
        /// Save licence information to Windows Registry
        /// </summary>
        public bool SaveToRegistry()
        {
            try
            {
                string registryKeyName = ProductLicenceInformation.registryKeyName(ProductName);
                var byteslicenceKey = Registry.CurrentUser.OpenSubKey(registryKeyName, true);
                if (byteslicenceKey == null) byteslicenceKey = Registry.CurrentUser.CreateSubKey(registryKeyName);
                byteslicenceKey.SetValue("InstitutionName", InstitutionName);
                byteslicenceKey.SetValue("PersonResponsible", PersonResponsible);
                byteslicenceKey.SetValue("Email", Email);
                byteslicenceKey.SetValue("ProductName", ProductName);
                byteslicenceKey.SetValue("ProductVersion", ProductVersion);
                byteslicenceKey.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Load licence information from Windows Registry
        /// </summary>
        public static ProductLicenceInformation LoadFromRegistry(string productName, string diskSN)
        {
            if (String.IsNullOrWhiteSpace(productName))
                throw new ArgumentException("Product name is empty");

            //Read from Registry
            string registryKeyName = ProductLicenceInformation.registryKeyName(productName);
            RegistryKey byteslicenceKey = Registry.CurrentUser.OpenSubKey(registryKeyName, false);
            if (byteslicenceKey == null) return null;
            string institutionName = (string)byteslicenceKey.GetValue("InstitutionName");
            string personResponsible = (string)byteslicenceKey.GetValue("PersonResponsible");
            string email = (string)byteslicenceKey.GetValue("Email");
            string productNameRead = (string)byteslicenceKey.GetValue("ProductName");
            string productVersion = (string)byteslicenceKey.GetValue("ProductVersion");
            byteslicenceKey.Close();

            if (!productName.Equals(productNameRead))
                throw new ArgumentException("Inconsistent product name");

            return new ProductLicenceInformation(institutionName, personResponsible, diskSN, email, productName,
                productVersion, LicenceKeyOperation.Create);
        }
    }
}
