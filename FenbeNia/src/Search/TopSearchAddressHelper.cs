/*
 * Runs a paged full-text address search through the stored procedure spSearchAddresses and turns
 * its two result sets into a list of AddressData plus a total row count. GetFullTextData is the
 * only method. It opens its own connection, buffers everything into a DataSet, closes the
 * connection, and then maps the rows. The procedure has to return the page rows first and a
 * single-cell count second, because the method reads the tables by position.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SqlClient;

namespace FenbeNia.Search
{
    public class TopSearchAddressHelper
    {
        /// <summary>
        /// Holds a result in either a deferred IQueryable form or a materialised List form,
        /// together with a total count and the IsSprocData flag.
        /// </summary>
        public class ReturnData
        {
            public bool IsSprocData { get; set; }
            public int TotalRowCount { get; set; }
            public IQueryable<AddressData> QueryableData { get; set; }
            public List<AddressData> ListData { get; set; }
        }

        /// <summary>
        /// One address row as projected from the first result set of spSearchAddresses.
        /// </summary>
        public class AddressData
        {
            public long Id { get; set; }
            public string AccountNo { get; set; }
            public string AddressNo { get; set; }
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
        /// Holds one page of rows in Data, while Rows carries the procedure's total match count and
        /// not Data.Count.
        /// </summary>
        public class spSearchAddressDataOut
        {
            public int Rows { get; set; }
            public List<AddressData> Data { get; set; }
        }

        /// <summary>
        /// Returns an object whose Rows is 0 and whose Data is empty until the procedure's results
        /// replace them.
        /// </summary>
        public static spSearchAddressDataOut GetFullTextData(
            int? startRowIndex, int? maximumRows,
            string searchText, string sortBy,
            bool quickSearchUserCompany, int? companyId, string clientCode, bool includeNotLive, string connection)
        {
            var dataOut = new spSearchAddressDataOut { Rows = 0, Data = new List<AddressData>() };

            using (var conection = new SqlConnection(connection))
            {
                using (var command = new SqlCommand())
                {
                    command.CommandText = "spSearchAddresses";
                    command.Connection = conection;
                    command.CommandType = CommandType.StoredProcedure;

                    command.Parameters.Add("@PageIndex", SqlDbType.Int).Value = startRowIndex;
                    command.Parameters.Add("@PageSize", SqlDbType.Int).Value = maximumRows;
                    // The declared size of 250 limits how much of the search text is sent, and the
                    // sort expression below is limited to 200.
                    command.Parameters.Add("@SearchText", SqlDbType.NVarChar, 250).Value = searchText;
                    command.Parameters.Add("@OrderBy", SqlDbType.NVarChar, 200).Value = sortBy;
                    command.Parameters.Add("@QuickSearchUserCompany", SqlDbType.Bit).Value = quickSearchUserCompany;
                    command.Parameters.Add("@IncludeNotLive", SqlDbType.Bit).Value = includeNotLive;
                    // A null companyId is sent as 0, so the procedure always receives an integer
                    // here.
                    command.Parameters.Add("@CompanyId", SqlDbType.Int).Value = companyId ?? 0;

                    conection.Open();

                    var da = new SqlDataAdapter(command);
                    var ds = new DataSet();
                    // The DataSet gets one DataTable per result set, in the order the procedure
                    // returns them.
                    da.Fill(ds);

                    conection.Close();

                    var dt = ds.Tables[0];

                    // Field<int> and Field<bool> throw if the column is DBNull, so Id, Live and
                    // OnStop must never come back null.
                    dataOut.Data = dt.AsEnumerable().Select(row =>
                        new AddressData
                        {
                            Id = row.Field<int>("Id"),
                            AccountNo = row.Field<string>("AccountNo"),
                            AddressNo = row.Field<string>("AddressNo"),
                            Name = row.Field<string>("Name"),
                            CompanyCode = row.Field<string>("CompanyCode"),
                            Line1 = row.Field<string>("Line1"),
                            Line2 = row.Field<string>("Line2"),
                            Line3 = row.Field<string>("Line3"),
                            Town = row.Field<string>("Town"),
                            Postcode = row.Field<string>("Postcode"),
                            Live = row.Field<bool>("Live"),
                            OnStop = row.Field<bool>("OnStop")
                        }).ToList();

                    // The total count is read from the first column of the first row of the second
                    // result set.
                    var rows = ds.Tables[1].Rows[0][0];

                    if (rows != null)
                    {
                        dataOut.Rows = Convert.ToInt32(rows);
                    }
                }
            }

            return dataOut;
        }
    }
}
