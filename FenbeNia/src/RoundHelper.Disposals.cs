/*
 * Holds round queries and disposal recording. GetBinsOnScheduleButNotOnRound builds bin, address
 * and time-slot entries from the schedules behind a round's template and date, then keeps those
 * that no live collection on the round already covers. AddWeighbridgeDisposalEntry checks a
 * weighbridge job and a round, then passes one net weight to AddDisposalToRound.
 * AddDisposalToRound saves a TradeDisposal first, so its database Id exists before any transaction
 * or linked-record update uses it. The other methods are lookups of rounds by vehicle, template,
 * date and company.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using System.Data;
using Zalronia.Core;
using Zalronia.Core.Transaction;
using ZalroniaStoreDatabase;
using FenbeNia.Modules.Weighbridge;
using FenbeNia.Transactions;

namespace FenbeNia
{
    public partial class RoundHelper
    {
        /// <summary>
        /// Returns an empty list when the round is missing or has no template or no date; otherwise
        /// returns the schedule entries that the round's collections lack.
        /// </summary>
        public static List<BinUpdateRoundWrapper> GetBinsOnScheduleButNotOnRound(int roundId, ZalroniaDataContext dc)
        {
            List<BinUpdateRoundWrapper> bins = new List<BinUpdateRoundWrapper>();
            Round r = dc.Rounds.SingleOrDefault(a => a.Id == roundId);
            if(r != null && r.RoundTemplateId.HasValue && r.Date.HasValue)
            {
                // Existing round entries skip deleted collections and deleted bins, and they keep
                // the same three keys as the schedule entries so the two sides can be compared.
                List<BinUpdateRoundWrapper> roundBins = r.Collections.Where(c => c.Bin != null && c.Deleted == false && c.Bin.Deleted == false).Select(c => new BinUpdateRoundWrapper()
                {
                    BinId = c.BinId.Value,
                    AddressId = c.Bin.AddressId,
                    TimeSlotId = c.TimeSlotId
                }).ToList();

                // Rounds whose template allows multiple schedules, and trade rounds, go through
                // contract and suspension checks; all other rounds take the single-schedule branch
                // below.
                if((r.RoundTemplate.MultipleSchedules.HasValue && r.RoundTemplate.MultipleSchedules.Value) || r.IsTrade)
                {
                    List<Schedule> scheds = GetSchedules(r.RoundTemplateId.Value, r.Date.Value, dc);
                    if(SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeenablecustomschedules", dc), false))
                    {
                        List<Schedule> newCustomScheds = GetCustomSchedules(r.RoundTemplateId.Value, r.Date.Value, dc);
                        // Union drops schedules that appear in both lists, judged by Schedule's
                        // own equality, so a schedule that is also custom is walked once.
                        scheds = scheds.Union(newCustomScheds).ToList();
                    }
                    if (scheds.Count > 0)
                    {
                        foreach (Schedule sch in scheds)
                        {
                            // A bin qualifies only if it is active, undeleted and at a live
                            // address, with an open product contract whose item and contract are
                            // undeleted and whose contract is live, where the round date falls
                            // inside every window. For example, with a contract from 1 to 31
                            // March, a round on 15 March and ScheduledFor set to 20 March, the bin
                            // is excluded because 20 March is after the round date.
                            List<BinUpdateRoundWrapper> bins2 = sch.ScheduleLegs.SelectMany(l => l.ScheduleLegBins, (l, b) => new { l, b }).Where(a => a.b.Bin != null && a.b.Bin.Active && a.b.Bin.Deleted == false && a.b.Bin.Address != null && a.b.Bin.Address.Live == true && a.b.Bin.ProductContracts.Any(t =>
                                t.ToDate == null && t.TradeContractItem.Deleted == false && t.TradeContractItem.TradeContract.Deleted == false && t.TradeContractItem.TradeContract.Live == true
                                && t.TradeContractItem.TradeContract.EndDate >= r.Date
                                && t.TradeContractItem.TradeContract.StartDate <= r.Date
                                // one time 
                                && (t.TradeContractItem.ScheduledFor == null || t.TradeContractItem.ScheduledFor <= r.Date)
                                // rental complete 
                                && (t.TradeContractItem.LastRentalDate == null || t.TradeContractItem.LastRentalDate >= r.Date)
                                // Round generatedFrom and generatedTo
                                && (t.TradeContractItem.TradeContract.RoundGenerateFrom == null || t.TradeContractItem.TradeContract.RoundGenerateFrom <= r.Date)
                                && (t.TradeContractItem.TradeContract.RoundGenerateTo == null || t.TradeContractItem.TradeContract.RoundGenerateTo >= r.Date)
                            )).Select(a => new BinUpdateRoundWrapper()
                            {
                                BinId = a.b.Bin.Id,
                                AddressId = a.b.Bin.AddressId,
                                TimeSlotId = a.b.TimeSlotId
                            }).ToList();
                            // Entries without an address are skipped altogether.
                            foreach (var entry in bins2)
                            {
                                if (entry.AddressId.HasValue)
                                {
                                    // This contract is looked up apart from the filter above, so
                                    // it is whichever open, undeleted row with a contract item
                                    // comes first for the bin.
                                    ProductContract pc = dc.ProductContracts.FirstOrDefault(a => a.BinId == entry.BinId && a.ToDate == null && a.Deleted == false && a.ContractItemId.HasValue);
                                    int? contractId = null;
                                    int? contractItemId = null;
                                    if (pc != null)
                                    {
                                        if (pc.TradeContractItem != null)
                                        {
                                            contractId = pc.TradeContractItem.ContractId;
                                            contractItemId = pc.ContractItemId;
                                        }
                                    }

                                    // If no contract item was found, the suspension check gets
                                    // null contract and item ids.
                                    bool suspended = SuspensionHelper.IsCollectionGenerationSuspended(entry.BinId, r.Date.Value, contractId, contractItemId, dc);
                                    if (!suspended)
                                    {
                                        // A bin counts as present only when address, bin and time
                                        // slot all match, so a bin already on the round in another
                                        // slot is still returned.
                                        if (roundBins.FirstOrDefault(a => a.AddressId == entry.AddressId && a.BinId == entry.BinId && a.TimeSlotId == entry.TimeSlotId) == null)
                                        {
                                            bins.Add(entry);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The single-schedule branch applies no address-liveness, contract or
                    // suspension checks, only the bin's active and deleted flags and the presence
                    // of an address.
                    Schedule s = GetSchedule(r.RoundTemplateId.Value, r.Date.Value, dc);
                    if(s != null)
                    {
                        List<BinUpdateRoundWrapper> bins2 = dc.ScheduleLegs.SelectMany(l => l.ScheduleLegBins, (l, b) => new { l, b }).Where(a => a.l.ScheduleId == s.Id && a.b.Bin != null && a.b.Bin.Deleted == false && a.b.Bin.Active == true && a.b.Bin.Address != null).Select(a => new BinUpdateRoundWrapper()
                        {
                            BinId = a.b.Bin.Id,
                            AddressId = a.b.Bin.AddressId,
                            TimeSlotId = a.b.TimeSlotId
                        }).ToList();
                        // Except compares entries with BinUpdateRoundWrapper's own equality, and
                        // it also returns only distinct entries from bins2.
                        bins = bins2.Except(roundBins).ToList();
                    }
                }

            }
            return bins.ToList();
        }

        /// <summary>
        /// Does nothing if the job is missing or lacks a vehicle, date or outlet, if the round is
        /// missing, or if the job has no undeleted item with a net weight.
        /// </summary>
        public static void AddWeighbridgeDisposalEntry(long weighbridgeJobId, int roundId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            WeighbridgeJob weighbridgeJob = dc.WeighbridgeJobs.FirstOrDefault(a => a.Id == weighbridgeJobId);
            if (weighbridgeJob != null)
            {
                if (weighbridgeJob.VehicleId.HasValue && weighbridgeJob.Date.HasValue && weighbridgeJob.OutletId.HasValue)
                {
                    Round r = dc.Rounds.Where(a => a.Id == roundId).FirstOrDefault();
                    if (r != null)
                    {
                        int nettWeight = 0;
                        // Only the first qualifying item is used, so any further items on the same
                        // job are not recorded here.
                        WeighbridgeJobItem weighbridgeJobItem = weighbridgeJob.WeighbridgeJobItems.Where(a => a.Deleted == false && a.NettWeight.HasValue).FirstOrDefault();
                        if (weighbridgeJobItem != null)
                        {
                            int? wasteTypeId = null;
                            int? addressId = null;
                            nettWeight = weighbridgeJobItem.NettWeight.Value;
                            wasteTypeId = weighbridgeJobItem.ProductId;
                            // The address comes from the outlet's internal account. If there is no
                            // account, addressId stays null, and AddDisposalToRound then creates
                            // no transaction.
                            int? accountId = WeighbridgeInternalAccountHelper.GetInternalAccount(weighbridgeJob.Outlet, dc);
                            if (accountId.HasValue)
                            {
                                addressId = AccountHelper.GetAccountPrimaryAddressIdFromAccountId(accountId.Value, dc);
                            }
                            // The disposal is stamped with the current time, not the job's date,
                            // and its reference is "Auto Weighbridge " followed by the ticket
                            // number.
                            AddDisposalToRound(r.Id, DateTime.Now, weighbridgeJob.OutletId.Value, nettWeight, "Auto Weighbridge " + weighbridgeJob.TicketNo.ToString(), addressId, wasteTypeId, user, dc, dcImage);
                        }
                    }
                }
            }
        }

        public static int GetRoundCountForVehicleForDate(int vehicleId, DateTime date, ZalroniaDataContext dc)
        {
            // Compares Date for exact equality, so a stored value with a time part does not match
            // a midnight date, unlike the calendar-day comparison in GetRoundsForVehicleForDate.
            return dc.Rounds.Count(a => a.VehicleId == vehicleId && a.Deleted == false && a.Date == date);
        }

        public static List<Round> GetRoundsForVehicleForDate(int vehicleId, DateTime date, ZalroniaDataContext dc)
        {
            return dc.Rounds.Where(a => a.VehicleId == vehicleId && a.Deleted == false && a.Date != null && a.Date.Value.Date == date.Date).ToList();
        }


        public static RoundLeg GetRoundLegForRoundTemplateAndDate(int roundTemplateId, DateTime date, ZalroniaDataContext dc)
        {
            // Takes the first undeleted round for the template on that calendar day and returns
            // its first leg, or null if there is no round or no leg.
            Round r = dc.Rounds.Where(a => a.RoundTemplateId == roundTemplateId && a.Deleted == false && a.Date != null && a.Date.Value.Date == date.Date).FirstOrDefault();
            if (r != null)
            {
                return r.RoundLegs.FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Returns an empty ReportFileParams, not null, when the round, its company id or the
        /// company is missing.
        /// </summary>
        public static ReportFileParams GetRoundCompanyCode(long roundId, ZalroniaDataContext dc)
        {
            ReportFileParams parameters = new ReportFileParams();
            Round r = dc.Rounds.FirstOrDefault(a => a.Id == roundId);
            if (r != null && r.CompanyId.HasValue)
            {
                Company c = CompanyHelper.GetCompanyFromId(r.CompanyId.Value, dc);
                if (c != null)
                {
                    parameters.CompanyId = c.Id;
                    parameters.CompanyCode = c.CompanyCode;
                }
            }
            return parameters;
        }

        /// <summary>
        /// VehicleId is copied from the round, and it is null when the round is missing or deleted.
        /// </summary>
        public static void AddDisposalToRound(int roundId, DateTime disposalTime, int disposalOutletId, int weight, string reference, int? addressId, int? wasteTypeId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            TradeDisposal m_Disp = new TradeDisposal()
            {
                Created = disposalTime,
                CreatedBy = user,
                DisposalOutletId = disposalOutletId,
                NetWeight = weight,
                TicketReference = reference,
                WasteTypeId = wasteTypeId,
                RoundId = roundId,
                AddressId = addressId,
                VehicleId = GetVehicleIdForRound(roundId, dc)
            };
            dc.TradeDisposals.InsertOnSubmit(m_Disp);
            // The submit must come before the transaction, because m_Disp.Id is the transaction's
            // source id and is only known after the insert.
            dc.SubmitChanges();

            // create the transaction

            if (addressId.HasValue)
            {
                // The account comes from the address, while weight, outlet and waste type come
                // straight from the arguments; the disposal is recorded with
                // SingleChargeType.NotCharge.
                int? accountId = AccountAddressHelper.GetAccountIdForAddress(addressId.Value, dc);

                long? transactionId = TransactionHelper
                .CreateTransaction(
                    m_Disp.Id,
                    EventType.DisposalTicket,
                    SingleChargeType.NotCharge,
                    new TransactionHelper.TransactionParamaters()
                    {
                        AccountId = accountId,
                        AddressId = addressId,
                        OutletId = disposalOutletId,
                        WasteTypeId = wasteTypeId,
                        OverrideEventTimestamp = DateTime.Now,
                        OverrideWeightNet = weight
                    },
                    user, dc, dcImage);
            }

            // This runs for every disposal, whether or not a transaction was created.
            TransactionTradeHelper.UpdateLinkedDisposalRecords(m_Disp.Id, user, dc);
        }

        private static int? GetVehicleIdForRound(int roundId, ZalroniaDataContext dc)
        {
            // Returns null for a missing or deleted round, or for a round with no vehicle.
            return dc.Rounds.Where(r => r.Id == roundId && !r.Deleted).Select(r => r.VehicleId).FirstOrDefault();
        }
    }
}
