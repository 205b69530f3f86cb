namespace Zalronia.Core
{
    /// <summary>
    /// Values are not in version order; 180 is 6, so compare versions by name, not number.
    /// </summary>
    public enum LedgerSystemVersion
    {
        Sage_50_150 = 0,
        Sage_50_190 = 1,
        Sage_50_200 = 2,
        Sage_50_210 = 3,
        Sage_50_220 = 4,
        Sage_50_230 = 5,
        Sage_50_180 = 6,
        Sage_50_240 = 7,
        Sage_50_250 = 8,
        Sage_50_260 = 9,
        Sage_50_270 = 10
    }
}
