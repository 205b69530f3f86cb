/*
 * Fills a Transaction's account, collection-address, notes and segment fields from account and
 * address records, and builds TransactionItemComponent rows that split a product's quantity into
 * recycled, energy-recovered and landfilled amounts. The component builders all share one
 * calculation: a quantity is derived from the unit of sale and the weight, each diversion amount
 * is a percentage of that quantity, and the landfilled amount is what remains. Further helpers
 * find transactions and items by ticket number or linked record id, rescale component quantities
 * across a transaction item's net weight by relative volume, and parse or total
 * "code$percent;code$percent" allocation strings. Every method is static and takes the data
 * context as a parameter, so no state is held between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using FenbeNia;
using FenbeNia.Lookups.Products;
using Zalronia.Core;
using Zalronia.DataBase;
using System.Security.Cryptography;
using System.Web.Security;
using Zalronia.Core.Transaction;

using System.Data.Linq;
using System.Net.Mail;
using Core = Zalronia.Core;

namespace FenbeNia.Transactions
{
    /// <summary>
    /// Stateless holder of static helpers; nothing here keeps instance state, so calls may run in
    /// any order except where one method reads fields another has already set on the same
    /// transaction.
    /// </summary>
    public class TransactionBase
    {
        /// <summary>
        /// Convenience overload that passes no alternative billing address, so the account's own
        /// name and address stay on the transaction.
        /// </summary>
        public static void AddAccountAddress(Transaction tran, Account _account, int? addressId, ZalroniaDataContext dc)
        {
            AddAccountAddress(tran, _account, addressId, null, dc);
        }

        /// <summary>
        /// Account data comes from _account when one is given, otherwise from the open account link
        /// of addressId; an alternative billing address then overwrites the name and address lines,
        /// and the segment is looked up last from whatever AccountId the transaction ends up
        /// holding.
        /// </summary>
        public static void AddAccountAddress(Transaction tran, Account _account, int? addressId, int? alternativeBillingAddressId, ZalroniaDataContext dc)
        {
            if (_account != null)
            {
                tran.AccountId = _account.Id;
                tran.AccountCode = _account.AccountNo;
                tran.AccountName = _account.Name;
                tran.AccountRef = _account.ExternalReference1;

                // Without an account address the transaction's account address fields are left as
                // they were, not cleared.
                if (_account.AddressId.HasValue)
                {
                    tran.AccountAddressName = _account.Address.Name;
                    tran.AccountAddress1 = _account.Address.Line1;
                    tran.AccountAddress2 = _account.Address.Line2;
                    tran.AccountAddress3 = _account.Address.Line3;
                    tran.AccountTown = _account.Address.Town;
                    tran.AccountCounty = _account.Address.County;
                    tran.AccountPostcode = _account.Address.Postcode;

                    // The company code setting is loaded on every call; the four external
                    // references are copied only for the TelroBex client code and are otherwise
                    // left untouched.
                    if (ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc)) == ClientCode.TelroBex)
                    {
                        tran.ExternalRef1 = _account.Address.ExternalReference1;
                        tran.ExternalRef2 = _account.Address.ExternalReference2;
                        tran.ExternalRef3 = _account.Address.ExternalReference3;
                        tran.ExternalRef4 = _account.Address.ExternalReference4;
                    }
                }
            }
            else
            {
                // When neither an account nor an address id is supplied, this block sets no
                // account fields at all.
                if (addressId.HasValue)
                {
                    // Only links with no EndDate count as current; if several are open,
                    // FirstOrDefault picks one with no defined ordering.
                    var addressAccount = dc.AccountAddresses.Where(a => a.AddressId == addressId.Value && a.EndDate.HasValue == false).FirstOrDefault();

                    if (addressAccount != null)
                    {
                        // An address linked to no account leaves the account fields unset, but the
                        // segment lookup below still runs on the transaction's existing AccountId.
                        if (addressAccount.AccountId.HasValue)
                        {
                            tran.AccountId = addressAccount.Account.Id;
                            tran.AccountName = addressAccount.Account.Name;
                            tran.AccountCode = addressAccount.Account.AccountNo;
                            tran.AccountRef = addressAccount.Account.ExternalReference1;

                            if (addressAccount.Account.AddressId.HasValue)
                            {
                                tran.AccountAddressName = addressAccount.Account.Address.Name;
                                tran.AccountAddress1 = addressAccount.Account.Address.Line1;
                                tran.AccountAddress2 = addressAccount.Account.Address.Line2;
                                tran.AccountAddress3 = addressAccount.Account.Address.Line3;
                                tran.AccountTown = addressAccount.Account.Address.Town;
                                tran.AccountCounty = addressAccount.Account.Address.County;
                                tran.AccountPostcode = addressAccount.Account.Address.Postcode;

                                if (ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc)) == ClientCode.TelroBex)
                                {
                                    tran.ExternalRef1 = addressAccount.Account.Address.ExternalReference1;
                                    tran.ExternalRef2 = addressAccount.Account.Address.ExternalReference2;
                                    tran.ExternalRef3 = addressAccount.Account.Address.ExternalReference3;
                                    tran.ExternalRef4 = addressAccount.Account.Address.ExternalReference4;
                                }
                            }
                        }
                    }
                }
            }

            // This runs after the account block so that its values win; AccountId, AccountCode,
            // AccountRef and the external references keep the account's values.
            if (alternativeBillingAddressId.HasValue)
            {
                var addressAlternative = AddressHelper.GetAddressFromAddressId(alternativeBillingAddressId.Value, dc);
                if (addressAlternative != null)
                {
                    // The account name is also replaced by the billing address name, so documents
                    // printed from the transaction show the billing party.
                    tran.AccountName = addressAlternative.Name; //Account name
                    tran.AccountAddressName = addressAlternative.Name;
                    tran.AccountAddress1 = addressAlternative.Line1;
                    tran.AccountAddress2 = addressAlternative.Line2;
                    tran.AccountAddress3 = addressAlternative.Line3;
                    tran.AccountTown = addressAlternative.Town;
                    tran.AccountCounty = addressAlternative.County;
                    tran.AccountPostcode = addressAlternative.Postcode;
                }
            }

            // Uses tran.AccountId as it stands now, which may be a value set before this call or
            // null when no account was found above.
            AccountSegment segment = AccountHelper.GetSegment(tran.AccountId, dc);
            if (segment != null)
            {
                tran.AccountSegmentId = segment.Id;
                tran.AccountSegmentDescription = segment.Description;
            }
        }

        /// <summary>
        /// Assigns each argument exactly as given, nulls included, with no client-code check; note
        /// that address4 is stored as the collection town.
        /// </summary>
        public static void SetCollectionAddressValues(Transaction tran, int? addressId, string addressNo, string addressName, string address1, string address2, string address3, string address4, string county, string postcode, string addressType, int? addressTypeId)
        {
            tran.AddressId = addressId;
            tran.CollectionAddressNo = addressNo;
            tran.CollectionAddressName = addressName;
            tran.CollectionAddress1 = address1;
            tran.CollectionAddress2 = address2;
            tran.CollectionAddress3 = address3;
            tran.CollectionTown = address4;
            tran.CollectionCounty = county;
            tran.CollectionPostcode = postcode;
            tran.CollectionAddressType = addressType;
            tran.CollectionAddressTypeId = addressTypeId;
        }

        /// <summary>
        /// A null address leaves the transaction unchanged.
        /// </summary>
        public static void SetCollectionAddressValues(Transaction tran, Address add, ZalroniaDataContext dc)
        {
            if (add != null)
            {
                tran.AddressId = add.Id;
                tran.CollectionAddressNo = add.AddressNo;
                tran.CollectionAddressName = add.Name;
                tran.CollectionAddress1 = add.Line1;
                tran.CollectionAddress2 = add.Line2;
                tran.CollectionAddress3 = add.Line3;
                tran.CollectionTown = add.Town;
                tran.CollectionCounty = add.County;
                tran.CollectionPostcode = add.Postcode;
                // Missing address type and SIC code become empty strings rather than null, so
                // later string comparisons on them do not need null checks.
                tran.CollectionAddressType = (add.AddressType != null) ? add.AddressType.Code : "";
                tran.CollectionAddressTypeId = add.AddressTypeId;
                tran.SicCode = (add.SicCode != null) ? add.SicCode.Code : "";

                // As in AddAccountAddress, the external references are copied only for the
                // TelroBex client code.
                if (ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc)) == ClientCode.TelroBex)
                {
                    tran.ExternalRef1 = add.ExternalReference1;
                    tran.ExternalRef2 = add.ExternalReference2;
                    tran.ExternalRef3 = add.ExternalReference3;
                    tran.ExternalRef4 = add.ExternalReference4;
                }
            }
        }

        /// <summary>
        /// Appends the on-stop marker first and the override notes after it, so the marker always
        /// sits between the existing notes and the override text.
        /// </summary>
        public static void SetTransactionOnStopAndNotes(Transaction tran, int? addressId, int? accountId, string overrideNotes, ZalroniaDataContext dc)
        {
            if (OnStopHelper.IsOnStop(addressId, accountId, dc))
            {
                // String concatenation treats null notes as empty, so a transaction with no notes
                // gets " ON STOP" with a leading space.
                tran.Notes = tran.Notes + " ON STOP";
            }

            // Example: notes "Gate code", on stop, override "Call ahead" gives "Gate code ON STOP
            // - Call ahead"; with no notes and not on stop the result is just "Call ahead".
            if (!string.IsNullOrEmpty(overrideNotes))
            {
                if (string.IsNullOrEmpty(tran.Notes))
                {
                    tran.Notes = overrideNotes;
                }
                else
                {
                    tran.Notes = tran.Notes + " - " + overrideNotes;
                }
            }
        }

        /// <summary>
        /// Pairs a product code with its volume-weighted share; used only by
        /// UpdateRecycleRatiosByVolume to hold per-component values before they are scaled to the
        /// net weight.
        /// </summary>
        private class RelativeWeight
        {
            public string ProductCode { get; set; }
            public decimal Value { get; set; }
        }

        /// <summary>
        /// Builds a one-element list for the product itself, taken as 100 percent of the load, with
        /// its diversion percentages resolved for the outlet and event time.
        /// </summary>
        public static List<TransactionItemComponent> GenerateTransactionItemComponentsFromComponentProduct(Product product, int addressId, int? outletId, decimal weight, DateTime? eventTimestamp, string user, ZalroniaDataContext dc)
        {
            var componentPercentage = 100;

            // The recycled and energy-recovered flags and percentages copied into the component
            // all come from this one lookup.
            var wasteDestination = ProductWasteDestinationHelper.GetProductDiversionPercentages(product, outletId, eventTimestamp, dc);

            var components = new List<TransactionItemComponent>();
            var com = new TransactionItemComponent
            {
                Created = DateTime.Now,
                CreatedBy = user,
                Calculated = true,
                ProductId = product.Id,
                Name = (product != null) ? product.Code : "",
                Description = (product != null) ? product.Description : "",
                ValueOf = componentPercentage,
                UnitOfSaleCode = (product.UnitOfSale != null) ? product.UnitOfSale.Code : "",
                UnitOfSaleDescription = (product.UnitOfSale != null) ? product.UnitOfSale.Description : "",
                Recyle = wasteDestination.Recycled,
                RecycledPercentage = wasteDestination.RecyclePercentage,
                EnergyRecovered = wasteDestination.EnergyRecovered,
                EnergyRecoveredPercentage = wasteDestination.EnergyRecoveryPercentage
            };


            // Quantity depends on the unit of sale code, compared case-insensitively; a product
            // with no unit of sale has an empty code and takes the final branch.
            if (com.UnitOfSaleCode.ToLower() == "kg")
            {
                if (weight > 0)
                {
                    // For kg, ValueOf is a percentage of the weight: ValueOf 100 and weight 250
                    // give 250; with weight zero or below, Quantity is not assigned.
                    com.Quantity = com.ValueOf * (weight / 100);
                }
            }
            else if (com.UnitOfSaleCode.ToLower() == "each")
            {
                // For each-based units the quantity is the fixed 100, whatever the weight.
                com.Quantity = componentPercentage;
            }
            else
            {
                // Any other unit multiplies directly: ValueOf 100 and weight 2 give 200.
                com.Quantity = com.ValueOf * weight; //TonsVolumeEach
            }

            // Diversion amounts are only computed for a non-zero quantity; percentages are applied
            // per 100 units of quantity.
            if (com.Quantity != null && com.Quantity != 0)
            {
                // Example: quantity 250, recycled 60 percent and energy 30 percent give 60 × 2.5 =
                // 150 recycled and 30 × 2.5 = 75 energy recovered.
                com.RecycledAmount = com.RecycledPercentage * (com.Quantity / componentPercentage);
                com.EnergyRecoveredAmount = com.EnergyRecoveredPercentage * (com.Quantity / componentPercentage);
            }

            // Landfill is the remainder after both diversions, with missing amounts counted as
            // zero; in the example above it is 250 − 150 − 75 = 25.
            com.LandfilledAmount = com.Quantity ?? 0;
            com.LandfilledAmount = com.LandfilledAmount - (com.RecycledAmount ?? 0);
            com.LandfilledAmount = com.LandfilledAmount - (com.EnergyRecoveredAmount ?? 0);

            components.Add(com);
            return components;
        }

        /// <summary>
        /// Creates one component per product component that has a linked Product1; entries without
        /// one are skipped, so the result can be shorter than the input or empty.
        /// </summary>
        public static List<TransactionItemComponent> CreateComponentList(List<ProductComponent> productComs, int? outletId, decimal weight, DateTime? eventTimestamp, string user, ZalroniaDataContext dc)
        {
            var componentPercentage = 100;
            //Create the transaction item components
            var components = new List<TransactionItemComponent>();
            foreach (var productCom in productComs)
            {
                if (productCom.Product1 != null)
                {
                    // Diversion percentages come from the linked component product, not from the
                    // parent product.
                    var wasteDestination = ProductWasteDestinationHelper.GetProductDiversionPercentages(productCom.Product1, outletId, eventTimestamp, dc);

                    // ValueOf and the unit of sale are taken from the ProductComponent row, not
                    // from the linked product.
                    var com = new TransactionItemComponent
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        Calculated = true,
                        ProductId = productCom.Product1.Id,
                        Name = (productCom.Product1 != null) ? productCom.Product1.Code : "",
                        Description = (productCom.Product1 != null) ? productCom.Product1.Description : "",
                        ValueOf = productCom.ValueOf,
                        UnitOfSaleCode = (productCom.UnitOfSale != null) ? productCom.UnitOfSale.Code : "",
                        UnitOfSaleDescription = (productCom.UnitOfSale != null) ? productCom.UnitOfSale.Description : "",
                        Recyle = wasteDestination.Recycled,
                        RecycledPercentage = wasteDestination.RecyclePercentage,
                        EnergyRecovered = wasteDestination.EnergyRecovered,
                        EnergyRecoveredPercentage = wasteDestination.EnergyRecoveryPercentage
                    };

                    // Unlike the single-product and handheld builders there is no "each" branch,
                    // so each-based components fall into the multiply branch and scale with the
                    // weight.
                    if (com.UnitOfSaleCode.ToLower() == "kg")
                    {
                        if (weight > 0)
                        {
                            // Example: a kg component with ValueOf 40 on a 500 weight gets 40 × 5
                            // = 200.
                            com.Quantity = productCom.ValueOf * (weight / 100);
                        }
                    }
                    else
                    {
                        com.Quantity = productCom.ValueOf * weight; //TonsVolumeEach
                    }

                    // Same split as the other builders: with quantity 200 and 50 percent recycled,
                    // RecycledAmount is 50 × 2 = 100.
                    if (com.Quantity != null && com.Quantity != 0)
                    {
                        com.RecycledAmount = com.RecycledPercentage * (com.Quantity / componentPercentage);
                        com.EnergyRecoveredAmount = com.EnergyRecoveredPercentage * (com.Quantity / componentPercentage);
                    }

                    // Landfilled amount is the quantity less both diversion amounts, missing
                    // amounts counting as zero.
                    com.LandfilledAmount = com.Quantity ?? 0;
                    com.LandfilledAmount = com.LandfilledAmount - (com.RecycledAmount ?? 0);
                    com.LandfilledAmount = com.LandfilledAmount - (com.EnergyRecoveredAmount ?? 0);
                    components.Add(com);
                }
            }

            return components;
        }

        /// <summary>
        /// Returns an empty list unless weight is positive; a null productId or skipJobId means
        /// that filter is not applied.
        /// </summary>
        public static List<TransactionItemComponent> GenerateTransactionItemComponents(int? productId, long? skipJobId, int addressId, int? outletId, decimal weight, DateTime? eventTimestamp, string user, ZalroniaDataContext dc)
        {
            var components = new List<TransactionItemComponent>();

            // Deleted and stock-control components are excluded before the address choice below.
            if (weight > 0)
            {
                //Find the components
                var productComs = dc.ProductComponents.Where(a => a.Deleted == false
                                                                && (productId != null ? a.ProductId == productId : true)
                                                                && (skipJobId != null ? a.SkipJobId == skipJobId : true)
                                                                && a.IsStockControl == false).ToList();

                //See if there are any specific components for this address
                if (productComs.Count(a => a.AddressId == addressId) > 0)
                {
                    productComs = productComs.Where(a => a.AddressId == addressId).ToList();
                }
                else //else choose non address components
                {
                    productComs = productComs.Where(a => a.AddressId == null).ToList();
                }

                // Component rows are loaded into memory first, so the address filtering above runs
                // on the in-memory list.
                return CreateComponentList(productComs, outletId, weight, eventTimestamp, user, dc);
            }

            return new List<TransactionItemComponent>();
        }

        /// <summary>
        /// Uses every undeleted component attached to the given skip order, with no address
        /// preference; a weight of zero or below gives an empty list.
        /// </summary>
        public static List<TransactionItemComponent> GenerateTransactionItemComponentsFromSkipOrder(long? orderId, int addressId, int? outletId, decimal weight, DateTime? date, string user, ZalroniaDataContext dc)
        {
            if (weight > 0)
            {
                //Find the components
                var productComs = dc.ProductComponents.Where(a => a.Deleted == false
                                                                && a.SkipOrder.Id == orderId).ToList();

                return CreateComponentList(productComs, outletId, weight, date, user, dc);
            }

            return new List<TransactionItemComponent>();
        }

        /// <summary>
        /// Builds one component for a product identified by code, with the percentage supplied by
        /// the caller as valueOf; an unknown code returns null rather than a component.
        /// </summary>
        public static TransactionItemComponent GenerateTransactionItemComponentFromHandheld(string productCode, int? outletId, int addressId, decimal valueOf, decimal weight, DateTime? eventTimestamp, string user, ZalroniaDataContext dc)
        {
            var componentPercentage = 100;
            var product = ProductHelper.GetProductFromCode(productCode, dc);

            if (product != null)
            {
                var wasteDestination = ProductWasteDestinationHelper.GetProductDiversionPercentages(product, outletId, eventTimestamp, dc);

                var com = new TransactionItemComponent
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    Calculated = true,
                    Recyle = wasteDestination.Recycled,
                    Name = product.Code,
                    Description = product.Description,
                    ValueOf = valueOf,
                    UnitOfSaleCode = (product.UnitOfSale != null) ? product.UnitOfSale.Code : "",
                    UnitOfSaleDescription = (product.UnitOfSale != null) ? product.UnitOfSale.Description : "",
                    RecycledPercentage = wasteDestination.RecyclePercentage,
                    ProductId = product.Id,
                    EnergyRecovered = wasteDestination.EnergyRecovered,
                    EnergyRecoveredPercentage = wasteDestination.EnergyRecoveryPercentage
                };

                // Same unit-of-sale rules as the single-product builder, except that "each" uses
                // valueOf rather than a fixed 100.
                if (com.UnitOfSaleCode.ToLower() == "kg")
                {
                    if (weight > 0)
                    {
                        // Example: valueOf 25 on a weight of 800 in kg gives 25 × 8 = 200.
                        com.Quantity = (valueOf * (weight / 100));
                    }
                }
                else if (com.UnitOfSaleCode.ToLower() == "each")
                {
                    // Each-based items take valueOf as the count, ignoring the weight.
                    com.Quantity = valueOf;
                }
                else
                {
                    com.Quantity = valueOf * weight;  //TonsVolumeEach
                }


                // Example: quantity 200 with 10 percent energy recovery gives 10 × 2 = 20 energy
                // recovered; with no recycling the landfilled amount is 180.
                if (com.Quantity != null && com.Quantity != 0)
                {
                    com.RecycledAmount = com.RecycledPercentage * (com.Quantity / componentPercentage);
                    com.EnergyRecoveredAmount = com.EnergyRecoveredPercentage * (com.Quantity / componentPercentage);
                }
                com.LandfilledAmount = com.Quantity ?? 0;
                com.LandfilledAmount = com.LandfilledAmount - (com.RecycledAmount ?? 0);
                com.LandfilledAmount = com.LandfilledAmount - (com.EnergyRecoveredAmount ?? 0);

                return com;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the first undeleted transaction with this ticket number, or null; if several
        /// match, which one comes back is not defined.
        /// </summary>
        public static Transaction GetTransactionByTicketNo(string ticketNo, ZalroniaDataContext dc)
        {
            return dc.Transactions.Where(a => a.Deleted == false &&
                                              a.TicketNo == ticketNo).FirstOrDefault();
        }

        /// <summary>
        /// Returns a transaction item, not a transaction, restricted to weighbridge ticket events
        /// and compared on the ticket number's string form.
        /// </summary>
        public static TransactionItem GetTransactionByTipTicketNo(string tipTicketNo, ZalroniaDataContext dc)
        {
            return dc.TransactionItems.Where(a => a.Deleted == false
                                            && a.Transaction.TicketNo != null && a.Transaction.TicketNo.ToString() == tipTicketNo
                                            && a.Transaction.EventTypeId == (int)Zalronia.Core.Transaction.EventType.WeighbridgeTicket).FirstOrDefault();
        }

        /// <summary>
        /// Does not filter deleted items; returns null when no item has this id.
        /// </summary>
        public static string GetTicketNoByTransactionItemId(long? transactionItemId, ZalroniaDataContext dc)
        {
            return dc.TransactionItems.Where(x => x.Id == transactionItemId).Select(x => x.Transaction.TicketNo).FirstOrDefault();
        }

        /// <summary>
        /// When invoiceId is given, the transaction must also have an undeleted item on that
        /// invoice; only skip ticket, daily report, flytip and batch ticket event types match.
        /// </summary>
        public static Transaction GetTransactionBySkipTicketId(long? skipTicketId, long? invoiceId, ZalroniaDataContext dc)
        {
            return dc.Transactions.Where(a => a.Deleted == false &&
                                              (a.SkipTicketId == skipTicketId)
                                              && (invoiceId != null ? a.TransactionItems.Any(i => i.InvoiceId == invoiceId && i.Deleted == false) : true)
                                              && (a.EventTypeId == (int)Core.Transaction.EventType.SkipTicket || a.EventTypeId == (int)Core.Transaction.EventType.DailyReport
                                                    || a.EventTypeId == (int)Core.Transaction.EventType.Flytip || a.EventTypeId == (int)Core.Transaction.EventType.BatchTicket)
                                              ).FirstOrDefault();
        }

        /// <summary>
        /// Same shape as the skip ticket lookup, limited to material ticket, daily report and batch
        /// ticket event types.
        /// </summary>
        public static Transaction GetTransactionByMaterialTicketId(long? materialTicketId, long? invoiceId, ZalroniaDataContext dc)
        {
            return dc.Transactions.Where(a => a.Deleted == false &&
                                              (a.MaterialTicketId == materialTicketId)
                                              && (invoiceId != null ? a.TransactionItems.Any(i => i.InvoiceId == invoiceId && i.Deleted == false) : true)
                                              && (a.EventTypeId == (int)Core.Transaction.EventType.MaterialTicket 
                                                  || a.EventTypeId == (int)Core.Transaction.EventType.DailyReport 
                                                  || a.EventTypeId == (int)Core.Transaction.EventType.BatchTicket)
                                              ).FirstOrDefault();
        }

        /// <summary>
        /// Matches only transactions of the skip exchange event type for this batch ticket id.
        /// </summary>
        public static Transaction GetTransactionByBatchTicketId(long? batchTicketId, ZalroniaDataContext dc)
        {
            return dc.Transactions.Where(a => a.Deleted == false && a.BatchTicketId == batchTicketId && a.EventTypeId == (int)Zalronia.Core.Transaction.EventType.SkipExchange).FirstOrDefault();
        }
        /// <summary>
        /// First undeleted transaction linked to the weighbridge ticket, with no event type
        /// restriction.
        /// </summary>
        public static Transaction GetTransactionByWeighbridgeTicketId(long? weighbridgeTicketId, ZalroniaDataContext dc)
        {
            return dc.Transactions.Where(a => a.Deleted == false && a.WeighbridgeTicketId == weighbridgeTicketId).FirstOrDefault();
        }

        /// <summary>
        /// First undeleted transaction linked to the collection; there is no event type filter and
        /// no ordering.
        /// </summary>
        public static Transaction GetTransactionByCollectionId(long? collectionId, ZalroniaDataContext dc)
        {
            return dc.Transactions.Where(a => a.Deleted == false
                                            && a.CollectionId == collectionId
                                          ).FirstOrDefault();
        }



        /// <summary>
        /// Goes through the item, so a deleted item yields null even when its transaction still
        /// exists.
        /// </summary>
        public static Transaction GetTransactionByTransItemId(long id, ZalroniaDataContext dc)
        {
            return dc.TransactionItems.Where(a => a.Deleted == false
                                                    && a.Id == id
                                                ).Select(a => a.Transaction).FirstOrDefault();
        }

        /// <summary>
        /// Finds the transaction through its first undeleted item that references the contract
        /// item.
        /// </summary>
        public static Transaction GetTransactionByContractItemId(long? id, ZalroniaDataContext dc)
        {
            return dc.TransactionItems.Where(a => a.Deleted == false && a.ContractItemId == id).Select(a => a.Transaction).FirstOrDefault();
        }

        /// <summary>
        /// SingleOrDefault throws if more than one row matches; deleted items are returned too,
        /// since Deleted is not checked.
        /// </summary>
        public static TransactionItem GetTransactionItemById(long? id, ZalroniaDataContext dc)
        {
            return (from ti in dc.TransactionItems
                    where ti.Id == id
                    select ti).SingleOrDefault();
        }


        /// <summary>
        /// Yields one entry per matched item, so account ids repeat for items on the same
        /// transaction, may be null, and ids with no item are simply absent.
        /// </summary>
        public static List<int?> GetAccountIdsByTransactionItemIds(long[] ids, ZalroniaDataContext dc)
        {
            // Find
            return dc.TransactionItems.Where(a => ids.Contains(a.Id)).Select(a => a.Transaction.AccountId).ToList();
        }

        /// <summary>
        /// Re-spreads the item's net weight across its components in proportion to ValueOf times a
        /// volume conversion factor, then recomputes each diversion amount; nothing changes unless
        /// the wasteanalysisbyvolume setting casts to true.
        /// </summary>
        public static void UpdateRecycleRatiosByVolume(TransactionItem ti, ZalroniaDataContext dc)
        {
            var percent = 100;

            // weight by volume if set and weight is not 0, else by weight
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wasteanalysisbyvolume", dc), true))
            {
                // The conversion factor is the EWC code's conversion when present, otherwise the
                // product's own positive conversion, otherwise 1; deleted components and deleted
                // products are left out.
                var productsVolume = (from tic in ti.TransactionItemComponents
                                      join p in dc.Products on tic.ProductId equals p.Id
                                      where !tic.Deleted && !p.Deleted
                                      select new { tic, p })
                                .Select(a => new RelativeWeight
                                {
                                    ProductCode = a.p.Code,
                                    Value = (a.tic.ValueOf ?? 0) * ((a.p.EWCCode != null && a.p.EWCCode.Conversion != null) ? a.p.EWCCode.Conversion.Value : (a.p.Conversion != null && a.p.Conversion > 0) ? a.p.Conversion.Value : 1)
                                }).ToList();

                // Skipped when there are no values or they sum to zero, which also keeps the
                // division below from dividing by zero.
                if (productsVolume != null && productsVolume.Count > 0 && productsVolume.Sum(x => x.Value) > 0)
                {
                    decimal? sumProducts = productsVolume.Sum(x => x.Value);

                    foreach (var tic in ti.TransactionItemComponents)
                    {
                        // Components are matched to values by product code against the component
                        // Name; a component with no match keeps its current amounts.
                        var relativeWeight = productsVolume.FirstOrDefault(x => x.ProductCode == tic.Name);
                        if (relativeWeight == null)
                        {
                            continue;
                        }

                        // Example: values 60 and 80 (sum 140) on a net weight of 700 give
                        // quantities of 300 and 400.
                        decimal? value = ti.Netweight / sumProducts * relativeWeight.Value;

                        tic.Quantity = value;

                        // A percentage of zero or less sets the amount to null rather than zero;
                        // the landfill step below still treats it as zero.
                        if (tic.RecycledPercentage > 0)
                        {
                            tic.RecycledAmount = value * (tic.RecycledPercentage / percent);
                        }
                        else
                        {
                            tic.RecycledAmount = null;
                        }

                        if (tic.EnergyRecoveredPercentage > 0)
                        {
                            // Here the percentage is divided by 100 first: 400 at 25 percent gives
                            // 100.
                            tic.EnergyRecoveredAmount = value * (tic.EnergyRecoveredPercentage / percent);
                        }
                        else
                        {
                            tic.EnergyRecoveredAmount = null;
                        }

                        // Landfill is the rescaled quantity less both amounts, so 400 − 100 = 300
                        // when nothing is recycled.
                        tic.LandfilledAmount = value;
                        tic.LandfilledAmount = tic.LandfilledAmount - (tic.RecycledAmount ?? 0);
                        tic.LandfilledAmount = tic.LandfilledAmount - (tic.EnergyRecoveredAmount ?? 0);
                    }
                }
            }
        }

        /// <summary>
        /// Turns "code$percent;code$percent" into a dictionary; segments without exactly one '$'
        /// are ignored, and a null or empty string gives an empty dictionary.
        /// </summary>
        public static Dictionary<string, int> ParseWasteAllocationString(string wasteAllocation)
        {
            // Parse the waste allocation array (gfs code $ percentage ; ...)
            var wasteAllocationMaterialArray = new Dictionary<string, int>();

            if (!string.IsNullOrEmpty(wasteAllocation))
            {
                var splitGrid = wasteAllocation.Split(';');

                foreach (var grid in splitGrid)
                {
                    try
                    {
                        var gridArray = grid.Split('$');

                        // Example: "A$60;B$40;" gives A=60 and B=40, while the empty segment after
                        // the trailing ';' is skipped.
                        if (gridArray.Length == 2)
                        {
                            // A percent that is not an integer, or a code already added, throws
                            // inside the try and is dropped, so the first occurrence of a code
                            // wins.
                            wasteAllocationMaterialArray.Add(gridArray[0], int.Parse(gridArray[1]));
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }

            return wasteAllocationMaterialArray;
        }

        /// <summary>
        /// Same format and skipping rules as the integer parser, but values such as "A$12.5" keep
        /// their fractions; decimal.Parse reads them in the current culture.
        /// </summary>
        public static Dictionary<string, decimal> ParseWasteAllocationStringWithDecimals(string wasteAllocation)
        {
            // Parse the waste allocation array (gfs code $ percentage ; ...)
            var wasteAllocationMaterialArray = new Dictionary<string, decimal>();

            if (!string.IsNullOrEmpty(wasteAllocation))
            {
                var splitGrid = wasteAllocation.Split(';');

                foreach (var grid in splitGrid)
                {
                    try
                    {
                        var gridArray = grid.Split('$');

                        if (gridArray.Length == 2)
                        {
                            wasteAllocationMaterialArray.Add(gridArray[0], decimal.Parse(gridArray[1]));
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }

            return wasteAllocationMaterialArray;
        }

        /// <summary>
        /// Adds up the integer percents and returns true only for a total of exactly 100; unlike
        /// the parsers, repeated codes are each counted.
        /// </summary>
        public static bool DoesWasteAllocationMeet100Percent(string wasteAllocation)
        {
            int percentTotal = 0;

            // Parse the waste allocation array (gfs code $ percentage ; ...)
            if (!string.IsNullOrEmpty(wasteAllocation))
            {
                var splitGrid = wasteAllocation.Split(';');

                foreach (var grid in splitGrid)
                {
                    try
                    {
                        var gridArray = grid.Split('$');
                        if (gridArray.Length == 2)
                        {
                            // Entries that fail int.Parse are skipped silently: "A$60;B$40" gives
                            // true, while "A$60;B$40.5" totals 60 and gives false.
                            percentTotal += int.Parse(gridArray[1]);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // Totals above 100 also fail, so "A$70;B$40" gives false.
            if (percentTotal == 100)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
