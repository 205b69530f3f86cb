/*
 * Turns a record-type name plus search parameters into a flat list of Record rows for a pick list.
 * Get switches on the type name, runs the matching base query against the data context, and copies
 * a few display fields from each entity into the shared Record shape, mostly followed by a sort on
 * one of those text fields. Every row's Selected flag takes the caller's overrideSelected value.
 * Invoices are built in an in-memory loop that may run an extra contract-item query per row. A
 * type name with no matching case yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalronia.DataBase;
using Zalronia.Core;
using Zalronia.Core.Modules.Skip;
using Zalronia.Core.Modules.Material;
using Zalronia.Core.Transaction;
using System.Linq.Expressions;
using Zalronia.Core.Modules.RMC;
using FenbeNia.Transactions;

namespace FenbeNia
{
    public partial class MoveRecordsHelper
    {
        /// <summary>
        /// Every branch returns a list, so callers never get null back. The type string decides
        /// which base query runs and which Record fields get filled; fields a case does not set
        /// keep their default.
        /// </summary>
        public static List<Record> Get(SearchParams param, string type, ZalroniaDataContext dc, bool overrideSelected = false)
        {
            // C# string switches compare exactly and are case-sensitive, so "accounts" would fall
            // through to the default case.
            switch (type)
            {
                // Identifier is text, so sorting is by the account number's characters rather than
                // its numeric value.
                case "Accounts":
                    return AccountsBaseQuery(param, dc).Select(x => new Record
                    {
                        Id = x.Id,
                        Identifier = x.AccountNo,
                        AccountName = x.Name,
                        Deleted = x.Deleted,
                        Selected = overrideSelected
                    }).OrderBy(x => x.Identifier).ToList();
                // A quote with no number gets an empty Identifier, which sorts ahead of every
                // numbered quote. Numbers sort as text, so 10 comes before 9.
                case "Quotes":
                    return QuoteBaseQuery(param, dc).Select(x => new Record
                    {
                        Id = x.Id,
                        Type = x.QuoteType,
                        Identifier = x.QuoteNumber.HasValue ? x.QuoteNumber.ToString() : string.Empty,
                        AccountName = x.AccountName,
                        Contact = x.SiteContactName,
                        Status = x.QuoteStatus != null ? x.QuoteStatus.Code : string.Empty,
                        Deleted = x.Deleted,
                        Selected = overrideSelected
                    }).OrderBy(x => x.Identifier).ToList();
                // Skip, Material and RMC each have an OrderStatusType, and all three namespaces
                // are imported, so the status enum is fully qualified to pick the Skip one.
                // Enum.Parse accepts either a member name or a number in text form and gives back
                // the member name for display. Text matching neither throws.
                case "SkipOrders":
                    return SkipOrderBaseQuery(param, dc).Select(x => new Record
                    {
                        Id = x.Id,
                        Identifier = x.OrderNo,
                        Date = x.Date.HasValue ? x.Date.ToString() : string.Empty,
                        AccountName = x.Account != null ? x.Account.Name : string.Empty,
                        ProductDesc = x.Product != null ? x.Product.Description : string.Empty,
                        WasteTypeDesc = x.Product1 != null ? x.Product1.Description : string.Empty,
                        Status = Enum.Parse(typeof(Zalronia.Core.Modules.Skip.OrderStatusType), x.Status.ToString()).ToString(),
                        Deleted = x.Deleted,
                        Selected = overrideSelected
                    }).OrderBy(x => x.Identifier).ToList();
                // Only the first order item's product is shown. An order with no items gets null
                // in ProductDesc rather than an empty string, because FirstOrDefault on a string
                // sequence returns null.
                case "MaterialOrders":
                    return MaterialOrderBaseQuery(param, dc).Select(x => new Record
                    {
                        Id = x.Id,
                        Identifier = x.OrderNo.HasValue ? x.OrderNo.ToString() : string.Empty,
                        Date = x.Date.HasValue ? x.Date.ToString() : string.Empty,
                        AccountName = x.Account != null ? x.Account.Name : string.Empty,
                        ProductDesc = x.MaterialOrderItems.Select(moi => moi.Product != null ? moi.Product.Description : string.Empty).FirstOrDefault(),
                        Status = Enum.Parse(typeof(Zalronia.Core.Modules.Material.OrderStatusType), x.Status.ToString()).ToString(),
                        Deleted = x.Deleted,
                        Selected = overrideSelected
                    }).OrderBy(x => x.Identifier).ToList();
                // ProductDesc and WasteTypeDesc come from two separate FirstOrDefault calls over
                // the same item sequence. A contract with no items gets null in both.
                case "TradeContracts":
                    return TradeContractBaseQuery(param, dc).Select(x => new Record
                    {
                        Id = x.Id,
                        Identifier = x.ContractNo,
                        AccountName = x.Account != null ? x.Account.Name : string.Empty,
                        ProductDesc = x.TradeContractItems.Select(tci => tci.Product != null ? tci.Product.Description : string.Empty).FirstOrDefault(),
                        WasteTypeDesc = x.TradeContractItems.Select(tci => tci.Product1 != null ? tci.Product1.Description : string.Empty).FirstOrDefault(),
                        Deleted = x.Deleted,
                        Selected = overrideSelected
                    }).OrderBy(x => x.Identifier).ToList();
                // The stored EventTypeId is cast to EventType so the report helper can produce the
                // display text for the transaction type.
                case "Transactions":
                    return TransactionBaseQuery(param, dc).Select(t => new Record
                    {
                        Id = t.Id,
                        Identifier = t.TicketNo,
                        Date = t.EventTimestamp.HasValue ? t.EventTimestamp.ToString() : string.Empty,
                        Type = TransactionReportHelper.GetTextTransactionType((EventType)t.EventTypeId),
                        AccountName = t.AccountName,
                        ProductDesc = t.TransactionItems.Select(ti => ti.ProductDescription).FirstOrDefault(),
                        WasteTypeDesc = t.TransactionItems.Select(ti => ti.WasteTypeDescription).FirstOrDefault(),
                        Deleted = t.Deleted,
                        Selected = overrideSelected
                    }).OrderBy(x => x.Identifier).ToList();
                // Unlike the other cases, invoices are built row by row after the query has been
                // materialised. This allows the per-row branching on how each invoice item is
                // linked.
                case "Invoices":
                    var records = new List<Record>();

                    // Items are sorted by their invoice's DocumentId before projection, so all
                    // lines of one invoice sit together.
                    var toInvoice = InvoiceItemBaseQuery(param, dc).OrderBy(x => x.Invoice.DocumentId).ToList();
                    foreach (var ii in toInvoice)
                    {
                        var r = new Record();
                        r.Id = ii.Id;
                        // Identifier is the parent invoice's document id. Several rows can
                        // therefore share an Identifier, while Id stays the invoice item's own
                        // key.
                        r.Identifier = ii.Invoice.DocumentId.HasValue ? ii.Invoice.DocumentId.ToString() : string.Empty;
                        // If the invoice date is null, Convert.ToString returns an empty string
                        // rather than throwing.
                        r.Date = Convert.ToString(ii.Invoice.InvoiceDate);
                        r.ProductDesc = ii.ProductDescription;
                        r.WasteTypeDesc = ii.WasteType;
                        // A line counts as deleted when either the line itself or its whole
                        // invoice is deleted.
                        r.Deleted = ii.Deleted || ii.Invoice.Deleted;
                        r.Selected = overrideSelected;

                        // A transaction link takes priority. The contract lookup below only runs
                        // for lines with no transaction item.
                        if (ii.TransactionItem != null)
                        {
                            // A transaction item without a transaction leaves Identifier2 empty
                            // instead of failing.
                            r.Identifier2 = (ii.TransactionItem != null && ii.TransactionItem.Transaction != null) ? ii.TransactionItem.Transaction.TicketNo : string.Empty;
                            // The null-conditional passes a null event type id through to the
                            // helper when the transaction is missing.
                            r.Type = TransactionReportHelper.GetTextTransactionType(ii.TransactionItem.Transaction?.EventTypeId);
                        }
                        else if (ii.ContractItemId.HasValue)
                        {
                            // Each contract-linked line runs its own query against
                            // TradeContractItems, so a large invoice list costs one extra lookup
                            // per such line.
                            var contractItem = dc.TradeContractItems.FirstOrDefault(x => x.Id == ii.ContractItemId);
                            // When no contract item matches, Identifier2 and Type are left unset
                            // on the record.
                            if (contractItem != null)
                            {
                                r.Identifier2 = contractItem.TradeContract != null ? contractItem.TradeContract.ContractNo : string.Empty;
                                r.Type = "Contracted";
                            }
                        }
                        // Every invoice item is added, including lines with neither a transaction
                        // nor a contract link.
                        records.Add(r);
                    }

                    return records;
                // Identifier holds the cash price and Identifier2 the account price, as text. No
                // sort is applied, so rows keep the base query's order. The waste-type description
                // is looked up by id through ProductHelper with the same data context.
                case "Prices":
                    return PriceBaseQuery(param, dc).Select(p => new Record
                    {
                        Id = p.Id,
                        Identifier = p.PriceCash.HasValue ? p.PriceCash.ToString() : string.Empty,
                        Identifier2 = p.PriceAccount.HasValue ? p.PriceAccount.ToString() : string.Empty,
                        AccountName = p.Account != null ? p.Account.Name : string.Empty,
                        ProductDesc = p.Product != null ? p.Product.Description : string.Empty,
                        WasteTypeDesc = ProductHelper.GetProductDescriptionFromId(p.WasteTypeId, dc),
                        Deleted = p.Deleted,
                        Selected = overrideSelected
                    }).ToList();
                // Identifier is the numeric Id turned into text, so the sort is textual: template
                // 12 comes before template 3.
                case "WeighbridgeTemplates":
                    return WeighbridgeTemplateBaseQuery(param, dc).Select(wt => new Record
                    {
                        Id = wt.Id,
                        Identifier = wt.Id.ToString(),
                        Identifier2 = wt.Name,
                        Vehicle = wt.Vehicle,
                        AccountName = wt.Account != null ? wt.Account.Name : string.Empty,
                        ProductDesc = wt.WeighbridgeTemplateItems.Select(ti => ti.Product != null ? ti.Product.Description : string.Empty).FirstOrDefault(),
                        Deleted = wt.Deleted,
                        Selected = overrideSelected
                    }).OrderBy(x => x.Identifier).ToList();
                // Status goes through the same name-or-number Enum.Parse path as the order cases,
                // but uses JobStatusType.
                case "WeighbridgeJobs":
                    return WeighbridgeJobBaseQuery(param, dc).Select(wj => new Record
                    {
                        Id = wj.Id,
                        Identifier = wj.TicketNo != null ? wj.TicketNo.ToString() : string.Empty,
                        Vehicle = wj.Vehicle != null ? wj.Vehicle.Registration : string.Empty,
                        AccountName = wj.Account != null ? wj.Account.Name : string.Empty,
                        ProductDesc = wj.WeighbridgeJobItems.Select(ti => ti.Product != null ? ti.Product.Description : string.Empty).FirstOrDefault(),
                        Status = Enum.Parse(typeof(JobStatusType), wj.Status.ToString()).ToString(),
                        Deleted = wj.Deleted,
                        Selected = overrideSelected
                    }).OrderBy(x => x.Identifier).ToList();
                // The contact's first name sits in Contact and the surname in Identifier. The list
                // is ordered by first name, not surname.
                case "Contacts":
                    return ContactJobBaseQuery(param, dc).Select(c => new Record
                    {
                        Id = c.Id,
                        Contact = c.FirstName,
                        Identifier = c.Surname,
                        Identifier2 = c.Email,
                        Deleted = c.Deleted,
                        Selected = overrideSelected
                    }).OrderBy(x => x.Contact).ToList();
                // Identifier is the batch number as text, with the order number kept alongside it
                // in Identifier2.
                case "Batches":
                    return BatchBaseQuery(param, dc).Select(b => new Record
                    {
                        Id = b.Id,
                        Identifier = b.BatchNo.HasValue ? b.BatchNo.ToString() : string.Empty,
                        Identifier2 = b.OrderNo,
                        Date = b.TicketDate.HasValue ? b.TicketDate.ToString() : string.Empty,
                        Deleted = b.Deleted,
                        Selected = overrideSelected
                    }).OrderBy(x => x.Identifier).ToList();
                // Rows are identified only by the vehicle registration, and an owner with no
                // vehicle gets an empty Identifier.
                case "VehicleOwners":
                    return VehicleOwnerBaseQuery(param, dc).Select(vo => new Record
                    {
                        Id = vo.Id,
                        Identifier = vo.Vehicle != null ? vo.Vehicle.Registration : string.Empty,
                        Deleted = vo.Deleted,
                        Selected = overrideSelected
                    }).OrderBy(x => x.Identifier).ToList();
                // Rows are identified by the linked portal user's username, or an empty string
                // when there is no user.
                case "WebPortalUserAccounts":
                    return WebPortalUserAccountBaseQuery(param, dc).Select(pu => new Record
                    {
                        Id = pu.Id,
                        Identifier = pu.WebPortalUser != null ? pu.WebPortalUser.Username : string.Empty,
                        Deleted = pu.Deleted,
                        Selected = overrideSelected
                    }).OrderBy(x => x.Identifier).ToList();
                // The space after the colon is part of the custom format, so each formatted date
                // begins with a space. A null From or To formats as an empty string. The list is
                // not sorted.
                case "Suspensions":
                    return SuspensionBaseQuery(param, dc).Select(s => new Record
                    {
                        Id = s.Id,
                        Type = s.Reason,
                        Identifier = string.Format("{0: dd/MM/yyyy}", s.From),
                        Identifier2 = string.Format("{0: dd/MM/yyyy}", s.To),
                        Deleted = s.Deleted,
                        Selected = overrideSelected
                    }).ToList();
                // Status uses the RMC module's OrderStatusType, qualified for the same reason as
                // the skip and material cases.
                case "RMCOrders":
                    return RMCOrderBaseQuery(param, dc).Select(x => new Record
                    {
                        Id = x.Id,
                        Identifier = x.OrderNo.HasValue ? x.OrderNo.ToString() : string.Empty,
                        AccountName = x.Account != null ? x.Account.Name : string.Empty,
                        ProductDesc = x.RMCOrderItems.Select(roi => roi.Product != null ? roi.Product.Description : string.Empty).FirstOrDefault(),
                        Status = Enum.Parse(typeof(Zalronia.Core.Modules.RMC.OrderStatusType), x.Status.ToString()).ToString(),
                        Deleted = x.Deleted,
                        Selected = overrideSelected
                    }).OrderBy(x => x.Identifier).ToList();
                // Date prefers the round's scheduled date and falls back to its plain date. A
                // collection with no round gets null instead of an empty string. Sorting is on the
                // date's text form, which is not necessarily time order.
                case "Collections":
                    return CollectionBaseQuery(param, dc).Select(x => new Record
                    {
                        Id = x.Id,
                        Identifier = x.Round != null ? x.Round.Description : string.Empty,
                        Date = x.Round != null ? (x.Round.ScheduledDate ?? x.Round.Date).ToString() : null,
                        ProductDesc = x.Product != null ? x.Product.Description : string.Empty,
                        WasteTypeDesc = ProductHelper.GetProductDescriptionFromId(x.WasteTypeId, dc),
                        Status = Enum.Parse(typeof(JobStatusType), x.Status.ToString()).ToString(),
                        Deleted = x.Deleted,
                        Selected = overrideSelected
                    }).OrderBy(x => x.Date).ToList();
                // The component has two product links: Product fills Identifier and Product1 fills
                // ProductDesc. Identifier2 carries the unit of sale.
                case "ProductComponents":
                    return ProductComponentBaseQuery(param, dc).Select(x => new Record
                    {
                        Id = x.Id,
                        Identifier = x.Product != null ? x.Product.Description : string.Empty,
                        ProductDesc = x.Product1 != null ? x.Product1.Description : string.Empty,
                        Identifier2 = x.UnitOfSale != null ? x.UnitOfSale.Description : string.Empty,
                        Deleted = x.Deleted,
                        Selected = overrideSelected
                    }).OrderBy(x => x.Identifier).ToList();
                // Status shows the raw StatusId number rather than a description, and Identifier2
                // is set explicitly to an empty string.
                case "Cases":
                    return CaseBaseQuery(param, dc).Select(x => new Record
                    {
                        Id = x.Id,
                        Identifier = x.CaseCategory != null ? x.CaseCategory.Code : string.Empty,
                        Identifier2 = string.Empty,
                        Status = x.StatusId.HasValue ? x.StatusId.ToString() : string.Empty,
                        Deleted = x.Deleted,
                        Selected = overrideSelected
                    }).OrderBy(x => x.Identifier).ToList();
                // Identifier is the action type's description and Status the event status
                // description, each empty when the link is missing.
                case "Events":
                    return EventBaseQuery(param, dc).Select(x => new Record
                    {
                        Id = x.Id,
                        Identifier = x.EventActionType != null ? x.EventActionType.Description : string.Empty,
                        Date = x.ActionDate.HasValue ? x.ActionDate.ToString() : string.Empty,
                        Status = x.EventStatus != null ? x.EventStatus.Description : string.Empty,
                        Deleted = x.Deleted,
                        Selected = overrideSelected
                    }).OrderBy(x => x.Identifier).ToList();
                // Both identifiers come from the linked risk icon, its name and its description.
                // Date is the creation time as text.
                case "AddressRiskAssessments":
                    return AddressRiskAssessmentBaseQuery(param, dc).Select(x => new Record
                    {
                        Id = x.Id,
                        Identifier = x.RiskIcon != null ? x.RiskIcon.Name : string.Empty,
                        Identifier2 = x.RiskIcon != null ? x.RiskIcon.Description : string.Empty,
                        Date = x.Created.HasValue ? x.Created.ToString() : string.Empty,
                        Deleted = x.Deleted,
                        Selected = overrideSelected
                    }).OrderBy(x => x.Identifier).ToList();
                // The sort is on date text, descending: first by end date, then by start date.
                // Empty dates are the smallest strings, so phases without an end date fall to the
                // bottom.
                case "AddressProjectPhases":
                    return AddressProjectPhaseBaseQuery(param, dc).Select(x => new Record
                    {
                        Id = x.Id,
                        Identifier = x.ProjectPhase != null ? x.ProjectPhase.Code : string.Empty,
                        Identifier2 = x.ProjectPhase != null ? x.ProjectPhase.Description : string.Empty,
                        Date = x.FromDate.HasValue ? x.FromDate.ToString() : string.Empty,
                        Date2 = x.ToDate.HasValue ? x.ToDate.ToString() : string.Empty,
                        Deleted = x.Deleted,
                        Selected = overrideSelected
                    }).OrderByDescending(x => x.Date2).ThenByDescending(x => x.Date).ToList();
                // Mail entries are listed newest first by their creation date text. An entry with
                // no creation date sorts last.
                case "MailQues":
                    return MailQueBaseQuery(param, dc).Select(x => new Record
                    {
                        Id = x.Id,
                        Identifier = x.To,
                        Identifier2 = x.InvoiceDocId.HasValue ? x.InvoiceDocId.ToString() : string.Empty,
                        Date = x.Created.HasValue ? x.Created.ToString() : string.Empty,
                        Deleted = x.Deleted,
                        Selected = overrideSelected
                    }).OrderByDescending(x => x.Date).ToList();
                // WasteTypeDesc carries the product's code here, not a description. Rows are
                // ordered by company code, descending.
                case "AddressOutletProductCompanies":
                    return AddressOutletProductCompanyBaseQuery(param, dc).Select(x => new Record
                    {
                        Id = x.Id,
                        Identifier = x.Outlet != null ? x.Outlet.Code : string.Empty,
                        Identifier2 = x.Company != null ? x.Company.CompanyCode : string.Empty,
                        WasteTypeDesc = x.Product != null ? x.Product.Code : string.Empty,
                        Deleted = x.Deleted,
                        Selected = overrideSelected
                    }).OrderByDescending(x => x.Identifier2).ToList();
                // Rows pair an outlet code with a zone code and are ordered by zone code,
                // descending.
                case "AddressOutletZones":
                    return AddressOutletZoneBaseQuery(param, dc).Select(x => new Record
                    {
                        Id = x.Id,
                        Identifier = x.Outlet != null ? x.Outlet.Code : string.Empty,
                        Identifier2 = x.Zone != null ? x.Zone.Code : string.Empty,
                        Deleted = x.Deleted,
                        Selected = overrideSelected
                    }).OrderByDescending(x => x.Identifier2).ToList();
                // Only the report name is shown, and the list runs in descending name order.
                case "TransactionReportParams":
                    return TransactionReportParamBaseQuery(param, dc).Select(x => new Record
                    {
                        Id = x.Id,
                        Identifier = x.ReportName,
                        Deleted = x.Deleted,
                        Selected = overrideSelected
                    }).OrderByDescending(x => x.Identifier).ToList();
                // Both validity dates are kept as text, and rows are ordered by certificate
                // number, descending.
                case "TaxExemptionCertificates":
                    return TaxExcemptionCertificateBaseQuery(param, dc).Select(x => new Record
                    {
                        Id = x.Id,
                        Identifier = x.CertificateNumber,
                        Identifier2 = x.IssuedBy,
                        Date = x.ValidFrom.HasValue ? x.ValidFrom.ToString() : string.Empty,
                        Date2 = x.ValidTo.HasValue ? x.ValidTo.ToString() : string.Empty,
                        Deleted = x.Deleted,
                        Selected = overrideSelected
                    }).OrderByDescending(x => x.Identifier).ToList();
                // Any unrecognised or differently cased type name ends up here and returns an
                // empty list, without touching the data context.
                default:
                    return new List<Record>();
            }
        }
    }
}
