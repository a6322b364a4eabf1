/*
 * Exercises licence information strings, licence keys and their storage under the current user's
 * registry, using a product name reserved for tests. Keys are built from fixed licensee details
 * and a disk serial, so changing only the serial must change the key. A key made for a disk other
 * than this one must fail the registry check.
 */
using Microsoft.Win32;
using QuariLix.Licence;
using Xunit;

namespace GazeDataExplorer.Tests
{
    public class LicenceTests
    {
        private const string productName = "GazeDataExplorerTests";

        private static ProductLicenceKey key(string diskSN)
        {
            return new ProductLicenceKey("Institute", "Anna Nowak", diskSN, "anna@example.org", productName, "2.5.1", LicenceKeyOperation.Create);
        }

        [Fact]
        public void LicenceInformationStringParsesBack()
        {
            ProductLicenceInformation information = new ProductLicenceInformation("Institute", "Anna Nowak", "WD-123 45", "anna@example.org", productName, "2.5.1", LicenceKeyOperation.Release);
            // The information string must be found between the ---BoD--- and ---EoD--- markers
            // even with other text around them.
            ProductLicenceInformation parsed = ProductLicenceInformation.ParseLicenceDataString("mail text ---BoD---" + information.GenerateLicenceInformationString() + "---EoD--- end");

            Assert.Equal("WD-123 45", parsed.DiskSN);
            // Only the major and minor version come back, so 2.5.1 parses as 2.5.
            Assert.Equal("2.5", parsed.ProductVersion);
            Assert.Equal(information.ToString(), parsed.ToString());
            Assert.Equal(LicenceKeyOperation.Release, parsed.Operation);
            // A string that is not licence data is refused.
            Assert.Throws<System.Exception>(() => ProductLicenceInformation.ParseLicenceDataString("bm90IGEgbGljZW5jZQ=="));
            // An empty first argument and a mail field without an at sign are refused with
            // ArgumentException.
            Assert.Throws<System.ArgumentException>(() => new ProductLicenceInformation("", "Anna", "1", "not an address", productName, "1.0", LicenceKeyOperation.Create));
        }

        [Fact]
        public void KeyIsCheckedAgainstTheLicenceItWasMadeFor()
        {
            ProductLicenceKey licenceKey = key("DISK-1");
            // Keys are uppercase hex digits in groups of five joined by dashes, and the last group
            // may be shorter.
            Assert.Matches("^([0-9A-F]{5}-)+[0-9A-F]{1,5}$", licenceKey.Key);
            // Verification ignores the dashes.
            Assert.True(licenceKey.VerifyKey(licenceKey.Key.Replace("-", "")));
            Assert.True(licenceKey.Verify());
            Assert.False(licenceKey.VerifyKey(key("DISK-2").Key));
        }

        [Fact]
        public void RegistryKeepsTheLicenceAndItsCheckRefusesWhatIsNotValid()
        {
            // Starts from an empty registry entry so that leftovers from earlier runs cannot
            // change the results.
            ProductLicenceInformation.ClearRegistry(productName);
            try
            {
                Assert.Equal(ProductLicenceKey.LicenceKeyVerificationResult.NoKeyFound, ProductLicenceKey.VerifyLicenceKeyFromRegistry(productName));

                // A key made for another disk is a wrong key on this machine.
                ProductLicenceKey otherDisk = key("NOT-THIS-DISK");
                Assert.True(otherDisk.SaveToRegistry());
                ProductLicenceKey loaded = ProductLicenceKey.LoadFromRegistry(productName, "NOT-THIS-DISK");
                Assert.Equal(otherDisk.Key, loaded.Key);
                Assert.Equal("Anna Nowak", loaded.PersonResponsible);
                // The stored key was made for another disk serial, so the check on this machine
                // reports InvalidKey.
                Assert.Equal(ProductLicenceKey.LicenceKeyVerificationResult.InvalidKey, ProductLicenceKey.VerifyLicenceKeyFromRegistry(productName));

                Assert.True(ProductLicenceInformation.ClearRegistry(productName));
                // Clearing removes the product's subkey under HKCU\Software\QuariLix\Licences.
                Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\QuariLix\Licences\" + productName));
            }
            finally
            {
                ProductLicenceInformation.ClearRegistry(productName);
            }
        }
    }
}
