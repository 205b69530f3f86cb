using System;
using System.Data.Objects;

namespace FenbeNia
{
    public static class ZalroniaExtensions
    {
        public static decimal RoundDecimal(decimal value)
        {
            var decimalPlaces = 2; //default export plants will be 2 decimal points

            // With no loaded config, amounts round to two places.
            if(AppConfig.Value != null)
            {
                decimalPlaces = AppConfig.Value.Transaction.DecimalPlacesAgainstCalcs;
            }
            // AwayFromZero turns 2.345 into 2.35 at two places, where banker's rounding gives
            // 2.34.
            return Math.Round(value, decimalPlaces, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// The signature or photo on a white background, as ImageHelper.RemoveTransparency.
        /// </summary>
        public static byte[] RemoveTransparency(this byte[] data)
        {
            return ImageHelper.RemoveTransparency(data);
        }
    }
}
