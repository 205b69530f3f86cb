/*
 * Finds VAT codes and VAT rates for skip orders, order charges, jobs, job surcharges and job
 * charges by walking each entity's links to a customer address, a product and, where it applies, a
 * supplier. Code lookups pass those objects to VATCodeHelper.VatCodeExemptChecker. Rate lookups
 * pass their VAT code ids, a tax point date, the caller's default rate and the data context to
 * VATCodeHelper.GetVATRate. A supplier joins the lookup only when purchasing is enabled, the
 * buy/sell flag is 'B' and the order's account has a supplier. Null or incomplete inputs return an
 * empty code or a zero rate without calling the helper.
 */
using System;
using Zalronia.DataBase;

namespace FenbeNia.Modules.Skips
{
    public class Skip_VATHelper
    {
        //1: Order - VAT Code
        public static string GetVATCode_ForSkipOrder(SkipOrder order, ZalroniaDataContext dc)
        {
            // Only the order itself is null-checked. A null Address or Product is passed to the
            // helper as it stands.
            if (order != null)
            {
                // A null supplier limits the check to the customer address and product.
                return VATCodeHelper.VatCodeExemptChecker(order.Address, order.Product, null);
            }

            return "";
        }

        //2: Job - VAT Code
        public static string GetVATCode_ForSkipJob(SkipJob job, ZalroniaDataContext dc)
        {
            // The job supplies the product, but the address comes from its parent order, so both
            // the job and the order must exist.
            if (job != null && job.SkipOrder != null)
            {
                return VATCodeHelper.VatCodeExemptChecker(job.SkipOrder.Address, job.Product, null);
            }

            return "";
        }

        //3: Job - VAT Code (for Surcharge)
        //NOTE: For 'Buy' Surcharges, we must also check the Account Supplier's VAT code
        public static string GetVATCode_ForSkipJobSurcharge(SkipJob job, bool purchasingEnabled, ZalroniaDataContext dc)
        {
            if (job != null && job.SkipOrder != null)
            {
                Supplier supplier = null;
                // The supplier is set only for a buy-side surcharge with purchasing enabled. For
                // example, a flag of 'S' or purchasingEnabled false leaves it null. If the account
                // has no Supplier, null is passed as well.
                if (purchasingEnabled && job.SurchargeBuyOrSell == 'B' && job.SkipOrder.Account != null)
                {
                    supplier = job.SkipOrder.Account.Supplier;
                }

                return VATCodeHelper.VatCodeExemptChecker(job.SkipOrder.Address, job.Product, supplier);
            }

            return "";
        }

        //4: Job Charge - VAT Code
        //NOTE: For 'Buy' Charges, we must also check the Account Supplier's VAT code
        public static string GetVATCode_ForSkipJobCharge(SkipJobCharge charge, bool purchasingEnabled, ZalroniaDataContext dc)
        {
            // All four links must exist. The product is taken from the order charge, not from the
            // job charge.
            if (charge != null && charge.SkipOrderCharge != null && charge.SkipJob != null && charge.SkipJob.SkipOrder != null)
            {
                Supplier supplier = null;
                if (purchasingEnabled && charge.SkipOrderCharge.BuyOrSell == 'B' && charge.SkipJob.SkipOrder.Account != null && charge.SkipJob.SkipOrder.Account.Supplier != null)
                {
                    supplier = charge.SkipJob.SkipOrder.Account.Supplier;
                }

                return VATCodeHelper.VatCodeExemptChecker(charge.SkipJob.SkipOrder.Address, charge.SkipOrderCharge.Product, supplier);
            }

            return "";
        }

        //5a: Order - VAT Rate
        public static decimal GetVATRate_ForSkipOrder(SkipOrder order, decimal? defaultVATRate, ZalroniaDataContext dc)
        {
            if (order != null)
            {
                // A missing address or product gives a null id instead of throwing. What the
                // helper does with a null id is up to it.
                int? customerVATCodeId = order.Address == null ? (int?)null : order.Address.VATCodeId;
                int? productVATCodeId = order.Product == null ? (int?)null : order.Product.VATCodeId;

                // An order has no job or schedule date, so today's date is used as the tax point.
                return VATCodeHelper.GetVATRate(customerVATCodeId, productVATCodeId, null, DateTime.Now.Date, defaultVATRate, dc);
            }

            return 0M;
        }

        //5: Order Charge - VAT Rate
        //NOTE: For 'Buy' Charges, we must also check the Account Supplier's VAT code
        public static decimal GetVATRate_ForSkipOrderCharge(SkipOrderCharge charge, bool purchasingEnabled, decimal? defaultVATRate, ZalroniaDataContext dc)
        {
            // The address comes from the parent order and the product from the charge itself.
            if (charge != null && charge.SkipOrder != null)
            {
                int? customerVATCodeId = charge.SkipOrder.Address == null ? (int?)null : charge.SkipOrder.Address.VATCodeId;
                int? productVATCodeId = charge.Product == null ? (int?)null : charge.Product.VATCodeId;
                int? supplierVATCodeId = null;

                if (purchasingEnabled && charge.BuyOrSell == 'B' && charge.SkipOrder.Account != null && charge.SkipOrder.Account.Supplier != null)
                {
                    // Here the supplier's VatCodeId is passed. The code methods pass the Supplier
                    // object instead.
                    supplierVATCodeId = charge.SkipOrder.Account.Supplier.VatCodeId;
                }

                return VATCodeHelper.GetVATRate(customerVATCodeId, productVATCodeId, supplierVATCodeId, DateTime.Now.Date, defaultVATRate, dc);
            }

            return 0M;
        }

