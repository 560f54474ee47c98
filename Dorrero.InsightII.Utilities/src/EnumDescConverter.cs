using System;
using System.ComponentModel;
using System.Reflection;

namespace Dorrero.InsightII.Utilities
{
    /// <summary>
    /// Maps enum members to the text of their [Description] attribute and back.
    /// </summary>
    public static class EnumDescConverter
    {
        /// <summary>
        /// The member's description, or its name when it has none.
        /// </summary>
        public static string GetEnumDescription(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute attribute = field == null ? null
                : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute == null ? value.ToString() : attribute.Description;
        }

        /// <summary>
        /// The name of the member whose description or name is <paramref name="description"/>;
        /// the text itself when no member matches.
        /// </summary>
        public static string GetEnumName(Type enumType, string description)
        {
            foreach (FieldInfo field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                DescriptionAttribute attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                if (field.Name == description || (attribute != null && attribute.Description == description))
                {
                    return field.Name;
                }
            }
            return description;
        }
    }
}
