/*
 * Pulls job lines from an external SQL Server database through the stored procedure
 * getSwopsTransactions. Each line becomes a ticket (Transaction) with a line (TransactionItem) in
 * the Zalronia data context. ProcessDataIn streams the rows and looks up the account. It then
 * finds or creates the ticket and its collection address, and finds or creates the line, filling
 * it with product, unit, outlet, area, location, company, price and VAT data. After each row is
 * saved, ConfirmDataProcessed reports its job id back through setSwopsTransactions on a second
 * connection. The data context is shared by every row, so a failed row's unsaved changes are
 * undone by DiscardPendingChanges before the next row is read.
 */
using LumenWorks.Framework.IO.Csv;
using PagedList;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Linq;
using System.Web;
using Zalronia.DataBase;
using Zalronia.Core;
using FenbeNia;
using FenbeNia.Lookups;
using FenbeNia.Transactions;
using Core = Zalronia.Core;

namespace FenbeNia
{
    public class GatehouseSWOPStoWS5Helper
    {
        /// <summary>
        /// Rows are handled one at a time against the same dc. A row is confirmed to the source
        /// only after its own SubmitChanges succeeds, so an unconfirmed row can be offered again on
        /// a later run. Re-runs reuse the ticket found by date, ticket number and creator, and the
        /// line found by its item id, so they do not add a second copy. An empty or null connection
        /// string makes the method do nothing.
        /// </summary>
        public static void ProcessDataIn(string connection, String user, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrEmpty(connection))
            {
                try
                {
                    SqlConnection sourceConnection = new SqlConnection(connection);
                    sourceConnection.Open();
                    // Read once per run, before any row is handled, with true passed as the
                    // fallback. It decides further down whether a line's company comes from its
                    // outlet or from its account.
                    bool retrieveCompanyViaOutlet = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletforskip", dc), true);
                    // The prefix is what the ticket lookup below searches for in CreatedBy, so it
                    // must be applied before any row is stored. For example, user "admin" becomes
                    // "GatehouseSWOPStoWS5Helper_admin".
                    user = "GatehouseSWOPStoWS5Helper_" + user;

                    using (SqlCommand command = new SqlCommand("getSwopsTransactions", sourceConnection))
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // With CloseConnection, closing the reader also closes sourceConnection.
                        // This connection stays busy streaming rows for the whole loop, which is
                        // why ConfirmDataProcessed opens a connection of its own.
                        SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                        while (reader.Read())
                        {
                            // Declared outside the try so the catch below can still write them to
                            // its log line when the row fails part way through.
                            string uniqueId = "";
                            string CT_TICKETNO = "";
                            string CT_ACNO = "";
                            string uniqueItemIdentifier = "";
                            try
                            {
                                // fetch next transaction to import from
                                uniqueId = reader["CT_JOBUNIQUEID"].ToString();
                                // Indexing the reader returns DBNull.Value for a database NULL,
                                // and its ToString gives an empty string. So a missing column
                                // reaches the checks below as "" rather than as null.
                                CT_TICKETNO = reader["CT_TICKETNO"].ToString();
                                CT_ACNO = reader["CT_ACNO"].ToString();
                                uniqueItemIdentifier = reader["ItemUniqueid"].ToString();
                                var CT_DATE = reader["CT_DATE"].ToString();
                                var CT_PROD = reader["CT_PROD"].ToString();
                                var CT_PROD_DESC = reader["CT_PROD_DESC"].ToString();
                                var CT_UNIT = reader["CT_UNIT"].ToString();
                                var CT_UOMDESC = reader["CT_UOMDESC"].ToString();
                                var CT_OUTLET = reader["CT_OUTLET"].ToString();
                                var CT_OUTLETDESC = reader["CT_OUTLETDESC"].ToString();
                                var CT_AREA = reader["CT_AREA"].ToString();
                                var CT_AREADESC = reader["CT_AREADESC"].ToString();
                                var CT_DRIVER = reader["CT_DRIVER"].ToString();
                                var CT_REGNO = reader["CT_REGNO"].ToString();
                                var CT_PRICE_P_UNIT = reader["CT_PRICE_P_UNIT"].ToString();
                                var CT_NETT = reader["CT_NETT"].ToString();
                                var CT_QTY = reader["CT_QTY"].ToString();
                                var CT_WEIGHT = reader["CT_WEIGHT"].ToString();
                                var CT_CUST_ORDER = reader["CT_CUST_ORDER"].ToString();
                                var CT_NOTES = reader["CT_NOTES"].ToString();
                                var CT_ADDRNO = reader["CT_ADDRNO"].ToString();
                                var CT_ADDR_NAME = reader["CT_ADDR_NAME"].ToString();
                                var CT_AD1 = reader["CT_AD1"].ToString();
                                var CT_AD2 = reader["CT_AD2"].ToString();
                                var CT_AD3 = reader["CT_AD3"].ToString();
                                var CT_AD4 = reader["CT_AD4"].ToString();
                                var CT_POSTCODE = reader["CT_POSTCODE"].ToString();
                                var CT_TONNAGE = reader["CT_TONNAGE"].ToString();
                                var CT_TIPPED_AT = reader["CT_TIPPED_AT"].ToString();
                                var CT_TIP_TICKET = reader["CT_TIP_TICKET"].ToString();
                                var CT_ACTIVITY = reader["CT_ACTIVITY"].ToString();
                                var CT_CASH = reader["CT_CASH"].ToString();
                                var CT_SUPPLIER = reader["CT_SUPPLIER"].ToString();
                                var CT_VAT_RATE = reader["CT_VAT_RATE"].ToString();
                                var CT_LOCCODE = reader["CT_LOCCODE"].ToString();
                                var CT_TIP_PROD = reader["CT_TIP_PROD"].ToString();
                                var CT_SEPA = reader["CT_SEPA"].ToString();
                                var CT_EWC = reader["CT_EWC"].ToString();
                                var CT_SEPAMETHOD = reader["CT_SEPAMETHOD"].ToString();
                                var CT_CONSIGNMENTNO = reader["CT_CONSIGNMENTNO"].ToString();
                                var CT_EWCCODE = reader["CT_EWCCODE"].ToString();

                                // Job id, ticket number, account number and date are all required.
                                // A row lacking any of them is only logged and is not confirmed,
                                // so the source may offer it again.
                                if (!string.IsNullOrEmpty(uniqueId) && !string.IsNullOrEmpty(CT_TICKETNO) && !string.IsNullOrEmpty(CT_ACNO) && !string.IsNullOrEmpty(CT_DATE))
                                {
                                    // An account number that gives no account skips the row with a
                                    // log entry and no confirmation.
                                    var account = AccountHelper.GetAccountFromAccountNo(CT_ACNO, dc);
                                    if (account != null)
                                    {
                                        // A ticket is matched by event date and ticket number
                                        // among non-deleted tickets created by this importer, not
                                        // by account or job id. So two rows for ticket T100 on the
                                        // same date, with item ids A and B, end up as two lines on
                                        // one ticket. A CT_DATE that cannot be read as a date
                                        // makes this step throw, and the row's catch handles it.
                                        var transaction = dc.Transactions.FirstOrDefault(a => a.Deleted == false &&
                                            a.EventTimestamp == Convert.ToDateTime(CT_DATE) &&
                                            a.TicketNo == CT_TICKETNO &&
                                            a.CreatedBy.Contains("GatehouseSWOPStoWS5Helper"));

                                        // Header fields are written only for a new ticket. When a
                                        // ticket already exists, its header, address and
                                        // references are left as they are and only the line work
                                        // below runs.
                                        if (transaction == null)
                                        {
                                            var eventTypeId = Core.Transaction.EventType.TradeCollection;
                                            transaction = new Zalronia.DataBase.Transaction();
                                            transaction.Created = DateTime.Now;
                                            transaction.CreatedBy = user;
                                            transaction.EventTypeId = ((int?)eventTypeId);
                                            dc.Transactions.InsertOnSubmit(transaction);
                                            // The bare ticket is saved at once, before its date,
                                            // number and address are set. Those later fields reach
                                            // the database with a later SubmitChanges in this row.
                                            dc.SubmitChanges();
                                            // clear this down as may of failed, transaction needed for updated info

                                            transaction.EventTimestamp = Convert.ToDateTime(CT_DATE);
                                            transaction.TicketNo = CT_TICKETNO;
                                            transaction.VehicleReg = CT_REGNO;
                                            transaction.VehicleDriver = CT_DRIVER;

                                            // Links the ticket to the account through a helper.
                                            // The address matching below runs only if this leaves
                                            // an AccountId on the ticket.
                                            TransactionBase.AddAccountAddress(transaction, account, null, null, dc);

                                            // Looks for an address with the same name, first two
                                            // lines and postcode that is tied to this account by a
                                            // link with no EndDate. The first match is reused;
                                            // otherwise a new address is made and linked.
                                            if (transaction.AccountId != null)
                                            {
                                                // NAME CHECK
                                                var address = dc.Addresses.Where(x => x.Deleted == false
                                && x.Name == CT_ADDR_NAME
                                && (CT_AD1 != null ? x.Line1 == CT_AD1 : x.Line1 == null)
                                && (CT_AD2 != null ? x.Line2 == CT_AD2 : x.Line2 == null)
                                && (CT_POSTCODE != null ? x.Postcode == CT_POSTCODE : x.Postcode == null)
                                && x.AccountAddresses.Where(t => t.Account != null && t.AccountId == transaction.AccountId && t.EndDate == null).Any()).FirstOrDefault();
                                                if (address != null)
                                                {
                                                    // use existing address
                                                    transaction.AddressId = address.Id;
                                                    transaction.CollectionAddressNo = address.AddressNo;
                                                }
                                                else
                                                {
                                                    // create new address
                                                    String addressNo = SettingsHelper.GetNextAddressNo(dc).ToString();
                                                    // The new address takes the next number from
                                                    // settings plus the row's name, four lines and
                                                    // postcode, with the other text fields passed as
                                                    // empty strings. If the helper returns null, the
                                                    // ticket gets no AddressId but still keeps the
                                                    // copied address text below.
                                                    address = AddressHelper.CreateUpdateAddress(null, transaction.AccountId, CT_ADDR_NAME, addressNo, CT_AD1,
                                                             CT_AD2, CT_AD3, CT_AD4, "", CT_POSTCODE, "", "", "", "", ""
                                                             , user
                                                             , dc);

                                                    if (address != null)
                                                    {
                                                        int outId = address.Id;
                                                        // Links the new address to the ticket's account
                                                        // before the ticket points at it. AccountId.Value
                                                        // cannot throw here because the enclosing block runs
                                                        // only when AccountId is not null.
                                                        AccountAddressHelper.AddAddressToAccount(outId, transaction.AccountId.Value, true, user, dc);
                                                        LogHelper.LogEventTo4Net(String.Format("SWOPS to WS5 New address created {0} {1} {2}, addressNo {3}", uniqueId, CT_TICKETNO, CT_ACNO, addressNo));
                                                        transaction.AddressId = address.Id;
                                                        transaction.CollectionAddressNo = address.AddressNo;

                                                    }
                                                    // end of new address creation
                                                }
                                            }
                                            // The collection address text is copied straight from
                                            // the row whether an address was matched, created or
                                            // neither. The ticket therefore shows exactly what the
                                            // source sent.
                                            transaction.CollectionAddressName = CT_ADDR_NAME;
                                            transaction.CollectionAddress1 = CT_AD1;
                                            transaction.CollectionAddress2 = CT_AD2;
                                            transaction.CollectionAddress3 = CT_AD3;
                                            transaction.CollectionAddress4 = CT_AD4;
                                            transaction.CollectionPostcode = CT_POSTCODE;
                                            transaction.Notes = CT_NOTES;
                                            transaction.TippTicketNo = CT_TIP_TICKET;
                                            transaction.TipOutletCode = CT_TIPPED_AT;
                                            // CT_CASH is read as a boolean with false as the
                                            // fallback, so an empty value gives a non-cash ticket.
                                            transaction.CashSale = SettingsHelper.CastAsBool(CT_CASH, false);
                                            transaction.HaulierName = "";
                                            transaction.ExternalRef1 = CT_SEPA;
                                            transaction.ExternalRef2 = CT_SEPAMETHOD;
                                            transaction.ExternalRef3 = CT_CONSIGNMENTNO;
                                        }

                                        // check item not exist here

                                        decimal unitPrice = SettingsHelper.CastAsDecimal(CT_PRICE_P_UNIT, 0);

                                        // A line is identified within its ticket by the source's
                                        // item id held in ExternalRef1, and deleted lines are
                                        // ignored. unitPrice above is parsed with 0 as the
                                        // fallback.
                                        var item = transaction.TransactionItems.FirstOrDefault(a => a.Deleted == false && a.ExternalRef1 == uniqueItemIdentifier);
                                        if (item == null)
                                        {
                                            //skiptype hard coded to 11 - skipwaste as previous transactions seen as skipwaste by account import
                                            item = new Zalronia.DataBase.TransactionItem
                                            {
                                                Created = DateTime.Now,
                                                CreatedBy = user,
                                                CreateInvoice = false,
                                                EventItemTypeId = 11,
                                                ExternalRef1 = uniqueItemIdentifier // this actually uniqueid though
                                            };

                                            transaction.TransactionItems.Add(item);
                                            // This SubmitChanges also saves the pending ticket
                                            // header. If a following step throws, the next run finds
                                            // the line by ExternalRef1 and, as it has no total yet,
                                            // fills it in then.
                                            dc.SubmitChanges(); // clear this down as a problem for some reason causing double items
                                        }
                                        // Line details are written only while the line has no
                                        // TotalPrice. A line completed on an earlier run is
                                        // therefore not overwritten when its row arrives again;
                                        // only the ticket total and the confirmation are redone.
                                        if (item.TotalPrice == null)
                                        {
                                            // Invoicing follows the account's own setting. The
                                            // activity "Z" / "HazWaste" is a default that the
                                            // outlet's activity replaces below when the outlet has
                                            // one.
                                            item.CreateInvoice = account.CreateInvoices;
                                            item.ActivityCode = "Z";
                                            item.ActivityDescription = "HazWaste";
                                            item.CustomerOrderNo = CT_CUST_ORDER;

                                            // Product, outlet, area and location are each looked
                                            // up by code and created when missing, using the row's
                                            // description. A null result leaves those line fields
                                            // unset rather than failing the row.
                                            var productItem = ProductHelper.GetOrCreateProductFromCode(CT_PROD, CT_PROD_DESC, user, dc);
                                            if (productItem != null)
                                            {
                                                item.ProductId = productItem.Id;
                                                item.ProductCode = CT_PROD;
                                                item.ProductDescription = CT_PROD_DESC;

                                                if (productItem.ProductType != null)
                                                {
                                                    item.ProductGroupCode = productItem.ProductType.Code;
                                                    item.ProductGroupDesc = productItem.ProductType.Description;
                                                    item.ProductGroupId = productItem.ProductTypeId;
                                                }
                                            }

                                            // For the unit, only the code and description from the
                                            // row are stored; no unit id is kept on the line.
                                            var unitItem = UnitOfSaleHelper.GetOrCreateUnitFromCode(CT_UNIT, CT_UOMDESC, user, dc, false);
                                            if (unitItem != null)
                                            {
                                                item.UnitOfSaleCode = CT_UNIT;
                                                item.UnitOfSaleDescription = CT_UOMDESC;
                                            }

                                            var outletItem = OutletHelper.GetOrCreateOutletFromCode(CT_OUTLET, CT_OUTLETDESC, user, dc);
                                            if (outletItem != null)
                                            {
                                                item.OutletId = outletItem.Id;
                                                item.OutletCode = CT_OUTLET;
                                                item.Outlet = CT_OUTLETDESC;

                                                if (outletItem.ActivityCode != null)
                                                {

                                                    item.ActivityId = outletItem.ActivityId;
                                                    item.ActivityCode = outletItem.ActivityCode.Code;
                                                    item.ActivityDescription = outletItem.ActivityCode.Description;
                                                }
                                            }

                                            var areaItem = AreaHelper.GetOrCreateAreaFromCode(CT_AREA, CT_AREADESC, user, dc);
                                            if (areaItem != null)
                                            {
                                                item.AreaId = areaItem.Id;
                                                item.AreaCode = CT_AREA;
                                                item.AreaDescription = CT_AREADESC;
                                            }

                                            // The location code is passed as both code and
                                            // description. The line's description is then taken
                                            // from the location record, not from the row.
                                            var locationItem = LocationHelper.GetOrCreateLocationFromCode(CT_LOCCODE, CT_LOCCODE, user, dc);
                                            if (locationItem != null)
                                            {
                                                item.LocationId = locationItem.Id;
                                                item.LocationCode = CT_LOCCODE;
                                                item.LocationDescription = locationItem.Description;
                                            }

                                            // When the setting is on and an outlet was found, the
                                            // company comes only from the outlet, even if that
                                            // lookup gives null. Otherwise it comes from the
                                            // account.
                                            Company company = null;
                                            if (retrieveCompanyViaOutlet && outletItem != null)
                                            {
                                                company = CompanyHelper.GetCompanyFromOutletId(outletItem.Id, dc);
                                            }
                                            else if (account != null)
                                            {
                                                company = account.Company;
                                            }

                                            if (company != null)
                                            {
                                                item.CompanyId = company.Id;
                                                item.CompanyCode = company.CompanyCode;
                                            }

                                            item.EWCCode = CT_EWCCODE;

                                            // Both totals come straight from CT_NETT rather than
                                            // from quantity times price. For example, price 12.50,
                                            // quantity 3 and nett 37.00 give a TotalPrice of
                                            // 37.00. Each conversion passes 0 as its fallback.
                                            decimal totalUnitPrice = SettingsHelper.CastAsDecimal(CT_NETT, 0);
                                            item.ProductPrice = unitPrice;
                                            item.ProductPriceBuyOrSell = 'S';
                                            item.TotalProductPrice = totalUnitPrice;
                                            item.UnitPrice = unitPrice;
                                            item.Quantity = SettingsHelper.CastAsDecimal(CT_QTY, 0);
                                            item.TotalPrice = totalUnitPrice;
                                            if (!string.IsNullOrEmpty(CT_VAT_RATE))
                                            {
                                                // The source rate is scaled by 100 before the VAT
                                                // code lookup, so "0.2" is stored as 20. An empty
                                                // rate leaves VatRate and VatCode unset.
                                                item.VatRate = SettingsHelper.CastAsDecimal(CT_VAT_RATE, 0) * 100;
                                                if (item.VatRate.HasValue)
                                                    item.VatCode = VATCodeHelper.GetVatCodeFromRate((decimal)item.VatRate, dc);
                                            }
                                            // An empty weight leaves Netweight unset instead of
                                            // writing 0.
                                            if (!string.IsNullOrEmpty(CT_WEIGHT))
                                            {
                                                item.Netweight = SettingsHelper.CastAsDecimal(CT_WEIGHT, 0);
                                            }
                                        }
                                        // The total adds up every line of the ticket not marked
                                        // deleted, including lines imported in earlier runs. A
                                        // missing line total counts as 0.
                                        transaction.TotalPrice = transaction.TransactionItems.Where(a => a.Deleted == false).Sum(a => a.TotalPrice ?? 0);
                                        // This single save writes the line, any new header fields
                                        // and the recomputed total together.
                                        dc.SubmitChanges();
                                        // Confirmation runs only after the save succeeds. If it
                                        // throws, the catch below logs the row and the row stays
                                        // unconfirmed. The next run then finds the saved ticket
                                        // and filled line and only confirms again.
                                        ConfirmDataProcessed(connection, uniqueId, user, dc);
                                    }
                                    else
                                    {
                                        LogHelper.LogEventTo4Net(String.Format("SWOPS to WS5 Insert Account Unknown {0} {1} {2}", uniqueId, CT_TICKETNO, CT_ACNO));

                                    }
                                }
                                else
                                {
                                    // Quotes around each value show which required field came
                                    // through empty.
                                    LogHelper.LogEventTo4Net(String.Format("SWOPS to WS5 Insert Missing Data '{0}' '{1}' '{2}' '{3}'", uniqueId, CT_TICKETNO, CT_ACNO, CT_DATE));
                                }
                            }
                            catch (Exception ee)
                            {
                                // The error's message and source are logged with the row's keys,
                                // and the loop then moves on to the next row.
                                LogHelper.LogEventTo4Net(String.Format("SWOPS to WS5 Insert Exception {0} {1} {2} reason, {3}", uniqueId, CT_TICKETNO, CT_ACNO, ee.Message + ee.Source));
                                // The shared dc still holds this row's unsaved changes. Without
                                // undoing them, the next row's SubmitChanges would try to save
                                // them as well and could fail the same way. Changes already
                                // submitted earlier in this row stay in the database.
                                DiscardPendingChanges(dc);
                            }
                        }
                    }
                    // Reached once every row has been read without an error outside the per-row
                    // handling.
                    sourceConnection.Close();
                    sourceConnection.Dispose();
                }
                catch (Exception e)
                {
                    // Failures outside a single row, such as opening the connection, loading the
                    // setting or running the stored procedure, end the whole run with one log
                    // entry.
                    LogHelper.LogEventTo4Net(String.Format("SWOPS to WS5 Insert Exception {0}", e.Message + e.Source));
                }
            }
        }


        /// <summary>
        /// Tells the source system that job uniqueId has been imported by calling
        /// setSwopsTransactions on a fresh connection. It does nothing for an empty connection
        /// string, and any error it raises goes to the caller's per-row catch.
        /// </summary>
        private static void ConfirmDataProcessed(string connection, String uniqueId, String user, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrEmpty(connection))
            {

                SqlConnection sourceConnection = new SqlConnection(connection);
                sourceConnection.Open();



                using (SqlCommand command = new SqlCommand("setSwopsTransactions", sourceConnection))
                {

                    command.CommandType = CommandType.StoredProcedure;
                    // The id is sent as a varchar of at most 50 characters.
                    command.Parameters.Add("@CT_JOBUNIQUEID", SqlDbType.VarChar, 50).Value = uniqueId;
                    command.ExecuteNonQuery();


                }


                sourceConnection.Close();
                sourceConnection.Dispose();
                // The completion entry is logged only after the procedure call has returned
                // without error.
                LogHelper.LogEventTo4Net(String.Format("SWOPS to WS5 Insert Complete {0}", uniqueId));
            }

        }

        /// <summary>
        /// Undoes, in memory, every change the context holds but has not yet submitted, so one bad
        /// row does not carry into the next. It takes the base DataContext type, so it works on any
        /// LINQ to SQL context.
        /// </summary>
        private static void DiscardPendingChanges(DataContext dc)
        {
            ChangeSet changes = dc.GetChangeSet();
            // Updated entities are reloaded from the database, overwriting the values edited in
            // memory.
            dc.Refresh(RefreshMode.OverwriteCurrentValues, changes.Updates);
            // Each pending insert is handed to DeleteOnSubmit so it drops out of the change set
            // instead of being written.
            foreach (object inserted in changes.Inserts)
                dc.GetTable(inserted.GetType()).DeleteOnSubmit(inserted);
            // Each pending delete is handed back to InsertOnSubmit so the row is not removed by
            // the next submit.
            foreach (object deleted in changes.Deletes)
                dc.GetTable(deleted.GetType()).InsertOnSubmit(deleted);
        }

    }
}
