/*
 * Attaches display text to enum fields and resolves it by reflection through GetStringValue<T>,
 * which each subclass calls with its own attribute type and cache; the culture flag picks between
 * the English text and the primary text.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class StringEnumAttribute : Attribute
    {
        protected static readonly string NoDataValue = string.Empty;
        protected readonly string StringValue;
        /// <summary>
        /// Not readonly, so subclass constructors can reset it; here it defaults to the primary
        /// text.
        /// </summary>
        protected string EnStringValue;

        public StringEnumAttribute(string stringValue)
        {
            StringValue = stringValue;
            EnStringValue = stringValue;
        }

        private static readonly Dictionary<Enum, string> _Cache = new Dictionary<Enum, string>();

        public static string GetStringValue(Enum value)
            => GetStringValue<StringEnumAttribute>(value, _Cache);

        protected static string GetStringValue<T>(Enum value, Dictionary<Enum, string> cache) where T : StringEnumAttribute
        {
            if (value == null)
                return null;

            // Results, including the empty fallback, are cached per enum value, so after a culture
            // change the cache must be cleared.
            if (cache.ContainsKey(value))
                return cache[value];
            var type = value.GetType();
            string name = Enum.GetName(type, value);
            // A value with no named member, e.g. a combined flags value, makes GetName return
            // null, and GetField then throws.
            var fieldInfo = type.GetField(name);
            if (fieldInfo.GetCustomAttributes(typeof(T), false) is T[] attrs && 0 < attrs.Length)
            {
                T attr = attrs[0];
                // In English culture a null EnStringValue falls back to the member name; otherwise
                // the primary text is used.
                string result = ResourceSetting.IsEnCulture ? (attr.EnStringValue ?? value.ToString()) : attr.StringValue;
                cache[value] = result;
                return result;
            }
            cache[value] = NoDataValue;
            return NoDataValue;
        }

        public static void ClearCache()
            => _Cache.Clear();
    }
}
