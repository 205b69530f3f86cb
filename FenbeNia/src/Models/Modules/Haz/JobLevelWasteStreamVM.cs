/*
 * Carries one waste-stream line of a job for editing: product, unit, quantities and weights,
 * disposal site, sample and analysis text, pricing and margin figures, tax and VAT codes, outlet
 * and waste-code details, attached documents, and ids for moving to the first, previous, next or
 * last line. It has no logic of its own; every value is set and read by code outside this class,
 * and the empty constructor leaves all references null and all numbers at zero. The DisplayFormat
 * attributes only change how the marked prices are rendered.
 */
using System.ComponentModel.DataAnnotations;
using Zalronia.DataBase;

namespace FenbeNia.Models.Modules.Haz
{
    public class JobLevelWasteStreamVM : BaseVM
    {
        #region Constructors

        public JobLevelWasteStreamVM() { }

        #endregion

        #region Properties

        public int Id { get; set; }

        /// <summary>
        /// Nullable here while HazOrderId is a plain long, so a line can have no job but always
        /// carries an order id, which is 0 when unset.
        /// </summary>
        public long? SkipJobId { get; set; }

        public long HazOrderId { get; set; }

        public string ProductCode { get; set; }

        public string ProductDescription { get; set; }

        public int? ProductId { get; set; }

        public int UnitId { get; set; }

        public string UnitCode { get; set; }

        public string UnitDesc { get; set; }

        public string DefaultLoadSize { get; set; }

        public bool Accepted { get; set; }

        public bool ToUpdate { get; set; }

        public string Reason { get; set; }

        public int? DisposalSiteId { get; set; }

        public string DisposalSiteName { get; set; }

        public string DisposalSite { get; set; }

        public decimal? Qty { get; set; }

        public decimal? RequestedQty { get; set; }

        /// <summary>
        /// Gross, net and tare weights are stored independently; no code here checks that net
        /// equals gross minus tare.
        /// </summary>
        public decimal? GrossWeight { get; set; }

        public decimal? NetWeight { get; set; }

        public decimal? TareWeight { get; set; }

        public bool SampleReceived { get; set; }

        public string Analysis1 { get; set; }

        public string Analysis2 { get; set; }

        public string Analysis3 { get; set; }

        /// <summary>
        /// With format n2 and ApplyFormatInEditMode, a value of 1234.5 renders as 1,234.50
        /// (separators follow the current culture) in both display and edit fields.
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:n2}", ApplyFormatInEditMode = true)]
        public decimal? TotalPrice { get; set; }

        [DisplayFormat(DataFormatString = "{0:n2}", ApplyFormatInEditMode = true)]
        public decimal? ProductPrice { get; set; }

        [DisplayFormat(DataFormatString = "{0:n2}", ApplyFormatInEditMode = true)]
        public decimal? DisposalRate { get; set; }

        [DisplayFormat(DataFormatString = "{0:n2}", ApplyFormatInEditMode = true)]
        public decimal? HaulageBuy { get; set; }

        public string HaulageBuyUnitOfSale { get; set; }

        /// <summary>
        /// HaulageSell and Margin have no DisplayFormat, so unlike the neighbouring prices they
        /// render with default decimal formatting.
        /// </summary>
        public decimal? HaulageSell { get; set; }

        public string HaulageSellUnitOfSale { get; set; }

        [DisplayFormat(DataFormatString = "{0:n2}", ApplyFormatInEditMode = true)]
        public decimal? TotalCost { get; set; }

        public decimal? Margin { get; set; }

        [DisplayFormat(DataFormatString = "{0:n2}", ApplyFormatInEditMode = true)]
        public decimal? Minimum { get; set; }

        /// <summary>
        /// Each limit keeps its unit of sale both as text and as a nullable id, and nothing here
        /// keeps the two in step.
        /// </summary>
        public string MinTypeUnitOfSale { get; set; }

        public int? MinTypeUnitOfSaleId { get; set; }

        [DisplayFormat(DataFormatString = "{0:n2}", ApplyFormatInEditMode = true)]
        public decimal? Maximum { get; set; }

        public string MaxTypeUnitOfSale { get; set; }

        public int? MaxTypeUnitOfSaleId { get; set; }

        public int? TaxCodeId { get; set; }

        public string TaxCode { get; set; }

        public string TaxCodeDesc { get; set; }

        public int? OrderItemId { get; set; }

        public DocumentsVM Documents { get; set; }

        /// <summary>
        /// Navigation values for stepping through a job's lines; each item id comes with its
        /// product id, and none of them is computed in this class, so they default to 0 until
        /// filled.
        /// </summary>
        public int FirstItemId { get; set; }
        public int FirstItemProductId { get; set; }
        public int NextItemId { get; set; }
        public int NextItemProductId { get; set; }
        public int PreviousItemId { get; set; }
        public int PreviousItemProductId { get; set; }
        public int LastItemId { get; set; }
        public int LastItemProductId { get; set; }
        public int CurrentIndex { get; set; }
        public int LastIndex { get; set; }
        public string TreatmentMethodCode { get; set; }
        public string TreatmentMethodDes { get; set; }
        public ProductInfo ProductInfo { get; set; }
        public int OutletId { get; set; }
        public string OutletCode { get; set; }
        public string OutletDesc { get; set; }
        public int? EWCId { get; set; }
        public string EWCCode { get; set; }
        public string EWCDesc { get; set; }
        public OutletInfo OutletInfo { get; set; }

        public OffShore OffShore { get; set; }
        /// <summary>
        /// A single input entry held apart from OffShore, for details typed in before they are
        /// attached elsewhere.
        /// </summary>
        public OffShoreDetails InputOffShoreDetails { get; set; }

        public int? VATCodeId { get; set; }

        public string VATCode { get; set; }

        public string VATCodeDesc { get; set; }


        /// <summary>
        /// Kept apart from NetWeight, so a weighbridge reading and the line's own net weight can
        /// differ.
        /// </summary>
        public decimal? WeighbridgeNetWeight { get; set; }

        #endregion
    }
}
