/*
 * Reads a custom attribute placed on an enum member, returning null if there is none.
 */
using System;
using System.Reflection;

namespace peldador.Utils
{
    public static class EnumExtensions
    {
        public static T GetAttribute<T>(this Enum value) where T : Attribute
        {
            Type type = value.GetType();
            // This works only for values that equal a named member; a combined flags value or an
            // undefined number does not, because GetMember then returns an empty array and
            // memInfo[0] throws IndexOutOfRangeException.
            MemberInfo[] memInfo = type.GetMember(value.ToString());
            // Passing false ignores inherited attributes; when several match, only the first is
            // returned.
            object[] attributes = memInfo[0].GetCustomAttributes(typeof(T), false);
            if (attributes.Length > 0)
            {
                return (T)attributes[0];
            }

            return null;
        }
    }
}
