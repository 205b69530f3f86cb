/*
 * Upserts three kinds of records from a portal cash-sale request (a payment, a credit card
 * transaction and a transaction) into the local database. Each method looks for a non-deleted row
 * whose PortalId matches the incoming portal id and creates a new one if none is found. It then
 * copies the portal fields over and maps portal foreign keys to local ids only while the local id
 * is still unset. It submits at once and returns the portal id paired with the local id. The
 * credit card transaction links to a payment only if that payment was already submitted under its
 * portal id.
 */
using System;
using System.Linq;
using Zalronia.DataBase;
using LanbeZo;
using Transaction = Zalronia.DataBase.Transaction;
using ZalroniaStoreDatabase;
using FenbeNia.Encryption;

namespace FenbeNia.External.WebPortal
{
  public partial class WebPortalHelper : ExternalBase
  {
    /// <summary>
    /// Expects cashSalesPart2Response.SkipJob to be filled in already, because its ZalroniaId is
    /// read below without a null check.
    /// </summary>
    private static CashSalesPart2ResponsePayment CreatePaymentForCashSalesPart2(
      CashSalesPart2 cashSalesPart2,
      CashSalesPart2Response cashSalesPart2Response,
      string user,
      ZalroniaDataContext dc,
      ZalroniaStoreDataContext dcImage)
    {
      bool flag = false;
      // The local PortalId column here is an int, so the lookup widens it to long? to compare
      // against the portal's long id.
      long? portalId = new long?(cashSalesPart2.Payment.PaymentId);
      Payment payment = dc.Payments.FirstOrDefault<Payment>((System.Linq.Expressions.Expression<Func<Payment, bool>>) (a => (long?) a.PortalId == portalId && a.Deleted == false));
      if (payment == null)
      {
        payment = new Payment()
        {
          PortalId = new int?(portalId.HasValue ? Convert.ToInt32(portalId.Value) : 0),
          Created = new DateTime?(DateTime.Now),
          CreatedBy = user
        };
        flag = true;
      }
      payment.PortalCreated = true;
      // The skip job link is written once: only when the stored payment has none and the response
      // carries a positive local skip job id, so later calls never replace an existing link.
      if (payment.SkipJobId.GetValueOrDefault() == 0L && cashSalesPart2Response.SkipJob.ZalroniaId.GetValueOrDefault() > 0L)
        payment.SkipJobId = cashSalesPart2Response.SkipJob.ZalroniaId;
      // Maps the portal account id to a local account id. If no non-deleted account matches,
      // FirstOrDefault yields 0 and AccountId is stored as 0. That still counts as unset, so a
      // later call will try the lookup again.
      if (cashSalesPart2.Payment.AccountId > 0L && payment.AccountId.GetValueOrDefault() == 0)
        payment.AccountId = new int?(dc.Accounts.Where<Account>((System.Linq.Expressions.Expression<Func<Account, bool>>) (x => x.PortalId == cashSalesPart2.Payment.AccountId && x.Deleted == false)).Select<Account, int>((System.Linq.Expressions.Expression<Func<Account, int>>) (x => x.Id)).FirstOrDefault<int>());
      // Unlike the keys above, these values are overwritten from the portal on every call, for new
      // and existing rows alike.
      payment.Date = cashSalesPart2.Payment.Date;
      if (cashSalesPart2.Payment.PaymentTypeId.HasValue && payment.PaymentTypeId.GetValueOrDefault() == 0)
        payment.PaymentTypeId = cashSalesPart2.Payment.PaymentTypeId;
      payment.Name = cashSalesPart2.Payment.Name;
      payment.Reference = cashSalesPart2.Payment.Reference;
      payment.Value = new Decimal?(cashSalesPart2.Payment.Value);
      // A missing Success or Bounced flag from the portal is stored as false.
      payment.Success = cashSalesPart2.Payment.Success.GetValueOrDefault();
      payment.Bounced = cashSalesPart2.Payment.Bounced.GetValueOrDefault();
      payment.BouncedValue = cashSalesPart2.Payment.BouncedValue;
      payment.Description = cashSalesPart2.Payment.Description;
      // Only a new row is queued for insert; an existing row is already tracked by dc, so
      // SubmitChanges writes its edits either way.
      if (flag)
        dc.Payments.InsertOnSubmit(payment);
      dc.SubmitChanges();
      // For a new row, payment.Id is read after SubmitChanges, so it is the id the database
      // assigned on insert.
      return new CashSalesPart2ResponsePayment()
      {
        PortalId = portalId,
        ZalroniaId = new long?(payment.Id)
      };
    }

