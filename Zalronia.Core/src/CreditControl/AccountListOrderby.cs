namespace Zalronia.Core.CreditControl
{
    /// <summary>
    /// The column a credit control account list is ordered by.
    /// </summary>
    public enum AccountListOrderby
    {
        AccountName = 0,
        NotAllocatedValue = 1,
        CommittedValue = 2,
        WorkInProgressValue = 3,
        NotInvoicedValue = 4,
        NotPostedValue = 5,
        OperationalBalanceValue = 6,
        CreditLimitValue = 7,
        OutstandingBalanceValue = 8,
    }
}
