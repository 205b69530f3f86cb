namespace FenbeNia.Transactions.TransactionPosting
{
    /// <summary>
    /// The transaction posting page: the company's export configuration, the columns that can be
    /// chosen, the SQL the configuration gives and the last run's message.
    /// </summary>
    public class TransactionPostingVM
    {
        public TransactionPostingHelper.Config Config { get; set; }

        public DBData Data { get; set; }

        public string SQLDisplay { get; set; }

        public string LastRunMessage { get; set; }
    }
}
