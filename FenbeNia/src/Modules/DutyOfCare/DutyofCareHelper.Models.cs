/*
 * Holds the data shapes and static helpers for duty-of-care documents: small result and detail
 * objects, display models for the PDF, email and list views, two static code lists, and helpers
 * that read from a ZalroniaDataContext. AddWhereForUserCompany narrows a DutyofCare query to one
 * company by rewriting the caller's query. GetCompanyCode resolves a company code for a single
 * document. ExportToCSV turns trade contracts into CSV rows. GetBasicDOCData fetches a short type,
 * number and date summary. The helpers share no state apart from the static arrays, and each
 * data-reading helper uses only the context the caller passes in.
 */
using CsvHelper;
using iTextSharp.text;
using iTextSharp.text.pdf;
using log4net;
using log4net.Repository.Hierarchy;
using Microsoft.Reporting.WebForms;
using Newtonsoft.Json;
using PagedList;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using Zalronia.DataBase;
using DataBase = Zalronia.DataBase;

namespace FenbeNia.Modules.DutyOfCare
{
    public partial class DutyofCareHelper 
    {
        /// <summary>
        /// Result of creating or extending a duty-of-care record; Id is nullable, so it can be
        /// returned before a record exists.
        /// </summary>
        public class DOCReturnObject
        {
            public int? Id { get; set; }
            public bool ExtendedDoc { get; set; }
            /// <summary>
            /// Backed by a field that starts as true, so a new instance reports a created document
            /// unless the setter is called with false.
            /// </summary>
            public bool CreatedDoc { get { return _createdDoc; } set { _createdDoc = value; } }
            public DateTime FromDate { get; set; }
            public DateTime ToDate { get; set; }
            public string AddressName { get; set; }            
            private bool _createdDoc = true;
        }

        /// <summary>
        /// Price, reference and period used when a document is created; Charge records whether the
        /// price is to be billed.
        /// </summary>
        public class DOCCreateDetails
        {
            public decimal Price { get; set; }
            public string RefNo { get; set; }
            public bool Charge { get; set; }
            public DateTime ToDate { get; set; }
            public DateTime FromDate { get; set; }
        }

        /// <summary>
        /// A value paired with a text description of its date, both kept as strings.
        /// </summary>
        public class ReturnObject
        {
            public string Value { get; set; }
            public string DateInfo { get; set; }
        }

        /// <summary>
        /// Static and publicly writable, so writing to an element changes the list for every caller
        /// in the process. Entries mix short codes and descriptive names with spaces, and several
        /// appear more than once; a membership test gives the same answer either way, but the array
        /// length is not the number of distinct codes.
        /// </summary>
        public static string[] excludeProds = new string[]
        {"DOC",
            "LFT","LFD","INVSURCH","NINVSURCH","SINVSURCH","RENT","PAPER", "SPAPER", "NPAPER", "ECC", "ECCF","ECCN", "ECCNF","ECCS","ECCSF","SCWRC",
            "LFT","LFD",
            "BX10","BX40","BX80","BX240","30L PEDAL","Lockable 240Ltr bin","60L SLIM JIM",
            "KTC",
            "WASTOIL",
            "BX40","BBGS","BX120","BX10","BX80","BX240","660ltr bin","10ltr caddy","80l ROLL","10ltr liner","40l ROLL","60L PEDAL","120l ROLL","240L ROLL",
            "Bin Wash",
            "8oz Hot Cup",
            "660ltr bin",
            "Lockable 240Ltr bin",
            "SJ LID",
            "660ltr bin"
        };

        /// <summary>
        /// Unit codes kept in the same static, writable way as the product list.
        /// </summary>
        public static string[] excludeUnits = new string[]
        {"RENT","RENT0","RENTD","RENTM","RENTQ","RENTW"};

