/*
 * Holds the English-culture flag; a change clears the three enum-string caches so that cached
 * texts are looked up again in the new culture.
 */
namespace Common
{
    public static class ResourceSetting
    {
        private static bool _IsEnCulture = false;
        public static bool IsEnCulture
        {
            get { return _IsEnCulture; }
            set
            {
                if (IsEnCulture == value) return;
                _IsEnCulture = value;
                StringEnumAttribute.ClearCache();
                ResourceStringEnumAttribute.ClearCache();
                DescriptionEnumAttribute.ClearCache();
            }
        }
    }
}
