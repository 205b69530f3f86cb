/*
 * Static helpers on QuoteHelper that turn quote data into other records: account contacts, prices,
 * copied quote items, auto-added products, order documents and ready-mixed-concrete orders, plus
 * lookups by import reference. Every method that reads or writes data takes a ZalroniaDataContext,
 * and most call SubmitChanges on it themselves. ConvertRMCItems chains the others: it creates the
 * account and addresses, then a price per chosen item through CreatePriceFromQuoteItem, then the
 * order, and finally marks the quote WON and commits. CopyQuoteItems works in two passes, first
 * cloning items and then re-linking parent and child items to the new ids.
 */
namespace FenbeNia.Quotes
{
    using System;
    using System.Collections.Generic;
    using System.Data.Linq;
    using System.Linq;
    using FenbeNia;
    using FenbeNia.Prices;
    using Zalronia.Core;
    using Zalronia.DataBase;
    using ZalroniaStoreDatabase;

    public partial class QuoteHelper
    {
        #region Methods
        /// <summary>
        /// Create an account contact
        /// </summary>
        public static Contact CreateContactFromQuoteContactDetails(Quote quote, string userName, ZalroniaDataContext dc)
        {
            // Reads the setting that says whether first name and surname are stored separately on
            // the quote; false is passed to CastAsBool as the fallback.
            var separateNames = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultsavenamesurnameseperately", dc), false);
            var firstName = "";
            var sureName = "";
            if (!separateNames)
            {
                // Only the first two space-separated words are used: "Anna Maria Smith" gives
                // firstName "Anna" and surname "Maria", and "Smith" is dropped. A double space
                // makes name[1] an empty string, so the surname ends up empty.
                string[] name = quote.QuoteContactName.Split(' ');
                // A single word or an empty name gives a one-element array, so the whole name
                // becomes the first name and the surname stays "".
                if (name.Length <= 1)
                {
                    firstName = quote.QuoteContactName;
                }
                else if (name.Length > 1)
                {
                    firstName = name[0];
                    sureName = name[1];
                }
            }
            else
            {
                // In separate-names mode both fields are taken as they stand, with no splitting.
                firstName = quote.QuoteContactName;
                sureName = quote.QuoteContactSurname; 
            }

            // A live contact counts as a duplicate if the first name and email match and the quote
            // gives no surname, or if first name, surname and email all match. With no surname,
            // "Anna" with an email matches an existing "Anna Smith" with that email, so no contact
            // is made.
            if (!dc.Contacts.Where(a => a.Deleted == false && ((a.FirstName == firstName && sureName == "" && a.Email == quote.QuoteContactEmail) || (a.FirstName == firstName && a.Surname == sureName && a.Email == quote.QuoteContactEmail))).Any())
            {
                // The created and modified stamps both use the current local time, and the contact
                // type comes from the quote.
                Contact contact = new Contact()
                {
                    Created = DateTime.Now,
                    CreatedBy = userName,
                    LastModified = DateTime.Now,
                    LastModifiedUser = userName,
                    FirstName = firstName,
                    Surname = sureName,
                    OfficeTel = quote.QuoteContactTel,
                    Email = quote.QuoteContactEmail,
                    ContactTypeId = quote.QuoteContactTypeId
                };

                // The display name is only filled in separate-names mode, and only if nothing has
                // set it yet.
                if (separateNames && string.IsNullOrEmpty(contact.DisplayName))
                {
                    contact.DisplayName = firstName + " " + sureName;
                }

                // The invoice email flag is copied from the account only when the setting is on,
                // the contact has an email and the quote has an account.
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteconvertsetcontactrei", dc), false) && !string.IsNullOrWhiteSpace(contact.Email) && quote.Account != null)
                {
                    contact.ReceiveEmailInvoices = quote.Account.EmailInvoices;
                }

                dc.Contacts.InsertOnSubmit(contact);

                // The insert is submitted before logging so that contact.Id holds the stored id
                // when it is written to the log.
                dc.SubmitChanges();

                string logString = "Account contact created from Quote Id " + quote.Id;
                FenbeNia.LogHelper.Log(LogAction.Create, logString, null, null, contact.Id.ToString(), LogType.Contact, dc);

                return contact;
            }
            // Null means a matching contact already exists, so callers must allow for no contact
            // coming back.
            return null;
        }

