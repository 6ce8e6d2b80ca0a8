/*
 * Lets enum fields carry a display string through EnumDescriptionAttribute. EnumHelper maps values
 * to those strings and back by reflection, and falls back to the field name when a field has no
 * attribute.
 */
using System;
using System.Collections;

namespace Shared
{
    //Usage
    //Declare:
    //public enum Numerals
    //{
    //    [EnumDescription("|")] One = 1,
    //    [EnumDescription("||")] Two = 2,
    //    [EnumDescription("|||")] Three = 3,
    //    [EnumDescription("\\/")] Four = 4,
    //    [EnumDescription("/|\\" )] Five = 5,
    //    [EnumDescription("\\|//")] Six = 6,
    //    [EnumDescription("///")] Seven = 7,
    //    [EnumDescription("X")] Eight = 8,
    //    [EnumDescription("!!!")] Nine = 9,
    //    [EnumDescription("---")] Ten = 10,
    //    [EnumDescription("++")] Eleven = 11,
    //}

    // Use:
    // EnumHelper.EnumToDescription(Numerals.One) returns "|"
    // EnumHelper.DescriptionToEnum<Numerals>("/|\\") returns Numerals.Five
    // EnumHelper.ToStringList(typeof(Numerals)) returns 
    //                                string list { "|", "||", "|||", "\\/", "/|\\", "\\|//", 
    //                                              "///", "X", "!!!", "---", "++" }.

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Enum, AllowMultiple=false)]
    public sealed class EnumDescriptionAttribute : Attribute
    {
        /// <summary>
        /// Set only by the constructor; AllowMultiple=false means a field carries at most one.
        /// </summary>
        public string Description { get; private set; }

        public EnumDescriptionAttribute(string description)
        {
            Description = description;
        }
    }

    public static class EnumHelper
    {
        public static string EnumToDescription(Enum value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            string description = value.ToString();
            // Looks up the field by the value's name. A value with no single named field, such as
            // an undefined number or combined flags, gets null here, and the next line then throws
            // NullReferenceException.
            var fieldInfo = value.GetType().GetField(description);
            var attributes = (EnumDescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(EnumDescriptionAttribute), false);
            if (attributes != null && attributes.Length > 0)
            {
                description = attributes[0].Description;
            }

            return description;
        }

        public static T DescriptionToEnum<T>(string desc)
        {
            // Returns the first exact, case-sensitive match in Enum.GetValues order, so a
            // description used twice maps to the value listed first.
            foreach (Enum val in Enum.GetValues(typeof(T)))
            {
                if (EnumToDescription(val) == desc)
                {
                    return (T)Convert.ChangeType(val, typeof(T));
                }
            }

            // No match gives default(T), the zero value, even if the enum defines no member for
            // zero.
            return default(T);
        }

        public static IList ToStringList(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            ArrayList stringList = new ArrayList();
            // Throws ArgumentException if type is not an enum; the list follows Enum.GetValues
            // order.
            foreach (Enum val in Enum.GetValues(type))
            {
                stringList.Add(EnumToDescription(val));
            }

            return stringList;
        }
    }
}
