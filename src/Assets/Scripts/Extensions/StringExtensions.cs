namespace Assets.Scripts.Extensions
{
    /// <summary>
    /// Adds custom methods to string type.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Truncate string for given max length.
        /// </summary>
        /// <param name="value">String to truncate.</param>
        /// <param name="maxLength">Max amount of letters in string.</param>
        public static string Truncate(this string value, int maxLength)
        {
            // Null and empty strings are returned unchanged, and maxLength is never applied to
            // them.
            if (string.IsNullOrEmpty(value)) return value;
            return value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }
    }
}
