namespace Zalronia.Core.CRM
{
    public static class Case
    {
        /// <summary>
        /// What a case or event is raised against. The number is stored as the case's TypeId, so
        /// members keep their values.
        /// </summary>
        public enum Types
        {
            Account = 0,
            Address = 1,
            SkipOrder = 2,
            SkipJob = 3,
            WeighbridgeJob = 4,
            MaterialOrder = 5,
            MaterialJob = 6,
            TradeContract = 7,
            CreditRefund = 8,
            DutyOfCare = 9,
            Product = 10,
            Waste = 11,
            Quote = 12,
            Invoice = 13,
            Payment = 14,
            Transaction = 15,
            TradeCollection = 16,
            Weighbridge = 17,
            Email = 18,
            Chat = 19,
            General = 20,
            RequireText = 21
        }
    }
}
