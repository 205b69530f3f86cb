/*
 * Maintains quote items: it creates or updates one item from codes and raw values, copies items,
 * projects quotes and their items into API objects, recalculates item amounts, soft-deletes items
 * and whole quotes, changes quote status in bulk, and stores a quote rendered from Word as a PDF
 * document. All work goes through the ZalroniaDataContext passed in, and most public methods
 * commit it themselves with SubmitChanges. Creating or updating an item sets every input field
 * first and then calls the item-level ReCalculateAmounts. That method takes its codes from
 * GetTaxCode and GetVATCode and derives PricePerUnit, Goods, Nett, TaxAmount, VATAmount and Total.
 * The quote-level overload runs the same calculation for each open item of a quote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using FenbeNia.Modules;
using Common = FenbeNia;

namespace FenbeNia.Quotes
{
  public partial class QuoteHelper
  {
    public static QuoteItem CreateOrUpdateQuoteItem(int? itemId, int? quoteId, string userName, string productCode,
                                                    string unitCode, string outletCode, string tipOutlet,
                                                    decimal Quantity, string haulierCode, decimal productPrice,
                                                    decimal? productPriceCH, decimal? unitPriceCH, decimal haulageBuy,
                                                    decimal haulageSell, string haulageBuyUnit, string haulageSellUnit,
                                                    int? parentQuoteItemId, DateTime? itemStartDate, string customerRef,
                                                    string wasteTypeCode, string ewcCode, bool tonnageCharge,
                                                    decimal? tonnageChargeValue, decimal? tonnageOverTNS,
                                                    decimal? tonnageMinQty, decimal? tonnageMaxQty,
                                                    decimal? tonnageChargeValueCH, decimal? tonnageOverTNSCH,
                                                    string tonnageCustOrderNo, string quoteItemNotes,
                                                    string taxCode, string vatCode, string PermitId,
                                                    int? penId, string vehicleType, bool live, string priceUpdateType,
                                                    string priceUpdateFixedDateTime, string frequency,
                                                    string liftsPerWeek, bool? createBinsForAddress,
                                                    bool? selfContainedCharge, string selfChargeUpToDate,
                                                    string tableName, string ref1, string ref2, string ref3, string productPriceBuySell,
                                                    string quoteType, int? loadSize, System.Resources.ResourceManager loggingResources,
                                                    int? orderingNumber, decimal? minPrice, decimal? maxPrice, ZalroniaDataContext dc)
    {
      // A null or zero itemId means a new item is built. Any other value loads the existing item,
      // and every field below overwrites it.
      QuoteItem toReturn = null;
      if (itemId != null && itemId != 0)
        toReturn = dc.QuoteItems.SingleOrDefault(q => q.Id == itemId.Value);
      else
      {
        // Only a new item takes quoteId and the creation stamp. On update the item stays on its
        // existing quote whatever quoteId is passed.
        toReturn = new QuoteItem
                      {
                        QuoteId = quoteId,
                       
                        Created = DateTime.Now,
                        CreatedBy = userName
                      };
      }
      toReturn.Product = ProductHelper.GetProductFromCode(productCode, dc);
      toReturn.UnitOfSale = UnitOfSaleHelper.GetUnitOfSaleFromCode(unitCode, dc,true);

      toReturn.Outlet = OutletHelper.GetOutletFromCode(outletCode, dc);
      toReturn.TipOutletId = OutletHelper.GetOutletIdFromCode(tipOutlet, dc);
      toReturn.Quantity = Quantity;
      toReturn.Supplier = SupplierHelper.GetSupplierFromCode(haulierCode, dc);
      toReturn.TableName = tableName;
      toReturn.ProductPrice = productPrice;
      // 'S' is the default handed to ToDefaultedChar for the buy/sell flag. ReCalculateAmounts
      // reacts only to 'B'.
      toReturn.ProductPriceBuyOrSell = productPriceBuySell.ToDefaultedChar('S');
      toReturn.ProductPriceCH = productPriceCH;
      toReturn.UnitPriceCH = unitPriceCH;
      toReturn.HaulageBuy = haulageBuy;
      if (!String.IsNullOrEmpty(haulageBuyUnit))
      {
        // Convert.ToChar throws FormatException unless the unit string is exactly one character. A
        // haulage sell code of 'L' changes how ReCalculateAmounts adds haulage.
        toReturn.HaulageBuyCode = Convert.ToChar(haulageBuyUnit);
      }
      else
      {
        toReturn.HaulageBuyCode = null;
      }
      toReturn.HaulageSell = haulageSell;
      if (!String.IsNullOrEmpty(haulageSellUnit))
      {
        toReturn.HaulageSellCode = Convert.ToChar(haulageSellUnit);
      }
      else
      {
        toReturn.HaulageSellCode = null;
      }
      toReturn.MinPrice = minPrice;
      toReturn.MaxPrice = maxPrice;
      toReturn.PenId = penId;
      toReturn.ParentQuoteItemId = parentQuoteItemId;
      toReturn.StartDate = itemStartDate;
      toReturn.CustomerReference = customerRef;
      toReturn.VehicleTypeId = VehicleTypeHelper.GetVehicleTypeIdFromCode(vehicleType, dc);
      toReturn.WasteTypeProductId = ProductHelper.GetProductIdFromCode(wasteTypeCode, dc);
      toReturn.TonnageCharge = tonnageCharge;
      toReturn.TonnageChargeValue = tonnageChargeValue;
      toReturn.TonnageOverTNS = tonnageOverTNS;
      toReturn.TonnageChargeValueCH = tonnageChargeValueCH;
      toReturn.TonnageOverTNSCH = tonnageOverTNSCH;
      toReturn.TonnageMin = tonnageMinQty;
      toReturn.TonnageMax = tonnageMaxQty;
      toReturn.Notes = quoteItemNotes;
      toReturn.TaxCode = taxCode;
      toReturn.VATCode = vatCode;
      // When no ref1 is given, the permit id is stored in Ref1 instead.
      if (!string.IsNullOrEmpty(ref1))
      {
          toReturn.Ref1 = ref1;
      }
      else
      {
          toReturn.Ref1 = PermitId;
      }
      
      toReturn.Ref2 = ref2;
      toReturn.Ref3 = ref3;
      toReturn.LiveOnQuote = live;
      // The price update type is resolved from its string and stored as the enum's integer value.
      toReturn.PriceUpdateType = (int) Common.Prices.PriceHelper.GetPriceUpdateType(priceUpdateType);
      if (!string.IsNullOrEmpty(priceUpdateFixedDateTime))
      {
        // Convert.ToDateTime parses with the current culture and throws FormatException on text it
        // cannot read.
        toReturn.PriceUpdateFixedTo = Convert.ToDateTime(priceUpdateFixedDateTime);
      }
      else
      {
        toReturn.PriceUpdateFixedTo = null;
      }
      // Frequency and LiftsPerWeek are only overwritten when a value is supplied, so an empty
      // string keeps the stored value on update. LiftsPerWeek multiplies the quantity in
      // ReCalculateAmounts, and Convert.ToInt32 throws on non-numeric text.
      if (!string.IsNullOrEmpty(frequency)) toReturn.Frequency = frequency;
      if (!string.IsNullOrEmpty(liftsPerWeek))
        toReturn.LiftsPerWeek = Convert.ToInt32(liftsPerWeek);

      toReturn.CreateBinsForAddress = createBinsForAddress;
      toReturn.SelfContainedCharge = selfContainedCharge;
      // The self-charge date is kept only while the self-contained charge is on. Switching the
      // charge off clears the date.
      if (selfContainedCharge == true && !string.IsNullOrEmpty(selfChargeUpToDate))
        toReturn.SelfChargeUptoDate = Convert.ToDateTime(selfChargeUpToDate);
      else
        toReturn.SelfChargeUptoDate = null;
      toReturn.OrderingNumber = orderingNumber;
      // An empty EWC code leaves any EWC id already on the item untouched.
      if(!string.IsNullOrEmpty(ewcCode))
      {
          toReturn.EWCCodeId = EWCHelper.GetEWCIdFromCode(ewcCode, dc);
      }
      toReturn.TonnageCustOrderNo = tonnageCustOrderNo;
      // Recalculation has to come after every price, quantity and code field above is set, and
      // before the submit, so that the stored totals match the stored inputs.
      ReCalculateAmounts(toReturn, quoteType, loadSize, dc);
      if (itemId == null || itemId == 0)
      {
        dc.QuoteItems.InsertOnSubmit(toReturn);
      }
      else
      {
        // On update the change log is written while the edits are still pending in the context,
        // before the modified stamp is set and the changes are submitted.
        LogHelper.LogAllTableChanges(toReturn.Id, LogTableType.QuoteItem, loggingResources, dc);
        toReturn.LastModified = DateTime.Now;
        toReturn.LastModifiedBy = userName;
      }
      dc.SubmitChanges();
      return toReturn;
    }

    /// <summary>
    /// Inserts a field-by-field copy of an item and returns its new Id, or null when no item has
    /// quoteItemId. ParentQuoteItemId, PenId, UnitPriceCH, TonnageCustOrderNo and the
    /// deleted/converted flags are not carried across, so the copy is a top-level item on the same
    /// quote.
    /// </summary>
    public static int? CopyQuoteItem(int quoteItemId, bool unliveCopiedItem, string user, ZalroniaDataContext dc)
    {
      QuoteItem qi = dc.QuoteItems.FirstOrDefault(a => a.Id == quoteItemId);
      if (qi != null)
      {
        QuoteItem newQi = new QuoteItem();
        newQi.Created = DateTime.Now;
        newQi.CreatedBy = user;

        newQi.CustomerReference = qi.CustomerReference;
        newQi.CustOrderNo = qi.CustOrderNo;
        newQi.CustOrderNoExpiresDate = qi.CustOrderNoExpiresDate;
        newQi.CustOrderNoExpiresJobCount = qi.CustOrderNoExpiresJobCount;
        newQi.Goods = qi.Goods;
        newQi.HaulageBuy = qi.HaulageBuy;
        newQi.HaulageSell = qi.HaulageSell;
        newQi.HaulageBuyCode = qi.HaulageBuyCode;
        newQi.HaulageSellCode = qi.HaulageSellCode;
        newQi.IncludeOnPrintedQuote = qi.IncludeOnPrintedQuote;
        newQi.LiveOnQuote = qi.LiveOnQuote;
        newQi.Nett = qi.Nett;
        newQi.Notes = qi.Notes;
        newQi.OutletId = qi.OutletId;
        newQi.TipOutletId = qi.TipOutletId;
        newQi.PricePerUnit = qi.PricePerUnit;
        newQi.ProductId = qi.ProductId;
        newQi.ProductPrice = qi.ProductPrice;
        newQi.ProductPriceBuyOrSell = qi.ProductPriceBuyOrSell;
        newQi.ProductPriceCH = qi.ProductPriceCH;
        newQi.Quantity = qi.Quantity;
        newQi.QuoteId = qi.QuoteId;
        newQi.Ref1 = qi.Ref1;
        newQi.Ref2 = qi.Ref2;
        newQi.Ref3 = qi.Ref3;
        newQi.StartDate = qi.StartDate;
        newQi.SupplierId = qi.SupplierId;
        newQi.TaxAmount = qi.TaxAmount;
        newQi.TaxCode = qi.TaxCode;
        newQi.TonnageBuySell = qi.TonnageBuySell;
        newQi.TonnageCharge = qi.TonnageCharge;
        newQi.TonnageChargeValue = qi.TonnageChargeValue;
        newQi.TonnageChargeValueCH = qi.TonnageChargeValueCH;
        newQi.TonnageMin = qi.TonnageMin;
        newQi.TonnageMax = qi.TonnageMax;
        newQi.TonnageOverTNS = qi.TonnageOverTNS;
        newQi.TonnageOverTNSCH = qi.TonnageOverTNSCH;
        newQi.Total = qi.Total;
        newQi.UnitOfSaleId = qi.UnitOfSaleId;
        newQi.VATAmount = qi.VATAmount;
        newQi.VATCode = qi.VATCode;
        newQi.WasteTypeProductId = qi.WasteTypeProductId;
        newQi.EWCCodeId = qi.EWCCodeId;
        newQi.VehicleTypeId = qi.VehicleTypeId;
        newQi.PriceUpdateType = qi.PriceUpdateType;
        newQi.PriceUpdateFixedTo = qi.PriceUpdateFixedTo;
        newQi.Notes = qi.Notes;
        newQi.TableName = qi.TableName;
        newQi.Frequency = qi.Frequency;
        newQi.LiftsPerWeek = qi.LiftsPerWeek;
        newQi.CreateBinsForAddress = qi.CreateBinsForAddress;
        newQi.SelfContainedCharge = qi.SelfContainedCharge;
        newQi.SelfChargeUptoDate = qi.SelfChargeUptoDate;
        newQi.OrderingNumber = qi.OrderingNumber;
        newQi.MinPrice = qi.MinPrice;
        newQi.MaxPrice = qi.MaxPrice;

        // A ready-mixed concrete detail row is copied as a new record with its own creation stamp,
        // so the copy does not share the source's row.
        if (qi.RMCQuoteItem != null)
        {
          newQi.RMCQuoteItem = new RMCQuoteItem
                                 {
                                   Created = DateTime.Now,
                                   CreatedBy = user,

                                   ActualCemCont = qi.RMCQuoteItem.ActualCemCont,
                                   AggregateSizeId = qi.RMCQuoteItem.AggregateSizeId,
                                   AggregateTypeId = qi.RMCQuoteItem.AggregateTypeId,
                                   BatchBookRef = qi.RMCQuoteItem.BatchBookRef,
                                   CementTypeId = qi.RMCQuoteItem.CementTypeId,
                                   ConcreteGradeId = qi.RMCQuoteItem.ConcreteGradeId,
                                   CustCemCont = qi.RMCQuoteItem.CustCemCont,
                                   HaulierCost = qi.RMCQuoteItem.HaulierCost,
                                   HaulierSell = qi.RMCQuoteItem.HaulierSell,
                                   HaulierUnitCost = qi.RMCQuoteItem.HaulierUnitCost,
                                   HaulierUnitSell = qi.RMCQuoteItem.HaulierUnitSell,
                                   Margin = qi.RMCQuoteItem.Margin,
                                   MixTypeId = qi.RMCQuoteItem.MixTypeId,
                                   NewtonStrength = qi.RMCQuoteItem.NewtonStrength,
                                   ProductCost = qi.RMCQuoteItem.ProductCost,
                                   ProductSell = qi.RMCQuoteItem.ProductSell,
                                   ProductUnitCost = qi.RMCQuoteItem.ProductUnitCost,
                                   ProductUnitSell = qi.RMCQuoteItem.ProductUnitSell,
                                   SlumpClassId = qi.RMCQuoteItem.SlumpClassId,
                                   SlumpId = qi.RMCQuoteItem.SlumpId,
                                   WaterCementRatio = qi.RMCQuoteItem.WaterCementRatio
                                 };
        }

        dc.QuoteItems.InsertOnSubmit(newQi);

        // Taking the source off the quote goes into the same submit as the insert, so both changes
        // commit together.
        if (unliveCopiedItem)
        {
          qi.LiveOnQuote = false;
        }

        dc.SubmitChanges();

        // The Id is read after SubmitChanges, when the insert has given the new row its key.
        return newQi.Id;
      }
      else
        return null;
    }

    /// <summary>
    /// The live, undeleted items of a quote as the quote API lists them. The item's permit is
    /// not held on the item, so permitID and permit stay empty.
    /// </summary>
    public static List<QuoteItemObject> GetQuoteItemObjectsByQuoteID(int quoteId, ZalroniaDataContext dc)
    {
      // Null product or unit gives "", a missing waste type product gives "", and a null quantity
      // gives 0. The waste type description comes from a sub-query on Products by
      // WasteTypeProductId.
      return dc.QuoteItems.Where(qi => qi.QuoteId == quoteId && qi.Deleted == false && qi.LiveOnQuote)
        .Select(qi => new QuoteItemObject
        {
          quoteItemId = qi.Id,
          description = qi.Product == null ? "" : qi.Product.Description,
          wasteType = dc.Products.Where(w => w.Id == qi.WasteTypeProductId).Select(w => w.Description).FirstOrDefault() ?? "",
          quantity = qi.Quantity ?? 0,
          unit = qi.UnitOfSale == null ? "" : qi.UnitOfSale.Code,
          productPrice = qi.ProductPrice,
          vatCode = qi.VATCode,
          vatAmount = qi.VATAmount,
          taxAmount = qi.TaxAmount,
          total = qi.Total,
        }).ToList();
    }

    /// <summary>
    /// Returns null for a missing or deleted quote. Name and Mobile come from the site contact
    /// fields, while Email comes from the quote contact.
    /// </summary>
    public static QuoteObject GetQuoteObjectByID(int quoteId, ZalroniaDataContext dc)
    {
      QuoteObject qo = dc.Quotes.Where(quote => quote.Id == quoteId && quote.Deleted == false).Select(quote => new QuoteObject
                      {
                        Name = quote.SiteContactName,
                        Email = quote.QuoteContactEmail,
                        Mobile = quote.SiteContactTel,

                        DeliveryAddressName = quote.DeliveryAddressName,
                        DeliveryAddressLine1 = quote.DeliveryAddressLine1,
                        DeliveryAddressLine2 = quote.DeliveryAddressLine2,
                        DeliveryAddressLine3 = quote.DeliveryAddressLine3,
                        DeliveryAddressTown = quote.DeliveryAddressTown,
                        DeliveryAddressPostcode = quote.DeliveryAddressPostcode,

                        QuoteRequested = quote.Created,
                        QuoteExpires = quote.ExpiryDate,
                        DeliveryDate = quote.StartDate,
                        Id = quote.Id,
                        QuoteNo = quote.QuoteNumber == null ? "" : quote.QuoteNumber.Value.ToString()                       
                      }).FirstOrDefault();
      // Items are loaded by a second query, and only when the quote was found.
      if (qo != null)
        qo.items = GetQuoteItemObjectsByQuoteID(quoteId, dc);
      return qo;
    }

    /// <summary>
    /// Returns the ids of the direct, undeleted children of an item, one level deep only. When
    /// there are none the array is empty.
    /// </summary>
    public static int[] GetSubItemList(int parentItemId, ZalroniaDataContext dc)
    {
      int[] ids = dc.QuoteItems.Where(items => items.ParentQuoteItemId == parentItemId && items.Deleted == false)
        .Select(items => items.Id).ToArray();
      return ids;
    }

    /// <summary>
    /// Recalculates every item that is neither deleted nor converted, using the quote's type and
    /// load size. Nothing is submitted here, so the caller must call SubmitChanges.
    /// </summary>
    public static void ReCalculateAmounts(Quote q, ZalroniaDataContext dc)
    {
      IEnumerable<QuoteItem> qis = q.QuoteItems.Where(qi => !qi.Deleted && !qi.Converted);

      foreach (QuoteItem qi in qis)
      {
        ReCalculateAmounts(qi, q.QuoteType, q.LoadSize, dc);
      }
    }

    /// <summary>
    /// Worked example for a non-'L' haulage code: ProductPrice 10, HaulageSell 5, Quantity 3 and no
    /// lifts gives PricePerUnit 15, Goods 30 and Nett 45. quoteType must not be null because it is
    /// lower-cased. defaultLoadSize is used only when the item has no Quote attached.
    /// </summary>
    public static void ReCalculateAmounts(QuoteItem qi, string quoteType, int? defaultLoadSize, ZalroniaDataContext dc)
    {
      // A buy-priced item on a material quote charges only the haulage sell price per unit. Its
      // own product price is left out of PricePerUnit.
      bool addHaulierSell = qi.ProductPriceBuyOrSell == 'B' && quoteType.ToLower() == "material";
      DateTime activeDate = qi.StartDate.HasValue ? qi.StartDate.Value : DateTime.Now.Date;

      if (qi.HaulageSellCode == 'L')
      {
        qi.PricePerUnit = addHaulierSell ? 0 : qi.ProductPrice;
      }
      else
      {
        qi.PricePerUnit = addHaulierSell ? qi.HaulageSell : qi.ProductPrice + qi.HaulageSell;
      }
      // LiftsPerWeek multiplies the quantity, and a missing value counts as one lift. Goods holds
      // the product part only, while Nett starts from PricePerUnit.
      qi.Goods = qi.ProductPrice * (qi.Quantity.GetValueOrDefault() * (qi.LiftsPerWeek ?? 1));
      qi.Nett = qi.PricePerUnit * (qi.Quantity.GetValueOrDefault() * (qi.LiftsPerWeek ?? 1));

      // With code 'L', haulage is left out of PricePerUnit and added here per load instead of per
      // unit.
      if (qi.HaulageSellCode == 'L')
      {
        int? nettHaulageMaxQty = null;
        // A load size is looked up only when the item has a quantity and the
        // orders_calchaullnetfromdefaultloadsize setting is on. The order is the quote's LoadSize,
        // then its address's LoadSize, then a default setting chosen by module type.
        if (!qi.Quantity.IsNullOrZero() && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("orders_calchaullnetfromdefaultloadsize", dc), false))
        {
          nettHaulageMaxQty = qi.Quote == null ? defaultLoadSize : qi.Quote.LoadSize ?? (qi.Quote.Address == null ? null : qi.Quote.Address.LoadSize);
          if (!nettHaulageMaxQty.HasValue)
          {
            ModuleType qType = ModuleTypeHelper.Convert(quoteType);
            switch (qType)
            {
              case ModuleType.RMC:
                nettHaulageMaxQty = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("rmcdefaultloadsize", dc));
                break;
              default:
                nettHaulageMaxQty = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("defaultorderloadsize", dc));
                break;
            }
          }
        }

        // Example: ProductPrice 10, Quantity 25, HaulageSell 5, load size 10 gives Ceiling(2.5) =
        // 3 loads, so Nett is 250 + 15 = 265. With no load size, or a quantity within one load,
        // haulage is added once.
        if (!nettHaulageMaxQty.IsNullOrZero() && qi.Quantity > nettHaulageMaxQty)
        {
          qi.Nett = qi.Nett + (qi.HaulageSell * Math.Ceiling(qi.Quantity.Value / (decimal)nettHaulageMaxQty.Value));
        }
        else
        {
          qi.Nett = qi.Nett + qi.HaulageSell;
        }
      }

      // The resolved codes are written back onto the item. A later recalculation therefore keeps
      // them, because GetTaxCode and GetVATCode return the item's own code first.
      qi.TaxCode = GetTaxCode(qi);
      qi.VATCode = GetVATCode(qi, dc);

      // The tax rate is multiplied by quantity, not by value, and the result is added to Nett
      // before VAT. This means VAT is charged on the tax too. An item with no product gets zero
      // tax.
      if (qi.Product != null && !qi.Product.IncluOfTax)
      {
        decimal taxRate = FinanceHelper.GetTaxRate(null, qi.TaxCode, activeDate, qi.OutletId, dc);
        qi.TaxAmount = (qi.Quantity ?? 0) * taxRate;
        qi.Nett = qi.Nett + qi.TaxAmount;
      }
      else
      {
        qi.TaxAmount = 0;
      }

      // The VAT rate is a percentage, hence the division by 100. Example: Nett 265 at 20 gives
      // VATAmount 53 and Total 318.
      decimal vatRate = FinanceHelper.GetVatRate(null, qi.VATCode, activeDate, dc) / 100;
      qi.VATAmount = qi.Nett * vatRate;
      qi.Total = qi.Nett + qi.VATAmount;
    }

    /// <summary>
    /// The item's own code comes first, then its product's tax code. An empty string is returned
    /// when neither exists.
    /// </summary>
    private static string GetTaxCode(QuoteItem qi)
    {
      if (!string.IsNullOrEmpty(qi.TaxCode))
      {
        return qi.TaxCode;
      }
      else if (qi.Product != null && qi.Product.TaxCode != null)
      {
        return qi.Product.TaxCode.Code;
      }
      else
      {
        return "";
      }
    }

    /// <summary>
    /// Does nothing for a null stream. Otherwise it converts the Word stream to PDF bytes and
    /// stores them as "&lt;fileName&gt;.pdf" against the address id.
    /// </summary>
    public static void SaveQuotePDFToAddress(int addressId, string fileName, System.IO.Stream wordStream, string user, ZalroniaDataContext dc,
                                    ZalroniaStoreDataContext dcImage)
    {
      if (wordStream != null)
      {
        byte[] pdfDat = WordToPDFConverterHelper.Convert(wordStream);
        DocumentHelper.AddDocument(string.Format("{0}.pdf", fileName), "", addressId.ToString(), StoreType.Address, "",
          false, false, null, pdfDat, false, DocumentTargetType.None, user, dc, dcImage);
      }
    }

    /// <summary>
    /// Does the same conversion as the address variant, but stores the PDF against the quote id
    /// with the Quote store type.
    /// </summary>
    public static void SaveQuotePDF(int quoteId, string fileName, System.IO.Stream wordStream, string user, ZalroniaDataContext dc,
                                    ZalroniaStoreDataContext dcImage)
    {
      if (wordStream != null)
      {
          byte[] pdfDat = WordToPDFConverterHelper.Convert(wordStream);
          DocumentHelper.AddDocument(string.Format("{0}.pdf", fileName), "", quoteId.ToString(), StoreType.Quote, "",
         false, false, null, pdfDat, false, DocumentTargetType.None, user, dc, dcImage);
      }
    }

    /// <summary>
    /// The order of choice is the item's own code, then the account's primary address when the
    /// quotes setting enables it, then the quote's address, then the product. An empty string is
    /// returned when none of them gives a code.
    /// </summary>
    private static string GetVATCode(QuoteItem qi, ZalroniaDataContext dc)
    {
      if (!string.IsNullOrEmpty(qi.VATCode))
      {
        return qi.VATCode;
      }
      else if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteusevatfromprimaryaccountaddress", dc), false)
        && qi.Quote != null && qi.Quote.Account != null && qi.Quote.Account.Address != null && qi.Quote.Account.Address.VATCode != null)
      {
        return qi.Quote.Account.Address.VATCode.Code;
      }
      else if (qi.Quote != null && qi.Quote.Address != null && qi.Quote.Address.VATCode != null)
      {
        return qi.Quote.Address.VATCode.Code;
      }
      else if (qi.Product != null && qi.Product.VATCode != null)
      {
        return qi.Product.VATCode.Code;
      }
      else
      {
        return "";
      }
    }

    /// <summary>
    /// Soft-deletes an item and stamps it with the user. A converted item or an unknown id is left
    /// alone.
    /// </summary>
    public static void DeleteQuoteItem(int quoteItemId, string userName, ZalroniaDataContext dc)
    {
      QuoteItem item = dc.QuoteItems.FirstOrDefault(q => q.Id == quoteItemId && q.Converted == false); ;
      if (item != null)
      {
        item.Deleted = true;
        item.LastModified = DateTime.Now;
        item.LastModifiedBy = userName;

        // The linked hazardous waste stream and its order item are soft-deleted along with the
        // quote item.
        if (item.HazWasteStreams != null)
        {
          item.HazWasteStreams.Deleted = true;
          item.HazWasteStreams.LastModified = DateTime.Now;
          item.HazWasteStreams.LastModifiedBy = userName;
          item.HazWasteStreams.HazOrderItem.Deleted = true;
          item.HazWasteStreams.HazOrderItem.LastModified = DateTime.Now;
          item.HazWasteStreams.HazOrderItem.LastModifiedBy = userName;
        }



        dc.SubmitChanges();
        // The log entry is written after the submit, using the item's string form.
        LoggedDataHelper.Log(LogAction.Delete, "Quote item deleted. Id: " + item.Id, null, null, item.ToString(),
                             LogType.QuoteItem, dc, true);
      }
    }

    /// <summary>
    /// Each date bound is inclusive and applies to the Created date, and a null bound leaves that
    /// side open. With both bounds null, every undeleted quote is soft-deleted along with its
    /// undeleted items.
    /// </summary>
    public static void DeleteBulk(DateTime? fromDate, DateTime? toDate, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext wdc)
    {
      dc.Quotes.Where(a => !a.Deleted && (!fromDate.HasValue || a.Created >= fromDate) && (!toDate.HasValue || a.Created <= toDate)).ToList().ForEach(q =>
        {
          q.LastModified = DateTime.Now;
          q.LastModifiedBy = user;
          q.Deleted = true;

          q.QuoteItems.Where(qi => !qi.Deleted).ToList().ForEach(qi =>
            {
              qi.LastModified = DateTime.Now;
              qi.LastModifiedBy = user;
              qi.Deleted = true;
            });

          // Images are removed through the store context for each quote, while the quote and item
          // changes commit in one submit at the end.
          ImageHelper.DeleteImages(q.Id, StoreType.Quote, user, wdc);
        });

      dc.SubmitChanges();
    }

    /// <summary>
    /// This filter uses StartDate rather than Created, with inclusive bounds. A null bound leaves
    /// that side open, and with both null every undeleted quote gets the new status.
    /// </summary>
    public static void BulkUpdateStatus(DateTime? fromDate, DateTime? toDate, string statusCode, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext wdc)
    {
      dc.Quotes.Where(a => !a.Deleted && (!fromDate.HasValue || a.StartDate >= fromDate) && (!toDate.HasValue || a.StartDate <= toDate)).ToList().ForEach(q =>
      {
        q.LastModified = DateTime.Now;
        q.LastModifiedBy = user;
        // The status code is resolved again for each quote, giving the same id every time.
        q.StatusId = GetStatusIdFromCode(statusCode, dc);
      });

      dc.SubmitChanges();
    }
  }
}
