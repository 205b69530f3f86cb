/*
 * Searches accounts in one of two ways, chosen by textDataEnable. With it set, the text is wrapped
 * as a quoted prefix term and sent to the spSearchAccounts stored procedure, which returns one
 * page of rows as a list together with a total count. Otherwise a LINQ query matches the text
 * against account and address fields and returns an unexecuted IQueryable ordered by name, leaving
 * paging and counting to the caller. ReturnData carries either result, and IsSprocData tells the
 * caller which member to read.
 */
#region // Usings

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq.SqlClient;
using System.Data.SqlClient;
using System.Linq;

using Zalronia.Core;
using Zalronia.DataBase;

#endregion

namespace FenbeNia.Search
{
	public class TopSearchAccountsHelper
	{
        #region // Return Classes

        /// <summary>
        /// One result row shared by both search paths. On the LINQ path, company and address fields
        /// are empty strings when the account has no linked company or address; on the procedure
        /// path they hold whatever the columns return.
        /// </summary>
        public class AccountData
        {
            public Int64 Id { get; set; }
            public string AccountNo { get; set; }
            public string Name { get; set; }
            public string CompanyCode { get; set; }
            public string Line1 { get; set; }
            public string Line2 { get; set; }
            public string Line3 { get; set; }
            public string Town { get; set; }
            public string Postcode { get; set; }
            public bool Live { get; set; }
            public bool OnStop { get; set; }
        }

        /// <summary>
        /// Procedure result: one page of rows plus the total match count read from the procedure's
        /// second result set.
        /// </summary>
        public class spSearchAcccountDataOut
        {
            public int Rows { get; set; }
            public List<AccountData> Data { get; set; }
        }

        /// <summary>
        /// Only one of QueryableData and ListData is set per call; TotalRowCount is filled only on
        /// the procedure path and otherwise stays 0.
        /// </summary>
        public class ReturnData
        {
            public bool IsSprocData { get; set; }
            public int TotalRowCount { get; set; }
            public IQueryable<AccountData> QueryableData { get; set; }
            public List<AccountData> ListData { get; set; }
        }

        #endregion

        #region // Methods

        public static ReturnData GetAccounts(string searchText, bool quickSearchUserCompany, int? companyId, bool textDataEnable, string sortExpression, int? startRowIndex, int? maximumRows, string clientCode, ZalroniaDataContext dc)
        {
            var returnData = new ReturnData { IsSprocData = false, TotalRowCount = 0 };

            // --------------------------------------------------------------------------------------------------------
            // Text data enabled
            if (textDataEnable)
            {
                // Example: abc becomes "abc*" with the double quotes included.
                searchText = string.Format("\"{0}*\"", searchText);

                // A null or empty sort expression defaults to Name, so the procedure always
                // receives an ordering.
                var orderedBy = string.IsNullOrEmpty(sortExpression) ? "Name" : sortExpression;

                // Uses the LINQ context's connection string, so the procedure queries the same
                // database on a separate connection.
                var queryData = GetFullTextData(startRowIndex, maximumRows, searchText, orderedBy, quickSearchUserCompany, companyId, clientCode, dc.Connection.ConnectionString);

                returnData.ListData = queryData.Data;
                returnData.IsSprocData = true;
                returnData.TotalRowCount = queryData.Rows;
            }

            // --------------------------------------------------------------------------------------------------------
            // Text data not enabled - use 'contains' search on db tables
            else
            {
                // No text data table currently exists for accounts and so the search has to be code generated
                // note - it has been decided that this search 'contains' search on each field is reasonably quick and single join / single field - if needed also these fields can be added to my add search text fields
                var allResults = dc.Accounts.Where(a => a.Deleted == false && a.Active == true &&
                                                    (a.AccountNo.Contains(searchText) ||
                                                    a.Name.Contains(searchText) ||
                                                    a.AccountNoAlternative.Contains(searchText) ||
                                                    (a.AddressId.HasValue ? a.Address.Name.Contains(searchText) : false) ||
                                                    (a.AddressId.HasValue ? a.Address.Line1.Contains(searchText) : false) ||
                                                    (a.AddressId.HasValue ? a.Address.Line2.Contains(searchText) : false) ||
                                                    (a.AddressId.HasValue ? a.Address.Line3.Contains(searchText) : false) ||
                                                    (a.AddressId.HasValue ? a.Address.Town.Contains(searchText) : false) ||
                                                    (a.AddressId.HasValue ? a.Address.County.Contains(searchText) : false) ||
                                                    (a.AddressId.HasValue ? a.Address.Postcode.Contains(searchText) : false)));

                // get user company validations
                if (quickSearchUserCompany)
                {
                    // The company restriction applies only when requested; otherwise accounts from
                    // every company are searched.
                    allResults = allResults.Where(a => a.CompanyId == companyId);
                }

                // No database work happens here: the query runs when the caller enumerates it.
                // Live copies Active, which the filter already requires to be true, so every row
                // on this path has Live set to true.
                returnData.QueryableData = allResults.OrderBy(a => a.Name).Select(a => new AccountData
                {
                    Id = a.Id,
                    AccountNo = a.AccountNo,
                    Name = a.Name,
                    CompanyCode = a.CompanyId.HasValue ? a.Company.CompanyCode : "",
                    Line1 = a.AddressId.HasValue ? a.Address.Line1 : "",
                    Line2 = a.AddressId.HasValue ? a.Address.Line2 : "",
                    Line3 = a.AddressId.HasValue ? a.Address.Line3 : "",
                    Town = a.AddressId.HasValue ? a.Address.Town : "",
                    Postcode = a.AddressId.HasValue ? a.Address.Postcode : "",
                    Live = a.Active,
                    OnStop = a.OnStop
                });
            }

            return returnData;
        }

