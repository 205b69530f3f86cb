/*
 * Holds one set of transaction grid rows plus TotalRowsCount, which is assigned separately and
 * need not equal Rows.Count.
 */
using System.Collections.Generic;

using System.Data.Linq;
using System.Data.SqlTypes;
using Zalronia.DataBase;
using PagedList;

namespace FenbeNia.Models.Transactions
{
    public class TransactionsGridVM
    {
        public List<TransactionsItemRowVM> Rows { get; set; }

        public int TotalRowsCount { get; set; }
    }
}
