/*
 * Holds the values of one direct posting line: nominal, department and VAT codes, a net amount, a
 * VAT amount kept as text, and a date.
 */
using System;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    public class SageDirectPostItem
    {
        public string NominalCode { get; set; }
        public string DeptCode { get; set; }
        public string VatCode { get; set; }
        public decimal NettAmount { get; set; }
        public string VATAmount { get; set; }
        public DateTime Date { get; set; }

        /// <summary>
        /// Copies each argument unchanged into its property without validation, so null or empty
        /// codes are kept as given, and every property can still be reassigned afterwards.
        /// </summary>
        public SageDirectPostItem(
            string nominalCode, 
            string deptCode, 
            string vatCode, 
            decimal nettAmount, 
            string vatAmount, 
            DateTime date
            )
        {
            this.NominalCode = nominalCode;
            this.DeptCode = deptCode;
            this.VatCode = vatCode;
            this.NettAmount = nettAmount;
            this.VATAmount = vatAmount;
            this.Date = date;                        
        }


    }
}
