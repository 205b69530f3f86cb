/*
 * Mail run kinds numbered 0 to 9; DocEmail aliases DutyOfCare, so both store 2.
 */
namespace Zalronia.Core
{
    public enum MailTrackerRunType
    {
        Invoice = 0,
        SelfBill = 1,
        DutyOfCare = 2,
        Purchasing = 3,
        Transaction = 4,
        Letter = 5,
        Credit = 6,
        BulkLetter = 7,
        BulkMail = 8,
        BulkMailEmailOnly = 9,
        DocEmail = DutyOfCare,
    }
}
