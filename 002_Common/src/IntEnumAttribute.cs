/*
 * Reads an int attached to an enum field by reflection on every call, without caching; a null
 * argument or a field without the attribute yields NoDataValue.
 */
using System;

namespace Common
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class IntEnumAttribute : Attribute
    {
        /// <summary>
        /// Never assigned, so it keeps int's default of 0.
        /// </summary>
        public static readonly int NoDataValue;

        private readonly int _Value;

        public IntEnumAttribute(int value)
        {
            _Value = value;
        }

        public static int GetValue(Enum enumValue)
        {
            if (enumValue == null)
                return NoDataValue;
            var type = enumValue.GetType();
            string name = Enum.GetName(type, enumValue);
            if (type.GetField(name).GetCustomAttributes(typeof(IntEnumAttribute), false) is IntEnumAttribute[] attrs && 0 < attrs.Length)
                return attrs[0]._Value;
            return NoDataValue;
        }
    }
}
