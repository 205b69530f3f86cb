/*
 * Reads and writes the in-query state of a single transaction item. The getter copies activation
 * time, activating user and notes into an InQuery result, and returns an empty result for an
 * unknown id. The setter records the query type, notes and modifier, saves them, and returns false
 * only when the item is not found.
 */
using System;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Transactions
{
    public class TransactionInQueryHelper : TransactionBase
    {
        #region InQuery
        public static InQueryHelper.InQuery GetTransactionItemInQuery(int transactionItemId, ZalroniaDataContext dc)
        {
            var result = new InQueryHelper.InQuery();

            var transactionItem = dc.TransactionItems.FirstOrDefault(a => a.Id == transactionItemId);
            if (transactionItem == null) return result;

            result.Id = transactionItem.Id;
            // The timestamp is turned into text with ToString, so its format follows the current
            // culture; a missing timestamp gives an empty string.
            result.Activated = transactionItem.InQueryActivated.HasValue ? transactionItem.InQueryActivated.ToString() : "";
            result.ActivatedBy = transactionItem.InQueryActivatedBy != "" ? transactionItem.InQueryActivatedBy : "";
            result.Notes = transactionItem.InQueryNotes ?? "";
            return result;
        }

        public static bool SetTransactionItemInQuery(int transactionItemId, string type, string notes, string user, ZalroniaDataContext dc)
        {
            var transactionItem = dc.TransactionItems.FirstOrDefault(a => a.Id == transactionItemId);
            if (transactionItem == null) return false;

            transactionItem.LastModified = DateTime.Now;
            transactionItem.LastModifiedBy = user;
            // An unknown type code stores a null type id; the previous activation stamp is then
            // kept, while the notes and modifier are still saved.
            transactionItem.InQueryTypeId = InQueryHelper.GetInQueryIdFromCode(type, dc);
            if (transactionItem.InQueryTypeId.HasValue)
            {
                transactionItem.InQueryActivated = DateTime.Now;
                transactionItem.InQueryActivatedBy = user;
            }
            transactionItem.InQueryNotes = notes;
            dc.SubmitChanges();
            // True means the item existed and was saved, even if the type code matched nothing.
            return true;
        }

        #endregion
    }
}
