/*
 * Turns nullable decimal quantities into display strings and returns an empty string when no value
 * is given.
 */
namespace FenbeNia
{
    public class TonnageHelper
    {
        public static string Format(decimal? value)
        {
            var divider = 1000;
            if(value.HasValue)
            {
                // Dividing by 1000 and printing two decimals turns 12340 into 12.34, with the
                // current culture's decimal separator.
                value = value / divider;

                return string.Format("{0:0.00}", value);
            }
            else
            {
                return "";
            }
        }

        public static string FormatLoadTon(decimal? value)
        {
            var divider = 1000;
            if (value.HasValue)
            {
                // Gives the same divide-by-1000, two-decimal result as Format.
                value = value / divider;
                return string.Format("{0:0.00}", value);
            }
            else
            {
                return "";
            }
        }

        public static string FormatLoad(decimal? value)
        {
            if (value.HasValue)
            {
                // Leaves the value unscaled and prints it with thousands grouping and no decimals,
                // so 1234567 shows as 1,234,567 in a comma-grouping culture.
                return value.Value.ToString("#,##0"); 
            }
            else
            {
                return "";
            }
        }


    }
}