        //6: Job - VAT Rate
        public static decimal GetVATRate_ForSkipJob(SkipJob job, decimal? defaultVATRate, ZalroniaDataContext dc)
        {
            if (job != null && job.SkipOrder != null)
            {
                // The tax point falls back in order: the vehicle schedule date, then the job date,
                // then today. For example, a job with no schedule and no Date is rated at today's
                // date.
                DateTime? jobTaxPointDate = job.VehicleSchedule != null && job.VehicleSchedule.Date != null ? job.VehicleSchedule.Date.Value : (job.Date == null ? DateTime.Now.Date : job.Date.Value);
                int? customerVATCodeId = job.SkipOrder.Address == null ? (int?)null : job.SkipOrder.Address.VATCodeId;
                int? productVATCodeId = job.Product == null ? (int?)null : job.Product.VATCodeId;

                return VATCodeHelper.GetVATRate(customerVATCodeId, productVATCodeId, null, jobTaxPointDate, defaultVATRate, dc);
            }

            return 0M;
        }

        //7: Job - VAT Rate (for Surcharge)
        //NOTE: For 'Buy' Surcharges, we must also check the Account Supplier's VAT code
        public static decimal GetVATRate_ForSkipJobSurcharge(SkipJob job, bool purchasingEnabled, decimal? defaultVATRate, ZalroniaDataContext dc)
        {
            if (job != null && job.SkipOrder != null)
            {
                // The same tax point rule as GetVATRate_ForSkipJob. If one changes, change the
                // other to match, or a job and its surcharge may get different rates.
                DateTime? jobTaxPointDate = job.VehicleSchedule != null && job.VehicleSchedule.Date != null ? job.VehicleSchedule.Date.Value : (job.Date == null ? DateTime.Now.Date : job.Date.Value);
                int? customerVATCodeId = job.SkipOrder.Address == null ? (int?)null : job.SkipOrder.Address.VATCodeId;
                int? productVATCodeId = job.Product == null ? (int?)null : job.Product.VATCodeId;
                int? supplierVATCodeId = null;

                if (purchasingEnabled && job.SurchargeBuyOrSell == 'B' && job.SkipOrder.Account != null && job.SkipOrder.Account.Supplier != null)
                {
                    supplierVATCodeId = job.SkipOrder.Account.Supplier.VatCodeId;
                }

                return VATCodeHelper.GetVATRate(customerVATCodeId, productVATCodeId, supplierVATCodeId, jobTaxPointDate, defaultVATRate, dc);
            }

            return 0M;
        }

        //8: Job Charge - VAT Rate
        //NOTE: For 'Buy' Charges, we must also check the Account Supplier's VAT code
        public static decimal GetVATRate_ForSkipJobCharge(SkipJobCharge charge, bool purchasingEnabled, decimal? defaultVATRate, ZalroniaDataContext dc)
        {
            if (charge != null && charge.SkipOrderCharge != null && charge.SkipJob != null && charge.SkipJob.SkipOrder != null)
            {
                // The charge is dated by its parent job's schedule or job date, so it is rated at
                // the same tax point as that job.
                DateTime? jobTaxPointDate = charge.SkipJob.VehicleSchedule != null && charge.SkipJob.VehicleSchedule.Date != null ? charge.SkipJob.VehicleSchedule.Date.Value : (charge.SkipJob.Date == null ? DateTime.Now.Date : charge.SkipJob.Date.Value);
                int? customerVATCodeId = charge.SkipJob.SkipOrder.Address == null ? (int?)null : charge.SkipJob.SkipOrder.Address.VATCodeId;
                // The product comes from the linked order charge, because the job charge is rated
                // by what was ordered.
                int? productVATCodeId = charge.SkipOrderCharge.Product == null ? (int?)null : charge.SkipOrderCharge.Product.VATCodeId;
                int? supplierVATCodeId = null;

                // The buy/sell flag is read from the order charge, not from the job charge.
                if (purchasingEnabled && charge.SkipOrderCharge.BuyOrSell == 'B' && charge.SkipJob.SkipOrder.Account != null && charge.SkipJob.SkipOrder.Account.Supplier != null)
                {
                    supplierVATCodeId = charge.SkipJob.SkipOrder.Account.Supplier.VatCodeId;
                }

                return VATCodeHelper.GetVATRate(customerVATCodeId, productVATCodeId, supplierVATCodeId, jobTaxPointDate, defaultVATRate, dc);
            }

            // A zero returned here for an incomplete chain looks the same to the caller as a real
            // zero rate.
            return 0M;
        }
    }
}
