// Stand-in for Syncfusion.Licensing.SyncfusionLicenseProvider: keeps the registered licence key; nothing here checks it.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static string LicenseKey { get; private set; }

        public static void RegisterLicense(string licenseKey)
        {
            LicenseKey = licenseKey;
        }
    }
}
