/*
 * Attaches a double to an enum field and returns it by reflection, caching each enum value's
 * result, including the NoDataValue fallback for members without the attribute.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class DoubleEnumAttribute : Attribute
    {
        public const double NoDataValue = 0d;

        private readonly double _DoubleValue;

        public DoubleEnumAttribute(double doubleValue)
        {
            _DoubleValue = doubleValue;
        }

        private static readonly Dictionary<Enum, double> _Cache = new Dictionary<Enum, double>();

        /// <summary>
        /// A null argument fails at ContainsKey with ArgumentNullException, and a value with no
        /// named member makes GetName return null so GetField throws.
        /// </summary>
        public static double GetDoubleValue(Enum value)
        {
            if (_Cache.ContainsKey(value))
                return _Cache[value];
            var type = value.GetType();
            string name = Enum.GetName(type, value);
            if (type.GetField(name).GetCustomAttributes(typeof(DoubleEnumAttribute), false) is DoubleEnumAttribute[] attrs && 0 < attrs.Length)
            {
                double doubleValue = attrs[0]._DoubleValue;
                _Cache[value] = doubleValue;
                return doubleValue;
            }
            // The fallback is cached too, so later calls skip reflection; an attribute value of 0
            // and a missing attribute return the same result.
            _Cache[value] = NoDataValue;
            return NoDataValue;
        }
    }
}
