/*
 * Plain data carriers for label, charge-line and weighbridge screens, with no behaviour beyond
 * public get/set properties. LabelVM and WeighbridgeVM derive from BaseVM, while ChargeItemVM does
 * not, so only those two carry whatever BaseVM adds. WeighbridgeVM gathers account, address and
 * weight values and links them to job items through a list and a JobItemDetails object. No
 * constructor sets any property, so reference and nullable values start null and value types start
 * at zero or false.
 */
using System.Collections.Generic;

namespace FenbeNia.Models.Modules.Haz
{
    public class LabelVM : BaseVM
    {
        public LabelVM()
        {

        }

        /// <summary>
        /// Nullable, so a label can exist with no id assigned.
        /// </summary>
        public long? Id { get; set; }
        public string Title { get; set; }
        public string DisposalOutletCode { get; set; }
        public string DisposalOutletDescription { get; set; }
        public string TicketNo { get; set; }
        public int Qty { get; set; }
        public string Description { get; set; }
        public string UnNumber { get; set; }
        public string UnNunmberDescription { get; set; }
        public string HazardCodes { get; set; }
        /// <summary>
        /// Date, Created and LastModified are strings rather than DateTime, so any formatting or
        /// parsing happens outside this class.
        /// </summary>
        public string Date { get; set; }
        public bool EHSRequired { get; set; }
        public string PackingGroupCode { get; set; }
        public string ShippingName { get; set; }
        /// <summary>
        /// Three fixed image-code slots; a label needing more would need another property.
        /// </summary>
        public string HazImageCode1 { get; set; }
        public string HazImageCode2 { get; set; }
        public string HazImageCode3 { get; set; }
        public string Created { get; set; }
        public string CreatedBy { get; set; }
        public string LastModified { get; set; }
        public string LastModifiedBy { get; set; }
    }

    public class ChargeItemVM
    {
        public ChargeItemVM()
        {
        }


        /// <summary>
        /// A charge item can point at an order, a quote or a job; all three are nullable and none
        /// is required here.
        /// </summary>
        public long? SkipOrderId { get; set; }
        public int? QuoteId { get; set; }
        public long? SkipJobId { get; set; }

        public int? ChargeItemId { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        public string UnitCode { get; set; }
        public string ContainerCode { get; set; }

        public string Notes { get; set; }

        public decimal? UnitPrice { get; set; }
        public decimal? Qty { get; set; }
        /// <summary>
        /// TotalPrice is stored, not computed from UnitPrice and Qty, so whoever fills it must keep
        /// the three consistent.
        /// </summary>
        public decimal? TotalPrice { get; set; }
        public string Reference { get; set; }

        //Additional fields for html gen
        public string OutletCode { get; set; }
        public string SearchText { get; set; }

        /// <summary>
        /// Defaults to false when not set.
        /// </summary>
        public bool AutoSelect { get; set; }
    }

    public class WeighbridgeVM : BaseVM
    {
        public WeighbridgeVM()
        {

        }

        /// <summary>
        /// Non-nullable, so an unset Id reads as 0 rather than null.
        /// </summary>
        public long Id { get; set; }
        public long? SkipJobId { get; set; }
        public long? SkipOrderId { get; set; }
        public int JobType { get; set; }
        public string Url { get; set; }
        public string OrderNo { get; set; }
        public int? AccountId { get; set; }
        public string AccountNo { get; set; }
        public string AccountName { get; set; }
        public int? AddressId { get; set; }
        public string AddressNo { get; set; }
        public string AddressName { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string AddressLine4 { get; set; }
        public string Postcode { get; set; }

        /// <summary>
        /// TicketNo is a long? here but a string on LabelVM, so moving it between the two needs a
        /// conversion.
        /// </summary>
        public long? TicketNo { get; set; }
        public long? WeighbridgeJobId { get; set; }

        /// <summary>
        /// Gross and net weights carry no unit themselves; the unit is given by the id, code and
        /// description below.
        /// </summary>
        public decimal? WeighbridgeGrossWeight { get; set; }
        public decimal? WeighbridgeNetWeight { get; set; }
        public int? WeighbridgeUnitId { get; set; }
        public string WeighbridgeUnitCode { get; set; }
        public string WeighbridgeUnitDesc { get; set; }

        /// <summary>
        /// Not created by the constructor, so null until assigned.
        /// </summary>
        public List<JobItemsVM> JobItems { get; set; }

        public JobItemDetails JobItemDetails { get; set; }



    }
}