        /// <summary>
        /// Create or Update a price based on the quote items properties
        /// </summary>
        private static Int32 CreatePriceFromQuoteItem(QuoteItem quoteItem, string userName, ZalroniaDataContext dc)
        {
            // A time on the quote item's start date is dropped by formatting the date and parsing
            // it back at midnight, so 14:30 on a day becomes 00:00 that day. With no start date,
            // today is used.
            var startDate = (quoteItem.StartDate.HasValue) ? Convert.ToDateTime(quoteItem.StartDate.Value.ToShortDateString() + " 00:00:00") : DateTime.Today;
            Decimal? buyRate = null;
            Decimal? sellRate = null;
            // A cash quote's product price is a buy rate; any other quote's price is a sell rate.
            // The other rate stays null.
            if (quoteItem.Quote.CashQuote)
            {
                buyRate = quoteItem.ProductPrice;
            }
            else
            {
                sellRate = quoteItem.ProductPrice;
            }

            Int32? outletPriceId = quoteItem.OutletId;
            // When the skip setting is on, skip quotes (compared without regard to case) get
            // prices with no outlet. This null outlet is used both for the lookup and for every
            // price written below.
            if (AppConfig.Value.Skip.AutoCreatePriceExcludeOutlet && quoteItem.Quote.QuoteType.ToLower() == "skip")
            {
                outletPriceId = null;
            }
            // Looks up the current price for the same product, unit of sale, waste type product,
            // delivery address, account, outlet, zone and buy/sell key. The id found is passed on
            // to CreateUpdatePrice with the same key values.
            var priceId = PriceHelper.GetCurrentPriceId(
                quoteItem.ProductId,
                quoteItem.UnitOfSaleId,
                quoteItem.WasteTypeProductId,
                quoteItem.Quote.DeliveryAddressId,
                quoteItem.Quote.AccountId,
                outletPriceId,
                quoteItem.Quote.ZoneId
                , buyOrSell: quoteItem.ProductPriceBuyOrSell,
                dc: dc);

            // The product's tax-inclusive flag applies only to the main price; the WL price below
            // is always written with taxInclusive false.
            var taxInclusive = ProductHelper.IsTaxInclusive(quoteItem.ProductId, dc);

            priceId = PriceHelper.CreateUpdatePrice(priceId,
                    startDate,
                    buyRate,
                    sellRate,
                    quoteItem.ProductId,
                    quoteItem.UnitOfSaleId,
                    quoteItem.WasteTypeProductId,
                    quoteItem.Quote.DeliveryAddressId,
                    quoteItem.Quote.AccountId,
                    outletPriceId,
                    quoteItem.Quote.ZoneId,
                    buyOrSell: quoteItem.ProductPriceBuyOrSell,
                    taxInclusive: taxInclusive,
                    minPrice: quoteItem.MinPrice,
                    maxPrice: quoteItem.MaxPrice,
                    user: userName,
                    dc: dc);

            // Loads the price entity by the returned id so that haulage bands and min/max can be
            // set on it. These edits are tracked by dc and saved by a later SubmitChanges on it,
            // such as the one at the end of ConvertRMCItems.
            Price priceToUpdate = dc.Prices.SingleOrDefault(p => p.Id == priceId);

            // Haulage bands are set only when the price was found and fabricated load calculation
            // is off.
            if (priceToUpdate != null && !AppConfig.Value.Material.FabricatedLoadCalculation)
            {
                if (AppConfig.Value.Quote.ConvertHaulBuy)
                {
                    // All three cost bands get the same haulage buy value.
                    priceToUpdate.HaulageCostBand1 = quoteItem.HaulageBuy;
                    priceToUpdate.HaulageCostBand2 = quoteItem.HaulageBuy;
                    priceToUpdate.HaulageCostBand3 = quoteItem.HaulageBuy;
                }

                if (AppConfig.Value.Quote.ConvertHaulSell)
                {
                    // Each sell band is haulage sell plus product price, so haulage 20 and price
                    // 100 give 120 in every band. If either value is null, the band becomes null.
                    priceToUpdate.HaulageSellBand1 = quoteItem.HaulageSell + quoteItem.ProductPrice;
                    priceToUpdate.HaulageSellBand2 = quoteItem.HaulageSell + quoteItem.ProductPrice;
                    priceToUpdate.HaulageSellBand3 = quoteItem.HaulageSell + quoteItem.ProductPrice;
                }
            }
            // Min and max prices are set whatever the fabricated load setting is.
            priceToUpdate.MinPrice = quoteItem.MinPrice;
            priceToUpdate.MaxPrice = quoteItem.MaxPrice;
            // If UOS == EACH, CREATE IN WEIGH LOAD
            if (quoteItem.UnitOfSale != null)
            {
                // An item sold as "EACH" also gets a price under the "WL" unit of sale, if that
                // unit is chargeable for a cash or non-cash quote as this one is. That call passes
                // no existing id, and the id it returns is ignored.
                if (quoteItem.UnitOfSale.Code == "EACH")
                {

                    if (UnitOfSaleHelper.GetUnitOfSaleChargableFromCode("WL", quoteItem.Quote.CashQuote, dc))
                    {
                        PriceHelper.CreateUpdatePrice(null,
                            startDate,
                            buyRate,
                            sellRate,
                            quoteItem.ProductId,
                            UnitOfSaleHelper.GetUnitOfSaleIdFromCode("WL", dc, true),
                            quoteItem.WasteTypeProductId,
                            quoteItem.Quote.DeliveryAddressId,
                            quoteItem.Quote.AccountId,
                            outletPriceId,
                            quoteItem.Quote.ZoneId,
                            buyOrSell: quoteItem.ProductPriceBuyOrSell,
                            minPrice: quoteItem.MinPrice,
                            maxPrice: quoteItem.MaxPrice,
                            taxInclusive: false,
                            user: userName,
                            dc: dc);
                    }
                }
            }
            // The method returns the id of the main price, not of the WL price.
            return (Int32)priceId;
        }

