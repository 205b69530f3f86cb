/*
 * Plain data-holder classes with no behaviour of their own: id lists with component rows, UN
 * number rows, a per-product detail record and a set of default setting strings. The product
 * record reuses the component row type and nests types declared inside HazWasteStreamHelper for
 * its price and UN number data.
 */
using System.Collections.Generic;
using Zalronia.DataBase;

namespace FenbeNia.Modules.Haz
{
    public class WasteStreamTypeStatementIdsAndComponents
    {
        public List<int> HazTypeIds { get; set; }
        public List<int> HazStatementIds { get; set; }
        /// <summary>
        /// Uses the same component row type as ProductAdditionalDetails.ComponentList.
        /// </summary>
        public List<HazComponentDetails> ComponentList { get; set; }
    }
    public class HazComponentDetails
    {
        public HazComponentDetails() { }

        public int Id { get; set; }
        public string Component { get; set; }
        /// <summary>
        /// Concentration is kept as free text and is never parsed to a number here.
        /// </summary>
        public string Concentration { get; set; }
        public string HazCodeString { get; set; }
    }
    public class UNNumberDetails
    {
        public int Id { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        public decimal? classification { get; set; }
        public string packingGroup { get; set; }
    }
    public class ProductAdditionalDetails
    {
        public string Code { get; set; }
        public string Volume { get; set; }
        public string ManagementMethod { get; set; }
        public string DefaultUnitOfSale { get; set; }
        public string EwcCode { get; set; }
        public string TaxCode { get; set; }
        public string VatCode { get; set; }
        public int Id { get; set; }
        public int? WasteStreamId { get; set; }
        public List<HazComponentDetails> ComponentList { get; set; }
        public string HazTypeCodes { get; set; }
        public string HazStatementCodes { get; set; }
        /// <summary>
        /// These setters are internal, so code outside this assembly can read the price, hazard
        /// lists and UN number but cannot assign them.
        /// </summary>
        public HazWasteStreamHelper.GetPriceDetailsOut PriceDetails { get; internal set; }
        public List<HazType> HazTypeList { get; internal set; }
        public List<HazStatement> HazStatementList { get; internal set; }
        /// <summary>
        /// Nothing here keeps UNNumberId in step with the UNNumber object.
        /// </summary>
        public int? UNNumberId { get; set; }
        public HazWasteStreamHelper.HazUNNumber UNNumber { get; internal set; }
        public string ProductDescription { get; set; }
    }
    public class HazSettingParams
    {
        public HazSettingParams() { }
        /// <summary>
        /// Every default is held as a string, with no conversion here.
        /// </summary>
        public string DefaultHaulageCostUnitofSale { get; set; }
        public string DefaultHaulageSellUnitofSale { get; set; }
        public string DefaultMaximumUnitofSale { get; set; }
        public string DefaultMinimumUnitofSale { get; set; }
        public string DefaultProductSellUnitofSale { get; set; }
        public string DefultDefaultDisposalSite { get; set; }
    }
}
