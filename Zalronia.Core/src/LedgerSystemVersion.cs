/*
 * Gives each supported ledger version a small integer code, with the older spellings of a version
 * declared as aliases of its code.
 */
namespace Zalronia.Core
{
    /// <summary>
    /// Values are not in version order; 180 is 6, so compare versions by name, not number. The
    /// other names of a version (v150, Sage150Pre19, Sage50_1_5 ...; Blank is 200) share its value.
    /// </summary>
    public enum LedgerSystemVersion
    {
        Sage_50_150 = 0,
        Sage_50_190 = 1,
        Sage_50_200 = 2,
        Sage_50_210 = 3,
        Sage_50_220 = 4,
        Sage_50_230 = 5,
        /// <summary>
        /// Example: v180 is 6 and v230 is 5, so v180 &gt; v230 is true when compared as integers.
        /// </summary>
        Sage_50_180 = 6,
        Sage_50_240 = 7,
        Sage_50_250 = 8,
        Sage_50_260 = 9,
        Sage_50_270 = 10,
        /// <summary>
        /// Enum.ToString on a value with several names may return any of them, so stored or shown
        /// text should not depend on which name appears.
        /// </summary>
        v150 = Sage_50_150,
        Sage150Pre19 = Sage_50_150,
        Sage50_1_5 = Sage_50_150,
        v180 = Sage_50_180,
        Sage150180Pre19 = Sage_50_180,
        Sage50_1_8 = Sage_50_180,
        v190 = Sage_50_190,
        Sage150190Pre19 = Sage_50_190,
        Sage50_1_9 = Sage_50_190,
        Blank = Sage_50_200,
        Sage1502004Plus19 = Sage_50_200,
        Sage50_2_0 = Sage_50_200,
        v210 = Sage_50_210,
        Sage1522015Plus19 = Sage_50_210,
        Sage50_2_1 = Sage_50_210,
        v220 = Sage_50_220,
        Sage1522016Plus19 = Sage_50_220,
        Sage50_2_2 = Sage_50_220,
        v230 = Sage_50_230,
        Sage1522017Plus19 = Sage_50_230,
        Sage50_2_3 = Sage_50_230,
        v240 = Sage_50_240,
        Sage1522018Plus19 = Sage_50_240,
        Sage50_2_4 = Sage_50_240,
        v250 = Sage_50_250,
        Sage1522019Plus19 = Sage_50_250,
        Sage50_2_5 = Sage_50_250,
        v260 = Sage_50_260,
        Sage1522020Plus19 = Sage_50_260,
        Sage50_2_6 = Sage_50_260,
        v270 = Sage_50_270,
        Sage1522021Plus19 = Sage_50_270,
        /// <summary>
        /// Codes run from 0 to 10. Casting any other integer, such as 11, gives an unnamed value
        /// rather than an error.
        /// </summary>
        Sage50_2_7 = Sage_50_270
    }
}