        /// <summary>
        /// Product line used for de-duplication; two instances are equal when their lower-cased
        /// name, waste type and EWC code match.
        /// </summary>
        private class DoCProductData
        {
            public string ProductName { get; set; }
            public string EWCCode { get; set; }
            public string EWCDescription { get; set; }
            public string WasteType { get; set; }

            /// <summary>
            /// Comparing with null or with an object of another type makes docdata null, so
            /// DataAsLower throws; the catch turns that into false rather than an exception.
            /// </summary>
            public override bool Equals(object obj)
            {
                try
                {
                    var docdata = obj as DoCProductData;

                    var local = docdata.DataAsLower();
                    var other = this.DataAsLower();

                    return local.Equals(other);
                }
                catch
                {
                    return false;
                }

            }

            /// <summary>
            /// Hashes the same key string that Equals compares, so equal items get equal hashes and
            /// a hash set or Distinct merges them correctly.
            /// </summary>
            public override int GetHashCode()
            {
                var data_string = this.DataAsLower();

                return data_string.GetHashCode();
            }

            /// <summary>
            /// Builds the equality key from three fields, lower-cased with the current culture, and
            /// leaves out EWCDescription. For example, "Bin", "General" and "20 03 01" give
            /// "bin:general:20 03 01". A null field adds nothing to the string, so a null field and
            /// an empty string produce the same key.
            /// </summary>
            public string DataAsLower()
            {
                string product_name = this.ProductName;
                if (product_name != null)
                {
                    product_name = product_name.ToLower();
                }
                string waste_type = this.WasteType;
                if (waste_type != null)
                {
                    waste_type = waste_type.ToLower();
                }
                string ewc_code = this.EWCCode;
                if (ewc_code != null)
                {
                    ewc_code = ewc_code.ToLower();
                }

                return product_name + ":" + waste_type + ":" + ewc_code;
            }
        }

        /// <summary>
        /// Groups PDF items for one site; unlike PDFDutyofcareItem, its addresses and supplier are
        /// the database entity types rather than the nested display classes.
        /// </summary>
        public class PDFDutyofcareItemBySite
        {
            public DataBase.Address InvoiceAddress { get; set; }
            public DataBase.Address ServiceAddress { get; set; }
            public DataBase.Supplier SupplierDetails { get; set; }
            public List<PDFDutyofcareItem> Contracts { get; set; }
            public List<PDFDutyofcareItem> SkipOrders { get; set; }
        }

        /// <summary>
        /// Flat model for one duty-of-care PDF, with the addresses, supplier and products already
        /// reduced to display strings.
        /// </summary>
        public class PDFDutyofcareItem
        {
            public long Id { get; set; }
            public string DocRef { get; set; }
            public string AccountCode { get; set; }
            public string AccountName { get; set; }
            public DateTime DateGenerated { get; set; }
            public DateTime FromDate { get; set; }
            public DateTime ToDate { get; set; }
            public Address ServiceAddress { get; set; }
            public Address InvoiceAddress { get; set; }
            public Supplier SupplierDetails { get; set; }
            public List<Product> Products { get; set; }
            public List<Product> GroupedProductsForPeriod { get; set; }
            public string AddressRef { get; set; }
            public string ContractRef { get; set; }
            public string ContractNo { get; set; }
            public string ContactName { get; set; }
            public string ContactEmail { get; set; }
            public string ContactTel { get; set; }
            public string ContactFax { get; set; }
            public bool? WasteMixed { get; set; }
            public bool? WasteCardboard { get; set; }
            public bool? WasteTreated { get; set; }
            public bool? WasteGlass { get; set; }
            public bool? WasteOther { get; set; }

            /// <summary>
            /// Creates the nested objects and lists up front, so code filling or rendering a new
            /// item can set members without null checks.
            /// </summary>
            public PDFDutyofcareItem()
            {
                ServiceAddress = new Address();
                InvoiceAddress = new Address();
                SupplierDetails = new Supplier();
                Products = new List<Product>();
                GroupedProductsForPeriod = new List<Product>();
            }

