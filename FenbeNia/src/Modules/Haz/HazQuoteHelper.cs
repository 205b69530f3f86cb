/*
 * Creates, edits, soft-deletes and lists extra-charge quote items: QuoteItem rows attached to a
 * parent quote item that has a waste stream. It also builds the drop-down lists the editing form
 * binds to. The parent list and the periodic-charge list each put a "None" entry first, with
 * values 0 and -1, and the save and load paths rely on those values: a parent of 0 means nothing
 * is saved, and an empty stored frequency is shown as -1. Every query skips rows flagged Deleted,
 * and each write is committed through the passed data context with SubmitChanges.
 */
using Zalronia.Core;
using Zalronia.DataBase;
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.Models.Modules.Haz;
using System.Web.Mvc;

namespace FenbeNia.Modules.Haz
{
    public class HazQuoteHelper
    {
        /// <summary>
        /// Chooses between insert and update. A nonzero SelectedParentItem with no SubItemId
        /// creates a new child row, and with a SubItemId it updates that row. A SelectedParentItem
        /// of 0, the "None" parent, does nothing. Product, unit of sale and outlet codes are
        /// resolved to ids through their helpers on each call.
        /// </summary>
        public static void AddOrSaveExtraQuoteItem(QuoteExtraChargesVM model, string username, ZalroniaDataContext dc)
        {
            if (model.SelectedParentItem != 0 && !model.SubItemId.HasValue)
            {
                //Save
                var qi = new QuoteItem
                {
                    Created = DateTime.Now,
                    CreatedBy = username,
                    LastModified = DateTime.Now,
                    LastModifiedBy = username,
                    QuoteId = model.QuoteId,
                    ParentQuoteItemId = model.SelectedParentItem,
                    ProductId = ProductHelper.GetProductIdFromCode(model.ProductCode, dc),
                    UnitOfSaleId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.UnitCode, dc, true),
                    OutletId = OutletHelper.GetOutletIdFromCode(model.OutletCode, dc),
                    CustomerReference = model.Ref,
                    Ref1 = model.Lookup,
                    PricePerUnit = decimal.Round(model.PPU.CastAsDecimal(),2),
                    Quantity = model.Qty,
                    StartDate = model.Date.ToNullDateTime(),
                    CustOrderNo = model.CustOrderNo,
                    ProductPriceBuyOrSell = model.BuyOrSell,
                    Frequency = model.Frequency.ToLower()!="none" ? model.Frequency:"",
                    Total = decimal.Round(model.Total,2)                               
                };
                dc.QuoteItems.InsertOnSubmit(qi);
                dc.SubmitChanges();

            }
            else if (model.SelectedParentItem != 0 && model.SubItemId.HasValue)
            {
                //Edit
                var item = dc.QuoteItems.FirstOrDefault(a => !a.Deleted && a.Id == model.SubItemId);
                item.LastModified = DateTime.Now;
                item.LastModifiedBy = username;
                item.ParentQuoteItemId = model.SelectedParentItem;
                item.ProductId = ProductHelper.GetProductIdFromCode(model.ProductCode, dc);
                item.UnitOfSaleId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.UnitCode, dc, true);
                item.OutletId = OutletHelper.GetOutletIdFromCode(model.OutletCode, dc);
                item.CustomerReference = model.Ref;
                item.Ref1 = model.Lookup;
                item.PricePerUnit = model.PPU.CastAsDecimal();
                item.Quantity = model.Qty;
                item.StartDate = model.Date.ToNullDateTime();
                item.CustOrderNo = model.CustOrderNo;
                item.ProductPriceBuyOrSell = model.BuyOrSell;
                item.Frequency = model.Frequency.ToLower() != "none" ? model.Frequency : "";
                item.Total = model.Total;
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Lists every PeriodicChargeType member with its integer value as Id and its name as Text,
        /// then puts "None" with Id -1 first. The SelectList exposes each Id as the item's Value
        /// string, which EditExtraQuoteItem compares against.
        /// </summary>
        public static IEnumerable<SelectListItem> GetPeriodicCharges()
        {
            var list = Enum.GetValues(typeof(PeriodicChargeType)).Cast<PeriodicChargeType>().Select(a => new ItemForSelectList
            {
                Id = (int)a,
                Text = Enum.GetName(typeof(PeriodicChargeType), (int)a)
            }).ToList();
            list.Insert(0, new ItemForSelectList
            {
                Id = -1,
                Text = "None"
            });
            return new SelectList(list, "Id", "Text");
        }

        /// <summary>
        /// Soft delete: the row is flagged Deleted and stamped rather than removed, so every query
        /// here that filters on !Deleted stops returning it. An id with no live row leaves the data
        /// unchanged.
        /// </summary>
        public static bool DeleteExtraQuoteItem(int id, string username, ZalroniaDataContext dc)
        {
            var item = dc.QuoteItems.Where(a => !a.Deleted && a.Id == id).FirstOrDefault();
            if (item != null)
            {
                item.Deleted = true;
                item.LastModified = DateTime.Now;
                item.LastModifiedBy = username;
            }
            dc.SubmitChanges();
            return true;
        }

