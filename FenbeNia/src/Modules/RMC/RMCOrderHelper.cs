/*
 * Reads ready-mixed concrete orders and their lines into form models, prices the lines, and writes
 * edited models back through the ZalroniaDataContext it is given. Pricing runs from GetPrices into
 * RecalculateOrderItemPrice. A batch book's polynomial (GetPolynomialItems, valued by
 * CalculatePrice) or a price lookup supplies unit cost or PPU. Margin and haulage then build the
 * sell price, and VAT, totals and load counts follow. Saving goes through SaveOrder for the header
 * and SaveOrderItem for a line, which rebuilds the line's sub-items through SaveOrderItemItem; new
 * rows are inserted and submitted first so their Ids exist before the rest is written. Other
 * members fill forms from an address, account, ticket or price, build dispatch and HTML summaries,
 * and send order-created email and SMS whose text comes from SubstituteOutputFields.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Data.Linq.SqlClient;
using System.Net.Mail;
using System.Resources;

using Zalronia.DataBase;
using Zalronia.Core;
using Zalronia.Core.Modules.RMC;
using Zalronia.Core.Modules;
using FenbeNia.Models.Modules;
using FenbeNia.Models.Modules.RMC;
using FenbeNia.Prices;
using FenbeNia.Messaging;
using FenbeNia.Lookups;
using FenbeNia.Lookups.Customers.Address;
using FenbeNia.Modules.Weighbridge;
using FenbeNia.External;
using FenbeNia.Finance.CreditControl;
using Geocoding;

namespace FenbeNia.Modules.RMC
{
    /// <summary>
    /// Static helpers for ready-mixed concrete orders and their lines. Every method works through
    /// the ZalroniaDataContext it is given, and only some of them call SubmitChanges themselves.
    /// </summary>
    public class RMCOrderHelper
    {
        #region Order & Items
        /// <summary>
        /// Builds the edit-form model for one order header and its visible lines. An unknown id
        /// returns an empty OrderInputVM rather than null, so callers must test OrderId. Dates are
        /// split into short date and short time strings in the current culture, and nullable
        /// numbers become empty strings.
        /// </summary>
        public static OrderInputVM GetOrder(long id, bool permissinShowPriceFields, int? userCompanyId, bool retrieveCompanyViaOutletForRMC, ZalroniaDataContext dc)
        {
            OrderInputVM model = new OrderInputVM();

            RMCOrder dbModel = dc.RMCOrders.FirstOrDefault(a => a.Id == id);

            if (dbModel != null)
            {
                model.OrderId = dbModel.Id;
                model.OrderNo = dbModel.OrderNo.ToString();
                // The same date feeds both Date and DateOrder; SaveOrder rebuilds the stored date
                // from Date plus Time, so Date is the field that round-trips.
                model.Date = dbModel.Date.HasValue ? dbModel.Date.Value.ToShortDateString() : "";
                model.Time = dbModel.Date.HasValue ? dbModel.Date.Value.ToShortTimeString() : "";
                model.CreatedDateTime = dbModel.Created.HasValue ? dbModel.Created.ToString() : "";
                model.CreatedBy = dbModel.CreatedBy;
                model.DateOrder = dbModel.Date.HasValue ? dbModel.Date.Value.ToShortDateString() : "";
                model.Status = ((OrderStatusType)dbModel.Status).ToString();
                model.LoadSize = dbModel.LoadSize.HasValue ? dbModel.LoadSize.ToString() : "";
                // Cash-sale orders always show price fields whatever the caller's permission;
                // GetOrderItemPrice, RecalculateOrderItemPrice and SaveOrderItem repeat the same
                // rule.
                model.ShowPriceFields = dbModel.CashSale ? true : permissinShowPriceFields;
                model.Quote = dbModel.Quote != null ? dbModel.Quote.QuoteNumber.ToString() : "";
                model.QuoteId = dbModel.QuouteId;
                model.OrderedByReceiveEmails = dbModel.OrderedByEmailSend;
                model.OrderedByReceiveSMS = dbModel.OrderedBySMSSend;
                model.OrderedBy = dbModel.OrderedBy;
                model.OrderedBySurname = dbModel.OrderedByContactSurname;
                model.OrderedByTel = dbModel.OrderedByTel;
                model.OrderedByEmail = dbModel.OrderedByEmail;
                model.EmailSend = dbModel.ContactEmailSend;
                model.SMSSend = dbModel.ContactSMSSend;
                model.AddressContact = dbModel.ContactName;
                model.AddressContactSurname = dbModel.ContactSurname;
                model.AddressTel = dbModel.ContactTel;
                model.Email = dbModel.ContactEmail;
                // Reset first so the flag is only true when the inactive-account branch below sets
                // it.
                model.StopOrderWhenAccountInactive = false;

                if (dbModel.Account != null)
                {
                    model.AccountId = dbModel.AccountId;
                    model.AccountCode = dbModel.Account.AccountNo;
                    model.AccountName = dbModel.Account.Name;

                    // The warning and the stop flag need both an inactive account and the
                    // stopordercreationwheninactive setting reading as true; an active account, or
                    // the setting off, leaves no message.
                    if (dbModel.Account.Active == false && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("stopordercreationwheninactive", dc)))
                    {
                        model.Message = new PageHeaderMessageVM { Type = PageHeaderMessageType.Warning, Message = "The account is inactive." };
                        model.StopOrderWhenAccountInactive = true;
                    }
                }

                if (dbModel.Address != null)
                {
                    model.AddressId = dbModel.AddressId;
                }

                // Delivery details come from the copies stored on the order row, not from the
                // linked Address, so later edits to that address do not change what an existing
                // order shows.
                model.AddressName = dbModel.DeliveryAddressName;
                model.AddressCode = dbModel.DeliveryAddressNo;
                model.AddressAddress.Address1 = dbModel.DeliveryAddressLine1;
                model.AddressAddress.Address2 = dbModel.DeliveryAddressLine2;
                model.AddressAddress.Address3 = dbModel.DeliveryAddressLine3;
                model.AddressAddress.Address4 = dbModel.DeliveryAddressLine4;
                model.AddressAddress.Postcode = dbModel.DeliveryAddressPostcode;

                model.AddressType = dbModel.AddressType != null ? dbModel.AddressType.Code : "";
                // HaulageRequired is a single character; ToString gives that one-character code,
                // which SaveOrder turns back into a char with Convert.ToChar.
                model.HaulageCode = dbModel.HaulageRequired.HasValue ? dbModel.HaulageRequired.ToString() : "";

                model.Area = dbModel.AreaCode != null ? dbModel.AreaCode.Code : "";
                model.Zone = dbModel.Zone != null ? dbModel.Zone.Code : "";
                model.Source = dbModel.Source != null ? dbModel.Source.Code : "";
                model.SalesRep = dbModel.SalesRep != null ? dbModel.SalesRep.Code : "";

                model.Expires = dbModel.Expires.HasValue ? dbModel.Expires.Value.ToShortDateString() : "";

                model.CustomerOrderNo = dbModel.CustOrderNo;
                model.CustOrderExpiresDate = dbModel.CustOrderNoExpires.HasValue ? dbModel.CustOrderNoExpires.Value.ToShortDateString() : "";
                model.CustOrderExpiresNo = dbModel.CustOrderNoExpiresJobCount.HasValue ? dbModel.CustOrderNoExpiresJobCount.Value.ToString() : "";

                model.CashSale = dbModel.CashSale;
                model.TTBC = dbModel.TTBC;
                model.MoneyOutstanding = dbModel.MoneyOutstanding;
                model.Flagged = dbModel.Flagged;

                model.SplitJobsInGrouping = dbModel.SplitJobsInGrouping;

                model.Pinned = dbModel.Pinned;

                model.Notes = dbModel.Notes;
                model.PrivateNotes = dbModel.NotesPrivate;

                model.Analysis1 = dbModel.Analysis1;
                model.Analysis2 = dbModel.Analysis2;
                model.Analysis3 = dbModel.Analysis3;

                // Access times are linked rows; their Value text is shown, or an empty string when
                // none is linked.
                model.AccessTimeFrom = dbModel.FromAddressAccessTime != null ? dbModel.FromAddressAccessTime.Value : "";
                model.AccessTimeTo = dbModel.ToAddressAccessTime != null ? dbModel.ToAddressAccessTime.Value : "";

                model.Reference1 = dbModel.Reference1;
                model.Reference2 = dbModel.Reference2;
                model.Reference3 = dbModel.Reference3;

                // A line is kept when it is not soft-deleted and not in Deleted status. When a
                // user company is given and company-via-outlet is on, the line also needs its
                // outlet's company to match, though a line with no outlet or an outlet without a
                // company still passes. Sorting is by status, then creation time; completed and
                // dispatched quantities and load counts come from the line's non-deleted jobs in
                // Complete and OnSite status.
                model.OrderItems = dbModel.RMCOrderItems
                    .Where(a => a.Deleted == false && a.Status != (int)OrderItemStatusType.Deleted &&
                        (userCompanyId.HasValue && retrieveCompanyViaOutletForRMC ? (a.Outlet != null && a.Outlet.CompanyId != null ? a.Outlet.CompanyId == userCompanyId : true) : true))
                                .OrderBy(a => a.Status).ThenBy(a => a.Created)
                    .Select(a => new OrderInputItemsVM
                    {
                        Id = a.Id,
                        OrderId = a.OrderId,
                        ProductId = a.ProductId,
                        ProductCode = a.Product != null ? a.Product.Code : "",
                        ProductDescription = a.Product != null ? a.Product.Description : "",
                        ProductDeleted = a.Product != null ? a.Product.Deleted : false,
                        IsExtraProduct = !ProductHelper.IsProductRMC(a.Product, dc),
                        AggType = a.Product != null ? (a.Product.RMCProduct != null ? (a.Product.RMCProduct.RMCAggregateType != null ? a.Product.RMCProduct.RMCAggregateType.Code : "") : "") : "",
                        AggTypeDescription = a.Product != null ? (a.Product.RMCProduct != null ? (a.Product.RMCProduct.RMCAggregateType != null ? a.Product.RMCProduct.RMCAggregateType.Description : "") : "") : "",
                        AggSize = a.Product != null ? (a.Product.RMCProduct != null ? (a.Product.RMCProduct.RMCAggregateSize != null ? a.Product.RMCProduct.RMCAggregateSize.Code : "") : "") : "",
                        AggSizeDescription = a.Product != null ? (a.Product.RMCProduct != null ? (a.Product.RMCProduct.RMCAggregateSize != null ? a.Product.RMCProduct.RMCAggregateSize.Description : "") : "") : "",
                        Slump = a.Product != null ? (a.Product.RMCProduct != null ? (a.Product.RMCProduct.RMCSlump != null ? a.Product.RMCProduct.RMCSlump.Code : "") : "") : "",
                        UnitCode = a.UnitOfSale != null ? a.UnitOfSale.Code : "",
                        UnitCodeDescription = a.UnitOfSale != null ? a.UnitOfSale.Description : "",
                        OutletCode = a.Outlet != null ? a.Outlet.Code : "",
                        OutletDescription = a.Outlet != null ? a.Outlet.Name : "",
                        Qty = a.QtyReqd,
                        ProductPrice = a.ProductUnitSell,
                        HaulageUnitSell = a.HaulierUnitCost,
                        PPU = a.UnitPrice,
                        Total = a.Total,
                        BatchCode = a.BatchBookRef,
                        BatchBookExists = RMCBatchBookHelper.DoesBatchBookExist(a.BatchBookRef, dc),
                        ActualCemCont = a.ActualCemCont,
                        QuantityComplete = a.RMCJobItems.Where(t => (t.RMCJob.Status == (int)JobStatusType.Complete) && t.RMCJob.Deleted == false).Select(t => t.Qty).Sum(),
                        QuantityDispatched = a.RMCJobItems.Where(t => (t.RMCJob.Status == (int)JobStatusType.OnSite) && t.RMCJob.Deleted == false).Select(t => t.Qty).Sum(),
                        LoadsComplete = a.RMCJobItems.Count(t => !t.RMCJob.Deleted && t.RMCJob.Status == (int)JobStatusType.Complete),
                        LoadsDispatched = a.RMCJobItems.Count(t => !t.RMCJob.Deleted && t.RMCJob.Status == (int)JobStatusType.OnSite),
                        Status = ((OrderItemStatusType)a.Status).ToString()
                    })
                    .ToList();

                // Images are keyed by the order id, even though the store type names order items.
                model.Images.LookupId = model.OrderId;
                model.Images.Type = Zalronia.Core.StoreType.ImageRMCOrderItem;

                // The "block" strings are display values for the view and are only set when the
                // linked id exists; otherwise the model's default stays.
                if (dbModel.OrderedById.HasValue)
                {
                    model.OrderedById = dbModel.OrderedById.ToString();
                    model.ShowOrderbyInfo = "block";
                }

                if (dbModel.ContactId.HasValue)
                {
                    model.ContactId = dbModel.ContactId.ToString();
                    model.ShowContactInfo = "block";
                }
            }
            
            return model;
        }

        /// <summary>
        /// Returns a job's order id. A missing job and a job without an order both give 0, because
        /// FirstOrDefault on the nullable projection yields null and GetValueOrDefault turns that
        /// into 0.
        /// </summary>
        public static long GetOrderIdFromTicketId(long ticketId, ZalroniaDataContext dc)
        {
            long retVal = dc.RMCJobs.Where(a => a.Id == ticketId).Select(a => a.RMCOrderId).FirstOrDefault().GetValueOrDefault();

            return retVal;
        }

        /// <summary>
        /// Same lookup as GetOrderIdFromTicketId but keeps the null, so a missing or orderless job
        /// returns null instead of a model; otherwise it delegates to GetOrder with the caller's
        /// flags.
        /// </summary>
        public static OrderInputVM GetOrderFromTicketId(long id, bool permissinShowPriceFields, int? userCompanyId, bool retrieveCompanyViaOutletForRMC, ZalroniaDataContext dc)
        {
            long? orderId = dc.RMCJobs.Where(a => a.Id == id).Select(a => a.RMCOrderId).FirstOrDefault();

            if (orderId != null)
            {
                return RMCOrderHelper.GetOrder((long)orderId, permissinShowPriceFields, userCompanyId, retrieveCompanyViaOutletForRMC, dc);
            }

            return null;
        }

        /// <summary>
        /// Returns an empty string, never null, when the order or its company cannot be found;
        /// SubstituteOutputFields and SendOrderCreatedEmail pass the result straight on.
        /// </summary>
        public static string GetCompanyCodeForOrder(RMCOrder order, ZalroniaDataContext dc)
        {
            if (order == null)
            {
                return "";
            }
            var company = GetCompanyForOrder(order, dc);
            if (company != null)
            {
                return company.CompanyCode;
            }
            return "";
        }

        /// <summary>
        /// The company comes from the order's outlet when the retrievecompanyviaoutletforrmc
        /// setting reads true (true is the fallback passed) and that outlet has a company.
        /// Otherwise it comes from the account's company, and else null. With the setting on but no
        /// outlet company, the account is still tried.
        /// </summary>
        public static Company GetCompanyForOrder(RMCOrder order, ZalroniaDataContext dc)
        {
            if (order == null)
            {
                return null;
            }

            // Get the company using the Outlet
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletforrmc", dc), true) && order.Outlet != null && order.Outlet.Company != null)
            {
                return order.Outlet.Company;
            }
            // Get Company from the account
            else if (order.Account != null && order.Account.Company != null)
            {
                return order.Account.Company;
            }
            return null;
        }

        /// <summary>
        /// Builds the product panel from the line's product with the line's own values layered on
        /// by GetOrderProduct. A missing line, or a line with no product, gives an empty model
        /// rather than null.
        /// </summary>
        public static OrderInputProductVM GetOrderItemProduct(long id, ZalroniaDataContext dc)
        {
            RMCOrderItem order = dc.RMCOrderItems.FirstOrDefault(a => a.Id == id);

            if (order != null && order.Product != null)
            {
                return GetOrderProduct(order.ProductId.Value, id, dc);
            }
            else
            {
                return new OrderInputProductVM();
            }
        }

        /// <summary>
        /// Fills the product panel in two layers. The first comes from the product master and its
        /// RMC properties. When orderItemId is given, the saved line then overwrites product,
        /// outlet, notes, Newton strength, status and sub-item lines. The outlet starts as the RMC
        /// default and is replaced by the product's outlet, then by the line's, when those exist.
        /// </summary>
        public static OrderInputProductVM GetOrderProduct(int productId, long? orderItemId, ZalroniaDataContext dc)
        {
            OrderInputProductVM model = new OrderInputProductVM
            {
                Outlet = RMCHelper.GetDefaultRMCOrderOutletCode(dc)
            };

            // An unknown productId leaves only the default outlet; any line overrides below still
            // apply.
            Product product = dc.Products.FirstOrDefault(a => a.Id == productId);
            if (product != null)
            {
                model.Product = product.Code;
                model.ProductDescription = product.Description;
                if (product.Outlet != null)
                {
                    model.Outlet = product.Outlet.Code;
                }

                if (product.RMCProduct != null)
                {
                    model.ConcreteGrade = product.RMCProduct.RMCConcreteGrade != null ? product.RMCProduct.RMCConcreteGrade.Code : "";
                    model.MixClassification = "";
                    model.ConformityDescription = product.RMCProduct.ConformDescription;
                    model.AggregateType = product.RMCProduct.RMCAggregateType != null ? product.RMCProduct.RMCAggregateType.Code : "";
                    model.AggregateSize = product.RMCProduct.RMCAggregateSize != null ? product.RMCProduct.RMCAggregateSize.Code : "";
                    model.CementType = product.RMCProduct.RMCCementType != null ? product.RMCProduct.RMCCementType.Code : "";
                    model.SlumpClass = product.RMCProduct.RMCClass != null ? product.RMCProduct.RMCClass.Code : "";
                    model.Slump = product.RMCProduct.RMCSlump != null ? product.RMCProduct.RMCSlump.Code : "";
                    model.WaterCementRatio = product.RMCProduct.WaterCemRatio.ToString();
                    model.NewtonStrength = product.RMCProduct.NewtonStrength;
                    model.MixType = product.RMCProduct.RMCMixType != null ? product.RMCProduct.RMCMixType.Code : "";
                    model.MixTypeDescription = product.RMCProduct.RMCMixType != null ? product.RMCProduct.RMCMixType.Description : "";
                    model.BatchBookRef = product.RMCProduct.BatchBookRef;

                    // The batch-book lookup only runs for a non-empty reference; an empty one is
                    // marked missing without a query.
                    if (string.IsNullOrEmpty(model.BatchBookRef) == false)
                    {
                        model.BatchBookExists = RMCBatchBookHelper.DoesBatchBookExist(model.BatchBookRef, dc);
                    }
                    else
                    {
                        model.BatchBookExists = false;
                    }
                    
                    model.FixedMix = product.RMCProduct.FixedMix;

                    model.CemContent.ProductId = product.Id;
                    model.CemContent.MixMCC = product.RMCProduct.MinimumCemContent;

                    model.IsExtraProduct = (!ProductHelper.IsProductRMC(product, dc));

                    model.Notes = product.Notes;
                    model.PrivateNotes = product.NotesPrivate;
                    model.AppendNotesToOrder = product.AppendNotesToOrders;
                }
            }

            // Line overrides only apply when a line id is passed; an id that matches no line still
            // fetches the field-level change history below.
            if (orderItemId.HasValue)
            {
                RMCOrderItem dbModel = dc.RMCOrderItems.FirstOrDefault(a => a.Id == orderItemId);

                if (dbModel != null)
                {
                    model.CemContent.AtualCemCont = dbModel.ActualCemCont;
                    model.CemContent.CustSpecMCC = dbModel.CustCemCont;
                    // The line's Newton strength replaces the product's and feeds the Newton chart
                    // lookup in GetOrderCemContent.
                    model.NewtonStrength = dbModel.NewtonStrength;
                    model.Notes = dbModel.Notes;
                    model.Product = dbModel.Product != null ? dbModel.Product.Code : "";
                    model.ProductDescription = dbModel.Product != null ? dbModel.Product.Description : "";
                    if (dbModel.Outlet != null)
                    {
                        model.Outlet = dbModel.Outlet.Code;
                    }
                    model.IsExtraProduct = !ProductHelper.IsProductRMC(dbModel.Product, dc);
                    if (dbModel.Product != null && dbModel.Product.RMCProduct != null)
                    {
                        model.FixedMix = dbModel.Product.RMCProduct.FixedMix;
                    }

                    model.Status = ((OrderItemStatusType)dbModel.Status).ToString();

                    // Sub-item lines are read from the saved, non-deleted RMCOrderItemItems rather
                    // than recomputed from the batch book; production-cost lines get the
                    // ProductionCost type label whatever their product is.
                    model.Items = dbModel.RMCOrderItemItems.Where(a => a.Deleted == false).Select(a => new PolynomialItem
                    {
                        Id = a.Id,
                        ProductId = a.ProductId,
                        Product = a.Product != null ? a.Product.Code : "",
                        ProductDescription = a.Product != null ? a.Product.Description : "",
                        PlantProductCode = a.Product != null && a.Product.RMCProduct != null ? a.Product.RMCProduct.PlantProductCode : "",
                        Type = a.IsProductionCost ? RMCProductType.ProductionCost.GetStringValue() : a.Product != null && a.Product.RMCProduct != null ? ((RMCProductType)a.Product.RMCProduct.Type).GetStringValue() : "",
                        UnitId = a.Product != null ? a.Product.UnitOfSaleId : null,
                        Unit = a.Product != null ? a.Product.UnitOfSale != null ? a.Product.UnitOfSale.Code : "" : "",
                        Value = a.Value,
                        Qty = a.Qty,
                        IsProductionCost = a.IsProductionCost,
                        WaterAdjustmentAdded = a.WaterAdjustmentAdded
                    }).ToList();
                }

                model.FieldLevelUpdates = LoggedDataHelper.GetLogValueOutputVM(LogTableType.RMCOrderItem, orderItemId.ToString(), dc);
            }

            // GetOrderCemContent starts a new object that takes only MixMCC and CustSpecMCC from
            // here, so the ProductId and the line's actual cement content set above are replaced.
            // AtualCemCont ends as the highest of the mix, customer, Newton and water-cement
            // values when any of them is non-zero.
            model.CemContent = GetOrderCemContent(model, dc);

            return model;
        }

        /// <summary>
        /// Combines a product panel built from productId alone (no line overrides) with the line's
        /// saved prices, then runs those prices through RecalculateOrderItemPrice so totals, VAT
        /// and loads match the current inputs.
        /// </summary>
        public static OrderInputProductPriceVM GetModelForProductWithPrice(int productId, long? orderItemId, long? orderId, bool priceShowValues, bool useSimplePolyRoute, string username, ZalroniaDataContext dc)
        {
            OrderInputProductPriceVM item = new OrderInputProductPriceVM
            {
                OrderId = orderId,
                OrderItemId = orderItemId
            };

            item.Product = RMCOrderHelper.GetOrderProduct(productId, null, dc);
            // The next assignment replaces this one with the recalculated result.
            // RecalculateOrderItemPrice reads item.Price, so the price must be loaded first.
            item.Price = RMCOrderHelper.GetOrderItemPrice(orderItemId, productId, orderId, priceShowValues, dc);
            item.Price = RMCOrderHelper.RecalculateOrderItemPrice(item, priceShowValues, useSimplePolyRoute, username, dc);

            return item;
        }

        /// <summary>
        /// Loads a line's stored prices when orderItemId is given. Otherwise it starts from the
        /// product master with a default VAT code and the order's margin. An id matching no line,
        /// or an unknown product, leaves only the default outlet and ShowPriceFields set.
        /// </summary>
        public static OrderInputPriceVM GetOrderItemPrice(long? orderItemId, int? productId, long? orderId, bool permissinShowPriceFields, ZalroniaDataContext dc)
        {
            OrderInputPriceVM model = new OrderInputPriceVM
            {
                Outlet = RMCHelper.GetDefaultRMCOrderOutletCode(dc)
            };
            Product product = null;
            // orderId may be null, giving no header; ShowPriceFields then follows the permission
            // alone and the margin falls back to configuration.
            RMCOrder orderHeader = dc.RMCOrders.FirstOrDefault(a => a.Id == orderId);
            model.ShowPriceFields = orderHeader != null && orderHeader.CashSale ? true : permissinShowPriceFields;
            if (orderItemId.HasValue)
            {
                RMCOrderItem orderItem = dc.RMCOrderItems.FirstOrDefault(a => a.Id == orderItemId);

                if (orderItem != null)
                {
                    product = orderItem.Product;

                    model.Product = orderItem.Product != null ? orderItem.Product.Code : "";
                    // ProductExtra holds the code only for non-RMC products; GetPrices and
                    // SaveOrderItem prefer it over the concrete product code.
                    if (!ProductHelper.IsProductRMC(orderItem.Product, dc))
                    {
                        model.ProductExtra = orderItem.Product != null ? orderItem.Product.Code : "";
                    }
                    if (orderItem.Outlet != null)
                    {
                        model.Outlet = orderItem.Outlet.Code;
                    }
                    model.Unit = orderItem.UnitOfSale != null ? orderItem.UnitOfSale.Code : "";

                    model.ProductCostUnit = orderItem.ProductUnitCost;
                    model.ProductCostTotal = orderItem.ProductCost;
                    model.ProductSellUnit = orderItem.ProductUnitSell;
                    model.ProductSellTotal = orderItem.ProductSell;
                    model.HaulageCostUnit = orderItem.HaulierUnitCost;
                    model.HaulageCostTotal = orderItem.HaulierCost;
                    model.HaulageSellTotal = orderItem.HaulierSell;
                    model.HaulageSellUnit = orderItem.HaulierUnitSell;
                    // A stored margin wins; a null one falls back to the address, then the
                    // account, then the configured margin through GetPriceMargin.
                    if (orderItem.Margin.HasValue)
                    {
                        model.Margin = orderItem.Margin;
                    }
                    else
                    {
                        model.Margin = GetPriceMargin(orderHeader);
                    }

                    model.CustomerOrderRef = orderItem.CustomerOrderNo;

                    // Null stored amounts show as zero here, unlike the cost and sell fields
                    // above, which stay null.
                    model.PPU = orderItem.UnitPrice.GetValueOrDefault();
                    model.Qty = orderItem.QtyReqd.GetValueOrDefault();
                    model.Nett = orderItem.Nett.GetValueOrDefault();
                    model.Vat = orderItem.Vat.GetValueOrDefault();
                    model.Total = orderItem.Total.GetValueOrDefault();

                    // The line's own VAT code wins; without one the exemption checker is asked
                    // with the product only.
                    model.VatCode = orderItem.VATCode != null ? orderItem.VATCode.Code : VATCodeHelper.VatCodeExemptChecker(null, product, null);

                    // The load count uses the order's load size when positive, else the
                    // rmcdefaultloadsize setting.
                    model.Loads = CalculateLoads(orderItem, model.Qty, dc);
                }
            }
            else
            {
                product = dc.Products.FirstOrDefault(a => a.Id == productId);

                if (product != null)
                {
                    model.Product = product.Code;
                    if (product.Outlet != null)
                    {
                        model.Outlet = product.Outlet.Code;
                    }
                    model.Unit = product.UnitOfSale != null ? product.UnitOfSale.Code : "";
                    model.VatCode = VATCodeHelper.VatCodeExemptChecker(null, product, null);
                    model.Margin = GetPriceMargin(orderHeader);
                }
            }
            return model;
        }

        /// <summary>
        /// Margin precedence is the order's delivery address, then its account, then AppConfig
        /// RMC.Margin. A null order goes straight to the configured value, and a margin of zero
        /// stored on the address still counts as set.
        /// </summary>
        private static decimal GetPriceMargin(RMCOrder order)
        {
            if (order != null && order.Address != null && order.Address.RMCMargin.HasValue)
            {
                return order.Address.RMCMargin.Value;
            }
            else if (order != null && order.Account != null && order.Account.RMCMargin.HasValue)
            {
                return order.Account.RMCMargin.Value;
            }
            else
            {
                return AppConfig.Value.RMC.Margin;
            }
        }

        /// <summary>
        /// Wraps SkipPriceHelper.CaclCostBase with the price date fixed to today and the temp
        /// account passed only as a flag (true when non-empty). The shared helper is given outletId
        /// after zoneId, so the arguments are reordered here; swapping them would price against the
        /// wrong ids.
        /// </summary>
        public static PriceHelper.PriceResult CaclCostBase(int productId, int? outletId, int? wasteTypeId, int? supplierId, int? zoneId, int? unitOfSaleId, int? addressId, int? accountId,
           bool checkOnlyAccAddValues, bool withAccount, string tempAccount, ZalroniaDataContext dc)
        {
            bool disableLoggingTempAccountSwitching = false;

            return SkipPriceHelper.CaclCostBase(productId, wasteTypeId, supplierId, zoneId, outletId, unitOfSaleId, addressId, accountId, checkOnlyAccAddValues, withAccount, !string.IsNullOrEmpty(tempAccount), disableLoggingTempAccountSwitching, DateTime.Today, null, dc);
        }

        /// <summary>
        /// Works out unit cost or PPU for a line and returns model.Price, changed in place. A
        /// batch-book mix is priced from its polynomial and cement. A non-fixed product is priced
        /// from the price table. Separately, a fixed mix is priced at product level when the
        /// setting is on. Haulage unit cost and sell are only filled when still null.
        /// </summary>
        public static OrderInputPriceVM GetPrices(OrderInputProductPriceVM model, bool useSimplePolyRoute, string user, ZalroniaDataContext dc)
        {
            RMCOrder orderHeader = dc.RMCOrders.FirstOrDefault(a => a.Id == model.OrderId);
            // Product code precedence is the extra product on the price panel, then the price
            // panel's product, then the product panel's code.
            string productCode = !String.IsNullOrEmpty(model.Price.ProductExtra) ? model.Price.ProductExtra : (!String.IsNullOrEmpty(model.Price.Product) ? model.Price.Product : model.Product.Product);
            Product product = ProductHelper.GetProductFromCodeWithParentCheck(productCode, dc);
            bool isFixedRMCMix = ProductHelper.IsFixedRMCMix(product);

            // Without a saved order, address and account are null and only the model's zone is
            // used, so the lookups fall back to general prices.
            int? addressId = orderHeader != null ? orderHeader.AddressId : null;
            int? accountId = orderHeader != null ? orderHeader.AccountId : null;
            int? zoneId = orderHeader != null ? orderHeader.ZoneId : model.ZoneId;
            // Unit and outlet come from the price panel's codes, so changing the outlet changes
            // both the polynomial costs and the price lookups.
            int? unitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.Price.Unit, dc);
            int? outletId = OutletHelper.GetOutletIdFromCode(model.Price.Outlet, dc);
            bool cashSale = orderHeader != null ? orderHeader.CashSale : false;
            PriceHelper.PriceResult priceResult = null;
            // A batch book takes this route exclusively. Without an actual cement content nothing
            // is priced here, and the price-table route below does not run either, because it sits
            // in the else branch.
            if (!string.IsNullOrEmpty(model.Product.BatchBookRef))
            {

                if (model.Product.CemContent.AtualCemCont != null)
                {
                    var batchBook = dc.RMCBatchBooks.FirstOrDefault(a => a.Deleted == false && a.BatchBookReference == model.Product.BatchBookRef);
                    if (batchBook != null)
                    {
                        // Unit cost is the sum of each polynomial line's value at this cement
                        // content, rounded away from zero to the configured decimal places.
                        long polyId = (long)batchBook.PolynomialId;
                        // The slump only labels each polynomial line's adjustment; consistency is
                        // always Basic here.
                        List<PolynomialItem> items = RMCHelper.GetPolynomialItems(polyId, (decimal)model.Product.CemContent.AtualCemCont, outletId, useSimplePolyRoute, PolinomialConsistancyType.Basic, model.Product.Slump, dc);
                        decimal total = Convert.ToDecimal(items.Sum(a => a.Value));
                        model.Price.ProductCostUnit = Math.Round(total, AppConfig.Value.RMC.PriceCalculationDecimalPlace, MidpointRounding.AwayFromZero);

                        // When the polynomial has no Materials lines, cement is costed separately
                        // from the batch book's cement type. It is priced as a blend when primary
                        // and secondary codes and percents are all set, and otherwise as the
                        // cement type's own code taken as a product.
                        if (!items.Where(a => a.TypeId == (int)RMCProductType.Materials).Any())
                        {
                            if (batchBook.RMCCementType != null)
                            {
                                bool cementsCodesExist = (!string.IsNullOrEmpty(batchBook.RMCCementType.PrimaryCode) && batchBook.RMCCementType.PrimaryPercent != null && !string.IsNullOrEmpty(batchBook.RMCCementType.SecondaryCode) && batchBook.RMCCementType.SecondaryPercent != null);

                                if (cementsCodesExist)
                                {
                                    Product cementPrimary = ProductHelper.GetProductFromCode(batchBook.RMCCementType.PrimaryCode, dc);
                                    if (cementPrimary != null)
                                    {
                                        // Blend share example: with 300 kg actual content and a
                                        // primary percent of 70, primaryMix is 300 / 100 × 70 =
                                        // 210, which is priced by CalculatePrice and added to unit
                                        // cost. A secondary percent of 30 then adds 90 kg.
                                        decimal primaryMix = (Convert.ToDecimal(model.Product.CemContent.AtualCemCont.Value) / 100) * Convert.ToDecimal(batchBook.RMCCementType.PrimaryPercent.Value);
                                        var priceCement = CalculatePrice(primaryMix, cementPrimary.Id, cementPrimary.UnitOfSaleId, outletId, dc);
                                        // A missing price counts as zero, and each addition is
                                        // rounded again to the configured decimal places.
                                        model.Price.ProductCostUnit = Math.Round(((model.Price.ProductCostUnit ?? 0) + (priceCement ?? 0)), AppConfig.Value.RMC.PriceCalculationDecimalPlace, MidpointRounding.AwayFromZero);
                                    }

                                    Product cementSecondary = ProductHelper.GetProductFromCode(batchBook.RMCCementType.SecondaryCode, dc);
                                    if (cementSecondary != null)
                                    {
                                        decimal secondaryMix = (Convert.ToDecimal(model.Product.CemContent.AtualCemCont.Value) / 100) * Convert.ToDecimal(batchBook.RMCCementType.SecondaryPercent.Value);
                                        var priceCement = CalculatePrice(secondaryMix, cementSecondary.Id, cementSecondary.UnitOfSaleId, outletId, dc);
                                        model.Price.ProductCostUnit = Math.Round(((model.Price.ProductCostUnit ?? 0) + (priceCement ?? 0)), AppConfig.Value.RMC.PriceCalculationDecimalPlace, MidpointRounding.AwayFromZero);
                                    }
                                }
                                else
                                {
                                    Product cement = ProductHelper.GetProductFromCode(batchBook.RMCCementType.Code, dc);
                                    if (cement != null)
                                    {
                                        var priceCement = CalculatePrice(Convert.ToDecimal(model.Product.CemContent.AtualCemCont.Value), cement.Id, cement.UnitOfSaleId, outletId, dc);
                                        model.Price.ProductCostUnit = Math.Round(((model.Price.ProductCostUnit ?? 0) + (priceCement ?? 0)), AppConfig.Value.RMC.PriceCalculationDecimalPlace, MidpointRounding.AwayFromZero);
                                    }
                                }
                            }
                        }

                        // A positive latest production cost on the batch book is added per unit;
                        // zero or null adds nothing.
                        if (batchBook.LatestProductionCost != null && batchBook.LatestProductionCost.Value > 0)
                        {
                            model.Price.ProductCostUnit = Math.Round(((model.Price.ProductCostUnit ?? 0) + batchBook.LatestProductionCost.Value), AppConfig.Value.RMC.PriceCalculationDecimalPlace, MidpointRounding.AwayFromZero);
                        }
                    }
                }
            }
            else if (product != null && isFixedRMCMix == false)
            {
                // The fallback chain first tries account and address prices without the account
                // switch, then the same with it, then general prices with no address or account.
                // The first result with a positive cash or account price wins. PPU takes the cash
                // price for cash sales, else the account price, even when the chosen one is zero.
                priceResult = CaclCostBase(product.Id, outletId, null, null, zoneId, unitId, addressId, accountId, true, false, "", dc);

                if (priceResult != null && (priceResult.PriceCash > 0 || priceResult.PriceAccount > 0))
                {
                    model.Price.PPU = cashSale ? priceResult.PriceCash : priceResult.PriceAccount;
                }
                else
                {
                    priceResult = CaclCostBase(product.Id, outletId, null, null, zoneId, unitId, addressId, accountId, true, true, "", dc);

                    if (priceResult != null && (priceResult.PriceCash > 0 || priceResult.PriceAccount > 0))
                    {
                        model.Price.PPU = cashSale ? priceResult.PriceCash : priceResult.PriceAccount;
                    }
                    else
                    {
                        priceResult = CaclCostBase(product.Id, outletId, null, null, zoneId, unitId, null, null, false, false, "", dc);

                        if (priceResult != null && (priceResult.PriceCash > 0 || priceResult.PriceAccount > 0))
                        {
                            model.Price.PPU = cashSale ? priceResult.PriceCash : priceResult.PriceAccount;
                        }
                    }
                }
            }

            // Haulage is priced only for a main (non-extra) product with both a quantity and a
            // resolved product.
            if (model.Price.Qty != null && product != null && string.IsNullOrEmpty(model.Price.ProductExtra))
            {
                PriceHelper.PriceResult haulageUnitCost = new PriceHelper.PriceResult();

                // Load size is AppConfig Defaults.LoadSize when set, else 20, and the order's own
                // load size overrides either; a non-numeric configured value makes Convert.ToInt32
                // throw.
                int loadSize = string.IsNullOrEmpty(AppConfig.Value.Defaults.LoadSize) ? 20 : Convert.ToInt32(AppConfig.Value.Defaults.LoadSize);
                if (orderHeader != null && orderHeader.LoadSize.HasValue)
                {
                    loadSize = orderHeader.LoadSize.Value;
                }

                // PPU may still be null here; Convert.ToDecimal on a boxed null gives 0 for the
                // haulage calculation.
                var haulageSellResult = HaulageHelper.CalculateHaulageSellPrice(haulageUnitCost, addressId, product.Id, outletId, zoneId, null, loadSize, Convert.ToDecimal(model.Price.Qty), Convert.ToDecimal(model.Price.PPU), 'U', 'U', model.Price.Unit, "", dc);
                if (haulageSellResult != null)
                {
                    // Values already on the model, such as ones the user typed, are kept; only
                    // nulls take the looked-up haulage.
                    if (model.Price.HaulageCostUnit == null)
                    {
                        model.Price.HaulageCostUnit = haulageSellResult.HaulageBuy;
                    }
                    if (model.Price.HaulageSellUnit == null)
                    {
                        model.Price.HaulageSellUnit = haulageSellResult.HaulageSell;
                    }
                }
            }

            // Product Price
            if ((SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("rmcuseproductlevelpricing", dc)) == true && string.IsNullOrEmpty(model.Product.Product) == false) && isFixedRMCMix == true)
            {
                // A fixed mix is priced at product level, from its parent product when one is set
                // and else from the product itself. This runs only when rmcuseproductlevelpricing
                // is on and a product code is present. It uses the same three-step fallback as
                // above but writes ProductPriceFixedMix instead of PPU.
                int pricingProductId = product.Id;
                if (product.RMCProduct != null && product.RMCProduct.ParentProductId != null)
                {
                    pricingProductId = product.RMCProduct.ParentProductId.Value;
                }

                priceResult = CaclCostBase(pricingProductId, outletId, null, null, zoneId, unitId, addressId, accountId, true, false, "", dc);

                if (priceResult != null && (priceResult.PriceCash > 0 || priceResult.PriceAccount > 0))
                {
                    model.Price.ProductPriceFixedMix = cashSale ? priceResult.PriceCash : priceResult.PriceAccount;
                }
                else
                {
                    priceResult = CaclCostBase(pricingProductId, outletId, null, null, zoneId, unitId, addressId, accountId, true, true, "", dc);

                    if (priceResult != null && (priceResult.PriceCash > 0 || priceResult.PriceAccount > 0))
                    {
                        model.Price.ProductPriceFixedMix = cashSale ? priceResult.PriceCash : priceResult.PriceAccount;
                    }
                    else
                    {
                        priceResult = CaclCostBase(pricingProductId, outletId, null, null, zoneId, unitId, null, null, false, false, "", dc);

                        if (priceResult != null && (priceResult.PriceCash > 0 || priceResult.PriceAccount > 0))
                        {
                            model.Price.ProductPriceFixedMix = cashSale ? priceResult.PriceCash : priceResult.PriceAccount;
                        }
                    }
                }

                // With pricesetppufrompricelookup on, the haulage sell unit (null as 0) is
                // subtracted from the looked-up price; a looked-up 95 with 10 haulage sell leaves
                // 85.
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("pricesetppufrompricelookup", dc)) == true
                    && model.Price.ProductPriceFixedMix != null)
                {
                    model.Price.ProductPriceFixedMix = model.Price.ProductPriceFixedMix - (model.Price.HaulageSellUnit ?? 0);
                }
            }

            return model.Price;
        }

        /// <summary>
        /// Costs a quantity of material at an outlet. It takes the account price for the outlet's
        /// internal account (found by the weighbridge helper), divides it by 1000 and multiplies by
        /// qty: a price of 120 with qty 350 gives 0.12 × 350 = 42. No price, or a price of zero or
        /// less, returns 0 rather than null.
        /// </summary>
        public static decimal? CalculatePrice(decimal qty, int productId, int? unitId, int? outletId, ZalroniaDataContext dc)
        {
            int unitConversion = 1000;

            // A null outlet id passes a null outlet to the internal-account lookup.
            Outlet outlet = outletId != null ? OutletHelper.GetOutletFromId((int)outletId, dc) : null;
            int? internalAccountId = WeighbridgeInternalAccountHelper.GetInternalAccount(outlet, dc);

            PriceHelper.ProductPriceArguments arg = new PriceHelper.ProductPriceArguments
            {
                ProductId = productId,
                UnitId = unitId,
                WasteTypeId = null,
                AddressId = null,
                AccountId = internalAccountId,
                OutletId = outletId,
                ZoneId = null,
                PriceGroupId = null,
                IsSupplierId = null,
                ContainerId = null,
                CheckOnlyAccAddValues = true
            };

            var price = new PriceHelper().GetProductPrice(arg, dc);

            if (price != null && price.PriceAccount != null && price.PriceAccount > 0)
            {
                var unitCost = (price.PriceAccount / unitConversion);
                return unitCost * qty;
            }

            return 0;
        }

        /// <summary>
        /// Turns the product panel's mix attributes into a batch-book reference. Only when a
        /// non-deleted batch book has that reference does it find or create the matching RMC
        /// product and put its code on the model. The outcome is reported through Message, and the
        /// model is returned either way.
        /// </summary>
        public static OrderInputProductPriceVM ProductUpdateCheck(OrderInputProductPriceVM orderItemModel, bool excludeUnitOnNewProduct, string user, ZalroniaDataContext dc)
        {
            // A blank water-cement ratio stays null; otherwise Convert.ToDecimal parses it in the
            // current culture.
            decimal? waterCementRatio = null;
            if (!string.IsNullOrEmpty(orderItemModel.Product.WaterCementRatio))
            {
                waterCementRatio = Convert.ToDecimal(orderItemModel.Product.WaterCementRatio);
            }
            int? newton = null;
            if (orderItemModel.Product.NewtonStrength != null)
            {
                newton = Convert.ToInt32(orderItemModel.Product.NewtonStrength);
            }

            string batchBookRef = RMCBatchBookGeneratorHelper.GenerateCode(new RMCBatchBookGeneratorHelper.ModelParamaters
            {
                AggregateType = orderItemModel.Product.AggregateType,
                AggregateSize = orderItemModel.Product.AggregateSize,
                CementType = orderItemModel.Product.CementType,
                MixType = orderItemModel.Product.MixType,
                Slump = orderItemModel.Product.Slump
            }, dc);

            if (string.IsNullOrEmpty(batchBookRef) == false && dc.RMCBatchBooks.Any(a => a.Deleted == false && a.BatchBookReference == batchBookRef) == true)
            {
                orderItemModel.Product.BatchBookRef = batchBookRef;

                // Here the description is the fixed text CEMENT and the cement floor is the
                // customer-specified content, whereas CreateNewProduct passes the typed
                // description and the mix minimum.
                ProductHelper.GetOrCreateRMCProductClass ret = ProductHelper.GetOrCreateRMCProduct(
                    "CEMENT",
                    UnitOfSaleHelper.GetUnitOfSaleIdFromCode(orderItemModel.Price.Unit, dc),
                    OutletHelper.GetOutletIdFromCode(orderItemModel.Product.Outlet, dc),
                    RMCConcreteGradeHelper.GetConcreteGradeIdFromCode(orderItemModel.Product.ConcreteGrade, dc),
                    RMCAggregateTypeHelper.GetAggregateTypeIdFromCode(orderItemModel.Product.AggregateType, dc),
                    RMCAggregateSizeHelper.GetAggregateSizeIdFromCode(orderItemModel.Product.AggregateSize, dc),
                    RMCCementTypeHelper.GetCementTypeIdFromCode(orderItemModel.Product.CementType, dc),
                    RMCSlumpHelper.GetSlumpIdFromCode(orderItemModel.Product.Slump, dc),
                    waterCementRatio,
                    RMCMixTypeHelper.GetMixTypeIdFromCode(orderItemModel.Product.MixType, dc),
                    newton,
                    RMCClassHelper.GetClassIdFromCode(orderItemModel.Product.SlumpClass, dc),
                    orderItemModel.Product.BatchBookRef,
                    orderItemModel.Product.CemContent.CustSpecMCC,
                    excludeUnitOnNewProduct,
                    user, dc);

                orderItemModel.Product.Product = ret.Product.Code;

                if (ret.Created)
                {
                    orderItemModel.Message = new PageHeaderMessageVM { Type = PageHeaderMessageType.Success, Message = string.Format("A new product {0} has been created as there was no products matching the criteria", ret.Product.Code) };
                }
                else
                {
                    orderItemModel.Message = new PageHeaderMessageVM { Type = PageHeaderMessageType.Success, Message = string.Format("A product {0} has been found matching the criteria", ret.Product.Code) };
                }
            }
            else
            {
                // The warning carries HTML, a highlighted span and line breaks, around the
                // generated reference, which shows as empty quotes when the generator returned
                // nothing.
                orderItemModel.Message = new PageHeaderMessageVM { Type = PageHeaderMessageType.Warning, Message = string.Format("There are no batch book entries setup with the code '<span class='highlightWord'>{0}</span>' you require<br/><br/>Please change the inputs and try again", batchBookRef) };
            }

            return orderItemModel;
        }

        /// <summary>
        /// Finds or creates the RMC product from the typed description and mix attributes, without
        /// the batch-book existence check that ProductUpdateCheck makes. It then rebuilds the whole
        /// product-and-price model for the same order and line. The returned model is new, so
        /// messages and edits on the input are not carried over.
        /// </summary>
        public static OrderInputProductPriceVM CreateNewProduct(OrderInputProductPriceVM orderItemModel, bool priceShowValues, bool useSimplePolyRoute, bool excludeUnitOnNewProduct, string username, ZalroniaDataContext dc)
        {
            decimal? waterCementRatio = null;
            if (!string.IsNullOrEmpty(orderItemModel.Product.WaterCementRatio))
            {
                waterCementRatio = Convert.ToDecimal(orderItemModel.Product.WaterCementRatio);
            }

            int? newton = null;
            if (orderItemModel.Product.NewtonStrength != null)
            {
                newton = Convert.ToInt32(orderItemModel.Product.NewtonStrength);
            }

            ProductHelper.GetOrCreateRMCProductClass ret = ProductHelper.GetOrCreateRMCProduct(
                orderItemModel.Product.ProductDescription,
                UnitOfSaleHelper.GetUnitOfSaleIdFromCode(orderItemModel.Price.Unit, dc),
                OutletHelper.GetOutletIdFromCode(orderItemModel.Price.Outlet, dc),
                RMCConcreteGradeHelper.GetConcreteGradeIdFromCode(orderItemModel.Product.ConcreteGrade, dc),
                RMCAggregateTypeHelper.GetAggregateTypeIdFromCode(orderItemModel.Product.AggregateType, dc),
                RMCAggregateSizeHelper.GetAggregateSizeIdFromCode(orderItemModel.Product.AggregateSize, dc),
                RMCCementTypeHelper.GetCementTypeIdFromCode(orderItemModel.Product.CementType, dc),
                RMCSlumpHelper.GetSlumpIdFromCode(orderItemModel.Product.Slump, dc),
                waterCementRatio,
                RMCMixTypeHelper.GetMixTypeIdFromCode(orderItemModel.Product.MixType, dc),
                newton,
                RMCClassHelper.GetClassIdFromCode(orderItemModel.Product.SlumpClass, dc),
                orderItemModel.Product.BatchBookRef,
                orderItemModel.Product.CemContent.MixMCC,
                excludeUnitOnNewProduct,
                username, dc);

            var item = RMCOrderHelper.GetModelForProductWithPrice(ret.Product.Id, orderItemModel.OrderItemId, orderItemModel.OrderId, priceShowValues, useSimplePolyRoute, username, dc);

            return item;
        }

        /// <summary>
        /// Clears unit cost, sell, haulage and PPU so that, under RecalculateOrderItemPrice's
        /// conditions, GetPrices refills them. Margin is reset from the order (address, account,
        /// config), or from config when there is no order; quantity and product stay as entered.
        /// </summary>
        public static OrderInputPriceVM RecalculateOrderItemPriceFresh(OrderInputProductPriceVM orderModel, bool permissinShowPriceFields, bool useSimplePolyRoute, string user, ZalroniaDataContext dc)
        {
            orderModel.Price.ProductCostUnit = null;
            orderModel.Price.ProductSellUnit = null;
            orderModel.Price.HaulageCostUnit = null;
            orderModel.Price.HaulageSellUnit = null;
            orderModel.Price.PPU = null;

            if (orderModel.OrderId != null)
            {
                orderModel.Price.Margin = GetPriceMargin(dc.RMCOrders.FirstOrDefault(a => a.Id == orderModel.OrderId));
            }
            else
            {
                orderModel.Price.Margin = AppConfig.Value.RMC.Margin;
            }

            return RecalculateOrderItemPrice(orderModel, permissinShowPriceFields, useSimplePolyRoute, user, dc);
        }

		/// <summary>
		/// Derives totals from unit values in a fixed order: optional re-pricing, product cost and
		/// sell, haulage totals, PPU, then nett, VAT, total and loads. It works on orderModel.Price
		/// in place, since GetPrices also returns that same object.
		/// </summary>
		public static OrderInputPriceVM RecalculateOrderItemPrice(OrderInputProductPriceVM orderModel, bool permissinShowPriceFields, bool useSimplePolyRoute, string user, ZalroniaDataContext dc)
        {
            int unitConversion = 100;

            OrderInputPriceVM model = orderModel.Price;
            RMCOrderItem orderItem = dc.RMCOrderItems.FirstOrDefault(a => a.Id == orderModel.OrderItemId);
            // Cash-sale lines always show prices. A given OrderItemId must match a saved line,
            // because that line's order is read here with no null check.
            model.ShowPriceFields = orderModel.OrderItemId.HasValue && orderItem.RMCOrder.CashSale ? true : permissinShowPriceFields;
            
            // rmcfixmixcheckbatchno is read with true as the fallback; turning it off lets any
            // line without a PPU be re-priced by GetPrices.
            bool rmcFixMixCheckBatchNoSetting = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("rmcfixmixcheckbatchno", dc), true);
            
            // Re-pricing runs only when PPU is null and the line is an extra product, has a batch
            // book reference, or the batch check is off. A PPU already set, for instance by the
            // user or by CreateOrderFromPrice, is not re-looked-up.
            if ((!string.IsNullOrEmpty(model.ProductExtra) && model.PPU == null) ||
                (!string.IsNullOrEmpty(orderModel.Product.BatchBookRef) && model.PPU == null) ||
                (rmcFixMixCheckBatchNoSetting == false && model.PPU == null))
            {
                model = RMCOrderHelper.GetPrices(orderModel, useSimplePolyRoute, user, dc);
            }

            // Null cost or quantity count as zero; a cost of 60 with qty 8 gives 480.
            model.ProductCostTotal = model.ProductCostUnit.GetValueOrDefault() * model.Qty.GetValueOrDefault();

            // A product-level fixed-mix price sets the sell unit directly and derives the margin
            // from it: 85 − 60 cost gives 25, rounded to 2 places.
            if (model.ProductPriceFixedMix != null)
            {
                model.Margin = Math.Round(model.ProductPriceFixedMix.Value - (model.ProductCostUnit.GetValueOrDefault()), 2);

                model.ProductSellUnit = model.ProductPriceFixedMix;
                model.ProductSellTotal = (model.ProductSellUnit.GetValueOrDefault()) * model.Qty.GetValueOrDefault();
            }
            else
            {
                // When the user last edited the sell price, margin follows sell − cost. Otherwise,
                // with a positive cost, sell is cost + margin (60 + 25 = 85) and the total is sell
                // × qty. With zero cost and no sell edit, the sell values stay as they are.
                if (orderModel.CalculationChangeField == RMCPriceCalcFieldType.SellPrice && model.ProductSellUnit != null && model.ProductCostUnit != null)
                {
                    model.Margin = Math.Round((model.ProductSellUnit.Value - model.ProductCostUnit.Value), 2);
                }
                else
                {
                    if (model.ProductCostUnit.GetValueOrDefault() > 0)
                    {
                        model.ProductSellUnit = model.ProductCostUnit.GetValueOrDefault() + model.Margin.GetValueOrDefault();
                        model.ProductSellTotal = model.ProductSellUnit.GetValueOrDefault() * model.Qty.GetValueOrDefault();
                    }
                }
            }

            // Haulage totals are unit × qty when the unit is positive, and are forced to 0 rather
            // than left null otherwise.
            if (model.HaulageCostUnit.GetValueOrDefault() > 0)
            {
                model.HaulageCostTotal = model.HaulageCostUnit.GetValueOrDefault() * model.Qty.GetValueOrDefault();
            }
            else
            {
                model.HaulageCostTotal = 0;
            }

            if (model.HaulageSellUnit.GetValueOrDefault() > 0)
            {
                model.HaulageSellTotal = model.HaulageSellUnit.GetValueOrDefault() * model.Qty.GetValueOrDefault();
            }
            else
            {
                model.HaulageSellTotal = 0;
            }

            // PPU becomes product sell plus haulage sell when that sum is positive (85 + 10 = 95).
            // When both are zero, an existing positive PPU such as a looked-up price is kept.
            decimal price = model.ProductSellUnit.GetValueOrDefault() + model.HaulageSellUnit.GetValueOrDefault();
            if (model.PPU.GetValueOrDefault() > 0 && price == 0)
            {
                model.PPU = model.PPU;
            }
            else if (price > 0)
            {
                model.PPU = price;
            }

            // Nett, VAT and total are only recomputed when a PPU exists; otherwise the values
            // already on the model remain.
            if (model.PPU != null)
            {
                model.Nett = model.PPU * model.Qty;
                Address adr = null;
                Product prod = null;
                // VAT exemption looks at the saved line's address and product. For an unsaved
                // line, only the product looked up from the price panel's code is used.
                if (orderItem != null)
                {
                    adr = orderItem.RMCOrder.Address;
                    prod = orderItem.Product;
                }
                else if (string.IsNullOrEmpty(model.Product) == false)
                {
                    prod = ProductHelper.GetProductFromCode(model.Product, dc);
                }
                model.VatCode =  VATCodeHelper.VatCodeExemptChecker(adr, prod, null);
                
                // VAT uses today's rate for the code: nett 500 at rate 20 gives 500 / 100 × 20 =
                // 100, rounded to 2 places. A null or zero rate leaves Vat as it was, and the
                // total adds Vat (null as 0) to nett.
                var vatRate = (decimal?)FinanceHelper.GetVatRate(null, model.VatCode, DateTime.Now.Date, dc);
                if (vatRate != null && vatRate > 0)
                {
                    model.Vat = Math.Round(Convert.ToDecimal(((model.Nett / (decimal)unitConversion) * vatRate)), 2);//round to 2dp
                }
                model.Total = model.Vat.GetValueOrDefault() + model.Nett.GetValueOrDefault();
            }

            //calculate number of loads
            model.Loads = CalculateLoads(orderItem, model.Qty, dc);

            return model;
        }

        /// <summary>
        /// Rounds qty / load size up to whole loads by checking the decimal's text for a dot. With
        /// load size 6, qty 14 gives 2.333…; a fraction still remains after
        /// StringHelper.RemoveAppendingZerosAndDot, so the result is 2 + 1 = 3 loads. Qty 12 gives
        /// 2. A null qty returns 1, not 0.
        /// </summary>
        private static int? CalculateLoads(RMCOrderItem orderItem, decimal? qty, ZalroniaDataContext dc)
        {
            int? loadSize = null;
            // An order load size of zero or less is ignored in favour of the rmcdefaultloadsize
            // setting, which is read with 6 as the fallback.
            if (orderItem != null && orderItem.RMCOrder != null && (orderItem.RMCOrder.LoadSize != null && orderItem.RMCOrder.LoadSize > 0))
            {
                loadSize = orderItem.RMCOrder.LoadSize;
            }
            else
            {
                loadSize = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("rmcdefaultloadsize", dc), 6);
            }

            if (loadSize != null && qty != null)
            {
                // Depends on the decimal's ToString using a dot separator; the whole-load count is
                // parsed from the text before that dot.
                decimal numberOfLoads = (decimal)(qty / Convert.ToDecimal(loadSize));
                string numbOfLoadsStr = numberOfLoads.ToString();
                if (numbOfLoadsStr.Contains("."))
                {
                    string numOfLoadsStrRemoveZeros = StringHelper.RemoveAppendingZerosAndDot(numbOfLoadsStr);
                    if (numOfLoadsStrRemoveZeros.Contains("."))
                    {
                        numberOfLoads = Convert.ToInt32(numbOfLoadsStr.Substring(0, numbOfLoadsStr.IndexOf("."))) + 1;
                    }
                    else
                    {
                        numberOfLoads = Convert.ToInt32(numOfLoadsStrRemoveZeros);
                    }
                }
                return Convert.ToInt32(numberOfLoads);
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Actual cement content is the largest of four minimums: the mix's own, the customer's,
        /// and the Newton-strength and water-cement-ratio chart values. The chart values need an
        /// outlet resolved from the model's code; without one, only the first two count. For 280,
        /// 300, 320 and none the result is 320, and if every source is null or 0 AtualCemCont is
        /// not assigned.
        /// </summary>
        public static OrderInputProductCemContVM GetOrderCemContent(OrderInputProductVM model, ZalroniaDataContext dc)
        {
            var retData = new OrderInputProductCemContVM();
            retData.MixMCC = model.CemContent.MixMCC;
            retData.CustSpecMCC = model.CemContent.CustSpecMCC;
            //get outlet
            int? outletId = OutletHelper.GetOutletIdFromCode(model.Outlet, dc);
            if (outletId != null)
            {
                //newton cement
                retData.NewtonCem = NewtonChartHelper.GetNewtonStrengthValue((int)outletId,
                    RMCAggregateSizeHelper.GetAggregateSizeIdFromCode(model.AggregateSize, dc),
                    RMCAggregateTypeHelper.GetAggregateTypeIdFromCode(model.AggregateType, dc),
                    RMCSlumpHelper.GetSlumpIdFromCode(model.Slump, dc),
                    RMCCementTypeHelper.GetCementTypeIdFromCode(model.CementType, dc),
                    RMCMixTypeHelper.GetMixTypeIdFromCode(model.MixType, dc),
                    model.NewtonStrength,
                    dc);

                //wcr cement
                retData.WCRCem = WaterCementRatioHelper.GetWCRValue((int)outletId,
                        RMCAggregateSizeHelper.GetAggregateSizeIdFromCode(model.AggregateSize, dc),
                        RMCAggregateTypeHelper.GetAggregateTypeIdFromCode(model.AggregateType, dc),
                        RMCSlumpHelper.GetSlumpIdFromCode(model.Slump, dc),
                        RMCCementTypeHelper.GetCementTypeIdFromCode(model.CementType, dc),
                        RMCMixTypeHelper.GetMixTypeIdFromCode(model.MixType, dc),
                        Convert.ToString(model.WaterCementRatio).ToNullDecimal(),
                        dc);
            }

            //Actual cement
            int highestCement = 0;
            if (retData.MixMCC != null)
            {
                highestCement = Convert.ToInt32(retData.MixMCC);
            }
            if (retData.CustSpecMCC != null &&
                Convert.ToInt32(retData.CustSpecMCC) > highestCement)
            {
                highestCement = Convert.ToInt32(retData.CustSpecMCC);
            }
            if (retData.NewtonCem != null &&
                Convert.ToInt32(retData.NewtonCem) > highestCement)
            {
                highestCement = Convert.ToInt32(retData.NewtonCem);
            }
            if (retData.WCRCem != null &&
                Convert.ToInt32(retData.WCRCem) > highestCement)
            {
                highestCement = Convert.ToInt32(retData.WCRCem);
            }
            if (highestCement != 0)
            {
                retData.AtualCemCont = highestCement;
            }

            return retData;
        }

        /// <summary>
        /// Soft delete: sets Deleted and the audit fields, then submits. It returns true even when
        /// no order has that id, and the order's lines are not changed.
        /// </summary>
        public static bool DeleteOrder(long id, string user, ZalroniaDataContext dc)
        {
            var orderHeader = dc.RMCOrders.FirstOrDefault(a => a.Id == id); if (orderHeader != null)
            {
                orderHeader.Deleted = true;
                orderHeader.LastModified = DateTime.Now;
                orderHeader.LastModifiedBy = user;

                dc.SubmitChanges();
            }

            return true;
        }

        /// <summary>
        /// Soft-deletes one line the same way. Its sub-item lines keep their own Deleted flags, and
        /// true is returned whether or not the line existed.
        /// </summary>
        public static bool DeleteOrderItem(long id, string user, ZalroniaDataContext dc)
        {
            var orderItem = dc.RMCOrderItems.FirstOrDefault(a => a.Id == id); if (orderItem != null)
            {
                orderItem.Deleted = true;
                orderItem.LastModified = DateTime.Now;
                orderItem.LastModifiedBy = user;

                dc.SubmitChanges();
            }

            return true;
        }

        /// <summary>
        /// Creates or updates an order header from the form. A new order is validated, inserted and
        /// submitted at once so its Id and order number exist. All fields are then written, account
        /// and delivery address resolved, the address geocoded and the header submitted again.
        /// Logging follows, and only then the created email and SMS. Existing orders skip
        /// validation and keep their address, though the account is re-read from it.
        /// </summary>
        public static OrderInputVM SaveOrder(OrderInputVM model, string user, ResourceManager rManager, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            RMCOrder OrderHeader = null;
            bool createNewOrder = false;

            if (model.OrderId == null)
            {
                //validate
                OrderInputVM retModel = SaveOrderValidation(model, user, dc, mc);
                // Validation writes its message onto this same model, so returning model hands
                // that error back without creating anything.
                if (retModel.Message.Show == true)
                {
                    return model;
                }

                //create
                OrderHeader = new RMCOrder
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    Status = (int)OrderStatusType.Live,
                    OrderNo = SettingsHelper.GetNextRMCOrderNo(dc)
                };

                dc.RMCOrders.InsertOnSubmit(OrderHeader);
                // Submitting now gives OrderHeader its Id before the field changes, so
                // model.OrderId, the change log and the later logs can all refer to it.
                dc.SubmitChanges();

                model.OrderId = OrderHeader.Id;

                createNewOrder = true;
            }
            else
            {
                // An unknown OrderId skips everything below and returns the model unchanged.
                OrderHeader = dc.RMCOrders.FirstOrDefault(a => a.Id == model.OrderId);
            }

            if (OrderHeader != null)
            {
                OrderHeader.LastModified = DateTime.Now;
                OrderHeader.LastModifiedBy = user;

                if (string.IsNullOrEmpty(model.DateOrder) == false)
                {
                    OrderHeader.Date = Convert.ToDateTime(model.DateOrder);
                }
                else
                {
                    OrderHeader.Date = null;
                }

                // An empty status leaves the stored one in place; unrecognised text maps to 0
                // through GetStatusId.
                if (string.IsNullOrEmpty(model.Status) == false)
                {
                    OrderHeader.Status = GetStatusId(model.Status);
                }

                if (string.IsNullOrEmpty(model.LoadSize) == false)
                {
                    // Load size text must be a whole number; an empty value clears it, so
                    // CalculateLoads falls back to the setting.
                    OrderHeader.LoadSize = Convert.ToInt32(model.LoadSize);
                }
                else
                {
                    OrderHeader.LoadSize = null;
                }

                OrderHeader.OrderedByEmailSend = model.OrderedByReceiveEmails;
                OrderHeader.OrderedBySMSSend = model.OrderedByReceiveSMS;
                OrderHeader.OrderedBy = model.OrderedBy;
                OrderHeader.OrderedByContactSurname = model.OrderedBySurname;
                OrderHeader.OrderedByTel = model.OrderedByTel;
                OrderHeader.OrderedByEmail = model.OrderedByEmail;

                // Ordered-by and contact ids are only set when text is given; an empty value does
                // not clear a stored id.
                if (!string.IsNullOrEmpty(model.OrderedById))
                {
                    OrderHeader.OrderedById = SettingsHelper.CastAsInt(model.OrderedById);
                }

                if (!string.IsNullOrEmpty(model.ContactId))
                {
                    OrderHeader.ContactId = SettingsHelper.CastAsInt(model.ContactId);
                }

                OrderHeader.ContactEmailSend = model.EmailSend;
                OrderHeader.ContactSMSSend = model.SMSSend;
                OrderHeader.ContactName = model.AddressContact;
                OrderHeader.ContactSurname = model.AddressContactSurname;
                OrderHeader.ContactTel = model.AddressTel;
                OrderHeader.ContactEmail = model.Email;

                // Delivery lines are stored upper-case, with empty strings for missing parts; the
                // geocoding call below reads these stored values.
                OrderHeader.DeliveryAddressName = !string.IsNullOrEmpty(model.AddressName) ? model.AddressName.ToUpper() : "";
                OrderHeader.DeliveryAddressLine1 = !string.IsNullOrEmpty(model.AddressAddress.Address1) ? model.AddressAddress.Address1.ToUpper() : "";
                OrderHeader.DeliveryAddressLine2 = !string.IsNullOrEmpty(model.AddressAddress.Address2) ? model.AddressAddress.Address2.ToUpper() : "";
                OrderHeader.DeliveryAddressLine3 = !string.IsNullOrEmpty(model.AddressAddress.Address3) ? model.AddressAddress.Address3.ToUpper() : "";
                OrderHeader.DeliveryAddressLine4 = !string.IsNullOrEmpty(model.AddressAddress.Address4) ? model.AddressAddress.Address4.ToUpper() : "";
                OrderHeader.DeliveryAddressPostcode = !string.IsNullOrEmpty(model.AddressAddress.Postcode) ? model.AddressAddress.Postcode.ToUpper() : "";

                OrderHeader.FromAddressAccessTime = AddressHelper.GetAccessTimeFromValue(model.AccessTimeFrom, dc);
                OrderHeader.ToAddressAccessTime = AddressHelper.GetAccessTimeFromValue(model.AccessTimeTo, dc);

                OrderHeader.AddressTypeId = AddressTypeHelper.GetIdFromCode(model.AddressType, dc);
                // Convert.ToChar needs exactly one character, so a longer haulage code throws.
                if (string.IsNullOrEmpty(model.HaulageCode))
                {
                    OrderHeader.HaulageRequired = null;
                }
                else
                {
                    OrderHeader.HaulageRequired = Convert.ToChar(model.HaulageCode);
                }

                OrderHeader.AreaId = AreaHelper.GetAreaIdFromCode(model.Area, dc);
                OrderHeader.ZoneId = ZoneHelper.GetZoneIdFromCode(model.Zone, dc);
                OrderHeader.SourceId = SourceHelper.GetSourceIdFromCode(model.Source, dc);
                OrderHeader.RepId = SalesRepHelper.GetSalesRepIdFromCode(model.SalesRep, dc);

                OrderHeader.Reference1 = model.Reference1;
                OrderHeader.Reference2 = model.Reference2;
                OrderHeader.Reference3 = model.Reference3;

                // Without a time the order date falls at midnight of the given day (Date plus "
                // 00:00"), and the defaulted time is written back into the model.
                if (string.IsNullOrEmpty(model.Time))
                {
                    model.Time = "00:00";
                }

                if (string.IsNullOrEmpty(model.Date) == false)
                {
                    OrderHeader.Date = Convert.ToDateTime(model.Date + " " + model.Time);
                }
                else
                {
                    OrderHeader.Date = null;
                }

                if (string.IsNullOrEmpty(model.Expires) == false)
                {
                    OrderHeader.Expires = Convert.ToDateTime(model.Expires);
                }
                else
                {
                    OrderHeader.Expires = null;
                }

                OrderHeader.CustOrderNo = StringHelper.RemoveInvalidChrs(model.CustomerOrderNo);
                if (string.IsNullOrEmpty(model.CustOrderExpiresDate) == false)
                {
                    OrderHeader.CustOrderNoExpires = Convert.ToDateTime(model.CustOrderExpiresDate);
                }
                else
                {
                    OrderHeader.CustOrderNoExpires = null;
                }

                if (string.IsNullOrEmpty(model.CustOrderExpiresNo) == false)
                {
                    OrderHeader.CustOrderNoExpiresJobCount = Convert.ToInt32(model.CustOrderExpiresNo);
                }
                else
                {
                    OrderHeader.CustOrderNoExpiresJobCount = null;
                }

                OrderHeader.CashSale = model.CashSale;
                OrderHeader.TTBC = model.TTBC;
                OrderHeader.MoneyOutstanding = model.MoneyOutstanding;
                OrderHeader.Flagged = model.Flagged;

                OrderHeader.SplitJobsInGrouping = model.SplitJobsInGrouping;

                OrderHeader.Pinned = model.Pinned;

                OrderHeader.Notes = model.Notes;
                OrderHeader.NotesPrivate = model.PrivateNotes;

                OrderHeader.Analysis1 = model.Analysis1;
                OrderHeader.Analysis2 = model.Analysis2;
                OrderHeader.Analysis3 = model.Analysis3;

                // Runs before the final SubmitChanges, while the header's edits are still pending.
                LogHelper.LogAllTableChanges(OrderHeader.Id, LogTableType.RMCOrder, rManager, dc);

                Address address = null;

                // Account and delivery address are only resolved when creating; on updates the
                // typed address code is just stored upper-cased.
                if (createNewOrder)
                {
                    // The account number is passed as both number and lookup value, and an account
                    // is created when none has that number.
                    OrderHeader.AccountId = AccountHelper.GetOrCreateAccountIdFromAccountNo(model.AccountCode, model.AccountCode, model.AddressName, model.CashSale, null, user, dc);

                    // With no address code, an address under the account that matches by name,
                    // first line and postcode is reused, else one is created. With a code, that
                    // address is used, but if its first line differs from the typed one (ignoring
                    // case) the input is treated as a new site and matched or created the same
                    // way.
                    if (String.IsNullOrEmpty(model.AddressCode))
                    {
                        var existingAddress = AddressHelper.AddressExists(OrderHeader.AccountId, model.AddressName, model.AddressAddress.Address1, model.AddressAddress.Postcode, dc);//if address does not exist create new else use existing

                        if (existingAddress == null)
                        {
                            address = CreateNewAddress(model, user, dc, mc);
                        }
                        else
                        {
                            address = existingAddress;
                        }
                    }
                    else
                    {
                        address = AddressHelper.GetAddressFromAddressNo(model.AddressCode, dc);

                        if ((address != null && address.Line1 != null ? address.Line1.ToLower() : "") != (model.AddressAddress.Address1 ?? "").ToLower())
                        {
                            //if the first lines changed then for an existing address this must therefore be a new address so create a new one
                            var existingAddress = AddressHelper.AddressExists(OrderHeader.AccountId, model.AddressName, model.AddressAddress.Address1, model.AddressAddress.Postcode, dc);//if address does not exist create new else use existing

                            if (existingAddress == null)
                            {
                                address = CreateNewAddress(model, user, dc, mc);
                            }
                            else
                            {
                                address = existingAddress;
                            }
                        }
                    }

                    // The stored delivery number is the chosen address's own number upper-cased,
                    // which differs from the typed code when a new site was matched or created.
                    OrderHeader.AddressId = address.Id;
                    OrderHeader.DeliveryAddressNo = string.IsNullOrEmpty(address.AddressNo) ? "" : address.AddressNo.ToUpper();
                }
                else
                {
                    OrderHeader.DeliveryAddressNo = string.IsNullOrEmpty(model.AddressCode) ? "" : model.AddressCode.ToUpper();
                }

                // Geocoding runs on every save, new or existing, using the upper-cased delivery
                // lines; a null result leaves any stored coordinates as they were.
                Geocode locHelper = GeocodeHelper.GetPositionFromAddress(AppConfig.Value.GeocodeUrl, OrderHeader.DeliveryAddressName, OrderHeader.DeliveryAddressLine1, OrderHeader.DeliveryAddressLine2, OrderHeader.DeliveryAddressLine3, OrderHeader.DeliveryAddressLine4, OrderHeader.DeliveryAddressPostcode, "", AppConfig.Value.Mapping.SearchCountry, AppConfig.Value.GeocodeType, AppConfig.Value.Mapping.Key);
                if (locHelper != null)
                {
                    OrderHeader.Latitude = Convert.ToDecimal(locHelper.Latitude);
                    OrderHeader.Longitude = Convert.ToDecimal(locHelper.Longitude);

                    // Coordinates are copied onto the address only when it was matched or created
                    // from typed details, that is, when no address code was given.
                    if (address != null && string.IsNullOrEmpty(model.AddressCode))
                    {
                        address.Latitude = OrderHeader.Latitude;
                        address.Longitude = OrderHeader.Longitude;
                    }
                }

                // The account is finally taken from the address, replacing the one set from the
                // account number if they differ.
                if (OrderHeader.AddressId != null)
                {
                    OrderHeader.AccountId = AccountHelper.GetAccountIdFromAddressId((int)OrderHeader.AddressId, dc);
                }

                dc.SubmitChanges();

                if (createNewOrder)
                {
                    // Logged after the submit so the Id, account and address ids are final.
                    LoggedDataHelper.Log(LogAction.Create, "RMC Order Created No: " + OrderHeader.OrderNo.ToString(), OrderHeader.AccountId, OrderHeader.AddressId, OrderHeader.Id.ToString(), LogType.RMCOrder, dc);
                }
                else
                {
                    LoggedDataHelper.Log(LogAction.Edit, "RMC Order Updated No: " + OrderHeader.OrderNo.ToString(), OrderHeader.AccountId, OrderHeader.AddressId, OrderHeader.Id.ToString(), LogType.RMCOrder, dc);
                }

                //create order email
                if (createNewOrder)
                {
                    // Notifications go out only for new orders, after the data is saved.
                    RMCOrderHelper.SendOrderCreatedEmail(OrderHeader, user, dc);
                    RMCOrderHelper.SendOrderCreatedSMS(OrderHeader, dc);
                }

                model.Message = new PageHeaderMessageVM { Type = PageHeaderMessageType.Success, Message = string.Format("Order {0} saved", OrderHeader.OrderNo) };
            }

            return model;
        }

        /// <summary>
        /// Requires a site name and a date. It always replaces model.Message with an Error-typed
        /// message whose text is the failures joined by &lt;br/&gt;, or empty when all pass;
        /// SaveOrder then reads Message.Show.
        /// </summary>
        private static OrderInputVM SaveOrderValidation(OrderInputVM model, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            List<string> msgs = new List<string>();

            if (string.IsNullOrEmpty(model.AddressName))
            {
                msgs.Add("You need to provide a site name");
            }

            if (string.IsNullOrEmpty(model.Date))
            {
                msgs.Add("You need to provide a date");
            }

            //concat messages
            string message = "";
            foreach (string s in msgs)
            {
                if (message == "")
                {
                    message = s;
                }
                else
                {
                    message = message + "<br/>" + s;
                }
            }

            model.Message = new PageHeaderMessageVM
            {
                Message = message,
                Type = PageHeaderMessageType.Error
            };

            return model;
        }

        /// <summary>
        /// Validates, then creates or loads the line and copies product, outlet, cement and every
        /// price field from the model. After a submit it rebuilds the line's sub-items. New lines
        /// are inserted and submitted first to get an Id, which needs model.OrderId to be set;
        /// change logging is done only for existing lines.
        /// </summary>
        public static OrderInputProductPriceVM SaveOrderItem(OrderInputProductPriceVM model, bool permissinShowPriceFields, bool useSimplePolyRoute, string user, ResourceManager rManager, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            bool createNewOrderItem = false;

            //validate
            OrderInputProductPriceVM retModel = SaveOrderItemValidation(model, user, dc, mc);
            if (retModel.Message.Show == true)
            {
                return model;
            }

            RMCOrderItem item = null;
            if (model.OrderItemId == null)
            {
                createNewOrderItem = true;
                //create
                item = new RMCOrderItem
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    Status = (int)OrderItemStatusType.Live,
                    OrderId = (long)model.OrderId
                };

                dc.RMCOrderItems.InsertOnSubmit(item);
                // Submitting now gives the line an Id for model.OrderItemId, which
                // SaveOrderItemItem uses to find the line again.
                dc.SubmitChanges();

                model.OrderItemId = item.Id;
            }
            else
            {
                item = dc.RMCOrderItems.FirstOrDefault(a => a.Id == model.OrderItemId);
            }

            if (item != null)
            {
                item.LastModified = DateTime.Now;
                item.LastModifiedBy = user;

                // The extra-product code, when present, is stored as the line's product instead of
                // the concrete product.
                item.ProductId = ProductHelper.GetProductIdFromCode(!string.IsNullOrEmpty(model.Price.ProductExtra) ? model.Price.ProductExtra : model.Product.Product, dc);

                item.UnitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.Price.Unit, dc);
                item.OutletId = OutletHelper.GetOutletIdFromCode(model.Price.Outlet, dc);
                item.CustomerOrderNo = model.Price.CustomerOrderRef;
                item.BatchBookRef = model.Product.BatchBookRef;
                item.Margin = model.Price.Margin;
                // The stored actual cement content is the product panel's value, the same one
                // SaveOrderItemItem feeds into the polynomial.
                item.ActualCemCont = model.Product.CemContent.AtualCemCont;
                item.CustCemCont = model.Product.CemContent.CustSpecMCC;
                item.NewtonStrength = model.Product.NewtonStrength;
                item.Notes = model.Product.Notes;

                item.ProductUnitCost = model.Price.ProductCostUnit;
                item.ProductCost = model.Price.ProductCostTotal;
                item.ProductUnitSell = model.Price.ProductSellUnit;
                item.ProductSell = model.Price.ProductSellTotal;

                item.HaulierUnitCost = model.Price.HaulageCostUnit;
                item.HaulierCost = model.Price.HaulageCostTotal;
                item.HaulierUnitSell = model.Price.HaulageSellUnit;
                item.HaulierSell = model.Price.HaulageSellTotal;

                item.UnitPrice = model.Price.PPU;
                item.QtyReqd = model.Price.Qty;
                item.Nett = model.Price.Nett;
                item.Vat = model.Price.Vat;
                item.VatCodeId = VATCodeHelper.GetVatCodeIdFromCode(model.Price.VatCode, dc);
                item.Total = model.Price.Total;


                // Status text is parsed as an OrderItemStatusType name or number, and empty text
                // falls back to Live's number; text that is neither makes Enum.Parse throw.
                item.Status = (int)Enum.Parse(typeof(OrderItemStatusType), model.Product.Status != null && model.Product.Status != "" ? model.Product.Status : ((int)OrderItemStatusType.Live).ToString());

                if (createNewOrderItem == false)
                {
                    // Only existing lines are change-logged, before the submit writes the edits.
                    LogHelper.LogAllTableChanges(item.Id, LogTableType.RMCOrderItem, rManager, dc);
                }

                dc.SubmitChanges();

                // Sub-items are rebuilt after the submit, from the batch book reference just
                // saved.
                SaveOrderItemItem(model, useSimplePolyRoute, model.Product.Slump, user, dc);

                // Reads the saved line's order, so the cash-sale rule uses the stored flag.
                model.Price.ShowPriceFields = item.RMCOrder.CashSale ? true : permissinShowPriceFields;
                model.Message = new PageHeaderMessageVM { Type = PageHeaderMessageType.Success, Message = string.Format("Order Item {0} saved", item.Product != null ? item.Product.Description : "") };
            }

            return model;
        }

        /// <summary>
        /// The only rule is that an outlet is required when AppConfig RMC.OrderItemOutletRequired
        /// is on. Like SaveOrderValidation, it always sets an Error message, empty when the check
        /// passes.
        /// </summary>
        private static OrderInputProductPriceVM SaveOrderItemValidation(OrderInputProductPriceVM model, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            List<string> msgs = new List<string>();

            if (AppConfig.Value.RMC.OrderItemOutletRequired && string.IsNullOrEmpty(model.Price.Outlet))
            {
                msgs.Add("You need to provide an outlet");
            }

            //concat messages
            string message = "";
            foreach (string s in msgs)
            {
                if (message == "")
                {
                    message = s;
                }
                else
                {
                    message = message + "<br/>" + s;
                }
            }

            model.Message = new PageHeaderMessageVM
            {
                Message = message,
                Type = PageHeaderMessageType.Error
            };

            return model;
        }

        /// <summary>
        /// Replaces a line's sub-items. All live ones are soft-deleted first. When the product
        /// panel's batch book reference resolves, the polynomial lines are added, then cement lines
        /// if there are no Materials lines, then a production-cost line. Without a reference or
        /// batch book, the line is left with no live sub-items.
        /// </summary>
        public static void SaveOrderItemItem(OrderInputProductPriceVM model, bool useSimplePolyRoute, string slump, string user, ZalroniaDataContext dc)
        {
            // Production-cost lines always have quantity 1, with the batch book's cost as their
            // value.
            int qty = 1;

            if (model.OrderItemId != null)
            {
                var item = dc.RMCOrderItems.FirstOrDefault(a => a.Id == model.OrderItemId);
                if (item != null)
                {
                    //remove existing items
                    foreach (var exi in item.RMCOrderItemItems.Where(a => a.Deleted == false))
                    {
                        exi.Deleted = true;
                        exi.LastModified = DateTime.Now;
                        exi.LastModifiedBy = user;
                    }
                    // The deletions are submitted on their own, so they are saved even when no
                    // batch book is found below.
                    dc.SubmitChanges();

                    if (!string.IsNullOrEmpty(model.Product.BatchBookRef))
                    {
                        //add new items
                        var batchBook = RMCBatchBookHelper.GetBatchBook(model.Product.BatchBookRef, dc);
                        if (batchBook != null)
                        {
                            long polyId = (long)batchBook.PolynomialId;
                            // A missing actual cement content falls back to 200 here and for the
                            // cement elements below, while GetPrices skips batch-book pricing
                            // entirely when it is missing.
                            List<PolynomialItem> items = RMCHelper.GetPolynomialItems(polyId, (decimal)(model.Product.CemContent.AtualCemCont ?? 200), OutletHelper.GetOutletIdFromCode(model.Price.Outlet, dc), useSimplePolyRoute, PolinomialConsistancyType.Basic, slump, dc);

                            foreach (PolynomialItem i in items)
                            {
                                // Each polynomial line is stored with its quantity, value and
                                // source item id, which Convert.ToInt32 narrows from the item's
                                // Id.
                                item.RMCOrderItemItems.Add(new RMCOrderItemItem
                                {
                                    Created = DateTime.Now,
                                    CreatedBy = user,
                                    ProductId = i.ProductId,
                                    UnitId = i.UnitId,
                                    Qty = i.Qty,
                                    Value = i.Value,
                                    PolynomialItemId = Convert.ToInt32(i.Id),
                                    WaterAdjustmentAdded = i.WaterAdjustmentAdded
                                });
                            }

                            // Cement lines come from the saved line's product's cement type rather
                            // than the batch book's. Their values are rounded away from zero to
                            // the configured places, and they carry no polynomial item id.
                            if (!items.Where(a => a.TypeId == (int)RMCProductType.Materials).Any())
                            {
                                if (item.Product != null && item.Product.RMCProduct != null && item.Product.RMCProduct.RMCCementType != null)
                                {
                                    RMCCementType cement = item.Product.RMCProduct.RMCCementType;

                                    //add cement items
                                    var NO = OutletHelper.GetOutletIdFromCode(model.Price.Outlet, dc);
                                    var CT = RMCCementTypeHelper.GetCementTypeElements(cement, NO, model.Product.CemContent.AtualCemCont ?? 200, "", dc);
                                    foreach (var e in CT)
                                    {
                                        item.RMCOrderItemItems.Add(new RMCOrderItemItem
                                        {
                                            Created = DateTime.Now,
                                            CreatedBy = user,
                                            ProductId = e.ProductId,
                                            UnitId = e.UnitId,
                                            Qty = e.Qty,
                                            Value = Math.Round(e.Value, AppConfig.Value.RMC.PriceCalculationDecimalPlace, MidpointRounding.AwayFromZero),
                                            PolynomialItemId = null
                                        });
                                    }
                                }
                            }

                            if (batchBook.LatestProductionCost != null && batchBook.LatestProductionCost.Value > 0)
                            {
                                // The PRODCOST product and the Each unit are found or created on
                                // demand; the unit is only used when that product has no unit of
                                // its own.
                                Product productionCostProduct = ProductHelper.GetOrCreateProductFromCode("PRODCOST", "Production Cost", user, dc);
                                UnitOfSale unitOfSale = UnitOfSaleHelper.GetOrCreateUnitFromCode("Each", "Each", user, dc);
                                item.RMCOrderItemItems.Add(new RMCOrderItemItem
                                {
                                    Created = DateTime.Now,
                                    CreatedBy = user,
                                    ProductId = productionCostProduct.Id,
                                    UnitId = productionCostProduct.UnitOfSaleId != null ? productionCostProduct.UnitOfSaleId : unitOfSale.Id,
                                    Qty = qty,
                                    Value = Math.Round(batchBook.LatestProductionCost.Value, AppConfig.Value.RMC.PriceCalculationDecimalPlace, MidpointRounding.AwayFromZero),
                                    PolynomialItemId = null,
                                    IsProductionCost = true
                                });
                            }

                            dc.SubmitChanges();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills order-form fields from an address, writing onto existingModel when given (changing
        /// it in place) or onto a new model. Name, lines, zone and area are copied only when
        /// PreFillAccountAddressDetails is on or loadAccount is true. Access times, type, load
        /// size, first contact and default order number are always copied.
        /// </summary>
        public static OrderInputVM GetOrderInputFromAddress(OrderInputVM existingModel, int? addressId, bool loadAccount, bool repLoadedViaAccount, string user, ZalroniaDataContext dc)
        {
            OrderInputVM model = new OrderInputVM();
            if (existingModel != null)
            {
                model = existingModel;
            }

            Address address = AddressHelper.GetAddressFromAddressId(addressId, dc);
            if (address != null)
            {
                if (AppConfig.Value.Skip.PreFillAccountAddressDetails || (AppConfig.Value.Skip.PreFillAccountAddressDetails == false && loadAccount))
                {
                    model.AddressCode = address.AddressNo;
                    model.AddressName = address.Name;
                    model.AddressAddress.Address1 = address.Line1;
                    model.AddressAddress.Address2 = address.Line2;
                    model.AddressAddress.Address3 = address.Line3;
                    model.AddressAddress.Address4 = address.Town;
                    model.AddressAddress.Postcode = address.Postcode;
                    // Zone and area codes are read through navigation only after the matching id
                    // has been checked.
                    model.Zone = address.ZoneId != null ? address.Zone.Code : "";
                    model.Area = address.AreaId != null ? address.AreaCode.Code : "";
                }

                model.AccessTimeFrom = address.FromAddressAccessTime != null ? address.FromAddressAccessTime.Value : "";
                model.AccessTimeTo = address.ToAddressAccessTime != null ? address.ToAddressAccessTime.Value : "";

                if (address.AddressType != null)
                {
                    model.AddressType = address.AddressType.Code;
                }
                else
                {
                    model.AddressType = AppConfig.Value.Material.DefaultAddressType;
                }

                // The address's rep only applies when no rep came from the account.
                if (repLoadedViaAccount == false && address.SalesRep != null)
                {
                    model.SalesRep = address.SalesRep.Code;
                }

                // An address without its own load size takes the configured RMC default load size
                // text.
                model.LoadSize = (address.LoadSize != null) ? address.LoadSize.ToString() : AppConfig.Value.RMC.DefaultLoadSize;

                // Only the first contact linked to the address is used.
                var contact = address.Contacts.FirstOrDefault();
                if (contact != null)
                {
                    model.AddressContact = contact.DisplayName;
                    model.AddressTel = contact.MobileTel;
                    model.Email = contact.Email;
                }

                // A default order number applies when it has no expiry or its expiry date is after
                // today; one expiring today is not used.
                if (!string.IsNullOrEmpty(address.DefaultOrderNo))
                {
                    if (address.ExpiresOn != null)
                    {
                        if (address.ExpiresOn.Value.Date > DateTime.Today)
                        {
                            model.CustomerOrderNo = address.DefaultOrderNo;
                        }
                    }
                    else
                    {
                        model.CustomerOrderNo = address.DefaultOrderNo;
                    }
                }

                if (loadAccount == true)
                {
                    Account account = AccountHelper.GetAccountFromAddressId(address.Id, dc);
                    if (account != null)
                    {
                        model.AccountCode = account.AccountNo;
                        model.AccountName = account.Name;
                        // Each account address part is blank when the account has no address id.
                        model.AccountAddress.Address1 = (account.AddressId != null) ? account.Address.Line1 : "";
                        model.AccountAddress.Address2 = (account.AddressId != null) ? account.Address.Line2 : "";
                        model.AccountAddress.Address3 = (account.AddressId != null) ? account.Address.Line3 : "";
                        model.AccountAddress.Address4 = (account.AddressId != null) ? account.Address.Town : "";
                        model.AccountAddress.Postcode = (account.AddressId != null) ? account.Address.Postcode : "";
                        model.CashSale = account.CashSalesAc;
                    }
                }
            }

            return model;
        }

        /// <summary>
        /// Fills the form from an account number; an empty or unknown code gives an empty model.
        /// When the account has an address, GetOrderInputFromAddress runs on the same model with
        /// loadAccount false. The address's name and lines then only come through when prefill is
        /// configured, and the address rep only when the account has none.
        /// </summary>
        public static OrderInputVM GetOrderInputFromAccount(string accountCode, string user, ZalroniaDataContext dc)
        {
            OrderInputVM model = new OrderInputVM();

            if (!string.IsNullOrEmpty(accountCode))
            {
                Account account = AccountHelper.GetAccountFromAccountNo(accountCode, dc);
                if (account != null)
                {
                    model.AccountCode = account.AccountNo;
                    model.AccountName = account.Name;
                    model.AccountId = account.Id;

                    if (AppConfig.Value.Finance.AccountPrePopulateAddressName == true)
                    {
                        model.AddressName = account.Name;
                    }

                    model.AccountAddress.Address1 = (account.AddressId != null) ? account.Address.Line1 : "";
                    model.AccountAddress.Address2 = (account.AddressId != null) ? account.Address.Line2 : "";
                    model.AccountAddress.Address3 = (account.AddressId != null) ? account.Address.Line3 : "";
                    model.AccountAddress.Address4 = (account.AddressId != null) ? account.Address.Town : "";
                    model.AccountAddress.Postcode = (account.AddressId != null) ? account.Address.Postcode : "";
                    model.CashSale = account.CashSalesAc;

                    // AddressId is set from the account before the address step fills in the rest.
                    model.AddressId = account.AddressId;

                    if (account.SalesRep != null)
                    {
                        model.SalesRep = account.SalesRep.Code;
                    }

                    if (account.AddressId != null)
                    {
                        return GetOrderInputFromAddress(model, account.AddressId, false, account.SalesRep != null, user, dc);
                    }
                }
            }

            return model;
        }
        #region Copy
        /// <summary>
        /// Inserts a Live copy of a line with its product, prices, VAT, haulage and mix fields,
        /// linked to the source through OriginalRMCOrderItemId. The copy goes to the source's order
        /// unless orderId is given. Returns the new Id, or null for an unknown source.
        /// </summary>
        public static long? CopyRMCOrderItem(int originalItemId, string user, long? orderId, ZalroniaDataContext dc)
        {
            RMCOrderItem originalItem = dc.RMCOrderItems.FirstOrDefault(a => a.Id == originalItemId);
            if (originalItem != null)
            {
                var item = new RMCOrderItem
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    OrderId = originalItem.OrderId,
                    Status = (int)OrderItemStatusType.Live,
                    OriginalRMCOrderItemId = originalItemId,
                    Product = dc.Products.Where(a => a.Id == originalItem.ProductId).FirstOrDefault(),
                    CustomerOrderNo = originalItem.CustomerOrderNo,
                    EWCCodeId = originalItem.EWCCodeId,
                    HaulierCost = originalItem.HaulierCost,
                    HaulierCostCode = originalItem.HaulierCostCode,
                    HaulierId = originalItem.HaulierId,
                    HaulierSell = originalItem.HaulierSell,
                    HaulierSellCode = originalItem.HaulierSellCode,
                    HaulierUnitCost = originalItem.HaulierUnitCost,
                    HaulierUnitSell = originalItem.HaulierUnitSell,
                    IsRecurrence = originalItem.IsRecurrence,
                    Nett = originalItem.Nett,
                    OutletId = originalItem.OutletId,
                    PenId = originalItem.PenId,
                    PriceId = originalItem.PriceId,
                    PriceLevel = originalItem.PriceLevel,
                    ProductId = originalItem.ProductId,
                    ProductCost = originalItem.ProductCost,
                    ProductUnitCost = originalItem.ProductUnitCost,
                    QtyReqd = originalItem.QtyReqd,
                    TaxAmount = originalItem.TaxAmount,
                    TaxCodeId = originalItem.TaxCodeId,
                    Total = originalItem.Total,
                    UnitId = originalItem.UnitId,
                    UnitPrice = originalItem.UnitPrice,
                    Vat = originalItem.Vat,
                    VatCodeId = originalItem.VatCodeId,
                    VehicleTypeId = originalItem.VehicleTypeId,
                    ZoneId = originalItem.ZoneId,
                    Hidden = originalItem.Hidden,
                    Margin = originalItem.Margin,
                    BatchBookRef = originalItem.BatchBookRef,
                    NewtonStrength = originalItem.NewtonStrength,
                    ActualCemCont = originalItem.ActualCemCont,
                    Price = originalItem.Price,
                    ProductUnitSell = originalItem.ProductUnitSell
                };

                if (orderId != null)
                {
                    item.OrderId = (long)orderId;
                }

                dc.RMCOrderItems.InsertOnSubmit(item);
                dc.SubmitChanges();

                // Logged after the submit so the new Id is known; product and unit codes are read
                // through the new row's navigation properties.
                LogHelper.Log(LogAction.Create, string.Format("Copy Item Id {0}, {1}, {2} created. Original Order Item Id {3}", item.Id, item.Product != null ? item.Product.Code : "", item.UnitOfSale != null ? item.UnitOfSale.Code : "", originalItemId), null, null, item.OrderId.ToString(), LogType.RMCOrder, dc);
                return item.Id;
            }

            return null;
        }
        #endregion
        /// <summary>
        /// Creates an address from the typed details under the account (creating the account if
        /// needed), links it to that account and sends both on through ExternalZalroniaLiveHelper.
        /// </summary>
        private static Address CreateNewAddress(OrderInputVM model, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // The account number is upper-cased before it is looked up or created.
            var accountCode = model.AccountCode.ToUpper();
            int? accountId = AccountHelper.GetOrCreateAccountIdFromAccountNo(accountCode, accountCode, model.AddressName, model.CashSale, null, user, dc);//create account if it does not exist
            // The new address number is the next number from settings; the county and two other
            // text fields are passed empty.
            Address address = AddressHelper.CreateUpdateAddress(
                                                                null,
                                                                accountId,
                                                                model.AddressName,
                                                                SettingsHelper.GetNextAddressNo(dc).ToString(),
                                                                model.AddressAddress.Address1,
                                                                model.AddressAddress.Address2,
                                                                model.AddressAddress.Address3,
                                                                model.AddressAddress.Address4,
                                                                "",//county
                                                                model.AddressAddress.Postcode,
                                                                model.Zone,
                                                                model.Area,
                                                                model.SalesRep,
                                                                "",
                                                                "",
                                                                model.AccessTimeFrom,
                                                                model.AccessTimeTo,
                                                                model.AddressType,
                                                                "",
                                                                user,
                                                                dc);
            address.WasteAnalyserRequired = AppConfig.Value.Defaults.WasteAnalyzerRequired;

            AccountAddressHelper.AddAddressToAccount(address.Id, (int)accountId, true, user, dc);

            var account = dc.Accounts.SingleOrDefault(a => a.Id == accountId);
            if (account != null)
            {
                // Both records are sent on through ExternalZalroniaLiveHelper, the account only
                // when it can be read back.
                ExternalZalroniaLiveHelper.SendAccounts(account.Id, dc, mc);
            }
            ExternalZalroniaLiveHelper.SendAddresses(address.Id, dc, mc);

            return address;
        }

        /// <summary>
        /// Maps status text, ignoring case, to its stored number: live 0, onhold 1, complete 2,
        /// deleted 3. Empty or unknown text gives 0, the same as live.
        /// </summary>
        public static int GetStatusId(string code)
        {
            if (string.IsNullOrEmpty(code) == false)
            {
                switch (code.ToLower())
                {
                    case "live":
                        return 0;
                    case "onhold":
                        return 1;
                    case "complete":
                        return 2;
                    case "deleted":
                        return 3;
                    default:
                        return 0;
                }
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// False for a null id or an unknown order.
        /// </summary>
        public static bool GetOrderIsCashSale(long? orderId, ZalroniaDataContext dc)
        {
            if (orderId != null)
            {
                var order = dc.RMCOrders.FirstOrDefault(a => a.Id == orderId);
                return (order != null ? order.CashSale : false);
            }

            return false;
        }
        #region Create Dispatch
        /// <summary>
        /// Prepares the dispatch form for an order: header details, a dispatch date of tomorrow,
        /// and its Live lines, company-filtered as in GetOrder, with extra products placed after
        /// concrete. An unknown order gives an empty model and skips the on-stop check.
        /// </summary>
        public static CreateDispatchVM GetCreateDispatch(long orderId, int? userCompanyId, bool retrieveCompanyViaOutletForRMC, bool onStopStopJobCreation, ZalroniaDataContext dc)
        {
            CreateDispatchVM model = new CreateDispatchVM();

            var order = dc.RMCOrders.FirstOrDefault(a => a.Id == orderId);
            if (order != null)
            {
                model.OrderId = order.Id;
                model.OrderNo = order.OrderNo.ToString();
                model.CashSale = order.CashSale;
                model.DispatchDate = DateTime.Now.AddDays(1).ToShortDateString();
                model.AccountId = order.AccountId;
                model.AccountCode = order.Account != null ? order.Account.AccountNo : "";
                model.AddressId = order.AddressId;
                if (order.Address != null)
                {
                    model.AddressNo = order.Address.AddressNo;
                    model.AddressName = order.Address.Name;
                    model.AddressLine1 = order.Address.Line1;
                    model.AddressPostcode = order.Address.Postcode;
                    model.Address = AddressHelper.GetAddressStringFromAddressDetails(model.AddressName, model.AddressLine1, "", "", "", "", model.AddressPostcode);
                }
                model.ShortNotes = "";
                model.PrivateNotes = order.NotesPrivate;
                model.Notes = order.Notes;
                model.CustomerOrderNo = order.CustOrderNo;
                // The load size text falls back to the configured RMC default when the order has
                // none.
                model.LoadSize = order.LoadSize != null ? order.LoadSize.ToString() : AppConfig.Value.RMC.DefaultLoadSize;

                // The extra-product sort runs in memory after ToList, and OrderBy is stable, so
                // creation order is kept within each group.
                model.OrderItems = order.RMCOrderItems
                    .Where(a =>
                            a.Deleted == false
                            && a.Status == (int)OrderItemStatusType.Live &&
                        (userCompanyId.HasValue && retrieveCompanyViaOutletForRMC ? (a.Outlet != null && a.Outlet.CompanyId != null ? a.Outlet.CompanyId == userCompanyId : true) : true))
                                .OrderBy(a => a.Created)
                    .Select(a => new OrderInputItemsVM
                    {
                        Id = a.Id,
                        OrderId = a.OrderId,
                        BatchCode = a.BatchBookRef,
                        ProductId = a.ProductId,
                        ProductCode = a.Product != null ? a.Product.Code : "",
                        ProductDescription = a.Product != null ? a.Product.Description : "",
                        IsExtraProduct = !ProductHelper.IsProductRMC(a.Product, dc),
                        AggType = a.Product != null ? (a.Product.RMCProduct != null ? (a.Product.RMCProduct.RMCAggregateType != null ? a.Product.RMCProduct.RMCAggregateType.Code : "") : "") : "",
                        AggSize = a.Product != null ? (a.Product.RMCProduct != null ? (a.Product.RMCProduct.RMCAggregateSize != null ? a.Product.RMCProduct.RMCAggregateSize.Code : "") : "") : "",
                        Slump = a.Product != null ? (a.Product.RMCProduct != null ? (a.Product.RMCProduct.RMCSlump != null ? a.Product.RMCProduct.RMCSlump.Code : "") : "") : "",
                        UnitCode = a.UnitOfSale != null ? a.UnitOfSale.Code : "",
                        OutletCode = a.Outlet != null ? a.Outlet.Code : "",
                        Qty = a.QtyReqd,
                        PPU = a.UnitPrice
                    })
                    .ToList()
                    .OrderBy(a => a.IsExtraProduct)
                    .ToList();

                // An outlet is preset only when every line shares one outlet code; no lines, or
                // mixed outlets, leave it empty.
                IEnumerable<String> outletCodes = model.OrderItems.Select(a => a.OutletCode).Distinct();
                if (outletCodes != null && outletCodes.Count() == 1)
                {
                    model.Outlet = outletCodes.First();

                    // The company code comes from the first live line that has an outlet and a
                    // product whose RMC data has an aggregate type. It is only used when
                    // multi-company outlet retrieval is on and that outlet's company has a payment
                    // service.
                    var firstOutlet = order.RMCOrderItems
                                            .Where(a =>
                                                    a.Deleted == false
                                                    && a.Status == (int)OrderItemStatusType.Live
                                                    && a.Outlet != null
                                                    && a.Product != null && a.Product.RMCProduct != null
                                                    && a.Product.RMCProduct.AggregateTypeId != null)
                                            .Select(a => a.Outlet).FirstOrDefault();

                    if (AppConfig.Value.Finance.MultiCompany.RetrieveCompanyViaOutletForRMC && firstOutlet != null
                        && firstOutlet.Company != null && firstOutlet.Company.PaymentService != null)
                    {
                        model.CompanyCode = firstOutlet.Company.CompanyCode;
                    }
                }

                // Slump and batch book are preset only when there is at most one concrete line;
                // with none, item is null and nothing is set.
                bool moreThanOneNonExtraItem = model.OrderItems.Where(a => a.IsExtraProduct == false).Select(a => a.Id).Count() > 1;

                if (moreThanOneNonExtraItem == false)
                {
                    OrderInputItemsVM item = model.OrderItems.Where(a => a.IsExtraProduct == false).FirstOrDefault();

                    if (item != null)
                    {
                        model.Slump = item.Slump;
                        model.BatchBookRef = item.BatchCode;
                    }
                }
            }

            // On-stop is checked with the order's address and account when the caller asks for
            // jobs to be blocked; the result is only a warning.
            if (onStopStopJobCreation && order != null && OnStopHelper.IsOnStop(order.AddressId, order.AccountId, dc))
            {
                model.Message = new PageHeaderMessageVM { Type = PageHeaderMessageType.Warning, Message = "Account on stop" };
            }
            
            return model;
        }
        #endregion
        #region Output
        public static string SubstituteOutputFields(string sBody, RMCOrder order, RMCJob job, RMCJobItem item, string ticketNos, ZalroniaDataContext dc)
        {
            sBody = sBody.Replace("@orderno", order.OrderNo.ToString());
            sBody = sBody.Replace("@orderdate", order.Date.ToString());
            sBody = sBody.Replace("@orderedby", order.OrderedBy);
            sBody = sBody.Replace("@createdby", order.CreatedBy);
            sBody = sBody.Replace("@createddate", order.Created.Value.ToShortDateString());
            sBody = sBody.Replace("@createdtime", order.Created.Value.ToShortTimeString());
            sBody = sBody.Replace("@deliveryaddressname", order.DeliveryAddressName);
            sBody = sBody.Replace("@deliveryaddressline1", order.DeliveryAddressLine1);
            sBody = sBody.Replace("@deliveryaddresspostcode", order.DeliveryAddressPostcode);
            // @qty is the summed quantity of the order's non-deleted jobs.
            var j = order.RMCJobs.Where(a => a.Deleted == false);
            var q = j.Sum(a => a.Qty);
            sBody = sBody.Replace("@qty", (q != null) ? q.ToString() : "");
            // ticketNos is inserted as given; the callers here pass an empty string.
            sBody = sBody.Replace("@jobno", ticketNos);

            if (job != null)
            {
                sBody = sBody.Replace("@ticketno", job.TicketNo);
                sBody = sBody.Replace("@jobdate", job.Date.HasValue ? job.Date.Value.ToShortDateString() : "");
                
                // The friendlyname setting is loaded for the job's creator.
                sBody = sBody.Replace("@friendlyname", SettingsHelper.LoadSetting("friendlyname", job.CreatedBy, dc));

                var firstjobitem = job.RMCJobItems.FirstOrDefault();

                if (firstjobitem != null)
                {
                    // A job item's product fields are read only when it has a product id.
                    sBody = sBody.Replace("@productcode", firstjobitem.ProductId != null ? firstjobitem.Product.Code : "");
                    sBody = sBody.Replace("@productdescription", firstjobitem.ProductId != null ? firstjobitem.Product.Description : "");

                    sBody = sBody.Replace("@itemqty", firstjobitem.Qty.ToString());
                }

                sBody = sBody.Replace("@customerorderno", job.CustOrderNo);
            }
            else//replace order
            {
                // Without a job, the order's own customer order number is used.
                sBody = sBody.Replace("@customerorderno", order.CustOrderNo);
            }

            if (item != null)
            {
                sBody = sBody.Replace("@productcode", item.Product != null ? item.Product.Code : "");
                sBody = sBody.Replace("@productdescription", item.Product != null ? item.Product.Description : "");

                sBody = sBody.Replace("@itemqty", item.Qty.ToString());

                sBody = sBody.Replace("@unitcode", item.UnitOfSale != null ? item.UnitOfSale.Code : "");
                sBody = sBody.Replace("@unitdescription", item.UnitOfSale != null ? item.UnitOfSale.Description : "");
            }

            // Company tags are filled last from the order's company code, which is empty when it
            // has none.
            var comp = GetCompanyCodeForOrder(order, dc);
            sBody = CompanyHelper.ReplaceCompanyTags(sBody, CompanyHelper.GetCompanyDetails("", comp, dc));

            return sBody;
        }

        /// <summary>
        /// Works out recipients and sends the order-created email. An override address for the
        /// account and address takes over whenever either send flag is on, even with
        /// SendMailOnRMCOrderCreated off. Otherwise, with that setting on, the ordered-by email (in
        /// addresstobeemailed) and the contact email (in orderbyaddress) are each added when their
        /// own flag is set, without duplicates. No recipients means no mail.
        /// </summary>
        public static void SendOrderCreatedEmail(RMCOrder order, string username, ZalroniaDataContext dc)
        {
            List<string> emailAddresses = new List<string>();

            string addresstobeemailed = !string.IsNullOrEmpty(order.OrderedByEmail) ? order.OrderedByEmail.Trim() : "";
            string orderbyaddress = !string.IsNullOrEmpty(order.ContactEmail) ? order.ContactEmail.Trim() : "";

            bool allSetting = AppConfig.Value.Email.SendMailOnRMCOrderCreated;

            string OverrideEmail = ContactHelper.CheckForOverrideEmail(order.AccountId, order.AddressId, ModuleType.RMC, dc);

            if (!string.IsNullOrEmpty(OverrideEmail) && (order.ContactEmailSend == true || order.OrderedByEmailSend == true))
            {
                emailAddresses.Add(OverrideEmail);
            }
            else
            {
                //ordered by
                if (allSetting == true && order.OrderedByEmailSend == true && !string.IsNullOrEmpty(addresstobeemailed))
                {
                    emailAddresses.Add(addresstobeemailed);
                }

                //contact
                if (allSetting == true && order.ContactEmailSend == true && !string.IsNullOrEmpty(orderbyaddress))
                {
                    if (!emailAddresses.Contains(orderbyaddress))
                    {
                        emailAddresses.Add(orderbyaddress);
                    }
                }
            }

            // Recipients are joined with ';' into the single address string MailHelper takes.
            string toaddresses = string.Join(";", emailAddresses.ToArray());
            if (string.IsNullOrEmpty(toaddresses))
            {
                return;
            }

            // Subject and body templates come from settings; a missing one becomes empty before
            // the placeholders are filled.
            string subject = SettingsHelper.LoadSetting("rmcordercreatedsubject", dc);
            string message = SettingsHelper.LoadSetting("rmcordercreatedbody", dc);
            if (subject == null) subject = "";
            if (message == null) message = "";

            subject = SubstituteOutputFields(subject, order, null, null, "", dc);
            message = SubstituteOutputFields(message, order, null, null, "", dc);

            var parameters = new MailHelper.EmailParameters
            {
                Type = Zalronia.Core.EmailType.NewRMCOrderOrderViaEmail,
                ToAddressString = toaddresses,
                User = username,
                LogMailSend = true,
                MailMessage = new MailMessage
                {
                    Subject = subject,
                    Body = message,
                    Priority = MailPriority.Normal
                }
            };
            MailHelper.SendMail(parameters, GetCompanyCodeForOrder(order, dc), dc);
        }

        /// <summary>
        /// Sends the order-created text when the textingservicesendonordercreated setting parses as
        /// true and a RMCOrderCreatedSmsMessage template exists. An override mobile replaces both
        /// recipients when either SMS flag is on. Otherwise the ordered-by and contact numbers each
        /// get the message, the contact only when that number differs from the ordered-by number
        /// actually sent to.
        /// </summary>
        public static void SendOrderCreatedSMS(RMCOrder order, ZalroniaDataContext dc)
        {
            bool textingServiceSendOnOrderCreated = ParseHelper.ParseBool(SettingsHelper.LoadSetting("textingservicesendonordercreated", dc));

            if (textingServiceSendOnOrderCreated)
            {
                string body = SettingsHelper.LoadSetting("RMCOrderCreatedSmsMessage", dc);

                if (body == null)
                {
                    return;
                }

                body = SubstituteOutputFields(body, order, null, null, "", dc);

                string orderByTelephoneNumber = "";

                string OverrideMobileNumber = ContactHelper.CheckForOverrideMobileTel(order.AccountId, order.AddressId, ModuleType.RMC, dc);

                if (!string.IsNullOrEmpty(OverrideMobileNumber) && (order.OrderedBySMSSend == true || order.ContactSMSSend == true))
                {
                    SMSHelper.Send(order.AccountId, order.AddressId, body, OverrideMobileNumber, dc);
                }
                else
                {
                    if (order.OrderedBySMSSend == true && !string.IsNullOrEmpty(order.OrderedByTel))
                    {
                        SMSHelper.Send(order.AccountId, order.AddressId, body, order.OrderedByTel, dc);

                        orderByTelephoneNumber = order.OrderedByTel;
                    }

                    if (order.ContactSMSSend == true && !string.IsNullOrEmpty(order.ContactTel))
                    {
                        if (order.ContactTel != orderByTelephoneNumber)
                        {
                            SMSHelper.Send(order.AccountId, order.AddressId, body, order.ContactTel, dc);
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// True only for a line whose product ProductHelper.IsProductRMC accepts; unknown lines and
        /// lines without a product give false.
        /// </summary>
        public static bool IsOrderItemProductConcrete(long orderItemId, ZalroniaDataContext dc)
        {
            var productId = dc.RMCOrderItems.Where(a => a.Id == orderItemId).Select(a => a.ProductId).FirstOrDefault();
            if (productId != null)
            {
                return ProductHelper.IsProductRMC((int)productId, dc);
            }

            return false;
        }

        /// <summary>
        /// Returns an empty string for unknown lines or lines without a product.
        /// </summary>
        public static string GetProductAggregateType(long orderItemId, ZalroniaDataContext dc)
        {
            var productId = dc.RMCOrderItems.Where(a => a.Id == orderItemId).Select(a => a.ProductId).FirstOrDefault();
            if (productId != null)
            {
                return ProductHelper.GetProductAggregateTypeCode((int)productId, dc);
            }

            return "";
        }

        /// <summary>
        /// Gives two route points, the outlet's location (found from its code and the
        /// mapSearchString setting) and then the delivery postcode. A line with no outlet or an
        /// empty delivery postcode gives an empty list.
        /// </summary>
        public static List<MapHelper.LocationResult> GetOrderRoute(long orderItemId, ZalroniaDataContext dc)
        {
            List<MapHelper.LocationResult> retList = new List<MapHelper.LocationResult>();

            var orderItem = dc.RMCOrderItems.Where(a => a.Id == orderItemId && a.Outlet != null && a.RMCOrder.DeliveryAddressPostcode != "").FirstOrDefault();
            if (orderItem != null)
            {
                retList.Add(OutletHelper.GetOutletLocationFromCode(orderItem.Outlet.Code, SettingsHelper.LoadSetting("mapSearchString", dc), dc));
                retList.Add(new MapHelper.LocationResult() { Postcode = orderItem.RMCOrder.DeliveryAddressPostcode });
            }

            return retList;
        }

        /// <summary>
        /// Builds an HTML summary of an order. A left table holds order, account and address links
        /// and the customer order number, and a right panel holds a Create Dispatch link. A
        /// scrolling table lists the lines, with price columns only when
        /// viewPricesInAccountAddressOrders is true. Account, address, customer order and product
        /// names are HTML-encoded. Unknown ids return an empty string.
        /// </summary>
        public static string GetOrderDetailsString(long id, ResourceManager globalRes, bool viewPricesInAccountAddressOrders, ZalroniaDataContext dc)
        {
            StringBuilder sb = new StringBuilder();

            RMCOrder dbOrder = dc.RMCOrders.FirstOrDefault(a => a.Id == id);

            if (dbOrder != null)
            {
                HtmlStringHelper As = new HtmlStringHelper();
                sb.AppendLine(As.Get_TagStart("div", "tbLeft", "width:60%;"));
                sb.AppendLine(As.Get_TagStart("table", "genericTable full-width"));

                sb.AppendLine(As.Get_TagStart("tr"));
                sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Content = "Order No" }));
                sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Content = As.Get_Tag(new HtmlStringHelper.HtmlTag("a") { Href = string.Format("/RMC/Order/CreateUpdate/{0}", dbOrder.Id), Content = dbOrder.OrderNo, Attributes = "target='_blank'" }) }));
                sb.AppendLine(As.Get_TagEnd("tr"));

                sb.AppendLine(As.Get_TagStart("tr"));
                sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Content = "Account" }));
                sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Content = As.Get_Tag(new HtmlStringHelper.HtmlTag("a") { Href = string.Format("/Customers/Accounts/AccountDetails.aspx?accountId={0}", dbOrder.AccountId), Content = dbOrder.Account != null ? System.Net.WebUtility.HtmlEncode(dbOrder.Account.Name) : "", Attributes = "target='_blank'" }) }));
                sb.AppendLine(As.Get_TagEnd("tr"));

                sb.AppendLine(As.Get_TagStart("tr"));
                sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Content = "Address" }));
                sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Content = As.Get_Tag(new HtmlStringHelper.HtmlTag("a") { Href = string.Format("/Customers/Addresses/AddressDetails.aspx?AddressId={0}", dbOrder.AddressId), Content = dbOrder.Address != null ? System.Net.WebUtility.HtmlEncode(dbOrder.Address.Name) : "", Attributes = "target='_blank'" }) }));
                sb.AppendLine(As.Get_TagEnd("tr"));

                sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("tr") { Content = string.Format("<td>Cust Order No</td><td>{0}</td>", System.Net.WebUtility.HtmlEncode(dbOrder.CustOrderNo)) }));

                sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("tr") { Content = "<td colspan='2'>&nbsp;</td>" }));
                

                sb.AppendLine(As.Get_TagEnd("table"));
                sb.AppendLine(As.Get_TagEnd("div"));


                sb.AppendLine(As.Get_TagStart("div", "tbRight", "width:40%;"));
                sb.AppendLine(As.Get_TagStart("table", "genericTable full-width"));

                sb.AppendLine(As.Get_TagStart("tr"));
                sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Class = "align-right", Content = As.Get_Tag(new HtmlStringHelper.HtmlTag("a") { Href = string.Format("/RMC/Order/CreateDispatch/{0}", dbOrder.Id), Content = "Create Dispatch", Attributes = "target='_blank'" }) }));
                sb.AppendLine(As.Get_TagEnd("table"));
                sb.AppendLine(As.Get_TagEnd("div"));
                

                // Lines marked Hidden or deleted are left out, and the table is only written when
                // any lines remain.
                var orderItems = dbOrder.RMCOrderItems.Where(oi => oi.Deleted == false && oi.Hidden == false);
                if (orderItems.Any() == true)
                {
                    sb.AppendLine(As.Get_TagStart("div", "full-width", "max-height: 230px; overflow-y: auto;"));
                    sb.AppendLine(As.Get_TagStart("table", "genericTableRow full-width"));

                    sb.AppendLine(As.Get_TagStart("tr"));
                    sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("th") { Class = "align-left", Content = "Product" }));
                    sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("th") { Class = "align-left", Content = "Batch Book" }));
                    sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("th") { Class = "align-left", Content = "Agg Type" }));
                    sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("th") { Class = "align-left", Content = "Agg Size" }));
                    sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("th") { Class = "align-left", Content = "Slump" }));
                    sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("th") { Class = "align-left", Content = "Unit" }));
                    sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("th") { Class = "align-left", Content = "Outlet" }));
                    sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("th") { Class = "align-center", Content = "Qty" }));
                    if (viewPricesInAccountAddressOrders)
                    {
                        sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("th") { Class = "align-right", Content = "PPU" }));
                        sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("th") { Class = "align-right", Content = "Total" }));
                    }
                    sb.AppendLine(As.Get_TagEnd("tr"));

                    foreach (var item in orderItems)
                    {
                        sb.AppendLine(As.Get_TagStart("tr"));
                        sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Content = item.Product != null ? System.Net.WebUtility.HtmlEncode(item.Product.Description) : "" }));
                        sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Content = item.Product != null && item.Product.RMCProduct != null ? System.Net.WebUtility.HtmlEncode(item.Product.RMCProduct.BatchBookRef) : "" }));
                        sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Content = item.Product != null && item.Product.RMCProduct != null && item.Product.RMCProduct.RMCAggregateType != null ? System.Net.WebUtility.HtmlEncode(item.Product.RMCProduct.RMCAggregateType.Description) : "" }));
                        sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Content = item.Product != null && item.Product.RMCProduct != null && item.Product.RMCProduct.RMCAggregateSize != null ? System.Net.WebUtility.HtmlEncode(item.Product.RMCProduct.RMCAggregateSize.Description) : "" }));
                        sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Content = item.Product != null && item.Product.RMCProduct != null && item.Product.RMCProduct.RMCSlump != null ? item.Product.RMCProduct.RMCSlump.Code : "" }));
                        sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Content = item.UnitOfSale != null ? item.UnitOfSale.Code : "" }));
                        sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Content = item.Outlet != null ? item.Outlet.Code : "" }));
                        sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Class = "align-center", Content = item.QtyReqd }));
                        if (viewPricesInAccountAddressOrders)
                        {
                            // Prices use the current culture's currency format.
                            sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Class = "align-right", Content = string.Format("{0:C}", item.UnitPrice) }));
                            sb.AppendLine(As.Get_Tag(new HtmlStringHelper.HtmlTag("td") { Class = "align-right", Content = string.Format("{0:C}", item.Total) }));
                        }
                        sb.AppendLine(As.Get_TagEnd("tr"));
                    }

                    sb.AppendLine(As.Get_TagEnd("table"));
                    sb.AppendLine(As.Get_TagEnd("div"));
                }

                sb.AppendLine("<div style='clear:both;'></div>");
            }

            var retVal = sb.ToString();

            return retVal;
        }
        #region RMC Mix Wizard
        /// <summary>
        /// Prepares the create-from-price form. The account comes from the price, or from its
        /// address when the price has none. It adds address details and the default order number,
        /// product, outlet and unit from the price, and sub-item products found by parent product.
        /// An unknown price gives a model with only PriceId.
        /// </summary>
        public static CreateOrderFromPriceVM GetCreateOrderViaPrice(long priceId, bool onStopStopJobCreation, bool includeCodeInSearch, ZalroniaDataContext dc)
        {
            CreateOrderFromPriceVM model = new CreateOrderFromPriceVM
            {
                PriceId = priceId
            };

            Price price = dc.Prices.FirstOrDefault(a => a.Id == priceId);
            if (price != null)
            {
                Account account = null;
                Address address = null;

                if (price.Account != null)
                {
                    account = price.Account;
                }
                if (price.Address != null)
                {
                    address = price.Address;

                    if (account == null)
                    {
                        // A price with only an address takes the account linked to that address.
                        account = AccountAddressHelper.GetAccountForAddress(address.Id, dc);
                    }
                }

                if (account != null)
                {
                    model.AccountId = account.Id;
                    model.AccountCode = account.AccountNo;
                    model.AccountName = account.Name;
                }
                if (address != null)
                {
                    model.AddressId = address.Id;
                    model.AddressNo = address.AddressNo;
                    model.AddressName = address.Name;
                    model.AddressLine1 = address.Line1;
                    model.AddressPostcode = address.Postcode;
                    model.Address = AddressHelper.GetAddressStringFromAddressDetails(model.AddressName, model.AddressLine1, "", "", "", "", model.AddressPostcode);
                    model.CustomerOrderNo = address.DefaultOrderNo;
                }

                model.ProductId = price.ProductId;
                model.ProductDescription = price.Product != null ? price.Product.Description : "";
                model.OutletId = price.OutletId;
                model.Outlet = price.Outlet != null ? price.Outlet.Code : "";
                model.UnitId = price.UnitId;
                model.Unit = price.UnitOfSale != null ? price.UnitOfSale.Code : "";

                model.SubItemProducts = AngularRMCMixWizardHelper.Search(new AngularRMCMixWizardHelper.SearchParamaters { ParentProductId = price.ProductId }, includeCodeInSearch, dc);

                // On-stop uses whichever of address and account were found, and only warns.
                if (onStopStopJobCreation && OnStopHelper.IsOnStop(address != null ? (int?)address.Id : null, account != null ? (int?)account.Id : null, dc))
                {
                    model.Message = new PageHeaderMessageVM { Type = PageHeaderMessageType.Warning, Message = "Account on stop" };
                }
            }

            return model;
        }

        /// <summary>
        /// Creates an order and one line from a price. The header is inserted and submitted at once
        /// for its Id, filled from the chosen account and address, and submitted again. A line
        /// model is then built from the wizard's product or the price's, priced from the price row
        /// plus haulage, passed through RecalculateOrderItemPrice and saved with SaveOrderItem. No
        /// validation runs and no created email or SMS is sent.
        /// </summary>
        public static CreateOrderFromPriceVM CreateOrderFromPrice(CreateOrderFromPriceVM model, bool permissinShowPriceFields, bool useSimplePolyRoute, string user, ResourceManager rManager, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            RMCOrder orderHeader = new RMCOrder
            {
                Created = DateTime.Now,
                CreatedBy = user,
                Status = (int)OrderStatusType.Live,
                OrderNo = SettingsHelper.GetNextRMCOrderNo(dc)
            };

            dc.RMCOrders.InsertOnSubmit(orderHeader);
            dc.SubmitChanges();

            model.OrderId = orderHeader.Id;

            orderHeader.LastModified = DateTime.Now;
            orderHeader.LastModifiedBy = user;

            if (string.IsNullOrEmpty(model.DateOrder) == false)
            {
                orderHeader.Date = Convert.ToDateTime(model.DateOrder);
            }
            else
            {
                orderHeader.Date = null;
            }

            orderHeader.AccountId = model.AccountId;
            // Account and address ids are taken from the form as submitted, not derived from each
            // other as in SaveOrder.
            orderHeader.AddressId = model.AddressId;

            var account = AccountHelper.GetAccountFromAccountId(model.AccountId, dc);
            var address = AddressHelper.GetAddressFromAddressId(model.AddressId, dc);

            // The price row is read again by id; its unit, outlet, zone and prices are used below.
            var price = dc.Prices.FirstOrDefault(a => (long)a.Id == model.PriceId);

            if (address != null)
            {
                orderHeader.DeliveryAddressNo = address.AddressNo;
                orderHeader.DeliveryAddressName = !string.IsNullOrEmpty(address.Name) ? address.Name.ToUpper() : "";
                orderHeader.DeliveryAddressLine1 = !string.IsNullOrEmpty(address.Line1) ? address.Line1.ToUpper() : "";
                orderHeader.DeliveryAddressLine2 = !string.IsNullOrEmpty(address.Line2) ? address.Line2.ToUpper() : "";
                orderHeader.DeliveryAddressLine3 = !string.IsNullOrEmpty(address.Line3) ? address.Line3.ToUpper() : "";
                orderHeader.DeliveryAddressLine4 = !string.IsNullOrEmpty(address.Town) ? address.Town.ToUpper() : "";
                orderHeader.DeliveryAddressPostcode = !string.IsNullOrEmpty(address.Postcode) ? address.Postcode.ToUpper() : "";

                // Stored address coordinates are reused; only an address without a latitude is
                // geocoded.
                if (address.Latitude == null)
                {
                    Geocode locHelper = GeocodeHelper.GetPositionFromAddress(AppConfig.Value.GeocodeUrl, orderHeader.DeliveryAddressName, orderHeader.DeliveryAddressLine1, orderHeader.DeliveryAddressLine2, orderHeader.DeliveryAddressLine3, orderHeader.DeliveryAddressLine4, orderHeader.DeliveryAddressPostcode, "", AppConfig.Value.Mapping.SearchCountry, AppConfig.Value.GeocodeType, AppConfig.Value.Mapping.Key);
                    if (locHelper != null)
                    {
                        orderHeader.Latitude = Convert.ToDecimal(locHelper.Latitude);
                        orderHeader.Longitude = Convert.ToDecimal(locHelper.Longitude);
                    }
                }
                else
                {
                    orderHeader.Latitude = address.Latitude;
                    orderHeader.Longitude = address.Longitude;
                }

                // Access times, address type, area and zone are copied from the address row rather
                // than typed on the form.
                orderHeader.FromAddressAccessTime = address.FromAddressAccessTime;
                orderHeader.ToAddressAccessTime = address.ToAddressAccessTime;

                orderHeader.AddressTypeId = address.AddressTypeId;
                orderHeader.AreaId = address.AreaId;
                orderHeader.ZoneId = address.ZoneId;
            }

            if (string.IsNullOrEmpty(model.HaulageCode))
            {
                orderHeader.HaulageRequired = null;
            }
            else
            {
                orderHeader.HaulageRequired = Convert.ToChar(model.HaulageCode);
            }

            orderHeader.CustOrderNo = StringHelper.RemoveInvalidChrs(model.CustomerOrderNo);

            // Cash sale follows the account's cash flag; with no account the order is an account
            // sale.
            orderHeader.CashSale = account != null ? account.CashSalesAc : false;

            orderHeader.Notes = model.Notes;
            orderHeader.NotesPrivate = model.PrivateNotes;

            dc.SubmitChanges();

            //ITEM
            OrderInputProductPriceVM item = new OrderInputProductPriceVM
            {
                OrderId = orderHeader.Id
            };

            // The wizard's chosen product wins over the price's product.
            Product product = ProductHelper.GetProductFromId(model.ProductId != null ? (int)model.ProductId : (int)price.ProductId, dc);

            if (product != null)
            {
                // The stored product description is written back for the success message.
                model.ProductDescription = product.Description;

                item.Product.Product = product.Code;

                item.Price.Unit = price.UnitOfSale != null ? price.UnitOfSale.Code : "";
                item.Price.Outlet = price.Outlet != null ? price.Outlet.Code : "";

                item.Price.CustomerOrderRef = model.CustomerOrderNo;

                item.Product.BatchBookRef = product.RMCProduct != null ? product.RMCProduct.BatchBookRef : "";
                if (product.RMCProduct != null)
                {
                    item.Product.NewtonStrength = product.RMCProduct.NewtonStrength;
                }

                // Margin starts at zero because the sell price comes straight from the price row
                // through ProductPriceFixedMix below.
                item.Price.Margin = 0;

                // A scratch product panel carries only the mix minimum and the customer's figure
                // into GetOrderCemContent; its other mix attributes are empty.
                var rmcProduct = new OrderInputProductVM();
                if (product.RMCProduct != null)
                {
                    rmcProduct.CemContent.MixMCC = product.RMCProduct.MinimumCemContent;
                }
                rmcProduct.CemContent.CustSpecMCC = model.CustSpecMCC;
                var cemCon = RMCOrderHelper.GetOrderCemContent(rmcProduct, dc);
                if (cemCon != null)
                {
                    item.Product.CemContent.AtualCemCont = cemCon.AtualCemCont;
                    item.Product.CemContent.MixMCC = rmcProduct.CemContent.MixMCC;
                    item.Product.CemContent.CustSpecMCC = model.CustSpecMCC;
                }

                // PPU is the price row's cash or account price, chosen by the order's cash flag.
                item.Price.PPU = orderHeader.CashSale ? price.PriceCash : price.PriceAccount;

                //haulage
                item.Price.Qty = model.Qty != null ? model.Qty : null;

                PriceHelper.PriceResult haulageUnitCost = new PriceHelper.PriceResult();

                // The new header's load size is never set here, so the configured default, or 20,
                // applies.
                int loadSize = string.IsNullOrEmpty(AppConfig.Value.Defaults.LoadSize) ? 20 : Convert.ToInt32(AppConfig.Value.Defaults.LoadSize);
                if (orderHeader != null && orderHeader.LoadSize != null)
                {
                    loadSize = orderHeader.LoadSize.Value;
                }

                // A missing quantity is treated as 1 for haulage.
                var haulageSellResult = HaulageHelper.CalculateHaulageSellPrice(haulageUnitCost, model.AddressId, product.Id, price.OutletId, price.ZoneId, null, loadSize, model.Qty != null ? (decimal)model.Qty : (decimal)1, item.Price.PPU.GetValueOrDefault(), 'U', 'U', item.Price.Unit, "", dc);
                if (haulageSellResult != null)
                {
                    item.Price.HaulageCostUnit = haulageSellResult.HaulageBuy;
                    item.Price.HaulageSellUnit = haulageSellResult.HaulageSell;
                }

                // RecalculateOrderItemPrice gets a fresh model with no line id. Passing the price
                // as ProductPriceFixedMix makes the sell unit equal the price and the margin the
                // price minus a zero cost. PPU then becomes price plus haulage sell, so 90 with 10
                // haulage gives 100.
                var ret = RecalculateOrderItemPrice(new OrderInputProductPriceVM
                {
                    Price = new OrderInputPriceVM
                    {
                        Product = item.Product.Product,
                        Qty = model.Qty != null ? model.Qty : null,
                        ProductPriceFixedMix = item.Price.PPU,
                        PPU = item.Price.PPU,
                        HaulageCostUnit = item.Price.HaulageCostUnit,
                        HaulageSellUnit = item.Price.HaulageSellUnit
                    }
                }, permissinShowPriceFields, useSimplePolyRoute, user, dc);

                if (ret != null)
                {
                    item.Price.ProductSellUnit = ret.ProductSellUnit;
                    item.Price.ProductSellTotal = ret.ProductSellTotal;
                    item.Price.HaulageCostTotal = ret.HaulageCostTotal;
                    item.Price.HaulageSellTotal = ret.HaulageSellTotal;
                    item.Price.Nett = ret.Nett;
                    item.Price.Vat = ret.Vat;
                    item.Price.VatCode = ret.VatCode;
                    item.Price.Total = ret.Total;
                }
                
                // SaveOrderItem inserts the line under the new order and rebuilds its sub-items;
                // its result is not used further.
                var ret2 = RMCOrderHelper.SaveOrderItem(item, permissinShowPriceFields, useSimplePolyRoute, user, rManager, dc, mc);
            }

            
            LoggedDataHelper.Log(LogAction.Create, "RMC Order Created From Price No: " + orderHeader.OrderNo.ToString(), orderHeader.AccountId, orderHeader.AddressId, orderHeader.Id.ToString(), LogType.RMCOrder, dc);

            // The product description is HTML-encoded in the success message, which links to
            // Create Dispatch for the new order.
            string message = string.Format(@"<br/>New rmc order {0} for <span class='highlight'>{2}</span> has been created<br/><br/><br/><a class='LargeBtn2' href='/RMC/Order/CreateDispatch/{1}'>Create Dispatch</a> <a class='LargeBtn2' href='javascript:WindowAssignCloseSucceeded();'>Close</a>", orderHeader.OrderNo, orderHeader.Id, System.Net.WebUtility.HtmlEncode(model.ProductDescription));
            model.Message = new PageHeaderMessageVM { Type = PageHeaderMessageType.Success, Message = message };

            // SubItemProducts is always non-null on return.
            if (model.SubItemProducts == null)
            {
                model.SubItemProducts = new List<AngularRMCMixWizardHelper.SearchResults>();
            }
            
            return model;
        }
        #endregion
        /// <summary>
        /// Gives an empty line model for a new or existing line. The cash-sale flag comes from the
        /// order, the price panel gets the default RMC outlet, and the extra-product flag comes
        /// from the argument, false when null.
        /// </summary>
        public static OrderInputProductPriceVM GetBaseOrderItemInputModel(int? orderId, long? orderItemId, bool? extraItem, ZalroniaDataContext dc)
        {
            OrderInputProductPriceVM model = new OrderInputProductPriceVM
            {
                OrderId = orderId,
                OrderItemId = orderItemId,
                CashSale = RMCOrderHelper.GetOrderIsCashSale(orderId, dc),
                Product = new OrderInputProductVM { IsExtraProduct = extraItem.HasValue ? extraItem.Value : false },
                Price = new OrderInputPriceVM { Outlet = RMCHelper.GetDefaultRMCOrderOutletCode(dc) }
            };
            return model;
        }

        /// <summary>
        /// Zone is matched on the postcode's leading text within the account's company; the area
        /// lookup is not given a company.
        /// </summary>
        public static PostcodeLookupOut GetPostcodeLookups(string postcode, string accNo, ZalroniaDataContext dc)
        {
            var retModel = new PostcodeLookupOut();

            var companyId = CompanyHelper.GetCompanyIdFromAccountNo(accNo, dc);
            retModel.Zone = ZonePostcodeHelper.GetZoneFromValueStartsWith(postcode, companyId, dc);
            retModel.Area = AreaPostcodeHelper.GetAreaFromValueStartsWith(postcode, dc);
            return retModel;
        }
        #endregion
    }

    public partial class RMCHelper
    {
        /// <summary>
        /// The mix of a polynomial at a cement content: one line for each live item, its quantity
        /// K1 + K2·d + K3·d² + K4·d³, where d is the cement content's steps of KgIncrease above the
        /// polynomial's Base (with useSimplePolyRoute, d is the kilos above Base and only K1 + K2·d
        /// is taken), valued at the item product's cost at the outlet. The consistency and slump
        /// the mix is worked out for are shown as the line's adjustment. An unknown polynomial
        /// gives no lines.
        /// </summary>
        public static List<PolynomialItem> GetPolynomialItems(long polynomialId, decimal cementContent, int? outletId, bool useSimplePolyRoute, PolinomialConsistancyType consistancyType, string slump, ZalroniaDataContext dc)
        {
            List<PolynomialItem> items = new List<PolynomialItem>();
            // A deleted polynomial counts as unknown.
            RMCPolynomial polynomial = dc.RMCPolynomials.FirstOrDefault(a => a.Id == polynomialId && a.Deleted == false);
            if (polynomial == null)
            {
                return items;
            }

            // Example: with Base 300, KgIncrease 10 and content 320, steps is 2, so qty = K1 +
            // 2·K2 + 4·K3 + 8·K4. With useSimplePolyRoute, steps stays 20 and qty = K1 + 20·K2. A
            // null or zero KgIncrease also leaves steps in kilos, and content below Base gives
            // negative steps.
            decimal steps = cementContent - polynomial.Base;
            if (!useSimplePolyRoute && polynomial.KgIncrease.HasValue && polynomial.KgIncrease.Value > 0)
            {
                steps = steps / polynomial.KgIncrease.Value;
            }

            string adjustment = string.IsNullOrEmpty(slump) ? consistancyType.ToString() : string.Format("{0} {1}", consistancyType, slump);
            // Items without a product id are filtered out in the query, and items whose product
            // row is missing are skipped below; missing K values count as 0.
            foreach (RMCPolynomialItem item in dc.RMCPolynomialItems.Where(a => a.RMCPolynomialId == polynomial.Id && a.Deleted == false && a.ProductId.HasValue).ToList())
            {
                decimal qty = (item.K1 ?? 0) + (item.K2 ?? 0) * steps;
                if (!useSimplePolyRoute)
                {
                    qty += (item.K3 ?? 0) * steps * steps + (item.K4 ?? 0) * steps * steps * steps;
                }

                Product product = dc.Products.FirstOrDefault(a => a.Id == item.ProductId.Value);
                if (product == null)
                {
                    continue;
                }

                // TypeId is the product's type id, which GetPrices and SaveOrderItemItem compare
                // with RMCProductType.Materials. Value is CalculatePrice for this qty at the
                // outlet, or 0 when no price is found.
                items.Add(new PolynomialItem
                {
                    Id = item.Id,
                    ProductId = product.Id,
                    Product = product.Code,
                    ProductDescription = product.Description,
                    UnitId = product.UnitOfSaleId,
                    Unit = product.UnitOfSale != null ? product.UnitOfSale.Code : "",
                    TypeId = product.ProductTypeId,
                    Type = product.ProductType != null ? product.ProductType.Description : "",
                    Adjustment = adjustment,
                    Qty = qty,
                    Value = RMCOrderHelper.CalculatePrice(qty, product.Id, product.UnitOfSaleId, outletId, dc) ?? 0
                });
            }

            return items;
        }
    }
}