            public class Address
            {
                public string Code { get; set; }
                public string Name { get; set; }
                public string Address1 { get; set; }
                public string Address2 { get; set; }
                public string Address3 { get; set; }
                public string Address4 { get; set; }
                public string Address5 { get; set; }
                public string Postcode { get; set; }
                public string SicCode { get; set; }
                public string SicCodeDescription { get; set; }
                public string AddressType { get; set; }
            }

            public class Supplier
            {
                public string Name { get; set; }
                public string AddressLine1 { get; set; }
                public string AddressLine2 { get; set; }
                public string AddressLine3 { get; set; }
                public string AddressTown { get; set; }
                public string AddressCounty { get; set; }
                public string AddressPostcode { get; set; }
                public string WML { get; set; }
                public string WCL { get; set; }
            }

            /// <summary>
            /// All numbers and frequencies are kept as strings, ready to print.
            /// </summary>
            public class Product
            {
                public string Name { get; set; }
                public string Quantity { get; set; }
                public string VisitsPerFrequency { get; set; }
                public string Frequency { get; set; }
                public string FrequencyString { get; set; }
                public string EWCCode { get; set; }
                public string EWCDescription { get; set; }
                public string WasteType { get; set; }
                public string WasteTypeDescription { get; set; }
                public bool IsContainer { get; set; }
                public string EstimatedWeight { get; set; }
            }
        }

        /// <summary>
        /// Links one unsigned document to the contact it is emailed to, together with the account
        /// and address ids.
        /// </summary>
        public class DoCEmailDataItem
        {
            public int? AccountId { get; set; }
            public int? AddressId { get; set; }
            public long DutyOfCareId { get; set; }
            /// <summary>
            /// Both email properties are computed from Contact, and each returns an empty string
            /// when no contact is attached.
            /// </summary>
            public string Email { get { if (Contact != null) { return Contact.Email; } else { return ""; } } }
            public string EmailCc { get { if (Contact != null) { return Contact.EmailCC; } else { return ""; } } }
            public Contact Contact { get; set; }
            public DutyofCareUnsigned DocUnassignedItem { get; set; }
        }

        /// <summary>
        /// Row model for document lists; each underscore-prefixed nullable date is the stored
        /// value, and the matching string property formats it.
        /// </summary>
        public class DutyOfCareOut
        {
            public long Id { get; set; }
            public int IntId { get; set; }
            public long? ReferenceId { get; set; }
            public string ReferenceUrl { get; set; }
            public string DocId { get; set; }
            public DateTime? _FromDate { get; set; }
            /// <summary>
            /// ToShortDateString uses the current culture's short date pattern, so the text depends
            /// on the server's culture; a null date gives an empty string.
            /// </summary>
            public string FromDate { get { return _FromDate.HasValue ? _FromDate.Value.ToShortDateString() : ""; } }
            public DateTime? _ToDate { get; set; }
            public string ToDate { get { return _ToDate.HasValue ? _ToDate.Value.ToShortDateString() : ""; } }
            public string ReferenceNo { get; set; }
            public int? AddressId { get; set; }
            public string Address { get; set; }
            public string CreatedDate { get; set; }
            public bool Signed { get; set; }
            public DateTime? _SignedDate { get; set; }
            public string SignedDate { get { return _SignedDate.HasValue ? _SignedDate.Value.ToShortDateString() : ""; } }
            public string RunPrice { get; set; }
            /// <summary>
            /// A run price counts as a cost only when it is a non-empty string; there is no check
            /// that it is a valid number.
            /// </summary>
            public bool HasCost { get { return !string.IsNullOrEmpty(this.RunPrice); } }
            public string IsEmailed { get; set; }
            public bool IsPrinted { get; set; }
        }