        public static spSearchAcccountDataOut GetFullTextData(int? startRowIndex, int? maximumRows, string searchText, string sortBy, bool quickSearchUserCompany, int? companyId, string clientCode, string connection)
        {
            // Starts with zero rows and an empty list, so the result has a defined value before
            // the procedure runs.
            var returnData = new spSearchAcccountDataOut { Rows = 0, Data = new List<AccountData>() };

            // set off the sproc to do the text data search
            using (SqlConnection conn = new SqlConnection(connection))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandText = "spSearchAccounts";
                    cmd.Connection = conn;
                    cmd.CommandType = CommandType.StoredProcedure;

                    // Paging values are passed straight through; the procedure decides which rows
                    // make up the page.
                    cmd.Parameters.Add("@PageIndex", SqlDbType.Int).Value = startRowIndex;
                    cmd.Parameters.Add("@PageSize", SqlDbType.Int).Value = maximumRows;
                    cmd.Parameters.Add("@SearchText", SqlDbType.NVarChar, 250).Value = searchText;
                    cmd.Parameters.Add("@OrderBy", SqlDbType.NVarChar, 200).Value = sortBy;
                    cmd.Parameters.Add("@QuickSearchUserCompany", SqlDbType.Bit).Value = quickSearchUserCompany;
                    // A null company id is sent as 0.
                    cmd.Parameters.Add("@CompanyId", SqlDbType.Int).Value = companyId ?? 0;

                    conn.Open();
                    var adp = new SqlDataAdapter(cmd);
                    var ds = new DataSet();
                    // Fill loads every result set the procedure returns into the DataSet, one
                    // table each. Table 0 holds the page rows and table 1 holds the count.
                    adp.Fill(ds);
                    conn.Close();

                    var tblData = ds.Tables[0];

                    // The Id column is read as int and widened into the Int64 property.
                    // Field<bool> on Live and OnStop throws if either column holds a null.
                    returnData.Data = tblData.AsEnumerable().Select(row => new AccountData
                    {
                        Id = row.Field<int>("Id"),
                        AccountNo = row.Field<string>("AccountNo"),
                        Name = row.Field<string>("AccountName"),
                        CompanyCode = row.Field<string>("CompanyCode"),
                        Line1 = row.Field<string>("Line1"),
                        Line2 = row.Field<string>("Line2"),
                        Line3 = row.Field<string>("Line3"),
                        Town = row.Field<string>("Town"),
                        Postcode = row.Field<string>("Postcode"),
                        Live = row.Field<bool>("Live"),
                        OnStop = row.Field<bool>("OnStop")
                    }).ToList();

                    // The total is the first cell of the second result set, so the second table
                    // must contain at least one row. Example: a value of 42 sets Rows to 42,
                    // whatever the page size.
                    var count = ds.Tables[1].Rows[0][0];
                    if (count != null)
                    {
                        returnData.Rows = Convert.ToInt32(count);
                    }
                }
            }

            return returnData;
        }

        #endregion
    }
}
