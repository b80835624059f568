using System;
using System.ComponentModel;
using System.Linq;

namespace welriDor.Common.Utility
{
    public static class EnumHelper
    {
        /// <summary>
        /// The text of the member's [Description], or the member's name when it has none.
        /// </summary>
        public static string GetDescription<T>(this T value) where T : Enum
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;
            return attribute?.Description ?? value.ToString();
        }

        /// <summary>
        /// The member's number.
        /// </summary>
        public static int Int<T>(this T value) where T : Enum => Convert.ToInt32(value);
    }
}
