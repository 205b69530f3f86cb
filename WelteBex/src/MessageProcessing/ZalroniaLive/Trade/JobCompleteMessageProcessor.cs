/*
 * Applies a trade waste job-complete message from a mobile device to the database and then sends
 * the notifications it triggers. The handler looks up the vehicle, driver, round and site address,
 * moves the round to whoever actually did the job, and picks a group summary collection for the
 * site. It then walks every reported collection, creating additional lifts from a parent where
 * needed, writing completion data and signatures, marking each one Complete and optionally
 * completing it through CollectionHelper. Email, CRM, exception and no-one-on-site notifications
 * are gathered during that loop and sent once afterwards, with AddException building the
 * per-product exception groups. A LogStopWatch records checkpoints throughout and is stopped at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia;
using FenbeNia.External;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;
using FenbeNia.Modules.Trade;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Reporting.Modules.Trade;
using ZalroniaStoreDatabase;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Trade
{
    /// <summary>
    /// Holds one static entry point plus a grouping helper and keeps no state between messages, so
    /// everything shared across steps lives in the locals of the handler.
    /// </summary>
    internal class JobCompleteMessageProcessor
    {
        /// <summary>
        /// Processes one job-complete message using the caller's data contexts. Each phase calls
        /// SubmitChanges itself, so earlier updates stay saved if a later step throws. A failure in
        /// CollectionHelper.CompleteCollection is rethrown, and in that case the stopwatch is not
        /// stopped and none of the notifications after the loop are sent.
        /// </summary>
        public static void Zalronia_ZalroniaLiveTrade_Mobile_JobComplete(Zalronia_ZalroniaLiveTrade_Mobile_JobComplete jobCompleteMessage,
                                                                                    string user,
                                                                                    ZalroniaDataContext dc,
                                                                                    ZalroniaStoreDataContext sdc,
                                                                                    ZalroniaMessageContext mc)
        {
            // The stopwatch is keyed by job id and device identifier. The CheckPoint calls below
            // mark each phase, and Stop closes it at the end of a run that did not throw.
            var sw = new LogStopWatch(WelteBexLogHelper.Log, "ProcessMessage_Trade_Mobile_JobCompleteDetail", "", DateTime.Now, jobCompleteMessage.JobId.ToString(), jobCompleteMessage.DeviceIdentifier, "", dc);

            //load main data
            var vehicle = dc.Vehicles.SingleOrDefault(v => v.Id == jobCompleteMessage.VehicleId);
            var driver = dc.Drivers.SingleOrDefault(d => d.Id == jobCompleteMessage.DriverId);
            var round = dc.Rounds.SingleOrDefault(r => r.Id == jobCompleteMessage.RoundId);
            var siteAddress = dc.Addresses.SingleOrDefault(a => a.Id == jobCompleteMessage.SiteAddressId);
            
            // Every lookup may be null, so the log line substitutes empty strings. The round date
            // needs a two-level check because both the round and its nullable Date can be missing.
            WelteBexLogHelper.Log.InfoFormat(
                "{0} / {1} has completed a trade waste job on RoundId {2} ({3} - {4}) at AddressId {5} ({6})",
                driver != null ? driver.Name : "",
                vehicle != null ? vehicle.Registration : "",
                jobCompleteMessage.RoundId,
                round != null ? round.Description : "",
                round != null ? round.Date.HasValue ? round.Date.Value.ToShortDateString() : "" : "",
                jobCompleteMessage.SiteAddressId,
                siteAddress != null ? siteAddress.Line1 : "");

            // Missing records only produce warnings and processing carries on. Each later step
            // checks the matching variable for null before using it.
            if (vehicle == null)
            {
                WelteBexLogHelper.Log.WarnFormat("VehicleId {0} does not exist.", jobCompleteMessage.VehicleId);
            }
            if (driver == null)
            {
                WelteBexLogHelper.Log.WarnFormat("DriverId {0} does not exist.", jobCompleteMessage.DriverId);
            }
            if (round == null)
            {
                WelteBexLogHelper.Log.WarnFormat("RoundId {0} does not exist.", jobCompleteMessage.RoundId);
            }
            if (siteAddress == null)
            {
                WelteBexLogHelper.Log.WarnFormat("AddressId {0} does not exist.", jobCompleteMessage.SiteAddressId);
            }

            // ConfirmedDriver is compared and stored by driver name, not id. It is saved straight
            // away, separately from the vehicle and driver reassignment below.
            if (round != null && driver != null)
            {
                if (round.ConfirmedDriver != driver.Name)
                {
                    WelteBexLogHelper.Log.InfoFormat("Changing Round.ConfirmedDriver from '{0}' to '{1}'.", round.ConfirmedDriver, driver.Name);
                    round.ConfirmedDriver = driver.Name;
                    dc.SubmitChanges();
                }
            }

            if (round != null)
            {
                // Set when either the vehicle or the driver of the round is replaced, so the
                // internal weighbridge jobs are rebuilt at most once even if both change.
                var needToChangeInternalWeighbridgeJobs = false;

                // If the device reports a different vehicle than the one on the round, the round
                // is moved to the reporting vehicle and the change goes to both the audit log and
                // the text log. For example, a round on VehicleId 4 that is completed by VehicleId
                // 7 ends up on VehicleId 7.
                if (vehicle != null && round.VehicleId != vehicle.Id)
                {
                    var message = string.Format("The round '{0}' on {1} is assigned to VehicleId {2}, but the job was completed by VehicleId {3}.",
                        round.Description,
                        round.ScheduledDate,
                        round.VehicleId,
                        jobCompleteMessage.VehicleId);

                    LoggedDataHelper.Log(LogAction.Edit, message, null, null, round.Id.ToString(), LogType.Trade, dc, true);
                    WelteBexLogHelper.Log.InfoFormat(message);
                    round.Vehicle = vehicle;
                    needToChangeInternalWeighbridgeJobs = true;
                }

                // Same rule as for the vehicle: the round takes the driver who completed the job,
                // and the change is written to both logs.
                if (driver != null && round.DriverId != driver.Id)
                {
                    var message = string.Format("The round '{0}' on {1} is assigned to driver {2}, but the job was completed by driver {3}.",
                        round.Description,
                        round.ScheduledDate,
                        round.DriverId,
                        jobCompleteMessage.DriverId);

                    LoggedDataHelper.Log(LogAction.Edit, message, null, null, round.Id.ToString(), LogType.Trade, dc, true);
                    WelteBexLogHelper.Log.InfoFormat(message);
                    round.Driver = driver;
                    needToChangeInternalWeighbridgeJobs = true;
                }

                // Changes are submitted before ChangeInternalWeighbridgeJobs so that the round's
                // new vehicle and driver are already stored when the helper is given only the
                // round id.
                if (needToChangeInternalWeighbridgeJobs)
                {
                    dc.SubmitChanges();

                    sw.CheckPoint("Updated");
                    RoundHelper.ChangeInternalWeighbridgeJobs(round.Id, false, user, dc, mc);
                    sw.CheckPoint("ChangeInternalWeighbridgeJobs Updated");
                }
                else
                {
                    sw.CheckPoint("Not Updated yet");
                }
            }

            //Set Completion Infomation
            var allComplete = new List<CompleteCollection>();
            // Collections may arrive in either of two message lists, so both are merged. Distinct
            // relies on CompleteCollection's equality, so an entry is dropped only when that type
            // treats it as equal to another.
            allComplete.AddRange(jobCompleteMessage.CompleteCollections);
            allComplete.AddRange(jobCompleteMessage.CollectionData);
            allComplete = allComplete.Distinct().ToList();

            // The time slot comes from the stored record of the first reported collection. If
            // there is no such record, timeSlotId stays null and the summary search below looks
            // for collections without a time slot.
            var firstCollection = allComplete.FirstOrDefault();
            int? timeSlotId = null;
            if (firstCollection != null)
            {
                var firstC = dc.Collections.FirstOrDefault(c => c.Id == firstCollection.CollectionId);
                if (firstC != null)
                {
                    timeSlotId = firstC.TimeSlotId;
                }
            }

            sw.CheckPoint("Set CompletionData");

            //this is used for notification emails/ CRM
            var groupSummaryRecord = dc.Collections.Where(c => c.RoundId == jobCompleteMessage.RoundId && c.AddressId == jobCompleteMessage.SiteAddressId && (timeSlotId.HasValue ? c.TimeSlotId == timeSlotId : c.TimeSlotId == null))
                .OrderByDescending(c => c.IsGroupSummaryRecord).ThenBy(c => c.Order).FirstOrDefault();
            // The query above picks a collection on the same round, address and time slot. It
            // prefers one already flagged as group summary, otherwise the lowest Order. Example:
            // if neither A (Order 2) nor B (Order 1) is flagged, B is chosen and flagged here, so
            // later messages for the site find it first.
            if (groupSummaryRecord != null)
            {
                if (!groupSummaryRecord.IsGroupSummaryRecord)
                {
                    WelteBexLogHelper.Log.InfoFormat("There is no group summary record for this address. Setting CollectionId {0} as the group summary record.", groupSummaryRecord.Id);
                    groupSummaryRecord.IsGroupSummaryRecord = true;
                }
                
                // The record is still used for notifications when the device did not report it;
                // the mismatch is only logged.
                if (!allComplete.Any(c => c.CollectionId == groupSummaryRecord.Id))
                {
                    WelteBexLogHelper.Log.WarnFormat("The group summary record is not included in the list of complete collections.");
                }

                dc.SubmitChanges();

                sw.CheckPoint("Set groupSummaryRecord");
            }
            else
            {
                WelteBexLogHelper.Log.WarnFormat("No collections found for AddressId {0}, time slot {1} on RoundId {2}.", jobCompleteMessage.SiteAddressId, timeSlotId, jobCompleteMessage.RoundId);
                sw.CheckPoint("No groupSummaryRecord");
            }
            

            //notify trade contract email?
            var emailOnReceive = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradecompletecollectiononreceive", dc), true);
            // The four settings are read with true passed to CastAsBool for
            // tradecompletecollectiononreceive and false for the rest. emailOnReceive gates
            // CompleteCollection, needsLift gates skipping pay-by-weight items without lifts, and
            // the other two gate the customer completion email.
            var emailMobileComplete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("TradeJobMobileCompleteEmailEnable", dc), false);
            var needsLift = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradepbwcollectioncompleteneedsbinlift", dc), false);
            var limitEmailOnLift = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("TradeJobMobileCompleteEmailOnlySendIfCollectedLifted", dc), false);

            // Ids of collections whose contract wants a completion email. They are gathered in the
            // loop and sent in one call afterwards.
            var contractCollectionsList = new List<long>();

            // numberOfAdditionalCollections counts additional lifts newly copied from a parent.
            // totalNumberAdditionCollections counts entries that named an existing CollectionId.
            // They feed the additional-collection notification as CollectionCount and
            // OriginalCollectionCount.
            var numberOfAdditionalCollections = 0;
            var totalNumberAdditionCollections = 0;

            // noOneOnSite becomes true if any processed collection was signed "NOOS". The
            // exceptions list groups recorded exceptions by product and type so they can be sent
            // after the loop.
            var noOneOnSite = false;
            var exceptions = new List<NotificationGroupException>();

            foreach (var completeCollection in allComplete)
            {
                Collection coll = null;

                // An entry either names an existing collection (positive CollectionId) or
                // describes an additional lift under a parent (positive ParentCollectionId). An
                // entry with neither is logged, and coll stays null.
                if (completeCollection.CollectionId > 0)
                {
                    coll = dc.Collections.SingleOrDefault(c => c.Id == completeCollection.CollectionId);
                    totalNumberAdditionCollections++;
                }
                else if (completeCollection.ParentCollectionId > 0)
                {
                    //Additional lifts use the CollectionGuid to prevent the same collection being imported again
                    var completeCollectionGuid = ParseHelper.TryParseGuid(completeCollection.CollectionGuid);
                    if (completeCollectionGuid != null)
                    {
                        WelteBexLogHelper.Log.InfoFormat("Processing additional lift with GUID {0} from ParentCollectionId {1}",
                            completeCollectionGuid, completeCollection.ParentCollectionId);

                        // The GUID is stored on the copied collection, so a resent message finds
                        // it here and no second copy is made. In that case coll stays null and the
                        // entry ends in the "does not exist" warning at the end of the loop body.
                        bool alreadyExists = dc.Collections.Any(c => c.Guid == completeCollectionGuid.Value);
                        if (!alreadyExists)
                        {
                            // CopyCollection is told not to complete or send the copy. The copy is
                            // then set to Scheduled so that it passes the status check below and
                            // is completed in this same iteration like any other collection.
                            coll = CollectionHelper.CopyCollection(SendToMobile: false, originalCollectionId: completeCollection.ParentCollectionId.Value,
                                completed: false, markoneOffCollection: false, mobileComplete: false, markMobileOneOff: false, user: user, dc: dc, dcStore: sdc, mc: mc);
                            if (coll != null)
                            {
                                coll.Status = (int)JobStatusType.Scheduled;
                                coll.Guid = completeCollectionGuid.Value;
                                dc.SubmitChanges();

                                sw.CheckPoint("completeCollectionGuid saved");
                            }
                            // The counter is raised whenever a new lift was attempted, including
                            // when CopyCollection returned null.
                            numberOfAdditionalCollections++;

                        }
                        else
                        {
                            WelteBexLogHelper.Log.WarnFormat("This additional lift already exists in Zalronia.");
                        }
                    }
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("Invalid CollectionGuid '{0}'. CollectionGuid is required to ensure uniqueness of additional lifts.", completeCollection.CollectionGuid);
                    }
                }
                else
                {
                    WelteBexLogHelper.Log.WarnFormat("Neither CollectionId or ParentCollectionId has been specified.");
                }
                sw.CheckPoint("completeCollectionGuid all saved");

                if (coll != null)
                {
                    JobStatusType? currentStatus = null;
                    // currentStatus is only used in the rejection log. A Status value outside the
                    // enum leaves it null instead of being cast.
                    if (Enum.IsDefined(typeof(JobStatusType), coll.Status))
                        currentStatus = (JobStatusType)coll.Status;

                    // Collections that are being validated, have failed validation or are already
                    // Complete are left untouched. Example: a message resent after a successful
                    // run finds Status Complete and only logs a warning, so completion data is not
                    // written twice.
                    var isValidStatus = coll.Status != (int)JobStatusType.Validating &&
                                       coll.Status != (int)JobStatusType.ValidatingInert &&
                                       coll.Status != (int)JobStatusType.ValidationFailed &&
                                       coll.Status != (int)JobStatusType.ValidationRequired &&
                                       coll.Status != (int)JobStatusType.Complete;

                    if (isValidStatus)
                    {
                        WelteBexLogHelper.Log.InfoFormat("Updating information on CollectionId {0}.", coll.Id);

                        // Vehicle, driver, times and feedback are overwritten only when the
                        // message supplies them; missing values keep what the collection already
                        // has.
                        if (vehicle != null)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Setting vehicle to '{0}'.", vehicle.Registration);
                            coll.Vehicle = vehicle;
                        }

                        if (driver != null)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Setting driver to '{0}'.", driver.Name);
                            coll.Driver = driver;
                        }

                        if (jobCompleteMessage.TimeOnSite.HasValue)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Setting MobileTimeOnSite to {0}", jobCompleteMessage.TimeOnSite.Value);
                            coll.MobileTimeOnSite = jobCompleteMessage.TimeOnSite;
                        }

                        if (jobCompleteMessage.TimeComplete.HasValue)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Setting MobileTimeComplete to {0}", jobCompleteMessage.TimeComplete.Value);
                            coll.MobileTimeComplete = jobCompleteMessage.TimeComplete;
                        }

                        if (!string.IsNullOrEmpty(jobCompleteMessage.DriverFeedback))
                        {
                            WelteBexLogHelper.Log.InfoFormat("Setting DriverFeedback to {0}", jobCompleteMessage.DriverFeedback);
                            coll.MobileDriverFeedback = jobCompleteMessage.DriverFeedback;
                        }

                        if (completeCollection.NetWeight.HasValue)
                        {
                            // A reported weight always replaces the stored one. The log level only
                            // tells a change (warning) apart from a first or identical reading.
                            if (coll.NetWeight.HasValue && coll.NetWeight != completeCollection.NetWeight)
                            {
                                WelteBexLogHelper.Log.WarnFormat("This collection already has a weight recorded. Changing NetWeight from {0:N2} Kg to {1:N2} Kg.", coll.NetWeight, completeCollection.NetWeight);
                            }
                            else
                            {
                                WelteBexLogHelper.Log.InfoFormat("Recording NetWeight {0:N2} Kg", completeCollection.NetWeight.Value);
                            }

                            coll.NetWeight = completeCollection.NetWeight;
                        }

                        if (completeCollection.Quantity.HasValue)
                        {
                            // The planned quantity is kept as QtyRequested before the reported one
                            // replaces Qty. Example: planned 3 and the device reports 2, giving
                            // QtyRequested 3 and Qty 2.
                            coll.QtyRequested = coll.Qty;
                            if (coll.QtyRequested.HasValue) WelteBexLogHelper.Log.InfoFormat("Recording Quantity Requested {0}", coll.QtyRequested.Value);

                            coll.Qty = completeCollection.Quantity;
                            WelteBexLogHelper.Log.InfoFormat("Recording Quantity Actual {0}", coll.Qty.Value);
                        }
                        
                        if (!string.IsNullOrEmpty(completeCollection.SealNo))
                        {
                            if (!string.IsNullOrEmpty(coll.SealNo) && coll.SealNo != completeCollection.SealNo)
                            {
                                WelteBexLogHelper.Log.WarnFormat("This collection already has a seal number recorded. Changing SealNo from '{0}' to '{1}'.", coll.SealNo, completeCollection.SealNo);
                            }
                            else
                            {
                                WelteBexLogHelper.Log.InfoFormat("Recording seal number {0}", completeCollection.SealNo);
                            }

                            coll.SealNo = completeCollection.SealNo;
                        }
                        else
                        {
                            // When no seal number is supplied, the stored one is kept. A warning
                            // is logged if the contract item requires a certificate of
                            // destruction.
                            if (coll.TradeContractItem != null && coll.TradeContractItem.CertificateOfDestructionRequired)
                                WelteBexLogHelper.Log.WarnFormat("A seal number was not captured, but it is required to produce a certificate of destruction.");
                        }

                        // hasBeenChangedByMistake triggers the per-collection exception email
                        // later. It, and grouping via AddException, are set only when the
                        // collection had no exception before or already had the same type. When a
                        // different stored type is replaced, the new type is still recorded but
                        // neither of those happens.
                        bool hasBeenChangedByMistake = false;
                        if (completeCollection.ExceptionTypeId.HasValue)
                        {
                            var exceptionType = dc.ExceptionTypes.SingleOrDefault(e => e.Id == completeCollection.ExceptionTypeId);
                            if (exceptionType != null)
                            {
                                bool exceptionChanged = false;
                                if (coll.ExceptionType != null && coll.ExceptionType != exceptionType)
                                {
                                    WelteBexLogHelper.Log.WarnFormat("This collection already has an exception recorded. Changing ExceptionType from {0} to {1}.", coll.ExceptionType.Description, exceptionType.Description);
                                    exceptionChanged = false;
                                }
                                else
                                {
                                    WelteBexLogHelper.Log.InfoFormat("Recording exception '{0}'.", exceptionType.Description);
                                    hasBeenChangedByMistake = true;
                                    exceptionChanged = true;
                                }
                                coll.ExceptionType = exceptionType;

                                if (exceptionChanged)
                                {
                                    exceptions = AddException(exceptions, coll);
                                }

                                // Both text fields are filled from the exception type's
                                // description, whether or not the exception was grouped.
                                coll.MobileWasteException = exceptionType.Description;
                                coll.ExceptionText = exceptionType.Description;
                            }
                            else
                            {
                                WelteBexLogHelper.Log.WarnFormat("Unable to record exception. ExceptionTypeId {0} does not exist.", completeCollection.ExceptionTypeId);
                            }
                        }

                        // A location is taken only when both coordinates are present. Otherwise
                        // the stored location is kept and a warning is logged.
                        if (jobCompleteMessage.Latitude.HasValue && jobCompleteMessage.Longitude.HasValue)
                        {
                            if (coll.Latitude.HasValue && coll.Latitude != jobCompleteMessage.Latitude && coll.Longitude.HasValue && coll.Longitude != jobCompleteMessage.Longitude)
                            {
                                WelteBexLogHelper.Log.WarnFormat("This collection already has a location recorded. Changing location from {0} {1} to {2} {3}.",
                                    coll.Latitude, coll.Longitude, jobCompleteMessage.Latitude, jobCompleteMessage.Longitude);
                            }
                            else
                            {
                                WelteBexLogHelper.Log.InfoFormat("Recording location {0} {1}", jobCompleteMessage.Latitude, jobCompleteMessage.Longitude);
                            }

                            coll.Latitude = jobCompleteMessage.Latitude;
                            coll.Longitude = jobCompleteMessage.Longitude;
                        }
                        else
                        {
                            WelteBexLogHelper.Log.WarnFormat("The location (latitude / longitude) was not recorded by the mobile device.");
                        }

                        // The signed-by name is copied even when it is null or empty, replacing
                        // any stored value.
                        coll.MobileCustomerSignedName = jobCompleteMessage.CustomerSignedBy;

                        // The comparison trims and upper-cases, so " noos " also counts. The flag
                        // leads to a single notification after the loop, not one per collection.
                        if (!string.IsNullOrEmpty(jobCompleteMessage.CustomerSignedBy) &&
                            jobCompleteMessage.CustomerSignedBy.Trim().ToUpper() == "NOOS")
                        {
                            //Notification about this collection
                            noOneOnSite = true;
                        }

                        sw.CheckPoint("Got to here");
                        if (jobCompleteMessage.CustomerSignature != null)
                        {
                            // An existing signature is never replaced. A new one is converted to
                            // PNG and has its transparency removed before it is stored.
                            if (coll.CustomerSignature == null)
                            {
                                WelteBexLogHelper.Log.InfoFormat("Storing customer signature from {0}.", jobCompleteMessage.CustomerSignedBy);
                                var bytesPNG = ImageConverter.ConvertToPng(jobCompleteMessage.CustomerSignature);
                                coll.CustomerSignature = ImageHelper.RemoveTransparency(bytesPNG);
                            }
                            else
                            {
                                WelteBexLogHelper.Log.InfoFormat("Customer signature already exists on this collection.");
                            }
                        }

                        if (jobCompleteMessage.DriverSignature != null)
                        {
                            if (coll.DriverSignature == null)
                            {
                                WelteBexLogHelper.Log.InfoFormat("Storing driver signature from {0}.", driver != null ? driver.Name : "");
                                var bytesPNG = ImageConverter.ConvertToPng(jobCompleteMessage.DriverSignature);
                                coll.DriverSignature = ImageHelper.RemoveTransparency(bytesPNG);
                            }
                            else
                            {
                                WelteBexLogHelper.Log.InfoFormat("Driver signature already exists on this collection.");
                            }
                        }

                        WelteBexLogHelper.Log.InfoFormat("Setting Collected (lifted/emptied) to {0}.", completeCollection.Collected);
                        coll.Collected = completeCollection.Collected;

                        // Completed, Status and all the fields above are saved together before
                        // CompleteCollection runs. oldStatus keeps the previous status so it can
                        // be restored if that call throws.
                        coll.Completed = true;
                        var oldStatus = coll.Status;
                        coll.Status = (int)JobStatusType.Complete;

                        dc.SubmitChanges();

                        sw.CheckPoint("Changes submitted");

                        var tradeContractItem = CollectionHelper.GetTradeContractItem(coll.Id, dc);

                        sw.CheckPoint("GetTradeContractItem Completed");

                        // Only lifted collections are passed on, and only when
                        // tradecompletecollectiononreceive is on.
                        if (coll.Collected && emailOnReceive)
                        {
                            try
                            {
                                // With the bin-lift setting on, a pay-by-weight item with no
                                // undeleted bin lifts and no net weight is not passed to
                                // CompleteCollection, although it stays marked Complete here.
                                // Example: such an item with zero lifts and NetWeight null is
                                // skipped; the same item with NetWeight 120 is completed.
                                if ((needsLift && tradeContractItem != null && tradeContractItem.PayByWeight && !coll.BinLifts.Where(a => !a.Deleted).Any() && coll.NetWeight == null))
                                {
                                    WelteBexLogHelper.Log.Info("Not Completing Collection, no bin lifts assigned");
                                }
                                else
                                {
                                    WelteBexLogHelper.Log.Info("Calling CollectionHelper.CompleteCollection");

                                    CollectionHelper.CompleteCollection(coll.Id, jobCompleteMessage.TimeComplete,
                                        jobCompleteMessage.VehicleId, false, "", user, dc, sdc);

                                    WelteBexLogHelper.Log.Info("Finished CollectionHelper.CompleteCollection");
                                }
                            }
                            catch (Exception)
                            {
                                // Only Status is reverted; the other saved fields remain. The
                                // exception is rethrown, which ends processing of the whole
                                // message.
                                WelteBexLogHelper.Log.WarnFormat("An exception was thrown when calling CollectionHelper.CompleteCollection. Reverting Status back to '{0}'.", oldStatus);
                                coll.Status = oldStatus;
                                dc.SubmitChanges();
                                throw;
                            }
                        }

                        // Next, the collection is queued for the customer email when the
                        // mobile-complete email setting is on and the contract accepts email. If
                        // the lift-only setting is on, the collection must also have been
                        // collected.
                        sw.CheckPoint("Finished CollectionHelper.CompleteCollection");

                        //run time consuming actions after completion
                        if (emailMobileComplete && tradeContractItem != null && tradeContractItem.TradeContract != null
                            && tradeContractItem.TradeContract.ReceiveEmail && (!limitEmailOnLift || (limitEmailOnLift && coll.Collected)))
                            contractCollectionsList.Add(coll.Id);

                        // This email is sent right away for each collection, unlike the grouped
                        // exception notifications sent after the loop.
                        if (hasBeenChangedByMistake)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Sending email notification about an exception on CollectionId {0}.", coll.Id);
                            ExternalTradeHelper.SendExceptionEmail(coll, vehicle != null ? vehicle.Registration : "", dc, sdc);
                            sw.CheckPoint("sendt ExceptionEmail");
                        }

                        WelteBexLogHelper.Log.Info("Send Mobile Feedback Notifications?");

                        // The notification reads the collection's stored account, address, driver
                        // and vehicle, so values set earlier in this iteration are included.
                        // Missing links become empty strings, and the collection id serves as both
                        // job id and ticket number.
                        var mobileFeedback = new NotificationHelper.MobileFeedbackNotification()
                        {
                            //Job info
                            Type = "Trade Collection",
                            JobId = coll.Id.ToString(),
                            TicketNo = coll.Id.ToString(),
                            AccountId = coll.Account != null ? coll.Account.Id.ToString() : "",
                            AccountNo = coll.Account != null ? coll.Account.AccountNo : "",
                            AddressId = Convert.ToString(coll.AddressId),
                            Address = coll.Address != null ? coll.Address.Name + ", " + coll.Address.Line1 : "",
                            ContactName = tradeContractItem != null && tradeContractItem.TradeContract != null ? tradeContractItem.TradeContract.Contact : "",
                            ContactTel = tradeContractItem != null && tradeContractItem.TradeContract != null ? tradeContractItem.TradeContract.Telephone : "",
                            Date = jobCompleteMessage.TimeComplete != null ? jobCompleteMessage.TimeComplete.ToString() : "",
                            DriverName = coll.Driver != null ? coll.Driver.Name : "",
                            VehicleRegistration = coll.Vehicle != null ? coll.Vehicle.Registration : "",
                            OrderId = tradeContractItem != null && tradeContractItem.TradeContract != null ? tradeContractItem.TradeContract.Id.ToString() : "",

                            //feedback
                            Feedback = coll.MobileDriverFeedback,
                            FeedbackRating = null,
                        };

                        // The helper's boolean result only chooses which message is logged and
                        // checkpointed.
                        var results = NotificationHelper.SendMobileFeedbackNotification(mobileFeedback, "", dc) ? "Mobile Feedback Notifications Added" : "No Mobile Feedback Notifications";
                        WelteBexLogHelper.Log.Info(results);
                        sw.CheckPoint(results);
                    }
                    else
                    {
                        // The status is logged as the enum name, or as empty when Status is not a
                        // defined value.
                        WelteBexLogHelper.Log.WarnFormat("Unable to update CollectionId {0} because the status is '{1}'.", coll.Id, currentStatus);
                    }
                }
                else
                {
                    WelteBexLogHelper.Log.WarnFormat("Unable to update CollectionId {0} because it does not exist.", completeCollection.CollectionId);
                }
            }

            //Notifications
            if (groupSummaryRecord != null)
            {
                // The additional-collection notification is sent once per message, against the
                // group summary record, with the two counters from the loop. It is skipped when no
                // summary record was found.
                WelteBexLogHelper.Log.Info("Send Additional Collections Notifications?");

                var additionalCollectionNotification = new NotificationHelper.AdditionalCollectionNotification()
                {
                    CollectionCount = numberOfAdditionalCollections,
                    OriginalCollectionCount = totalNumberAdditionCollections,
                    Collection = groupSummaryRecord,
                };

                var results = NotificationHelper.SendAdditionalCollectionNotification(additionalCollectionNotification, "", dc, sdc) ? "Additional Collections Notifications Added" : "No Additional Collections Notifications";
                WelteBexLogHelper.Log.Info(results);
                sw.CheckPoint(results);
            }

            // Sends one no-one-on-site notification for the whole job, built from the group
            // summary record.
            if (noOneOnSite)
            {
                try
                {
                    var noOneOnSiteMessages = NotificationHelper.SendMobileNoOneOnSiteNotification(NotificationHelper.GetNoOneOnSiteTradeJobData(groupSummaryRecord), user, dc) ? "No One On Site Trade Notification Added" : "No Trade No One On Site Notification";

                    WelteBexLogHelper.Log.Info(noOneOnSiteMessages);
                    sw.CheckPoint(noOneOnSiteMessages);
                }
                catch
                {
                }
            }

            // Distinct stops an id from going out twice when the same collection appears more than
            // once. All ids go to the customer in a single call, using a store context from
            // DatabaseHelper.GetZalroniaStoreDataContext instead of the sdc parameter.
            var contractCollectionsList2 = contractCollectionsList.Distinct().ToList();
            if (contractCollectionsList2.Any())
            {
                var results = TicketReportHelper.SendJobCompleteEmailToCustomer(contractCollectionsList2,
                    user, dc, DatabaseHelper.GetZalroniaStoreDataContext());
                // results.IsWarning only chooses the log level.
                if (results.IsWarning)
                {
                    WelteBexLogHelper.Log.Warn(results.Message);
                }
                else
                {
                    WelteBexLogHelper.Log.Info(results.Message);
                }
                sw.CheckPoint("SentJobCompleteEmailToCustomer");
            }

            // Each group is reported once with its count. An external notification is sent only
            // when the first collection's exception type has RaiseNotification set, while a CRM
            // event is added for every group.
            if (exceptions.Any())
            {
                WelteBexLogHelper.Log.Info("Notification Found Exceptions " + exceptions.Count);
                foreach (var exceptionGroup in exceptions)
                {
                    if (exceptionGroup.FirstCollection != null)
                    {
                        if (exceptionGroup.FirstCollection.ExceptionType != null)
                        {
                            if (exceptionGroup.FirstCollection.ExceptionType.RaiseNotification)
                            {
                                ExternalTradeHelper.SendExceptionNotification(exceptionGroup.FirstCollection, exceptionGroup.Count, user, dc, DatabaseHelper.GetZalroniaStoreDataContext());
                            }
                        }
                    }
                    ExternalTradeHelper.AddCRMExceptionEvent(exceptionGroup.FirstCollection, exceptionGroup.Count, user, dc);
                }

                sw.CheckPoint("exceptionsGrouped");
            }

            sw.Stop("");
        }

        /// <summary>
        /// One group of exceptions that share a product code and an exception description. Count is
        /// the number of collections in the group, and FirstCollection, the one that started it,
        /// stands for the group when notifying.
        /// </summary>
        public class NotificationGroupException
        {
            public int Count
            {
                get; set;
            }
            public string ExceptionType
            {
                get; set;
            }
            public string Product
            {
                get; set;
            }
            public Collection FirstCollection
            {
                get; set;
            }
        }

        /// <summary>
        /// Adds coll to the group that matches its product code and exception description, or
        /// starts a new group with Count 1. A collection without an exception type or product is
        /// ignored. The list passed in is changed in place and returned. Example: two product X
        /// collections marked "Blocked" and then one product Y collection give groups X/2 and Y/1.
        /// </summary>
        public static List<NotificationGroupException> AddException(List<NotificationGroupException> exceptions, Collection coll)
        {
            var exceptionsList = exceptions;
            if (coll.ExceptionType != null && coll.Product != null)
            {
                bool found = false;
                foreach (var notification in exceptionsList)
                {
                    // A group is created only when no match exists, so at most one entry matches
                    // and has its count raised.
                    if (notification.Product == coll.Product.Code && notification.ExceptionType == coll.ExceptionType.Description)
                    {
                        notification.Count += 1;
                        WelteBexLogHelper.Log.Info(string.Format("Notification AddException Add {0} {1}", notification.Count, notification.ExceptionType));
                        found = true;
                    }
                }
                if (!found)
                {
                    exceptionsList.Add(new NotificationGroupException()
                    {
                        Count = 1,
                        Product = coll.Product.Code,
                        ExceptionType = coll.ExceptionType.Description,
                        FirstCollection = coll
                    });
                    WelteBexLogHelper.Log.Info(string.Format("Notification AddException New {0} {1}", exceptionsList.Count, coll.ExceptionType.Description));
                }
            }

            return exceptionsList;
        }
    }
}
