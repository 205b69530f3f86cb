using Zalronia.Core.Extensions;
using Zalronia.Core.Statics;
using Zalronia.Core.Utilities;
using FenbeNia;
using Zalronia.Core.Types;
using Zalronia.Core.Data;
using Zalronia.Core.Common.Options;
using Zalronia.Core.Models;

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
