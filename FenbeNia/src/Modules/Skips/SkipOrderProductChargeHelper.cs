/*
 * Adds the extra charges configured against an order's product and waste type to a skip order,
 * skipping any the order already has. CheckForProductCharges loads the order and runs
 * AddProductCharges twice: once with ProductId and once with WasteTypeId, each used as a product
 * id for the configured-charge lookup. For each new charge, AddProductCharges settles a sell price
 * and a second price, optionally through a price lookup. It then writes the charge either as a
 * skip order charge or, for orders whose HazType is HazFull, as a haz charge item, and logs the
 * addition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using FenbeNia.Modules.Skips;
using FenbeNia.Models.Modules.Haz;
using FenbeNia.Lookups.Products;
using FenbeNia.Prices;
using Zalronia.Core;

namespace FenbeNia.Modules.Skips
{
    public class SkipOrderProductChargeHelper
    {
        /// <summary>
        /// Does nothing when no order has skipOrderId. Product charges are added before waste-type
        /// charges.
        /// </summary>
        public static void CheckForProductCharges(long skipOrderId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            SkipOrder order = dc.SkipOrders.FirstOrDefault(a => a.Id == skipOrderId);
            if (order != null)
            {
                //add charges for the waste type
                if (order.ProductId.HasValue)
                {
                    AddProductCharges(order, order.ProductId.Value, user, dc, dcStore);
                }
                if (order.WasteTypeId.HasValue)
                {
                    AddProductCharges(order, order.WasteTypeId.Value, user, dc, dcStore);
                }
            }
        }

        /// <summary>
        /// productId is the product whose configured charges are copied onto order. The order's
        /// current charges are read once, before any are added.
        /// </summary>
        public static void AddProductCharges(SkipOrder order, int productId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            List<ProductCharge> productCharges = FenbeNia.Lookups.Products.ProductChargeHelper.GetProductCharges(productId, true, dc);
            if (productCharges != null && productCharges.Any())
            {
                // Deleted and hidden charges are ignored, so a configured charge is added again if
                // its earlier copy was deleted or hidden.
                List<SkipOrderCharge> currentCharges = order.SkipOrderCharges.Where(a => !a.Deleted && !a.Hidden).ToList();

                foreach (ProductCharge charge in productCharges)
                {
                    // A charge counts as already present when an existing one has the same charge
                    // product and the same unit of sale. A different outlet or price doesn't make
                    // it new.
                    var found = currentCharges.FirstOrDefault(a => a.ProductId == charge.ChargeProductId && a.UnitOfSaleId == charge.UnitOfSaleId);
                    if (found == null)
                    {
                        string productCode = ProductHelper.cq_GetProductCode_ById(productId, dc);
                        string chargeProductCode = ProductHelper.cq_GetProductCode_ById(charge.ChargeProductId, dc);

                        // The configured prices are the defaults and stay in force unless a lookup
                        // below returns something above zero.
                        var price = charge.PricePerUnit;
                        var chPrice = charge.CHPricePerUnit;

                       
                        // The lookup prices the charge product for this outlet, unit, address and
                        // account as of today. A result counts only when its cash or account price
                        // is above zero, and order.CashSale decides which of the two is used. For
                        // example, cash 10 and account 12 on an account order gives a price of 12.
                        if (charge.DoPriceLookup)
                        {
                            PriceHelper.PriceResult result = SkipPriceHelper.CaclCostBase(charge.ChargeProductId, null, null, null, charge.OutletId, charge.UnitOfSaleId, order.AddressId, order.AccountId, false, true, false, false, DateTime.Today, null, dc);
                            if (result != null && (result.PriceCash.Value > 0 || result.PriceAccount.Value > 0))
                            {
                                if (order.CashSale)
                                {
                                    price = result.PriceCash;
                                }
                                else
                                {
                                    price = result.PriceAccount;
                                }
                            }

                            // The second price is looked up only when the order has a supplier,
                            // with SupplierId passed as the lookup's third argument. Otherwise
                            // chPrice keeps the configured CHPricePerUnit.
                            if (order.Supplier != null)
                            {
                                PriceHelper.PriceResult resultCH = SkipPriceHelper.CaclCostBase(charge.ChargeProductId, null, order.SupplierId, null, charge.OutletId, charge.UnitOfSaleId, order.AddressId, order.AccountId, false, true, false, false, DateTime.Today, null, dc);
                                if (resultCH != null && (resultCH.PriceCash.Value > 0 || resultCH.PriceAccount.Value > 0))
                                {
                                    if (order.CashSale)
                                    {
                                        chPrice = resultCH.PriceCash;
                                    }
                                    else
                                    {
                                        chPrice = resultCH.PriceAccount;
                                    }
                                }
                            }
                        }


                        // Orders that are not HazFull get a normal skip order charge. Its prices,
                        // date and quantity are passed as strings, with Convert.ToString turning
                        // null into an empty string, and IsDefaultSelected becomes ExtraRequired.
                        if (order.HazType != (int)Zalronia.Core.Modules.Haz.HazType.HazFull)
                        {
                            var args = new SkipOrderChargeParams()
                            {
                                OrderId = order.Id,
                                ChargeId = null,
                                ExtraProduct = chargeProductCode,
                                ExtraUnit = charge.UnitOfSale.Code,
                                ExtraOutlet = ((charge.Outlet != null) ? charge.Outlet.Code : ""),
                                ExtraLookup = "",
                                ExtraRef = charge.Reference1,
                                ExtraPrice = Convert.ToString(price),
                                ExtraPriceCC = Convert.ToString(chPrice),
                                ExtraDate = Convert.ToString(charge.Date),
                                ExtraQty = Convert.ToString(charge.Quantity),
                                Username = user,
                                ExtraRequired = charge.IsDefaultSelected,
                                PermitPreviousFlag = false,
                                HideOnOrder = false,
                                ExtraRecurrenceUseOnJobCreation = false,
                                ExtraCustomerOrderNo = charge.CustomerOrderNo,
                                BuyOrSell = charge.BuyOrSell,
                                PeriodChargeTypeId = null
                            };
                            SkipOrderHelper.AddUpdateSkipOrderCharge(args, dc, dcStore);
                        }
                        else
                        {
                            //haz
                            var item = new ChargeItemVM()
                            {
                                SkipOrderId = order.Id,
                                ProductCode = chargeProductCode,
                                ProductDescription = "",
                                ContainerCode = "",
                                Notes = "",
                                Qty = charge.Quantity,
                                UnitCode = charge.UnitOfSale.Code,
                                UnitPrice = price,
                                TotalPrice = ((price ?? 0) * (charge.Quantity ?? 0))
                            };
                            // The haz item built above carries no second price. Its total treats a
                            // null price or quantity as zero, so 15 × 3 gives 45 while a missing
                            // quantity gives 0. The configured default selection becomes
                            // AutoSelect.
                            item.AutoSelect = charge.IsDefaultSelected;
                            Haz.HazWasteOrderHelper.CreateUpdateChargeItem(item, user, dc);
                        }

                        // Logged for both branches, naming the charge product and the product that
                        // brought it in.
                        LogHelper.Log(LogAction.INSERT, $"Added Product Charge {chargeProductCode} to Skip Order {order.OrderNo} for {productCode}", null, null, order.Id.ToString(), LogType.SKIPS_RIGID, dc);
                    }
                }
            }

        }
    }
}
