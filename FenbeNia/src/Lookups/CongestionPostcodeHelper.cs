using System;
using System.Linq;
using System.Xml.XPath;

using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Lookups
{
    public class CongestionPostcodeHelper
    {

        /// <summary>
        /// True when the trimmed, lower-cased value starts with any live congestion postcode, so a
        /// zone entry "EC1" matches "ec1a 1bb". A null value throws.
        /// </summary>
        public static bool IsPostcodeInCongestionZone(string value, ZalroniaDataContext dc)
        {
            bool match = false;

            IQueryable<CongestionPostcode> cps = dc.CongestionPostcodes.Where(p => p.Deleted == false);
            string toMatch = value.ToLower().Trim();
            // Every live row is read and compared in memory; the first full prefix match ends the
            // loop.
            foreach (CongestionPostcode cp in cps)
            {
                int loopIdx = 0;    //Needed to make sure we reset the string index we are pointing to if we don't push ahead the second letter of the toMatch string.
                if (toMatch.Length < cp.Postcode.Length)//If we have a postcode that is shorted than the congestion zone, just move to the next congestion zone postcode.
                    continue;

                char[] pc = cp.Postcode.ToLower().Trim().ToCharArray();

                foreach (char c in pc) //The idea here is to loop through the PC of the congestion zone postcode and match down a character at a time, is the first character the same as the second etc.
                {
                    if (c == toMatch[loopIdx])
                    {
                        match = true;
                        loopIdx++;
                    }
                    else
                    {
                        match = false;
                        break;
                    }
                }
                if (match)
                {
                    break;
                }
            }
            return match;

        }
    }

}
