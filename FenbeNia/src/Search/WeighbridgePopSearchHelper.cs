/*
 * Produces rows for a weighbridge ticket pop-up search as string arrays ready for display. With
 * full text enabled and non-empty search text, GetFullTextData runs the
 * GetWeighbridgeTicketsFullText procedure; otherwise the data context's GetWeighbridgeTickets call
 * is used. Both paths can narrow the results to the user's outlets. Each ticket then becomes an
 * array of its id, a fixed string, HTML-wrapped ticket and date cells, account, address name,
 * postcode and vehicle.
 */
#region // Usings

using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;

using Zalronia.Core;
using Zalronia.DataBase;

#endregion

namespace FenbeNia.Search
{
	public class WeighbridgePopSearchHelper
	{
        #region // Return Classes
        
        /// <summary>
        /// Row shape of the full-text procedure's result; on this path TicketNo is text rather than
        /// a number.
        /// </summary>
        public class WeighbridgeData
        {
            public long Id { get; set; }

            public string TicketNo { get; set; }

            public DateTime? Date { get; set; }

            public string AccountNo { get; set; }

            public string AddressName { get; set; }

            public string Postcode { get; set; }

            public string Vehicle { get; set; }

            public int? OutletId { get; set; }
        }

        #endregion

        #region // Methods

        /// <summary>
        /// A null or empty search text always takes the standard path, even when full text is
        /// enabled.
        /// </summary>
        public static List<string[]> GetPopSearch(string searchText, int? userCompanyId, bool retrieveCompanyViaOutletForWeighbridge, bool textDataEnable, List<int> userOutlets, bool hasUserOutlets, ZalroniaDataContext dc)
        {
            var results = new List<string[]>();

            // Text is enabled
            if (textDataEnable && !string.IsNullOrEmpty(searchText))
            {
                // set off the sproc to do the text data search
                var data = GetFullTextData(searchText, userCompanyId, retrieveCompanyViaOutletForWeighbridge, dc.Connection.ConnectionString);

                // filter by user outlets
                if (hasUserOutlets)
                {
                    // While outlet filtering applies, tickets with no outlet are dropped; when
                    // hasUserOutlets is false, userOutlets is never read.
                    data = data.Where(a => a.OutletId.HasValue ? userOutlets.Contains(a.OutletId.Value) : false).ToList();
                }

                // The elements always come in the same order, eight per row. A null TicketNo here
                // gives an empty centred div, not &nbsp;. The date uses dd/MM/yyyy, so day 5 of
                // month 3 starts 05/03; the slash is the current culture's date separator.
                results = data.Select(a => new[] { a.Id.ToString(), "9|13|15|43|10|10", "<div style='text-align:center;'>" + a.TicketNo + "</div>", "<div style='text-align:center;'>" + (a.Date.HasValue ? a.Date.Value.ToString("dd/MM/yyyy") : "&nbsp;") + "</div>", a.AccountNo, a.AddressName, a.Postcode, a.Vehicle }).ToList();
            }
            // not enabled - standard search
            else
            {
                // ToList runs the database call at once, so outlet filtering and formatting happen
                // in memory.
                var data = dc.GetWeighbridgeTickets(searchText, userCompanyId, retrieveCompanyViaOutletForWeighbridge).ToList();

                // filter by user outlets
                if (hasUserOutlets)
                {
                    // Same outlet rule as the full-text path: a ticket without an outlet never
                    // survives the filter.
                    data = data.Where(a => a.OutletId.HasValue ? userOutlets.Contains(a.OutletId.Value) : false).ToList();
                }

                // TicketNo is nullable on this path. A missing ticket or date renders as &nbsp; so
                // the cell is not empty.
                results = data.Select(a => new[] { a.Id.ToString(), "9|13|15|43|10|10", "<div style='text-align:center;'>" + (a.TicketNo.HasValue ? a.TicketNo.ToString() : "&nbsp;") + "</div>", "<div style='text-align:center;'>" + (a.Date.HasValue ? a.Date.Value.ToString("dd/MM/yyyy") : "&nbsp;") + "</div>", a.AccountNo, a.AddressName, a.Postcode, a.Vehicle }).ToList();
            }

            return results;
        }

        public static List<WeighbridgeData> GetFullTextData(string searchText, int? userCompanyId, bool retrieveCompanyViaOutletForWeighbridge, string connection)
        {
            // Replaced by the mapped list once the procedure returns.
            var data = new List<WeighbridgeData>();

            // set off the sproc to do the text data search
            using (SqlConnection conn = new SqlConnection(connection))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandText = "GetWeighbridgeTicketsFullText";
                    cmd.Connection = conn;
                    cmd.CommandType = CommandType.StoredProcedure;

                    // The parameter size is 50, so longer search text is cut to 50 characters
                    // before it is sent.
                    cmd.Parameters.Add("@SearchText", SqlDbType.NVarChar, 50).Value = searchText;
                    // A null company id is sent as 0.
                    cmd.Parameters.Add("@UserCompanyId", SqlDbType.Int).Value = !userCompanyId.HasValue ? 0 : userCompanyId.Value;
                    cmd.Parameters.Add("@RetrieveCompanyViaOutletForWeighbridge", SqlDbType.Bit).Value = retrieveCompanyViaOutletForWeighbridge;

                    conn.Open();
                    var adp = new SqlDataAdapter(cmd);
                    var ds = new DataSet();
                    // Only the first result set is read; any further tables the procedure returns
                    // are ignored.
                    adp.Fill(ds);
                    conn.Close();

                    // Field<T> throws if a column's type does not match T, so Id must come back as
                    // a 64-bit integer; Date and OutletId are read as nullable and may be null.
                    data = ds.Tables[0].AsEnumerable().Select(row => new WeighbridgeData
                    {
                        Id = row.Field<Int64>("Id"),
                        TicketNo = row.Field<string>("TicketNo"),
                        Date = row.Field<DateTime?>("Date"),
                        AccountNo = row.Field<string>("AccountNo"),
                        AddressName = row.Field<string>("AddressName"),
                        Postcode = row.Field<string>("Postcode"),
                        Vehicle = row.Field<string>("Vehicle"),
                        OutletId = row.Field<int?>("OutletId")
                    }).ToList();
                }
            }

            return data;
        }

        #endregion
    }
}