        /// <summary>
        /// Rebuilds the form model for an existing child item, or returns null when SubItemId is
        /// null or matches no live row. The PeriodicCharges and BuySell lists read below come from
        /// the model built by the constructor, which is given the quote id (0 when the row has
        /// none).
        /// </summary>
        public static QuoteExtraChargesVM EditExtraQuoteItem(int? SubItemId, string username, ZalroniaDataContext dc)
        {
            if (SubItemId != null)
            {
                var item = dc.QuoteItems.Where(a => !a.Deleted && a.Id == SubItemId).FirstOrDefault();
                if (item != null)
                {
                    var result = new QuoteExtraChargesVM(item.QuoteId ?? 0, dc)
                    {
                        SubItemId = item.Id,
                        ProductCode = item.ProductId != null ? item.Product.Code : "",
                        CustOrderNo = item.CustOrderNo,
                        Date = item.StartDate.ToShortDateString(),
                        Ref = item.CustomerReference,
                        Lookup = item.Ref1,
                        OutletCode = item.OutletId != null ? item.Outlet.Code : "",
                        UnitCode = item.UnitOfSaleId != null ? item.UnitOfSale.Code : "",
                        SelectedParentItem = item.ParentQuoteItemId ?? 0,
                        PPU = item.PricePerUnit.ToString("0.##"),
                        Qty = item.Quantity,
                        Total = decimal.Round(item.Total, 2)
                    };
                    // Maps the stored frequency back to a list value. A name is parsed to its
                    // PeriodicChargeType integer as text, and an empty frequency becomes "-1", the
                    // "None" value. The selection is set only when some list item has that value.
                    var peridicCheck = !string.IsNullOrEmpty(item.Frequency) ? ((int)Enum.Parse(typeof(PeriodicChargeType), item.Frequency)).ToString() : "-1";
                    foreach (SelectListItem p in result.PeriodicCharges)
                    {
                        if (p.Value == peridicCheck)
                        {
                            result.SelectedPeriodicCharge = peridicCheck.CastAsInt();
                            break;
                        }
                    }
                    foreach(SelectListItem p in result.BuySell)
                    {
                        // Buy/sell is matched on item text, ignoring case, against the stored
                        // value's string form, and the matching item's Value becomes the
                        // selection.
                        if(p.Text.ToLower()==item.ProductPriceBuyOrSell.ToString().ToLower())
                        {
                            result.SelectedBuySell = p.Value.CastAsInt();
                            break;
                        }
                    }
                    return result;
                }

            }
            return null;

        }

        /// <summary>
        /// Returns only the quote's live child items, meaning rows that have a parent. ParentItem
        /// is the product code of the parent's waste stream order item reached through QuoteItem1,
        /// or an empty string when any link in that chain is missing. PPU is formatted as currency
        /// in the current culture.
        /// </summary>
        public static List<QuoteExtraChargesVM.ExtraQuoteItem> GetExtraChargeQuoteItems(int quoteId, ZalroniaDataContext dc)
        {
            var result = dc.QuoteItems.Where(a => !a.Deleted && a.QuoteId == quoteId && a.ParentQuoteItemId != null).Select(a => new QuoteExtraChargesVM.ExtraQuoteItem()
            {
                SubItemId = a.Id,
                ProductCode = a.ProductId != null ? a.Product.Code : "",
                BuyOrSell = a.ProductPriceBuyOrSell,
                CustOrderNo = a.CustOrderNo,                
                Date= a.StartDate,
                Frequency = a.Frequency,
                Lookup = "",
                OutletCode = a.OutletId != null ? a.Outlet.Code : "",
                UnitCode = a.UnitOfSaleId != null ? a.UnitOfSale.Code : "",
                ParentItem = a.ParentQuoteItemId != null && a.QuoteItem1.HazWasteStreams != null && a.QuoteItem1.HazWasteStreams.HazOrderItem.ProductId != null ? a.QuoteItem1.HazWasteStreams.HazOrderItem.Product.Code : "",
                PPU= string.Format("{0:C}",a.PricePerUnit),
                Qty= a.Quantity
            }).ToList();
            return result;
        }

        /// <summary>
        /// Lists the quote's live top-level items that have a waste stream as candidate parents.
        /// Text joins the product code, the unit code when set and the quantity (0 when null): code
        /// ABC, unit KG and quantity 3 give "ABC - KG - 3", and with no unit the result is "ABC -
        /// 3". The first entry, "None" with Id 0, is the value treated as no parent.
        /// </summary>
        public static IEnumerable<SelectListItem> GetQuoteItemsForParentItemsList(int quoteId, ZalroniaDataContext dc)
        {
            var list = dc.QuoteItems.Where(a => !a.Deleted && a.HazWasteStreams != null
            && a.ParentQuoteItemId==null && a.QuoteId== quoteId).Select(a => new ItemForSelectList
            {
                Id = a.Id,
                Text = a.HazWasteStreams.HazOrderItem.Product.Code+(a.HazWasteStreams.HazOrderItem.UnitId!=null ? " - " + a.HazWasteStreams.HazOrderItem.UnitOfSale.Code+"":"")+" - "+(a.HazWasteStreams.HazOrderItem.Quantity ?? 0)
            }).ToList();
            list.Insert(0, new ItemForSelectList
            {
                Id = 0,
                Text = "None"
            });
            return new SelectList(list, "Id", "Text");

        }

        /// <summary>
        /// Id/Text pair whose property names are passed to SelectList as its value and text fields.
        /// </summary>
        public class ItemForSelectList
        {
            public int Id { get; set; }
            public string Text { get; set; }
        }

        public class HazSubItems
        {
            public int Id { get; set; }
            public int? QuoteId { get; set; }
            public string Product { get; set; }
            public string OutletCode { get; set; }
            public string UnitOfSaleCode { get; set; }
            public string CustomerReference { get; set; }
            public decimal PPU { get; set; }
            public decimal? Quantity { get; set; }
            public DateTime? StartDate { get; set; }
            public string CustOrderNo { get; set; }
            public string Frequency { get; set; }
            public bool Selected { get; set; }
        }
    }
}
