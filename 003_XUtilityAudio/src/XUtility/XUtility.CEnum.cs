using System;
using StructLibrary;

namespace XUtility
{
    public static class CEnum
    {
        /// <summary>
        /// The value's Description, else its name; a value with no member gives its number.
        /// </summary>
        public static string GetDesc(Enum e)
        {
            return Enum.IsDefined(e.GetType(), e) ? e.GetEnumDesc() : e.ToString();
        }
    }
}