        /// <summary>
        /// Adds a company filter to the caller's query in place through ref, so the caller's
        /// variable ends up holding the filtered query. With no userCompanyId, or with a module
        /// type other than Trade or Skip, the query is left as it is.
        /// </summary>
        public static void AddWhereForUserCompany(ref IQueryable<DataBase.DutyofCare> docQuery, int? moduleType, int? userCompanyId, bool retrieveCompanyViaOutletForTrade, bool retrieveCompanyViaOutletForSkip, bool enableSiteLevelDOC)
        {
            if (userCompanyId.HasValue)
            {
                switch (moduleType)
                {
                    case (int)Zalronia.Core.DutyOfCareType.Trade:
                        // Keeps documents where any non-deleted contract item has an outlet whose
                        // company matches. An item with no outlet, or an outlet with no company,
                        // also counts as a match. When site-level documents are enabled, documents
                        // with no trade contract are kept as well.
                        if (retrieveCompanyViaOutletForTrade)
                        {
                            docQuery = docQuery.Where(d => d.TradeContract.TradeContractItems.Any(a => a.Deleted == false && (a.Outlet != null && a.Outlet.CompanyId.HasValue ? a.Outlet.CompanyId == userCompanyId : true)) || (enableSiteLevelDOC && d.TradeContract == null));
                        }
                        else {
                            // Matches on the contract account's company; a contract with no
                            // account does not match unless the site-level rule keeps it.
                            docQuery = docQuery.Where(d => (d.TradeContract.Account != null ? d.TradeContract.Account.CompanyId == userCompanyId : false) || (enableSiteLevelDOC && d.TradeContract == null));
                        }
                        break;
                    case (int)Zalronia.Core.DutyOfCareType.Skip:

                        // For skip documents, the flag chooses whether the company is read from
                        // the skip order's outlet or from its account.
                        if (retrieveCompanyViaOutletForSkip)
                        {
                            docQuery = docQuery.Where(d => d.SkipOrder.Outlet != null && d.SkipOrder.Outlet.CompanyId.HasValue ? d.SkipOrder.Outlet.CompanyId == userCompanyId : true || (enableSiteLevelDOC && d.SkipOrder == null));
                        }
                        else
                        {
                            docQuery = docQuery.Where(d => d.SkipOrder.Account != null ? d.SkipOrder.Account.CompanyId == userCompanyId : true || (enableSiteLevelDOC && d.SkipOrder == null));
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Checks the document's sources in a fixed order: skip order first, then trade contract,
        /// then site address. Only the first source present is used, so a skip-order document never
        /// falls back to its trade contract.
        /// </summary>
        public static String GetCompanyCode(DataBase.DutyofCare doc, bool retrieveCompanyViaOutletForTrade, bool retrieveCompanyViaOutletForSkip)
        {
            if (doc != null)
            {

                if (doc.SkipOrder != null)
                {
                    // Uses the outlet's company only when the flag is set and both the outlet and
                    // its company are loaded; otherwise it tries the account's company.
                    if (retrieveCompanyViaOutletForSkip && doc.SkipOrder.Outlet != null && doc.SkipOrder.Outlet.Company != null)
                    {
                        return doc.SkipOrder.Outlet.Company.CompanyCode;
                    }
                    else if (doc.SkipOrder.Account != null && doc.SkipOrder.Account.Company != null)
                    {
                        return doc.SkipOrder.Account.Company.CompanyCode;
                    }
                }
                else if (doc.TradeContract != null)
                {
                    TradeContractItem outltContItem = null;
                    if (retrieveCompanyViaOutletForTrade)
                    {
                        // Takes the first non-deleted item whose outlet has a company; when the
                        // flag is off this lookup is skipped and only the account is used.
                        outltContItem = doc.TradeContract.TradeContractItems.FirstOrDefault(a => a.Deleted == false && a.Outlet != null && a.Outlet.Company != null);
                    }

                    if (retrieveCompanyViaOutletForTrade && outltContItem != null)
                    {
                        return outltContItem.Outlet.Company.CompanyCode;
                    }
                    else if (doc.TradeContract.Account != null && doc.TradeContract.Account.Company != null)
                    {
                        return doc.TradeContract.Account.Company.CompanyCode;
                    }
                }

                else if (doc.Address != null)
                {
                    // Uses the first account link on the address with no end date, meaning a
                    // current link, and reads that account's company.
                    if (doc.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null) != null && doc.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null).Account.Company != null)
                    {
                        return doc.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null).Account.Company.CompanyCode;
                    }
                }
            }

            // Empty string when there is no document or no company could be found by any route.
            return "";
        }

        /// <summary>
        /// Writes one CSV row per non-deleted trade contract whose Id is in ids. Each row has 17
        /// fixed columns, then five per non-deleted contract item. The fromDate and toDate strings
        /// are copied into every row as given. An empty ids array gives an empty string with no
        /// heading row.
        /// </summary>
        public static string ExportToCSV(long[] ids, string fromDate, string toDate, ZalroniaDataContext dc)
        {
            if (ids.Count() > 0)
            {
                var csvBuilder = new CsvBuilder();

                var trade_contracts = dc.TradeContracts.Where(a => a.Deleted == false && ids.Contains(a.Id)).ToList();

                // Tracks the largest item count across all rows, so the heading row can be sized
                // after every row has been built.
                int max_contained_in = 0;
                foreach (var trade_contract in trade_contracts)
                {
                    string email = "";
                    if (trade_contract.Account.Contacts != null)
                    {
                        // Takes the first email from a non-deleted account contact who accepts
                        // emailed documents and whose address is not an empty string; if there is
                        // none, it tries the service address contacts the same way.
                        email = trade_contract.Account.Contacts.Where(c => c.Deleted == false && c.ReceiveEmailDocs == true && c.Email != "").Select(a => a.Email).FirstOrDefault();
                    }
                    if (String.IsNullOrEmpty(email) && trade_contract.Address.Contacts != null)
                    {
                        email = trade_contract.Address.Contacts.Where(c => c.Deleted == false && c.ReceiveEmailDocs == true && c.Email != "").Select(a => a.Email).FirstOrDefault();
                    }

                    // FirstOrDefault gives null when no contact qualifies, so null is replaced
                    // with an empty string before it goes into the row.
                    if (email == null)
                    {
                        email = "";
                    }

                    var fields = new List<string>()
                    {
                        trade_contract.ContractNo,
                        fromDate,
                        toDate,
                        trade_contract.Account.Name,
                        email,
                        trade_contract.Account.Address.Line1,
                        trade_contract.Account.Address.Line2,
                        trade_contract.Account.Address.Line3,
                        trade_contract.Account.Address.Town,
                        trade_contract.Account.Address.Postcode,
                        trade_contract.Address.Line1,
                        trade_contract.Address.Line2,
                        trade_contract.Address.Line3,
                        trade_contract.Address.Town,
                        trade_contract.Address.Postcode,
                    };

                    fields.Add(trade_contract.Address.SicCode != null ? trade_contract.Address.SicCode.Code : "");
                    fields.Add(trade_contract.DutyOfCareDue != null ? trade_contract.DutyOfCareDue.Value.ToShortDateString() : "");

                    // Refers to the same list as fields, not a copy, so items added here go
                    // straight onto the row being built.
                    var local_fields = fields;

                    int num_contained_in = 0;
                    // Adds five values per item, in the same order as the five repeated headings:
                    // product description, the code for the item's waste type, EWC code,
                    // frequency, and a product of two quantities.
                    foreach (var item in trade_contract.TradeContractItems.Where(a => a.Deleted == false))
                    {
                        local_fields.Add(item.ProductId.HasValue ? ProductHelper.GetProductDescriptionFromId(item.ProductId.Value, dc) : "");
                        local_fields.Add(ProductHelper.GetProductCode(item.WasteTypeId, dc));

                        local_fields.Add(String.Format("{0}", item.EWCCode != null ? item.EWCCode.Code.ToString() : ""));
                        local_fields.Add(item.Frequency);
                        // Filled only when both quantities are set; for example, QtyOfBins 2 and
                        // Qty 3 give "6". If either is null the cell is empty.
                        local_fields.Add(String.Format("{0}", (item.QtyOfBins != null && item.Qty != null) ? (item.QtyOfBins.Value * item.Qty.Value).ToString() : ""));
                        num_contained_in++;
                    }

                    if (num_contained_in > max_contained_in)
                    {
                        max_contained_in = num_contained_in;
                    }

                    // Rows are not padded, so a contract with fewer items than the largest one
                    // gets a shorter row than the heading row.
                    csvBuilder.AppendRecord(local_fields.ToArray());
                }

                // Headings
                var headings = new List<string>()
                {
                    "Contract No",
                    "Start Date",
                    "End Date",
                    "Account Name",
                    "Contact Email",
                    "Invoice Address 1",
                    "Invoice Address 2",
                    "Invoice Address 3",
                    "Invoice Address 4",
                    "Invoice Address 5",
                    "Service Address 1",
                    "Service Address 2",
                    "Service Address 3",
                    "Service Address 4",
                    "Service Address 5",
                    "SicCode",
                    "Transfer from Date"};

                // For example, contracts with 2 and 3 items give max_contained_in 3, so the
                // headings run to 17 + 15 = 32 columns, while the two-item row has 27 fields.
                for (int i = 1; i <= max_contained_in; i++)
                {
                    headings.Add(String.Format("Contained in {0}", i));
                    headings.Add(String.Format("Waste {0}", i));
                    headings.Add(String.Format("EWC Code {0}", i));
                    headings.Add(String.Format("ITEM FREQUENCY {0}", i));
                    headings.Add(String.Format("Lifts Per Frequency {0}", i));
                }

                // The heading row is inserted at position 0 after the data rows, because its
                // length depends on the item count found while building them.
                csvBuilder.InsertRecord(0, headings.ToArray());

                return csvBuilder.ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Short summary of a document; every member is a display string.
        /// </summary>
        public class BasicDOCData
        {
            public string Type { get; set; }
            public string ContractNo { get; set; }
            public string DateFrom { get; set; }
            public string DateTo { get; set; }
        }

        /// <summary>
        /// Looks up one document and returns its kind, its contract or order number, and its
        /// period. If no row matches id, the summary comes back with every member null rather than
        /// as null.
        /// </summary>
        public static BasicDOCData GetBasicDOCData(long? id, ZalroniaDataContext dc)
        {
            var doc = new BasicDOCData();

            // The projection reads only the four columns needed here instead of loading the whole
            // entity.
            var data = dc.DutyofCares.Where(x => x.Id == id).Select(x => new
            {
                ContractId = x.ContractId,
                SkipOrderId = x.SkipOrderId,
                DateFrom = x.DateFrom,
                DateTo = x.DateTo
            }).FirstOrDefault();

            if (data != null)
            {
                // A document with both ids is reported as a trade contract, because ContractId is
                // checked first; with neither, Type and ContractNo stay null.
                if (data.ContractId != null)
                {
                    doc.Type = "Trade Contract";
                    doc.ContractNo = TradeContractHelper.GetContractNoFromId(data.ContractId.Value, dc);
                }
                else if (data.SkipOrderId != null)
                {
                    doc.Type = "Skip Order";
                    doc.ContractNo = SkipOrderHelper.GetOrderNoFromId(data.SkipOrderId.Value, dc);
                }

                // Written as two-digit day, two-digit month and four-digit year with no
                // separators; if the date value is null, String.Format gives an empty string.
                doc.DateFrom = String.Format("{0:ddMMyyyy}", data.DateFrom);
                doc.DateTo = String.Format("{0:ddMMyyyy}", data.DateTo);
            }

            return doc;
        }
    }
}
