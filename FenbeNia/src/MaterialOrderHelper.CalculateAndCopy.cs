/*
 * Works out the prices of one material order item and copies, soft-deletes, bulk-updates and
 * checks material orders and their items. CalculateOrderItem turns form strings into an
 * OrderItemCalculation in this order: haulage, product and supplier prices, then unit price,
 * subtotal, nett, VAT and gross. Each later step reads fields set by earlier ones, so the order of
 * blocks matters. The copy methods load a row through the given ZalroniaDataContext, build a new
 * entity and insert and submit it at once, so the new Id is available. The bulk methods filter by
 * an optional, inclusive date range, change every matching row in memory and then call
 * SubmitChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using Zalronia.Core;
using FenbeNia.External;
using FenbeNia.External.WebPortal;
using FenbeNia.Prices;

using CsvHelper;
using System.Web.Security;
using DataBase = Zalronia.DataBase;

namespace FenbeNia
{
    /// <summary>
    /// Orders
    /// </summary>
    public partial class MaterialOrderHelper
    {
        #region ORDER ITEM CALCULATION

        /// <summary>
        /// Empty or null strings leave the matching field null. Non-empty numeric text is parsed
        /// with Convert.ToDecimal in the current culture, which throws on text that is not a
        /// number. Code strings are resolved to ids through the helper lookups using dc. The result
        /// holds both the parsed inputs and the derived totals in output.Output.
        /// </summary>
        public static OrderItemCalculation CalculateOrderItem(string quantity, string productPrice, string productPriceBuyOrSell, string haulierCode, string haulUnitCost, string haulBuyUnitCode, string haulUnitSell, string haulSellUnit, string discountPercent, string discountAmount, string taxCode, string taxAmount, string vatCode, string supplierProductPrice, string supplierHaulBuy, string supplierHaulSell, string supplierSell, string currentUnitPrice, int? loadSize, bool jobLevelCalculation, string minPrice, string maxPrice, ZalroniaDataContext dc)
        {
            // Divisor that turns the VAT rate, held as a whole percentage, into a multiplier when
            // VAT is worked out below.
            int perHundred = 100;
            // Read from the "purchasingenabled" setting, with false when it is missing. Its only
            // use here is as the last argument to PriceHelper.GetMaterialUnitPrice.
            bool hideVatZero = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("purchasingenabled", dc), false);

            var output = new OrderItemCalculation();

            if (!string.IsNullOrEmpty(minPrice))
            {
                // NumberStyles.Currency accepts a currency symbol and group separators, for
                // example "£1,200.50". decimal.Parse throws on text it cannot read. MinPrice and
                // MaxPrice are only stored by this method and never limit the price.
                output.MinPrice = decimal.Parse(minPrice, System.Globalization.NumberStyles.Currency);
            }

            if (!string.IsNullOrEmpty(maxPrice))
            {
                output.MaxPrice = decimal.Parse(maxPrice, System.Globalization.NumberStyles.Currency);
            }

            if (!string.IsNullOrEmpty(quantity))
            {
                // Qty stays null when no quantity is given. The haul lines below then use 1 in its
                // place, but SubTotal becomes null because multiplying by a null decimal gives
                // null.
                output.Qty = Convert.ToDecimal(quantity);
            }

            if (!string.IsNullOrEmpty(productPrice))
            {
                output.ProductPrice = Convert.ToDecimal(productPrice);
            }

            if (!string.IsNullOrEmpty(haulierCode))
            {
                output.HualierId = SupplierHelper.GetSupplierIdFromCode(haulierCode, dc);
            }

            if (!string.IsNullOrEmpty(haulUnitCost))
            {
                output.HaulUnitCost = Convert.ToDecimal(haulUnitCost);
                // Total haul cost is the unit cost times the quantity, for example 12.50 × 20 =
                // 250, or just the unit cost when there is no quantity.
                output.HaulCost = Convert.ToDecimal(haulUnitCost) * (output.Qty ?? 1);
            }

            if (!string.IsNullOrEmpty(haulBuyUnitCode))
            {
                // Convert.ToChar on a string throws unless the string is exactly one character
                // long, so the unit code must be a single letter.
                output.HaulCostUnit = Convert.ToChar(haulBuyUnitCode.ToUpper());
            }

            // Defaults to 'U', so the per-unit haul branch applies unless the caller passes
            // another code. 'L' switches to per-load pricing further down.
            output.haulSellUnit = 'U';
            if (!string.IsNullOrEmpty(haulSellUnit))
            {
                output.haulSellUnit = Convert.ToChar(haulSellUnit.ToUpper());
            }

            if (!string.IsNullOrEmpty(haulUnitSell))
            {
                output.haulUnitSell = Convert.ToDecimal(haulUnitSell);
                // Per-unit haul sell, for example 4 × 20 = 80. The 'L' branch below overwrites
                // this value.
                output.HaulSell = Convert.ToDecimal(haulUnitSell) * (output.Qty ?? 1);
              
                if (output.haulSellUnit == 'L')
                {
                    // With the 'L' unit the haul sell is one charge for the load, whatever the
                    // quantity.
                    output.HaulSell = output.haulUnitSell;

                    bool enableUseLoadSizeFromTonnage = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("orders_calchaullnetfromdefaultloadsize", dc), false);
                    // Charging for more than one load happens only for item-level calls with a
                    // nonzero quantity, and only when the "orders_calchaullnetfromdefaultloadsize"
                    // setting is on.
                    if (!jobLevelCalculation && !output.Qty.IsNullOrZero() && enableUseLoadSizeFromTonnage)
                    {
                        if (loadSize == null)
                        {
                            // When the caller gives no load size, the "defaultorderloadsize"
                            // setting is used instead.
                            var loadSizeStr = SettingsHelper.LoadSetting("defaultorderloadsize", dc);
                            loadSize = SettingsHelper.CastAsInt(loadSizeStr);
                        }

                        // Quantities above the load size are charged as whole loads, rounded up.
                        // For example, Qty 45 and load size 20 give 2.25, which becomes 3 loads,
                        // so 3 × 90 = 270. Qty 20 is not above 20 and stays at one load.
                        if (!loadSize.IsNullOrZero() && output.Qty > loadSize)
                        {
                            output.HaulSell = output.haulUnitSell * Math.Ceiling((decimal)(output.Qty / loadSize));
                        }
                    }
                }

            }

            // Unparsable or empty text gives zero, which skips the override below.
            decimal defaultPrice = currentUnitPrice.ToDefaultedDecimal(decimal.Zero);
            // This runs after haulUnitSell is parsed because it uses that value. With the
            // "matpricezoneratelookup" setting on, it replaces any ProductPrice parsed earlier.
            // For example, a current price of 50 with a haul unit sell of 8 gives 42.
            if (defaultPrice != decimal.Zero && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("matpricezoneratelookup", dc), false))
                output.ProductPrice = defaultPrice - (output.haulUnitSell ?? decimal.Zero);

            if (!string.IsNullOrEmpty(discountPercent))
            {
                // DiscountPercent is only stored here. Only DiscountAmount changes Nett below.
                output.DiscountPercent = Convert.ToDecimal(discountPercent);
            }

            if (!string.IsNullOrEmpty(discountAmount))
            {
                output.DiscountAmount = Convert.ToDecimal(discountAmount);
            }

            if (!string.IsNullOrEmpty(taxCode))
            {
                output.TaxCodeId = TaxCodeHelper.GetTaxCodeIdFromCode(taxCode, dc);
            }

            if (!string.IsNullOrEmpty(vatCode))
            {
                // VatCodeId chooses the VAT rate that FinanceHelper.GetVatRate returns further
                // down.
                output.VatCodeId = VATCodeHelper.GetVatCodeIdFromCode(vatCode, dc);
            }

            if (!string.IsNullOrEmpty(supplierProductPrice))
            {
                output.SupplierProductPrice = Convert.ToDecimal(supplierProductPrice);
            }

            if (!string.IsNullOrEmpty(supplierHaulBuy))
            {
                output.SupplierHaulBuy = Convert.ToDecimal(supplierHaulBuy);
            }

            if (!string.IsNullOrEmpty(supplierHaulSell))
            {
                output.SupplierHaulSell = Convert.ToDecimal(supplierHaulSell);
            }

            if (!string.IsNullOrEmpty(supplierSell))
            {
                output.SupplierSell = Convert.ToDecimal(supplierSell);
            }

            // This replaces any supplierSell value parsed just above. For per-unit haulage it is
            // product plus haul sell, for example 30 + 5 = 35. For 'L' it is the product price
            // alone, because load haulage is added to Nett separately.
            if(output.haulSellUnit != 'L')
                output.SupplierSell = (output.SupplierProductPrice ?? decimal.Zero) + (output.SupplierHaulSell ?? decimal.Zero);
            else
                output.SupplierSell = output.SupplierProductPrice ?? decimal.Zero;

            // Null product price and null haul sell are passed as zero, and the unit code is
            // passed as a string.
            output.Output.UnitPrice = Prices.PriceHelper.GetMaterialUnitPrice(productPriceBuyOrSell, output.ProductPrice ?? decimal.Zero, output.haulUnitSell ?? decimal.Zero, output.haulSellUnit.ToDefaultedString(""), hideVatZero);
            // The result is null when Qty is null.
            output.Output.SubTotal = output.Output.UnitPrice * output.Qty;

            if (!string.IsNullOrEmpty(taxAmount))
            {
                decimal taxAmountOut;
                // TryParse sets the out value to zero on failure, so unreadable tax text gives a
                // Tax of 0 and no exception.
                var _1 = decimal.TryParse(taxAmount, out taxAmountOut);

                output.Output.Tax = taxAmountOut;
            }

            // Nett is SubTotal plus Tax, minus DiscountAmount, plus the load haul charge for 'L'.
            // For example 420 + 10 − 20 + 90 = 500. A null SubTotal keeps Nett null.
            output.Output.Nett = output.Output.SubTotal;
            output.Output.Nett += output.Output.Tax ?? decimal.Zero;
            output.Output.Nett -= output.DiscountAmount ?? decimal.Zero;
            // The code is trimmed and lower-cased before the comparison, so the upper-cased 'L'
            // stored above matches "l". Per-unit haul is not added here.
            output.Output.Nett += output.haulSellUnit.ToDefaultedString("").Trim().ToLower() == "l" ? output.HaulSell : decimal.Zero;

            decimal? vat = decimal.Zero;

            // The rate is looked up for the VAT code as of the current time.
            decimal vatRate = FinanceHelper.GetVatRate(output.VatCodeId, "", DateTime.Now, dc);

            if (vatRate > decimal.Zero)
            {
                // For example, Nett 500 at a rate of 20 gives (500 / 100) × 20 = 100. The result
                // is then rounded to 2 places with halves away from zero, so 12.345 becomes 12.35.
                vat = Convert.ToDecimal((output.Output.Nett / perHundred) * vatRate);
                vat = Math.Round((decimal)vat, 2, MidpointRounding.AwayFromZero);
            }

            output.Output.Vatt = vat;
            output.Output.VatRate = vatRate;
            // Gross treats a null Nett or null VAT as zero.
            output.Output.Gross = (output.Output.Nett ?? decimal.Zero) + (output.Output.Vatt ?? decimal.Zero);
            
            return output;
        }
        #endregion 

        /// <summary>
        /// Returns the new order after it has been inserted and submitted, or null when no order
        /// has the given id. Only the order row is copied. Its items need CopyMaterialOrderItem
        /// with the new order's id.
        /// </summary>
        public static MaterialOrder CopyMaterialOrder(long? originalOrderid, string user,
            ZalroniaDataContext dc)
        {
            // A null originalOrderid matches no row, so the method returns null.
            var originalOrder = dc.MaterialOrders.Where(x => x.Id == originalOrderid).FirstOrDefault();
            if (originalOrder != null)
            {
                var newEntry = new MaterialOrder()
                {
                    Created = DateTime.Now,
                    CreatedBy = user
                };

                // The copy takes the next number from SettingsHelper.GetNextMaterialOrderNo, so it
                // never shares the source order's number.
                newEntry.OrderNo = SettingsHelper.GetNextMaterialOrderNo(dc);
                newEntry.AccountId = originalOrder.AccountId;
                newEntry.AddressId = originalOrder.AddressId;
                newEntry.AddressTypeId = originalOrder.AddressTypeId;
                newEntry.AlternativeBillingAddressId = originalOrder.AlternativeBillingAddressId;
                newEntry.Analysis1 = originalOrder.Analysis1;
                newEntry.Analysis2 = originalOrder.Analysis2;
                newEntry.Analysis3 = originalOrder.Analysis3;
                newEntry.AreaId = originalOrder.AreaId;
                newEntry.CashReCalc = originalOrder.CashReCalc;
                newEntry.CashSale = originalOrder.CashSale;
                newEntry.CommissionNo = originalOrder.CommissionNo;
                newEntry.ContactEmail = originalOrder.ContactEmail;
                newEntry.ContactEmailSend = originalOrder.ContactEmailSend;
                newEntry.ContactMobile = originalOrder.ContactMobile;
                newEntry.ContactName = originalOrder.ContactName;
                newEntry.ContactSMSSend = originalOrder.ContactSMSSend;
                newEntry.ContactSurname = originalOrder.ContactSurname;
                newEntry.ContactTel = originalOrder.ContactTel;
                newEntry.ContactTypeId = originalOrder.ContactTypeId;
                newEntry.ContractNo = originalOrder.ContractNo;
                newEntry.Created = originalOrder.Created;
                newEntry.CreatedBy = originalOrder.CreatedBy;
                newEntry.CustOrderNo = originalOrder.CustOrderNo;
                newEntry.CustOrderNoExpires = originalOrder.CustOrderNoExpires;
                newEntry.CustOrderNoExpiresJobCount = originalOrder.CustOrderNoExpiresJobCount;
                newEntry.Deleted = originalOrder.Deleted;
                newEntry.DeliveryAddressCounty = originalOrder.DeliveryAddressCounty;
                newEntry.DeliveryAddressLine1 = originalOrder.DeliveryAddressLine1;
                newEntry.DeliveryAddressLine2 = originalOrder.DeliveryAddressLine2;
                newEntry.DeliveryAddressLine3 = originalOrder.DeliveryAddressLine3;
                newEntry.DeliveryAddressLine4 = originalOrder.DeliveryAddressLine4;
                newEntry.DeliveryAddressName = originalOrder.DeliveryAddressName;
                newEntry.DeliveryAddressNo = originalOrder.DeliveryAddressNo;
                newEntry.DeliveryAddressPostcode = originalOrder.DeliveryAddressPostcode;
                newEntry.Directions = originalOrder.Directions;
                newEntry.DisableJobCreation = originalOrder.DisableJobCreation;
                newEntry.EmailUpdates = originalOrder.EmailUpdates;
                newEntry.FixedOutlet = originalOrder.FixedOutlet;
                newEntry.Flagged = originalOrder.Flagged;
                newEntry.FromAccessTimeId = originalOrder.FromAccessTimeId;
                newEntry.FromImport = originalOrder.FromImport;
                newEntry.HaulageRequired = originalOrder.HaulageRequired;
                newEntry.HaulierId = originalOrder.HaulierId;
                newEntry.HaulierPayCode = originalOrder.HaulierPayCode;
                newEntry.HaulierUnitCost = originalOrder.HaulierUnitCost;
                newEntry.IsHaulage = originalOrder.IsHaulage;
                newEntry.IsPartLoad = originalOrder.IsPartLoad;
                // The audit fields record the user and time of the copy, not those of the source
                // order.
                newEntry.LastModified = DateTime.Now;
                newEntry.LastModifiedBy = user;
                newEntry.Latitude = originalOrder.Latitude;
                newEntry.LoadSize = originalOrder.LoadSize;
                newEntry.Longitude = originalOrder.Longitude;
                newEntry.MoneyOutstanding = originalOrder.MoneyOutstanding;
                newEntry.Notes = originalOrder.Notes;
                newEntry.NotesPrivate = originalOrder.NotesPrivate;
                newEntry.OrderedBy = originalOrder.OrderedBy;
                newEntry.OrderedByContactSurname = originalOrder.OrderedByContactSurname;
                newEntry.OrderedByContactTypeId = originalOrder.OrderedByContactTypeId;
                newEntry.OrderedByEmail = originalOrder.OrderedByEmail;
                newEntry.OrderedByEmailSend = originalOrder.OrderedByEmailSend;
                newEntry.OrderedBySMSSend = originalOrder.OrderedBySMSSend;
                newEntry.OrderedByTel = originalOrder.OrderedByTel;
                newEntry.OrderSpend = originalOrder.OrderSpend;
                newEntry.OutletId = originalOrder.OutletId;
                newEntry.Pinned = originalOrder.Pinned;
                newEntry.QuestionnaireId = originalOrder.QuestionnaireId;
                newEntry.QuouteId = originalOrder.QuouteId;
                newEntry.Recurrenceid = originalOrder.Recurrenceid;
                newEntry.Reference1 = originalOrder.Reference1;
                newEntry.Reference2 = originalOrder.Reference2;
                newEntry.Reference3 = originalOrder.Reference3;
                newEntry.RepId = originalOrder.RepId;
                newEntry.SicCodeId = originalOrder.SicCodeId;
                newEntry.SourceId = originalOrder.SourceId;
                newEntry.SpecialInstructions = originalOrder.SpecialInstructions;
                newEntry.SplitJobsInGrouping = originalOrder.SplitJobsInGrouping;
                newEntry.SpreaderNo = originalOrder.SpreaderNo;
                newEntry.Status = originalOrder.Status;
                newEntry.SupplierId = originalOrder.SupplierId;
                newEntry.ToAccessTimeId = originalOrder.ToAccessTimeId;
                newEntry.TTBC = originalOrder.TTBC;
                newEntry.Type = originalOrder.Type;
                newEntry.ZoneId = originalOrder.ZoneId;

                // add the order
                dc.MaterialOrders.InsertOnSubmit(newEntry);
                // Submitting at once writes the insert and fills in newEntry.Id, which callers
                // need when attaching copied items.
                dc.SubmitChanges();

                return newEntry;
            }

           return null;
        }

        /// <summary>
        /// Returns the new item's Id, or null when no item has originalItemId. The copy starts with
        /// Status 0 and keeps a link to its source through OriginalMaterialOrderItemId.
        /// </summary>
        public static long? CopyMaterialOrderItem(int originalItemId, string user,
          long? orderId, ZalroniaDataContext dc)
        {
            var originalItem = dc.MaterialOrderItems.FirstOrDefault(a => a.Id == originalItemId);
            if (originalItem != null)
            {
                // MaterialOrderId starts as the source item's order and is replaced below only
                // when orderId is given.
                var newEntry = new MaterialOrderItem()
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    MaterialOrderId = originalItem.MaterialOrderId,
                    Status = 0,
                    OriginalMaterialOrderItemId = originalItemId
                };

               
                newEntry.CommisionUnitCost = originalItem.CommisionUnitCost;
                newEntry.CommissionCost = originalItem.CommissionCost;
                newEntry.CustomerOrderNo = originalItem.CustomerOrderNo;
                newEntry.DiscountAmount = originalItem.DiscountAmount;
                newEntry.DscountPercentage = originalItem.DscountPercentage;
                newEntry.EWCCodeId = originalItem.EWCCodeId;
                newEntry.HaulierCost = originalItem.HaulierCost;
                newEntry.HaulierCostCode = originalItem.HaulierCostCode;
                newEntry.HaulierId = originalItem.HaulierId;
                newEntry.HaulierSell = originalItem.HaulierSell;
                newEntry.HaulierSellCode = originalItem.HaulierSellCode;
                newEntry.HaulierUnitCost = originalItem.HaulierUnitCost;
                newEntry.HaulierUnitSell = originalItem.HaulierUnitSell;
                newEntry.IsRecurrence = originalItem.IsRecurrence;
                newEntry.Nett = originalItem.Nett;
                newEntry.OutletId = originalItem.OutletId;
                newEntry.PenId = originalItem.PenId;
                newEntry.PriceId = originalItem.PriceId;
                newEntry.PriceLevel = originalItem.PriceLevel;
                newEntry.ProductId = originalItem.ProductId;
                newEntry.ProductPrice = originalItem.ProductPrice;
                newEntry.ProductUnitCost = originalItem.ProductUnitCost;
                newEntry.QtyReqd = originalItem.QtyReqd;
                newEntry.SpreaderCost = originalItem.SpreaderCost;
                newEntry.SpreaderUnitCost = originalItem.SpreaderUnitCost;
                newEntry.SubTotal = originalItem.SubTotal;
                newEntry.SupplierBuy = originalItem.SupplierBuy;
                newEntry.SupplierHaulBuy = originalItem.SupplierHaulBuy;
                newEntry.SupplierHaulSell = originalItem.SupplierHaulSell;
                newEntry.SupplierUnitCost = originalItem.SupplierUnitCost;
                newEntry.TaxAmount = originalItem.TaxAmount;
                newEntry.TaxCodeId = originalItem.TaxCodeId;
                newEntry.Total = originalItem.Total;
                newEntry.UnitId = originalItem.UnitId;
                newEntry.UnitPrice = originalItem.UnitPrice;
                newEntry.Vat = originalItem.Vat;
                newEntry.VatCodeId = originalItem.VatCodeId;
                newEntry.VehicleTypeId = originalItem.VehicleTypeId;
                // A stored '\0' (the default char) is copied as 'S', so the copy always has an
                // explicit buy or sell flag.
                newEntry.ProductPriceBuyOrSell = originalItem.ProductPriceBuyOrSell == '\0' ? 'S' : originalItem.ProductPriceBuyOrSell;
                newEntry.ZoneId = originalItem.ZoneId;
                newEntry.RebateHidden = originalItem.RebateHidden;
                newEntry.Hidden = originalItem.Hidden;
                newEntry.AllowQuantityExceededOnCreate = originalItem.AllowQuantityExceededOnCreate;

                // Passing an orderId moves the copy onto another order, such as one just made by
                // CopyMaterialOrder.
                if (orderId.HasValue)
                {
                    newEntry.MaterialOrderId = orderId.Value;
                }

                // add to Db
                dc.MaterialOrderItems.InsertOnSubmit(newEntry);
                // The item is submitted before logging so that newEntry.Id and the Product and
                // UnitOfSale navigations can be read for the log text.
                dc.SubmitChanges();

                // log
                LogHelper.Log(LogAction.Save, string.Format("Copy Item Id {0}, {1}, {2} created. Original Order Item Id {3}", newEntry.Id,
                    newEntry.Product != null ? newEntry.Product.Code : "", newEntry.UnitOfSale != null ? newEntry.UnitOfSale.Code : "", originalItemId), null, null,
                    newEntry.MaterialOrderId.ToString(), LogType.MaterialOrderItemInserted, dc);

                return newEntry.Id;
            }

            return null;
        }

        /// <summary>
        /// Soft-deletes every order that is not yet deleted and was created inside the range. It
        /// also marks the order's undeleted items and jobs as deleted, and sets those jobs to
        /// Cancelled. Changes are submitted once per order so the web portal calls see them, and
        /// once more at the end.
        /// </summary>
        public static void DeleteBulk(DateTime? fromDate, DateTime? toDate, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext wdc)
        {
            // A null fromDate or toDate leaves that side of the range open. Both bounds are
            // inclusive and compare against Created.
            var orders = dc.MaterialOrders.Where(a => a.Deleted == false && 
            (fromDate != null ? a.Created >= fromDate : true) && 
            (toDate != null ? a.Created <= toDate : true));
            foreach (var order in orders)
            {
                order.LastModified = DateTime.Now;
                order.LastModifiedBy = user;
                order.Deleted = true;

                foreach (var item in order.MaterialOrderItems.Where(a => !a.Deleted))
                {
                    item.LastModified = DateTime.Now;
                    item.LastModifiedBy = user;
                    item.Deleted = true;
                }

                // delete jobs
                foreach (var job in order.MaterialJobs.Where(a => !a.Deleted))
                {
                    job.LastModified = DateTime.Now;
                    job.LastModifiedBy = user;
                    job.Deleted = true;
                    job.Status = (int)MaterialJobStatus.Cancelled;
                }

                // Images live in the separate store context wdc and are removed for both the order
                // and its signature store types.
                ImageHelper.DeleteImages((long?)order.Id, StoreType.MaterialOrder, user, wdc);
                ImageHelper.DeleteImages((long?)order.Id, StoreType.MaterialOrderSignature, user, wdc);

                // Committing here, before the portal calls, stores the deleted flags and cancelled
                // job statuses first.
                dc.SubmitChanges();
                // Portal updates are sent only when the account is web-enabled and the application
                // config enables the web portal.
                if (order.Account != null && order.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)
                {
                    WebPortalHelper.SendMaterialOrder(order.Id, user, true, dc, null);
                    // The jobs sent are those marked deleted in the last 10 seconds. That covers
                    // the jobs cancelled in this pass, and also any other job on the order deleted
                    // in that window.
                    foreach (var job in order.MaterialJobs.Where(a => a.Deleted && a.LastModified > DateTime.Now.AddSeconds(-10)))
                    {
                        WebPortalHelper.SendMaterialJob(job.Id, user, true, false, dc, null);
                    }
                }
            }

            dc.SubmitChanges();
        }

        /// <summary>
        /// Filters on the order's Date rather than Created, with inclusive bounds and null meaning
        /// open. ToList loads every match before the rows are changed. GetStatusId is called for
        /// each order with the same code, and one SubmitChanges saves them all.
        /// </summary>
        public static void BulkUpdateOrderStatus(DateTime? fromDate, DateTime? toDate, string statusCode, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext wdc)
        {
            dc.MaterialOrders.Where(a => !a.Deleted &&
                    (!fromDate.HasValue || a.Date >= fromDate) &&
                    (!toDate.HasValue || a.Date <= toDate))
            .ToList()
            .ForEach(q =>
            {
                q.LastModified = DateTime.Now;
                q.LastModifiedBy = user;
                q.Status = GetStatusId(statusCode);
            });

            dc.SubmitChanges();
        }

        /// <summary>
        /// Matches items that are not deleted, by the Date of their parent order, with the same
        /// inclusive range as the order update. Every match gets the status id from
        /// GetItemStatusId, and one SubmitChanges saves them all.
        /// </summary>
        public static void BulkUpdateOrderItemStatus(DateTime? fromDate, DateTime? toDate, string statusCode, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext wdc)
        {
            dc.MaterialOrderItems.Where(a => !a.Deleted &&
                         (!fromDate.HasValue || a.MaterialOrder.Date >= fromDate) &&
                         (!toDate.HasValue || a.MaterialOrder.Date <= toDate))
                .ToList()
                .ForEach(oi =>
                {
                    oi.LastModifiedBy = user;
                    oi.LastModified = DateTime.Now;
                    oi.Status = GetItemStatusId(statusCode);
                });

            dc.SubmitChanges();
        }

        /// <summary>
        /// An order is deletable when each of its undeleted jobs is Complete, Cancelled or
        /// Incomplete. An order with no jobs, or with only deleted jobs, is deletable.
        /// </summary>
        public static bool IsOrderDeletable(long orderId, ZalroniaDataContext dc)
        {
            bool isDeletable = false;
            // Job statuses that do not block deleting the order.
            var enableDeleteJobTypes = new List<int> { (int)MaterialJobStatus.Complete, (int)MaterialJobStatus.Cancelled, (int)MaterialJobStatus.Incomplete };
            var order = dc.MaterialOrders.FirstOrDefault(o => o.Id == orderId);
            isDeletable = !order.MaterialJobs.Any(j => !j.Deleted && !enableDeleteJobTypes.Contains(j.Status.Value));
            return isDeletable;
        }
    }
}
