/*
 * Creates TradeSingleCharge rows, one for each AccountData entry, and links each to a transaction
 * made through TransactionHelper. CreateSingleCharges loops over the list and passes each entry's
 * fields, plus the shared description, dates, product, unit, frequency, notes and user, to
 * CreateSingleCharge. That method saves the charge, creates its transaction and saves again. All
 * work goes through the ZalroniaDataContext passed in.
 */
using System.Collections.Generic;

namespace FenbeNia
{
  using System.Linq;
  using Zalronia.Core;
  using Zalronia.Core.Transaction;
  using Zalronia.DataBase;
  using FenbeNia.Transactions; 

  public class SingleChargeHelper
  {
    /// <summary>
    /// Bins becomes the charge's ProductQty, PPU its PricePerUnit and OverridePPU its
    /// PricePerUnitOverride.
    /// </summary>
    public class AccountData
    {
      public int? AddressId { get; set; }
      public int? AccountId { get; set; }
      public int Bins { get; set; }
      public decimal? PPU { get; set; }
      public decimal? OverridePPU { get; set; }
    }

    public static string CreateSingleCharges(List<AccountData> addresses, 
      string description,
      System.DateTime fromDate, 
      System.DateTime toDate, 
      int productId, 
      int? unitId, 
      string freq, 
      string notes, 
      int? ewcCodeId, 
      string currentUser, 
      ZalroniaDataContext dc, 
      ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
    {
      int chargesCreated = 0;

      // Each charge is saved by its own SubmitChanges, so an exception partway stops the loop but
      // leaves earlier charges in the database.
      foreach (AccountData addressData in addresses)
      {
        CreateSingleCharge(addressData.AddressId, 
          addressData.AccountId,
          addressData.Bins,
          addressData.PPU,
          addressData.OverridePPU,
          description, 
          fromDate,
          toDate,
          productId,
          unitId,
          freq, 
          notes, 
          ewcCodeId,
          currentUser, 
          dc,
          dcImage);

        chargesCreated++;
      }

      // The count in the message is the list length; an empty list gives 0 charges created.
      return "Single Charge Complete: " + addresses.Count + " charges created - <a href=\"SingleCharge.aspx\">view charges</a>";
    }

    public static void CreateSingleCharge(int? addressId,
        int? accountId,
        int bins,
        decimal? ppu,
        decimal? overrideppu,
        string description,
        System.DateTime fromDate,
        System.DateTime toDate,
        int productId,
        int? unitId,
        string freq,
        string notes,
        int? ewcCodeId,
        string currentUser,
        ZalroniaDataContext dc,
        ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
    {
      TradeSingleCharge _charge = new TradeSingleCharge();
      _charge.AccountId = accountId;
      _charge.AddressId = addressId;
      _charge.Description = description;
      _charge.ProductId = productId;
      _charge.UnitOfSaleId = unitId;
      // The VAT code comes from the product; if no product has productId, the null result throws
      // before anything is saved.
      _charge.VatCodeId = dc.Products.SingleOrDefault(a => a.Id == _charge.ProductId).VATCodeId;
      _charge.Notes = notes;
      _charge.FromDate = fromDate;
      _charge.ToDate = toDate;
      _charge.Frequency = freq;
      _charge.GeneratedTimestamp = System.DateTime.Now;
      _charge.GeneratedBy = currentUser;
      _charge.ProductQty = bins;
      _charge.EWCCodeId = ewcCodeId;
      _charge.PricePerUnit = ppu;
      _charge.PricePerUnitOverride = overrideppu;

      // Any failure from here on reaches the caller. CreateTransaction reports its own failure by
      // returning null, so a charge can still be saved with no transaction linked.
      try
      {
        //  create the charge
        dc.TradeSingleCharges.InsertOnSubmit(_charge);
        // The charge is saved first because its Id is what CreateTransaction receives.
        dc.SubmitChanges();

        //  log the action; CreateTransaction hands back the Id of the transaction it saved, or null
        //  when it failed, and that Id is saved into the waste_sc table
        long? transactionId = TransactionHelper.CreateTransaction(_charge.Id, EventType.SingleCharge, SingleChargeType.Generic, new TransactionHelper.TransactionParamaters(), currentUser, dc, dcImage);

         // Update
        _charge.TransactionId = transactionId;

        // This second submit stores TransactionId as a separate save, so if it fails the charge
        // row already exists.
        dc.SubmitChanges();
      }
      catch (System.Exception)
      {
        throw;
      }
    }
  }
}
