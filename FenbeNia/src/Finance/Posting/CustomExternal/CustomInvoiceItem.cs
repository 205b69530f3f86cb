/*
 * Holds one invoice line as a flat set of settable values: its coding, quantities and amounts,
 * VAT, product, account and address references, delivery details and third-party fields. Its only
 * logic is a read-only property that joins the contract number with the first account reference
 * when both have content.
 */
using System;
using FenbeNia.Finance.Posting;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia.Finance.Posting.CustomExternal
{
    public class CustomInvoiceItem
    {
        public long InvoiceId { get; set; }
        public long ItemId { get; set; }
        public int LineNumber { get; set; }
        public string NominalCode { get; set; }
        public string CostCentreCode { get; set; }
        public string DepartmentCode { get; set; }
        /// <summary>
        /// Nullable, so a line may carry no invoice date; DeliveryDate is nullable in the same way.
        /// </summary>
        public DateTime? InvoiceDate { get; set; }
        public decimal Qty { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Nett { get; set; }
        public decimal Vat { get; set; }
        public string VatCode { get; set; }
        public string ThirdPartyVATCode { get; set; }
        public decimal VatRate { get; set; }
        /// <summary>
        /// ProductId, OutletId, AccountId and VehicleId are nullable, so each may be absent from a
        /// line.
        /// </summary>
        public int? ProductId { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        public int? OutletId { get; set; }
        public int? AccountId { get; set; }
        public int? VehicleId { get; set; }
        public bool CashSale { get;  set; }
        public DateTime? DeliveryDate { get; set; }
        public string UnitOfSale { get; set; }
        public string UnitOfSaleDescription { get; set; }
        public string ThirdPartyContractNo { get; set; }
        public string ThirdPartyUsername { get; set; }
        public string ThirdPartyPassword { get; set; }
        public string TicketNo { get; set; }
        public string AccountReference1 { get; set; }
        public string AccountReference2 { get; set; }
        public string AccountReference3 { get; set; }
        public string AccountReference4 { get; set; }
        public string AccountExternalReference1 { get; set; }
        public string AccountExternalReference2 { get; set; }
        public string AccountExternalReference3 { get; set; }
        public string AccountExternalReference4 { get; set; }
        public string AddressExternalReference1 { get; set; }
        public string AddressExternalReference2 { get; set; }
        public string AddressExternalReference3 { get; set; }
        public string AddressExternalReference4 { get; set; }
        public string DeliveryAddressName { get; set; }
        public string DeliveryAddressLine1 { get; set; }
        public string DeliveryAddressLine2 { get; set; }
        public string DeliveryAddressLine3 { get; set; }
        public string DeliveryAddressTown { get; set; }
        public string DeliveryAddressCounty { get; set; }
        public string DeliveryAddressPostcode { get; set; }
        /// <summary>
        /// Worked out again on each read and never stored. For example, contract "C12" with
        /// reference "A7" gives "C12.A7"; otherwise the contract number is returned as it stands,
        /// so the result may be null or blank.
        /// </summary>
        public string ThirdPartyContractNoDotAccRef1
        {
            get
            {
                // Both values need visible characters, so a whitespace-only reference counts as
                // missing and no trailing dot such as "C12." is produced.
                if (!String.IsNullOrWhiteSpace(ThirdPartyContractNo) && !String.IsNullOrWhiteSpace(AccountReference1))
                {
                    return ThirdPartyContractNo + "." + AccountReference1;
                }
                else
                    return ThirdPartyContractNo;
            }
        }
    }
}
