/*
 * Converts enums to and from bytes, ints, numeric strings, names and DescriptionAttribute texts.
 * The try-style methods return false and leave default(T) in place of throwing. GetDescription
 * goes the other way from the description lookup and prefers a localized text from EnumResources,
 * keyed by the description.
 */
using Elnetro.WorkTracker.Common.Extensions;
using Elnetro.WorkTracker.UI.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;


namespace Elnetro.WorkTracker.Common.Helpers
{
    public static class EnumHelper
    {
        /// <summary>
        /// Succeeds only when T is an enum and the byte is a defined value. Enum.IsDefined throws
        /// when the boxed byte's type differs from the enum's underlying type, and the catch below
        /// turns that into false.
        /// </summary>
        public static bool TryParseEnum<T>(byte value, out T returnValue) where T : struct
        {
            var success = false;
            returnValue = default(T);

            var type = typeof(T);
            if (type.IsEnum)
            {
                try
                {
                    if (Enum.IsDefined(type, value))
                    {
                        returnValue = (T)Enum.ToObject(type, value);
                        success = true;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return success;
        }

        /// <summary>
        /// Enum.IsDefined accepts only declared members. For a [Flags] enum with members 1 and 2,
        /// the value 3 returns false even though it is a valid combination.
        /// </summary>
        public static bool TryParseEnum<T>(int value, out T returnValue) where T : struct
        {
            bool success = false;
            returnValue = default(T);

            Type type = typeof(T);
            if (type.IsEnum)
            {
                try
                {
                    if (Enum.IsDefined(type, value))
                    {
                        returnValue = (T)Enum.ToObject(type, value);
                        success = true;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return success;
        }

        public static bool TryParseEnum<T>(string value, out T returnValue) where T : struct
        {
            bool success = false;
            returnValue = default(T);

            Type type = typeof(T);
            int i;
            // Only numeric text gets past this check, so a name such as "Open" fails int.TryParse
            // and returns false; names are handled by TryParseStringToEnum.
            if (type.IsEnum && int.TryParse(value, out i))
            {
                try
                {
                    if (Enum.IsDefined(type, i))
                    {
                        returnValue = (T)Enum.ToObject(type, i);
                        success = true;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return success;
        }

        /// <summary>
        /// Parses by member name and ignores case. Enum.Parse also accepts numeric text and
        /// comma-separated names, so "5" succeeds even when no member has the value 5.
        /// </summary>
        public static bool TryParseStringToEnum<T>(string name, out T returnValue) where T : struct
        {
            returnValue = default(T);
            if (name.IsNullOrWhiteSpace())
            {
                return false;
            }

            var success = false;
            Type type = typeof(T);
            if (type.IsEnum)
            {
                try
                {
                    returnValue = (T)Enum.Parse(type, name, true);
                    success = true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return success;
        }

        /// <summary>
        /// Scans the enum's public fields for the first one whose first DescriptionAttribute equals
        /// the input, ignoring case under the invariant culture, and parses that field's name. A
        /// non-enum T, or no match, returns false.
        /// </summary>
        public static bool GetEnumByDescription<T>(string description, out T returnValue) where T : struct
        {
            var success = false;
            returnValue = default(T);
            Type type = typeof(T);
            try
            {
                if (type.IsEnum)
                {
                    FieldInfo[] fields = type.GetFields();

                    foreach (FieldInfo field in fields)
                    {
                        var attributes = field.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
                        if (!attributes.IsNullOrEmpty() && string.Compare(attributes[0].Description, description, StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            returnValue = (T)Enum.Parse(type, field.Name);
                            success = true;
                            break;
                        }
                    }
                }
            }
            catch
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// No enum guard here, unlike GetValuesOf: Enum.GetValues throws for a non-enum T.
        /// </summary>
        public static IEnumerable<T> GetValues<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }

        public static List<int> GetValuesOf<T>()
        {
            var enumType = typeof(T);
            if (!enumType.IsEnum)
            {
                return Enumerable.Empty<int>().ToList();
            }

            // Gets each member's int by parsing its name back into a boxed enum value and then
            // unboxing that value to int.
            return Enum.GetValues(enumType).Cast<T>().ToList(enumValue => (int)Enum.Parse(enumType, enumValue.ToString(), true));
        }

        /// <summary>
        /// Extension form of the int TryParseEnum: 2.IsAValidValueOf&lt;T&gt;() is true only when 2
        /// is a declared value of enum T.
        /// </summary>
        public static bool IsAValidValueOf<T>(this int value) where T : struct
        {
            T valueResult;
            return TryParseEnum(value, out valueResult);
        }

        /// <summary>
        /// The Enum instance this method extends is never read; only T and value decide the result.
        /// </summary>
        public static bool TryParse<T>(this Enum theEnum, int value, out T returnValue)
        {
            var success = false;
            returnValue = default(T);

            Type type = typeof(T);
            if (Enum.IsDefined(type, value))
            {
                returnValue = (T)Enum.ToObject(type, value);
                success = true;
            }

            return success;
        }

        public static string GetDescription(this Enum enumeration)
        {
            string text = enumeration.ToString();
            string result = enumeration.ToString();
            // The member's DescriptionAttribute text is tried as a key into EnumResources. An
            // empty or missing resource falls back to the raw description, and a member with no
            // attribute keeps its name.
            DescriptionAttribute[] array = (DescriptionAttribute[])enumeration.GetType().GetField(text).GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (!array.IsNullOrEmpty())
            {
                result = !string.IsNullOrEmpty(EnumResources.ResourceManager.GetString(array[0].Description)) ? EnumResources.ResourceManager.GetString(array[0].Description) : array[0].Description;
            }

            return result;
        }
    }
}
