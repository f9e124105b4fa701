/*
 * Compares dotted major.minor.patch versions by turning each into one integer, major*10000 +
 * minor*100 + patch; e.g. "0.9.16" becomes 916. Parts beyond the third are ignored, and the
 * ordering holds while minor and patch stay below 100.
 */
namespace Common
{
    public static class VersionUtility
    {
        public const string CurrentVersion = "0.9.16";
        /// <summary>
        /// Removing the dots gives "0916".
        /// </summary>
        public static string CurrentVersionNumber = CurrentVersion.Replace(".", string.Empty);

        /// <summary>
        /// Returns true when the given version is not newer than CurrentVersion; unparseable input,
        /// including null or fewer than three parts, also yields true.
        /// </summary>
        public static bool IsLatestVersion(string latestVersion)
        {
            try
            {
                string[] strArrays = latestVersion.Split('.');
                int latestValue = int.Parse(strArrays[0]) * 10000 + int.Parse(strArrays[1]) * 100 + int.Parse(strArrays[2]);
                strArrays = CurrentVersion.Split('.');
                int currentVersion = int.Parse(strArrays[0]) * 10000 + int.Parse(strArrays[1]) * 100 + int.Parse(strArrays[2]);
                return latestValue <= currentVersion;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Returns true when target is at least source, e.g. "0.10.0" (1000) against "0.9.16"
        /// (916); empty or unparseable input yields false.
        /// </summary>
        public static bool Compare(string targetVersion, string sourceVersion)
        {
            try
            {
                if (string.IsNullOrEmpty(targetVersion) || string.IsNullOrEmpty(sourceVersion))
                    return false;
                string[] strArrays = targetVersion.Split('.');
                int left = int.Parse(strArrays[0]) * 10000 + int.Parse(strArrays[1]) * 100 + int.Parse(strArrays[2]);
                strArrays = sourceVersion.Split('.');
                int right = int.Parse(strArrays[0]) * 10000 + int.Parse(strArrays[1]) * 100 + int.Parse(strArrays[2]);
                return left >= right;
            }
            catch
            {
                return false;
            }
        }
    }
}
