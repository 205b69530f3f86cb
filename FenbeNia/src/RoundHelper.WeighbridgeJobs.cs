/*
 * Static round helpers for the trade rounds module. They query rounds and round notes, soft-delete
 * notes and costs, add round costs, reopen rounds, check whether certificates of destruction are
 * needed, and create or update internal weighbridge tip jobs linked to a round. Every method works
 * through the ZalroniaDataContext it is given, and each method that writes calls SubmitChanges
 * itself, so its changes persist at once. GenerateInternalWeighbridgeJobs stamps RoundTemplateId
 * and RoundId onto each job it creates. Its own count of existing jobs and the job lookup in
 * ChangeInternalWeighbridgeJobs both depend on those columns. The round details URL is cached in a
 * static field shared by every caller in the process.
 */
namespace FenbeNia
{
    using System;
    using System.Collections.Generic;
    using System.Data.Linq;
    using System.Linq;
    using System.Web.UI.WebControls;
    using Zalronia.Core;
    using Zalronia.Core.Modules.Weighbridge;
    using Zalronia.DataBase;
    using FenbeNia.Messaging;
    using FenbeNia.Modules.Weighbridge;

    public partial class RoundHelper
    {
        /// <summary>
        /// Cache for GetRoundDetailsUrl. An empty string means not yet resolved. Because the field
        /// is static, once it is set it is reused for the life of the process, whatever happens to
        /// the setting afterwards.
        /// </summary>
        private static string RoundDetailsUrl = "";

        /// <summary>
        /// Marked Serializable so instances can be stored through binary serialization along with
        /// the Bin they hold.
        /// </summary>
        [Serializable]
        public class BinOrderWrapper
        {
            public Bin Bin { get; set; }

            public int Order { get; set; }

            /// <summary>
            /// Nullable because a bin need not be tied to a contract item or a time slot.
            /// </summary>
            public int? ContractItemId { get; set; }

            public int? TimeSlotId { get; set; }
        }

        /// <summary>
        /// Lighter counterpart of BinOrderWrapper. It carries only ids and the order value rather
        /// than the Bin entity, and it is also serializable.
        /// </summary>
        [Serializable]
        public class BinUpdateRoundWrapper
        {
            public int BinId { get; set; }

            public int? AddressId { get; set; }

            public int Order { get; set; }

            public int? TimeSlotId { get; set; }
        }


        /// <summary>
        /// Flat row describing one product on one address of a round, with account, contract, waste
        /// and supplier details. Several members are display strings computed from the typed values
        /// beside them.
        /// </summary>
        public class RoundAddressItem
        {
            public int? Id { get; set; }
            public string Product { get; set; }
            /// <summary>
            /// Read-only alias that always reports ProductToCompleteActual rather than
            /// ProductToComplete.
            /// </summary>
            public int ProductCount { get { return ProductToCompleteActual; } }
            /// <summary>
            /// Produces HTML rather than plain text. Any positive outgoing count is wrapped in a
            /// red span, for example 3 becomes the number 3 inside a red span, while zero or a
            /// negative count shows as "0".
            /// </summary>
            public string ProductCompleteCount { get { return ProductCompleteCountOut > 0 ? "<span style='color:red;'>" + ProductCompleteCountOut.ToString() + "</span>" : "0"; } }
            public int ProductCompleteCountOut { get; set; }
            public int ProductCompleteCountIn { get; set; }
            public int ProductToComplete { get; set; }
            public int ProductToCompleteActual { get; set; }

            public string AccountCode { get; set; }
            public string Account { get; set; }

            public int? AddressId { get; set; }
            public string Name { get; set; }
            public string Line1 { get; set; }
            public string Line2 { get; set; }
            public string Line3 { get; set; }
            public string Town { get; set; }
            public string County { get; set; }
            public string Postcode { get; set; }
            public string Notes { get; set; }

            /// <summary>
            /// Display form of AccountOnStop: "Yes" when true and an empty string when false.
            /// </summary>
            public string OnStop { get { return AccountOnStop ? "Yes" : ""; } }
            public bool AccountOnStop { get; set; }

