/*
 * Builds JobData messages for one trade waste round stop from a site address and its collections,
 * copying account, address, contract, note and suspension details. The CreateJobData overload that
 * takes an address id loads the address and the time slot code, then calls the main builder. The
 * JobsReplaced factory queries a round's collections for one address and slot and passes them to
 * that overload. While building, the main method may mark one collection as the group summary
 * record and save it through the data context, as ResetGroupSummaryRecordId also does, so these
 * calls write to the database as well as read from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    namespace Messaging
    {
        namespace ZalroniaLive.TradeWaste
        {
            public class JobDataHelper
            {
                /// <summary>
                /// Fills JobData field by field. A null address leaves the account and site fields
                /// unset. An empty collection list returns a job flagged Deleted that carries only
                /// the round, slot and address details.
                /// </summary>
                public static JobData CreateJobData(Round round, Address address, int? timeSlotId, string timeSlotDescription, List<Collection> collections, ZalroniaDataContext dc, bool ReturnJustToDoCollections)
                {
                    JobData jobData = new JobData();

                    jobData.RoundId = round.Id;
                    jobData.TimeSlotId = timeSlotId;
                    jobData.TimeSlotDescription = timeSlotDescription;

                    List<string> notes = new List<string>();

                    if (address != null)
                    {
                        // Account fields stay at their defaults when no account is found for the
                        // address.
                        Account account = AccountHelper.GetAccountFromAddressId(address.Id, dc);

                        if (account != null)
                        {
                            jobData.AccountId = account.Id;
                            jobData.AccountNo = account.AccountNo;
                            jobData.AccountName = account.Name;
                            jobData.AccountOnStop = account.OnStop;
                            jobData.KeyCustomer = account.KeyCustomer;
                        }

                        jobData.SiteAddressId = address.Id;
                        jobData.SiteAddressName = address.Name;
                        jobData.SiteAddressLine1 = address.Line1;
                        jobData.SiteAddressLine2 = address.Line2;
                        jobData.SiteAddressLine3 = address.Line3;
                        jobData.SiteAddressTown = address.Town;
                        jobData.SiteAddressPostcode = address.Postcode;
                        jobData.SiteAddressOnStop = address.OnStop;
                        jobData.Latitude = address.Latitude;
                        jobData.Longitude = address.Longitude;
                        jobData.Assisted = address.Assisted;

                        if (address.AreaCode != null)
                        {
                            jobData.AreaCode = address.AreaCode.Code;
                            jobData.AreaDescription = address.AreaCode.Description;
                        }

                        if (address.SicCode != null)
                        {
                            jobData.SICCode = address.SicCode.Code;
                            jobData.SICDescription = address.SicCode.Description;
                        }

                        if (address.FromAddressAccessTime != null)
                        {
                            jobData.SiteAddressAccessTimeFrom = address.FromAddressAccessTime.Value;
                        }

                        if (address.ToAddressAccessTime != null)
                        {
                            jobData.SiteAddressAccessTimeTo = address.ToAddressAccessTime.Value;
                        }
                    }

                    Collection DataCollection = null;

                    if (collections.Count > 0)
                    {
                        // Chooses the collection that supplies order, status and contract details.
                        // An undeleted group summary record comes first; failing that, the first
                        // undeleted collection is flagged and saved as the summary. For example,
                        // with A deleted and B undeleted and neither flagged, B becomes the
                        // summary.
                        DataCollection = collections.Where(c => c.IsGroupSummaryRecord && c.Deleted == false).FirstOrDefault();

                        if (DataCollection == null)
                        {
                            DataCollection = collections.Where(a => a.Deleted == false).FirstOrDefault();
                            if (DataCollection != null)
                            {
                                DataCollection.IsGroupSummaryRecord = true;
                            }

                            dc.SubmitChanges();
                        }

                        // Reached only when every collection is deleted. Ordering by the flag puts
                        // any flagged one first; otherwise the first collection is flagged and
                        // saved. The list is non-empty here, so FirstOrDefault returns a value.
                        if (DataCollection == null)
                        {
                            DataCollection = collections.OrderByDescending(a => a.IsGroupSummaryRecord).FirstOrDefault();

                            if (DataCollection.IsGroupSummaryRecord == false)
                            {
                                DataCollection.IsGroupSummaryRecord = true;
                                dc.SubmitChanges();
                            }
                        }

                        // A null order is sent as -1.
                        jobData.Order = DataCollection.Order ?? -1;
                        jobData.Status = DataCollection.Status;

                        TradeContractItem tradeContractItem = DataCollection.TradeContractItem;

                        // Falls back to a lookup by collection id when the navigation property is
                        // null.
                        if (tradeContractItem == null)
                        {
                            tradeContractItem = CollectionHelper.GetTradeContractItem(DataCollection.Id, dc);
                        }

                        if (tradeContractItem != null && tradeContractItem.TradeContract != null)
                        {
                            jobData.SiteContactName = tradeContractItem.TradeContract.Contact;
                            jobData.SiteContactPhone = tradeContractItem.TradeContract.Telephone;
                            jobData.PreventExtraLifts = tradeContractItem.TradeContract.PreventExtraLifts;
                        }

                        // Gathers contract items from the collections and from current, undeleted
                        // product contracts on the same bins. Duplicates between the two sources
                        // do not matter, because the list is only tested with Any.
                        List<TradeContractItem> allTradeContractItems = collections.Where(c => c.TradeContractItem != null).Select(c => c.TradeContractItem).Distinct().ToList();
                        int[] binIds = collections.Where(c => c.BinId != null).Select(c => c.BinId.Value).Distinct().ToArray();
                        allTradeContractItems.AddRange(dc.ProductContracts.Where(p => p.ContractItemId != null && p.Deleted == false && p.BinId != null && binIds.Contains(p.BinId.Value) && p.ToDate == null).Select(p => p.TradeContractItem));
                        // If either system setting is true, a signature is required for the job
                        // whatever its contract items say.
                        bool certificateRequired = ParseHelper.ParseBool(SettingsHelper.LoadSetting("TradeWasteCertificateOfDestructionRequired", dc));
                        bool weightRequired = ParseHelper.ParseBool(SettingsHelper.LoadSetting("TradeWasteWeightExpected", dc));

                        if (certificateRequired || weightRequired)
                        {
                            jobData.SignatureRequired = true;
                        }
                        else
                        {
                            //If any trade contract item requires signature set the flag to true.  
                            jobData.SignatureRequired = allTradeContractItems.Where(t => t.SignatureRequired || t.CertificateOfDestructionRequired || (t.TradeContract.Account != null && t.TradeContract.Account.CashSalesAc)).Any();
                        }

                        jobData.ReceiptRequired = allTradeContractItems.Where(t => t.ReceiptRequired).Any();

                        notes.AddRange(collections.Where(c => string.IsNullOrEmpty(c.Notes) == false).Select(c => c.Notes).Distinct());
                        // Notes are deduplicated and joined with CRLF, one per line.
                        jobData.JobNotes = string.Join("\r\n", notes.Distinct().ToArray());

                        jobData.Highlight = collections.Any(c => c.Highlight);

                        bool suspensionsEnabled = false;

                        // Suspensions are looked up only when the address was found and the round
                        // has a date.
                        if (jobData.SiteAddressId.HasValue && round.Date.HasValue)
                        {
                            suspensionsEnabled = SuspensionHelper.DoesAddressHaveSuspensions(jobData.SiteAddressId.Value, jobData.AccountId, round.Date.Value, dc);
                        }

                        foreach (Collection collection in collections)
                        {
                            if (ReturnJustToDoCollections == true)
                            {
                                // The enum is formatted with "d" as its numeric value and
                                // converted back to int for comparison with the stored status.
                                if (collection.Status == Convert.ToInt32(Zalronia.Core.JobStatusType.ToDo.ToString("d")))
                                {
                                    CollectionData collectionData = CollectionDataHelper.CreateCollectionData(collection, jobData.JobId, suspensionsEnabled, dc, TradeWasteMessageHelper.Server_UPDATE_MODES.Update);

                                    jobData.Collections.Add(collectionData);
                                }
                            }
                            else
                            {
                                CollectionData collectionData = CollectionDataHelper.CreateCollectionData(collection, jobData.JobId, suspensionsEnabled, dc, TradeWasteMessageHelper.Server_UPDATE_MODES.Update);

                                jobData.Collections.Add(collectionData);
                            }
                        }

                        if (round.Date.HasValue && jobData.SiteAddressId.HasValue && suspensionsEnabled == true)
                        {
                            // The suspension check replaces the collection list, and each result's
                            // Suspended flag then drives the two job flags below.
                            jobData.Collections = SuspensionHelper.CheckSuspensionByDate(jobData.Collections, round.Date.Value, jobData.SiteAddressId.Value, dc);

                            jobData.HasSuspensions = jobData.Collections.Any(a => a.Suspended);
                            // The job counts as suspended when no collection is left unsuspended,
                            // which also holds when the filtered list is empty.
                            jobData.Suspended = jobData.Collections.Any(a => a.Suspended == false) == false;
                        }

                        // Counts collections that carry a Transferred value.
                        jobData.TransferredCollectionCount = jobData.Collections.Where(x => x.Transferred != null).Count();
                    }
                    else
                    {
                        jobData.Deleted = true;
                    }

                    return jobData;
                }

                /// <summary>
                /// Loads the address by id, which is null if none matches. It passes the time
                /// slot's code as the description, or an empty string when there is no slot.
                /// </summary>
                public static JobData CreateJobData(Round round, long addressId, int? timeSlotId, List<Collection> collections, ZalroniaDataContext dc, bool ReturnJustToDoCollections)
                {
                    Address address = dc.Addresses.Where(a => a.Id == addressId).FirstOrDefault();

                    JobData jobData = JobDataHelper.CreateJobData(round, address, timeSlotId, timeSlotId.HasValue == true ? TimeSlotHelper.GetTimeSlotCodeFromId((int)timeSlotId, dc) : "", collections, dc, ReturnJustToDoCollections);

                    return jobData;
                }

                /// <summary>
                /// Makes the first undeleted collection for the round and address the group summary
                /// record, ordering by order, address name, first line, postcode and id. A
                /// different collection that held the flag has it cleared. Changes are submitted
                /// only when a flag changed. Returns the summary entry from the given list as it
                /// stood before the reset, or null if none was flagged there.
                /// </summary>
                public CollectionData ResetGroupSummaryRecordId(ZalroniaDataContext dc, List<CollectionData> Collections, long AddressId, long RoundId)
                {
                    CollectionData GroupSummaryRecordBeforeReset = null;
                    GroupSummaryRecordBeforeReset = Collections.Where(c => c.IsGroupSummaryRecord).FirstOrDefault();
                    bool Update = false;

                    Collection GroupSummaryCollection = dc.Collections.Where(c => c.IsGroupSummaryRecord == true && c.AddressId == AddressId && c.RoundId == RoundId).FirstOrDefault();

                    Collection Collection = (from a in dc.Collections
                                          where a.RoundId == RoundId
                                          && a.AddressId == AddressId
                                          && a.Deleted == false
                                          from c in dc.Addresses.Where(d => AddressId == d.Id).DefaultIfEmpty()
                                          orderby a.Order, c.Name, c.Address1, c.Postcode, a.Id
                                          select a).FirstOrDefault();
                    
                    // When no undeleted collection exists, no flag is changed and nothing is
                    // submitted.
                    if (Collection != null)
                    {
                        if (Collection.IsGroupSummaryRecord == false)
                        {
                            Collection.IsGroupSummaryRecord = true;
                            Update = true;
                        }

                        if (GroupSummaryCollection != null)
                        {
                            if (GroupSummaryCollection.Id != Collection.Id)
                            {
                                GroupSummaryCollection.IsGroupSummaryRecord = false;
                                Update = true;
                            }
                        }
                    }

                    if (Update == true)
                    {
                        dc.SubmitChanges();
                    }

                    return GroupSummaryRecordBeforeReset;
                }

                public static Zalronia_ZalroniaLiveTrade_Server_JobsReplaced CreateZalronia_ZalroniaLiveTrade_Server_JobReplaced(Round round, long AddressId, int? timeSlotId, string Creator, ZalroniaDataContext dc, ZalroniaMessageContext mc)
                {
                    List<Collection> collections = (from c in dc.Collections
                                                    where c.RoundId == round.Id
                                                    && c.AddressId == AddressId
                                                    && (timeSlotId != null ? c.TimeSlotId == timeSlotId : c.TimeSlotId == null)
                                                    orderby c.Order, c.Address.Name, c.Address.Line1, c.Address.Postcode, c.Id
                                                    select c).ToList();



                    Zalronia_ZalroniaLiveTrade_Server_JobsReplaced zalronia_ZalroniaLiveTrade_Server_JobsUpdated = new Zalronia_ZalroniaLiveTrade_Server_JobsReplaced(Creator, (long)round.Id);

                    if (collections.Count > 0)
                    {
                        zalronia_ZalroniaLiveTrade_Server_JobsUpdated.Jobs.Add(JobDataHelper.CreateJobData(round, AddressId, timeSlotId, collections, dc, true));
                    }

                    return zalronia_ZalroniaLiveTrade_Server_JobsUpdated;
                }
            }
        }
    }
}