        /// <summary>
        /// Method to copy quote items from a copied quote into a new quote.
        /// </summary>
        /// <param name="quoteId">New quote id</param>
        /// <param name="copiedQuoteId">Copied quote id</param>
        /// <param name="user">Current user</param>
        /// <param name="dc">ZalroniaDataContext</param>
        public static void CopyQuoteItems(Int32? quoteId, Int32 copiedQuoteId, String user, ZalroniaDataContext dc)
        {
            // If either the target quote or the source quote is not found, nothing is copied.
            var quote = dc.Quotes.Where(a => a.Id == quoteId).FirstOrDefault();
            var copiedQuote = dc.Quotes.Where(a => a.Id == copiedQuoteId).FirstOrDefault();

            if (quote != null && copiedQuote != null)
            {
                // Records, for each clone, its new id, the source item's id and the source item's
                // parent id, for use in the re-linking pass.
                var linkedRecords = new List<CopyItemParentLink>();

                // Only live items are cloned. Converted is reset to false and the created stamps
                // are new. Id and ParentQuoteItemId are not copied; the parent is restored in the
                // second pass.
                foreach (var item in copiedQuote.QuoteItems.Where(a => a.Deleted == false))
                {
                    QuoteItem newRecord = new QuoteItem()
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        LiveOnQuote = item.LiveOnQuote,
                        Converted = false,
                        CustomerReference = item.CustomerReference,
                        CustOrderNo = item.CustOrderNo,
                        CustOrderNoExpiresDate = item.CustOrderNoExpiresDate,
                        CustOrderNoExpiresJobCount = item.CustOrderNoExpiresJobCount,
                        Goods = item.Goods,
                        HaulageBuy = item.HaulageBuy,
                        HaulageBuyCode = item.HaulageBuyCode,
                        HaulageSell = item.HaulageSell,
                        HaulageSellCode = item.HaulageSellCode,
                        IncludeOnPrintedQuote = item.IncludeOnPrintedQuote,
                        Nett = item.Nett,
                        Notes = item.Notes,
                        OutletId = item.OutletId,
                        TipOutletId = item.TipOutletId,
                        PenId = item.PenId,
                        PricePerUnit = item.PricePerUnit,
                        ProductId = item.ProductId,
                        ProductPrice = item.ProductPrice,
                        ProductPriceBuyOrSell = item.ProductPriceBuyOrSell,
                        ProductPriceCH = item.ProductPriceCH,
                        Quantity = item.Quantity,
                        Ref1 = item.Ref1,
                        Ref2 = item.Ref2,
                        Ref3 = item.Ref3,
                        StartDate = item.StartDate,
                        SupplierId = item.SupplierId,
                        TaxAmount = item.TaxAmount,
                        TaxCode = item.TaxCode,
                        TonnageBuySell = item.TonnageBuySell,
                        TonnageCharge = item.TonnageCharge,
                        TonnageChargeValue = item.TonnageChargeValue,
                        TonnageChargeValueCH = item.TonnageChargeValueCH,
                        TonnageMin = item.TonnageMin,
                        TonnageMax = item.TonnageMax,
                        TonnageOverTNS = item.TonnageOverTNS,
                        TonnageOverTNSCH = item.TonnageOverTNSCH,
                        Total = item.Total,
                        UnitOfSaleId = item.UnitOfSaleId,
                        VATAmount = item.VATAmount,
                        VATCode = item.VATCode,
                        VehicleTypeId = item.VehicleTypeId,
                        WasteTypeProductId = item.WasteTypeProductId,
                        Frequency = item.Frequency,
                        CreateBinsForAddress = item.CreateBinsForAddress,
                        EWCCodeId = item.EWCCodeId,
                        SelfChargeUptoDate = item.SelfChargeUptoDate,
                        SelfContainedCharge = item.SelfContainedCharge,
                        LiftsPerWeek = item.LiftsPerWeek,
                        TableName = item.TableName
                    };

                    // The RMC detail is cloned as a new row with its own created stamps, not
                    // shared with the source item.
                    if (item.RMCQuoteItem != null)
                    {
                        newRecord.RMCQuoteItem = new RMCQuoteItem()
                        {
                            Created = DateTime.Now,
                            CreatedBy = user,
                            ActualCemCont = item.RMCQuoteItem.ActualCemCont,
                            AggregateSizeId = item.RMCQuoteItem.AggregateSizeId,
                            AggregateTypeId = item.RMCQuoteItem.AggregateTypeId,
                            BatchBookRef = item.RMCQuoteItem.BatchBookRef,
                            CementTypeId = item.RMCQuoteItem.CementTypeId,
                            ConcreteGradeId = item.RMCQuoteItem.ConcreteGradeId,
                            CustCemCont = item.RMCQuoteItem.CustCemCont,
                            HaulierCost = item.RMCQuoteItem.HaulierCost,
                            HaulierSell = item.RMCQuoteItem.HaulierSell,
                            HaulierUnitCost = item.RMCQuoteItem.HaulierUnitCost,
                            HaulierUnitSell = item.RMCQuoteItem.HaulierUnitSell,
                            Margin = item.RMCQuoteItem.Margin,
                            MixTypeId = item.RMCQuoteItem.MixTypeId,
                            NewtonStrength = item.RMCQuoteItem.NewtonStrength,
                            ProductCost = item.RMCQuoteItem.ProductCost,
                            ProductSell = item.RMCQuoteItem.ProductSell,
                            ProductUnitCost = item.RMCQuoteItem.ProductUnitCost,
                            ProductUnitSell = item.RMCQuoteItem.ProductUnitSell,
                            SlumpClassId = item.RMCQuoteItem.SlumpClassId,
                            SlumpId = item.RMCQuoteItem.SlumpId,
                            WaterCementRatio = item.RMCQuoteItem.WaterCementRatio
                        };
                    }

                    quote.QuoteItems.Add(newRecord);

                    // Submitting after each item gives newRecord.Id its stored value before it is
                    // recorded in linkedRecords.
                    dc.SubmitChanges();

                    linkedRecords.Add(new CopyItemParentLink
                    {
                        NewItemId = newRecord.Id,
                        CopiedItemId = item.Id,
                        ParentItemId = item.ParentQuoteItemId
                    });
                }

                // The second pass walks the parent id of every live child item. A parent with
                // several children appears once per child, so its children are pointed at the same
                // new parent more than once.
                var parentIds = copiedQuote.QuoteItems.Where(a => a.Deleted == false && a.ParentQuoteItemId.HasValue)
                                                        .Select(a => a.ParentQuoteItemId);

                foreach (var copiedParentId in parentIds)
                {
                    // The parent must itself have been cloned; a child whose parent was deleted
                    // keeps no parent on the new quote.
                    var newParentItem = linkedRecords.FirstOrDefault(a => a.CopiedItemId == copiedParentId);

                    if (newParentItem != null)
                    {
                        var childRecords = linkedRecords.Where(a => a.ParentItemId == copiedParentId);

                        foreach (var childRecord in childRecords)
                        {
                            // If items 10 (the parent) and 11 (its child) were cloned as 50 and
                            // 51, item 51 is loaded here and its parent is set to 50.
                            var newChildRecord = dc.QuoteItems.FirstOrDefault(a => a.Id == childRecord.NewItemId);

                            if (newChildRecord != null)
                            {
                                newChildRecord.ParentQuoteItemId = newParentItem.NewItemId;

                                dc.SubmitChanges();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method to add all Products with AutoQuote flag
        /// </summary>
        /// <param name="quoteId">The quote id</param>
        /// <param name="user">The current user</param>
        /// <param name="loggingResources">The logging resources</param>
        /// <param name="dc">The ZalroniaDataContext</param>
        public static void AutoFillProducts(Int32 quoteId, Int32? userCompanyId, String user, System.Resources.ResourceManager loggingResources, ZalroniaDataContext dc)
        {
            // Nothing is added if the quote does not exist.
            var quote = dc.Quotes.FirstOrDefault(a => a.Id == quoteId);

            if (quote != null)
            {
                // Every live product flagged AutoQuote is added to the quote in QuoteOrder order,
                // one quote item per product.
                var products = dc.Products.Where(a => a.Deleted == false && a.AutoQuote == true).OrderBy(a => a.QuoteOrder);

                foreach (var product in products)
                {
                    String defaultOutlet = "";

                    // The outlet code stays empty if the product has no outlet.
                    if (product.Outlet != null)
                    {
                        if (userCompanyId != null)
                        {
                            // With a user company, the product's outlet is used only when it
                            // belongs to that company, and either the quote has no address or no
                            // live address outlets, or one of the address's live outlets is the
                            // product's default outlet.
                            if (product.Outlet.CompanyId != null &&
                                product.Outlet.CompanyId == userCompanyId &&
                                ((quote.Address == null || !quote.Address.AddressOutlets.Any(a => a.Deleted == false)) ||
                                 quote.Address.AddressOutlets.Any(a => a.Deleted == false && a.Outlet.Id == product.DefaultOutletId)))
                            {
                                defaultOutlet = product.Outlet.Code;
                            }
                        }
                        else
                        {
                            // Without a user company, the product's outlet is always used.
                            defaultOutlet = product.Outlet.Code;
                        }
                    }

                    // Apart from the product code, unit of sale code (empty if the product has
                    // none), outlet code, quote type, load size and logging resources, the
                    // arguments are fixed empty strings, zeros, nulls, the current time and two
                    // flags. The null first argument and the quote id are passed on as well.
                    CreateOrUpdateQuoteItem(null,
                                                quoteId,
                                                user,
                                                product.Code,
                                                (product.UnitOfSale != null) ? product.UnitOfSale.Code : "",
                                                defaultOutlet,
                                                "",
                                                0,
                                                "",
                                                0,
                                                0,
                                                0,
                                                0,
                                                0,
                                                "",
                                                "",
                                                null,
                                                DateTime.Now,
                                                "",
                                                "",
                                                "",
                                                false,
                                                0,
                                                0,
                                                0,
                                                0,
                                                null,
                                                "",
                                                "",
                                                "",
                                                "",
                                                null,
                                                "",
                                                true,
                                                "",
                                                "",
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                "",
                                                "",
                                                "",
                                                "",
                                                "",
                                                quote.QuoteType,
                                                quote.LoadSize,
                                                loggingResources,
                                                0,
                                                null,
                                                null,
                                                dc);
                }
            }
        }

        /// <summary>
        /// Sets a quote item as converted
        /// </summary>
        public static void FlagItemAsConverted(QuoteItem item, string convertedBy, string orderNumber)
        {
            // Only the entity's fields are set; nothing is submitted here, so the caller must save
            // the change.
            item.Converted = true;
            item.ConvertedBy = convertedBy;
            item.ConvertedOrderNumber = orderNumber;
        }


        /// <summary>
        /// method to return an ARRAY of the quote types available
        /// </summary>
        public static string[] GetQuoteTypes(Boolean hasSkip, Boolean hasMaterial, Boolean hasTrade, Boolean hasRMC)
        {
            // Types come out in the fixed order SKIP, MATERIAL, TRADE, RMC, and all flags false
            // give an empty array.
            List<string> quoteTypes = new List<string>();

            if (hasSkip)
            {
                quoteTypes.Add("SKIP");
            }

            if (hasMaterial)
            {
                quoteTypes.Add("MATERIAL");
            }

            if (hasTrade)
            {
                quoteTypes.Add("TRADE");
            }

            if (hasRMC)
            {
                quoteTypes.Add("RMC");
            }

            return quoteTypes.ToArray();
        }

        /// <summary>
        /// method to return an ARRAY of the quote status codes available
        /// </summary>
        public static string[] GetStatuses(ZalroniaDataContext dc)
        {
            // Returns the codes of non-deleted statuses, ordered by SortOrder.
            return dc.QuoteStatus.Where(qs => !qs.Deleted).OrderBy(qs => qs.SortOrder).Select(qs => qs.Code).ToArray();
        }

        /// <summary>
        /// convert the system quote documents into order documents
        /// deals with address documents and order documents...
        /// </summary>
        public static void ConvertQuoteDocuments(Quote quote, long? skipOrderId, long? materialOrderId, long? tradeContractId, long? rmcOrderId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // Each of the quote's stored documents is routed by its Target; targets other than
            // "Address" and "Order" are skipped.
            var documents = DocumentHelper.GetDocuments(quote.Id.ToString(), StoreType.Quote, true, null, dcImage);

            foreach (var document in documents)
            {
                switch (document.Target)
                {
                    case "Address":

                        //copy to address if the quote has an address
                        if (quote.Address != null)
                        {
                            // The copy call takes the quote and address ids, not the document, so
                            // it runs once for each Address document found.
                            DocumentHelper.CopyAddressDocumentFromQuote(DocumentTargetType.Address, quote.Id, quote.Address.Id, user, dc, dcImage);
                        }

                        break;
                    case "Order":

                        // The first order id that is not null wins, checked in the order skip,
                        // material, trade contract, RMC.
                        StoreType storeType = StoreType.SkipOrder;
                        string targetId = "";

                        //copy to the order
                        if (skipOrderId != null)
                        {
                            storeType = StoreType.SkipOrder;
                            targetId = skipOrderId.ToString();
                        }
                        else if (materialOrderId != null)
                        {
                            storeType = StoreType.MaterialOrder;
                            targetId = materialOrderId.ToString();
                        }
                        else if (tradeContractId != null)
                        {
                            storeType = StoreType.Contract;
                            targetId = tradeContractId.ToString();
                        }
                        else if (rmcOrderId != null)
                        {
                            storeType = StoreType.RMCOrder;
                            targetId = rmcOrderId.ToString();
                        }

                        // With no order id at all, targetId stays empty and Order documents are
                        // not copied.
                        if (!String.IsNullOrEmpty(targetId))
                        {
                            DocumentHelper.CopyOrderDocumentFromQuote(DocumentTargetType.Order, storeType, quote.Id, targetId, user, dc, dcImage);
                        }

                        break;
                }
            }
        }

        public static Boolean IsPostcodeProductDuplicate(String postCode, String productCode, ZalroniaDataContext dc)
        {
            // The postcode is lowercased and compared with the stored postcode also lowercased, so
            // the match ignores case. The product code is compared as given.
            if (!String.IsNullOrEmpty(postCode))
                postCode = postCode.ToLower();
            // A duplicate is any live item on a non-deleted quote that has not expired (a quote
            // with no expiry date counts as current), with the same delivery postcode and product
            // code.
            return dc.QuoteItems.Any(qi =>
                        qi.Deleted == false &&
                        qi.Quote.Deleted == false &&
                        (qi.Quote.ExpiryDate.HasValue ? qi.Quote.ExpiryDate > DateTime.Now : true) &&
                        (qi.Quote.DeliveryAddressPostcode != null ? qi.Quote.DeliveryAddressPostcode.ToLower() == postCode : false) &&
                        (qi.ProductId != null ? qi.Product.Code == productCode : false));
        }

        public static RMCOrder ConvertRMCItems(Quote quote, int[] itemIds, bool createOrder, bool createPrices, long? existingOrderId, bool useSimplePolyRoute, string userName, int? companyId, ZalroniaDataContext dc)
        {
            // Only items that are live, not deleted, not converted, flagged LiveOnQuote and listed
            // in itemIds are converted; ids that belong to other quotes are ignored.
            var itemsToConvert = quote.QuoteItems.Where(qi => !qi.Deleted && !qi.Converted && qi.LiveOnQuote && itemIds.Contains(qi.Id)).ToList();

            //Create Account and delivery address
            QuoteHelper.CreateAccountAndAddresses(quote, userName, companyId, dc);

            if (createPrices)
            {
                foreach (var item in itemsToConvert)
                {
                    QuoteHelper.CreatePriceFromQuoteItem(item, userName, dc);
                }
            }

            RMCOrder order = null;

            // An existing order id takes priority and adds the items to that order, with no email
            // or SMS. If there is no existing id and createOrder is false, no order is made and
            // null is returned.
            if (existingOrderId != null)
            {
                order = RMCQuoteConverter.CreateRMCOrderItemFromQuote(existingOrderId.Value, itemsToConvert, quote.QuoteNumber.ToString(), useSimplePolyRoute, userName, dc);
            }
            else if (createOrder)
            {
                order = RMCQuoteConverter.CreateRMCOrderFromQuote(quote, itemsToConvert, useSimplePolyRoute, userName, dc);
                FenbeNia.Modules.RMC.RMCOrderHelper.SendOrderCreatedEmail(order, userName, dc);
                FenbeNia.Modules.RMC.RMCOrderHelper.SendOrderCreatedSMS(order, dc);
                // Links the new order back to the quote; the final SubmitChanges saves this link.
                order.QuouteId = (int?)quote.Id;
            }

            quote.LastModified = DateTime.Now;
            quote.LastModifiedBy = userName;
            // The quote is marked WON whether or not an order was created.
            quote.StatusId = QuoteHelper.GetStatusIdFromCode("WON", dc);

            // This one submit saves the quote changes, the order link and any price edits still
            // pending on dc.
            dc.SubmitChanges();

            return order;
        }

        /// <summary>
        /// Find quote by import reference
        /// </summary>
        public static Quote GetQuoteByImportReference(string importReference, ZalroniaDataContext dc)
        {
            // A blank or whitespace-only reference returns null without running a query.
            if (!String.IsNullOrWhiteSpace(importReference))
            {
                return cq_GetQuote_ByImportReference(dc, importReference);
            }

            return null;
        }

        /// <summary>
        /// Find quote id by import reference
        /// </summary>
        public static int? GetQuoteIdByImportReference(string importReference, ZalroniaDataContext dc)
        {
            // A blank or whitespace-only reference returns null without running a query.
            if (!String.IsNullOrWhiteSpace(importReference))
            {
                return cq_GetQuoteId_ByImportReference(dc, importReference);
            }

            return null;
        }

        /// <summary>
        /// Find quote item by import reference
        /// </summary>
        public static QuoteItem GetQuoteItemByImportReference(string importReference, ZalroniaDataContext dc)
        {
            // A blank or whitespace-only reference returns null without running a query.
            if (!String.IsNullOrWhiteSpace(importReference))
            {
                return cq_GetQuoteItem_ByImportReference(dc, importReference);
            }

            return null;
        }

        /// <summary>
        /// Find quote item id by import reference
        /// </summary>
        public static int? GetQuoteItemIdByImportReference(string importReference, ZalroniaDataContext dc)
        {
            // A blank or whitespace-only reference returns null without running a query.
            if (!String.IsNullOrWhiteSpace(importReference))
            {
                return cq_GetQuoteItemId_ByImportReference(dc, importReference);
            }

            return null;
        }

        #endregion Methods
    }
}
