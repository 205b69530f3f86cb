/*
 * Serves a screen for managing trade suspensions: it supplies default filters, lists matching
 * suspensions a page at a time, exports them as CSV, returns their ids and changes a suspension's
 * end date. GetData, ExportToCSV and GetAllSuspensionIds all build their query through
 * GetSuspensions. That method turns the screen's account, address and excluded-account codes into
 * ids before filtering. UpdateEndDate works on one suspension: it saves the new date and logs it.
 * For suspensions that block collection generation, it also deletes collections in the extended
 * period.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using FenbeNia.Messaging;
using FenbeNia.Models.Modules.Trade.Suspensions;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Modules.Trade.Suspensions
{
    public partial class SuspensionManagementHelper
    {
        /// <summary>
        /// The default filter is a fortnight centred on now: on day D the range runs from D−7 to
        /// D+7. Both dates are stored as short date text in the current culture, and the list is
        /// sorted by end date ascending.
        /// </summary>
        public static SuspensionManagementVM GetSuspensionManagementVM()
        {
            SuspensionManagementVM model = new SuspensionManagementVM();

            var now = DateTime.Now;
            now = now.AddDays(-7);
            model.FromDate = now.ToShortDateString();
            now = DateTime.Now; //reset
            now = now.AddDays(7);
            model.ToDate = now.ToShortDateString();

            model.SortBy = "end-date";
            model.SortDirection = "asc";

            return model;
        }

        /// <summary>
        /// Filters by date range, account, address, excluded accounts and the model's selected ids.
        /// The query is returned unexecuted, so callers can count, sort and page it in the
        /// database.
        /// </summary>
        private static IQueryable<Suspension> GetSuspensions(SuspensionManagementVM model, ZalroniaDataContext dc)
        {
            IQueryable<Suspension> list = SuspensionHelper.GetSuspensions(new SuspensionHelper.GetSuspensionsParams()
            {
                FromDate = model.FromDate.ToNullDateTime(),
                ToDate = model.ToDate.ToNullDateTime(),
                AccountId = AccountHelper.GetAccountIdFromAccountNo(model.AccountNo, dc),
                AddressId = AddressHelper.GetAddressIdFromAddressNo(model.AddressNo, dc),
                ExcludedAccountIds = AccountHelper.GetAccountIdsFromCodeCommaString(model.ExcludedAccounts, dc),
                SuspensionIds = model.SelectedIds
            }, dc);

            return list;
        }

        /// <summary>
        /// One page of the suspensions matching the screen's filters. currentPage is zero-based;
        /// itemsPerPage of zero or less returns every match. Only "end-date" is a known SortBy.
        /// </summary>
        public static SuspensionManagementDataVM GetData(SuspensionManagementVM model, int currentPage, int itemsPerPage, ZalroniaDataContext dc)
        {
            SuspensionManagementDataVM data = new SuspensionManagementDataVM();

            var tempData = GetSuspensions(model, dc);

            // Counted before paging, so Count is the total number of matches rather than the page
            // size.
            data.Count = tempData.Count();

            // Any SortBy other than "end-date" applies no ordering here, so page contents follow
            // whatever order the query returns.
            switch (model.SortBy)
            {
                case "end-date":
                    // Id breaks ties between equal end dates so that pages neither overlap nor
                    // skip rows. It stays ascending even when end dates run descending.
                    if (model.SortDirection == "asc")
                        tempData = tempData.OrderBy(a => a.To).ThenBy(a => a.Id);
                    else
                        tempData = tempData.OrderByDescending(a => a.To).ThenBy(a => a.Id);
                    break;
            }

            // For example, page 2 with 25 per page skips 50 rows and takes the next 25.
            if (itemsPerPage > 0)
                tempData = tempData.Skip(currentPage * itemsPerPage).Take(itemsPerPage);

            // Related records may be missing, so each display field falls back to an empty string.
            data.Data = tempData.Select(a => new SuspensionManagementDataItemVM
            {
                Id = a.Id,
                FromDate = a.From,
                ToDate = a.To,
                AccountNo = a.Account != null ? a.Account.AccountNo : "",
                AddressName = a.Address != null ? a.Address.Name : "",
                TradeContractNo = a.TradeContract != null ? a.TradeContract.ContractNo : "",
                ProductCode = a.TradeContractItem != null && a.TradeContractItem.Product != null ? a.TradeContractItem.Product.Code : ""
            }).ToArray();

            return data;
        }

        public static System.IO.MemoryStream ExportToCSV(SuspensionManagementVM model, string type, ZalroniaDataContext dc)
        {
            // Calls with page zero and zero per page, so the export holds every match, not the
            // screen's current page.
            var data = GetData(model, 0, 0, dc);
            var list = data.Data.ToList();

            CsvBuilder cb = new CsvBuilder();

            List<string> headerRow = new List<string> { "Id", "From", "To", "Account No", "Address Name", "Trade Contract No", "Product" };
            // The "update-end-date" export adds two columns that preview an end-date change. Any
            // other type gives only the base seven columns.
            switch (type)
            {
                case "update-end-date":
                    headerRow.Add("New to Date");
                    headerRow.Add("Difference (Days)");
                    break;
            }
            cb.AppendRecord(headerRow.ToArray());

            foreach (var item in list)
            {
                List<string> row = new List<string> { item.Id.ToString(), item.FromDateString, item.ToDateString, item.AccountNo, item.AddressName, item.TradeContractNo, item.ProductCode };

                switch (type)
                {
                    case "update-end-date":
                        // Rows fill the extra columns only when UpdateEndDate is set, so without
                        // it they are two cells shorter than the header. The difference is the new
                        // date minus the current end date in whole days. Ending on day 10 and
                        // moving to day 25 gives 15, moving earlier gives a negative number, and
                        // no current end date gives a blank.
                        if (model.UpdateEndDate.HasValue)
                        {
                            row.Add(model.UpdateEndDate.Value.ToShortDateString());
                            row.Add(item.ToDate.HasValue ? (Convert.ToInt32((model.UpdateEndDate.Value.Date - item.ToDate.Value.Date).TotalDays)).ToString() : "");
                        }
                        break;
                }

                cb.AppendRecord(row.ToArray());
            }

            // Encoding.Unicode writes the text as UTF-16 little-endian.
            byte[] byteArray = System.Text.Encoding.Unicode.GetBytes(cb.ToString());
            return new System.IO.MemoryStream(byteArray);
        }

        /// <summary>
        /// Uses the same filters as GetData but is unsorted and unpaged, returning only ids.
        /// </summary>
        public static List<int> GetAllSuspensionIds(SuspensionManagementVM model, ZalroniaDataContext dc)
        {
            var data = GetSuspensions(model, dc);
            return data.Select(a => a.Id).ToList();
        }

        public static GenericResponse UpdateEndDate(int suspensionId, DateTime? newEndDate, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            GenericResponse response = new GenericResponse() { Success = true };

            // A missing date is rejected before the database is touched.
            if (!newEndDate.HasValue)
            {
                response.Success = false;
                response.Message = "New end date is required";
            }
            if (!response.Success)
            {
                return response;
            }

            try
            {
                var entity = dc.Suspensions.FirstOrDefault(a => a.Id == suspensionId);
                // An unknown id changes nothing yet still reports success.
                if (entity != null)
                {
                    var currentEndDate = entity.To;

                    entity.To = newEndDate.Value;
                    entity.LastModified = DateTime.Now;
                    entity.LastModifiedBy = user;
                    // The new date is saved before logging and collection clean-up. An exception
                    // in either of those therefore lands in the catch with the new date already
                    // stored.
                    dc.SubmitChanges();

                    LogHelper.Log(LogAction.UPDATE, $"Suspension end date updated from {currentEndDate} to {newEndDate.Value}", entity.AccountId, entity.AddressId, entity.Id.ToString(), LogType.SUSPENSIONS_RULE, dc);

                    //
                    //Delete any collections due between the current suspension end date and the new updated end date
                    //
                    if (entity.DisableCollectionGeneration && currentEndDate < newEndDate)
                    {
                        var fromDate = entity.From;

                        //if suspension has been running we ideally want to leave existing collections if possible
                        if (fromDate <= DateTime.Today)
                        {
                            fromDate = DateTime.Today.AddDays(1);
                        }

                        CollectionHelper.DeleteCollectionsBySuspensionAndDate(entity, fromDate, entity.To, user, dc, mc);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes an unsuccessful response carrying its message, and the
                // full stack trace goes to the error log.
                response.Success = false;
                response.Message = $"Error updating suspension {suspensionId} end date {newEndDate.Value.ToShortDateString()}, error: {ex.Message}";
                LogHelper.LogErrorTo4Net($"Error in SuspensionManagementHelper.UpdateEndDate({suspensionId}), error: {ex.Message} \r\n {ex.StackTrace}");
            }

            return response;
        }
    }
}