            public string InSuspension { get; set; }
            public bool Suspended { get; set; }
            public int TaxTransactions { get; set; }
            public int? ProductId { get; set; }
            public int? Order { get; set; }
            public string EWCCode { get; set; }
            public int RoundId { get; set; }
            public int? InvoiceType { get; set; }
            public string ContractEnded { get; set; }
            public bool HasCost { get; set; }
            public int? WasteTypeId { get; set; }
            public bool OneOff { get; set; }
            public string KeyCustomer { get; set; }
            public string Brooker { get; set; }
            public int? TradeContractId { get; set; }

            public string UnitOfSale { get; set; }
            public string UnitOfSaleDesc { get; set; }
            public int? TradeContractItemId { get; set; }

            public string Frequency { get; set; }
            public int? VisitsPerFreq { get; set; }

            /// <summary>
            /// Turns a missing id into the literal text "null" rather than an empty string.
            /// Anything reading this value, such as client-side markup, receives that word.
            /// </summary>
            public string TradeContractItem { get { return TradeContractItemId.HasValue ? TradeContractItemId.Value.ToString() : "null"; } }

            public string WasteCode { get; set; }
            public string WasteDescription { get; set; }

            public string SupplierCode { get; set; }
            public string SupplierName { get; set; }
        }

        /// <summary>
        /// Property class used for retaining round collection notes
        /// for re-adding to new job once a round is copied
        /// </summary>
        public class RoundCollectionNotes
        {
            /// <summary>
            /// Address name used as the key to match retained notes back onto the copied round's
            /// jobs.
            /// </summary>
            public string AddressName { get; set; }
            public string Notes { get; set; }

        }

        /// <summary>
        /// Returns whether there are any Certificates of Destruction required for a round
        /// </summary>
        /// <param name="roundId"></param>
        /// <returns></returns>
        public static bool CertificatesOfDestructionRequired(long? roundId, int? addressId, ZalroniaDataContext dc)
        {
            // Find first collection on round where the site requires a COD
            var collectionForRoundRequiringCOD = (from x in dc.Collections
                                                  where 
                                                  x.RoundId == roundId && x.Round.Completed == true && x.Deleted == false && 
                                                  (addressId.HasValue ? x.AddressId == addressId : true) &&
                                                  x.CompletedCollectionId != null
                                                              && x.Bin.ProductContracts.Any(y => y.Deleted == false
                                                                                    && y.ToDate.HasValue == false && y.TradeContractItem != null && y.TradeContractItem.CertificateOfDestructionRequired)
                                                  select x.Id).FirstOrDefault();

            // The query selects only the Id, so FirstOrDefault yields 0 when no qualifying
            // collection exists. Any non-zero id therefore means at least one completed,
            // non-deleted collection has a bin with an open product contract, one without a
            // ToDate, whose trade contract item requires a certificate. A null addressId checks
            // the whole round. Rounds that are not marked Completed, for example after OpenRound,
            // always return false.
            return collectionForRoundRequiringCOD != 0;
        }

        /// <summary>
        /// Gets roundnotes for a round
        /// </summary>
        /// <param name="roundId"></param>
        /// <returns></returns>
        public static List<RoundNote> GetRoundNotes(int roundId, ZalroniaDataContext dc)
        {
            // Deleted notes are excluded and the newest timestamp comes first. The query runs
            // immediately because of ToList.
            return (from a in dc.RoundNotes
                    where a.RoundId == roundId && a.Deleted == false
                    orderby a.Timestamp descending
                    select a)
                        .ToList();
        }

