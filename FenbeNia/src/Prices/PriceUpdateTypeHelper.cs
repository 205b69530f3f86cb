/*
 * Turns a stored price update type number into its display label by matching it against the core
 * PriceUpdateType enum members.
 */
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
                // Listed first, but only taken when no enum case matches.
                default:
                    return "Unknown";
                case (int)Zalronia.Core.PriceUpdateType.Variable:
                    return "Variable";
                case (int)Zalronia.Core.PriceUpdateType.Negogiate:
                    return "Negogiate";
                case (int)Zalronia.Core.PriceUpdateType.Fixed:
                    return "Fixed";

            }
        }

    }
}