    private static CashSalesPart2ResponseCreditCardTransaction CreateCreditCardTransactionForCashSalesPart2(
      CashSalesPart2 cashSalesPart2,
      CashSalesPart2Response cashSalesPart2Response,
      string user,
      ZalroniaDataContext dc,
      ZalroniaStoreDataContext dcImage)
    {
      bool flag = false;
      long? portalId = new long?(cashSalesPart2.CreditCardTransaction.CreditCardTransactionId);
      CreditCardTransaction creditCardTransaction = dc.CreditCardTransactions.FirstOrDefault<CreditCardTransaction>((System.Linq.Expressions.Expression<Func<CreditCardTransaction, bool>>) (a => a.PortalId == portalId && a.Deleted == false));
      if (creditCardTransaction == null)
      {
        // A new row gets the same encrypted placeholder text in every card field, because the
        // portal request carries no card details. Existing rows keep whatever card fields they
        // already hold.
        string placeholder = "portalPayment";
        creditCardTransaction = new CreditCardTransaction()
        {
          PortalId = portalId,
          Created = new DateTime?(DateTime.Now),
          CardType = RijndaelHelper.Encrypt(placeholder),
          CardNumber = RijndaelHelper.Encrypt(placeholder),
          NameOnCard = RijndaelHelper.Encrypt(placeholder),
          CardStartDate = RijndaelHelper.Encrypt(placeholder),
          CardEndDate = RijndaelHelper.Encrypt(placeholder)
        };
        flag = true;
      }
      creditCardTransaction.PortalCreated = true;
      // Success defaults to false when the portal sends null; the remaining status and address
      // fields are copied as they arrive, nulls included.
      creditCardTransaction.Success = cashSalesPart2.CreditCardTransaction.Success.GetValueOrDefault();
      creditCardTransaction.Currency = cashSalesPart2.CreditCardTransaction.Currency;
      creditCardTransaction.Firstname = cashSalesPart2.CreditCardTransaction.Firstname;
      creditCardTransaction.Surname = cashSalesPart2.CreditCardTransaction.Surname;
      creditCardTransaction.Line1 = cashSalesPart2.CreditCardTransaction.Line1;
      creditCardTransaction.Line2 = cashSalesPart2.CreditCardTransaction.Line2;
      creditCardTransaction.Line3 = cashSalesPart2.CreditCardTransaction.Line3;
      creditCardTransaction.City = cashSalesPart2.CreditCardTransaction.City;
      creditCardTransaction.Postcode = cashSalesPart2.CreditCardTransaction.Postcode;
      creditCardTransaction.Status = cashSalesPart2.CreditCardTransaction.Status;
      creditCardTransaction.StatusDetail = cashSalesPart2.CreditCardTransaction.StatusDetail;
      creditCardTransaction.StatusDBDetail = cashSalesPart2.CreditCardTransaction.StatusDBDetail;
      creditCardTransaction.VendorTxCode = cashSalesPart2.CreditCardTransaction.VendorTxCode;
      creditCardTransaction.VPSTxId = cashSalesPart2.CreditCardTransaction.VPSTxId;
      creditCardTransaction.TxAuthNo = cashSalesPart2.CreditCardTransaction.TxAuthNo;
      creditCardTransaction.SecurityKey = cashSalesPart2.CreditCardTransaction.SecurityKey;
      creditCardTransaction.ValidationErrors = cashSalesPart2.CreditCardTransaction.ValidationErrors;
      creditCardTransaction.ThreeDSecureStatus = cashSalesPart2.CreditCardTransaction.ThreeDSecureStatus;
      creditCardTransaction.AVSCV2Result = cashSalesPart2.CreditCardTransaction.AVSCV2Result;
      creditCardTransaction.AddressResult = cashSalesPart2.CreditCardTransaction.AddressResult;
      creditCardTransaction.CV2Result = cashSalesPart2.CreditCardTransaction.CV2Result;
      // As with payments, an unmatched portal account id stores AccountId as 0, leaving it open
      // for a retry on a later call.
      if (cashSalesPart2.CreditCardTransaction.AccountId > 0L && creditCardTransaction.AccountId.GetValueOrDefault() == 0)
        creditCardTransaction.AccountId = new int?(dc.Accounts.Where<Account>((System.Linq.Expressions.Expression<Func<Account, bool>>) (x => x.PortalId == cashSalesPart2.CreditCardTransaction.AccountId && x.Deleted == false)).Select<Account, int>((System.Linq.Expressions.Expression<Func<Account, int>>) (x => x.Id)).FirstOrDefault<int>());
      // Resolves the portal payment id to a local payment through Payment.PortalId. A payment not
      // yet submitted gives 0, which a later call can still fill in.
      if (cashSalesPart2.CreditCardTransaction.PaymentId > 0L && creditCardTransaction.PaymentId.GetValueOrDefault() == 0L)
        creditCardTransaction.PaymentId = new long?(dc.Payments.Where<Payment>((System.Linq.Expressions.Expression<Func<Payment, bool>>) (x => (long?) x.PortalId == cashSalesPart2.CreditCardTransaction.PaymentId && x.Deleted == false)).Select<Payment, long>((System.Linq.Expressions.Expression<Func<Payment, long>>) (x => x.Id)).FirstOrDefault<long>());
      // Replaces the creation time set on a new row with the portal's own creation time.
      // LastModified, by contrast, records the local save time and user.
      creditCardTransaction.Created = new DateTime?(cashSalesPart2.CreditCardTransaction.Created);
      creditCardTransaction.LastModified = new DateTime?(DateTime.Now);
      creditCardTransaction.LastModifiedBy = user;
      if (flag)
        dc.CreditCardTransactions.InsertOnSubmit(creditCardTransaction);
      dc.SubmitChanges();
      return new CashSalesPart2ResponseCreditCardTransaction()
      {
        PortalId = portalId,
        ZalroniaId = new long?(creditCardTransaction.Id)
      };
    }

