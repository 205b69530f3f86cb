/*
 * Strips every whitespace character from an RFID string and passes null or empty input back
 * unchanged.
 */
using System;
using System.Linq;

namespace FenbeNia
{
    public class RFIDHelper
    {
        public static string CleanRFID(string rfid)
        {
            if (String.IsNullOrEmpty(rfid))
            {
                return rfid;
            }
            return new string(rfid.Where(c => !Char.IsWhiteSpace(c)).ToArray());
        }
    }
}
