/*
 * Supports quick search over skip orders in two ways. The first is an in-query path that ORs
 * together LIKE-style Contains tests on whichever columns the application configuration enables.
 * The second is a stored-procedure path that pages the results and returns both the rows and a
 * total count. FormatType and IsOnSite turn a nullable type code into a flag or index, and the two
 * agree on which codes count. The stored-procedure path, like its address counterpart, buffers
 * both result sets into a DataSet before it maps them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LinqKit;
using System.Web;
using Zalronia.DataBase;
using Zalronia.DataBase.SProcs;
using System.Data;
using System.Data.SqlClient;

namespace FenbeNia.Search
{
    public class TopSearchSkipHelper
    {
        /// <summary>
        /// Holds an order result either as a deferred IQueryable or as a materialised list, along
        /// with the total count and the IsSprocData flag.
        /// </summary>
        public class ReturnData
        {
            public bool IsSprocData { get; set; }
            public int TotalRowCount { get; set; }
            public IQueryable<OrderData> QueryableData { get; set; }
            public List<OrderData> ListData { get; set; }
        }

        /// <summary>
        /// The order row shape, with nullable ids, counts and dates so that absent values stay null
        /// instead of turning into defaults. OrderNo is typed as object.
        /// </summary>
        public class OrderData
        {
            public long? ID { get; set; }
            public object OrderNo { get; set; }
            public string OrderNoUrl { get; set; }
            public int? AccountId { get; set; }
            public int? AddressId { get; set; }
            public string CompanyCode { get; set; }
            public string AccountCode { get; set; }
            public string AccountName { get; set; }
            public string DeliveryName { get; set; }
            public string DeliveryLine1 { get; set; }
            public string Postcode { get; set; }
            public string ShowPostcode { get; set; }
            public string Product { get; set; }
            public string WasteType { get; set; }
            public string Outlet { get; set; }
            public DateTime? Created { get; set; }
            public int? JobCount { get; set; }
            public int? OnSite { get; set; }
            public DateTime? LastJobDate { get; set; }
            public string Copied { get; set; }
            public string DisplayHaz { get; set; }
        }

        /// <summary>
        /// Maps codes 2, 4 and 5 to 1 and every other code to 0, including 1, 3, null and unknown
        /// values. For example, FormatType(4) returns 1 and FormatType(3) returns 0. The result
        /// always matches IsOnSite, because FormatType(t) is 1 exactly when IsOnSite(t) is true.
        /// </summary>
        public static int FormatType(int? type)
        {
            switch (type)
            {
                case 1:
                    return 0;
                case 2:
                    return 1;
                case 3:
                    return 0;
                case 4:
                    return 1;
                case 5:
                    return 1;
            }
            return 0;
        }

        /// <summary>
        /// Returns true only for codes 2, 4 and 5, and false for null and for any unlisted value.
        /// </summary>
        public static bool IsOnSite(int? type)
        {
            switch (type)
            {
                case 1:
                    return false;
                case 2:
                    return true;
                case 3:
                    return false;
                case 4:
                    return true;
                case 5:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Builds an OR filter over the SkipOrder columns whose configuration flags are set. The
        /// flags are read each time the method runs, so a change to the configuration affects the
        /// next query that is built. searchText is captured in every clause.
        /// </summary>
        private static IQueryable<SkipOrder> FilterSkipData(IQueryable<SkipOrder> data, string searchText)
        {
            // The predicate starts as false so that each enabled column widens the match. If no
            // flag is set, the predicate stays false and the filter returns no rows.
            var predicate = PredicateBuilder.False<SkipOrder>();
            // Each block below adds one navigation or column test. Address and Account clauses go
            // through related entities, while the Delivery fields and contact fields are read from
            // the order itself.
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.AccountNo)
            {
                predicate = predicate.Or(t => t.Account.AccountNo.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.AccountNoAlternative)
            {
                predicate = predicate.Or(t => t.Account.AccountNoAlternative.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.AccountName)
            {
                predicate = predicate.Or(t => t.Account.Name.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.AddressNo)
            {
                predicate = predicate.Or(t => t.Address.AddressNo.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.AddressName)
            {
                predicate = predicate.Or(t => t.Address.Name.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.AddressShortName)
            {
                predicate = predicate.Or(t => t.Address.ShortName.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.AddressLine1)
            {
                predicate = predicate.Or(t => t.Address.Line1.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.AddressLine2)
            {
                predicate = predicate.Or(t => t.Address.Line2.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.AddressLine3)
            {
                predicate = predicate.Or(t => t.Address.Line3.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.AddressTown)
            {
                predicate = predicate.Or(t => t.Address.Town.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.AddressCounty)
            {
                predicate = predicate.Or(t => t.Address.County.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.AddressPostcode)
            {
                predicate = predicate.Or(t => t.Address.Postcode.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.DeliveryAddressNo)
            {
                predicate = predicate.Or(t => t.DeliveryAddressNo.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.DeliveryAddressName)
            {
                predicate = predicate.Or(t => t.DeliveryAddressName.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.DeliveryAddressLine1)
            {
                predicate = predicate.Or(t => t.DeliveryAddressLine1.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.DeliveryAddressLine2)
            {
                predicate = predicate.Or(t => t.DeliveryAddressLine2.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.DeliveryAddressLine3)
            {
                predicate = predicate.Or(t => t.DeliveryAddressLine3.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.DeliveryAddressLine4)
            {
                predicate = predicate.Or(t => t.DeliveryAddressLine4.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.DeliveryAddressPostcode)
            {
                predicate = predicate.Or(t => t.DeliveryAddressPostcode.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.OrderNo)
            {
                predicate = predicate.Or(t => t.OrderNo.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.CustOrderNo)
            {
                predicate = predicate.Or(t => t.CustOrderNo.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.ContainerNo)
            {
                predicate = predicate.Or(t => t.ContainerNo.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.ContactEmail)
            {
                predicate = predicate.Or(t => t.ContactEmail.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.OrderedByEmail)
            {
                predicate = predicate.Or(t => t.OrderedByEmail.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.OrderedByTel)
            {
                predicate = predicate.Or(t => t.OrderedByTel.Contains(searchText));
            }
            if (AppConfig.Value.QuickSearch.SearchColumns.Skips.ContactTel)
            {
                predicate = predicate.Or(t => t.ContactTel.Contains(searchText));
            }
            // Where only composes the expression, so nothing runs until the caller enumerates the
            // query.
            return data.Where(predicate);
        }

        /// <summary>
        /// Holds one page of stored-procedure rows in Data, with Rows carrying the procedure's
        /// total match count.
        /// </summary>
        public class spSearchSkipOrdersDataOut
        {
            public int Rows { get; set; }
            public List<spSearchSkipOrders> Data { get; set; }
        }

        /// <summary>
        /// Calls spSearchSkipOrders with paging, sort and company-scoping parameters. If the
        /// procedure fails, the exception passes straight out and the using blocks dispose of the
        /// command and the connection.
        /// </summary>
        public static spSearchSkipOrdersDataOut GetFullTextData(
            int? startRowIndex, int? maximumRows,
            string searchText, string sortBy,
            bool quickSearchUserCompany, bool retrieveCompanyViaOutletForSkip, int? companyId, string clientCode, string connection)
        {
            var dataOut = new spSearchSkipOrdersDataOut { Rows = 0, Data = new List<spSearchSkipOrders>() };

            using (var conection = new SqlConnection(connection))
            {
                using (var command = new SqlCommand())
                {
                    command.CommandText = "spSearchSkipOrders";
                    command.Connection = conection;
                    command.CommandType = CommandType.StoredProcedure;

                    // The page index and page size are passed unchanged, so any paging arithmetic
                    // is left to the procedure.
                    command.Parameters.Add("@PageIndex", SqlDbType.Int).Value = startRowIndex;
                    command.Parameters.Add("@PageSize", SqlDbType.Int).Value = maximumRows;
                    command.Parameters.Add("@SearchText", SqlDbType.NVarChar, 250).Value = searchText;
                    command.Parameters.Add("@OrderBy", SqlDbType.NVarChar, 200).Value = sortBy;
                    command.Parameters.Add("@QuickSearchUserCompany", SqlDbType.Bit).Value = quickSearchUserCompany;
                    // This flag is forwarded as a bit for the procedure to use when choosing how
                    // it resolves an order's company.
                    command.Parameters.Add("@RetrieveCompanyViaOutletForSkip", SqlDbType.Bit).Value = retrieveCompanyViaOutletForSkip;
                    // A missing company id is sent as 0, so the procedure always receives a
                    // number.
                    command.Parameters.Add("@CompanyId", SqlDbType.Int).Value = companyId ?? 0;
                    // clientCode is passed as the @CompanyCode string, with a declared size of
                    // 200.
                    command.Parameters.Add("@CompanyCode", SqlDbType.NVarChar, 200).Value = clientCode;

                    // The connection is opened explicitly, so Fill leaves it open, and it has to
                    // be closed after the fill.
                    conection.Open();

                    var da = new SqlDataAdapter(command);
                    var ds = new DataSet();
                    // Both result sets are buffered here. The order rows land in Tables[0] and the
                    // count lands in Tables[1].
                    da.Fill(ds);

                    // The connection is closed before mapping starts, because everything needed is
                    // already held in the DataSet.
                    conection.Close();

                    var dt = ds.Tables[0];

                    // The column names must match the procedure's output exactly, or Field throws.
                    // Id is read as a non-nullable long, so a DBNull there throws, while the other
                    // numeric and date columns are read as nullable. The type codes LastJobType
                    // and ImportJobType are copied without conversion.
                    dataOut.Data = dt.AsEnumerable().Select(row =>
                        new spSearchSkipOrders
                        {
                            Id = row.Field<long>("Id"),
                            OrderNo = row.Field<string>("OrderNo"),
                            AccountId = row.Field<int?>("AccountId"),
                            AddressId = row.Field<int?>("AddressId"),
                            AccountNo = row.Field<string>("AccountNo"),
                            AccountName = row.Field<string>("AccountName"),
                            DeliveryAddressName = row.Field<string>("DeliveryAddressName"),
                            DeliveryAddressLine1 = row.Field<string>("DeliveryAddressLine1"),
                            DeliveryAddressPostcode = row.Field<string>("DeliveryAddressPostcode"),
                            Product = row.Field<string>("Product"),
                            WasteType = row.Field<string>("WasteType"),
                            Outlet = row.Field<string>("Outlet"),
                            Created = row.Field<DateTime?>("Created"),
                            JobCount = row.Field<int?>("JobCount"),
                            OnSite = row.Field<int?>("OnSite"),
                            LastJobDate = row.Field<DateTime?>("LastJobDate"),
                            LastJobType = row.Field<int?>("LastJobType"),
                            OutletCompanyCode = row.Field<string>("OutletCompanyCode"),
                            AccountCompanyCode = row.Field<string>("AccountCompanyCode"),
                            CopiedFromOrderId = row.Field<long?>("CopiedFromOrderId"),
                            ImportJobType = row.Field<int?>("ImportJobType"),
                            OutletId = row.Field<int?>("OutletId"),
                            OutletActivityId = row.Field<int?>("OutletActivityId")
                        }).ToList();

                    // The count is the single value at row 0, column 0 of the second table. For
                    // example, a page of 20 rows out of 135 matches would give Data.Count 20 and
                    // Rows 135.
                    var rows = ds.Tables[1].Rows[0][0];

                    // The conversion runs only when the cell value is not null, and otherwise Rows
                    // keeps its starting value of 0.
                    if (rows != null)
                    {
                        dataOut.Rows = Convert.ToInt32(rows);
                    }
                }
            }

            // The result is returned after both using blocks have disposed of the command and the
            // connection.
            return dataOut;
        }
    }
}