        /// <summary>
        /// Deletes round note
        /// </summary>
        /// <param name="roundNoteId"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static void DeleteRoundNote(int roundNoteId, string user, ZalroniaDataContext dc)
        {
            // An unknown id leaves note null and the method returns without error or any write.
            var note = dc.RoundNotes.FirstOrDefault(a => a.Id == roundNoteId);

            if (note != null)
            {
                // Soft delete: the row stays in the table and only the flag and audit fields
                // change, so GetRoundNotes stops returning it.
                note.Deleted = true;
                note.LastModified = DateTime.Now;
                note.LastModifiedBy = user;

                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Adds round cost to job
        /// </summary>
        /// <param name="roundId"></param>
        /// <param name="product"></param>
        /// <param name="unit"></param>
        /// <param name="qty"></param>
        /// <param name="ppu"></param>
        /// <param name="total"></param>
        /// <param name="reference"></param>
        /// <param name="notes"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static bool AddRoundCost(int roundId, string product, string unit, string qty, string ppu, string total, string reference, string notes, string user, ZalroniaDataContext dc)
        {
            // Product, unit and qty are all required. If any is null or empty the method returns
            // false and saves nothing, while ppu, total, reference and notes are optional.
            if (!string.IsNullOrEmpty(product) && !string.IsNullOrEmpty(unit) && !string.IsNullOrEmpty(qty))
            {
                // Product and unit arrive as codes and are resolved to ids through the product and
                // unit-of-sale helpers. Qty uses Convert.ToDecimal with the current culture, so
                // non-numeric text throws rather than returning false.
                var item = new RoundCost
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    RoundId = roundId,
                    ProductId = ProductHelper.GetProductIdFromCode(product, dc),
                    UnitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(unit, dc, true),
                    Qty = Convert.ToDecimal(qty)
                };

                if (!string.IsNullOrEmpty(ppu))
                {
                    item.PPU = Convert.ToDecimal(ppu);
                }

                // An explicit total wins over the computed one, even if it disagrees with PPU
                // times Qty.
                if (!string.IsNullOrEmpty(total))
                {
                    item.Total = Convert.ToDecimal(total);
                }
                else
                {
                    // When no total is given it is derived, for example ppu "2.50" and qty "4"
                    // give a Total of 10.00. If ppu was also empty, PPU keeps its unset value and
                    // the product follows from that.
                    item.Total = item.PPU * item.Qty;
                }

                item.Reference = reference;
                item.Notes = notes;

                dc.RoundCosts.InsertOnSubmit(item);
                // The insert is submitted immediately. True is returned only after the save
                // succeeds, and any exception from the conversions or the save propagates to the
                // caller.
                dc.SubmitChanges();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Deleted round cost item
        /// </summary>
        /// <param name="costId"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static void DeleteRoundCost(int costId, string user, ZalroniaDataContext dc)
        {
            // Same soft-delete pattern as DeleteRoundNote: a missing id is ignored silently, and a
            // found row is flagged and stamped with the user and time.
            var item = dc.RoundCosts.FirstOrDefault(a => a.Id == costId);

            if (item != null)
            {
                item.Deleted = true;
                item.LastModified = DateTime.Now;
                item.LastModifiedBy = user;
                
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Gets round details page url
        /// </summary>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static string GetRoundDetailsUrl(ZalroniaDataContext dc)
        {
            // The setting is read only on the first call that finds the cache empty. Afterwards
            // every call returns the cached path without touching the data context.
            if (string.IsNullOrEmpty(RoundDetailsUrl))
            {
                RoundDetailsUrl = "/Modules/Trade/Rounds/Operations/RoundDetails.aspx?id=";

                // When the setting tradeuserounddetails2 is true the alternative page is used. A
                // missing or unparseable value falls back to false through the CastAsBool default.
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeuserounddetails2", dc), false))
                {
                    RoundDetailsUrl = "/Modules/Trade/Rounds/Operations/RoundDetails2.aspx?id=";
                }
            }

            // The returned path ends in "id=", so callers append the round id directly.
            return RoundDetailsUrl;

        }

        /// <summary>
        /// Generates internal weighbridge jobs after round completions
        /// These jobs contain tip route details and the original round id to allow users to navigate back to round from the job
        /// </summary>
        /// <param name="roundId"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static void GenerateInternalWeighbridgeJobs(int roundId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Nothing is created unless the round exists, its template has a default tip outlet,
            // and it requests a positive number of tip jobs.
            var round = dc.Rounds.FirstOrDefault(a => a.Id == roundId);

            if (round != null && round.RoundTemplate != null && round.RoundTemplate.DefaultTipOutletId != null && round.RoundTemplate.GenerateTipWeighbridgeJobCount != null &&
                round.RoundTemplate.GenerateTipWeighbridgeJobCount > 0)
            {
                // Existing jobs are counted per template and round date rather than per round. Two
                // rounds from the same template on the same date therefore share one quota, and
                // jobs created by an earlier run count toward it.
                var jobQuery = dc.WeighbridgeJobs.Where(a => a.Deleted == false && a.RoundTemplateId == round.RoundTemplateId && a.Date == round.Date);
                var jobCount = jobQuery.Count();

                // Jobs are topped up to the requested count, for example a count of 3 with 1
                // existing job creates 2. jobCount rises on every pass, even when creation fails,
                // so the loop always ends after at most the requested number of passes.
                while (jobCount < round.RoundTemplate.GenerateTipWeighbridgeJobCount)
                {
                    var vehicleRegistration = round.RoundTemplate.Vehicle != null ? round.RoundTemplate.Vehicle.Registration : "";
                    var driverName = round.RoundTemplate.Driver != null ? round.RoundTemplate.Driver.Name : "";
                    var outletCode = round.RoundTemplate.Outlet != null ? round.RoundTemplate.Outlet.Code : "";

                    // Vehicle and driver come from the template first and fall back to the round's
                    // schedule only when the template gives an empty value.
                    if (string.IsNullOrEmpty(vehicleRegistration) && round.Schedule != null && round.Schedule.Vehicle != null)
                    {
                        vehicleRegistration = round.Schedule.Vehicle.Registration;
                    }

                    if (string.IsNullOrEmpty(driverName) && round.Schedule != null && round.Schedule.Driver != null)
                    {
                        driverName = round.Schedule.Driver.Name;
                    }

                    var vehicleSupplierCode = round.RoundTemplate.Vehicle != null && round.RoundTemplate.Vehicle.Supplier != null ? round.RoundTemplate.Vehicle.Supplier.Code : "";

                    var internalCustomerNumber = "";
                    var customerName = "";
                    var addressNumber = "";
                    var addressName = "";
                    var addressPostcode = "";
                    var addressZone = "";

                    // The job's customer and address fields come from the internal account linked
                    // to the template's outlet. If there is no such account, these fields stay as
                    // empty strings.
                    var internalAccountId = WeighbridgeInternalAccountHelper.GetInternalAccount(round.RoundTemplate.Outlet, dc);
                    if (internalAccountId != null)
                    {
                        var internalAccount = dc.Accounts.FirstOrDefault(a => a.Id == internalAccountId);
                        if (internalAccount != null)
                        {
                            internalCustomerNumber = internalAccount.AccountNo;
                            customerName = internalAccount.Name;
                            if (internalAccount.Address != null)
                            {
                                addressNumber = internalAccount.Address.AddressNo;
                                addressName = internalAccount.Address.Name;
                                // The area code is copied into addressZone and the zone code into
                                // addressPostcode, and these feed jobDestination and
                                // jobVehicleExternal further down.
                                addressZone = internalAccount.Address.AreaCode != null ? internalAccount.Address.AreaCode.Code : "";
                                addressPostcode = internalAccount.Address.Zone != null ? internalAccount.Address.Zone.Code : "";
                            }
                        }
                    }
                    
                    // Both ids are null and the type is Transfer with status Recived. Only
                    // vehicle, driver, supplier, plant, customer, address and event-date fields
                    // carry values; everything else is passed blank or false.
                    long? parentWeighbridgeJobId = null;
                    long? weighbridgeJobId = null;
                    OperationJobType weighbridgeJobType = OperationJobType.Transfer;
                    JobStatusType jobStatus = JobStatusType.Recived;
                    string jobTransactionId = "";
                    string jobOuterSiteCode = "";
                    string jobTourSheetNumber = "";
                    string jobVehicleCode = vehicleRegistration;
                    string jobDriverCode = driverName;
                    string jobVehiclesSuplierCode = vehicleSupplierCode;
                    string jobPlantCode = outletCode;
                    string jobCustomerNumber = internalCustomerNumber;
                    string jobAddressNumber = addressNumber;
                    string jobSextonNumber = addressName;
                    string jobCustomerReference = "";
                    string jobOrderNumber = "";
                    string jobPONumber = "";
                    string jobPORelease = "";
                    string jobType = "";
                    string jobProduct = "";
                    string jobDestination = addressPostcode;
                    string jobVehicleExternal = addressZone;
                    string jobSealNumber = "";
                    string jobWeight = "";
                    string jobAmount = "";
                    string jobPP = "";
                    string jobDocketNumber = "";
                    byte[] jobImage = null;
                    byte[] jobTareImage = null;
                    string jobSeal = "";
                    bool fullDischarge = false;
                    bool loadClearOut = false;
                    string heads = "";
                    string wheels = "";
                    string pennies = "";
                    string payment = "";
                    // The job's event date is the round date, which is what the next run's count
                    // query matches on.
                    DateTime? eventDateTime = round.Date;
                    long? jobEventId = null;
                    bool plantHire = false;
                    string weighbridgeTareWeight = "";
                    string weighbridgeGrossWeight = "";
                    string weighbridgeNetWeight = "";
                    string weighbridgeHaulage = "";
                    string weighbridgeHaulageRate = "";
                    string weighbridgeMaterialCharge = "";
                    int? weighbridgePaxNumber = null;
                    
                    var newWbJob = WeighbridgeHelper.CreateUpdateJob(parentWeighbridgeJobId, weighbridgeJobId, weighbridgeJobType, jobStatus,
                        jobTransactionId, jobOuterSiteCode, jobTourSheetNumber, jobVehicleCode, jobDriverCode,
                        jobVehiclesSuplierCode, jobPlantCode, jobCustomerNumber, jobAddressNumber, jobSextonNumber, jobCustomerReference,
                        jobOrderNumber, jobPONumber, jobPORelease, jobType, jobProduct, jobDestination, jobVehicleExternal,
                        jobSealNumber, jobWeight, jobAmount, jobPP, jobDocketNumber, jobImage, jobTareImage, jobSeal, fullDischarge, loadClearOut,
                        heads, wheels, pennies, payment, eventDateTime, jobEventId, plantHire,
                        weighbridgeTareWeight, weighbridgeGrossWeight, weighbridgeNetWeight, weighbridgeHaulage, weighbridgeHaulageRate, weighbridgeMaterialCharge,
                        weighbridgePaxNumber, user, Direction.In, null, dc);

                    // A null result means no job was created, so no item or log entry is written
                    // for this pass.
                    if (newWbJob.HasValue)
                    {
                        var wbJob = dc.WeighbridgeJobs.FirstOrDefault(a => a.Id == newWbJob);
                        if (wbJob != null)
                        {
                            // Stamping the template and round links is what lets later count
                            // queries and ChangeInternalWeighbridgeJobs find this job. It is saved
                            // before the item is added.
                            wbJob.RoundTemplateId = round.RoundTemplateId;
                            wbJob.RoundId = round.Id;

                            dc.SubmitChanges();

                            // Create newly weighbridge item
                            WeighbridgeHelper.UpdateJobItemParams weighbridgeItem = new WeighbridgeHelper.UpdateJobItemParams
                            {
                                WeighbridgeJobId = newWbJob.Value,
                                WeighbridgeJobItemId = null,
                                JobItemId = "",
                                ProductId = round.RoundTemplate.DefaultTipWasteTypeId,
                                EwcCodeId = ProductHelper.GetEWCCodeIdForProductId(round.RoundTemplate.DefaultTipWasteTypeId, dc),
                                UnitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode("KG", dc, true),
                                ContainerId = null,
                                PenId = null,
                                LoadingPointId = null,
                                Quantity = null,
                                RequestedQuantity = null,
                                Type = OperationJobType.Transfer,
                                Value1 = null,
                                Value2 = null,
                                NetWeight = null,
                                PPU = null,
                                PPUPriceId = null,
                                PPUPriceLevel = null,
                                ProductPrice = null,
                                ProductPriceBuyOrSell = null,
                                HaulSellUnit = null,
                                HaulSell = null,
                                HaulBuy = "",
                                HaulBuyUnit = "",
                                PPUModified = null,
                                Tax = null,
                                PaymentNet = null,
                                InputTypeValue1 = WeightInputType.NotSet,
                                InputTypeValue2 = WeightInputType.NotSet,
                                TareWeightFileDate = null,
                                TareWeightFileWeight = null,
                                WeighbridgeTallyNo1 = null,
                                WeighbridgeTallyNo2 = null,
                                WeighbridgeDeviceId = null,
                                Direction = Direction.In,
                                HaulagePartLoadFromPrice = false,
                                ContractNo = "",
                                MinPrice = null,
                                MaxPrice = null,
                                OriginalPrice = null,
                                GenerateWasteAnalysisTicket = false,
                                FlatRate = false,
                                BayId = null
                            };

                            WeighbridgeHelper.CreateUpdateJobItem(weighbridgeItem, user, null, dc, mc);

                            // Logged against the account and address that the job ended up with,
                            // using the ticket number assigned when it was created.
                            LoggedDataHelper.Log(LogAction.Auto, string.Format("Weighbridge auto trade job created ticketno {0}, template {1}", wbJob.TicketNo, round.RoundTemplate.Description), wbJob.AccountId, wbJob.AddressId, wbJob.Id.ToString(), LogType.Weighbridge, dc);
                        }
                    }
                    
                    jobCount += 1;
                }
            }
        }

        /// <summary>
        /// Updates internal weighbridge job after round vehicle and/or driver change
        /// </summary>
        /// <param name="roundId"></param>
        /// <param name="updateFutureJobs"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static void ChangeInternalWeighbridgeJobs(int roundId, bool updateFutureJobs, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Unknown round ids do nothing. A round without a template still proceeds, with an
            // empty description in the log.
            var round = dc.Rounds.FirstOrDefault(a => a.Id == roundId);

            if (round != null)
            {
                var roundTemplateDescription = round.RoundTemplate != null ? round.RoundTemplate.Description : "";

                // Only jobs still in Recived status are touched. A job matches if it is linked to
                // this round, or if it shares the template and is dated on the round date. With
                // updateFutureJobs set, every job for that template dated today or later matches
                // instead of only the round date.
                var jobQuery = dc.WeighbridgeJobs.Where(a => a.Deleted == false && a.Status == (int)JobStatusType.Recived && 
                    (a.RoundId == roundId || (a.RoundTemplateId == round.RoundTemplateId && a.Date != null && (updateFutureJobs ? a.Date >= DateTime.Today : a.Date == round.Date))));
                
                foreach (var item in jobQuery)
                {
                    // Compares entity references. Within one DataContext each row maps to a single
                    // tracked object, so this detects a change of vehicle or driver, including to
                    // or from null.
                    if (item.Vehicle != round.Vehicle || item.Driver != round.Driver)
                    {
                        var oldVehicleReg = item.Vehicle != null ? item.Vehicle.Registration : "";
                        var oldDriverName = item.Driver != null ? item.Driver.Name : "";

                        item.Vehicle = round.Vehicle;
                        item.Driver = round.Driver;

                        item.LastModified = DateTime.Now;
                        item.LastModifiedBy = user;

                        // Each job is saved on its own, so the changes to earlier jobs remain if a
                        // later save fails.
                        dc.SubmitChanges();

                        // The message is built as HTML using line breaks, and it only gets a
                        // vehicle or driver line for the part whose displayed value actually
                        // differs.
                        var logMessage = string.Format("Ticket No {0} vehicle / driver updated by round vehicle / driver change<br />Round Template: {1}", item.TicketNo, roundTemplateDescription);

                        if (oldVehicleReg != (round.Vehicle != null ? round.Vehicle.Registration : ""))
                        {
                            logMessage += string.Format("<br />Vehicle changed from {0} to {1}", oldVehicleReg, round.Vehicle != null ? round.Vehicle.Registration : "");
                        }

                        if (oldDriverName != (round.Driver != null ? round.Driver.Name : ""))
                        {
                            logMessage += string.Format("<br />Driver changed from {0} to {1}", oldDriverName, round.Driver != null ? round.Driver.Name : "");
                        }

                        LoggedDataHelper.Log(LogAction.Update, logMessage, item.AccountId, item.AddressId, item.Id.ToString(), LogType.Weighbridge, dc);
                    }
                }
            }
        }

        /// <summary>
        /// Reopens a completed round by clearing Completed and records a RoundOpened log entry. An
        /// unknown id does nothing. Once reopened, the round no longer counts for
        /// CertificatesOfDestructionRequired.
        /// </summary>
        public static void OpenRound(int roundId, string user, ZalroniaDataContext dc)
        {
            var round = dc.Rounds.FirstOrDefault(a => a.Id == roundId);
            if (round != null)
            {
                round.Completed = false;
                round.LastModified = DateTime.Now;
                round.LastModifiedBy = user;

                dc.SubmitChanges();

                LoggedDataHelper.Log(LogAction.Update, string.Format("Round {0} {1} has been opened", round.Date, round.Description), null, null, round.Id.ToString(), LogType.RoundOpened, dc);
            }
        }

        /// <summary>
        /// Gets round date from round id
        /// </summary>
        /// <param name="roundId"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static DateTime? GetRoundDateFromId(long roundId, ZalroniaDataContext dc)
        {
            // When no round matches, FirstOrDefault returns the default of the selected Date
            // column rather than throwing.
            return (from a in dc.Rounds
                    where a.Id == roundId
                    select a.Date).FirstOrDefault();
        }

        /// <summary>
        /// Get rounds
        /// </summary>
        public static IQueryable<Round> GetRounds(RoundHelper.GetRoundsParams param, ZalroniaDataContext dc)
        {
            // Builds an unexecuted, composable query over non-deleted rounds. Each filter is
            // applied only when its parameter is set, so an all-empty param returns every
            // non-deleted round.
            IQueryable<Round> query = dc.Rounds.Where(a => a.Deleted == false);

            if (param.FromDate.HasValue)
            {
                query = query.Where(a => a.Date >= param.FromDate);
            }

            if (param.ToDate.HasValue)
            {
                // The end date is inclusive: it is moved to the next day and compared with
                // less-than. For example, a ToDate of 5 March keeps rounds dated before midnight
                // at the start of 6 March. The shifted value is written back to param.ToDate.
                param.ToDate = param.ToDate.Value.AddDays(1);
                query = query.Where(a => a.Date < param.ToDate);
            }

            // A null or empty list applies no id filter at all, rather than matching nothing.
            if (param.RoundIds != null && param.RoundIds.Any())
            {
                query = query.Where(a => param.RoundIds.Contains(a.Id));
            }

            if (param.VehicleId.HasValue)
            {
                query = query.Where(a => a.VehicleId == param.VehicleId);
            }

            if (!string.IsNullOrWhiteSpace(param.FreeText))
            {
                // Null descriptions are treated as empty, so rounds without one never match a
                // free-text search.
                query = query.Where(a => (a.Description ?? "").Contains(param.FreeText));
            }

            return query;
        }

        /// <summary>
        /// Filter options for GetRounds. Every member is optional, and a null or empty value turns
        /// that filter off.
        /// </summary>
        public class GetRoundsParams
        {
            public DateTime? FromDate { get; set; }
            public DateTime? ToDate { get; set; }
            public List<int> RoundIds { get; set; }
            public int? VehicleId { get; set; }
            public string FreeText { get; set; }
        }

    }
}
