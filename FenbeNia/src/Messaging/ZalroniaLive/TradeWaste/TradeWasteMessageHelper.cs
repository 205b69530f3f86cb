/*
 * Turns database rounds, round notes and collections into outbound round-list, round-info and
 * note-update messages. CreateRoundInfoMessage picks a builder by update mode: Replace sends the
 * round with all its notes and every address/time-slot job group, Update sends the round with one
 * such group, and Delete sends only the round data flagged as deleted. CreateRoundData and
 * CreateRoundNoteData do the entity-to-data mapping that all builders share, and the Delete mode
 * forces the Deleted flag in both. FindGroupSummaryRecord can write to the database, and
 * ApplicationTypeNowContainsTrade only compares two strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class TradeWasteMessageHelper
    {
        #region MESSAGES
        #region Server creates

        #region Zalronia_ZalroniaLiveTrade_Server_RoundList
        /// <summary>
        /// Each round is mapped with CreateRoundData alone, so the list carries no notes or jobs.
        /// An empty list gives a message with no rounds, and a null list throws in the foreach.
        /// </summary>
        public static Zalronia_ZalroniaLiveTrade_Server_RoundList CreateRoundListMessage(List<Round> rounds, ZalroniaDataContext dc, Server_UPDATE_MODES UpdateMode, string UpdateDescription = "")
        {
            Zalronia_ZalroniaLiveTrade_Server_RoundList message = new Zalronia_ZalroniaLiveTrade_Server_RoundList();
            message.UpdateMode = UpdateMode.ToString();
            message.UpdateDescription = UpdateDescription;

            foreach (var round in rounds)
            {
                var r = CreateRoundData(round, UpdateMode);

                message.Rounds.Add(r);
            }

            return message;
        }
        #endregion

        #region Zalronia_ZalroniaLiveTrade_Server_RoundInfo
        /// <summary>
        /// ToString on these values gives the member name, such as "Update", and that text is what
        /// every builder stores in the message's UpdateMode.
        /// </summary>
        public enum Server_UPDATE_MODES
        {
            Replace = 1,
            Update = 2,
            Delete = 3
        }

        public static Zalronia_ZalroniaLiveTrade_Server_RoundInfo CreateRoundInfoMessage(Round round, ZalroniaDataContext dc, Server_UPDATE_MODES UpdateMode, Collection collection = null)
        {
            Zalronia_ZalroniaLiveTrade_Server_RoundInfo message;

            switch (UpdateMode)
            {
                case Server_UPDATE_MODES.Replace:
                    message = CreateRoundInfoMessage_REPLACE(round, dc);
                    break;
                case Server_UPDATE_MODES.Update:
                    // With no collection, or a collection without an AddressId, -1 is passed as
                    // the address id. A null TimeSlotId selects the collections that have no time
                    // slot.
                    message = CreateRoundInfoMessage_UPDATE_RoundAndAddressJobDataPlus_Collections(round, collection == null || collection.AddressId == null ? -1 : collection.AddressId.Value, collection == null ? null : collection.TimeSlotId, dc);
                    break;
                case Server_UPDATE_MODES.Delete:
                // Delete and any value outside the three listed modes both end up here, with only
                // the round data.
                default:
                    message = new Zalronia_ZalroniaLiveTrade_Server_RoundInfo();
                    message.Round = CreateRoundData(round, UpdateMode);
                    break;
            }

            // These are set after the switch, so they override whatever the chosen builder set,
            // and the caller's mode is the one sent.
            message.RoundId = round.Id;
            message.UpdateMode = UpdateMode.ToString();
            
            return message;
        }

        #region REPLACE
        public static Zalronia_ZalroniaLiveTrade_Server_RoundInfo CreateRoundInfoMessage_REPLACE(Round round, ZalroniaDataContext dc)
        {
            Zalronia_ZalroniaLiveTrade_Server_RoundInfo message = new Zalronia_ZalroniaLiveTrade_Server_RoundInfo();

            #region RoundData
            message.Round = CreateRoundData(round, Server_UPDATE_MODES.Replace);
            message.UpdateMode = Server_UPDATE_MODES.Replace.ToString();
            message.RoundId = round.Id;
            #endregion

            #region RoundNotes
            foreach (var roundNote in round.RoundNotes)
            {
                var rn = CreateRoundNoteData(roundNote, Server_UPDATE_MODES.Replace);
                message.RoundNotes.Add(rn);
            }
            #endregion

            #region JobData (Address Groups)
            var collections = dc.Collections
                                    .Where(s => s.RoundId == round.Id)
                                    .DefaultIfEmpty()
                                    .SelectMany(c => dc.Addresses.Where(d => d.Id == c.AddressId), (c, a) => new { c, a })
                                    .OrderBy(c => c.c.Order ?? -1)
                                    .ThenBy(c => c.a.Name)
                                    .ThenBy(c => c.a.Line1)
                                    .ThenBy(c => c.a.Postcode)
                                    .ThenBy(c => c.c.Id)
                                    .Select(c => c.c);
            // Grouping runs in memory, and LINQ to Objects keeps groups in order of each key's
            // first appearance, so jobs follow the sort above. For example, collections at address
            // 5 with slot 2 and at address 5 with no slot become two separate jobs.
            var addressGroupItems = from c in collections.AsEnumerable()
                                    group c by new { c.AddressId, c.TimeSlotId, TimeSlotDescription = c.TimeSlot != null ? c.TimeSlot.SlotCode : null };

            foreach (var addressGroup in addressGroupItems)
            {
                // Groups without an address produce no job. The address is fetched again for each
                // group, which costs one query per group.
                if (addressGroup.Key.AddressId != null)
                {
                    var address = dc.Addresses.FirstOrDefault(a => a.Id == addressGroup.Key.AddressId.Value);
                    if (address != null)
                    {
                        var jd = JobDataHelper.CreateJobData(round, address, addressGroup.Key.TimeSlotId, addressGroup.Key.TimeSlotDescription, addressGroup.ToList(), dc, false);
                        message.Jobs.Add(jd);
                    }
                }
            }
            #endregion

            return message;
        }
        #endregion

        #region UPDATE
        /// <summary>
        /// Builds the round plus the single job for one address and time slot, using the same sort
        /// keys as the Replace path so the collections inside the job are ordered the same way.
        /// </summary>
        public static Zalronia_ZalroniaLiveTrade_Server_RoundInfo CreateRoundInfoMessage_UPDATE_RoundAndAddressJobDataPlus_Collections(Round round, int AddressId, int? timeSlotId, ZalroniaDataContext dc)
        {
            Zalronia_ZalroniaLiveTrade_Server_RoundInfo message = new Zalronia_ZalroniaLiveTrade_Server_RoundInfo();

            #region RoundData
            message.Round = CreateRoundData(round, Server_UPDATE_MODES.Update);
            message.UpdateMode = Server_UPDATE_MODES.Update.ToString();
            message.RoundId = round.Id;
            #endregion

            #region JobData (Address Group)
            var k1 = dc.Collections;
            // The explicit branch on timeSlotId makes a missing slot match only collections whose
            // TimeSlotId is null, which mirrors how Replace groups null slots.
            var k2 = k1.Where(c => c.RoundId == round.Id && c.AddressId == AddressId && (timeSlotId.HasValue ? c.TimeSlotId == timeSlotId : c.TimeSlotId == null))
                            .OrderBy(c => c.Order ?? -1)
                            .ThenBy(c => c.Address.Name)
                            .ThenBy(c => c.Address.Line1)
                            .ThenBy(c => c.Address.Postcode)
                            .ThenBy(c => c.Id);

            // First throws InvalidOperationException when no collection matches, for example when
            // -1 was passed as the address id.
            var col = k2.First();
            if (col.Address != null)
            {
                // The slot code is looked up by id, and an empty string is used when there is no
                // slot, where Replace passes null instead. k2.ToList() runs the ordered query a
                // second time.
                var jd = JobDataHelper.CreateJobData(round, col.Address, col.TimeSlotId, col.TimeSlotId.HasValue ? TimeSlotHelper.GetTimeSlotCodeFromId(col.TimeSlotId.Value, dc) : "", k2.ToList(), dc, false);
                message.Jobs.Add(jd);
            }
            #endregion

            return message;
        }
        #endregion

        /// <summary>
        /// The untyped expression must really be an Expression&lt;Func&lt;T, U&gt;&gt;, otherwise
        /// the cast throws InvalidCastException. The result is sorted ascending.
        /// </summary>
        public static IQueryable<T> ApplyOrdering<T, U>(IQueryable<T> query, System.Linq.Expressions.Expression expression)
        {
            System.Linq.Expressions.Expression<Func<T, U>> exp = (System.Linq.Expressions.Expression<Func<T, U>>)expression;
            return query.OrderBy(exp);
        }
        #endregion

        #region Zalronia_ZalroniaLiveTrade_Server_RoundNoteUpdated
        public static Zalronia_ZalroniaLiveTrade_Server_RoundNoteUpdated CreateRoundNoteUpdatedMessage(RoundNote roundNote, Server_UPDATE_MODES UpdateMode)
        {
            Zalronia_ZalroniaLiveTrade_Server_RoundNoteUpdated message = new Zalronia_ZalroniaLiveTrade_Server_RoundNoteUpdated();
            message.RoundNote = CreateRoundNoteData(roundNote, UpdateMode);
            
            return message;
        }
        #endregion

        #endregion
        #endregion

        #region HELPERS

        #region SHARED
        #region CreateRoundData
        /// <summary>
        /// A missing vehicle or driver gives an empty string, not null. Without a template,
        /// EnforceJobOrder is false and the tip outlet and waste type ids keep their defaults.
        /// </summary>
        private static RoundData CreateRoundData(Round round, Server_UPDATE_MODES UpdateMode)
        {
            RoundData rd = new RoundData();

            rd.RoundId = round.Id;
            rd.CompanyId = round.CompanyId;
            rd.RoundTemplateId = round.RoundTemplateId;
            rd.RoundDate = round.Date;
            rd.RoundDescription = round.Description;
            rd.VehicleId = round.VehicleId;
            rd.VehicleRegistration = round.Vehicle != null ? round.Vehicle.Registration : "";
            rd.DriverId = round.DriverId;
            rd.DriverName = round.Driver != null ? round.Driver.Name : "";
            rd.EnforceJobOrder = round.RoundTemplate != null ? round.RoundTemplate.EnforceRoundOrder : false;
            // For Delete the flag is forced true, whatever the stored round says.
            if (UpdateMode == Server_UPDATE_MODES.Delete)
            {
                rd.Deleted = true;
            }
            else
            {
                rd.Deleted = round.Deleted;
            }

            if (round.RoundTemplate != null)
            {
                rd.TipOutletId = round.RoundTemplate.DefaultTipOutletId;
                rd.TipWasteTypeId = round.RoundTemplate.DefaultTipWasteTypeId;
            }

            return rd;
        }
        #endregion

        #region CreateRoundNoteData
        /// <summary>
        /// A null note gives a RoundNoteData with every field at its default. A null RoundId is
        /// sent as 0.
        /// </summary>
        private static RoundNoteData CreateRoundNoteData(RoundNote roundNote, Server_UPDATE_MODES UpdateMode)
        {
            RoundNoteData rnd = new RoundNoteData();

            if (roundNote != null)
            {
                rnd.RoundNoteId = roundNote.Id;
                rnd.RoundId = roundNote.RoundId ?? 0;
                rnd.Note = roundNote.Note;
                rnd.Timestamp = roundNote.Timestamp;
                rnd.Username = roundNote.Username;

                if (UpdateMode == Server_UPDATE_MODES.Delete)
                {
                    rnd.Deleted = true;
                }
                else
                {
                    // Outside Delete, a note counts as deleted only when its round is deleted; the
                    // note has no flag of its own here.
                    rnd.Deleted = (roundNote.Round != null ? roundNote.Round.Deleted : false);
                }
            }

            return rnd;
        }
        #endregion
        #endregion

        #region SERVER ONLY
        /// <summary>
        /// Looks for any collection on the same round and address, ignoring time slot. Sorting the
        /// boolean descending puts an existing summary row first. If there is none, the first other
        /// row is promoted and saved, and SubmitChanges also sends any other pending changes held
        /// by this context.
        /// </summary>
        public static Zalronia.DataBase.Collection FindGroupSummaryRecord(Zalronia.DataBase.Collection collection, ZalroniaDataContext dc)
        {
            var existingGroupSummary = dc.Collections.Where(c => c.RoundId == collection.RoundId && c.AddressId == collection.AddressId)
                                                            .OrderByDescending(c => c.IsGroupSummaryRecord)
                                                            .FirstOrDefault();
            if (existingGroupSummary != null)
            {
                if (!existingGroupSummary.IsGroupSummaryRecord)
                {
                    existingGroupSummary.IsGroupSummaryRecord = true;
                    dc.SubmitChanges();
                }

                return existingGroupSummary;
            }
            else
            {
                // there should be one if a round is saved, but AssetAllocation jobs are not group processed
                return null;
            }
        }
        #endregion

        #region COMMON
        /// <summary>
        /// Returns true only when the trade-waste application name newly appears. For example, old
        /// "A" and new "A,ZalroniaLiveTradeWaste" give true, while both containing the name gives
        /// false. Contains is case-sensitive.
        /// </summary>
        public static bool ApplicationTypeNowContainsTrade(string OldLoggedOnApplicationType, string NewLoggedOnApplicationType)
        {
            bool result = false;
            if (!string.IsNullOrWhiteSpace(NewLoggedOnApplicationType) && NewLoggedOnApplicationType.Contains(ApplicationType.ZalroniaLiveTradeWaste.ToString()) && (string.IsNullOrWhiteSpace(OldLoggedOnApplicationType) || !OldLoggedOnApplicationType.Contains(ApplicationType.ZalroniaLiveTradeWaste.ToString())))
            {
                result = true;
            }
            return result;
        }
        #endregion

        #endregion
    }
}
