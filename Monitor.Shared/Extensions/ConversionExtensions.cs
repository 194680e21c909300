/*
 * Parses a string to an int clamped to [min, max]; e.g. "150" with 0..100 gives 100, and
 * unparsable or null input gives min.
 */
namespace Monitor.Shared.Extensions
{
    public static class ConversionExtensions
    {
        public static int AsIntInInterval(this string s, int min, int max)
        {
            if (int.TryParse(s, out var result))
            {
                if (result < min) return min;
                if (result > max) return max;
                return result;
            }
            else
            {
                return min;
            }
        }
    }
}
