/*
 * Builds printable ticket data for non-ferrous weighbridge jobs and adjusts a contract's supplied
 * weight. GetTicket first looks for a live finance transaction for the job and copies header,
 * addresses and lines from it; it falls back to the job's own record only when no such transaction
 * exists. It then applies job-level overrides whenever the job exists: batch prefix, Buy/Sell
 * type, sign flip and address swap for Buy, and external references. Last, it attaches the job's
 * non-internal stored images. AdjustSuppliedQtyFromContract saves the weight change before it
 * writes the log entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using FenbeNia.Finance;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using Image = System.Drawing.Image;

namespace FenbeNia.Modules.Weighbridge
{
    public class NonFerrousHelper
    {
        /// <summary>
        /// Adds amount to, or subtracts it from, the contract's supplied weight, depending on
        /// supplied, then logs against the job item. If no contract has contractId, nothing is
        /// saved or logged.
        /// </summary>
        public static void AdjustSuppliedQtyFromContract(int contractId, decimal amount, bool supplied, long weighbridgeJobItemId, string user, ZalroniaDataContext dc)
        {
            var contract = dc.WeighbridgeContracts.FirstOrDefault(a => a.Id == contractId);

            if (contract != null)
            {
                var action = "";

                if (supplied)
                {
                    action = "added";
                    // A null supplied weight counts as 0, so adding 5 to an empty contract stores
                    // 5, and removing 5 stores -5.
                    contract.WeightSupplied = (contract.WeightSupplied.HasValue ? contract.WeightSupplied.Value : 0) + amount;
                }
                else
                {
                    action = "removed";
                    contract.WeightSupplied = (contract.WeightSupplied.HasValue ? contract.WeightSupplied.Value : 0) - amount;
                }

                contract.LastModified = DateTime.Now;
                contract.LastModifiedBy = user;
                // The contract change is committed here, before the job item lookup and the log
                // call that follow.
                dc.SubmitChanges();

                var item = dc.WeighbridgeJobItems.FirstOrDefault(a => a.Id == weighbridgeJobItemId);
                // If no job item has weighbridgeJobItemId, the account and address ids passed to
                // the log are null. The log still records the action word, the amount and the
                // contract id.
                LoggedDataHelper.Log(LogAction.CREATED, string.Format("Weighbridge Job Item deleted, {0} {1} back into contract no {2}", action, amount, contractId), item?.WeighbridgeJob.AccountId, item?.WeighbridgeJob.AddressId, weighbridgeJobItemId.ToString(), LogType.WEIGHBRIDGE_JOB_ITEM, dc, true);
            }
        }

        /// <summary>
        /// Returns a filled NonFerrousTicket. If neither a live transaction nor the job is found,
        /// the ticket keeps only its empty constructor defaults, plus images.
        /// </summary>
        public static NonFerrousTicket GetTicket(long weighbridgeJobId, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var pp = -1;

            var ticket = new NonFerrousTicket();
            var weighbridgeJob = dc.WeighbridgeJobs.FirstOrDefault(a => a.Id == weighbridgeJobId);
            // The transaction is matched on its ticket id equal to the job id, ignoring deleted
            // rows. When one exists, it is the source for header, addresses and lines instead of
            // the job.
            var transaction = dc.Transactions.FirstOrDefault(x => x.WeighbridgeTicketId == weighbridgeJobId && !x.Deleted);

            if (transaction != null)
            {
                ticket.AccountNo = transaction.AccountCode;
                ticket.TicketNo = transaction.TicketNo;
                ticket.BatchNo = transaction.WeighbridgeBatchTicketNo;
                // The Value access requires the transaction's event timestamp to be set.
                ticket.Date = transaction.EventTimestamp.Value;
                ticket.Vehicle = transaction.VehicleReg;
                ticket.CustomerOrderNo = transaction.CustomerOrderNo;

                ticket.InvoiceAddress.Name = transaction.AccountName;
                ticket.InvoiceAddress.Address1 = transaction.AccountAddress1;
                ticket.InvoiceAddress.Address2 = transaction.AccountAddress2;
                ticket.InvoiceAddress.Address3 = transaction.AccountAddress3;
                ticket.InvoiceAddress.Address4 = transaction.AccountAddress4;
                ticket.InvoiceAddress.Postcode = transaction.AccountPostcode;

                ticket.DeliveryAddress.Name = transaction.CollectionAddressName;
                ticket.DeliveryAddress.Address1 = transaction.CollectionAddress1;
                ticket.DeliveryAddress.Address2 = transaction.CollectionAddress2;
                ticket.DeliveryAddress.Address3 = transaction.CollectionAddress3;
                ticket.DeliveryAddress.Address4 = transaction.CollectionAddress4;
                ticket.DeliveryAddress.Postcode = transaction.CollectionPostcode;

                // Transaction lines get VAT computed here as Total / 100 * rate from the line's
                // VAT code. For example, a total of 200 at rate 20 gives 40. A null or zero total
                // gives 0.
                ticket.Items = transaction.TransactionItems.Where(a => !a.Deleted).Select(a => new NonFerrousTicket.NonFerrousTicketItem
                {
                    Id = a.Id,
                    ProductCode = a.ProductCode,
                    ProductDescription = a.ProductDescription,
                    NetWeight = a.Netweight,
                    PPU = a.UnitPrice,
                    Total = a.TotalPrice,
                    Vat = a.TotalPrice.HasValue && a.TotalPrice != 0 ? (a.TotalPrice / 100) * VATCodeHelper.GetVatRateFromCode(a.VatCode, dc) : 0m
                }).ToList();

                // Sum over nullable decimals skips nulls, so lines without a total add nothing.
                // Gross is net plus VAT, for example 200 + 40 = 240.
                ticket.Net = ticket.Items.Sum(a => a.Total);
                ticket.Vat = ticket.Items.Sum(a => a.Vat);
                ticket.Gross = ticket.Items.Sum(a => a.Total) + ticket.Items.Sum(a => a.Vat);
            }
            else
            {
                // Fallback path, used only when no live transaction exists. Account fields become
                // empty strings when the job has no account.
                if (weighbridgeJob != null)
                {
                    ticket.AccountNo = (weighbridgeJob.Account != null ? weighbridgeJob.Account.AccountNo : "");
                    ticket.InvoiceAddress.Name = (weighbridgeJob.Account != null ? weighbridgeJob.Account.Name : "");

                    ticket.TicketNo = weighbridgeJob.TicketNo.ToString();
                    ticket.CustomerOrderNo = weighbridgeJob.CustomerOrderRef;
                    ticket.BatchNo = weighbridgeJob.BatchTicketNo;
                    // The Value access requires the job's date to be set on this path.
                    ticket.Date = weighbridgeJob.Date.Value;
                    // A linked vehicle's registration takes priority over the typed override.
                    ticket.Vehicle = weighbridgeJob.Vehicle != null
                        ? weighbridgeJob.Vehicle.Registration
                        : weighbridgeJob.VehicleOverride;


                    if (weighbridgeJob.Account != null && weighbridgeJob.Account.Address != null)
                    {
                        ticket.InvoiceAddress.Address1 = weighbridgeJob.Account.Address.Line1;
                        ticket.InvoiceAddress.Address2 = weighbridgeJob.Account.Address.Line2;
                        ticket.InvoiceAddress.Address3 = weighbridgeJob.Account.Address.Line3;
                        ticket.InvoiceAddress.Address4 = weighbridgeJob.Account.Address.Town;
                        ticket.InvoiceAddress.Postcode = weighbridgeJob.Account.Address.Postcode;
                    }

                    ticket.DeliveryAddress.Name = weighbridgeJob.AddressName;
                    ticket.DeliveryAddress.Address1 = weighbridgeJob.Address1;
                    ticket.DeliveryAddress.Address2 = weighbridgeJob.Address2;
                    ticket.DeliveryAddress.Address3 = weighbridgeJob.Address3;
                    ticket.DeliveryAddress.Address4 = weighbridgeJob.Address4;
                    ticket.DeliveryAddress.Postcode = weighbridgeJob.Postcode;

                    // Unlike the transaction path, VAT here is taken as stored on each job item
                    // rather than recalculated.
                    ticket.Items = weighbridgeJob.WeighbridgeJobItems.Where(a => !a.Deleted).Select(a => new NonFerrousTicket.NonFerrousTicketItem
                    {
                        Id = a.Id,
                        ProductCode = (a.Product != null ? a.Product.Code : ""),
                        ProductDescription = (a.Product != null ? a.Product.Description : ""),
                        NetWeight = a.NettWeight,
                        PPU = a.UnitPrice,
                        Total = a.NettTotal,
                        Vat = a.VatTotal
                    }).ToList();


                    ticket.Net = ticket.Items.Sum(a => a.Total);
                    ticket.Vat = ticket.Items.Sum(a => a.Vat);
                    ticket.Gross = ticket.Items.Sum(a => a.Total) + ticket.Items.Sum(a => a.Vat);
                }
            }
            
            if (weighbridgeJob != null)
            {
                // Replaces any batch number set above, including the transaction's, with the
                // outlet's prefix followed by the job's batch number.
                ticket.BatchNo = (weighbridgeJob.Outlet != null ? weighbridgeJob.Outlet.BatchTicketNoPreFix : "") + weighbridgeJob.BatchTicketNo;

                // Type is converted to a 16-bit integer and compared with the Buy value. Any other
                // type, including null, is labelled Sell.
                if (weighbridgeJob.Type != null && Convert.ToInt16(weighbridgeJob.Type) == (int)OperationJobType.Buy)
                {
                    ticket.PaymentType = "Buy";

                    if (transaction != null)
                    {
                        // pp is -1, so amounts taken from a transaction are negated for Buy jobs,
                        // for example Net 100 becomes -100. Amounts taken from job items are left
                        // with their stored sign.
                        ticket.Net = ticket.Net * pp;
                        ticket.Vat = ticket.Vat * pp;
                        ticket.Gross = ticket.Gross * pp;

                        foreach (var item in ticket.Items)
                        {
                            item.Total = item.Total * pp;
                            item.Vat = item.Vat * pp;
                        }
                    }
                }
                else
                {
                    ticket.PaymentType = "Sell";
                }

                // For Buy jobs the invoice and delivery addresses are swapped. The invoice fields
                // are held in locals first so they are not lost when overwritten.
                if (weighbridgeJob.Type != null && Convert.ToInt16(weighbridgeJob.Type) == (int)OperationJobType.Buy)
                {
                    var name = ticket.InvoiceAddress.Name;
                    var address1 = ticket.InvoiceAddress.Address1;
                    var address2 = ticket.InvoiceAddress.Address2;
                    var address3 = ticket.InvoiceAddress.Address3;
                    var address4 = ticket.InvoiceAddress.Address4;
                    var postcode = ticket.InvoiceAddress.Postcode;
                    ticket.InvoiceAddress.Name = ticket.DeliveryAddress.Name;
                    ticket.InvoiceAddress.Address1 = ticket.DeliveryAddress.Address1;
                    ticket.InvoiceAddress.Address2 = ticket.DeliveryAddress.Address2;
                    ticket.InvoiceAddress.Address3 = ticket.DeliveryAddress.Address3;
                    ticket.InvoiceAddress.Address4 = ticket.DeliveryAddress.Address4;
                    ticket.InvoiceAddress.Postcode = ticket.DeliveryAddress.Postcode;

                    ticket.DeliveryAddress.Name = name;
                    ticket.DeliveryAddress.Address1 = address1;
                    ticket.DeliveryAddress.Address2 = address2;
                    ticket.DeliveryAddress.Address3 = address3;
                    ticket.DeliveryAddress.Address4 = address4;
                    ticket.DeliveryAddress.Postcode = postcode;
                }

                ticket.Ref1 = weighbridgeJob.ExternalRef1;
                ticket.Ref2 = weighbridgeJob.ExternalRef2;
                ticket.Ref3 = weighbridgeJob.ExternalRef3;
            }
            
            // Only non-deleted, non-internal images stored against this job id with the
            // weighbridge job store type are loaded, from the separate image context.
            var imageList = dcImage.Images.Where(a => a.Deleted == false && a.Internal == false && a.Type == (int)StoreType.WeighbridgeJob && a.LookupId == weighbridgeJobId).Select(a => a.ImageData).ToList();
            // ToList never returns null, so AssociatedImages is always a list after this, empty
            // when no images match.
            if (imageList != null)
            {
                ticket.AssociatedImages = new List<Image>();
                
                foreach (var image in imageList)
                {
                    ticket.AssociatedImages.Add(ImageHelper.CreateImage(image));
                }
            }


            return ticket;
        }

        /// <summary>
        /// Flat data carrier for one ticket: header fields, totals, two addresses, lines and
        /// images.
        /// </summary>
        public class NonFerrousTicket
        {
            /// <summary>
            /// Items and both addresses are created up front so GetTicket can assign their fields
            /// directly without null checks.
            /// </summary>
            public NonFerrousTicket()
            {
                Items = new List<NonFerrousTicketItem>();
                InvoiceAddress = new Address();
                DeliveryAddress = new Address();
            }

            public string TicketNo { get; set; }
            public string BatchNo { get; set; }
            public DateTime Date { get; set; }
            public string Vehicle { get; set; }
            public string ReciptNo { get; set; }
            public string PaymentType { get; set; }
            public string AccountNo { get; set; }
            public string CustomerOrderNo { get; set; }
            public string Ref1 { get; set; }
            public string Ref2 { get; set; }
            public string Ref3 { get; set; }

            public decimal? Net { get; set; }
            public decimal? Vat { get; set; }
            public decimal? Gross { get; set; }

            public string VatCode { get; set; }
            public string VatRate { get; set; }

            public Address InvoiceAddress { get; set; }
            public Address DeliveryAddress { get; set; }
            public List<NonFerrousTicketItem> Items { get; set; }

            public List<Image> AssociatedImages { get; set; }


            /// <summary>
            /// One ticket line. Total and Vat are nullable and may be negated for Buy tickets built
            /// from a transaction.
            /// </summary>
            public class NonFerrousTicketItem
            {
                public long Id { get; set; }
                public string ProductCode { get; set; }
                public string ProductDescription { get; set; }
                public decimal? NetWeight { get; set; }
                public decimal? PPU { get; set; }
                public decimal? Total { get; set; }
                public decimal? Vat { get; set; }
            }
            /// <summary>
            /// Address4 holds the town when the address comes from an account.
            /// </summary>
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
            }
        }
    }
}
