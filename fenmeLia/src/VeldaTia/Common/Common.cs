namespace fenmeLia.VeldaTia.Common
{
    public static class Common
    {
        /// <summary>
        /// True for an object that is not null; a string must also not be empty.
        /// </summary>
        public static bool Assigned(this object value)
        {
            return value is string text ? !string.IsNullOrEmpty(text) : value != null;
        }
    }
}
