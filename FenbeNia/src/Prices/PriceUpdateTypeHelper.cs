namespace FenbeNia.Prices
{
    public class PriceUpdateTypeHelper
    {
        /// <summary>
        /// Any value outside 0 to 2 returns "Unknown".
        /// </summary>
        public static string GetTypeFromInt(int value)
        {
            switch (value)
            {
                default:
                    return "Unknown";
                case 0:
                    return "Variable";
                case 1:
                    return "Negogiate";
                case 2:
                    return "Fixed";

            }
        }

    }
}
