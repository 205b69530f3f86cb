/*
 * Applies a handheld "loaded" message to a material job. The job is marked Loaded and saved. Then
 * signatures, payments, feedback, GPS, handheld prices, timings and per-item loaded quantities and
 * weights are copied onto the job and its items. Loading references then become associated ticket
 * numbers, optional alerts, notifications and a web portal send go out, job totals are re-summed
 * from item prices when recorded quantities differ, and a tolerance flag is set by comparing
 * recorded with ordered quantities. The private helpers write job exceptions, round quantities to
 * two places and update each manually entered loaded item. All writes go through the dc data
 * context, which is submitted several times along the way.
 */
using FenbeNia;
using FenbeNia.External;
using FenbeNia.External.WebPortal;
using FenbeNia.Messaging;
using FenbeNia.Messaging.Shared;
using FenbeNia.Messaging.ZalroniaLive.MaterialJobs;
using FenbeNia.Prices;
using Zalronia.Core;
using Zalronia.Core.External;
using Zalronia.DataBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using Zalronia.MobileMessageServer;
using ZalroniaStoreDatabase;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.MaterialJobs
{
    /// <summary>The message contains the loaded quantity for a material job with accompanying meta data.</summary>
    public class MaterialJobLoadedMessageProcessor
    {
        /// <summary>Material PurchaseOrder loaded message ReceiveHelper.</summary>
        /// <param name="message">MaterialJob_Mobile_Loaded</param>
        /// <param name="dc">ZalroniaDataContext</param>
        /// <param name="dcImage">ZalroniaStoreDataContext</param>
        internal static void Zalronia_ZalroniaLiveMaterialJob_Mobile_Loaded(Zalronia_ZalroniaLiveMaterialJob_Mobile_Loaded message, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc)
        {
            // The job entity arrives inside the message; a null job makes the whole method do
            // nothing.
            MaterialJob aMaterialJob = message.materialJob;

            // Read once up front; when true it lets a job that is still Scheduled or on a delivery
            // route pass the status check below.
            bool bAutoCompleteMaterialTicket = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbautocompletematerialticket", dc));
            // Once this message has been applied, the job's StatusMobile is OnRouteToDeliver, so a
            // repeated loaded message for the same job stops here and changes nothing.
            if (aMaterialJob != null && aMaterialJob.StatusMobile != Convert.ToInt32(ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnRouteToDeliver.ToString("d")))
            {
                // Without the auto-complete setting, jobs whose Status is still Scheduled or
                // OnDeliveryRoute are skipped silently; any other status, or the setting being on,
                // lets processing continue.
                if (aMaterialJob != null && ((aMaterialJob.Status != Convert.ToInt32(JobStatusType.Scheduled.ToString("d"))
                                              && aMaterialJob.Status != Convert.ToInt32(MaterialJobStatus.OnDeliveryRoute.ToString("d")))
                                             || bAutoCompleteMaterialTicket))
                {
                    aMaterialJob.DriverHandheldActual = message.DriverActualName;
                    aMaterialJob.MobileReceived = true;
                    // The incoming mobile status is mapped to the handheld status enum and stored
                    // as its integer value, which the switch then tests.
                    aMaterialJob.StatusMobile = Convert.ToInt32(ExternalMaterialJobHelper.GetMaterialHandHeldStatuses(message.StatusMobile).ToString("d"));
                    switch (aMaterialJob.StatusMobile)
                    {
                        // This is the only handled status, and it moves the job to Loaded.
                        case (int)ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnRouteToDeliver:  //Loaded
                            {
                                aMaterialJob.Status = Convert.ToInt32(JobStatusType.Loaded.ToString("d"));
                                // Saving here persists the Loaded status and the mobile fields
                                // before exceptions, logging and the rest of the work, so they
                                // stay stored even if a later step throws.
                                dc.SubmitChanges();

                                if (message != null && message.LoadingExceptions != null)
                                {
                                    // Each loading exception from the handheld is written through
                                    // SaveJobExceptions and tagged as a material job exception.
                                    SaveJobExceptions(aMaterialJob.Id, message.LoadingExceptions, OperationJobType.MaterialJob, dc);
                                }

                                // Only the last four characters of the device identifier go into
                                // the log text.
                                string aLogDetails = "Material Job TicketNo " + aMaterialJob.TicketNo + " status updated to " + message.StatusMobile + " Via Mobile for Vehicle " + message.VehicleRegistration + ", dId '" + MobileDeviceHelper.GetDeviceIdentifierLast4Chars(message.DeviceIdentifier) + "'";
                                // MaterialOrder is dereferenced without a null check, so the job
                                // must have an order here; the totals, notification and portal
                                // steps below rely on the same.
                                LoggedDataHelper.Log(LogAction.Edit, aLogDetails, aMaterialJob.MaterialOrder.AccountId, aMaterialJob.MaterialOrder.AddressId, aMaterialJob.Id.ToString(), LogType.MaterialOrder, aMaterialJob.DriverHandheldActual, dc, true);

                                #region update handheld signature data
                                // When no loading contact signature image arrives, the stored
                                // image is left unchanged.
                                if (message.LoadingContactSignature != null)
                                {
                                    // The image is converted to PNG and then flattened by removing
                                    // transparency, and the second call replaces the first result.
                                    aMaterialJob.FromOtherSignature = ImageConverter.ConvertToPng(message.LoadingContactSignature);
                                    aMaterialJob.FromOtherSignature = ImageHelper.RemoveTransparency(aMaterialJob.FromOtherSignature);
                                }

                                // The signed-by name is copied even when no image was sent, so a
                                // message with a null name clears it.
                                aMaterialJob.FromOtherSignatureSignedBy = message.LoadingContactSignatureName;

                                // The no-one-on-site email helper receives the signed-by name set
                                // just above, so this call must stay after that assignment.
                                ExternalMaterialJobHelper.SendNoOneOnSiteEmailAsRequired(message.DriverActualName, dc, dcImage, aMaterialJob, aMaterialJob.FromOtherSignatureSignedBy);
                                #endregion

                                aMaterialJob.MobileCollectionNotes = message.LoadingNotes;
     

                                #region Process Credit Card Payment
                                // Payments must be a non-null collection, because Count is read
                                // directly.
                                if (message.Payments.Count > 0)
                                {
                                    WelteBexLogHelper.Log.InfoFormat("The Material Ticket Payments collection contains {0} PaymentData objects.", message.Payments.Count);

                                    // The account id stays 0 when the job has no order or the
                                    // order has no account, and that 0 is passed to the payment
                                    // processor.
                                    var aAccountId = 0;
                                    if (aMaterialJob.MaterialOrder != null && aMaterialJob.MaterialOrder.AccountId.HasValue)
                                    {
                                        aAccountId = aMaterialJob.MaterialOrder.AccountId.Value;
                                    }

                                    foreach (var aPaymentData in message.Payments)
                                    {
                                        // Each PaymentData gets its own call to the shared mobile
                                        // payment processor, together with the message context.
                                        PaymentMessageProcessor.ProcessMobilePayment(aMaterialJob.Id, OperationJobType.MaterialJob,
                                            aAccountId, aPaymentData, message.DriverActualName, dc, mc);
                                    }
                                }
                                #endregion


                                // Customer feedback stars are stored only for outbound jobs; other
                                // jobs keep their existing rating, which is later put into the
                                // feedback notification.
                                if (aMaterialJob.TrafficDirection == TrafficDirection.Outbound) aMaterialJob.CustomerFeedbackRating = message.ContactFeedbackStarsCount;
                                aMaterialJob.DriverFeedback = message.DriverFeedbackStarRating.ToString();
                                aMaterialJob.DriverHandheldActual = message.DriverActualName;

                                #region Update GPS data
                                // A latitude that is null or exactly 0 counts as no fix and leaves
                                // the stored value unchanged; a real reading is copied to both the
                                // job and its order.
                                if (message.GPSLatitude.GetValueOrDefault() != 0)
                                {
                                    aMaterialJob.Latitude = message.GPSLatitude;
                                    if (aMaterialJob.MaterialOrder != null) aMaterialJob.MaterialOrder.Latitude = message.GPSLatitude;
                                }
                                // Longitude is checked separately, so a message with only one
                                // non-zero coordinate updates just that coordinate.
                                if (message.GPSLongitude.GetValueOrDefault() != 0)
                                {
                                    aMaterialJob.Longitude = message.GPSLongitude;
                                    if (aMaterialJob.MaterialOrder != null) aMaterialJob.MaterialOrder.Longitude = message.GPSLongitude;
                                }
                                #endregion

                                #region update price when job was partially load
                                // When the handheld calculated prices, its nett, VAT and total
                                // replace the job's payment figures; the item re-sum further down
                                // can overwrite them again.
                                aMaterialJob.HandheldCalcPrices = message.HandheldCalcPrices;
                                if (aMaterialJob.HandheldCalcPrices)
                                {
                                    aMaterialJob.PaymentNett = message.HandheldCalcNett;
                                    aMaterialJob.PaymentTotal = message.HandheldCalcTotal;
                                    aMaterialJob.PaymentVatt = message.HandheldCalcVAT;
                                }
                                #endregion
                                // As with the contact signature, a missing driver image keeps the
                                // stored one.
                                if (message.LoadingDriverSignature != null)
                                {
                                    aMaterialJob.FromEmployeeSignature = ImageConverter.ConvertToPng(message.LoadingDriverSignature);
                                    aMaterialJob.FromEmployeeSignature = ImageHelper.RemoveTransparency(aMaterialJob.FromEmployeeSignature);
                                }
                                // The driver's name is recorded as signer whether or not a driver
                                // signature image was sent.
                                aMaterialJob.FromEmployeeSignatureSignedBy = message.DriverActualName;
                                // Parking and waiting-time values are stored as strings through
                                // ToString.
                                aMaterialJob.ParkingTicket = message.ParkingTicketReceived.ToString();
                                aMaterialJob.ParkingTicketValue = message.ParkingTicketValue.ToString();
                                // Handheld timestamps are copied as sent; TimeOnRouteToUnloading
                                // is also reused as the creation time of the item ticket rows.
                                aMaterialJob.TimeOnCollectSite = message.TimeOnLoadingSite;
                                aMaterialJob.TimeOnRouteToDeliver = message.TimeOnRouteToUnloading;
                                aMaterialJob.WaitingTime = message.WaitingTimeChargeNotified.ToString();
                                aMaterialJob.TimeLoadingStarted = message.TimeLoadingStarted;
                                aMaterialJob.LoadingAdditionalJobReference = message.LoadingAdditionalJobReference;
                                #region set ItemLoaded Data
                                // Item data must be applied before the submit below and before the
                                // job totals are re-summed, because that sum reads item prices
                                // that this call may recalculate.
                                ProcessThe__MaterialJob_Mobile_ItemLoadedList(message, dc, dcImage, mc);
                                #endregion
                                // Persists the job fields set above, together with the item
                                // changes and the ticket number rows queued by the item step.
                                dc.SubmitChanges();

                                #region Update Associated Ticket No
                                if (!string.IsNullOrEmpty(message.LoadingAdditionalReferences))
                                {
                                    // References arrive as one pipe-separated string; for example
                                    // "A1||B2" yields "A1", "" and "B2", and the blank entry is
                                    // skipped.
                                    var references = message.LoadingAdditionalReferences.Split('|');
                                    var firstIteration = true;
                                    foreach (var reference in references)
                                    {
                                        if (!string.IsNullOrWhiteSpace(reference))
                                        {
                                            // The duplicate check is a substring match against
                                            // non-deleted, non-location values, so a reference
                                            // "A1" counts as present when an existing value is
                                            // "A12".
                                            var existingFirstCommodityTicketRef = aMaterialJob.JobAssociatedTicketNos.Any(a => a.Deleted == false && a.Location == false && a.Value != null && a.Value.Contains(reference));
                                            if (!existingFirstCommodityTicketRef)
                                            {
                                                // New reference rows are linked to an item only when
                                                // the job has exactly one item; otherwise the item
                                                // id is null.
                                                aMaterialJob.JobAssociatedTicketNos.Add(new JobAssociatedTicketNo
                                                {
                                                    MaterialJobId = aMaterialJob.Id,
                                                    MaterialJobItemId = aMaterialJob.MaterialJobItems != null && aMaterialJob.MaterialJobItems.Count == 1
                                                        ? aMaterialJob.MaterialJobItems[0].Id
                                                        : (long?)null,
                                                    Location = false,
                                                    LocationType = LocationType._Null.ToInt32(),
                                                    Created = DateTime.Now,
                                                    CreatedBy = "Handheld",
                                                    Value = reference,
                                                    InternalRefName = firstIteration
                                                });
                                                // The flag drops only after an actual insert, so
                                                // InternalRefName is true on the first reference
                                                // added, even when earlier ones were skipped as
                                                // duplicates.
                                                firstIteration = false;
                                            }

                                        }
                                    }
                                }
                                // Saves any added reference rows; it runs even when nothing was
                                // added.
                                dc.SubmitChanges();
                                #endregion

                                #region mobile waiting time alert
                                // The waiting-time alert is optional and depends on a separate
                                // setting read here.
                                if (ParseHelper.ParseBool(SettingsHelper.LoadSetting("materialmobilewaitingtimeenabled", dc)))
                                {
                                    ExternalMaterialJobHelper.SendMobileWaitingTimeAlert(aMaterialJob, dc);
                                }
                                #endregion

                                #region Update Calculated Prices taking into account the payment when not a cash sale and qty not recorded and qty entered is not empty
                                // Any item whose Qty differs from QtyRecorded triggers the re-sum,
                                // deleted items included; cash sales keep the figures set earlier.
                                if (!aMaterialJob.MaterialOrder.CashSale && aMaterialJob.MaterialJobItems.Any(a => a.Qty != a.QtyRecorded))
                                {
                                    // Only non-deleted items are summed, with null amounts counted
                                    // as 0; items with Nett 10, null and 5.50 give PaymentNett
                                    // 15.50. This replaces any handheld figures copied earlier.
                                    aMaterialJob.PaymentNett = aMaterialJob.MaterialJobItems.Where(a => !a.Deleted).Select(a => a.Nett.HasValue ? a.Nett.Value : 0).Sum();
                                    aMaterialJob.PaymentVatt = aMaterialJob.MaterialJobItems.Where(a => !a.Deleted).Select(a => a.Vatt.HasValue ? a.Vatt.Value : 0).Sum();
                                    aMaterialJob.PaymentTotal = aMaterialJob.MaterialJobItems.Where(a => !a.Deleted).Select(a => a.Total.HasValue ? a.Total.Value : 0).Sum();
                                    // Saved right away so the re-summed totals persist before the
                                    // notification and portal steps.
                                    dc.SubmitChanges();
                                }
                                #endregion
                                bool bSendMobileFeedbackNotification;

                                #region SendMobileFeedbackNotification
                                WelteBexLogHelper.Log.Info("Send Mobile Feedback Notifications?");
                                // The notification uses the schedule's date, driver and vehicle
                                // when a schedule exists, and otherwise falls back to the job date
                                // and empty strings.
                                NotificationHelper.MobileFeedbackNotification aMobileFeedbackNotification = new NotificationHelper.MobileFeedbackNotification()
                                {
                                    Type = "Material",
                                    JobId = aMaterialJob.Id.ToString(),
                                    TicketNo = aMaterialJob.TicketNo,
                                    AccountId = aMaterialJob.MaterialOrder.Account == null ? "" : aMaterialJob.MaterialOrder.Account.Id.ToString(),
                                    AccountNo = aMaterialJob.MaterialOrder.Account != null ? aMaterialJob.MaterialOrder.Account.AccountNo : "",
                                    AddressId = Convert.ToString(aMaterialJob.MaterialOrder.AddressId),
                                    Address = aMaterialJob.MaterialOrder.Address != null ? aMaterialJob.MaterialOrder.Address.Name + ", " + aMaterialJob.MaterialOrder.Address.Line1 : "",
                                    ContactName = aMaterialJob.MaterialOrder.ContactName,
                                    ContactTel = aMaterialJob.MaterialOrder.ContactTel,
                                    Date = Convert.ToString(aMaterialJob.VehicleSchedule != null ? aMaterialJob.VehicleSchedule.Date : aMaterialJob.Date),
                                    DriverName = aMaterialJob.VehicleSchedule != null && aMaterialJob.VehicleSchedule.Driver != null ? aMaterialJob.VehicleSchedule.Driver.Name : "",
                                    VehicleRegistration = aMaterialJob.VehicleSchedule != null && aMaterialJob.VehicleSchedule.Vehicle != null ? aMaterialJob.VehicleSchedule.Vehicle.Registration : "",
                                    OrderId = Convert.ToString(aMaterialJob.MaterialOrderId),
                                    Feedback = aMaterialJob.MobileCollectionNotes,
                                    FeedbackRating = aMaterialJob.CustomerFeedbackRating
                                };

                                // The return value only decides which log message is written
                                // below.
                                bSendMobileFeedbackNotification = NotificationHelper.SendMobileFeedbackNotification(aMobileFeedbackNotification, "", dc);
                                WelteBexLogHelper.Log.Info(bSendMobileFeedbackNotification ? "Mobile Feedback Notifications Added" : "No Mobile Feedback Notifications");
                                #endregion

                                #region Send To Web Portal
                                // Account is dereferenced once AccountId is known to be set, so an
                                // order with an account id must have its Account available.
                                if (aMaterialJob.MaterialOrder.AccountId != null &&
                                    aMaterialJob.MaterialOrder.Account.WebEnabled)
                                {
                                    WebPortalHelper.SendMaterialJob(aMaterialJob.Id, "Handheld",true,true, dc, aMaterialJob);
                                }
                                #endregion

                                #region update QtyRecorded
                                // All three values stay 0 when the tolerance setting is blank, and
                                // WithinPercentQtyTolerance is then left unchanged.
                                decimal? aAllowedDifferenceDecimal = 0;
                                decimal? aOriginalQty = 0;
                                decimal? aNewQty = 0;
                                if (!string.IsNullOrWhiteSpace(SettingsHelper.LoadSetting("materialweightdiffwarningpercent", dc)))
                                {
                                    // The setting is a percentage turned into a fraction, so 10
                                    // becomes 0.10.
                                    aAllowedDifferenceDecimal = SettingsHelper.LoadSetting("materialweightdiffwarningpercent", dc).ToNullDecimal().Value / 100;
                                    // QtyRecorded is summed over non-deleted items that have a
                                    // product whose code is non-empty and is not "partload" in any
                                    // letter case; null quantities add nothing and an empty set
                                    // gives 0.
                                    aOriginalQty = aMaterialJob.MaterialJobItems.Where(x => x.Deleted == false && x.ProductId.HasValue && ((!string.IsNullOrEmpty(x.Product.Code) && x.Product.Code.ToLower() != "partload"))).Sum(a => a.QtyRecorded);
                                    // Qty is summed over the same filtered items and sets the
                                    // centre of the allowed band.
                                    aNewQty = aMaterialJob.MaterialJobItems.Where(x => x.Deleted == false && x.ProductId.HasValue && ((!string.IsNullOrEmpty(x.Product.Code) && x.Product.Code.ToLower() != "partload"))).Sum(a => a.Qty);
                                }
                                if (aAllowedDifferenceDecimal > 0)
                                {
                                    // With tolerance 0.10 and a Qty sum of 20, the band runs from
                                    // 18 to 22. A recorded sum of 23 falls outside and clears the
                                    // flag, while 21 sets it. The bounds themselves count as
                                    // within.
                                    if (aOriginalQty < aNewQty - aNewQty * aAllowedDifferenceDecimal || aOriginalQty > aNewQty + aNewQty * aAllowedDifferenceDecimal)
                                    {
                                        // Submits only when the flag actually changes from true to
                                        // false.
                                        if (aMaterialJob.WithinPercentQtyTolerance)
                                        {
                                            aMaterialJob.WithinPercentQtyTolerance = false;
                                            dc.SubmitChanges();
                                        }
                                    }
                                    else
                                    {
                                        // Likewise, submits only when the flag changes from false
                                        // to true.
                                        if (!aMaterialJob.WithinPercentQtyTolerance)
                                        {
                                            aMaterialJob.WithinPercentQtyTolerance = true;
                                            dc.SubmitChanges();
                                        }
                                    }
                                }
                                #endregion
                                break;
                            }
                        default:
                            // Any other mapped mobile status throws. In that case the method
                            // itself has submitted none of the field changes made above.
                            throw new Exception(string.Format("MaterialJobLoadedMessageProcessor Unexpected StatusMobile {0}", message.StatusMobile));
                    }
                }
            }
        }

        /// <summary>
        /// SaveJobExceptions
        /// </summary>
        /// <param name="id">long</param>
        /// <param name="jobExceptionList">JobExceptionList</param>
        /// <param name="jobType">OperationJobType</param>
        /// <param name="dc">ZalroniaDataContext</param>
        private static void SaveJobExceptions(long id, JobExceptionList jobExceptionList, OperationJobType jobType, ZalroniaDataContext dc)
        {
            // Makes one call per exception, each tagged with the loaded-message exception type and
            // the string "AppService".
            foreach (JobExceptionData aJobException in jobExceptionList)
            {
                JobHelper.SaveJobExceptionData(id, aJobException.ExceptionTypeId, aJobException.Feedback, JobExceptionType.Zalronia_ZalroniaLiveMaterialJob_Mobile_Loaded, jobType, "AppService", dc);
            }
        }

        /// <summary>
        /// RoundNullableDecimal
        /// </summary>
        /// <param name="ValueToRoundTo2Decimals">decimal?</param>
        /// <returns>decimal?</returns>
        private static decimal? RoundNullableDecimal(decimal? ValueToRoundTo2Decimals)
        {
            decimal? aReturnData = new decimal?();
            if (ValueToRoundTo2Decimals.HasValue)
            {
                // Rounds to two places with midpoints away from zero: 2.345 becomes 2.35 and
                // -2.345 becomes -2.35; null stays null.
                aReturnData = Math.Round(ValueToRoundTo2Decimals.Value, 2, MidpointRounding.AwayFromZero);
            }
            else
            {
                aReturnData = new decimal?();
            }
            return aReturnData;
        }

        /// <summary>
        /// Set values on local MaterialJobItem
        /// </summary>
        /// <param name="message">Zalronia_ZalroniaLiveMaterialJob_Mobile_Loaded</param>
        /// <param name="dc">ZalroniaDataContext</param>
        /// <param name="dcImage">ZalroniaStoreDataContext</param>
        /// <param name="mc">ZalroniaMessageContext</param>
        private static void ProcessThe__MaterialJob_Mobile_ItemLoadedList(Zalronia_ZalroniaLiveMaterialJob_Mobile_Loaded message, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc)
        {
            // Items sold by the load record this count of one instead of the weighed quantity.
            var aUnitOfSaleEachItemCount = 1;

            // When this setting is on, load-based units of sale get QtyRecorded 1 rather than the
            // loaded quantity.
            var aSkipMaterialItemRequantisationUsingUPCWhenCodeIsLoad = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("extmatsetqtyrecbyload", dc), true); // default to true

            foreach (MaterialJob_Mobile_ItemLoaded aLoadedMaterialItem in message.MaterialJobItems)
            {
                // Each loaded entry is matched to a non-deleted item by id; entries with no match
                // are skipped.
                var aMaterialItem = dc.MaterialJobItems.Where(a => a.Deleted == false && a.Id == Convert.ToInt64(aLoadedMaterialItem.MaterialJobItemId)).FirstOrDefault();
                // Only entries flagged as manually entered are applied; all other entries leave
                // their item untouched.
                if (aMaterialItem != null && aLoadedMaterialItem.LoadedDataEnteredManually)
                {
                    string aValue;
                    // The storage mode setting is read again for every matched item, inside the
                    // loop.
                    var aJobAssociatedTicketNosValueMode = ServiceSettingsHelper.GetSettingsInstance(dc: dc).AssociatedTicketNoStorageModeMaterials;
                    switch (aJobAssociatedTicketNosValueMode)
                    {
                        case JobAssociatedTicketNosValueModes.IncomingLoadingRefOnly:
                            aValue = aLoadedMaterialItem.LoadedReference;
                            break;
                        case JobAssociatedTicketNosValueModes.DefaultValueWithLoadingContextInformation:
                        default:
                            // For example, an empty reference with tare 8, gross 20 and net 12
                            // gives "Item Loading Ref: No item loading ref, Tare Weight: 8, Gross
                            // Weight 20, Net Weight: 12".
                            aValue = $"Item Loading Ref: {(!string.IsNullOrWhiteSpace(aLoadedMaterialItem.LoadedReference) ? aLoadedMaterialItem.LoadedReference : "No item loading ref")}, Tare Weight: {aLoadedMaterialItem.LoadedTareWeight}, Gross Weight {aLoadedMaterialItem.LoadedGrossWeight}, Net Weight: {aLoadedMaterialItem.LoadedNettWeight}";
                            break;
                    }

                    var aJobAssociatedTicketNo = new JobAssociatedTicketNo
                    {
                        MaterialJobId = aMaterialItem.MaterialJob.Id,
                        MaterialJobItemId = aMaterialItem.Id,
                        Location = false,
                        LocationType = LocationType._Null.ToInt32(),
                        Created = message.TimeOnRouteToUnloading ?? DateTime.Now,
                        CreatedBy = "Handheld",
                        Value = aValue,
                        Qty = RoundNullableDecimal(aLoadedMaterialItem.LoadedQuantity)
                    };
                    // The row is only queued here; the caller's next SubmitChanges saves it.
                    dc.JobAssociatedTicketNos.InsertOnSubmit(aJobAssociatedTicketNo);

                    // Inbound and all other directions share the quantity and weight logic; they
                    // differ only in when the external weighbridge ticket number is filled.
                    if (aMaterialItem.MaterialJob.TrafficDirection == TrafficDirection.Inbound)
                    {
                        // Items linked to a weighbridge job item keep their recorded quantity and
                        // weights.
                        if (!aMaterialItem.WeighbridgeJobItemId.HasValue)
                        {
                            // The unit-of-sale code is compared with "load" ignoring case, so the
                            // code must be non-null whenever a unit of sale is present.
                            if (aSkipMaterialItemRequantisationUsingUPCWhenCodeIsLoad && aMaterialItem.UnitOfSale != null &&
                                (aMaterialItem.UnitOfSale.Code.ToLower().CompareTo("load") == 0 || aMaterialItem.UnitOfSale.IsLoad))
                            {
                                aMaterialItem.QtyRecorded = aUnitOfSaleEachItemCount;
                            }
                            else
                            {
                                // Otherwise the loaded quantity is stored rounded, so 12.345
                                // becomes 12.35.
                                aMaterialItem.QtyRecorded = RoundNullableDecimal(aLoadedMaterialItem.LoadedQuantity);
                            }

                            aMaterialItem.TareWeight = aLoadedMaterialItem.LoadedTareWeight;
                            aMaterialItem.TareWeightDateTime = aLoadedMaterialItem.LoadedTareWeightDateTime;
                            aMaterialItem.GrossWeight = aLoadedMaterialItem.LoadedGrossWeight;
                            aMaterialItem.GrossWeightDateTime = aLoadedMaterialItem.LoadedGrossWeightDateTime;
                            aMaterialItem.NetWeight = aLoadedMaterialItem.LoadedNettWeight;
                        }
                        // Inbound items take the reference string only from an external outlet and
                        // only when they have no ticket number yet; the whole pipe-separated
                        // string is copied without splitting.
                        if (aMaterialItem.MaterialJob.Outlet != null && aMaterialItem.MaterialJob.Outlet.ExternalOutlet.GetValueOrDefault() && !string.IsNullOrWhiteSpace(message.LoadingAdditionalReferences) && string.IsNullOrWhiteSpace(aMaterialItem.ExternalWeighbridgeTicketNo))
                        {
                            aMaterialItem.ExternalWeighbridgeTicketNo = message.LoadingAdditionalReferences;
                        }
                    }
                    else
                    {
                        //Outbound
                        if (!aMaterialItem.WeighbridgeJobItemId.HasValue)
                        {
                            // Same quantity rule as the inbound branch.
                            if (aSkipMaterialItemRequantisationUsingUPCWhenCodeIsLoad && aMaterialItem.UnitOfSale != null &&
                                (aMaterialItem.UnitOfSale.Code.ToLower().CompareTo("load") == 0 || aMaterialItem.UnitOfSale.IsLoad))
                            {
                                aMaterialItem.QtyRecorded = aUnitOfSaleEachItemCount;
                            }
                            else
                            {
                                aMaterialItem.QtyRecorded = RoundNullableDecimal(aLoadedMaterialItem.LoadedQuantity);
                            }

                            aMaterialItem.TareWeight = aLoadedMaterialItem.LoadedTareWeight;
                            aMaterialItem.TareWeightDateTime = aLoadedMaterialItem.LoadedTareWeightDateTime;
                            aMaterialItem.GrossWeight = aLoadedMaterialItem.LoadedGrossWeight;
                            aMaterialItem.GrossWeightDateTime = aLoadedMaterialItem.LoadedGrossWeightDateTime;
                            aMaterialItem.NetWeight = aLoadedMaterialItem.LoadedNettWeight;
                        }
                        // Non-inbound items take the reference string without the outlet check,
                        // again only filling an empty value.
                        if (!string.IsNullOrWhiteSpace(message.LoadingAdditionalReferences) && string.IsNullOrWhiteSpace(aMaterialItem.ExternalWeighbridgeTicketNo))
                        {
                            aMaterialItem.ExternalWeighbridgeTicketNo = message.LoadingAdditionalReferences;
                        }
                    }

                    // The comparison sees QtyRecorded as set just above; a load unit with Qty 1
                    // needs no recalculation, while Qty 2 against a recorded 1 triggers it.
                    if (!aMaterialItem.MaterialJob.MaterialOrder.CashSale && aMaterialItem.Qty != aMaterialItem.QtyRecorded)
                    {
                        // Item prices recalculated here feed the job totals that the caller
                        // re-sums after its submit.
                        MaterialItemPriceHelper.CalculateMaterialJobItem(aMaterialItem, null, dc);
                        LogHelper.Log(LogAction.Edit, "Prices recalculated when message received from handheld as qty recorded is different", lookupId: aMaterialItem.Id.ToString(), type: LogType.MaterialJobItemPriceRecalc, dc: dc);
                    }
                }
            }
        }

    }
}
