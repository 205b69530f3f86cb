/*
 * Converts stored rebate type integers into display labels, and parses text into a RebateType with
 * a fallback.
 */
using System;


namespace Zalronia.Core
{
    public class RebateHelper
    {
        public enum RebateType
        {
            TransactionNoInvoice = 0,
            Transaction = 1,
            CreditNote = 2,
            Matrix = 3,
            Purchasing = 4
        }

        /// <summary>
        /// Returns a human friendly rebate type given a database value of int
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetUserFriendlyRebateType(int type)
        {
            // Only codes 0 to 2 get labels. Matrix, Purchasing and any other number give an empty
            // string.
            switch (type)
            {
                case (int)RebateType.TransactionNoInvoice: return "Transaction No Invoice";
                case (int)RebateType.Transaction: return "Transaction";
                case (int)RebateType.CreditNote: return "Credit Note";
                default: return "";

            }
        }

        public static RebateType GetRebateType(string typeString)
        {
            RebateType rebateType;

            // Enum.TryParse accepts member names or numbers, so "Matrix" and "3" both give Matrix.
            // Null or unknown text falls back to TransactionNoInvoice.
            return Enum.TryParse(typeString, out rebateType) ? rebateType : RebateType.TransactionNoInvoice;
        }
    }
}
