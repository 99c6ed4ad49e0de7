/*
 * Enumerates an enum's values and tests them for the UnknownValueAttribute on their declared
 * member.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Obrotro.Console.Common.Attributes;

namespace Obrotro.Console.Common
{
    public static class EnumExtensions
    {
        public static IEnumerable<T> GetTypedValues<T>(bool filterUnknownValues = false)
        {
            IEnumerable<T> values = (IEnumerable<T>)Enum.GetValues(typeof(T));

            if (filterUnknownValues)
            {
                // The filter is lazy and keeps the values whose named member lacks the attribute.
                values = values.Where(enumValue => typeof(T)
                    .GetMember(enumValue.ToString())
                    .Any(memberInfo => Attribute.GetCustomAttribute(memberInfo, typeof(UnknownValueAttribute)) == null));
            }

            return values;
        }

        public static bool IsUnknownValue(this Enum value)
        {
            // A value whose ToString names no member, such as an undefined number or combined
            // flags, finds nothing and returns false.
            return value.GetType()
                .GetMember(value.ToString())
                .Any(memberInfo => Attribute.GetCustomAttribute(memberInfo, typeof(UnknownValueAttribute)) != null);
        }
    }
}
