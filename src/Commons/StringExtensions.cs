namespace Commons
{
    public static class StringExtensions
    {
        /// <summary>
        /// Substring that clamps start and length to the string instead of throwing; null stays null.
        /// </summary>
        public static string SafeSubstring(this string value, int start, int length)
        {
            if (value == null)
            {
                return null;
            }
            start = System.Math.Clamp(start, 0, value.Length);
            length = System.Math.Clamp(length, 0, value.Length - start);
            return value.Substring(start, length);
        }
    }
}
