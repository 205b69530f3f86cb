namespace Zalronia.Core
{
    /// <summary>
    /// External ledger (accounts) system. The number is saved as the "ccexternalsystem" setting and
    /// read back by CreditControlHelper.GetSystemFromString, so members keep their values.
    /// </summary>
    public enum LedgerSystem
    {
        Sage50 = 0,
        Sage200 = 1,
        None = 2,
        AccessDimensions = 3,
        FreeAgentApi = 4,
        OracleNetsuite = 5,
        QuickBooks = 6,
        QuickBooksOnline = 7,
        SagePay = 8,
        GoCardless = 9,
        GoCardlessDirectDebits = 10,
        Xero = 11,
        Nominal = 12,
        Banking = 13,
        Sage200_Oracle = 14,
        Sage_50 = Sage50
    }
}
