// A plain stand-in for Syncfusion.Licensing.SyncfusionLicenseProvider: it keeps no key and validates nothing.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
