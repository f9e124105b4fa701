/*
 * Marks enum fields with a description text and reads it back through the generic
 * StringEnumAttribute lookup, keeping its own cache, which ResourceSetting clears when the culture
 * flag changes.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class DescriptionEnumAttribute : ResourceStringEnumAttribute
    {
        /// <summary>
        /// Nulling EnStringValue makes English-culture lookups fall back to the enum member name.
        /// </summary>
        public DescriptionEnumAttribute(string stringValue) : base(stringValue)
        {
            EnStringValue = null;
        }

        public DescriptionEnumAttribute(string stringValue, string enStringValue) : base(stringValue)
        {
            EnStringValue = enStringValue;
        }

        private static readonly Dictionary<Enum, string> _Cache = new Dictionary<Enum, string>();

        public static string GetStringValue(Enum value)
            => GetStringValue<DescriptionEnumAttribute>(value, _Cache);

        public static void ClearCache()
            => _Cache.Clear();
    }
}
