/*
 * Defines a per-product usage summary: product identity, product type, unit, the amounts requested
 * and actually used with their difference, and the number of jobs counted.
 */
using System;
using Zalronia.DataBase;
using DT = System.DateTime;
using FenbeNia.Modules.RMC;
using System.Data.Linq.SqlClient;
using Newtonsoft.Json;
using Zalronia.Core.Modules.RMC;
using Zalronia.Core;


namespace FenbeNia.Transactions
{
    public class TransactionItemComponentHelper
    {

        #region Model

        public class TransactionItemComponentUsage
        {
            public int ProductId { get; set; }
            public String Product { get; set; }
            public String ProductDescription { get; set; }

            public RMCProductType Type { get; set; }
            public String Unit { get; set; }

            public Decimal? TotalRequested { get; set; }
            public Decimal? ActualUsed { get; set; }

            /// <summary>
            /// Stored as given; nothing in this class derives it from the requested and used
            /// amounts.
            /// </summary>
            public Decimal? Difference { get; set; }

            public int JobCount { get; set; }

        }

        #endregion
    }
}
