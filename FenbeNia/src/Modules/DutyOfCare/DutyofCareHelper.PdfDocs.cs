/*
 * Builds the data behind duty of care PDF documents. CreatePDFDocs loads each requested DutyofCare
 * record, fills the header fields (invoice and service addresses, supplier, dates, references,
 * contact and account) and the product rows, then returns the items sorted by account code. The
 * record's RunType decides where the header comes from. Address-level records read everything from
 * the record's Address and gather products from every skip order or trade contract linked to it.
 * Other records read from their single SkipOrder or TradeContract. Trade product rows come from
 * SetContractItemProducts, with an optional period-wide list from
 * SetContractGroupedProductsForPeriod, and the two public query methods find the contracts
 * attached to a record or qualifying at an address.
 */
using Zalronia.DataBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace FenbeNia.Modules.DutyOfCare
{
    public partial class DutyofCareHelper
    {
        /// <summary>
        /// Builds one PDFDutyofcareItem per entry in ids, so duplicate ids give duplicate items.
        /// ModuleType is lower-cased before the switch, so "Skip" and "SKIP" both take the skip
        /// path. Any other module type leaves that item's header and products at their constructed
        /// values. The list that comes back is reordered by AccountCode rather than kept in the
        /// order of ids.
        /// </summary>
        public static List<PDFDutyofcareItem> CreatePDFDocs(List<int> ids, string ModuleType, ZalroniaDataContext dc)
        {
            List<PDFDutyofcareItem> retVal = new List<PDFDutyofcareItem>();
            // Read once before the loop. Any non-empty value of the docrunproductgroupnames
            // setting turns on the grouped product lists for every record in this call. An empty
            // or missing setting leaves GroupedProductsForPeriod untouched on every item.
            bool showGroupedContainersLumensCarousels = !string.IsNullOrEmpty(SettingsHelper.LoadSetting("docrunproductgroupnames", dc));

            foreach (int id in ids)
            {
                PDFDutyofcareItem outputItem = new PDFDutyofcareItem();

                // Each record is fetched by its own query, so a call with n ids makes n lookups
                // before any related addresses, orders or contracts are read.
                DutyofCare doc = dc.DutyofCares.FirstOrDefault(a => a.Id == id);

                // create header addresses and product lists
                if (doc.RunType == (int)Zalronia.Core.DutyOfCareType.Address)
                {
                    // On an address-level run the same Address fills both the invoice and the
                    // service blocks, so the two print the same lines. The one exception is the
                    // SIC description, which only the service block carries.
                    Address headeraddress = doc.Address;
                    if (headeraddress != null)
                    {
                        outputItem.Id = id;
                        outputItem.DocRef = doc.DOCRef;

                        outputItem.InvoiceAddress.Name = headeraddress.Name;
                        outputItem.InvoiceAddress.Address1 = headeraddress.Line1;
                        outputItem.InvoiceAddress.Address2 = headeraddress.Line2;
                        outputItem.InvoiceAddress.Address3 = headeraddress.Line3;
                        outputItem.InvoiceAddress.Address4 = headeraddress.Town;
                        outputItem.InvoiceAddress.Address5 = headeraddress.County;
                        outputItem.InvoiceAddress.Postcode = headeraddress.Postcode;
                        outputItem.InvoiceAddress.SicCode = headeraddress.SicCode != null ? headeraddress.SicCode.Code : "";
                        outputItem.InvoiceAddress.AddressType = headeraddress.AddressType != null ? headeraddress.AddressType.Description : "";

                        outputItem.ServiceAddress.Name = headeraddress.Name;
                        outputItem.ServiceAddress.Address1 = headeraddress.Line1;
                        outputItem.ServiceAddress.Address2 = headeraddress.Line2;
                        outputItem.ServiceAddress.Address3 = headeraddress.Line3;
                        outputItem.ServiceAddress.Address4 = headeraddress.Town;
                        outputItem.ServiceAddress.Address5 = headeraddress.County;
                        outputItem.ServiceAddress.Postcode = headeraddress.Postcode;
                        outputItem.ServiceAddress.SicCode = headeraddress.SicCode != null ? headeraddress.SicCode.Code : "";
                        outputItem.ServiceAddress.SicCodeDescription = headeraddress.SicCode != null ? headeraddress.SicCode.Description : "";
                        outputItem.ServiceAddress.AddressType = headeraddress.AddressType != null ? headeraddress.AddressType.Description : "";

                        // A missing creation date becomes DateTime.MinValue, while missing period
                        // bounds become the current time. A record with neither bound therefore
                        // gets a zero-length period ending now. ToDate later bounds the grouped
                        // products, and FromDate filters the contract rows.
                        outputItem.DateGenerated = doc.Created.HasValue ? doc.Created.Value : default(DateTime);
                        outputItem.FromDate = doc.DateFrom.HasValue ? doc.DateFrom.Value : DateTime.Now;
                        outputItem.ToDate = doc.DateTo.HasValue ? doc.DateTo.Value : DateTime.Now;

                        outputItem.AddressRef = headeraddress.ExternalReference1;
                        // Only the first linked trade contract is consulted, and its ContractNo
                        // fills both ContractRef and ContractNo. With no contracts, both are empty
                        // strings.
                        outputItem.ContractRef = headeraddress.TradeContracts != null && headeraddress.TradeContracts.FirstOrDefault() != null ? headeraddress.TradeContracts.FirstOrDefault().ContractNo : "";
                        outputItem.ContractNo = headeraddress.TradeContracts != null && headeraddress.TradeContracts.FirstOrDefault() != null ? headeraddress.TradeContracts.FirstOrDefault().ContractNo : "";
                        // Contact and account details also come from the first entry of each
                        // collection. An address with several accounts shows whichever account the
                        // collection yields first.
                        outputItem.ContactEmail = headeraddress.Contacts.FirstOrDefault() != null ? headeraddress.Contacts.FirstOrDefault().Email : "";
                        outputItem.AccountCode = headeraddress.Accounts.FirstOrDefault() != null ? headeraddress.Accounts.FirstOrDefault().AccountNo : "";
                        outputItem.AccountName = headeraddress.Accounts.FirstOrDefault() != null ? headeraddress.Accounts.FirstOrDefault().Name : "";

                        // On an address run, product rows are gathered from every skip order or
                        // trade contract tied to the record rather than from one source.
                        switch (ModuleType.ToLower())
                        {
                            case "skip":
                                List<SkipOrder> skipOrders = GetDOCSkipOrdersByDocId(doc.Id, dc);
                                foreach (SkipOrder skipOrder in skipOrders)
                                {
                                    if (showGroupedContainersLumensCarousels)
                                    {
                                        // This is reassigned for each skip order, so after the
                                        // loop it holds the list computed for the last order
                                        // returned.
                                        outputItem.GroupedProductsForPeriod = SetSkipOrderGroupedProductsForPeriod(skipOrder, outputItem.ToDate, dc);
                                    }
                                    // Products grows with AddRange across orders, so rows from
                                    // different orders are not merged with each other even when
                                    // their details match.
                                    outputItem.Products.AddRange(SetSkipItemProducts(skipOrder, dc));
                                }
                                break;
                            case "trade":
                                // Contracts here come from the record's DutyOfCareItems links
                                // rather than from the address's own contract list. No grouped
                                // product list is built on this trade path.
                                List<TradeContract> tradeContracts = DutyofCareHelper.GetDOCTradeContractsByDocId(id, dc);
                                foreach (TradeContract contract in tradeContracts)
                                {
                                    // Each contract's rows are filtered against the period start
                                    // before being appended.
                                    outputItem.Products.AddRange(SetContractItemProducts(contract, outputItem.FromDate, dc));
                                }
                                break;
                        }
                    }
                }
                // header contract
                else
                {
                    // Contract-level runs take the header from the one order or contract linked to
                    // the record. If that link is null, the item is still added to the result
                    // holding only its constructed values.
                    switch (ModuleType.ToLower())
                    {
                        case "skip":
                            SkipOrder orderitem = doc.SkipOrder;
                            if (orderitem != null)
                            {
                                outputItem.Id = id;
                                outputItem.DocRef = doc.DOCRef;
                                // The invoice block comes from the account's address and the
                                // service block from the order's own address. Each block is filled
                                // only when its address exists, and otherwise keeps its
                                // constructed contents.
                                if (orderitem.Account.Address != null)
                                {
                                    outputItem.InvoiceAddress.Name = orderitem.Account.Address.Name;
                                    outputItem.InvoiceAddress.Address1 = orderitem.Account.Address.Line1;
                                    outputItem.InvoiceAddress.Address2 = orderitem.Account.Address.Line2;
                                    outputItem.InvoiceAddress.Address3 = orderitem.Account.Address.Line3;
                                    outputItem.InvoiceAddress.Address4 = orderitem.Account.Address.Town;
                                    outputItem.InvoiceAddress.Address5 = orderitem.Account.Address.County;
                                    outputItem.InvoiceAddress.Postcode = orderitem.Account.Address.Postcode;
                                    outputItem.InvoiceAddress.SicCode = orderitem.Account.Address.SicCode != null ? orderitem.Account.Address.SicCode.Code : "";
                                    outputItem.InvoiceAddress.AddressType = orderitem.Account.Address.AddressType != null ? orderitem.Account.Address.AddressType.Description : "";
                                }

                                if (orderitem.Address != null)
                                {
                                    outputItem.ServiceAddress.Name = orderitem.Address.Name;
                                    outputItem.ServiceAddress.Address1 = orderitem.Address.Line1;
                                    outputItem.ServiceAddress.Address2 = orderitem.Address.Line2;
                                    outputItem.ServiceAddress.Address3 = orderitem.Address.Line3;
                                    outputItem.ServiceAddress.Address4 = orderitem.Address.Town;
                                    outputItem.ServiceAddress.Address5 = orderitem.Address.County;
                                    outputItem.ServiceAddress.Postcode = orderitem.Address.Postcode;
                                    outputItem.ServiceAddress.SicCode = orderitem.Address.SicCode != null ? orderitem.Address.SicCode.Code : "";
                                    outputItem.ServiceAddress.SicCodeDescription = orderitem.Address.SicCode != null ? orderitem.Address.SicCode.Description : "";
                                    outputItem.ServiceAddress.AddressType = orderitem.Address.AddressType != null ? orderitem.Address.AddressType.Description : "";
                                }

                                outputItem.DateGenerated = doc.Created.HasValue ? doc.Created.Value : default(DateTime);
                                outputItem.FromDate = doc.DateFrom.HasValue ? doc.DateFrom.Value : DateTime.Now;
                                outputItem.ToDate = doc.DateTo.HasValue ? doc.DateTo.Value : DateTime.Now;

                                // When the order has no address, AddressRef keeps the value the
                                // item already had. The order number serves as both ContractRef
                                // and ContractNo, and the contact details come from the order
                                // itself rather than from address contacts.
                                outputItem.AddressRef = orderitem.Address != null ? orderitem.Address.ExternalReference1 : outputItem.AddressRef;
                                outputItem.ContractRef = orderitem.OrderNo;
                                outputItem.ContractNo = orderitem.OrderNo;
                                outputItem.ContactName = orderitem.ContactName;
                                outputItem.ContactTel = orderitem.ContactTel;
                                outputItem.ContactEmail = orderitem.ContactEmail;
                                outputItem.AccountCode = orderitem.Account != null ? orderitem.Account.AccountNo : "";
                                outputItem.AccountName = orderitem.Account != null ? orderitem.Account.Name : "";

                                if (showGroupedContainersLumensCarousels)
                                {
                                    outputItem.GroupedProductsForPeriod = SetSkipOrderGroupedProductsForPeriod(doc.SkipOrder, outputItem.ToDate, dc);
                                }
                                // Products is replaced here, not appended to, so this path shows
                                // exactly the rows built from the one order.
                                outputItem.Products = SetSkipItemProducts(doc.SkipOrder, dc);
                            }
                            break;
                        case "trade":
                            TradeContract item = doc.TradeContract;
                            if (item != null)
                            {
                                outputItem.Id = id;
                                outputItem.DocRef = doc.DOCRef;
                                if (item.Account.Address != null)
                                {
                                    outputItem.InvoiceAddress.Name = item.Account.Address.Name;
                                    outputItem.InvoiceAddress.Address1 = item.Account.Address.Line1;
                                    outputItem.InvoiceAddress.Address2 = item.Account.Address.Line2;
                                    outputItem.InvoiceAddress.Address3 = item.Account.Address.Line3;
                                    outputItem.InvoiceAddress.Address4 = item.Account.Address.Town;
                                    outputItem.InvoiceAddress.Address5 = item.Account.Address.County;
                                    outputItem.InvoiceAddress.Postcode = item.Account.Address.Postcode;
                                    outputItem.InvoiceAddress.SicCode = item.Account.Address.SicCode != null ? item.Account.Address.SicCode.Code : "";
                                    outputItem.InvoiceAddress.AddressType = item.Account.Address.AddressType != null ? item.Account.Address.AddressType.Description : "";
                                }

                                if (item.Address != null)
                                {
                                    outputItem.ServiceAddress.Name = item.Address.Name;
                                    outputItem.ServiceAddress.Address1 = item.Address.Line1;
                                    outputItem.ServiceAddress.Address2 = item.Address.Line2;
                                    outputItem.ServiceAddress.Address3 = item.Address.Line3;
                                    outputItem.ServiceAddress.Address4 = item.Address.Town;
                                    outputItem.ServiceAddress.Address5 = item.Address.County;
                                    outputItem.ServiceAddress.Postcode = item.Address.Postcode;
                                    outputItem.ServiceAddress.SicCode = item.Address.SicCode != null ? item.Address.SicCode.Code : "";
                                    outputItem.ServiceAddress.SicCodeDescription = item.Address.SicCode != null ? item.Address.SicCode.Description : "";
                                    outputItem.ServiceAddress.AddressType = item.Address.AddressType != null ? item.Address.AddressType.Description : "";
                                }
                                // Only this path fills SupplierDetails: WML takes the supplier's
                                // Ref1 and WCL its WasteCarriersId. Skip and address runs leave
                                // the supplier block as constructed.
                                if (item.Supplier != null)
                                {
                                    outputItem.SupplierDetails.Name = item.Supplier.Name;
                                    outputItem.SupplierDetails.AddressLine1 = item.Supplier.Address1;
                                    outputItem.SupplierDetails.AddressLine2 = item.Supplier.Address2;
                                    outputItem.SupplierDetails.AddressLine3 = item.Supplier.Address3;
                                    outputItem.SupplierDetails.AddressTown = item.Supplier.Town;
                                    outputItem.SupplierDetails.AddressCounty = item.Supplier.County;
                                    outputItem.SupplierDetails.AddressPostcode = item.Supplier.Postcode;
                                    outputItem.SupplierDetails.WML = item.Supplier.Ref1;
                                    outputItem.SupplierDetails.WCL = item.Supplier.WasteCarriersId;
                                }

                                outputItem.DateGenerated = doc.Created.HasValue ? doc.Created.Value : default(DateTime);
                                outputItem.FromDate = doc.DateFrom.HasValue ? doc.DateFrom.Value : DateTime.Now;
                                outputItem.ToDate = doc.DateTo.HasValue ? doc.DateTo.Value : DateTime.Now;

                                outputItem.AddressRef = item.Address != null ? item.Address.ExternalReference1 : outputItem.AddressRef;
                                // Unlike the skip path, ContractRef holds the customer's order
                                // reference while ContractNo holds the contract number, so the two
                                // can differ.
                                outputItem.ContractRef = item.CustomerOrderRef;
                                outputItem.ContractNo = item.ContractNo;
                                outputItem.ContactName = item.Contact;
                                outputItem.ContactTel = item.Telephone;
                                outputItem.ContactEmail = item.Email;
                                outputItem.AccountCode = item.Account != null ? item.Account.AccountNo : "";
                                outputItem.AccountName = item.Account != null ? item.Account.Name : "";

                                if (showGroupedContainersLumensCarousels)
                                {
                                    outputItem.GroupedProductsForPeriod = SetContractGroupedProductsForPeriod(doc.TradeContract, outputItem.ToDate, dc);
                                }
                                // These rows are filtered by FromDate, while the optional grouped
                                // list above is bounded by ToDate.
                                outputItem.Products = SetContractItemProducts(doc.TradeContract, outputItem.FromDate, dc);
                            }
                            break;
                    }
                }
                // The item is added whether or not any branch filled it, so the output has one
                // entry per id.
                retVal.Add(outputItem);
            }
            // OrderBy is a stable sort, so items sharing an account code keep their input order. A
            // null AccountCode sorts ahead of every non-null code.
            return retVal.OrderBy(d => d.AccountCode).ToList();
        }

        /// <summary>
        /// Runs two queries: first the ids of the record's non-deleted DutyOfCareItems that point
        /// at a contract, then the non-deleted contracts whose Id is in that list. Because the
        /// second step filters TradeContracts, a contract linked twice comes back once. A record
        /// with no contract links yields an empty list.
        /// </summary>
        public static List<TradeContract> GetDOCTradeContractsByDocId(int docId, ZalroniaDataContext dc)
        {
            List<int?> tradeContractIds = dc.DutyOfCareItems
                .Where(s => s.DOCId == docId && s.Deleted == false && s.ContractId != null)
                .Select(s => s.ContractId)
                .ToList();
            return dc.TradeContracts.Where(s =>
                        s.Deleted == false
                        && tradeContractIds.Contains(s.Id)
                        ).ToList();
        }

        public static List<int> GetDOCTradeContractIdsForAddress(int? addressId, DateTime dateFrom, DateTime dateTo, ZalroniaDataContext dc)
        {
            // Returns the ids of contracts at addressId that are still running after dateFrom,
            // live, need duty of care and are not excluded from site-level runs. When
            // DutyOfCareDue is set it must fall before both the contract's end and dateTo, so a
            // contract due after the period is left out even if it runs longer. A null due date
            // passes both checks. A contract with no items, or whose every item is deleted or was
            // last rented before dateFrom, fails the item test.
            return dc.TradeContracts
                .Where(s =>
                            s.Deleted == false
                            // Address ID
                            && s.AddressId == addressId
                            // Contract is not finished yet compared to the start from
                            && s.EndDate > dateFrom
                            // Contract is live
                            && s.Live
                            && (s.DutyOfCareDue != null ? s.DutyOfCareDue < s.EndDate : true)
                            && (s.DutyOfCareDue != null ? s.DutyOfCareDue < dateTo : true)
                            // At least one active site on the contract
                            && s.TradeContractItems.Any(i =>
                                    (!i.Deleted) &&
                                    // Last visit is null or on or after datefrom
                                    (i.LastRentalDate.HasValue ? i.LastRentalDate >= Convert.ToDateTime(dateFrom) : true)
                                    )
                            && s.ExcludeFromSiteLevelDOC == false
                            && s.DutyOfCareRequired
                        ).Select(s => s.Id).ToList();
        }

        /// <summary>
        /// Builds period-wide rows for the group of the contract's first waste type. That waste
        /// type's product supplies a RepGroup, and rows are drawn from qualifying items on any
        /// contract at the same address whose waste type shares that RepGroup, not only from this
        /// contract.
        /// </summary>
        private static List<PDFDutyofcareItem.Product> SetContractGroupedProductsForPeriod(TradeContract tradeContract, DateTime? dateTo, ZalroniaDataContext dc)
        {
            // Item order in TradeContractItems decides which waste type sets the group. A contract
            // whose items span several groups reports only the group of the first non-deleted item
            // that has a waste type.
            TradeContractItem firstWasteTypeItem = tradeContract.TradeContractItems.FirstOrDefault(tci => !tci.Deleted && tci.WasteTypeId.HasValue);
            int? docWasteTypeGroupId = firstWasteTypeItem != null ? firstWasteTypeItem.WasteTypeId : null;
            if (docWasteTypeGroupId.HasValue)
            {
                Product docWasteTypeGroup = ProductHelper.GetProductFromId((int)docWasteTypeGroupId, dc);
                // Candidate items are loaded by one query on address, liveness, duty-of-care flag,
                // item exclusion and contract start on or before dateTo. The RepGroup and
                // code-exclusion tests then run over the loaded list, with a separate Products
                // query for each candidate's waste type. Candidates with no matching product are
                // dropped. A missing product or unit on an item passes its exclusion test.
                if (docWasteTypeGroup != null)
                {
                    // All live, not deleted, where there is a waste type set for the item, with the same address id and the start date is equal or before the due date
                    List<TradeContractItem> itemList = dc.TradeContractItems.Where(ci =>
                        ci.WasteTypeId.HasValue
                        && ci.TradeContract != null
                        && ci.TradeContract.AddressId == tradeContract.AddressId
                        && !ci.Deleted
                        && !ci.TradeContract.Deleted
                        && ci.TradeContract.DutyOfCareRequired
                        && ci.TradeContract.Live
                        && ci.ExcludeFromDOC == false
                        && ci.TradeContract.StartDate <= dateTo
                    ).ToList();

                    // keep only items that are the same group, the prod is not excluded and the unit is not excluded
                    List<TradeContractItem> dueItems = itemList.Select(ci =>
                        new
                        {
                            ci = ci,
                            wt = dc.Products.SingleOrDefault(p => p.Id == ci.WasteTypeId)
                        })
                        .Where(a =>
                            (a.wt != null && a.wt.RepGroup == docWasteTypeGroup.RepGroup)
                            && (a.ci.Product != null ? !excludeProds.Contains(a.ci.Product.Code) : true)
                            && (a.ci.UnitOfSale != null ? !excludeUnits.Contains(a.ci.UnitOfSale.Code) : true)
                        )
                        .Select(a => a.ci).ToList();

                    // Items equal on every key field merge into one row, and Quantity takes the
                    // key's QtyOfBins rather than a sum. Two matching items of 3 bins each give
                    // one row with Quantity "3", where SetContractItemProducts would give "6". EWC
                    // codes are trimmed before grouping, so a code stored with trailing spaces
                    // merges with the same code without them.
                    return dueItems
                        .GroupBy(ci => new
                        {
                            Product = ci.ProductId.HasValue ? ci.Product.Code : "",
                            EWCCode = ci.EWCCodeId.HasValue ? ci.EWCCode.Code.Trim() : "",
                            EWCDescription = ci.EWCCodeId.HasValue ? ci.EWCCode.Description : "",
                            WasteType = ProductHelper.GetProductCode(ci.WasteTypeId, dc),
                            WasteTypeDesc = ProductHelper.GetProductDescriptionFromId(ci.WasteTypeId, dc),
                            IsContainer = ci.ProductId.HasValue ? ci.Product.Container : false,
                            QtyOfBins = ci.QtyOfBins,
                            Qty = ci.Qty,
                            Frequency = ci.Frequency,
                            OverridePricePerUnitFrequency = ci.OverridePricePerUnitFrequency,
                            EstimatedWeight = ci.ExternalReference,
                        })
                        .Select(g => new PDFDutyofcareItem.Product
                        {
                            Name = g.Key.Product,
                            Quantity = g.Key.QtyOfBins.ToString(),
                            VisitsPerFrequency = g.Key.Qty.ToString(),
                            EWCCode = g.Key.EWCCode,
                            EWCDescription = g.Key.EWCDescription,
                            WasteType = g.Key.WasteType,
                            WasteTypeDescription = g.Key.WasteTypeDesc,
                            IsContainer = g.Key.IsContainer,
                            FrequencyString = ChangeFrequencyToString(g.Key.Frequency, g.Key.OverridePricePerUnitFrequency.ToString()),
                            Frequency = ChangeFrequency(g.Key.Frequency, g.Key.OverridePricePerUnitFrequency.ToString()),
                            EstimatedWeight = g.Key.EstimatedWeight,
                        })
                        .ToList();
                }
            }

            // Reached when no non-deleted item has a waste type or that waste type's product is
            // not found. Callers get an empty list rather than null.
            return new List<PDFDutyofcareItem.Product>();
        }

        /// <summary>
        /// Turns one contract's items into product rows. An item is kept when it is neither deleted
        /// nor excluded from duty of care, and its product and unit codes are not in excludeProds
        /// or excludeUnits. A missing product or unit passes that test. Its LastRentalDate must be
        /// unset or on or after fromDate, so items last rented before the period are dropped.
        /// </summary>
        private static List<PDFDutyofcareItem.Product> SetContractItemProducts(TradeContract tradeContract, DateTime? fromDate, ZalroniaDataContext dc)
        {
            // Items matching on every key field merge into one row whose Quantity sums their
            // QtyOfBins. Since QtyOfBins is itself in the key, that sum is the bin count times the
            // number of merged items: two matching items of 3 bins give "6". The waste type code
            // and description are looked up through ProductHelper for each item while the keys are
            // built. FrequencyString and Frequency are both derived from the same frequency and
            // override pair.
            return tradeContract.TradeContractItems
                .Where(p =>
                        (!p.Deleted)
                        && (!p.ExcludeFromDOC)
                        && (p.Product != null ? !excludeProds.Contains(p.Product.Code) : true)
                        && (p.UnitOfSale != null ? !excludeUnits.Contains(p.UnitOfSale.Code) : true)
                        && (p.LastRentalDate.HasValue ? p.LastRentalDate >= fromDate : true)
                ).GroupBy(p => new
                {
                    Product = p.ProductId.HasValue ? p.Product.Code : "",
                    EWCCode = p.EWCCodeId.HasValue ? p.EWCCode.Code.Trim() : "",
                    EWCDescription = p.EWCCodeId.HasValue ? p.EWCCode.Description : "",
                    WasteType = ProductHelper.GetProductCode(p.WasteTypeId, dc),
                    WasteTypeDesc = ProductHelper.GetProductDescriptionFromId(p.WasteTypeId, dc),
                    IsContainer = p.ProductId.HasValue ? p.Product.Container : false,
                    QtyOfBins = p.QtyOfBins,
                    Qty = p.Qty,
                    Frequency = p.Frequency,
                    OverridePricePerUnitFrequency = p.OverridePricePerUnitFrequency,
                    EstimatedWeight = p.ExternalReference,
                })
                .Select(g => new PDFDutyofcareItem.Product
                {
                    Name = g.Key.Product,
                    Quantity = g.Sum(a => a.QtyOfBins).ToString(),
                    VisitsPerFrequency = g.Key.Qty.ToString(),
                    EWCCode = g.Key.EWCCode,
                    EWCDescription = g.Key.EWCDescription,
                    WasteType = g.Key.WasteType,
                    WasteTypeDescription = g.Key.WasteTypeDesc,
                    IsContainer = g.Key.IsContainer,
                    FrequencyString = ChangeFrequencyToString(g.Key.Frequency, g.Key.OverridePricePerUnitFrequency.ToString()),
                    Frequency = ChangeFrequency(g.Key.Frequency, g.Key.OverridePricePerUnitFrequency.ToString()),
                    EstimatedWeight = g.Key.EstimatedWeight,
                })
                .ToList();
        }

}
}
