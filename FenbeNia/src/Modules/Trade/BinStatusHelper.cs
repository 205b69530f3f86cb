/*
 * Turns a bin status code into its BinStatusType number, ignoring case; numeric text must be a
 * defined value, else null.
 */
using System;
using Zalronia.Core.Modules.Trade;

namespace FenbeNia.Modules.Trade
{
    public class BinStatusHelper
    {
        public static int? GetBinStatusIdFromCode(string code)
        {
            BinStatusType status;
            if (Enum.TryParse(code, true, out status) && Enum.IsDefined(typeof(BinStatusType), status))
            {
                return (int)status;
            }
            return null;
        }
    }
}
