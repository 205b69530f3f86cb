/*
 * Resolves cement type codes to ids and prices a cement type from its primary and secondary
 * component products. Both pricing methods read the same four fields of an RMCCementType row,
 * PrimaryCode/PrimaryPercent and SecondaryCode/SecondaryPercent, and look the component products
 * up by code through ProductHelper. GetCementTypePrice yields one blended price per unit from
 * CaclCostBase, while GetCementTypeElements splits an actual cement content into per-product
 * quantities and values from CalculatePrice. All database work runs on the caller's data context;
 * only GetOrCreateCementTypeIdFromCode and the unit lookup may insert rows.
 */
using Zalronia.DataBase;
using FenbeNia.Prices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace FenbeNia.Modules.RMC
{
    public class RMCCementTypeHelper
    {
        /// <summary>
        /// Compiled once and shared by all calls; only non-deleted rows with an exact code match
        /// are considered.
        /// </summary>
        private static readonly System.Func<ZalroniaDataContext, String, int?> GetCompiledCementTypeIdFromCode =
            System.Data.Linq.CompiledQuery.Compile((ZalroniaDataContext dc, String value) =>
                        (int?)dc.RMCCementTypes.Where(i => i.Deleted == false && i.Code == value).Select(i => i.Id).FirstOrDefault());

        public static int? GetCementTypeIdFromCode(string value, ZalroniaDataContext dc)
        {
            // Empty or null codes short-circuit to null so no query is issued.
            if (String.IsNullOrEmpty(value))
            {
                return null;
            }
            else
            {
                return GetCompiledCementTypeIdFromCode(dc, value);
            }
        }

        public static int? GetOrCreateCementTypeIdFromCode(string value, string user, ZalroniaDataContext dc)
        {
            // Lookup and create are not atomic: two callers with the same new code can both miss
            // and both insert.
            var ret = dc.RMCCementTypes.Where(a => a.Code == value && a.Deleted == false).FirstOrDefault();
            if (ret != null)
            {
                return ret.Id;
            }
            else
            {
                ret = new RMCCementType
                {
                    Created = DateTime.Now,
                    CreatedBy = user
                };
                // Code doubles as Description because no other text is available here.
                ret.Code = value;
                ret.Description = value;
                dc.RMCCementTypes.InsertOnSubmit(ret);
                // Commits every pending change on dc, not just this insert, so Id is read only
                // after the row is written.
                dc.SubmitChanges();
                return ret.Id;
            }
        }

        /// <summary>
        /// One priced component line of a cement type, as produced by GetCementTypeElements.
        /// </summary>
        public class CementElement
        {
            public Int32 ProductId { get; set; }

            public String ProductCode { get; set; }

            public Int32? UnitId { get; set; }

            public decimal Qty { get; set; }

            public decimal Value { get; set; }

        }

        public static decimal GetCementTypePrice(string cementTypeCode,
            Int32? outletId,
            string user,
            ZalroniaDataContext dc)
        {
            // Stays zero when the code matches no live cement type or neither component yields a
            // positive price.
            var retValue = new decimal(0);
            var cementType = dc.RMCCementTypes.Where(a => a.Code == cementTypeCode && a.Deleted == false).FirstOrDefault();

            if (cementType != null)
            {
                // Vehicle type, customer and job site are left null so the price does not depend
                // on any one order.
                var vehicleTypeId = default(int?);
                var customerId = default(int?);
                var jobSiteId = default(int?);
                // The consistency id always comes from the KG unit, created on demand if absent.
                var cementConsistencyId = UnitOfSaleHelper.GetOrCreateUnitFromCode("KG", "Tonne", user, dc, false).Id;

                if (!string.IsNullOrEmpty(cementType.PrimaryCode))
                {
                    var primaryProductId = ProductHelper.GetProductIdFromCode(cementType.PrimaryCode, dc);
                    if (primaryProductId.HasValue)
                    {
                        var primaryCostBase = RMCOrderHelper.CaclCostBase(
                            primaryProductId.Value//IN product
                            , outletId//IN Outlet
                            , null
                            , null
                            , vehicleTypeId
                            , cementConsistencyId
                            , customerId
                            , jobSiteId
                            , false
                            , false//IN Does the recipe contain GGBS?
                            , ""//IN GGBS code
                            , dc);
                        // A missing or non-positive primary price adds nothing; a null
                        // PrimaryPercent also adds nothing.
                        if (primaryCostBase != null && primaryCostBase.PriceAccount.Value > Decimal.Zero)
                        {
                            if (cementType.PrimaryPercent == 100)
                            {
                                retValue = primaryCostBase.PriceAccount.Value;
                            }
                            else if (cementType.PrimaryPercent != null)
                            {
                                // Weighted share, e.g. price 200 at 70 percent gives 200 / 100 *
                                // 70 = 140.
                                retValue = (primaryCostBase.PriceAccount.Value / 100) *
                                    (Convert.ToDecimal(cementType.PrimaryPercent));
                            }
                        }
                    }
                }
                if (!string.IsNullOrEmpty(cementType.SecondaryCode))
                {
                    var secondaryProductId = ProductHelper.GetProductIdFromCode(cementType.SecondaryCode, dc);
                    if (secondaryProductId.HasValue)
                    {
                        var secondaryCostBase = RMCOrderHelper.CaclCostBase(
                            secondaryProductId.Value//IN product
                            , outletId//IN Outlet
                            , null
                            , null
                            , vehicleTypeId
                            , cementConsistencyId
                            , customerId
                            , jobSiteId
                            , false
                            , false//IN Does the recipe contain GGBS?
                            , ""//IN GGBS code
                            , dc);
                        // Same rules as the primary branch, applied to the secondary product.
                        if (secondaryCostBase != null && secondaryCostBase.PriceAccount.Value > Decimal.Zero)
                        {
                            if (cementType.SecondaryPercent == 100)
                            {
                                // A SecondaryPercent of exactly 100 assigns rather than adds, so
                                // it replaces any primary contribution.
                                retValue = secondaryCostBase.PriceAccount.Value;
                            }
                            else if (cementType.SecondaryPercent != null)
                            {
                                // Added to the primary share, e.g. 140 plus 50 at 30 percent (15)
                                // gives 155.
                                retValue += (secondaryCostBase.PriceAccount.Value / 100) *
                                    (Convert.ToDecimal(cementType.SecondaryPercent));
                            }
                        }
                    }
                }
            }
            return retValue;
        }

        public static List<CementElement> GetCementTypeElements(RMCCementType cementType
            , int? outletId
            , int? atualCemCont
            , string user
            , ZalroniaDataContext dc)
        {
            var ret = new List<CementElement>();

            // Decimal places for rounding each Value, taken from the setting with 2 passed as the
            // fallback.
            int cemDecimal = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("rmcpricecalculationdecimalplace", dc), 2);


            // The blend branch needs all four primary/secondary fields set; otherwise the cement
            // type's own Code is priced as a single product.
            if (!string.IsNullOrEmpty(cementType.PrimaryCode) && cementType.PrimaryPercent != null && !string.IsNullOrEmpty(cementType.SecondaryCode) && cementType.SecondaryPercent != null)
            {
                var primaryItem = ProductHelper.GetProductFromCode(cementType.PrimaryCode, dc);
                // A component whose code matches no product is skipped silently, so the list can
                // hold zero, one or two elements.
                if (primaryItem != null)
                {
                    // atualCemCont must have a value or .Value throws; e.g. 350 at 70 percent
                    // gives 350 / 100 * 70 = 245.
                    var primaryValueElem = Convert.ToDecimal(atualCemCont.Value) / 100 * (Convert.ToDecimal(cementType.PrimaryPercent.Value));
                    var primaryCostBase = RMCOrderHelper.CalculatePrice(
                        primaryValueElem
                        , primaryItem.Id
                        , primaryItem.UnitOfSaleId//UnitOfSaleID
                        , outletId//OutletID
                        , dc);
                    ret.Add(new CementElement()
                    {
                        ProductCode = primaryItem.Code,
                        ProductId = primaryItem.Id,
                        UnitId = primaryItem.UnitOfSaleId,
                        Qty = primaryValueElem,
                        Value = Math.Round(primaryCostBase.GetValueOrDefault(), cemDecimal, MidpointRounding.AwayFromZero)
                    });
                }
                var secondaryItem = ProductHelper.GetProductFromCode(cementType.SecondaryCode, dc);
                if (secondaryItem != null)
                {
                    // The secondary quantity is computed the same way, e.g. 350 at 30 percent
                    // gives 105; the percents are not checked to sum to 100.
                    var secondaryValueElem = Convert.ToDecimal(atualCemCont.Value) / 100 * (Convert.ToDecimal(cementType.SecondaryPercent.Value));
                    var secondaryCostBase = RMCOrderHelper.CalculatePrice(
                        secondaryValueElem
                        , secondaryItem.Id//product
                        , secondaryItem.UnitOfSaleId//UnitOfSaleID
                        , outletId//OutletID
                        , dc);
                    ret.Add(new CementElement()
                    {
                        ProductCode = secondaryItem.Code,
                        ProductId = secondaryItem.Id,
                        UnitId = secondaryItem.UnitOfSaleId,
                        Qty = secondaryValueElem,
                        Value = Math.Round(secondaryCostBase.GetValueOrDefault(), cemDecimal, MidpointRounding.AwayFromZero)
                    });
                }
            }
            else
            {
                // Fallback when the type is not a full blend: the product is looked up by the
                // cement type's own Code.
                var item = ProductHelper.GetProductFromCode(cementType.Code, dc);
                if (item != null)
                {
                    // The whole cement content is priced against this one product.
                    var cementCostBase = RMCOrderHelper.CalculatePrice(
                        Convert.ToDecimal(atualCemCont.Value)
                        , item.Id
                        , item.UnitOfSaleId//UnitOfSaleID
                        , outletId//OutletID
                        , dc);
                    ret.Add(new CementElement()
                    {
                        ProductCode = item.Code,
                        ProductId = item.Id,
                        UnitId = item.UnitOfSaleId,
                        Qty = atualCemCont.Value,
                        Value = Math.Round(cementCostBase.GetValueOrDefault(), cemDecimal, MidpointRounding.AwayFromZero)
                    });
                }
            }

            // Elements keep primary-then-secondary order when both are found.
            return ret;
        }
    }
}
