/*
 * Builds one transaction item per hazardous waste job line linked to a skip job, copying product,
 * outlet, licence, location, area, zone, weight, treatment, disposal, price and tax data onto it,
 * and adding each item's total to the transaction's running total. In update mode an existing
 * undeleted item with the same product, unit code and item type is reused instead of a new one
 * being added. Invoiced items are rebuilt only when the agency setting is on; otherwise only a few
 * weight and group fields may be patched on cash sales. CreateHazTransactionItems itself never
 * calls SubmitChanges, so its changes persist only when the caller saves the context.
 * UpdateHazTransactionItems separately switches off invoice creation for the items of a skip
 * ticket's transactions and saves them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia.Models;
using ZalroniaStoreDatabase;
using DT = System.DateTime;
using Zalronia.Core.Transaction;
using FenbeNia.Modules.Skips;
using FenbeNia.Lookups;
using FenbeNia.Modules.Haz;
using FenbeNia.Models.Modules.Haz;

namespace FenbeNia.Transactions
{
    public class TransactionHazHelper : TransactionBase
    {
        #region Skips
        /// <summary>
        /// jobId null is read as 0; _skipTicket and its SkipOrder are dereferenced without checks,
        /// so both must be present, while company may be null.
        /// </summary>
        internal static void CreateHazTransactionItems(bool updateMode, Transaction transNew, long? jobId, EventType type, SingleChargeType schType, TransactionHelper.TransactionParamaters paramaters, string user, Company company, SkipJob _skipTicket, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            //**************************************************************
            // Create one transaction item for the skips
            //
            //get list of hazardous waste job details by skip job id
            List<JobLevelWasteStreamVM> jobList = HazWasteJobsLevelWasteStreamHelper.GetAllHazJobDetailsBySkipJobId(jobId.GetValueOrDefault(), 0, user, dc);
            // Each job line is handled on its own and yields at most one transaction item.
            foreach (var hazItem in jobList)
            {
                TransactionItem trItem = null;
                bool isNewRecord = true;
                bool invoice = false; ;

                if (updateMode)
                {
                    // Match key is product id, unit code, the CanHaveInvoicedDocuments item type
                    // and not deleted; if two job lines share product and unit, both rewrite the
                    // same first match.
                    trItem = transNew.TransactionItems.FirstOrDefault(a => a.ProductId == hazItem.ProductId &&
                            a.UnitOfSaleCode == hazItem.UnitCode &&
                            a.EventItemTypeId == (int)EventItemType.CanHaveInvoicedDocuments && a.Deleted == false);

                    if (trItem != null)
                    {
                        isNewRecord = false;

                        //is invoiced
                        invoice = trItem.Invoice != null;

                        // Only uninvoiced matches get a modification stamp here.
                        if (!invoice)
                        {
                            trItem.LastModified = DT.Now;
                            trItem.LastModifiedBy = user;
                        }

                    }
                }

                // New and uninvoiced items are always rebuilt; an invoiced item is rebuilt only
                // when the "agencyenabled" setting reads true, with false passed as the fallback,
                // and that setting is loaded again for every job line.
                if (!invoice || SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("agencyenabled", dc), false))
                {
                    if (trItem == null)
                    {
                        // These fields are set only at creation, so a reused item keeps its
                        // original creator, TBC flag and self-bill flag.
                        trItem = new TransactionItem()
                        {
                            TransactionId = transNew.Id,                            
                            Created = DT.Now,
                            CreatedBy = user,
                            EventItemTypeId = (int)EventItemType.CanHaveInvoicedDocuments,
                            TBC = _skipTicket.SkipOrder.TTBC,
                            CreateInvoiceSelfBill = transNew.HaulierSelfBilled,
                        };
                    }

                    //take from job report
                    trItem.Quantity = hazItem.Qty ?? 1;
                    // Invoice creation needs TBC false plus the account's CreateInvoices flag, or
                    // no account at all: TBC false with no account gives true.
                    trItem.CreateInvoice = trItem.TBC == false && (_skipTicket.SkipOrder.Account != null
                                            ? _skipTicket.SkipOrder.Account.CreateInvoices : true);

                    if (company != null)
                    {
                        trItem.CompanyId = company.Id;
                        trItem.CompanyCode = company.CompanyCode;
                    }

                    // The unit of sale comes from the skip ticket's job type, not from the haz
                    // line, and it gates both the override below and the unit code copy further
                    // down.
                    var unifOfSale = SkipJobHelper.GetUnitOfSaleViaJobType(_skipTicket.Type, dc);

                    if (_skipTicket.SkipOrder.Account != null && unifOfSale != null)
                    {
                        // The override is set to true only when unit of sale, product and account
                        // all have it; it is never reset to false here, so a reused item keeps any
                        // earlier true.
                        if (unifOfSale.InvoiceIncludeOverride && _skipTicket.SkipOrder.Product.InvoiceIncludeOverride && _skipTicket.SkipOrder.Account.InvoiceIncludeOverride)
                        {
                            trItem.InvoiceIncludeOverride = true;
                        }
                    }

                    trItem.ProductCode = hazItem.ProductCode;
                    trItem.ProductDescription = hazItem.ProductDescription;
                    trItem.ProductCapacity = hazItem.ProductInfo?.ProductCapacity;
                    trItem.ProductId = hazItem.ProductId;
                    trItem.SingleInvoiceType = hazItem.ProductInfo != null ? hazItem.ProductInfo.SingleInvoiceType : false;
                    trItem.ProductGroupCode = (hazItem.ProductInfo != null && hazItem.ProductInfo.ProductType != null) ? hazItem.ProductInfo.ProductType.Code : "";
                    trItem.ProductGroupDesc = (hazItem.ProductInfo != null && hazItem.ProductInfo.ProductType != null) ? hazItem.ProductInfo.ProductType.Description : "";
                    trItem.ProductGroupId = (hazItem.ProductInfo != null && hazItem.ProductInfo.ProductType != null) ? hazItem.ProductInfo.ProductType.Id : ((int?)null);

                    // A null or empty analysis value on the haz line falls back to the skip
                    // ticket's value.
                    trItem.Analysis1 = (hazItem.Analysis1 != null && hazItem.Analysis1 != "") ? hazItem.Analysis1 : _skipTicket.Analysis1;
                    trItem.Analysis2 = (hazItem.Analysis2 != null && hazItem.Analysis2 != "") ? hazItem.Analysis2 : _skipTicket.Analysis2;
                    trItem.Analysis3 = (hazItem.Analysis3 != null && hazItem.Analysis3 != "") ? hazItem.Analysis3 : _skipTicket.Analysis3;
                    trItem.SkipCollectedNo = _skipTicket.SkipCollectedNo;
                    trItem.SkipDeliveredNo = _skipTicket.SkipDeliveredNo;

                    //haz template 
                    trItem.OutletId = hazItem.OutletId;
                    trItem.OutletCode = hazItem.OutletCode;
                    trItem.Outlet = hazItem.OutletDesc;

                    //Get the license for material or skip from 
                    var license = Lookups.LicenceHelper.FindLicense(transNew.EventTimestamp, _skipTicket.TippOutletId, trItem.ProductId, dc);

                    // The licence is chosen by transaction event time, the skip ticket's tipping
                    // outlet and the product; when none is found, the licence fields keep whatever
                    // they held before.
                    if (license != null)
                    {
                        trItem.LicenseId = license.Id;
                        trItem.LicenseNo = license.PermitNo;
                        trItem.LicenseDescription = license.Description;
                        trItem.LicenseIssuedBy = license.IssuedBy;
                        trItem.LicenseIssuedDate = license.IssuedDate;
                        trItem.LicenseValidFrom = license.ValidFrom;
                        trItem.LicenseValidTo = license.ValidTo;
                    }

                    // Null OutletInfo clears all six location and activity fields.
                    trItem.LocationId = hazItem.OutletInfo?.LocationId;
                    trItem.LocationCode = hazItem.OutletInfo?.LocationCode;
                    trItem.LocationDescription = hazItem.OutletInfo?.LocationDescription;
                    trItem.ActivityId = hazItem.OutletInfo?.ActivityId;
                    trItem.ActivityCode = hazItem.OutletInfo?.ActivityCode;
                    trItem.ActivityDescription = hazItem.OutletInfo?.ActivityDescription;

                    // Without a unit of sale for the job type, a new item gets no unit codes and a
                    // reused item keeps its old ones.
                    if (unifOfSale != null)
                    {
                        trItem.UnitOfSaleCode = hazItem.UnitCode;
                        trItem.UnitOfSaleDescription = hazItem.UnitDesc;
                    }

                    trItem.AreaId = _skipTicket.SkipOrder.AreaId;
                    // The AreaCode and Zone navigations are read only when the matching id is set,
                    // and an empty string is stored otherwise.
                    trItem.AreaCode = _skipTicket.SkipOrder.AreaId != null ? _skipTicket.SkipOrder.AreaCode.Code : "";
                    trItem.AreaDescription = _skipTicket.SkipOrder.AreaId != null ? _skipTicket.SkipOrder.AreaCode.Description : "";

                    trItem.ZoneId = _skipTicket.SkipOrder.ZoneId;
                    trItem.ZoneCode = _skipTicket.SkipOrder.ZoneId != null ? _skipTicket.SkipOrder.Zone.Code : "";
                    trItem.ZoneDescription = _skipTicket.SkipOrder.ZoneId != null ? _skipTicket.SkipOrder.Zone.Description : "";

                    trItem.Tareweight = hazItem.TareWeight;      // Tareweight;
                    trItem.Grossweight = hazItem.GrossWeight;    // Grossweight;
                    trItem.Netweight = hazItem.NetWeight;        // Netweight;

                    // Weights come straight from the haz line, and tonnes and volume are cleared.
                    trItem.Tonnes = null;
                    trItem.Volume = null;

                    trItem.TonnageOverTNS = _skipTicket.SurchargeAmountOver;
                    //Haz template 
                    trItem.TreatmentTypeCode = hazItem.TreatmentMethodCode;
                    trItem.TreatmentTypeDescription = hazItem.TreatmentMethodDes;
                    trItem.DisposalOutletId = hazItem.DisposalSiteId;
                    trItem.DisposalOutletCode = hazItem.DisposalSite;
                    trItem.DisposalOutletName = hazItem.DisposalSiteName;
                    trItem.EWCCode = hazItem.EWCCode;

                    // This method never sets CHUnitPrice, so CHBuyPrice is recomputed only for an
                    // item that already carries a unit price.
                    if (trItem.CHUnitPrice.HasValue && trItem.Quantity.HasValue)
                        trItem.CHBuyPrice = trItem.CHUnitPrice * trItem.Quantity;

                    trItem.ProductPrice = hazItem.ProductPrice;

                    trItem.HaulSellUnitPrice = hazItem.HaulageSell;

                    // Missing prices count as zero: product 40 and haulage 15 give a unit price of
                    // 55; haulage alone gives 15.
                    trItem.UnitPrice = (hazItem.ProductPrice ?? 0) + (hazItem.HaulageSell ?? 0);
                    trItem.TippNett = hazItem.NetWeight;
                    trItem.TaxCodeId = hazItem.TaxCodeId;
                    trItem.TaxCode = hazItem.TaxCode;
                    // Tax stays 0 and does not enter the tax-liable figure, which is quantity
                    // times tax rate: quantity 2 at rate 2.5 gives 5.
                    trItem.Tax = 0;
                    trItem.TaxLiable = 0;
                    bool taxInclusive = trItem.TaxInclusive.HasValue ? (bool)trItem.TaxInclusive : false;
                    if (hazItem.TaxCode != null)
                    {
                        // The rounding setting is optional; when present, for example 2, a liable
                        // figure of 1.005 becomes 1.01 because midpoints round away from zero.
                        int? taxDecRounding = SettingsHelper.LoadSetting("materialtaxdecimalrounding", dc).ToNullInt32();
                        // The tax rate is looked up for the transaction's event time, or the
                        // current time when the transaction has none.
                        trItem.TaxRate = FinanceHelper.GetTaxRate(null, hazItem.TaxCode, transNew.EventTimestamp.HasValue ? transNew.EventTimestamp.Value : DT.Now, hazItem.OutletId, dc);
                        if (trItem.TaxRate.HasValue)
                        {
                            trItem.TaxLiable = trItem.Quantity * trItem.TaxRate;
                            if (taxDecRounding.HasValue && trItem.TaxLiable.HasValue)
                            {
                                trItem.TaxLiable = Math.Round(trItem.TaxLiable.Value, taxDecRounding.Value, MidpointRounding.AwayFromZero);
                            }
                        }
                    }
                    // Quantity defaults to 1 and UnitPrice is always set above, so with Tax at 0
                    // the total is quantity times unit price: 2 × 55 = 110.
                    if (trItem.UnitPrice != null)
                        trItem.TotalPrice = ((trItem.Quantity * trItem.UnitPrice) + (trItem.Tax ?? 0));
                    else
                        trItem.TotalPrice = (trItem.Tax ?? 0);
                    // The item total is added to whatever the transaction total already holds,
                    // with null read as 0; a reused item's earlier total is not subtracted first.
                    transNew.TotalPrice = trItem.TotalPrice + (transNew.TotalPrice ?? 0);


                    // calc vat for the unit could be skip or material (these are dependant)
                    trItem.VatCode = !String.IsNullOrEmpty(hazItem.VATCode) ? hazItem.VATCode : Skip_VATHelper.GetVATCode_ForSkipJob(_skipTicket, dc);

                    //  GET the vat rate like we do for product pricing from the lookup
                    trItem.VatRate = FinanceHelper.GetVatRate(null, trItem.VatCode, transNew.EventTimestamp.HasValue ? transNew.EventTimestamp.Value.Date : DT.Now.Date, dc);
                    // Stays null when the haz line has no product price.
                    trItem.TotalProductPrice = trItem.ProductPrice * trItem.Quantity;
                    trItem.CertificateOfDestructionReqd = _skipTicket.SkipOrder.CertificateOfDestructionRequired;

                    // Reused items are already in the collection, so only newly built ones are
                    // added.
                    if (!updateMode || isNewRecord)
                    {
                        transNew.TransactionItems.Add(trItem);
                    }
                }
                else
                {
                    // Reached only for an invoiced match with the agency setting off: cash-sale
                    // items with an invoice id get their weights refreshed only when their net
                    // weight is missing or 0 and the ticket's tip weight is non-zero.
                    if (trItem != null && transNew.CashSale.GetValueOrDefault() && trItem.InvoiceId != null)
                    {
                        if ((trItem.Netweight == null || trItem.Netweight == 0) && (_skipTicket.TippWeight != null && _skipTicket.TippWeight != 0))
                        {
                            trItem.Tareweight = hazItem.TareWeight;      // Tareweight;
                            trItem.Grossweight = hazItem.GrossWeight;    // Grossweight;
                            trItem.Netweight = hazItem.NetWeight;        // Netweight;
                        }

                        //haz template
                        if (_skipTicket.Product != null)
                        {
                            // Group fields are refreshed here only when the skip ticket has a
                            // product.
                            trItem.ProductGroupCode = (hazItem.ProductInfo != null && hazItem.ProductInfo.ProductType != null) ? hazItem.ProductInfo.ProductType.Code : "";
                            trItem.ProductGroupDesc = (hazItem.ProductInfo != null && hazItem.ProductInfo.ProductType != null) ? hazItem.ProductInfo.ProductType.Description : "";
                            trItem.ProductGroupId = (hazItem.ProductInfo != null && hazItem.ProductInfo.ProductType != null) ? hazItem.ProductInfo.ProductType.Id : ((int?)null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// id is matched against the transaction's SkipTicketId; every undeleted item found stops
        /// creating invoices, and an empty result does nothing.
        /// </summary>
        internal static void UpdateHazTransactionItems(long id, string user, ZalroniaDataContext dc)
        {
            var items = dc.TransactionItems.Where(ti => ti.Deleted == false && ti.Transaction.SkipTicketId == id).ToList();
            if (items != null)
            {
                foreach (var i in items)
                {
                    i.LastModifiedBy = user;
                    i.LastModified = DT.Now;
                    i.CreateInvoice = false;
                    // Saving runs inside the loop, so each item is written as it is processed
                    // rather than once for the whole batch.
                    dc.SubmitChanges();
                }
            }

        }

        #endregion

    }
}
