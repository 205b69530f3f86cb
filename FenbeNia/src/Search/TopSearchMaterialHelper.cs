/*
 * Searches material orders for a quick-search screen and returns them as rows shaped for display.
 * GetOrders builds the result in one of two ways. One way calls GetFullTextData, which runs the
 * spSearchMaterialOrders stored procedure and copies its first result set into a list. The other
 * way builds a deferred LINQ query over MaterialOrders, narrowed by user outlets, by the
 * configured columns in FilterMaterialData and by company. ReturnData's IsSprocData flag tells the
 * caller whether ListData or QueryableData holds the rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using LinqKit;
using Zalronia.Core;
using Zalronia.DataBase;
using DataBase = Zalronia.DataBase;

namespace FenbeNia.Search
{
    public class TopSearchMaterialHelper
    {
        /// <summary>
        /// Only one of QueryableData and ListData is filled per call: ListData when IsSprocData is
        /// true, QueryableData otherwise. TotalRowCount is set only on the stored-procedure path
        /// and stays 0 on the query path.
        /// </summary>
        public class ReturnData
        {
            public bool IsSprocData { get; set; }
            public int TotalRowCount { get; set; }
            public IQueryable<OrderData> QueryableData { get; set; }
            public List<OrderData> ListData { get; set; }
        }

        /// <summary>
        /// One display row. The stored-procedure path leaves AccountId, AddressId, Copied and
        /// ShowPostcode unset and EnableDelete false. The query path sets EnableDelete to true and
        /// leaves the address-detail members null.
        /// </summary>
        public class OrderData
        {
            public long? ID { get; set; }
            /// <summary>
            /// Typed object because the stored-procedure path stores a string here, while the query
            /// path stores the entity's own OrderNo value.
            /// </summary>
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
            public string Outlet { get; set; }
            public DateTime? Created { get; set; }
            public int? JobCount { get; set; }
            public int? JobCountComplete { get; set; }
            public string Copied { get; set; }
            public bool EnableDelete { get; set; }
            /// <summary>
            /// These four members have internal setters and are filled only from stored-procedure
            /// rows.
            /// </summary>
            public string AddressNo { get; internal set; }
            public string DeliveryLine2 { get; internal set; }
            public string DeliveryLine3 { get; internal set; }
            public string Town { get; internal set; }
        }

        /// <summary>
        /// Several parameters feed only the stored-procedure path. On the query path the rows come
        /// back newest Id first, and the query runs only when the caller enumerates QueryableData.
        /// </summary>
        public static ReturnData GetOrders(
            string searchText,
            ClientCode clientCode,
            int inputTemplate,
            bool multiCompany,
            bool textDataEnable,
            bool quickSearchUserCompany,
            bool retrieveCompanyViaOutletForMaterial,
            string sortExpression,
            int? startRowIndex,
            int? maximumRows,
            int? companyId,
            bool hasUserOutlets,
            List<int> userOutlets,
            ZalroniaDataContext dc)
        {
            var ret = new ReturnData { IsSprocData = false, TotalRowCount = 0 };

            // The template number picks the edit page. For example, inputTemplate 3 gives
            // MaterialInputScreen3.aspx, and each row's OrderNoUrl appends ?orderId= and the row
            // Id.
            var inputScreen = string.Format("/Modules/Material/InputScreens/MaterialInputScreen{0}.aspx", inputTemplate);

            textDataEnable = false;

            if (textDataEnable)
            {
                // Wraps the text in quotes with a trailing asterisk, so abc becomes "abc*" before
                // it is passed to the procedure.
                searchText = string.Format("\"{0}*\"", searchText);

                var data = GetFullTextData(
                    startRowIndex,
                    maximumRows,
                    searchText,
                    sortExpression,
                    quickSearchUserCompany, retrieveCompanyViaOutletForMaterial,
                    companyId,
                    clientCode.ToString(), dc.Connection.ConnectionString);

                // Get data rows
                ret.ListData = data.Data.Select(et => new OrderData
                {
                    ID = et.Id,
                    OrderNo = et.OrderNo,
                    OrderNoUrl = inputScreen + "?orderId=" + et.Id,
                    AddressNo = et.AddressNo,
                    AccountCode = et.AccountNo,
                    AccountName = et.AccountName,
                    DeliveryName = et.DeliveryName,
                    DeliveryLine1 = et.Line1,
                    DeliveryLine2 = et.Line2,
                    DeliveryLine3 = et.Line3,
                    Town = et.Town,
                    Postcode = et.PostCode,
                    Outlet = et.Outlet,
                    Created = et.Created,
                    JobCount = et.JobCount,
                    JobCountComplete = et.JobCountComplete,
                    CompanyCode = et.CompanyCode,
                    Product = et.Product,
                }).ToList();
                // The flag tells the caller to read ListData rather than QueryableData.
                ret.IsSprocData = true;

                // The procedure's second result set supplies the full match count, which can
                // exceed the number of rows in this page.
                ret.TotalRowCount = data.Rows;
            }
            else
            {
                // Base filter: the order, its account and its address must not be deleted, and the
                // account must be active.
                var data = dc.MaterialOrders.Where(et =>
                    et.Deleted == false &&
                    et.Account.Deleted == false &&
                    et.Account.Active == true &&
                    et.Address.Deleted == false &&
                    et.Status != 2 //  is not invoice only (i.e. Send To Sage to show)
                    );

                if (hasUserOutlets)
                {
                    // Keeps orders that have at least one non-deleted item whose outlet is in
                    // userOutlets. Items with no outlet never match, so an empty userOutlets list
                    // removes every order.
                    data = data.Where(a => a.MaterialOrderItems.Any(x => !x.Deleted && x.OutletId != null ? userOutlets.Contains((int)x.OutletId) : false));
                }

                // Filters
                if (!string.IsNullOrEmpty(searchText))
                {
                    // Skipped for null or empty text, so a blank search returns every order that
                    // passed the earlier filters.
                    data = FilterMaterialData(data, searchText);
                }

                // User has user company which they can search by
                if (quickSearchUserCompany)
                {
                    if(retrieveCompanyViaOutletForMaterial)
                    {
                        // An item also counts as a match when it has no outlet or its outlet has
                        // no company. So an order whose only item lacks an outlet passes for any
                        // companyId.
                        data = data.Where(et => et.MaterialOrderItems.Any(mj => mj.Deleted == false && (mj.Outlet != null && mj.Outlet.CompanyId.HasValue ? mj.Outlet.CompanyId == companyId : true)));
                    }
                    else
                    {
                        data = data.Where(et => et.Account.CompanyId == companyId);
                    }
                }

                // Sorted by Id descending before projection. The projection's Any, First and Count
                // calls on child collections become part of the same deferred query.
                ret.QueryableData = data.OrderByDescending(et => et.Id).Select(et => new OrderData
                {
                    ID = et.Id,
                    OrderNo = et.OrderNo,
                    OrderNoUrl = inputScreen + "?orderId=" + et.Id,
                    AccountId = et.AccountId,
                    AddressId = et.AddressId,
                    CompanyCode = multiCompany == false
                                      ? ""
                                      : ( retrieveCompanyViaOutletForMaterial && et.MaterialOrderItems.Any(a => a.Deleted == false && a.Outlet != null && a.Outlet.Company != null)
                                            ? et.MaterialOrderItems.First(a => a.Deleted == false && a.Outlet != null && a.Outlet.Company != null).Outlet.Company.CompanyCode
                                            : (et.Account != null && et.Account.Company != null ? et.Account.Company.CompanyCode : "")),
                    AccountCode = et.AccountId.HasValue ? et.Account.AccountNo : "",
                    AccountName = et.AccountId.HasValue ? et.Account.Name : "",
                    DeliveryName = et.DeliveryAddressName,
                    DeliveryLine1 = et.DeliveryAddressLine1,
                    Postcode = et.DeliveryAddressPostcode,
                    Product = GetMaterialProductCode(et.MaterialOrderItems.FirstOrDefault(a => a.Deleted == false)),
                    Outlet = et.OutletId.HasValue ? et.Outlet.Code : "",
                    Created = et.Created,
                    JobCount = et.MaterialJobs.Count(a => a.Deleted == false),
                    JobCountComplete = et.MaterialJobs.Count(a => a.Deleted == false && a.Status == (int)JobStatusType.Complete),
                    EnableDelete = true,
                });
            }

            return ret;
        }

        private static string GetMaterialProductCode(DataBase.MaterialOrderItem item)
        {
            // Returns blank both when there is no item and when the item has no product.
            return item != null ? (item.ProductId.HasValue ? item.Product.Code : "") : "";
        }

        /// <summary>
        /// Builds one OR predicate from every search column switched on in AppConfig. Every column
        /// but OrderNo uses a substring Contains match.
        /// </summary>
        private static IQueryable<DataBase.MaterialOrder> FilterMaterialData(IQueryable<DataBase.MaterialOrder> data, string searchText)
        {
            // Starting from False makes each Or add a match condition. If no column is switched
            // on, the predicate stays false and no order matches.
            var predicate = PredicateBuilder.False<DataBase.MaterialOrder>();

            if (AppConfig.Value.QuickSearch.SearchColumns.Material.AccountNo)
            {
                predicate = predicate.Or(t => t.Account.AccountNo.Contains(searchText));
            }

            if (AppConfig.Value.QuickSearch.SearchColumns.Material.AccountNoAlternative)
            {
                predicate = predicate.Or(t => t.Account.AccountNoAlternative.Contains(searchText));
            }

            if (AppConfig.Value.QuickSearch.SearchColumns.Material.AccountName)
            {
                predicate = predicate.Or(t => t.Account.Name.Contains(searchText));
            }

            if (AppConfig.Value.QuickSearch.SearchColumns.Material.AddressNo)
            {
                predicate = predicate.Or(t => t.Address.AddressNo.Contains(searchText));
            }

            if (AppConfig.Value.QuickSearch.SearchColumns.Material.AddressName)
            {
                predicate = predicate.Or(t => t.Address.Name.Contains(searchText));
            }

            if (AppConfig.Value.QuickSearch.SearchColumns.Material.AddressShortName)
            {
                predicate = predicate.Or(t => t.Address.ShortName.Contains(searchText));
            }

            if (AppConfig.Value.QuickSearch.SearchColumns.Material.AddressLine1)
            {
                predicate = predicate.Or(t => t.Address.Line1.Contains(searchText));
            }

            if (AppConfig.Value.QuickSearch.SearchColumns.Material.AddressLine2)
            {
                predicate = predicate.Or(t => t.Address.Line2.Contains(searchText));
            }

            if (AppConfig.Value.QuickSearch.SearchColumns.Material.AddressLine3)
            {
                predicate = predicate.Or(t => t.Address.Line3.Contains(searchText));
            }

            if (AppConfig.Value.QuickSearch.SearchColumns.Material.AddressTown)
            {
                predicate = predicate.Or(t => t.Address.Town.Contains(searchText));
            }

            if (AppConfig.Value.QuickSearch.SearchColumns.Material.AddressCounty)
            {
                predicate = predicate.Or(t => t.Address.County.Contains(searchText));
            }

            if (AppConfig.Value.QuickSearch.SearchColumns.Material.AddressPostcode)
            {
                predicate = predicate.Or(t => t.Address.Postcode.Contains(searchText));
            }

            if (AppConfig.Value.QuickSearch.SearchColumns.Material.DeliveryAddressName)
            {
                predicate = predicate.Or(t => t.DeliveryAddressName.Contains(searchText));
            }

            if (AppConfig.Value.QuickSearch.SearchColumns.Material.DeliveryAddressLine1)
            {
                predicate = predicate.Or(t => t.DeliveryAddressLine1.Contains(searchText));
            }

            if (AppConfig.Value.QuickSearch.SearchColumns.Material.DeliveryAddressPostcode)
            {
                predicate = predicate.Or(t => t.DeliveryAddressPostcode.Contains(searchText));
            }

            if (AppConfig.Value.QuickSearch.SearchColumns.Material.OrderNo)
            {
                // OrderNo needs an exact text match, unlike the Contains columns. A search for 12
                // finds order 12 but not order 123, while it would still match account number A123
                // by substring.
                predicate = predicate.Or(t => t.OrderNo != null && t.OrderNo.ToString() == searchText);
            }

            if (AppConfig.Value.QuickSearch.SearchColumns.Material.CustOrderNo)
            {
                predicate = predicate.Or(t => t.CustOrderNo.Contains(searchText));
            }

            if (AppConfig.Value.QuickSearch.SearchColumns.Material.ContactEmail)
            {
                predicate = predicate.Or(t => t.ContactEmail.Contains(searchText));
            }

            if (AppConfig.Value.QuickSearch.SearchColumns.Material.OrderedByEmail)
            {
                predicate = predicate.Or(t => t.OrderedByEmail.Contains(searchText));
            }

            if (AppConfig.Value.QuickSearch.SearchColumns.Material.OrderedByTel)
            {
                predicate = predicate.Or(t => t.OrderedByTel.Contains(searchText));
            }

            if (AppConfig.Value.QuickSearch.SearchColumns.Material.ContactTel)
            {
                predicate = predicate.Or(t => t.ContactTel.Contains(searchText));
            }

            return data.Where(predicate);
        }

        /// <summary>
        /// Result of GetFullTextData: Rows is the total match count and Data the page of rows.
        /// </summary>
        public class spSearchMaterialOrdersDataOut
        {
            public int Rows { get; set; }

            public List<Zalronia.DataBase.SProcs.spSearchMaterialOrders> Data { get; set; }
        }

        /// <summary>
        /// Runs the stored procedure with paging, sort and company options. It expects two result
        /// sets: the page rows first, then one row whose first cell is the total count.
        /// </summary>
        public static spSearchMaterialOrdersDataOut GetFullTextData(
            int? startRowIndex,
            int? maximumRows,
            string searchText,
            string sortBy,
            bool quickSearchUserCompany,
            bool retrieveCompanyViaOutletForMaterial,
            int? companyId,
            string clientCode,
            string connection)

        {
            // Data starts as an empty list, so it is never null even before the procedure runs.
            var ret = new spSearchMaterialOrdersDataOut { Rows = 0, Data = new List<DataBase.SProcs.spSearchMaterialOrders>() };

            // The using blocks dispose the command and connection even when the procedure or Fill
            // throws.
            using (var conn = new SqlConnection(connection))
            {
                using (var cmd = new SqlCommand())
                {
                    cmd.CommandText = "spSearchMaterialOrders";
                    cmd.Connection = conn;
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add("@PageIndex", SqlDbType.Int).Value = startRowIndex;
                    cmd.Parameters.Add("@PageSize", SqlDbType.Int).Value = maximumRows;
                    cmd.Parameters.Add("@SearchText", SqlDbType.NVarChar, 250).Value = searchText;
                    cmd.Parameters.Add("@OrderBy", SqlDbType.NVarChar, 200).Value = sortBy;
                    cmd.Parameters.Add("@QuickSearchUserCompany", SqlDbType.Bit).Value = quickSearchUserCompany;
                    cmd.Parameters.Add("@RetrieveCompanyViaOutletForMaterial", SqlDbType.Bit).Value = retrieveCompanyViaOutletForMaterial;
                    // A null companyId is sent as 0.
                    cmd.Parameters.Add("@CompanyId", SqlDbType.Int).Value = companyId ?? 0;

                    conn.Open();

                    var da = new SqlDataAdapter(cmd);
                    var ds = new DataSet();

                    // Fill buffers every result set into the DataSet, which is why the connection
                    // can be closed before any row is read.
                    da.Fill(ds);

                    conn.Close();

                    var tab = ds.Tables[0];

                    // Field<long> on Id requires a non-null Id column. Each string column must
                    // really hold strings, or Field throws an InvalidCastException.
                    ret.Data = tab.AsEnumerable().Select(row => new DataBase.SProcs.spSearchMaterialOrders
                    {
                        Id = row.Field<long>("Id"),
                        OrderNo = row.Field<string>("OrderNo"),
                        AccountNo = row.Field<string>("AccountNo"),
                        AccountName = row.Field<string>("AccountName"),
                        DeliveryName = row.Field<string>("DeliveryName"),
                        Line1 = row.Field<string>("Line1"),
                        Line2 = row.Field<string>("Line2"),
                        Line3 = row.Field<string>("Line3"),
                        PostCode = row.Field<string>("Postcode"),
                        Outlet = row.Field<string>("Outlet"),
                        Created = row.Field<DateTime?>("Created"),
                        JobCount = row.Field<int?>("JobCount"),
                        JobCountComplete = row.Field<int?>("JobCountComplete"),
                        CompanyCode = row.Field<string>("CompanyCode"),
                        Product = row.Field<string>("Product"),
                    }).ToList();

                    // The first cell of the second result set carries the total count.
                    var obj = ds.Tables[1].Rows[0][0];

                    if (obj != null)
                    {
                        // Rows stays 0 when the cell is null.
                        ret.Rows = Convert.ToInt32(obj);
                    }
                }
            }

            return ret;
        }
    }
}
