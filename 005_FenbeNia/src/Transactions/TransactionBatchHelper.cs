using FenbeNia;

namespace FenbeNia.Transactions
{
    /// <summary>
    /// Extends TransactionBase without adding members, so all fields and behaviour come from the
    /// base class.
    /// </summary>
    public class TransactionBatchHelper : TransactionBase
    {
        /// <summary>
        /// The explicit parameterless constructor keeps the class constructible with no arguments.
        /// </summary>
        public TransactionBatchHelper() { }
    }
}
