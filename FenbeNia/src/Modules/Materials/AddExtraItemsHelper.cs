/*
 * Gathers what is needed to add extra chargeable items to a material job, prices each chosen item,
 * and saves the chosen items onto the job. GetData loads the job header, its current items, the
 * pricing parameters and the list of products marked as extra items, all with zero quantities.
 * UpdatePrice takes those pricing parameters back as strings, along with the item being edited,
 * and returns a recalculated PriceInfo. AddExtras then writes every item with a positive quantity
 * and a unit as a job item, adds VAT, refreshes the job's payment totals and submits them in one
 * step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using FenbeNia.Prices;
using Zalronia.DataBase;

namespace FenbeNia.Modules.Materials
{
    /// <summary>
    /// Stateless holder for the nested data shapes and static methods; every method works through
    /// the ZalroniaDataContext passed to it.
    /// </summary>
    public  class AddExtraItemsHelper
    {
        #region ClassStructures
        /// <summary>
        /// Result of AddExtras; Error stays empty on success and carries the exception message on
        /// failure.
        /// </summary>
        public class AddItemsResponse
        {
            public string TicketNo { get; set; }
            public string Error { get; set; }
        }

        /// <summary>
        /// Everything GetData builds and AddExtras later consumes. Header and PriceParams stay null
        /// when the job id matches no job.
        /// </summary>
        public class ExtrasData
        {
            public HeaderData Header { get; set; }
            public List<ExtraItem> ExtraItems { get; set; }
            public Label Labels { get; set; }
            public PriceParam PriceParams { get; set; }
            public string CancelURL { get; set; }
        }

        /// <summary>
        /// Job summary shown above the extra items; time fields are preformatted strings, empty
        /// when the underlying time is missing.
        /// </summary>
        public class HeaderData
        {
            public long Id { get; set; }
            public string TicketNo { get; set; }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string AddressNo { get; set; }
            public string Address { get; set; }
            public string Vehicle { get; set; }
            public string Outlet { get; set; }
            public string OrderNo { get; set; }
            public string Product { get; set; }
            public string ProductDescription { get; set; }
            public string Unit { get; set; }
            public decimal? Qty { get; set; }
            public string OnRouteToDeliver { get; set; }
            public string OnDeliverSite { get; set; }
            public string UnloadingStarted { get; set; }
            public string OnRouteToCollect { get; set; }
            public string OnCollectSite { get; set; }
            public string LoadingStarted { get; set; }
            public string TimeComplete { get; set; }
            public string LoadingTime { get; set; }
            public string UnloadingTime { get; set; }
            public string TotalTime { get; set; }
            /// <summary>
            /// Non-deleted items already on the job, loaded for display alongside the new extras.
            /// </summary>
            public List<ExtraItemsDetails> ExtraItemsDetails { get; set; }
        }

        /// <summary>
        /// One selectable extra product; GetData creates it with zero amounts and the caller fills
        /// in quantity and prices before AddExtras.
        /// </summary>
        public class ExtraItem
        {
            public int ProductId { get; set; }
            public string Description { get; set; }
            public string Unit { get; set; }
            public string OutletCode { get; set; }
            public decimal? Quantity { get; set; }
            public decimal ProductPrice { get; set; }
            public decimal? HaulBuyUnit { get; set; }
            /// <summary>
            /// GetData starts both haul codes as 'U'; AddExtras falls back to 'S' for the sell code
            /// only when it is null.
            /// </summary>
            public char? HaulBuyCode { get; set; }
            public decimal? HaulSellUnit { get; set; }
            public char? HaulSellCode { get; set; }
            public decimal UnitPrice { get; set; }
            public decimal Total { get; set; }
            public PriceInfo PriceDetails { get; set; }

            /// <summary>
            /// Caps long descriptions for display: anything over 35 characters keeps its first 34
            /// and gains "...". A 40-character description therefore becomes 37 characters, while
            /// 35 characters or fewer, null or empty are returned unchanged.
            /// </summary>
            public string ShortDescription
            {
                get
                {
                    if (!String.IsNullOrEmpty(Description) && Description.Length > 35)
                        return (Description.Substring(0, 34) + "...");
                    else
                        return Description;
                }
            }
        }

        public class Label
        {
            public string Title { get; set; }
            public string AddItems { get; set; }
            public string TicketNo { get; set; }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string Address { get; set; }
            public string Vehicle { get; set; }
            public string Outlet { get; set; }
            public string Description { get; set; }
            public string Product { get; set; }
            public string ProductDescription { get; set; }
            public string Unit { get; set; }
            public string Quantity { get; set; }
            public string Price { get; set; }
            public string Total { get; set; }
            public string Cancel { get; set; }
            public string OrderNo { get; set; }
            public string HaulBuyUnit { get; set; }
            public string HaulSellUnit { get; set; }
            public string UnitPrice { get; set; }
            public bool ShowPrices { get; set; }
            public string OnRouteToDeliver { get; set; }
            public string OnDeliverSite { get; set; }
            public string UnloadingStarted { get; set; }
            public string OnRouteToCollect { get; set; }
            public string OnCollectSite { get; set; }
            public string LoadingStarted { get; set; }
            public string TimeComplete { get; set; }
            public string LoadingTime { get; set; }
            public string UnloadingTime { get; set; }
            public string TotalTime { get; set; }
        }

        /// <summary>
        /// Pricing context taken from the job's order, passed back to UpdatePrice one value at a
        /// time.
        /// </summary>
        public class PriceParam {
            public int? AccountId { get; set; }
            public int? AddressId { get; set; }
            public int? ZoneId { get; set; }
            public int? PriceGroupId { get; set; }
            public int? SupplierFromId { get; set; }
            public bool CashSale { get; set; }
            public string HaulierCode { get; set; }
        }

        /// <summary>
        /// Priced figures copied from PriceHelper.RecalculatePrice, plus the ShowPrices flag worked
        /// out in UpdatePrice.
        /// </summary>
        public class PriceInfo
        {
            public decimal? ProductPrice { get; set; }
            public bool TaxInclusive { get; set; }
            public decimal? HaulBuyPrice { get; set; }
            public decimal? HaulBuyUnitPrice { get; set; }
            public decimal? HaulSellPrice { get; set; }
            public decimal? HaulSellUnitPrice { get; set; }
            public decimal? Tax { get; set; }
            public decimal? TaxLiable { get; set; }
            public decimal? UnitPrice { get; set; }
            public decimal? TotalPrice { get; set; }
            public bool ShowPrices { get; set; }
        }

        /// <summary>
        /// Read-only view of an existing, non-deleted job item.
        /// </summary>
        public class ExtraItemsDetails
        {
            public long Id { get; set; }
            public string ProductCode { get; set; }
            public string ProductDescription { get; set; }
            public string UnitOfSaleCode { get; set; }
            public decimal? Quantity { get; set; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Builds ExtrasData for a job id given as text. If the job exists, it fills the header,
        /// the price parameters and a cancel link back to the ticket search. The product list is
        /// loaded in every case, so the page can render even when no job is found.
        /// </summary>
        public static ExtrasData GetData(string jobId, ZalroniaDataContext dc)
        {
            ExtrasData extrasData = new ExtrasData();
            // jobId must be numeric text; the job is matched on its integer Id and only the first
            // match is used.
            var mJob = dc.MaterialJobs.Where(x => x.Id == Convert.ToInt32(jobId)).FirstOrDefault();
            if (mJob != null)
            {
                // Account, address, vehicle and outlet fall back to empty strings when the related
                // record is missing. Times use the dd/MM/yyyy HH:mm pattern; durations are
                // TimeSpan strings such as 01:15:00 for a 75-minute span. TotalTime is measured
                // from arrival at the delivery site and falls back to arrival at the collection
                // site, staying empty when TimeComplete is unset.
                extrasData.Header = new HeaderData
                {
                    Id = mJob.Id,
                    TicketNo = mJob.TicketNo,
                    AccountNo = (mJob.MaterialOrder.Account != null ? mJob.MaterialOrder.Account.AccountNo : ""),
                    AccountName = (mJob.MaterialOrder.Account != null ? mJob.MaterialOrder.Account.Name : ""),
                    AddressNo = (mJob.MaterialOrder.Address != null ? mJob.MaterialOrder.Address.AddressNo : ""),
                    Address = AddressHelper.GetAddressStringFromAddressDetails(mJob.MaterialOrder.DeliveryAddressName, mJob.MaterialOrder.DeliveryAddressLine1,
                                                                               mJob.MaterialOrder.DeliveryAddressLine2, mJob.MaterialOrder.DeliveryAddressLine3,
                                                                               mJob.MaterialOrder.DeliveryAddressLine4, "", mJob.MaterialOrder.DeliveryAddressPostcode, ", ", null),
                    Vehicle = (mJob.VehicleSchedule != null && mJob.VehicleSchedule.Vehicle != null ? mJob.VehicleSchedule.Vehicle.Registration : ""),
                    Outlet = (mJob.Outlet != null ? mJob.Outlet.Code : ""),
                    OrderNo = mJob.MaterialOrder.OrderNo.ToString(),
                    OnRouteToDeliver = (mJob.TimeOnRouteToDeliver != null ? mJob.TimeOnRouteToDeliver.Value.ToString("dd/MM/yyyy HH:mm") : ""),
                    OnDeliverSite = (mJob.TimeOnDeliverSite != null ? mJob.TimeOnDeliverSite.Value.ToString("dd/MM/yyyy HH:mm") : ""),
                    UnloadingStarted = (mJob.TimeUnloadingStarted != null ? mJob.TimeUnloadingStarted.Value.ToString("dd/MM/yyyy HH:mm") : ""),
                    UnloadingTime = (mJob.TimeOnRouteToDeliver != null && mJob.TimeUnloadingStarted != null && mJob.TimeComplete != null ? (mJob.TimeComplete.Value.Subtract(mJob.TimeUnloadingStarted.Value).ToString()) : ""),

                    OnRouteToCollect = (mJob.TimeOnRouteToCollect != null ? mJob.TimeOnRouteToCollect.Value.ToString("dd/MM/yyyy HH:mm") : ""),
                    OnCollectSite = (mJob.TimeOnCollectSite != null ? mJob.TimeOnCollectSite.Value.ToString("dd/MM/yyyy HH:mm") : ""),
                    LoadingStarted = (mJob.TimeLoadingStarted != null ? mJob.TimeLoadingStarted.Value.ToString("dd/MM/yyyy HH:mm") : ""),
                    LoadingTime = (mJob.TimeOnCollectSite != null && mJob.TimeLoadingStarted != null && mJob.TimeComplete != null ? (mJob.TimeComplete.Value.Subtract(mJob.TimeLoadingStarted.Value).ToString()) : ""),

                    TimeComplete = (mJob.TimeComplete != null ? mJob.TimeComplete.Value.ToString("dd/MM/yyyy HH:mm") : ""),
                    TotalTime = (mJob.TimeComplete != null && mJob.TimeOnDeliverSite != null ? mJob.TimeComplete.Value.Subtract(mJob.TimeOnDeliverSite.Value).ToString() : (mJob.TimeComplete != null && mJob.TimeOnCollectSite != null ? (mJob.TimeComplete.Value.Subtract(mJob.TimeOnCollectSite.Value).ToString()) : "")),

                    ExtraItemsDetails = dc.MaterialJobItems.Where(x => x.MaterialJobId == Convert.ToInt32(jobId) && x.Deleted == false).Select(x => new ExtraItemsDetails
                    {
                        Id = x.Id,
                        ProductCode = x.Product.Code,
                        ProductDescription = x.Product.Description,
                        UnitOfSaleCode = x.UnitOfSale.Code,
                        Quantity = x.Qty
                    }).ToList()
                };

                // PriceGroupId comes from the account only when the order has an AccountId.
                // SupplierFromId and HaulierCode start blank, because the job gives this method no
                // value for them.
                extrasData.PriceParams = new PriceParam
                {
                    AccountId = mJob.MaterialOrder.AccountId,
                    AddressId = mJob.MaterialOrder.AddressId,
                    CashSale = mJob.MaterialOrder.CashSale,
                    ZoneId = mJob.MaterialOrder.ZoneId,
                    PriceGroupId = (mJob.MaterialOrder.AccountId == null ? null : mJob.MaterialOrder.Account.PriceGroupId),
                    SupplierFromId = null,
                    HaulierCode = ""
                };

                // The ticket number in the link returns the user to a search already filtered to
                // this job.
                extrasData.CancelURL = "/Modules/Material/MaterialTickets2.aspx?search=" + mJob.TicketNo;
            }
            else
            {
                //No header data found...
                extrasData.CancelURL = "/Modules/Material/MaterialTickets2.aspx";
            }

            // Lists products flagged as extra items and not deleted, sorted by description. Each
            // one starts with zero quantity and price so that AddExtras skips it until a quantity
            // is entered. OutletCode is copied from the header, or left empty when no job was
            // found.
            extrasData.ExtraItems = dc.Products.Where(x => x.Deleted == false && x.ExtraItem == true).OrderBy(x => x.Description)
                        .Select(x => new ExtraItem
                        {
                            ProductId = x.Id,
                            Description = x.Description,
                            Unit = (x.UnitOfSaleId != null ? x.UnitOfSale.Code : ""),
                            OutletCode = extrasData.Header != null ? extrasData.Header.Outlet : "",
                            ProductPrice = 0,
                            Quantity = 0,
                            Total = 0,
                            HaulBuyCode = 'U',
                            HaulSellCode = 'U'
                        }
                        ).ToList();

            return extrasData;
        }

        /// <summary>
        /// Reprices one extra item from string inputs. Each id string is parsed to an int, and
        /// empty text or the literal text "null" leaves it null. The outlet code is turned into an
        /// id through OutletHelper, and everything goes to PriceHelper.RecalculatePrice.
        /// Non-numeric id text, or cashSale text other than a boolean, throws from Convert.
        /// </summary>
        public static PriceInfo UpdatePrice(string productId, string unitCode, string addressId, string accountId, string outletCode, string zoneId, string priceGroupId, string supplierFromId, string cashSale, string haulierCode, string quantity, string price, char? haulBuyPayCode, char? haulSellPayCode, bool viewPricesInExtraCharges, bool showLinkToExtraCharges, ZalroniaDataContext dc)
        {
            int? addressIdInt = null;
            if (!String.IsNullOrEmpty(addressId) && (addressId != "null")) {
                addressIdInt = Convert.ToInt32(addressId);
            }

            int? accountIdInt = null;
            if (!String.IsNullOrEmpty(accountId) && (accountId != "null")) {
                accountIdInt = Convert.ToInt32(accountId);
            }

            int? outletIdInt = null;
            if (!String.IsNullOrEmpty(outletCode) && (outletCode != "null")) {
                outletIdInt = OutletHelper.GetOutletIdFromCode(outletCode, dc);
            }

            int? zoneIdInt = null;
            if (!String.IsNullOrEmpty(zoneId) && (zoneId != "null")) {
                zoneIdInt = Convert.ToInt32(zoneId);
            }

            int? priceGroupIdInt = null;
            if (!String.IsNullOrEmpty(priceGroupId) && (priceGroupId != "null")) {
                priceGroupIdInt = Convert.ToInt32(priceGroupId);
            }

            int? supplierFromIdInt = null;
            if (!String.IsNullOrEmpty(supplierFromId) && (supplierFromId != "null")) {
                supplierFromIdInt = Convert.ToInt32(supplierFromId);
            }

            // cashSale is false unless the text parses as a boolean.
            bool cashSaleBool = false;
            if (!String.IsNullOrEmpty(cashSale) && (cashSale != "null")) {
                cashSaleBool = Convert.ToBoolean(cashSale);
            }

            // quantity has no "null" check, so the text "null" would throw here. Empty text leaves
            // it null, and a null quantity reaches RecalculatePrice as zero through
            // Convert.ToDecimal.
            decimal? quantityDecimal = null;
            if (!String.IsNullOrEmpty(quantity)) {
                quantityDecimal = Convert.ToDecimal(quantity);
            }

            int? prodIdInt = null;
            if (!String.IsNullOrEmpty(productId)) {
                prodIdInt = Convert.ToInt32(productId);
            }

            int? unitOfSaleId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(unitCode, dc, true);

            
            // The product id is converted again directly, so an empty productId throws here even
            // though the parse above tolerated it.
            var productPriceDetails = PriceHelper.RecalculatePrice(Convert.ToInt32(productId), unitCode, null,
                                                                            addressIdInt, accountIdInt, outletIdInt, 
                                                                            zoneIdInt, priceGroupIdInt, supplierFromIdInt, cashSaleBool, 
                                                                            haulierCode, Convert.ToDecimal(quantityDecimal),
                                                                            haulBuyPayCode, haulSellPayCode, dc);

            // ShowPrices is false only when viewing prices in extra charges is off and the link to
            // extra charges is on. For example, false and true gives false, while true and true,
            // or false and false, give true.
            var priceDetails = new FenbeNia.Modules.Materials.AddExtraItemsHelper.PriceInfo
            {
                ProductPrice = productPriceDetails.ProductPrice,
                TaxInclusive = productPriceDetails.TaxInclusive,
                HaulBuyPrice = productPriceDetails.HaulBuyPrice,
                HaulBuyUnitPrice = productPriceDetails.HaulBuyUnitPrice,
                HaulSellPrice = productPriceDetails.HaulSellPrice,
                HaulSellUnitPrice = productPriceDetails.HaulSellUnitPrice,
                Tax = productPriceDetails.Tax,
                TaxLiable = productPriceDetails.TaxLiable,
                UnitPrice = productPriceDetails.UnitPrice,
                TotalPrice = productPriceDetails.TotalPrice,
                ShowPrices = ((!viewPricesInExtraCharges && showLinkToExtraCharges) ? false : true)
            };

            return priceDetails;
        }
        /// <summary>
        /// Saves the positive-quantity extras as items on the job in Header.Id. Header must be
        /// non-null, because TicketNo is read before the try block. Exceptions inside the try come
        /// back as Error text rather than being thrown, and in that case TicketNo is still
        /// returned.
        /// </summary>
        public static AddItemsResponse AddExtras(ExtrasData extrasData, bool webPortalEnabled, string user, ZalroniaDataContext dc)
        {
            AddItemsResponse res = new AddItemsResponse
            {
                TicketNo = extrasData.Header.TicketNo,
                Error = ""
            };

            try
            {
                // Nothing is written, and SubmitChanges is not called, when no item has a quantity
                // above zero.
                if (extrasData.ExtraItems.Any(x => x.Quantity > 0))
                {
                    var mJob = MaterialJobHelper.GetMaterialJobById(extrasData.Header.Id, dc);
                    // Completed jobs, or an id that no longer matches a job, are left untouched
                    // with an empty Error.
                    if (mJob != null && mJob.Status != (int)Zalronia.Core.JobStatusType.Complete)
                    {
                        // The delivery address is looked up once by AddressNo and reused as input
                        // to the VAT exemption check for every item.
                        var add = AddressHelper.GetAddressFromAddressNo(extrasData.Header.AddressNo, dc);
                        // Items with a positive quantity but an empty Unit are skipped without any
                        // error.
                        foreach (var extraItem in extrasData.ExtraItems.Where(x => x.Quantity > 0 && String.IsNullOrEmpty(x.Unit) == false))
                        {
                            var prod = dc.Products.Where(x => x.Id == extraItem.ProductId).FirstOrDefault();
                            // The VAT code depends on both the address and the product; a code
                            // with no rate leaves vatRate null and the VAT at zero.
                            var vatCode = VATCodeHelper.VatCodeExemptChecker(add, prod, null);
                            decimal? vatRate = VATCodeHelper.GetVatRateFromCode(vatCode, dc);

                            decimal vatVal = 0;
                            decimal? vatTotal = 0;
                            // VAT is the net total times the rate percentage, rounded to 2 places
                            // with halves rounded away from zero. For example, a total of 12.50 at
                            // rate 20 gives 0.125 × 20 = 2.50, and a total of 0.25 at rate 10
                            // gives 0.025, which rounds to 0.03. A zero or negative total adds no
                            // VAT.
                            if (vatRate != null && vatRate > 0 && extraItem.Total > 0) {
                                vatVal = (extraItem.Total / 100);
                                vatTotal = Math.Round(Convert.ToDecimal(vatVal * vatRate), 2, MidpointRounding.AwayFromZero);
                            }

                            // Each item is stored as a sale ('S') at the prices already on the
                            // ExtraItem, so whatever UpdatePrice returned must have been copied
                            // onto the item first. Null haul unit amounts become 0, and Total is
                            // net plus VAT.
                            MaterialJobHelper.AddMaterialJobItem(mJob.Id, new MaterialJobHelper.MaterialJobItemAddParams
                            {
                                Product = prod.Code,
                                Unit = Convert.ToString(extraItem.Unit),
                                Qty = extraItem.Quantity,
                                EWC = "",
                                CustomerOrderNo = "",
                                Notes = "",

                                PriceId = null,
                                PriceLevel = null,
                                ProductPrice = extraItem.ProductPrice,
                                ProductPriceBuyOrSell = 'S',

                                UnitPrice = extraItem.UnitPrice,
                                HaulageCostUnitCost = extraItem.HaulBuyUnit ?? 0,
                                HaulageCostUnitCode = Convert.ToString(extraItem.HaulBuyCode),
                                HaulierSellUnitPrice = extraItem.HaulSellUnit ?? 0,
                                HaulierSellCode = extraItem.HaulSellCode ?? 'S',

                                TaxCode = "",
                                VATCode = vatCode,

                                SupplierBuy = null,
                                SupplierUnitCost = null,
                                SupplierHaulBuy = null,
                                SupplierHaulSell = null,

                                Nett = extraItem.Total,
                                Vatt = vatTotal,
                                Total = (extraItem.Total + (vatTotal ?? 0))
                            }, webPortalEnabled, user, dc);
                        }

                        // Job payment totals are recomputed from all non-deleted items in the
                        // job's item collection, with null amounts counted as zero, rather than
                        // adding only the new items.
                        mJob.PaymentNett = (mJob.MaterialJobItems.Where(a => a.Deleted == false).Select(a => (a.Nett == null ? 0 : a.Nett.Value))).Sum();
                        mJob.PaymentVatt = (mJob.MaterialJobItems.Where(a => a.Deleted == false).Select(a => (a.Vatt == null ? 0 : a.Vatt.Value))).Sum();
                        mJob.PaymentTotal = (mJob.MaterialJobItems.Where(a => a.Deleted == false).Select(a => (a.Total == null ? 0 : a.Total.Value))).Sum();

                        // Stamps the job with the server's local time and the acting user, then
                        // persists all pending changes in the context with one SubmitChanges.
                        mJob.LastModified = DateTime.Now;
                        mJob.LastModifiedBy = user;

                        dc.SubmitChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is kept; changes already made on the context before
                // the failure are not submitted here.
                res.Error = ex.Message;
            }

            return res;
        }
        #endregion
    }
}
