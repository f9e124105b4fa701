/*
 * Marks enum fields with a resource text plus an optional English text, read through the generic
 * StringEnumAttribute lookup into this class's own cache; it also exposes the primary text
 * regardless of culture.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class ResourceStringEnumAttribute : StringEnumAttribute
    {
        /// <summary>
        /// Nulling EnStringValue makes English lookups fall back to the enum member name, e.g. Red.
        /// </summary>
        public ResourceStringEnumAttribute(string stringValue) : base(stringValue)
        {
            EnStringValue = null;
        }

        public ResourceStringEnumAttribute(string stringValue, string enStringValue) : base(stringValue)
        {
            EnStringValue = enStringValue;
        }

        private static readonly Dictionary<Enum, string> _Cache = new Dictionary<Enum, string>();

        public static string GetStringValue(Enum value)
            => GetStringValue<ResourceStringEnumAttribute>(value, _Cache);

        public static string GetDefaultStringValue(Enum value)
            => GetDefaultStringValue<ResourceStringEnumAttribute>(value);

        /// <summary>
        /// Outside English culture this returns this class's cached lookup; in English it skips the
        /// cache and returns StringValue of the first T attribute, or NoDataValue when there is
        /// none, so the primary text comes back either way.
        /// </summary>
        public static string GetDefaultStringValue<T>(Enum value) where T : ResourceStringEnumAttribute
        {
            if (!ResourceSetting.IsEnCulture)
                return GetStringValue(value);
            var type = value.GetType();
            string name = Enum.GetName(type, value);
            var fieldInfo = type.GetField(name);
            if (fieldInfo.GetCustomAttributes(typeof(T), false) is T[] attrs && 0 < attrs.Length)
                return attrs[0].StringValue;
            return NoDataValue;
        }

        public new static void ClearCache()
            => _Cache.Clear();
    }

    /// <summary>
    /// ResourceStringEnumAttributeの文字列を列挙値から取得する拡張メソッド
    /// </summary>
    public static class ResourceStringEnumExtensions
    {
        /// <summary>
        /// Attribute lookup also matches subclasses, so this finds DescriptionEnum attributes too,
        /// but not plain StringEnum ones.
        /// </summary>
        public static string GetStringValue(this Enum value)
            => ResourceStringEnumAttribute.GetStringValue(value);
    }
}
