/*
 * Builds and maintains hazardous-waste skip jobs: it turns a skip order's haz order lines into a
 * job view, copies those lines onto a job as haz job items, and edits, copies, selects, accepts
 * and soft-deletes those items. It also checks a job before completion, completes it by creating a
 * transaction and handing off to SkipJobHelper.Complete, and copies weighbridge weights onto the
 * job items. Every data method works through the passed data context, and most writes call
 * SubmitChanges straight away and then log through LoggedDataHelper. SaveJobHazItems keeps chosen
 * quantities in the web session as the same HazOrderItemQuantity list that SetHazOrderOnJob turns
 * into job items. GetHazJobsByWeighbridgeJobItemId and UpdateHazWasteStreamItems share one pairing
 * routine, so both see the same weighbridge-line-to-job-item matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using FenbeNia.Models.Modules.Haz;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using Exception = System.Exception;
using JobVM = FenbeNia.Models.Modules.Haz.JobVM;
using FenbeNia;
using FenbeNia.Transactions;
using FenbeNia.Prices;
using FenbeNia.Modules.StockControl;
using FenbeNia.Messaging;


namespace FenbeNia.Modules.Haz
{
    /// <summary>
    /// Holds only static methods and nested data classes, so no state lives here between calls;
    /// apart from the session write in SaveJobHazItems, everything goes through the context each
    /// caller passes in.
    /// </summary>
    public class HazWasteJobsHelper
    {
        /// <summary>
        /// Result of a single operation; UploadDocument fills only Success and Message, leaving
        /// JobId and Error null.
        /// </summary>
        public class HazWasteJobsOut
        {
            public int? JobId { get; set; }
            public bool? Success { get; set; }
            public string Error { get; set; }

            public string Message { get; set; }

        }

        /// <summary>
        /// The editable header fields of a job as posted from the job screen; UpdateJobDetails
        /// copies most of them onto the skip job and its order, and Complete reads JobId and
        /// WeighbridgeId.
        /// </summary>
        public class OutstandingTicketsJobData
        {
            /// <summary>
            /// Complete calls .Value on this, so it must be set there; PreCompleteChecks falls back
            /// to 0 for its result when it is null.
            /// </summary>
            public long? JobId { get; set; }

            /// <summary>
            /// Only 0 makes UpdateJobDetails write anything; any other value leaves the job
            /// untouched and reports Success false.
            /// </summary>
            public int Type { get; set; }

            public string ArrivalTime { get; set; }

            public string DepartureTime { get; set; }

            public string Date { get; set; }

            /// <summary>
            /// UpdateJobDetails writes this value, not CustOrderNo below, into the job's
            /// CustOrderNo column.
            /// </summary>
            public string CustomerOrderRef { get; set; }

            public string CarrierReg { get; set; }

            public string ExternalRef1 { get; set; }

            public string ExternalRef2 { get; set; }

            public string ExternalRef3 { get; set; }

            public string Driver { get; set; }

            public string VehicleRegistration { get; set; }

            public string PaymentType { get; set; }

            public string CustOrderNo { get; set; }

            /// <summary>
            /// UpdateJobDetails stores this both as the job's HaulierRef text and, resolved through
            /// SupplierHelper, as its SupplierId.
            /// </summary>
            public string HaulierCode { get; set; }

            public string ConsignmentNoteNo { get; set; }

            public bool Complete { get; set; }

            public string Notes { get; set; }

            public string ShortNotes { get; set; }

            public string Directions { get; set; }

            public string NotesPrivate { get; set; }

            public decimal? WeighbridgeNetWeight { get; set; }

            /// <summary>
            /// Passed unchanged to StockEntityHelper.UpdateStock by Complete when stock control is
            /// on; it may be null.
            /// </summary>
            public long? WeighbridgeId { get; set; }


        }

        /// <summary>
        /// A job id paired with that job's grid column layout.
        /// </summary>
        public class JobDetailColumnsData
        {
            public long JobId { get; set; }
            public JobColumnObject Columns { get; set; }
        }


        /// <summary>
        /// Shared result of PreCompleteChecks, UpdateJobDetails and Complete; Success and Complete
        /// keep their default of false unless a method sets them.
        /// </summary>
        public class HazJobComplete
        {
            public long JobId { get; set; }
            public string TicketNo { get; set; }
            public bool Complete { get; set; }
            public EmailObject Email { get; set; }
            public long? InvoiceId { get; set; }
            public long? TransactionId { get; set; }
            public bool Success { get; set; }
            /// <summary>
            /// PreCompleteChecks puts its failure texts here, joined as HTML; an empty string there
            /// means no check failed.
            /// </summary>
            public string Message { get; set; }

            /// <summary>
            /// Email is created with Send false so readers of a fresh result can test Email.Send
            /// without a null check.
            /// </summary>
            public HazJobComplete()
            {
                Email = new EmailObject()
                {
                    Send = false
                };
            }
        }

        /// <summary>
        /// Pairs a job id with the email to send about it.
        /// </summary>
        public class EmailJob
        {

            public long JobId { get; set; }

            public EmailObject Email { get; set; }


        }


        /// <summary>
        /// Addressing and content of an email; Send says whether it should go out at all.
        /// </summary>
        public class EmailObject
        {
            public bool Send { get; set; }

            public string To { get; set; }

            public string CC { get; set; }

            public string Body { get; set; }

            public string Subject { get; set; }

            public string Title { get; set; }
        }


        /// <summary>
        /// Projection of a skip order used by GetProductPrice: the zone feeds the cost lookup and
        /// CashSale picks cash or account price.
        /// </summary>
        public class SkipOrderAdditionalDetails
        {
            public int? ZoneId { get; set; }

            public bool CashSale { get; set; }
        }

        /// <summary>
        /// Options built by SetCompleteSettings and passed through Complete to
        /// SkipJobHelper.Complete; only StockControlEnabled is acted on directly in this class.
        /// </summary>
        public class CompleteSettings
        {
            /// <summary>
            /// SetCompleteSettings fills this from the same useJobCompletionForRentAll argument as
            /// UseJobCompletionForRentAll, so the two match whenever that method builds the object.
            /// </summary>
            public bool UseJobCompletionForRentd { get; set; }

            public bool UseJobCompletionForRentAll { get; set; }

            public string RentdDayAllowance { get; set; }

            public bool RentalIncludeExcAsStart { get; set; }

            public bool RetrieveCompanyViaOutletForSkip { get; set; }

            public bool RentalIncludeWandLandServiceAsStart { get; set; }

            public bool TrackOrderQtyMultiplier { get; set; }

            public bool SendOnJobComplete { get; set; }

            public bool WebPortalEnabled { get; set; }

            public int? CompanyId { get; set; }

            /// <summary>
            /// When true, Complete also updates stock from the job's weighbridge ticket.
            /// </summary>
            public bool StockControlEnabled { get; set; }

        }

        /// <summary>
        /// Texts for PreCompleteChecks' failures, supplied by the caller through
        /// SetCompleteMessages.
        /// </summary>
        public class CompleteMessages
        {
            public string TicketAlreadyCompleted { get; set; }

            public string TicketsCashJobOverpaid { get; set; }

            public string TicketsCashJobNeedFullPayment { get; set; }

            /// <summary>
            /// Used as a string.Format pattern: its {0} placeholder receives the waste allocation
            /// key that has no matching product.
            /// </summary>
            public string MissingWasteItemCode { get; set; }

            public string SkipWasteComponentsDontEqual100Percent { get; set; }
        }

        /// <summary>
        /// One row returned by GetHazJobsByWeighbridgeJobItemId: the paired haz job item's id with
        /// the product, unit, container, weight and quantity that stock handling needs.
        /// </summary>
        public class HazJobItemWeighbridgeDetails
        {
            public int? ProductId { get; set; }
            public decimal? NetWeight { get; set; }
            public int? UnitId { get; set; }
            public int JobItemId { get; set; }
            public decimal Qty { get; set; }
            public int? ContainerId { get; set; }
        }

        /// <summary>
        /// Builds the job entry view for skip order id: order number, account and address strings,
        /// then the order's lines split into hazardous items and charge items. The id must name an
        /// existing skip order; otherwise orderDetails is null and the next line throws.
        /// </summary>
        public static JobVM GetHazOrderItemsForJobs(long id, int type, string username, ZalroniaDataContext dc)
        {

            var orderDetails = dc.SkipOrders.Where(a => a.Id == id)
                .Select(a => new
                {
                    a.OrderNo,
                    AccountNo = a.Account != null ? a.Account.AccountNo : "",
                    AccountName = a.Account != null ? a.Account.Name : "",
                    a.DeliveryAddressName,
                    a.DeliveryAddressLine1,
                    a.DeliveryAddressPostcode,
                }).FirstOrDefault();
            // Example: account number "A100" and name "Smith Ltd" give "A100 - Smith Ltd". Only a
            // null account number drops the prefix; with no account the projection yields "", so
            // the result is " - ".
            var accountString = (orderDetails.AccountNo != null ? $"{orderDetails.AccountNo} - " : "") +
                                orderDetails.AccountName;
            // Parts are joined with ", " whatever their content, e.g. "Yard, 1 High St, AB1 2CD";
            // empty parts still leave their separators.
            var addressString = orderDetails.DeliveryAddressName + ", " +
                                orderDetails.DeliveryAddressLine1 + ", " + orderDetails.DeliveryAddressPostcode;

            // Every live line of the order's haz order, each with RemainingQty already worked out.
            var data = GetHazOrderItems(id, username, dc);


            // Lines are split on ChargeItem. Charge lines are copied into new view models that
            // keep their quantity only when ChargeAutoSelect is set and otherwise start with a
            // null Qty; SaveJobHazItems skips charge lines with no Qty. RequestedQty and
            // RemainingQty are not copied onto charge lines.
            var job = new JobVM()
            {
                SkipOrderId = id,
                OrderNo = orderDetails.OrderNo,
                Account = accountString,
                Address = addressString,
                JobType = type,
                OrderHazItems = data.Where(a => !a.ChargeItem).ToList(),
                OrderChargeItems = data.Where(a => a.ChargeItem).Select(a => new OrderItemsVM()
                {
                    ProductId = a.ProductId,
                    ProductCode = a.ProductCode,
                    ProductDescription = a.ProductDescription,
                    EWCCode = a.EWCCode,
                    Qty = a.ChargeAutoSelect ? a.Qty : null,
                    UnitOfSale = a.UnitOfSale,
                    Price = a.Price,
                    TotalPrice = a.TotalPrice,
                    Deleted = a.Deleted,
                    HazOrderItemId = a.HazOrderItemId,
                    OutletCode = a.OutletCode,
                    OutletDescription = a.OutletDescription,
                    Reference = a.Reference
                }).ToList()
            };
            return job;
        }
        /// <summary>
        /// Returns the user's saved grid column layout from HazJobDetailsMemoryHelper, or a default
        /// JobColumnObject when nothing is saved. The fields copied here must match those
        /// SaveToMemory writes, or a column setting would not round-trip.
        /// </summary>
        public static JobColumnObject GetMemoryData(string username, ZalroniaDataContext dc)
        {
            var memData = HazJobDetailsMemoryHelper.GetData(username, dc);

            if (memData != null)
            {
                var columnData = new JobColumnObject()
                {
                    Accepted = memData.Columns.Accepted,
                    COMAH = memData.Columns.COMAH,
                    ConfirmedQuantity = memData.Columns.ConfirmedQuantity,
                    Container = memData.Columns.Container,
                    EWC = memData.Columns.EWC,
                    Product = memData.Columns.Product,
                    RequestedQuantity = memData.Columns.RequestedQuantity,
                    SampleReceived = memData.Columns.SampleReceived,
                    Selected = memData.Columns.Selected,
                    TotalPrice = memData.Columns.TotalPrice,
                    TreatmentMethod = memData.Columns.TreatmentMethod,
                    Unit = memData.Columns.Unit,
                    UnitPrice = memData.Columns.UnitPrice,
                    UNNumber = memData.Columns.UNNumber
                };

                return columnData;
            }

            return new JobColumnObject();
        }




        /// <summary>
        /// Packs the completion options into one object for Complete; the single
        /// useJobCompletionForRentAll argument fills both rental-completion flags.
        /// </summary>
        public static CompleteSettings SetCompleteSettings(bool useJobCompletionForRentAll,
            string rentdDayAllowance, bool rentalIncludeExcAsStart,
            int? companyId, bool retrieveCompanyViaOutletForSkip,
            bool rentalIncludeWandLandServiceAsStart, bool trackOrderQtyMultiplier,
            bool sendOnJobComplete, bool webPortalEnabled, bool stockControlEnabled)
        {
            var settings = new CompleteSettings()
            {
                CompanyId = companyId,
                RentalIncludeExcAsStart = rentalIncludeExcAsStart,
                RentalIncludeWandLandServiceAsStart = rentalIncludeWandLandServiceAsStart,
                RentdDayAllowance = rentdDayAllowance,
                RetrieveCompanyViaOutletForSkip = retrieveCompanyViaOutletForSkip,
                SendOnJobComplete = sendOnJobComplete,
                TrackOrderQtyMultiplier = trackOrderQtyMultiplier,
                UseJobCompletionForRentAll = useJobCompletionForRentAll,
                UseJobCompletionForRentd = useJobCompletionForRentAll,
                WebPortalEnabled = webPortalEnabled,
                StockControlEnabled = stockControlEnabled
            };
            return settings;
        }

        /// <summary>
        /// Stores the user's column layout through HazJobDetailsMemoryHelper, copying field by
        /// field the same fields GetMemoryData reads back. It writes straight into memData.Columns,
        /// so it relies on a new Data object already having Columns set.
        /// </summary>
        public static void SaveToMemory(JobColumnObject columns, string username, ZalroniaDataContext dc)
        {
            var memData = new HazJobDetailsMemoryHelper.Data();
            memData.Columns.Accepted = columns.Accepted;
            memData.Columns.COMAH = columns.COMAH;
            memData.Columns.ConfirmedQuantity = columns.ConfirmedQuantity;
            memData.Columns.Container = columns.Container;
            memData.Columns.EWC = columns.EWC;
            memData.Columns.Product = columns.Product;
            memData.Columns.RequestedQuantity = columns.RequestedQuantity;
            memData.Columns.SampleReceived = columns.SampleReceived;
            memData.Columns.Selected = columns.Selected;
            memData.Columns.TotalPrice = columns.TotalPrice;
            memData.Columns.TreatmentMethod = columns.TreatmentMethod;
            memData.Columns.Unit = columns.Unit;
            memData.Columns.UnitPrice = columns.UnitPrice;
            memData.Columns.UNNumber = columns.UNNumber;

            HazJobDetailsMemoryHelper.SaveData(memData, username, dc);
        }

        /// <summary>
        /// Reads the whole uploaded file into memory and stores it as a document of store type
        /// HazJob under the job id text ("" when the model has no job id). Any exception, including
        /// a missing upload, is caught and returned as Success false with the exception text
        /// appended to the message.
        /// </summary>
        public static HazWasteJobsOut UploadDocument(JobDetailVM model, string username, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {


            try
            {
                //set documents
                var ms = new System.IO.MemoryStream();
                // CopyTo reads from the stream's current position to its end, so the stored bytes
                // are everything not yet consumed.
                model.Documents.Upload.FileUpload.InputStream.CopyTo(ms);
                byte[] fileData = ms.ToArray();

                DocumentHelper.AddDocument(model.Documents.Upload.FileName,
                    null,
                    model.JobId.HasValue ? model.JobId.Value.ToString() : "",
                    StoreType.HazJob,
                    !string.IsNullOrEmpty(model.Documents.Upload.VirtualPath) ? model.Documents.Upload.VirtualPath : "",
                    false,
                    false,
                    null,
                    fileData,
                    false,
                    DocumentTargetType.None,
                    username,
                    dc,
                    dcStore);

                return new HazWasteJobsOut()
                {
                    Success = true,
                    Message = "Successfully Uploaded Document"
                };
            }
            catch (Exception e)
            {
                return new HazWasteJobsOut()
                {
                    Success = false,
                    Message = "Failed to Upload Document - " + e.Message
                };
            }

        }

        /// <summary>
        /// Packs the caller's message texts for PreCompleteChecks; MissingWasteItemCode should hold
        /// a {0} placeholder for the product key.
        /// </summary>
        public static CompleteMessages SetCompleteMessages(string TicketAlreadyCompleted, string TicketsCashJobOverpaid, string TicketsCashJobNeedFullPayment,
            string MissingWasteItemCode, string SkipWasteComponentsDontEqual100Percent)
        {
            var messages = new CompleteMessages
            {
                MissingWasteItemCode = MissingWasteItemCode,
                SkipWasteComponentsDontEqual100Percent = SkipWasteComponentsDontEqual100Percent,
                TicketAlreadyCompleted = TicketAlreadyCompleted,
                TicketsCashJobNeedFullPayment = TicketsCashJobNeedFullPayment,
                TicketsCashJobOverpaid = TicketsCashJobOverpaid
            };
            return messages;
        }


        /// <summary>
        /// Saves the posted job details first, so they persist even when checks fail, then runs
        /// every completion check and collects all failures rather than stopping at the first. It
        /// never sets Success or Complete; the caller reads Message, where empty means the job may
        /// be completed.
        /// </summary>
        public static HazJobComplete PreCompleteChecks(OutstandingTicketsJobData jobData, string username, CompleteMessages completeMessages, ZalroniaDataContext dc)
        {
            var jobDetails = new HazJobComplete()
            {
                Complete = false,
                Success = false,
                JobId = jobData.JobId ?? 0,
                Message = "",
            };

            // For a Type other than 0, or an unknown job, this reports Success false, which adds
            // "Unable to save Job." below.
            var updateJob = UpdateJobDetails(jobData, username, dc);

            var messages = new List<string>();

            if (!updateJob.Success)
            {
                //couldn't update job
                messages.Add("Unable to save Job.");
            }

            // Deleted jobs are ignored. Messages are only copied to the result inside this block,
            // so with no matching live job the result's Message stays empty.
            var skipJob = dc.SkipJobs.Where(a => a.Deleted == false && a.Id == jobData.JobId).FirstOrDefault();
            if (skipJob != null)
            {
                jobDetails.TicketNo = skipJob.TicketNo;

                // Only items that are selected and have a quantity above zero count; a job whose
                // items are all unselected or at zero fails this check.
                var jobItems = dc.HazJobItems.Where(hj => hj.Deleted == false && hj.SkipJobId == jobData.JobId &&
                                                          hj.Qty.HasValue && hj.Qty > 0 && hj.Selected == true).ToList();

                if (jobItems == null || jobItems.Count == 0)
                {
                    messages.Add(
                        "Please check the quantity has been set and at least 1 item has been selected.");
                }

                //if job already completed then don't allow entries to be checked.
                if (skipJob.Status == (int)JobStatusType.Complete)
                {
                    //Job already completed.
                    messages.Add(completeMessages.TicketAlreadyCompleted);
                }

                // Overpayment is checked only when the ticketsallowpaymentovervalue setting reads
                // as false.
                if (!SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ticketsallowpaymentovervalue", dc), true))
                {
                    //if cash then check payment is not overpaid
                    if (SkipJobHelper.IsCashJobOverPaid(skipJob.Id, dc))
                    {
                        //error
                        messages.Add(completeMessages.TicketsCashJobOverpaid);
                    }

                }

                // Reads the job's order through its navigation property, so the job must have a
                // skip order here.
                if (skipJob.SkipOrder.CashSale)
                {
                    // Full payment is demanded only on cash-sale orders and only when the
                    // cashticketscompletionrequirefullpayment setting reads as true.
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("cashticketscompletionrequirefullpayment", dc), false))
                    {
                        if (skipJob.Status != 4) //if prepay then it will be flagged to complete via transaction
                        {
                            //if cash then check payment is paid in full
                            if (!SkipJobHelper.IsCashJobFullPaid(skipJob.Id, dc))
                            {
                                //error
                                messages.Add(completeMessages.TicketsCashJobNeedFullPayment);
                            }
                        }
                    }

                }


                //Check each product has an item code.
                //get waste allocations and check if any products dont have an item code.
                var wasteAllocations = TransactionBase.ParseWasteAllocationString(skipJob.WasteAllocation);
                // Each product key in the job's parsed waste allocation must resolve to a product;
                // a key such as "SOIL" with no product adds MissingWasteItemCode formatted with
                // "SOIL", one message per missing key.
                foreach (var wasteAllocation in wasteAllocations)
                {
                    //get product id via lookup.
                    if (ProductHelper.GetProductIdFromCode(wasteAllocation.Key, dc) == null)
                    {
                        messages.Add(string.Format(completeMessages.MissingWasteItemCode,
                            wasteAllocation.Key));
                    }
                }

                // The 100% check runs only when the job has an allocation string and the
                // skipcheckfor100percentwastecomponents setting reads as true.
                if (!string.IsNullOrEmpty(skipJob.WasteAllocation))
                {
                    //check for 100% waste components
                    if (SettingsHelper.CastAsBool(
                            SettingsHelper.LoadSetting("skipcheckfor100percentwastecomponents", dc), true))
                    {
                        if (!TransactionBase.DoesWasteAllocationMeet100Percent(skipJob.WasteAllocation))
                        {
                            messages.Add(completeMessages.SkipWasteComponentsDontEqual100Percent);
                        }
                    }
                }

                if (messages.Any())
                {
                    // Messages are joined for HTML display: two failures "A" and "B" become
                    // "A<br/><br>B".
                    jobDetails.Message = string.Join("<br/><br>", messages);
                }
            }


            return jobDetails;
        }

        /// <summary>
        /// Sums the items' net weights, counting a missing weight as 0; an empty list gives 0.
        /// </summary>
        private static decimal GetHazJobsTotalNetWeight(List<HazJobItem> hazJob)
        {
            decimal totalNetWeight = 0;

            foreach (HazJobItem job in hazJob)
            {
                totalNetWeight += job.NetWeight.GetValueOrDefault();
            }

            return totalNetWeight;
        }

        /// <summary>
        /// Writes nothing to the database. It collects the chosen quantities into the web session
        /// under "HazOrderItems" plus the skip order id (order 42 gives "HazOrderItems42"),
        /// replacing any list already there, and returns the model unchanged. It needs a current
        /// HTTP context with session state.
        /// </summary>
        public static JobVM SaveJobHazItems(JobVM model, ZalroniaDataContext dc)
        {
            var itemQuantities = new List<HazOrderItemQuantity>();


            foreach (var item in model.OrderHazItems)
            {
                // Hazardous lines need a quantity above zero and an order line id; a line with a
                // quantity of 0 is dropped.
                if (item.Qty != null && item.Qty > 0 && item.HazOrderItemId.HasValue)
                {
                    itemQuantities.Add(new HazOrderItemQuantity()
                    {
                        HazOrderItemId = item.HazOrderItemId.Value,
                        Qty = item.Qty ?? 0,
                        UnitOfSaleCode = item.UnitOfSale,
                        RequestedQty = item.RequestedQty ?? 0
                    });
                }
            }

            foreach (var item in model.OrderChargeItems)
            {
                // Charge lines need only a quantity and an order line id, so unlike hazardous
                // lines a charge with quantity 0 is kept.
                if (item.Qty.HasValue && item.HazOrderItemId.HasValue)
                {
                    itemQuantities.Add(new HazOrderItemQuantity()
                    {
                        HazOrderItemId = item.HazOrderItemId.Value,
                        Qty = item.Qty.Value,
                        UnitOfSaleCode = item.UnitOfSale,
                        RequestedQty = item.RequestedQty ?? 0
                    });
                }
            }
            //save into session
            string session = $"HazOrderItems{model.SkipOrderId}";
            System.Web.HttpContext.Current.Session[session] = itemQuantities;

            return model;
        }

        /// <summary>
        /// Saves a charge line on a job. With a ChargeItemId it updates that existing haz job item;
        /// otherwise it makes sure the skip order has a haz order, finds or creates a matching
        /// order line, and inserts a new job item for it. Both paths then write the same editable
        /// columns, return the job item id in ChargeItemId and log a Create entry.
        /// </summary>
        public static ChargeItemVM CreateUpdateChargeItem(ChargeItemVM model, string username, ZalroniaDataContext dc)
        {
            HazJobItem hazJobItem = null;

            var productId = ProductHelper.GetProductIdFromCode(model.ProductCode, dc);
            var unitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(model.UnitCode, dc, true);
            var price = model.UnitPrice;

            // The id is a haz job item id; if no item has it, hazJobItem stays null and setting
            // the columns below throws.
            if (model.ChargeItemId.HasValue && model.ChargeItemId != 0)
            {
                //update
                hazJobItem = dc.HazJobItems
                    .Where(a => a.Id == model.ChargeItemId).FirstOrDefault();
            }
            else
            {
                //create
                var hazOrder = dc.HazOrders
                    .Where(a => a.SkipOrderId == model.SkipOrderId)
                    .FirstOrDefault();
                if (hazOrder == null)
                {
                    hazOrder = new HazOrder()
                    {
                        Created = DateTime.Now,
                        CreatedBy = username,
                        SkipOrderId = model.SkipOrderId,
                    };
                    // Submitted at once so the new haz order exists in the database before
                    // HazWasteOrderHelper, which is handed only the skip order id, is called.
                    dc.HazOrders.InsertOnSubmit(hazOrder);
                    dc.SubmitChanges();
                }
                {
                    //create temp order if not found for what we have
                    int? hazOrderItemId = hazOrder.HazOrderItems
                        .Where(a => a.ProductId == productId
                                    && a.UnitId == unitId && a.Price == price && !a.Deleted)
                        .Select(a => a.Id)
                        .FirstOrDefault();
                    // The projection selects a plain Id, so FirstOrDefault yields 0, not null,
                    // when no line matches product, unit and price; the 0 test is what detects a
                    // missing line, e.g. on a newly created order.
                    if (!hazOrderItemId.HasValue || hazOrderItemId == 0)
                    {
                        //create charge item
                        var itemVm = HazWasteOrderHelper.CreateUpdateChargeItem(new ChargeItemVM()
                        {
                            SkipOrderId = model.SkipOrderId,
                            ProductCode = model.ProductCode,
                            ProductDescription = model.ProductDescription,
                            UnitCode = model.UnitCode,
                            ContainerCode = model.ContainerCode,
                            Notes = model.Notes,
                            UnitPrice = model.UnitPrice,
                            Qty = model.Qty,
                            TotalPrice = model.TotalPrice,
                        }, username, dc);
                        // The id the order helper reports becomes the order line of the new job
                        // item.
                        hazOrderItemId = itemVm.ChargeItemId;
                    }

                    if (hazOrderItemId != null)
                        hazJobItem = new HazJobItem()
                        {
                            Created = DateTime.Now,
                            CreatedBy = username,
                            SkipJobId = model.SkipJobId,
                            HazOrderItemId = hazOrderItemId.Value,
                        };
                }

                // The new job item is submitted before its columns are set below, so creation
                // costs two database writes.
                dc.HazJobItems.InsertOnSubmit(hazJobItem);
                dc.SubmitChanges();
            }

            //Set columns
            hazJobItem.LastModified = DateTime.Now;
            // Price and TotalPrice are taken as the model supplies them; nothing here recomputes
            // the total from Qty and price.
            hazJobItem.LastModifiedBy = username;
            hazJobItem.UnitOfSaleId = unitId;
            hazJobItem.ProductDescription = model.ProductDescription;
            hazJobItem.Price = model.UnitPrice;
            hazJobItem.Qty = model.Qty;
            hazJobItem.TotalPrice = model.TotalPrice;
            dc.SubmitChanges();

            // Handing the id back makes a later save of the same model take the update path.
            model.ChargeItemId = hazJobItem.Id;

            LoggedDataHelper.Log(LogAction.Create, $"Haz job item created",
                null, null, hazJobItem.Id.ToString(),
                LogType.HazardousWasteSkipJobs, username, dc);

            return model;
        }

        /// <summary>
        /// Sets Accepted on every live item of the job whose order line is also live, saving each
        /// item separately. The returned value is the outcome for the last item only, and false
        /// when the job has no such items.
        /// </summary>
        public static object SetAllJobItemAsAccepted(int jobId, bool accept, string username, ZalroniaDataContext dc)
        {
            var itemIds = dc.HazJobItems
                .Join(dc.HazOrderItems, hj => hj.HazOrderItemId, oi => oi.Id,
                    (hj, oi) => new { hj, oi })
                .Where(h => h.hj.SkipJobId == jobId && !h.hj.Deleted && !h.oi.Deleted)
                .Select(h => h.hj.Id)
                .ToList();

            var result = false;
            foreach (var id in itemIds)
            {
                result = AcceptJobItem(id, accept, username, dc);
            }

            return result;
        }

        /// <summary>
        /// Soft-deletes an extra charge by flagging it; it returns true even when no charge has
        /// that id.
        /// </summary>
        public static bool DeleteExtraCharge(int id, string username, ZalroniaDataContext dc)
        {
            var deleteCharge = dc.SkipJobCharges.Where(o => o.Id == id).FirstOrDefault();

            if (deleteCharge != null)
            {
                deleteCharge.Deleted = true;
                deleteCharge.LastModifiedBy = username;
                deleteCharge.LastModified = DateTime.Now;
                dc.SubmitChanges();

                LoggedDataHelper.Log(LogAction.Delete, $"Haz job extra charges deleted", null, null,
                    deleteCharge.Id.ToString(), LogType.HazardousWasteSkipJobs, username, dc);
            }

            return true;
        }
        /// <summary>
        /// Soft-deletes one haz job item; it returns true even when no item has that id.
        /// </summary>
        public static bool DeleteHazJobItems(int itemId, string username, ZalroniaDataContext dc)
        {
            var deleteItems = dc.HazJobItems.Where(o => o.Id == itemId).FirstOrDefault();

            if (deleteItems != null)
            {
                deleteItems.Deleted = true;
                deleteItems.LastModifiedBy = username;
                deleteItems.LastModified = DateTime.Now;
                dc.SubmitChanges();
                LoggedDataHelper.Log(LogAction.Delete, $"Haz job item deleted", null, null,
                    deleteItems.Id.ToString(), LogType.HazardousWasteSkipJobs, username, dc);
            }

            return true;
        }

        /// <summary>
        /// Adds a new job item on the same job and order line, copying only description, unit,
        /// quantity, price and total. Selected, Accepted, weights, RequestedQty and the disposal
        /// and haulage fields are not copied. It returns true even when the source item is missing.
        /// </summary>
        public static bool CopyJobItem(long id, bool? chargeItem, string username, ZalroniaDataContext dc)
        {
            var deleteItems = dc.HazJobItems
                .Where(a => a.Id == id).FirstOrDefault();

            if (deleteItems != null)
            {
                var newItem = new HazJobItem()
                {
                    Created = DateTime.Now,
                    CreatedBy = username,
                    SkipJobId = deleteItems.SkipJobId,
                    HazOrderItemId = deleteItems.HazOrderItemId,
                    ProductDescription = deleteItems.ProductDescription,
                    UnitOfSaleId = deleteItems.UnitOfSaleId,
                    Qty = deleteItems.Qty,
                    Price = deleteItems.Price,
                    TotalPrice = deleteItems.TotalPrice,
                };
                dc.HazJobItems.InsertOnSubmit(newItem);
                dc.SubmitChanges();

                LoggedDataHelper.Log(LogAction.Create, $"Haz job item Created via copy",
                    null, null, newItem.Id.ToString(),
                    LogType.HazardousWasteSkipJobs, username, dc);
            }

            return true;
        }

        /// <summary>
        /// Sets Selected on every live item of the job whose order line is also live, saving each
        /// separately; like the accept version, the result is the last item's outcome, or false for
        /// a job with no items.
        /// </summary>
        public static bool SetAllJobItemAsSelected(int jobId, bool select, string username, ZalroniaDataContext dc)
        {
            var itemIds = dc.HazJobItems
                .Join(dc.HazOrderItems, hj => hj.HazOrderItemId, oi => oi.Id,
                    (hj, oi) => new { hj, oi })
                .Where(h => h.hj.SkipJobId == jobId && !h.hj.Deleted && !h.oi.Deleted)
                .Select(h => h.hj.Id)
                .ToList();

            var result = false;
            foreach (var id in itemIds)
            {
                result = SetJobItemAsSelected(id, select, username, dc);
            }

            return result;
        }

        /// <summary>
        /// Sets one item's Selected flag and saves it; false when no item has that id.
        /// </summary>
        public static bool SetJobItemAsSelected(int id, bool select, string username, ZalroniaDataContext dc)
        {
            var item = dc.HazJobItems.Where(w => w.Id == id).FirstOrDefault();
            if (item != null)
            {
                item.Selected = select;
                item.LastModified = DateTime.Now;
                item.LastModifiedBy = username;
                dc.SubmitChanges();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets one item's Accepted flag and saves it; false when no item has that id.
        /// </summary>
        public static bool AcceptJobItem(int id, bool accept, string username, ZalroniaDataContext dc)
        {
            var item = dc.HazJobItems.Where(w => w.Id == id).FirstOrDefault();
            if (item != null)
            {
                item.Accepted = accept;
                item.LastModified = DateTime.Now;
                item.LastModifiedBy = username;
                dc.SubmitChanges();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Looks up a formatted selling price for a product. It returns "" when type is not 0, the
        /// code is "permit" in any case, the product is unknown, no cost is found, or neither price
        /// is above zero. Cash-sale orders get the cash price, others the account price.
        /// </summary>
        public static string GetProductPrice(string productCode, string outletCode, string haulierCode,
            string unitCode, int type, int? accountId, int? addressId, long? orderId, ZalroniaDataContext dc)
        {
            var priceString = "";
            if (type == 0)
            {
                // productCode must not be null here, since ToLower is called on it.
                if (productCode.ToLower() != "permit")
                {
                    var productId = ProductHelper.GetProductIdFromCode(productCode, dc);
                    var haulierId = SupplierHelper.GetSupplierIdFromCode(haulierCode != null ? haulierCode.Trim() : "", dc);
                    var outletId = OutletHelper.GetOutletIdFromCode(outletCode, dc);
                    var orderDetails = new SkipOrderAdditionalDetails();
                    // Without an order id the defaults apply: no zone and account pricing. When an
                    // id is given it must name an existing order, or orderDetails becomes null and
                    // the cost call below throws.
                    if (orderId.HasValue)
                    {
                        orderDetails = dc.SkipOrders.Where(s => s.Id == orderId.Value).Select(s =>
                            new SkipOrderAdditionalDetails()
                            {
                                ZoneId = s.ZoneId,
                                CashSale = s.CashSale
                            }).FirstOrDefault();
                    }

                    if (productId.HasValue)
                    {
                        // The price is looked up as of today, for the given account, address,
                        // outlet, zone, haulier and unit.
                        var calcCost = SkipPriceHelper.CaclCostBase(productId, null, haulierId, orderDetails.ZoneId, outletId, UnitOfSaleHelper.GetUnitOfSaleIdFromCode(unitCode, dc, true), addressId, accountId, false, true, false, false, DateTime.Today, null, dc);
                        if (calcCost != null)
                        {
                            // A null price fails both comparisons, so two null prices give "". "N"
                            // uses the current culture, e.g. 1234.5 becomes "1,234.50" under
                            // en-GB.
                            if (calcCost.PriceCash > 0 || calcCost.PriceAccount > 0)
                            {
                                if (orderDetails.CashSale)
                                {
                                    priceString = calcCost.PriceCash.HasValue ? calcCost.PriceCash.Value.ToString("N") : "";
                                }
                                else
                                {
                                    priceString = calcCost.PriceAccount.HasValue ? calcCost.PriceAccount.Value.ToString("N") : "";
                                }
                            }
                        }
                    }
                }
            }

            return priceString;
        }

        /// <summary>
        /// Adds one job item, with requested and confirmed quantity 1 and the order line's own
        /// unit, for each id in a comma-separated list. Duplicate ids are removed by exact text,
        /// and ids of missing or deleted lines are skipped. Any exception returns false, but items
        /// already inserted stay, since each insert submits on its own.
        /// </summary>
        public static bool AddItemsToJob(string orderItemIds, long jobId, string username,
            ZalroniaDataContext dc)

        {
            try
            {
                //as there is only the lookup field and no selected checkboxes
                //need to split all and remove dups
                var ids = orderItemIds.Split(',');
                var distinctIds = ids.Distinct().ToArray();
                foreach (var id in distinctIds)
                {
                    var orderItemId = StringHelper.GetStringAsInt(id);

                    var orderItemDetails = GetHazOrderItemById(orderItemId, dc);
                    if (orderItemDetails != null)
                    {
                        InsertHazJobItem(orderItemDetails, jobId, null, 1,1, username, dc);
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Creates a job item from an order line, copying its pricing, disposal, haulage, tax,
        /// treatment and analysis fields. The unit override wins when given, otherwise the order
        /// line's unit is used. orderItemDetails must not be null. The item is submitted and logged
        /// at once, so its Id is set for the log.
        /// </summary>
        private static void InsertHazJobItem(HazOrderItem orderItemDetails, long? jobId, int? unitIdOverride, decimal requestedQty,decimal qty,
            string username, ZalroniaDataContext dc)
        {
            var jobItem = new HazJobItem()
            {
                Created = DateTime.Now,
                CreatedBy = username,
                LastModified = DateTime.Now,
                LastModifiedBy = username,
                HazOrderItemId = orderItemDetails.Id,
                SkipJobId = jobId,

                DisposalRate = orderItemDetails.DisposalRate,
                DisposalSiteId = orderItemDetails.DisposalSiteId,
                HaulageBuy = orderItemDetails.HaulageBuy,
                HaulageBuyUnitOfSaleId = orderItemDetails.HaulageBuyUnitOfSaleId,
                HaulageSell = orderItemDetails.HaulageSell,
                HaulageSellUnitOfSaleId = orderItemDetails.HaulageSellUnitOfSaleId,
                Margin = orderItemDetails.Margin,
                Maximum = orderItemDetails.Maximum,
                MaxTypeUnitOfSaleId = orderItemDetails.MaxTypeUnitOfSaleId,
                Minimum = orderItemDetails.Minimum,
                MinTypeUnitOfSaleId = orderItemDetails.MinTypeUnitOfSaleId,
                Price = orderItemDetails.Price,
                VATCodeId = orderItemDetails.VATCodeId,
                TaxCodeId = orderItemDetails.TaxCodeId,
                TotalCost = orderItemDetails.TotalCost,
                TreatmentMethodId = orderItemDetails.TreatmentMethodId,
                WasteOperationCode = orderItemDetails.WasteOperationCode,
                TotalPrice = orderItemDetails.TotalPrice,
                SampleReceived = orderItemDetails.SampleReceived,
                ProductDescription = orderItemDetails.ProductDescription,
                Analysis1 = orderItemDetails.Analysis1,
                Analysis2 = orderItemDetails.Analysis2,
                Analysis3 = orderItemDetails.Analysis3,
                UnitOfSaleId = unitIdOverride.HasValue ? unitIdOverride : orderItemDetails.UnitId,
                Qty = qty,
                RequestedQty = requestedQty
            };

            dc.HazJobItems.InsertOnSubmit(jobItem);
            dc.SubmitChanges();

            LoggedDataHelper.Log(LogAction.Create, $"Haz job item created ", null, null,
                jobItem.Id.ToString(),
                LogType.HazardousWasteSkipJobs, username, dc);
        }

        /// <summary>
        /// Returns null for a missing or deleted order line.
        /// </summary>
        private static HazOrderItem GetHazOrderItemById(int orderItemId, ZalroniaDataContext dc)
        {
            var orderItemDetails = dc.HazOrderItems
                .Where(o => o.Id == orderItemId && !o.Deleted).FirstOrDefault();

            return orderItemDetails;
        }
        /// <summary>
        /// For Type 0 with a product code, a unit code and an order id, it creates a sell charge on
        /// the skip order, then a job charge that links to it. The job charge's unit price is
        /// parsed from the UnitPrice text in the current culture, and a non-numeric value throws.
        /// It returns true in every path, whether or not anything was added.
        /// </summary>
        public static bool InsertExtraCharge(long? orderId, long? jobId, int Type, JobDetailVM.JobExtraChargesVM inputExtraCharge, string username, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            if (Type == 0)
            {
                long? jobExtraChargeId = null;
                if (inputExtraCharge.ProductCode != "" && inputExtraCharge.UnitCode != "" && orderId.HasValue)
                {
                    SkipOrderChargeParams orderChargeParams = new SkipOrderChargeParams()
                    {
                        OrderId = orderId.Value,
                        ChargeId = jobExtraChargeId,
                        ExtraProduct = inputExtraCharge.ProductCode,
                        ExtraProductDescription = inputExtraCharge.ProductDesc,
                        ExtraUnit = inputExtraCharge.UnitCode,
                        ExtraQty = inputExtraCharge.Qty == null ? "0" : inputExtraCharge.Qty.Value.ToString(),
                        ExtraOutlet = inputExtraCharge.OutletCode,
                        ExtraLookup = "",
                        ExtraRef = inputExtraCharge.CustomerOrderRef,
                        ExtraPrice = inputExtraCharge.UnitPrice,
                        ExtraPriceCC = inputExtraCharge.UnitPrice,
                        ExtraDate = "",
                        Username = username,
                        ExtraRequired = false,
                        PermitPreviousFlag = false,
                        HideOnOrder = false,
                        ExtraRecurrenceUseOnJobCreation = false,
                        ExtraCustomerOrderNo = inputExtraCharge.CustomerOrderRef,
                        BuyOrSell = 'S',
                        PeriodChargeTypeId = null,
                    };
                    // ChargeId is null in the parameters, so this takes the helper's add path;
                    // jobId must have a value for the job charge below.
                    jobExtraChargeId = SkipOrderHelper.AddUpdateSkipOrderCharge(orderChargeParams, dc, dcImage);
                    var skipJobCharges = new SkipJobCharge
                    {
                        SkipOrderChargeId = jobExtraChargeId.Value,
                        SkipJobId = jobId.Value,
                        LastModified = DateTime.Now,
                        LastModifiedBy = username,
                        PPU = !string.IsNullOrEmpty(inputExtraCharge.UnitPrice)
                            ? Convert.ToDecimal(inputExtraCharge.UnitPrice)
                            : 0,
                        CustOrderNo = inputExtraCharge.CustomerOrderRef,
                        OverrideQty = inputExtraCharge.Qty
                    };
                    dc.SkipJobCharges.InsertOnSubmit(skipJobCharges);
                    dc.SubmitChanges();
                }
            }

            return true;
        }

        /// <summary>
        /// Updates job details.
        /// </summary>
        public static HazJobComplete UpdateJobDetails(OutstandingTicketsJobData jobdata, string username, ZalroniaDataContext dc)
        {
            // Success stays false unless a Type 0 job is found and saved; any exception is
            // swallowed and also returns Success false. Complete is never set true here.
            var response = new HazJobComplete();
            response.Complete = false;

            if (jobdata.Type == 0)
            {
                var job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobdata.JobId);

                try
                {
                    if (job != null)
                    {

                        job.Date = ParseHelper.ParseDateTime(jobdata.Date);
                        job.TimeOnSite = jobdata.ArrivalTime;
                        job.TimeComplete = jobdata.DepartureTime;
                        job.Driver = jobdata.Driver;
                        job.HaulierRef = jobdata.HaulierCode;
                        job.CustOrderNo = jobdata.CustomerOrderRef;
                        job.ConsignmentNoteCode = jobdata.ConsignmentNoteNo;

                        // The supplier id is looked up again from the haulier code on every save,
                        // replacing whatever was stored before.
                        job.SupplierId = SupplierHelper.GetHaulierIdFromCode(jobdata.HaulierCode, dc);

                        job.LastModified = DateTime.Now;
                        job.LastModifiedBy = username;
                        job.Notes = jobdata.Notes;
                        job.NotesPrivate = jobdata.NotesPrivate;
                        job.Directions = jobdata.Directions;
                        job.ShortNotes = jobdata.ShortNotes;
                        // The job is saved before the order, so a failure while updating the order
                        // leaves the job changes in place.
                        dc.SubmitChanges();

                        // Reads the job's order for the log, so the job must have a skip order.
                        LoggedDataHelper.Log(LogAction.Update, $"Haz Skip Job {job.TicketNo} Updated",
                            job.SkipOrder.AccountId, job.SkipOrder.AddressId, job.Id.ToString(), LogType.HazardousWasteSkipJobs, dc);


                        //lets update skip order ext ref fields too
                        var skipOrder = dc.SkipOrders.FirstOrDefault(a => a.Id == job.OrderId);
                        // The order's external references are overwritten with the posted values,
                        // including empty or null ones.
                        if (skipOrder != null)
                        {
                            skipOrder.ExternalRef1 = jobdata.ExternalRef1;
                            skipOrder.ExternalRef2 = jobdata.ExternalRef2;
                            skipOrder.ExternalRef3 = jobdata.ExternalRef3;
                            skipOrder.LastModified = DateTime.Now;
                            skipOrder.LastModifiedBy = username;
                            dc.SubmitChanges();

                            LoggedDataHelper.Log(LogAction.Update, $"Haz Skip Order {job.TicketNo} Updated",
                                job.SkipOrder.AccountId, job.SkipOrder.AddressId, job.Id.ToString(), LogType.HazardousWasteSkipJobs, dc);

                        }
                        response.Success = true;
                        return response;
                    }
                    return response;
                }
                catch (Exception e)
                {
                    return response;
                }
            }

            return response;
        }


        /// <summary>
        /// Logs the completion, creates the haz ticket transaction, completes the skip job with
        /// that transaction id, and then, when enabled, updates stock from the weighbridge ticket.
        /// It runs none of PreCompleteChecks' checks and catches nothing, so an exception in a
        /// later step leaves the earlier steps in effect. JobId must have a value.
        /// </summary>
        public static HazJobComplete Complete(OutstandingTicketsJobData jobdata, string ticketNo, string username, CompleteSettings completeSettings
            , ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore, ZalroniaMessageContext mc)
        {
            var response = new HazJobComplete { JobId = jobdata.JobId.Value, TicketNo = ticketNo };

            LoggedDataHelper.Log(LogAction.Update, $"Haz Job {ticketNo} Completed",
                null, null, jobdata.JobId.Value.ToString(), LogType.HazardousWasteSkipJobs, dc);

            response.TransactionId =
                TransactionHelper.CreateTransaction(jobdata.JobId.Value, Zalronia.Core.Transaction.EventType.HazTicket,
                    SingleChargeType.ExtraCharge,
                    new TransactionHelper.TransactionParamaters() { IsHaz = true }, username, dc, dcStore);


            // The RentAll flag fills both rental-completion positions of SkipJobHelper.Complete.
            SkipJobHelper.Complete(jobdata.JobId.Value, response.TransactionId,
                completeSettings.UseJobCompletionForRentAll, completeSettings.UseJobCompletionForRentAll,
                completeSettings.RentdDayAllowance,
                completeSettings.RentalIncludeExcAsStart, username, completeSettings.CompanyId,
                completeSettings.RetrieveCompanyViaOutletForSkip,
                completeSettings.RentalIncludeWandLandServiceAsStart, completeSettings.TrackOrderQtyMultiplier,
                completeSettings.SendOnJobComplete, completeSettings.WebPortalEnabled, dc, mc, dcStore);

            if (completeSettings.StockControlEnabled)
            {
                StockEntityHelper.UpdateStock(jobdata.WeighbridgeId, ticketNo, username, dc);
            }

            response.Complete = true;
            response.Success = true;
            return response;
        }

        /// <summary>
        /// Delete a job
        /// </summary>
        public static void DeleteHazJob(int skipJobId, string username, ZalroniaDataContext dc)
        {
            //get skip job info
            var job = dc.SkipJobs.FirstOrDefault(s => s.Id == skipJobId);

            // The job is flagged deleted with the Deleted status rather than removed.
            if (job != null)
            {
                job.Deleted = true;
                job.LastModified = DateTime.Now;
                job.LastModifiedBy = username;
                job.Status = (int)JobStatusType.Deleted;
                dc.SubmitChanges();

                LoggedDataHelper.Log(LogAction.Delete, $"Skip job Deleted"
                    , null, null, skipJobId.ToString(), LogType.Tickets, username, dc);
            }

            //job items
            var hazJobItems = dc.HazJobItems.Where(a => a.SkipJobId == skipJobId).ToList();
            // The job's items are flagged deleted even when the job itself was not found,
            // already-deleted items included, and each is saved and logged on its own under the
            // job id.
            if(hazJobItems!=null)
            {
                foreach(var item in hazJobItems)
                {
                    item.Deleted = true;
                    item.LastModified = DateTime.Now;
                    item.LastModifiedBy = username;
                    dc.SubmitChanges();

                    LoggedDataHelper.Log(LogAction.Delete, $"Haz job items and skip job Deleted"
                        , null, null, skipJobId.ToString(), LogType.HazardousWasteSkipJobs, username, dc);
                }
            }
        }

        /// <summary>
        /// Deletes each job in a comma-separated id list in turn. A non-numeric or empty entry
        /// throws, e.g. "3,4," deletes 3 and 4 before the trailing empty entry raises a
        /// FormatException.
        /// </summary>
        public static bool DeleteOnMass(string ids, string username, ZalroniaDataContext dc)
        {
            string[] delJobIds = ids.Split(',');

            foreach (var id in delJobIds)
            {
                DeleteHazJob(Convert.ToInt32(id), username, dc);
            }

            return true;
        }


        /// <summary>
        /// Totals the quantity already put on jobs for one order line, over all live job items of
        /// every job, with a null quantity counting as 0.
        /// </summary>
        private static decimal GetHazJobQuantity(int hazOrderItemId, ZalroniaDataContext dc)
        {
            var allItems = dc.HazJobItems.Where(j => j.HazOrderItemId == hazOrderItemId && !j.Deleted)
                .Select(j => j.Qty).ToList();
            decimal jobQty = 0;
            foreach (var item in allItems)
            {
                if (item.HasValue)
                {
                    jobQty += item.Value;
                }
            }

            return jobQty;
        }

        /// <summary>
        /// The order lines of a skip order's haz order, hazardous and charge lines alike, each with
        /// the quantity still to be put on a job (the order quantity less every live job item's).
        /// Deleted lines are left out.
        /// </summary>
        private static List<OrderItemsVM> GetHazOrderItems(long skipOrderId, string username, ZalroniaDataContext dc)
        {
            // Lines come out in id order, and a line's own description is preferred over its
            // product's.
            var items = dc.HazOrderItems.Where(a => !a.Deleted && a.HazOrder != null && a.HazOrder.SkipOrderId == skipOrderId)
                .OrderBy(a => a.Id)
                .Select(a => new OrderItemsVM()
                {
                    HazOrderItemId = a.Id,
                    ProductId = a.ProductId,
                    ProductCode = a.Product != null ? a.Product.Code : "",
                    ProductDescription = !string.IsNullOrEmpty(a.ProductDescription) ? a.ProductDescription : (a.Product != null ? a.Product.Description : ""),
                    EWCId = a.EWCId,
                    EWCCode = a.EWCCode != null ? a.EWCCode.Code : "",
                    EWCDescription = a.EWCCode != null ? a.EWCCode.Description : "",
                    Deleted = a.Deleted,
                    Qty = a.Quantity,
                    Price = a.Price ?? 0,
                    TotalPrice = a.TotalPrice ?? 0,
                    Reference = a.Reference,
                    UnitOfSaleId = a.UnitId,
                    UnitOfSale = a.UnitOfSale != null ? a.UnitOfSale.Code : "",
                    UnitDescription = a.UnitOfSale != null ? a.UnitOfSale.Description : "",
                    Form = a.Form,
                    CostCentre = a.CostCentre,
                    ChargeItem = a.ChargeItem,
                    ChargeAutoSelect = a.ChargeAutoSelect,
                    OutletCode = a.Outlet != null ? a.Outlet.Code : "",
                    OutletDescription = a.Outlet != null ? a.Outlet.Name : ""
                }).ToList();

            foreach (var item in items)
            {
                // One extra query per line. Example: order quantity 10 with live job items of 4
                // and 3 gives 3; job items of 12 give -2, since nothing stops the remainder going
                // below zero.
                item.RemainingQty = item.Qty.GetValueOrDefault() - GetHazJobQuantity(item.HazOrderItemId.Value, dc);
            }

            return items;
        }

        /// <summary>
        /// Pairs each live weighbridge job item with a product to one live, selected haz job item
        /// of the ticket's skip job with the same product, both taken in entry order, so two lines
        /// of one product on the ticket meet two job items.
        /// </summary>
        private static Dictionary<long, HazJobItem> PairWeighbridgeJobItemsWithHazJobItems(WeighbridgeJob weighbridgeJob, ZalroniaDataContext dc)
        {
            // Keyed by weighbridge job item id; a ticket with no skip job gets no pairs.
            var pairs = new Dictionary<long, HazJobItem>();
            if (weighbridgeJob == null || !weighbridgeJob.SkipJobId.HasValue)
                return pairs;

            // Only selected items take part, so deselecting a job item changes which ticket line
            // it is paired with.
            var hazJobItems = dc.HazJobItems.Where(a => !a.Deleted && a.Selected == true && a.SkipJobId == weighbridgeJob.SkipJobId && a.HazOrderItem != null)
                .OrderBy(a => a.Id).ToList();

            foreach (var wbItem in weighbridgeJob.WeighbridgeJobItems.Where(a => !a.Deleted && a.ProductId.HasValue).OrderBy(a => a.Id))
            {
                var hazJobItem = hazJobItems.FirstOrDefault(a => a.HazOrderItem.ProductId == wbItem.ProductId);
                if (hazJobItem != null)
                {
                    pairs.Add(wbItem.Id, hazJobItem);
                    hazJobItems.Remove(hazJobItem);
                }
            }

            return pairs;
        }

        /// <summary>
        /// The haz job item that a weighbridge job item weighed, with what stock needs of it; an
        /// empty list when the ticket has no haz job item for it.
        /// </summary>
        public static List<HazJobItemWeighbridgeDetails> GetHazJobsByWeighbridgeJobItemId(long weighbridgeJobItemId, ZalroniaDataContext dc)
        {
            var output = new List<HazJobItemWeighbridgeDetails>();

            // A deleted or missing ticket line gives an empty list.
            var wbItem = dc.WeighbridgeJobItems.FirstOrDefault(a => a.Id == weighbridgeJobItemId && !a.Deleted);
            if (wbItem == null)
                return output;

            HazJobItem hazJobItem;
            // Pairs are worked out for the whole ticket so this line gets the same partner
            // UpdateHazWasteStreamItems would give it; the list holds at most one entry.
            if (PairWeighbridgeJobItemsWithHazJobItems(wbItem.WeighbridgeJob, dc).TryGetValue(wbItem.Id, out hazJobItem))
            {
                output.Add(new HazJobItemWeighbridgeDetails
                {
                    JobItemId = hazJobItem.Id,
                    ProductId = hazJobItem.HazOrderItem.ProductId,
                    UnitId = hazJobItem.UnitOfSaleId ?? hazJobItem.HazOrderItem.UnitId,
                    ContainerId = hazJobItem.HazOrderItem.ContainerId,
                    NetWeight = hazJobItem.NetWeight,
                    Qty = hazJobItem.Qty.GetValueOrDefault()
                });
            }

            return output;
        }

        /// <summary>
        /// Copies the weights of a completed hazardous weighbridge ticket onto the waste stream
        /// lines (haz job items) of its skip job, one ticket line to one job item.
        /// </summary>
        public static void UpdateHazWasteStreamItems(WeighbridgeJob weighbridgeJob, string username, ZalroniaDataContext dc)
        {
            // A null ticket, a ticket without a skip job or one with no matching items yields no
            // pairs, and nothing is written or logged.
            var pairs = PairWeighbridgeJobItemsWithHazJobItems(weighbridgeJob, dc);
            if (!pairs.Any())
                return;

            // Deleted ticket lines never become keys, so only paired live lines are copied; null
            // weights are copied as null, and every change goes out in the single submit below.
            foreach (var wbItem in weighbridgeJob.WeighbridgeJobItems.Where(a => pairs.ContainsKey(a.Id)))
            {
                var hazJobItem = pairs[wbItem.Id];
                hazJobItem.GrossWeight = wbItem.GrossWeight;
                hazJobItem.TareWeight = wbItem.TareWeight;
                hazJobItem.NetWeight = wbItem.NettWeight;
                hazJobItem.LastModified = DateTime.Now;
                hazJobItem.LastModifiedBy = username;
            }
            dc.SubmitChanges();

            LoggedDataHelper.Log(LogAction.Update, $"Haz job items weights updated from weighbridge ticket {weighbridgeJob.TicketNo}", weighbridgeJob.AccountId, weighbridgeJob.AddressId,
                weighbridgeJob.SkipJobId.ToString(), LogType.HazardousWasteSkipJobs, username, dc);
        }

        /// <summary>
        /// Turns a saved list of chosen quantities into job items, one insert and submit per entry,
        /// using each entry's unit code and its requested and confirmed quantities. A null list
        /// does nothing. Each order line must still exist and be live, since a null line reaches
        /// InsertHazJobItem.
        /// </summary>
        public static void SetHazOrderOnJob(List<HazOrderItemQuantity> itemQuantities, long? jobId, string username,
            ZalroniaDataContext dc)
        {
            if (itemQuantities != null)
            {
                foreach (var itemQuantity in itemQuantities)
                {
                    var orderItemDetails = GetHazOrderItemById(itemQuantity.HazOrderItemId, dc);

                    var unitIdOverride =
                        UnitOfSaleHelper.GetUnitOfSaleIdFromCode(itemQuantity.UnitOfSaleCode, dc, true);
                    InsertHazJobItem(orderItemDetails, jobId, unitIdOverride, itemQuantity.RequestedQty, itemQuantity.Qty, username, dc);
                }
            }
        }

        /// <summary>
        /// Adds one job item for the order line with requested and confirmed quantity 1 and the
        /// line's own unit.
        /// </summary>
        public static void InsertHazJobItemForHazLightOrder(HazOrderItem hazOrderItem, long? jobId, string username,
            ZalroniaDataContext dc)
        {
            InsertHazJobItem(hazOrderItem, jobId, null, 1,1, username, dc);
        }
    }
}
