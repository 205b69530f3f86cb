/*
 * Builds outbound exchange records for round templates, duty-of-care records, suspensions, trade
 * contracts and their items, product contracts, bins and schedules, and hands each one to
 * SaveToQue with TargetType.External. Every sender except SendScheduleDelete first gets its row by
 * id and returns without doing anything when the row is missing. Round templates, trade contracts,
 * contract items, product contracts, bins and schedules first ask IsInScheduledSendTimeframe;
 * outside the window they store a ScheduledExternalMsg naming the table and id instead of building
 * a record. Inside the window, a header from CreateHeaderSection is followed by a wid item and
 * then either the field items or a single deleted item. Contract items, product contracts and
 * schedules go on to send related rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core.External;
using Zalronia.DataBase;
using Zalronia.Core;
using Zalronia.Core.Modules.Trade;

namespace FenbeNia.External.WebPortal
{
    public partial class WebPortalHelper : ExternalBase
    {
        /// <summary>
        /// Publishes one round template, or defers it when the current time is outside the send
        /// window. A live template sends its full field set, while a soft-deleted one becomes a
        /// Delete-typed record holding only wid and deleted.
        /// </summary>
        public static void SendRoundTemplate(long roundTemplateId, string user, ZalroniaDataContext dc)
        {
            // SingleOrDefault returns null when no row has this id, which the next check turns
            // into a silent return; it throws if more than one row matches.
            var roundTemplate = dc.RoundTemplates.SingleOrDefault(rt => rt.Id == roundTemplateId);

            if (roundTemplate == null)
                return;

            // The same id serves as the header identifier, the wid item value and the queue key
            // passed to SaveToQue.
            int identifier = roundTemplate.Id;

            // Outside the window no record is built; the deferred row stores only the table name
            // "roundtemplate" and the id as text, so the current field values are not captured
            // here.
            if (!IsInScheduledSendTimeframe(dc))
            {
                ScheduledExternalMsg msg = new ScheduledExternalMsg
                {
                    Identifier = identifier.ToString(),
                    Table = "roundtemplate",
                    Type = 0,
                    Created = DateTime.Now,
                    CreatedBy = user
                };
                // SubmitChanges follows at once so the deferred row is stored before the method
                // returns; it also flushes any other pending changes tracked by the same context.
                dc.ScheduledExternalMsgs.InsertOnSubmit(msg);
                dc.SubmitChanges();
            }
            else
            {
                //Send Electronic App Support new roundtemplate
                ExchangeItem ei = CreateHeaderSection(identifier, "roundtemplate", DataType.Normal);
                ei.Items.Add(new ExchangeRecordItem { Name = "wid", Value = identifier.ToString() });

                // On the live path the deleted item is still sent among the fields, and here it
                // always carries the false value.
                if (!roundTemplate.Deleted)
                {
                    ei.Items.Add(new ExchangeRecordItem { Name = "description", Value = roundTemplate.Description });
                    ei.Items.Add(new ExchangeRecordItem { Name = "active", Value = GetString(roundTemplate.Active) });
                    ei.Items.Add(new ExchangeRecordItem { Name = "multipleschedules", Value = GetString(roundTemplate.MultipleSchedules) });
                    ei.Items.Add(new ExchangeRecordItem { Name = "signature", Value = GetString(roundTemplate.Signature) });
                    ei.Items.Add(new ExchangeRecordItem { Name = "istrade", Value = GetString(roundTemplate.IsTrade) });
                    ei.Items.Add(new ExchangeRecordItem { Name = "istradetempholder", Value = GetString(roundTemplate.IsTradeTempHolder) });
                    ei.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = GetString(roundTemplate.Deleted) });
                    ei.Items.Add(new ExchangeRecordItem { Name = "vehiclewid", Value = GetString(roundTemplate.VehicleId) });
                    ei.Items.Add(new ExchangeRecordItem { Name = "roundtypewid", Value = GetString(roundTemplate.RoundTypeId) });
                    // A template with no Driver sends an empty string instead of dereferencing the
                    // null navigation property.
                    ei.Items.Add(new ExchangeRecordItem { Name = "driver", Value = roundTemplate.Driver != null ? roundTemplate.Driver.Name : "" });
                }
                else
                {
                    // The header was created as Normal; changing Type here turns the whole record
                    // into a delete.
                    ei.Type = DataType.Delete;
                    // Deleted is true in this branch, so bool.ToString always produces "True"
                    // here.
                    ei.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = roundTemplate.Deleted.ToString() });
                }

                // Reached only inside the window; the deferred branch never calls SaveToQue.
                SaveToQue(TargetType.External, ei, identifier.ToString(), user, dc);
            }
        }

        /// <summary>
        /// Duty-of-care records skip the window check and are queued straight away. A deleted row
        /// still goes as a Normal record with its deleted flag among the fields, instead of
        /// switching to DataType.Delete.
        /// </summary>
        public static void SendDutyOfCare(long dutyOfCareId, string user, ZalroniaDataContext dc)
        {
            var dutyOfCare = dc.DutyofCares.SingleOrDefault(d => d.Id == dutyOfCareId);

            if (dutyOfCare == null)
                return;

            int identifier = dutyOfCare.Id;
            //Send Electronic app support new dutyofcare
            ExchangeItem ei = CreateHeaderSection(identifier, "dutyofcare", DataType.Normal);
            ei.Items.Add(new ExchangeRecordItem { Name = "wid", Value = identifier.ToString() });
            // ContractId travels under the tradecontractwid name, the same id that
            // SendTradeContract sends as wid for its contract.
            ei.Items.Add(new ExchangeRecordItem { Name = "tradecontractwid", Value = GetString(dutyOfCare.ContractId) });
            ei.Items.Add(new ExchangeRecordItem { Name = "datefrom", Value = GetString(dutyOfCare.DateFrom) });
            ei.Items.Add(new ExchangeRecordItem { Name = "dateto", Value = GetString(dutyOfCare.DateTo) });
            ei.Items.Add(new ExchangeRecordItem { Name = "docref", Value = dutyOfCare.DOCRef });
            ei.Items.Add(new ExchangeRecordItem { Name = "contractref", Value = dutyOfCare.ContractRef });
            // Signed and Deleted use bool.ToString, giving "True" or "False", while the id and
            // date fields go through GetString.
            ei.Items.Add(new ExchangeRecordItem { Name = "signed", Value = dutyOfCare.Signed.ToString() });
            ei.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = dutyOfCare.Deleted.ToString() });

            SaveToQue(TargetType.External, ei, identifier.ToString(), user, dc);
        }

        /// <summary>
        /// Suspensions follow the duty-of-care pattern: no window check, no switch to a Delete
        /// type, and the deleted flag is sent as an ordinary field.
        /// </summary>
        public static void SendSuspension(long suspensionId, string user, ZalroniaDataContext dc)
        {
            var suspension = dc.Suspensions.SingleOrDefault(d => d.Id == suspensionId);

            if (suspension == null)
                return;

            // Send External support new TradeSuspension
            int identifier = suspension.Id;

            ExchangeItem ei = CreateHeaderSection(identifier, "tradesuspension", DataType.Normal);
            ei.Items.Add(new ExchangeRecordItem { Name = "wid", Value = identifier.ToString() });
            // The suspension points at a trade contract, a contract item and an address, each sent
            // as its numeric id through GetString.
            ei.Items.Add(new ExchangeRecordItem { Name = "tradecontractwid", Value = GetString(suspension.TradeContractId) });
            ei.Items.Add(new ExchangeRecordItem { Name = "tradecontractitemwid", Value = GetString(suspension.TradeContractItemId) });
            ei.Items.Add(new ExchangeRecordItem { Name = "addresswid", Value = GetString(suspension.AddressId) });
            ei.Items.Add(new ExchangeRecordItem { Name = "created", Value = GetString(suspension.CreatedDate)});
            // CreatedBy and Reason are strings already and are passed through unchanged, so a null
            // stays null in the record.
            ei.Items.Add(new ExchangeRecordItem { Name = "createdby", Value = suspension.CreatedBy });
            ei.Items.Add(new ExchangeRecordItem { Name = "fromdate", Value = GetString(suspension.From)});
            ei.Items.Add(new ExchangeRecordItem { Name = "todate", Value = GetString(suspension.To)});
            ei.Items.Add(new ExchangeRecordItem { Name = "reason", Value = suspension.Reason });
            ei.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = suspension.Deleted.ToString() });

            SaveToQue(TargetType.External, ei, identifier.ToString(), user, dc);
        }

        /// <summary>
        /// Decides whether records may be sent now or must be deferred. It reads the start and end
        /// settings again on every call, so a settings change affects the next send without a
        /// restart.
        /// </summary>
        public static bool IsInScheduledSendTimeframe(ZalroniaDataContext dc)
        {
            // Only the time of day matters; the date parts of the current time and of both
            // settings are ignored.
            var time = DateTime.Now.TimeOfDay;

            // Each setting is turned into a nullable DateTime by ToNullDateTime, and whether it
            // has a value decides which case below applies.
            DateTime? erpSendStart = SettingsHelper.LoadSetting("extappserviceportalscheduledstart", dc).ToNullDateTime();
            DateTime? erpSendEnd = SettingsHelper.LoadSetting("extappserviceportalscheduledend", dc).ToNullDateTime();

            // True when neither setting has a value, or when both have values and start <= now <
            // end. With start 08:00 and end 18:00, 17:59 is inside and 18:00 is outside. If only
            // one of the two has a value the result is false. A range such as 22:00 to 06:00 never
            // matches, because no time is both at or after 22:00 and before 06:00.
            if ((erpSendStart.HasValue && erpSendStart.Value.TimeOfDay <= time && erpSendEnd.HasValue && erpSendEnd.Value.TimeOfDay > time) || (!erpSendStart.HasValue && !erpSendEnd.HasValue))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends one trade contract. A caller that already holds the entity can pass it as
        /// _tradeContract, and then tradeContractId is never used.
        /// </summary>
        public static void SendTradeContract(long tradeContractId, string user, ZalroniaDataContext dc, TradeContract _tradeContract = null)
        {
            if (_tradeContract == null)
            {
                // The lookup runs only when no entity was supplied, which saves a query for
                // callers that loaded the contract themselves.
                _tradeContract = dc.TradeContracts.SingleOrDefault(tc => tc.Id == tradeContractId);
            }

            if (_tradeContract == null)
                return;

            var identifier = _tradeContract.Id;

            // Deferral stores the table "tradecontract" and the entity's own Id, not the id
            // argument, so the two always match the row found.
            if (!IsInScheduledSendTimeframe(dc))
            {
                ScheduledExternalMsg msg = new ScheduledExternalMsg
                {
                    Identifier = identifier.ToString(),
                    Table = "tradecontract",
                    Type = 0,
                    Created = DateTime.Now,
                    CreatedBy = user
                };
                dc.ScheduledExternalMsgs.InsertOnSubmit(msg);
                dc.SubmitChanges();
            }
            else
            {
                //Send Electronic App Support new tradecontract
                ExchangeItem ei = CreateHeaderSection(identifier, "tradecontract", DataType.Normal);
                ei.Items.Add(new ExchangeRecordItem { Name = "wid", Value = identifier.ToString() });

                // Live contracts send their full field list in one AddRange; deleted contracts
                // send only wid and deleted under a Delete type.
                if (!_tradeContract.Deleted)
                {
                    // Booleans such as Live and DutyOfCareRequired use bool.ToString, while ids,
                    // dates and the duty-of-care payment fields go through GetString.
                    // InvoiceTypeId is sent under the invoicefrequency name.
                    ei.Items.AddRange(new List<ExchangeRecordItem> {
                                        new ExchangeRecordItem { Name = "contractno", Value = _tradeContract.ContractNo },
                                        new ExchangeRecordItem { Name = "accountwid", Value = GetString(_tradeContract.AccountId) },
                                        new ExchangeRecordItem { Name = "addresswid", Value = GetString(_tradeContract.AddressId) },
                                        new ExchangeRecordItem { Name = "contact", Value = _tradeContract.Contact },
                                        new ExchangeRecordItem { Name = "telephone", Value = _tradeContract.Telephone },
                                        new ExchangeRecordItem { Name = "mobile", Value = _tradeContract.Mobile },
                                        new ExchangeRecordItem { Name = "email", Value = _tradeContract.Email },
                                        new ExchangeRecordItem { Name = "live", Value = _tradeContract.Live.ToString() },
                                        new ExchangeRecordItem { Name = "startdate", Value = GetString(_tradeContract.StartDate) },
                                        new ExchangeRecordItem { Name = "enddate", Value = GetString(_tradeContract.EndDate) },
                                        new ExchangeRecordItem { Name = "dutyofcarerequired", Value = _tradeContract.DutyOfCareRequired.ToString() },
                                        new ExchangeRecordItem { Name = "dutyofcaredue", Value = GetString(_tradeContract.DutyOfCareDue) },
                                        new ExchangeRecordItem { Name = "dutyofcarepaymentrequired", Value = GetString(_tradeContract.DutyOfCarePaymentRequired) },
                                        new ExchangeRecordItem { Name = "dutyofcarepaymentdue", Value = GetString(_tradeContract.DutyOfCarePaymentDue) },
                                        new ExchangeRecordItem { Name = "customerorderno", Value = _tradeContract.CustomerOrderRef },
                                        new ExchangeRecordItem { Name = "status", Value = _tradeContract.Status },
                                        new ExchangeRecordItem { Name = "supplierwid", Value = GetString(_tradeContract.SupplierId) },
                                        new ExchangeRecordItem { Name = "invoicefrequency", Value = GetString(_tradeContract.InvoiceTypeId) },
                                        new ExchangeRecordItem { Name = "invoicestartdate", Value = GetString(_tradeContract.InvoiceFrom) },
                                        new ExchangeRecordItem { Name = "invoiceenddate", Value = GetString(_tradeContract.InvoiceTo) }
                        });
                }
                else
                {
                    // Switching to Delete after the header was built as Normal marks the record as
                    // a delete.
                    ei.Type = DataType.Delete;
                    ei.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = _tradeContract.Deleted.ToString() });
                }

                // Only this contract row is queued; its contract items are not sent from here.
                SaveToQue(TargetType.External, ei, identifier.ToString(), user, dc);
            }
        }


        /// <summary>
        /// Sends one contract item and then every product contract under it. As with
        /// SendTradeContract, a supplied _tcItem skips the lookup.
        /// </summary>
        public static void SendTradeContractItem(long tradeContractItemId, string user, ZalroniaDataContext dc, TradeContractItem _tcItem = null)
        {
            if (_tcItem == null)
            {
                _tcItem = dc.TradeContractItems.SingleOrDefault(tc => tc.Id == tradeContractItemId);
            }

            if (_tcItem == null)
                return;

            var identifier = _tcItem.Id;

            // When deferred, the item is recorded under "tradecontractitem" and its product
            // contracts are not visited at all.
            if (!IsInScheduledSendTimeframe(dc))
            {
                ScheduledExternalMsg msg = new ScheduledExternalMsg
                {
                    Identifier = identifier.ToString(),
                    Table = "tradecontractitem",
                    Type = 0,
                    Created = DateTime.Now,
                    CreatedBy = user
                };
                dc.ScheduledExternalMsgs.InsertOnSubmit(msg);
                dc.SubmitChanges();
            }
            else
            {
                //Send Electronic app support new tradecontractitem
                ExchangeItem ei = CreateHeaderSection(identifier, "tradecontractitem", DataType.Normal);
                ei.Items.Add(new ExchangeRecordItem { Name = "wid", Value = identifier.ToString() });

                // The same live-versus-deleted split as the other senders: full fields under
                // Normal, or only wid and deleted under Delete.
                if (!_tcItem.Deleted)
                {
                    // Most values go through GetString. pbwbuyorsell uses ToDefaultedString with
                    // "S". pbwtimeperiod sends the PBWTimePeriod enum member name, or an empty
                    // string when the value is null.
                    ei.Items.AddRange(new List<ExchangeRecordItem>{
                                        new ExchangeRecordItem { Name = "tradecontractwid", Value = GetString(_tcItem.ContractId) },
                                        new ExchangeRecordItem { Name = "productwid", Value = GetString(_tcItem.ProductId) },
                                        new ExchangeRecordItem { Name = "wastetypewid", Value = GetString(_tcItem.WasteTypeId) },
                                        new ExchangeRecordItem { Name = "unitofsalewid", Value = GetString(_tcItem.UnitOfSaleId) },
                                        new ExchangeRecordItem { Name = "outletwid", Value = GetString(_tcItem.OutletId) },
                                        new ExchangeRecordItem { Name = "quantity", Value = GetString(_tcItem.Qty) },
                                        new ExchangeRecordItem { Name = "quantityofbins", Value = GetString(_tcItem.QtyOfBins) },
                                        new ExchangeRecordItem { Name = "prodprice", Value = GetString(_tcItem.ProdPrice) },
                                        new ExchangeRecordItem { Name = "haulprice", Value = GetString(_tcItem.HaulPrice) },
                                        new ExchangeRecordItem { Name = "priceperunit", Value = GetString(_tcItem.PricePerUnit) },
                                        new ExchangeRecordItem { Name = "vatcodewid", Value = GetString(_tcItem.VatCodeId) },
                                        new ExchangeRecordItem { Name = "lastrentaldate", Value = GetString(_tcItem.LastRentalDate) },
                                        new ExchangeRecordItem { Name = "customerorderno", Value = _tcItem.CustomerOrderNo },
                                        new ExchangeRecordItem { Name = "frequency", Value = _tcItem.Frequency },
                                        new ExchangeRecordItem { Name = "weekno", Value = GetString(_tcItem.WeekNo) },
                                        new ExchangeRecordItem { Name = "overridepriceperunit", Value = GetString(_tcItem.OverridePricePerUnit) },
                                        new ExchangeRecordItem { Name = "overrridepriceperunitfrequency", Value = GetString(_tcItem.OverridePricePerUnitFrequency) },
                                        new ExchangeRecordItem { Name = "zonewid", Value = GetString(_tcItem.ZoneId) },
                                        new ExchangeRecordItem { Name = "scheduledfor", Value = GetString(_tcItem.ScheduledFor) },
                                        new ExchangeRecordItem { Name = "ewccodewid", Value = GetString(_tcItem.EWCCodeId) },
                                        new ExchangeRecordItem { Name = "pbw", Value = GetString(_tcItem.PayByWeight) },
                                        new ExchangeRecordItem { Name = "pbwabove", Value = GetString(_tcItem.PBWAbove) },
                                        new ExchangeRecordItem { Name = "pbwrate", Value = GetString(_tcItem.PBWRate) },
                                        new ExchangeRecordItem { Name = "pbwbuyorsell", Value = _tcItem.PBWBuyOrSell.ToDefaultedString("S") },
                                        new ExchangeRecordItem { Name = "pbwtimeperiod", Value = GetString(_tcItem.PBWTimePeriod.HasValue ? Enum.GetName(typeof(PBWTimePeriod), _tcItem.PBWTimePeriod) : "") },
                                        new ExchangeRecordItem { Name = "pbwuptodate", Value = GetString(_tcItem.PBWChargeUpToDate) }
                        });
                }
                else
                {
                    // Turns the record into a delete while keeping the wid item already added.
                    ei.Type = DataType.Delete;
                    ei.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = _tcItem.Deleted.ToString() });
                }

                // The item is queued before its product contracts, so each productcontract record
                // follows the contractitemwid it refers to.
                SaveToQue(TargetType.External, ei, identifier.ToString(), user, dc);

                //Send prod contracts
                foreach (var productContract in _tcItem.ProductContracts.ToList())
                {
                    // Each product contract is looked up again by id and runs its own window
                    // check. A deleted item still cascades here, because this loop sits outside
                    // the Deleted branch.
                    SendProductContract(productContract.Id, user, dc);
                }
            }

        }

        /// <summary>
        /// Sends one product contract together with the bin it uses, then hands that bin's schedule
        /// leg bins to SendScheduleLegBin.
        /// </summary>
        public static void SendProductContract(int prodConId, string user, ZalroniaDataContext dc)
        {
            var _pc = dc.ProductContracts.SingleOrDefault(pc => pc.Id == prodConId);

            // A product contract with no Bin is skipped entirely, both the record and the leg-bin
            // loop, because both need the bin.
            if (_pc == null || _pc.Bin == null)
                return;

            // The id here is the ProductContract's own Id, used for the deferral row, header, wid
            // and queue key.
            var identifier = _pc.Id;

            // Deferral stores only the product contract; the bin is not sent or deferred on this
            // path.
            if (!IsInScheduledSendTimeframe(dc))
            {
                ScheduledExternalMsg msg = new ScheduledExternalMsg
                {
                    Identifier = identifier.ToString(),
                    Table = "productcontract",
                    Type = 0,
                    Created = DateTime.Now,
                    CreatedBy = user
                };
                dc.ScheduledExternalMsgs.InsertOnSubmit(msg);
                dc.SubmitChanges();
            }
            else
            {
                //Bin always needs to be sent
                SendBin(_pc.BinId.Value, user, dc); 

                //Send External Support new productContract
                ExchangeItem ei = CreateHeaderSection(identifier, "productcontract", DataType.Normal);
                // SendBin has already been called just above, so when both fall inside the window
                // the bin record is queued ahead of this record and its binwid.
                ei.Items.Add(new ExchangeRecordItem { Name = "wid", Value = identifier.ToString() });

                // A deleted product contract still has its bin sent first, since SendBin runs
                // before this check.
                if (!_pc.Deleted)
                {
                    // ContractItemId is sent as contractitemwid, the wid that
                    // SendTradeContractItem gives its item record.
                    ei.Items.AddRange(new List<ExchangeRecordItem> {
                                        new ExchangeRecordItem { Name = "addresswid", Value = GetString(_pc.AddressId) },
                                        new ExchangeRecordItem { Name = "productwid", Value = GetString(_pc.ProductId) },
                                        new ExchangeRecordItem { Name = "binwid", Value = GetString(_pc.BinId) },
                                        new ExchangeRecordItem { Name = "contractitemwid", Value = GetString(_pc.ContractItemId) },
                                        new ExchangeRecordItem { Name = "fromdate", Value = GetString(_pc.FromDate) },
                                        new ExchangeRecordItem { Name = "todate", Value = GetString(_pc.ToDate) }
                        });
                }
                else
                {
                    // Only the wid and a "True" deleted item remain for a deleted product
                    // contract.
                    ei.Type = DataType.Delete;
                    ei.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = _pc.Deleted.ToString() });
                }

                // The product contract is queued after its bin and before its schedule leg bins.
                SaveToQue(TargetType.External, ei, identifier.ToString(), user, dc);
            }

            // This loop sits outside the window branch, so every leg bin of this bin is passed to
            // SendScheduleLegBin with DataType.Normal even when the product contract was only
            // deferred. ToList takes a snapshot before the calls start.
            foreach (var sLBin in _pc.Bin.ScheduleLegBins.ToList())
            {
                SendScheduleLegBin(sLBin.Id, user, DataType.Normal, dc);
            }            
        }

        /// <summary>
        /// Sends one bin, deferring it under the table "bin" outside the window. It is called
        /// directly and also from SendProductContract before each product contract.
        /// </summary>
        public static void SendBin(int binId, string user, ZalroniaDataContext dc)
        {
            var bin = dc.Bins.SingleOrDefault(b => b.Id == binId);

            if (bin == null)
                return;

            var identifier = bin.Id;

            // Each call checks the window again against the current clock, so a bin can be
            // deferred even when its caller was inside the window a moment earlier.
            if (!IsInScheduledSendTimeframe(dc))
            {
                ScheduledExternalMsg msg = new ScheduledExternalMsg
                {
                    Identifier = identifier.ToString(),
                    Table = "bin",
                    Type = 0,
                    Created = DateTime.Now,
                    CreatedBy = user
                };
                dc.ScheduledExternalMsgs.InsertOnSubmit(msg);
                dc.SubmitChanges();
            }
            else
            {
                // Send External Support new Bin
                ExchangeItem ei = CreateHeaderSection(identifier, "bin", DataType.Normal);
                ei.Items.Add(new ExchangeRecordItem { Name = "wid", Value = identifier.ToString() });

                // Live bins send their reference, product, waste type, address, asset number and
                // notes; deleted ones send only wid and deleted.
                if (!bin.Deleted)
                {
                    ei.Items.AddRange(new List<ExchangeRecordItem>{
                                        new ExchangeRecordItem { Name = "externalref", Value = bin.ExternalReference },
                                        new ExchangeRecordItem { Name = "productwid", Value = GetString(bin.ProductId) },
                                        new ExchangeRecordItem { Name = "wastetypewid", Value = GetString(bin.WasteTypeId) },
                                        new ExchangeRecordItem { Name = "addresswid", Value = GetString(bin.AddressId) },
                                        new ExchangeRecordItem { Name = "assetnumber", Value = bin.AssetNumber },
                                        new ExchangeRecordItem { Name = "notes", Value = bin.Notes }
                        });
                }
                else
                {
                    // The Delete type replaces Normal, and only the deleted flag follows the wid.
                    ei.Type = DataType.Delete;
                    ei.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = bin.Deleted.ToString() });
                }

                // Queued under the bin's id whether it was live or deleted.
                SaveToQue(TargetType.External, ei, identifier.ToString(), user, dc);
            }
        }

        /// <summary>
        /// Queues one Delete-typed tradescheduledelete record with identifier 0, queue key "0" and
        /// no items. It reads no row and has no window check.
        /// </summary>
        public static void SendScheduleDelete(string user, ZalroniaDataContext dc)
        {
            ExchangeItem ei = CreateHeaderSection(0, "tradescheduledelete", DataType.Delete);
            SaveToQue(TargetType.External, ei, "0", user, dc);
        }

        /// <summary>
        /// Sends a schedule and then its days, weeks and legs, all with the caller's DataType.
        /// sendScheduleLegBins is passed on to SendScheduleLeg and has no other use here.
        /// </summary>
        public static void SendSchedule(long scheduleId, string user, DataType type, ZalroniaDataContext dc, bool sendScheduleLegBins = true)
        {
            // Even a delete needs the schedule row to exist, because a missing row returns before
            // anything is queued.
            var _s = dc.Schedules.SingleOrDefault(s => s.Id == scheduleId);

            if (_s == null)
                return;

            int identifier = _s.Id;

            // The deferred row stores Type 0 whatever type was passed, and it does not store
            // sendScheduleLegBins.
            if (!IsInScheduledSendTimeframe(dc))
            {
                ScheduledExternalMsg msg = new ScheduledExternalMsg
                {
                    Identifier = identifier.ToString(),
                    Table = "tradeschedule",
                    Type = 0,
                    Created = DateTime.Now,
                    CreatedBy = user
                };
                dc.ScheduledExternalMsgs.InsertOnSubmit(msg);
                dc.SubmitChanges();
            }
            else
            {
                // The caller's type goes straight into the header, so the same method sends both
                // updates and deletes.
                ExchangeItem ei = CreateHeaderSection(identifier, "tradeschedule", type);
                ei.Items.Add(new ExchangeRecordItem { Name = "wid", Value = identifier.ToString() });

                // Any type other than Delete sends the fields; a delete replaces them with a fixed
                // deleted value.
                if (type != DataType.Delete)
                {
                    ei.Items.Add(new ExchangeRecordItem { Name = "name", Value = _s.Name });
                    // A schedule with no Driver sends an empty driver name.
                    ei.Items.Add(new ExchangeRecordItem { Name = "driver", Value = _s.Driver != null ? _s.Driver.Name : "" });
                    ei.Items.Add(new ExchangeRecordItem { Name = "roundtemplatewid", Value = GetString(_s.RoundTemplateId) }); 
                    ei.Items.Add(new ExchangeRecordItem { Name = "vehiclewid", Value = GetString(_s.VehicleId) }); 
                     
                }
                else
                {
                    // true.ToString gives "True", so every schedule delete carries the same
                    // deleted value.
                    ei.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = true.ToString() });
                }

                // The schedule is queued before its children, so each child's schedulewid follows
                // its parent record.
                SaveToQue(TargetType.External, ei, identifier.ToString(), user, dc);

                // Days are sent with the same type as the schedule, so deleting a schedule also
                // sends a delete for each of its days.
                foreach (var day in _s.ScheduleDays)
                {
                    SendScheduleDay(day.Id, user, type, dc);
                }

                // Weeks follow the days and use the same type.
                foreach (var week in _s.ScheduleWeeks)
                {
                    SendScheduleWeek(week.Id, user, type, dc);
                }

                // Legs come last and receive the sendScheduleLegBins flag.
                foreach (var leg in _s.ScheduleLegs)
                {
                    SendScheduleLeg(leg.Id, user, type, dc, sendScheduleLegBins);
                }
            }
        }

        /// <summary>
        /// Sends one schedule day with the given type. There is no window check here, so days
        /// reached from SendSchedule go out only after the parent passed its own check.
        /// </summary>
        public static void SendScheduleDay(long scheduleDayId, string user, DataType type, ZalroniaDataContext dc)
        {
            var _sd = dc.ScheduleDays.SingleOrDefault(s => s.Id == scheduleDayId);

            if (_sd == null)
                return;

            int identifier = _sd.Id;

            // The caller's type sets the header type directly, as in SendSchedule.
            ExchangeItem ei = CreateHeaderSection(identifier, "tradescheduleday", type);
            ei.Items.Add(new ExchangeRecordItem { Name = "wid", Value = identifier.ToString() });

            if (type != DataType.Delete)
            {
                // Day is sent through GetString, with the owning schedule id as schedulewid.
                ei.Items.Add(new ExchangeRecordItem { Name = "day", Value = GetString(_sd.Day) });
                ei.Items.Add(new ExchangeRecordItem { Name = "schedulewid", Value = GetString(_sd.ScheduleId) });
            }
            else
            {
                // A delete carries only wid and a deleted value of "True".
                ei.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = true.ToString() });
            }

            // The day id is the queue key, just as each parent sender uses its own id.
            SaveToQue(TargetType.External, ei, identifier.ToString(), user, dc);
        }


        /// <summary>
        /// Sends one schedule week the same way as SendScheduleDay: no window check, the caller's
        /// type in the header, and fields or a fixed deleted value.
        /// </summary>
        public static void SendScheduleWeek(long scheduleWeekId, string user, DataType type, ZalroniaDataContext dc)
        {
            var _sw = dc.ScheduleWeeks.SingleOrDefault(s => s.Id == scheduleWeekId);

            if (_sw == null)
                return;

            int identifier = _sw.Id;

            ExchangeItem ei = CreateHeaderSection(identifier, "tradescheduleweek", type);
            ei.Items.Add(new ExchangeRecordItem { Name = "wid", Value = identifier.ToString() });

            if (type != DataType.Delete)
            {
                // Week and the owning schedule id are both sent through GetString.
                ei.Items.Add(new ExchangeRecordItem { Name = "week", Value = GetString(_sw.Week) });
                ei.Items.Add(new ExchangeRecordItem { Name = "schedulewid", Value = GetString(_sw.ScheduleId) });
            }
            else
            {
                // Deletes keep the wid and replace the fields with deleted "True".
                ei.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = true.ToString() });
            }

            // The week id is the queue key for this record.
            SaveToQue(TargetType.External, ei, identifier.ToString(), user, dc);
        }
    }
}