    private static CashSalesPart2ResponseTransaction CreateTransactionForCashSalesPart2(
      CashSalesPart2 cashSalesPart2,
      CashSalesPart2Response cashSalesPart2Response,
      string user,
      ZalroniaDataContext dc,
      ZalroniaStoreDataContext dcImage)
    {
      bool flag = false;
      long? portalId = new long?(cashSalesPart2.Transaction.TransactionId);
      Transaction transaction = dc.Transactions.FirstOrDefault<Transaction>((System.Linq.Expressions.Expression<Func<Transaction, bool>>) (a => a.PortalId == portalId && a.Deleted == false));
      if (transaction == null)
      {
        transaction = new Transaction()
        {
          PortalId = portalId,
          Created = new DateTime?(DateTime.Now),
          CreatedBy = user
        };
        flag = true;
      }
      // PortalCreated is a nullable flag on this entity, unlike the plain bool on the other two.
      transaction.PortalCreated = new bool?(true);
      if (cashSalesPart2.Transaction.AccountId > 0L && transaction.AccountId.GetValueOrDefault() == 0)
      {
        // The account id and account number are set together, and only when a non-deleted account
        // matches. With no match, both stay as they were instead of being set to 0.
        var account = dc.Accounts.Where<Account>((System.Linq.Expressions.Expression<Func<Account, bool>>) (x => x.PortalId == cashSalesPart2.Transaction.AccountId && x.Deleted == false)).Select(x => new
        {
          Id = x.Id,
          AccountNo = x.AccountNo
        }).FirstOrDefault();
        if (account != null)
        {
          transaction.AccountId = new int?(account.Id);
          transaction.AccountCode = account.AccountNo;
        }
      }
      transaction.AccountName = cashSalesPart2.Transaction.AccountName;
      if (cashSalesPart2.Transaction.AddressId > 0L && transaction.AddressId.GetValueOrDefault() == 0)
      {
        // The local address id and its address number are stored together as the collection
        // address, and only when a match exists.
        var address = dc.Addresses.Where<Address>((System.Linq.Expressions.Expression<Func<Address, bool>>) (x => x.PortalId == cashSalesPart2.Transaction.AddressId && x.Deleted == false)).Select(x => new
        {
          Id = x.Id,
          AddressNo = x.AddressNo
        }).FirstOrDefault();
        if (address != null)
        {
          transaction.AddressId = new int?(address.Id);
          transaction.CollectionAddressNo = address.AddressNo;
        }
      }
      transaction.CashSale = new bool?(cashSalesPart2.Transaction.CashSale);
      transaction.CollectionAddressName = cashSalesPart2.Transaction.CollectionAddressName;
      transaction.CollectionAddress1 = cashSalesPart2.Transaction.CollectionAddress1;
      transaction.CollectionAddress2 = cashSalesPart2.Transaction.CollectionAddress2;
      transaction.CollectionAddress3 = cashSalesPart2.Transaction.CollectionAddress3;
      transaction.CollectionCounty = cashSalesPart2.Transaction.CollectionAddressCounty;
      transaction.CollectionTown = cashSalesPart2.Transaction.CollectionAddressTown;
      transaction.CollectionPostcode = cashSalesPart2.Transaction.CollectionAddressPostcode;
      transaction.AccountAddress1 = cashSalesPart2.Transaction.AccountAddress1;
      transaction.AccountAddress2 = cashSalesPart2.Transaction.AccountAddress2;
      transaction.AccountAddress3 = cashSalesPart2.Transaction.AccountAddress3;
      transaction.AccountCounty = cashSalesPart2.Transaction.AccountAddressCounty;
      transaction.AccountTown = cashSalesPart2.Transaction.AccountAddressTown;
      transaction.AccountPostcode = cashSalesPart2.Transaction.AccountAddressPostcode;
      transaction.ContactName = cashSalesPart2.Transaction.ContactName;
      transaction.ContactTel = cashSalesPart2.Transaction.ContactTel;
      transaction.CustomerOrderNo = cashSalesPart2.Transaction.CustomerOrderNo;
      transaction.EventTimestamp = cashSalesPart2.Transaction.EventTimeStamp;
      // The event type is only taken from the portal when it is positive and the row has none yet.
      // Once set, it is never replaced by a later call.
      if (cashSalesPart2.Transaction.EventTypeId > 0 && transaction.EventTypeId.GetValueOrDefault() == 0)
        transaction.EventTypeId = new int?(cashSalesPart2.Transaction.EventTypeId);
      transaction.EWCCode = cashSalesPart2.Transaction.EWCCode;
      transaction.Notes = cashSalesPart2.Transaction.Notes;
      // The portal skip job id is matched against SkipJob.PortalSkipJobId, not PortalId. A match
      // supplies both the local ticket id and the ticket number.
      if (cashSalesPart2.Transaction.SkipJobId > 0L && transaction.SkipTicketId.GetValueOrDefault() == 0L)
      {
        SkipJob skipJob = dc.SkipJobs.Where<SkipJob>((System.Linq.Expressions.Expression<Func<SkipJob, bool>>) (x => x.PortalSkipJobId == cashSalesPart2.Transaction.SkipJobId && x.Deleted == false)).FirstOrDefault<SkipJob>();
        if (skipJob != null)
        {
          transaction.TicketNo = skipJob.TicketNo;
          transaction.SkipTicketId = new long?(skipJob.Id);
        }
      }
      if (cashSalesPart2.Transaction.SkipOrderId > 0L && transaction.SkipOrderId.GetValueOrDefault() == 0L)
      {
        // FirstOrDefault returns 0 when no skip order matches, so 0 is the not-found value here
        // and leaves SkipOrderId untouched.
        long num = dc.SkipOrders.Where<SkipOrder>((System.Linq.Expressions.Expression<Func<SkipOrder, bool>>) (x => x.PortalId == cashSalesPart2.Transaction.SkipOrderId && x.Deleted == false)).Select<SkipOrder, long>((System.Linq.Expressions.Expression<Func<SkipOrder, long>>) (x => x.Id)).FirstOrDefault<long>();
        if (num != 0L)
          transaction.SkipOrderId = new long?(num);
      }
      // The deleted flag comes from the portal. Once a row is saved as deleted, it no longer
      // matches the lookup at the top, so a later call with the same portal id creates a new row.
      transaction.Deleted = cashSalesPart2.Transaction.Deleted;
      transaction.TotalPrice = new Decimal?(cashSalesPart2.Transaction.TotalPrice);
      // Both the creator and the creation time are overwritten with the portal's values, replacing
      // the user and time set when the row was created above.
      transaction.CreatedBy = cashSalesPart2.Transaction.CreatedBy;
      transaction.Created = new DateTime?(cashSalesPart2.Transaction.Created);
      transaction.LastModifiedBy = cashSalesPart2.Transaction.EditedBy;
      transaction.LastModified = new DateTime?(cashSalesPart2.Transaction.LastEdited);
      if (flag)
        dc.Transactions.InsertOnSubmit(transaction);
      dc.SubmitChanges();
      // The Wid fields report the row's local foreign keys after saving, with int ids widened to
      // long?. Keys this method never sets, such as CollectionId and TimeSlotId, report whatever
      // the stored row holds.
      return new CashSalesPart2ResponseTransaction()
      {
        PortalId = portalId,
        ZalroniaId = new long?(transaction.Id),
        CollectionWid = transaction.CollectionId,
        AccountWid = transaction.AccountId.HasValue ? new long?((long) transaction.AccountId.GetValueOrDefault()) : new long?(),
        AddressWid = transaction.AddressId.HasValue ? new long?((long) transaction.AddressId.GetValueOrDefault()) : new long?(),
        MaterialJobWid = transaction.MaterialTicketId,
        MaterialOrderWid = transaction.MaterialOrderId,
        RMCJobWid = transaction.RMCTicketId,
        SkipJobWid = transaction.SkipTicketId,
        SkipOrderWid = transaction.SkipOrderId,
        TicketNo = transaction.TicketNo,
        TimeslotWid = transaction.TimeSlotId.HasValue ? new long?((long) transaction.TimeSlotId.GetValueOrDefault()) : new long?(),
        WeighbridgeWid = transaction.WeighbridgeTicketId
      };
    }
  }
}
