/*
 * Builds the list of order charges offered for selection when a skip job is created, and maps a
 * string type code to ExtraChargeType. GetChargeItems reads the data context in two passes. The
 * first pass takes permit-product charges and turns them into one row per open permit. The second
 * takes the order's other non-periodic, non-rental charges. Both passes produce the same Item
 * shape with prices already formatted as currency text, and Type and PermitId tell the rows apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalroniaStoreDatabase;
using System.Web;
using Zalronia.Core.Modules.Skip;
using Zalronia.DataBase;
using FenbeNia.Modules.Haz;
using FenbeNia.Models.Modules.Haz;
using Zalronia.Core;

namespace FenbeNia.Modules.Skips
{
    public class SkipJobCreateExtraChargeHelper
    {
        #region GetChargeItems

        /// <summary>
        /// Display row for one selectable charge. UnitPrice and TotalPrice hold formatted currency
        /// text, not numbers. Id is always the order charge's id, so permit rows from the same
        /// charge share it.
        /// </summary>
        public class Item
        {
            public long Id { get; set; }
            public long? PermitId { get; set; }
            public int Type { get; set; } //1=charge, 2=permit, 3=extension
            public bool Checked { get; set; }
            public string ProductCode { get; set; }
            public string ProductDescription { get; set; }
            public string UnitCode { get; set; }
            public string UnitPrice { get; set; }
            public decimal Qty { get; set; }
            public string TotalPrice { get; set; }
            public string CustomerOrderNo { get; set; }
            public string Ref { get; set; }
            public string BuySell { get; set; }
        }

        /// <summary>
        /// Smaller form that carries only a row's identity, kind and selection, with the kind held
        /// as an ExtraChargeType rather than an int.
        /// </summary>
        public class ItemSlim
        {
            public int Id { get; set; }
            public long? PermitId { get; set; }
            public ExtraChargeType Type { get; set; } //1=charge, 2=permit, 3=extension
            public bool Checked { get; set; }
        }

        /// <summary>
        /// Returns permit rows first, then standard rows. selectLast forces the final row to be
        /// checked, and isHaz lets a non-empty ProductDescriptionOverride replace the usual
        /// description.
        /// </summary>
        public static List<Item> GetChargeItems(long orderId, bool selectLast, bool isHaz, ZalroniaDataContext dc)
        {
            List<Item> result = new List<Item>();

            IQueryable<Permit> permits;
            // Permit charges must have the product code "permit" (matched case-insensitively) and
            // be neither periodic nor hidden. They must also either still hold a permit with no
            // job charge that isn't from the previous system, or hold no permits at all. A charge
            // with no permits passes this filter, but the inner query then finds nothing, so it
            // adds no row.
            foreach (var charge in dc.SkipOrderCharges.Where(a => a.Deleted == false && a.OrderId == orderId && a.Hidden == false && a.Product != null && a.Product.Code.ToLower() == "permit" && a.PeriodicChargeType == null && (a.Permits.Any(b => b.SkipJobChargeId.HasValue == false && b.PreviousSystemPermit == false) || !a.Permits.Any())))
            {
                // Only permits that are not yet tied to a job charge and not yet billed become
                // rows.
                permits = dc.Permits.Where(a => a.Deleted == false && a.PreviousSystemPermit == false && a.SkipOrderId == orderId && a.SkipOrderChargeId == charge.Id && a.SkipJobChargeId == null && a.BilledTransactionItemId == null);
       
                foreach(Permit permit in permits)
                {
                    // One pre-checked row per permit. A permit with ExtensionPermitId is typed as
                    // an extension and described as "Extension" unless the haz override applies.
                    // Qty comes from the charge, while prices come from the permit. An override
                    // price serves as both unit and total price. Otherwise the total is PPU × Qty,
                    // so 12.50 × 2 gives 25.00 in the current culture's currency format, and a
                    // missing PPU or Qty formats the null as an empty string.
                    result.Add(new Item()
                    {
                        Id = charge.Id,
                        PermitId = permit.Id,
                        Type = (permit.ExtensionPermitId.HasValue) ? (int)ExtraChargeType.PermitExtension : (int)ExtraChargeType.Permit,
                        Checked = true,
                        ProductCode = (charge.Product != null) ? charge.Product.Code : "",
                        ProductDescription = (isHaz && !string.IsNullOrEmpty(charge.ProductDescriptionOverride)) ? charge.ProductDescriptionOverride : (permit.ExtensionPermitId.HasValue ? "Extension" : ""),
                        UnitCode = (charge.UnitOfSale != null) ? charge.UnitOfSale.Code : "",
                        BuySell = "S",
                        Ref = charge.Ref,
                        Qty = charge.Qty ?? 0,
                        CustomerOrderNo = charge.CustOrderNo,
                        UnitPrice = string.Format("{0:C}", (permit.OverridePrice.HasValue ? permit.OverridePrice : permit.PPU)),
                        TotalPrice =  string.Format("{0:C}", (permit.OverridePrice.HasValue ? permit.OverridePrice : (permit.PPU.HasValue && permit.Qty.HasValue) ? permit.PPU * permit.Qty : (decimal?)null))
                    });
                }
            }

            // Standard charges are those for any other product that are not periodic and either
            // have no unit of sale or a unit code other than the four rental codes rentd, rentw,
            // rentm and renty, compared case-insensitively.
            foreach (var charge in dc.SkipOrderCharges.Where(a => a.OrderId == orderId && a.Deleted == false && a.PreviousSystemPermit == false  && a.Hidden==false && a.Product != null && a.Product.Code.ToLower() != "permit" && a.PeriodicChargeType == null && (( a.UnitOfSale != null) ? a.UnitOfSale.Code.ToLower() != "rentd" && a.UnitOfSale.Code.ToLower() != "rentw" && a.UnitOfSale.Code.ToLower() != "rentm" && a.UnitOfSale.Code.ToLower() != "renty" : true)))
            {
                // Standard rows leave PermitId null, take price and total from the charge itself,
                // and start checked only when the charge is required.
                result.Add(new Item()
                {
                    Id = charge.Id,
                    Type = (int)ExtraChargeType.Standard,
                    ProductCode = (charge.Product != null) ? charge.Product.Code : "",
                    ProductDescription = (isHaz && !string.IsNullOrEmpty(charge.ProductDescriptionOverride)) ? charge.ProductDescriptionOverride : ((charge.Product != null) ? charge.Product.Description : ""),
                    UnitCode = (charge.UnitOfSale != null) ? charge.UnitOfSale.Code : "",
                    CustomerOrderNo = charge.CustOrderNo,
                    UnitPrice = string.Format("{0:C}", charge.PPU),
                    Qty = charge.Qty ?? 0,
                    TotalPrice = string.Format("{0:C}",charge.Total),
                    Ref = charge.Ref,
                    Checked = charge.RequiredCharge,
                    BuySell=charge.BuyOrSell.ToString()
                }) ;
            }

            // This runs after both loops. The row forced on is therefore the last standard row
            // when any exist, otherwise the last permit row. An empty list is left alone.
            if (selectLast && result.Count > 0)
            {
                result[(result.Count-1)].Checked = true;
            }

            return result;
        }
        #endregion GetChargeItems

    }

    public class SkipJobExtraChargeTypeHelper
    {
        /// <summary>
        /// Maps the string codes "1", "2" and "3" to their kinds. Any other value, null included,
        /// falls back to Standard.
        /// </summary>
        public static ExtraChargeType GetType(string id)
        {
            switch (id)
            {
                case "1": return ExtraChargeType.Standard;
                case "2": return ExtraChargeType.Permit;
                case "3": return ExtraChargeType.PermitExtension;
            }
            return ExtraChargeType.Standard;
        }
    }
}
