using System;
using Zalronia.Core;

namespace FenbeNia.Prices
{
    public partial class PriceHelper
    {
        /// <summary>
        /// The text of a stored price update type; no value gives an empty string.
        /// </summary>
        public static string GetPriceUpdateType(int? value)
        {
            if (!value.HasValue)
            {
                return "";
            }
            return PriceUpdateTypeHelper.GetTypeFromInt(value.Value);
        }

        /// <summary>
        /// The price update type named by its text or number; an empty or unknown value gives
        /// Variable.
        /// </summary>
        public static PriceUpdateType GetPriceUpdateType(string value)
        {
            PriceUpdateType type;
            if (!string.IsNullOrEmpty(value) && Enum.TryParse(value.Trim(), true, out type) && Enum.IsDefined(typeof(PriceUpdateType), type))
            {
                return type;
            }
            return PriceUpdateType.Variable;
        }
    }
}
