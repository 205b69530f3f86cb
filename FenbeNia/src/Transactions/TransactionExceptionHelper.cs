/*
 * Marks transaction exception records as confirmed or resolved, and lists the unconfirmed ones
 * through optional filters. Confirm and Resolve each look up one row by id, stamp it with the
 * local time and the user, and save; an unknown id changes nothing. GetData builds a deferred
 * query over exceptions with no Confirmed stamp, narrows it step by step, and only runs it at the
 * final ToList. Confirming therefore removes a row from GetData, while resolving keeps it listed
 * and selectable through ResolvedOptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Zalronia.DataBase;

using DT = System.DateTime;
using Zalronia.Core;
namespace FenbeNia.Transactions
{
    public class TransactionExceptionHelper
    {
        #region Objects
        /// <summary>
        /// Filter input for GetData: ResolvedOptions "1" keeps resolved rows, "2" keeps unresolved
        /// rows, and any other value, null included, applies no resolved filter.
        /// </summary>
        public class TransactionExceptionParams
        {
            public String ResolvedOptions { get; set; }
            public int? EventType { get; set; }
            public DT? FromDate { get; set; }
            public DT? ToDate { get; set; }
            
        }

        public class TransactionExceptionOut
        {
            public String LookUpId { get; set; }            
            public String EventType { get; set; }
            public String DisplayLink { get; set; }
            public String DisplayId { get; set; }
            public bool Resolved { get; set; }
            public String DisplayResolve { get; set; }
            public String DisplayResolved { get; set; }

            public long Id { get; set; }
            public DT? EventTimestamp { get; set; }
            public DT? TransactionTimestamp { get; set; }
            public int? EventTypeId { get; set; }
            public String Exception { get; set; }
            public String Notes { get; set; }
        }

        public static void ConfirmTransactionException(long id, string user, ZalroniaDataContext dc)
        {
            // FirstOrDefault returns null for an unknown id, so the method then does nothing and
            // SubmitChanges is not called.
            var dbItem = dc.TransactionExceptions.FirstOrDefault(a => a.Id == id);
            if (dbItem != null)
            {
                // Setting Confirmed is what excludes this row from GetData's base query.
                dbItem.Confirmed = DT.Now;
                dbItem.ConfirmedBy = user;

                dc.SubmitChanges();
            }
        }

        public static void ResolveTransactionException(long exceptionId, String username, ZalroniaDataContext dc)
        {
            var dbItem = dc.TransactionExceptions.FirstOrDefault(a => a.Id == exceptionId);
            if (dbItem != null)
            {
                // Resolving does not hide the row from GetData; it only changes which
                // ResolvedOptions value matches it.
                dbItem.Resolved = DT.Now;
                dbItem.ResolvedBy = username;
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// param is dereferenced without a check, so it must not be null; a null
        /// processableEventTypeIds means no type restriction, while an empty array matches no rows.
        /// </summary>
        public static List<TransactionException> GetData(int[] processableEventTypeIds, TransactionExceptionHelper.TransactionExceptionParams param, ZalroniaDataContext dc)
        {
            var query = dc.TransactionExceptions.Where(t => t.Confirmed == null);
            if (processableEventTypeIds != null)
            {
                // Once an id list is given, rows whose EventTypeId is null are dropped as well.
                query = query.Where(a => a.EventTypeId.HasValue && processableEventTypeIds.Contains(a.EventTypeId.Value));
            }


            if (param.ResolvedOptions == "1")
            {
                query = query.Where(a => a.Resolved.HasValue == true);
            }
            else if (param.ResolvedOptions == "2")
            {
                query = query.Where(a => a.Resolved.HasValue == false);
            }

            if (param.EventType.HasValue)
            {
                query = query.Where(a => a.EventTypeId == param.EventType);
            }

            if (param.FromDate != null)
            {
                // Rows without a TransactionTimestamp pass both date bounds: with FromDate 1
                // March, an undated row is kept while one stamped 28 February is dropped.
                query = query.Where(a => a.TransactionTimestamp.HasValue ? param.FromDate <= a.TransactionTimestamp : true);
            }

            if (param.ToDate != null)
            {
                // The bound is inclusive and includes the time, so a ToDate at midnight excludes
                // later times on that same day.
                query = query.Where(a => a.TransactionTimestamp.HasValue ? a.TransactionTimestamp <= param.ToDate : true);
            }

            // Newest ids come first; ToList is where the accumulated query is finally sent to the
            // database.
            return query.OrderByDescending(a => a.Id).ToList();
        }

        #endregion
    }
}
