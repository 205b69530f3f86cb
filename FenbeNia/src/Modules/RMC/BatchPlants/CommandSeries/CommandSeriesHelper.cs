/*
 * Runs a request-and-reply exchange with a batch plant over TCP. Each outgoing frame is an ASCII
 * string that SendMessage sends on a new connection, and the reply goes to ProcessResult.
 * SendTicket, SendGetData and SendPurgeResults only queue an action and send a wake-up. When the
 * reply carries status A or a, ProcessResult takes the next queued action and calls SendJob,
 * SendRequestExtendedResults or the four-argument SendPurgeResults, whose replies come back
 * through ProcessResult again. One CallProperties instance carries the whole chain: its Actions
 * queue, its RunType, which decides how a T017 reply is handled, and its Job ids, which a T014
 * result can overwrite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Zalronia.Core;
using Zalronia.Core.Modules.RMC;
using Zalronia.Core.Modules.RMC.BatchPlant.CommandSeries;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia.Modules.RMC.BatchPlants.CommandSeries
{
    /// <summary>
    /// Every member is static except GetMessageType, so one exchange keeps its state only in the
    /// CallProperties object passed from call to call.
    /// </summary>
    public class CommandSeriesHelper
    {
        /// <summary>
        /// Mutable state for one exchange, passed by reference through the wake-up, the follow-up
        /// frames and reply handling, so changes made by ProcessResult are seen by later steps.
        /// </summary>
        public class CallProperties
        {
            /// <summary>
            /// Used as a first-in, first-out queue: entry points append, ProcessResult appends
            /// RequestExtendedResults on status a, and removes index 0 before each dispatch.
            /// </summary>
            public List<MessageType> Actions { get; set; }

            public JobProperties Job { get; set; }

            public PlantConfig Plant { get; set; }

            /// <summary>
            /// The request that the current reply answers; ProcessResult sets it to the dequeued
            /// action before sending, and the T017 branch chooses what to mark from it.
            /// </summary>
            public MessageType RunType { get; set; }

            /// <summary>
            /// Nested objects are created here so callers can assign run.Plant.Server or
            /// run.Job.TicketId directly without null checks.
            /// </summary>
            public CallProperties()
            {
                Actions = new List<MessageType>();
                Job = new JobProperties();
                Plant = new PlantConfig();
            }
        }

        public class JobProperties
        {
            /// <summary>
            /// Used as the RMCJobs Id for lookups and as the log reference; ProcessExtendedMessage
            /// replaces it with the id of the job the plant reports.
            /// </summary>
            public long TicketId { get; set; }

            public string TicketNo { get; set; }

            /// <summary>
            /// Passed with AddressId to every LogHelper call; both can stay null, and T014
            /// processing fills them from the job's order.
            /// </summary>
            public int? AccountId { get; set; }

            public int? AddressId { get; set; }
        }

        public class PlantConfig
        {
            public int Port { get; set; }

            public string Server { get; set; }

            /// <summary>
            /// Selects field codes through TransmissionDataFieldsHelper.GetField and decides
            /// whether SendJob adds the product block and ProcessExtendedMessage parses results;
            /// only "1.3" takes those branches.
            /// </summary>
            public string Version { get; set; }
        }

        /// <summary>
        /// Queues TicketBlock so that, after the wake-up is acknowledged, ProcessResult calls
        /// SendJob. With no server set nothing is sent, and true is returned either way.
        /// </summary>
        public static bool SendTicket(CallProperties run, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            if (!String.IsNullOrEmpty(run.Plant.Server) && !String.IsNullOrEmpty(run.Plant.Server))
            {
                // Wakeup is the RunType while the wake-up reply is handled; ProcessResult switches
                // it to the dequeued action before sending the next frame.
                run.RunType = MessageType.Wakeup;
                run.Actions.Add(MessageType.TicketBlock);
                SendWakeUp(run, dc, dcImage);
            }
            return true;
        }

        /// <summary>
        /// Same wake-up pattern as SendTicket, but the queued action leads ProcessResult to send
        /// the T013 request, whose T014 reply is parsed for results.
        /// </summary>
        public static bool SendGetData(CallProperties run, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            if (!String.IsNullOrEmpty(run.Plant.Server) && !String.IsNullOrEmpty(run.Plant.Server))
            {
                run.RunType = MessageType.Wakeup;
                run.Actions.Add(MessageType.RequestExtendedResults);
                SendWakeUp(run, dc, dcImage);
            }
            return true;
        }

        /// <summary>
        /// Same wake-up pattern; the queued action leads ProcessResult to call the four-argument
        /// SendPurgeResults, which sends T015.
        /// </summary>
        public static bool SendPurgeResults(CallProperties run, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            if (!String.IsNullOrEmpty(run.Plant.Server) && !String.IsNullOrEmpty(run.Plant.Server))
            {
                run.RunType = MessageType.Wakeup;
                run.Actions.Add(MessageType.ResultsPurgedByAccount);
                SendWakeUp(run, dc, dcImage);
            }
            return true;
        }

        public static void SendWakeUp(CallProperties run, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var packet =
                    "\u0016" +
                    "\u0016" +
                    "\u0005" +
                    MessageType.Wakeup.GetStringValue() +
                    "\u0004";
            SendMessage(packet, run, dc, dcImage);
        }

        /// <summary>
        /// Builds the T002…T003 ticket frame and sends it. It is reached from ProcessResult when
        /// TicketBlock is dequeued, so its reply is handled with RunType TicketBlock.
        /// </summary>
        public static void SendJob(CallProperties run, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // Nothing is sent for an unknown job, a job the plant has already completed, or one
            // without an undeleted item that has an undeleted sub-item.
            var task = dc.RMCJobs.FirstOrDefault(a => a.Id == run.Job.TicketId);
            if (task != null && !task.PlantCompleted.HasValue && task.RMCJobItems.Any(t => !t.Deleted && t.RMCJobItemItems.Any(s => !s.Deleted)))
            {
                // Runs before the frame is built or sent, so the job is already marked as sent
                // when the connection or a later step fails.
                RMCJobHelper.MarkAsSentToBatchPlant(run.Job.TicketId, "BatchPlant", dc);
                var packet =
                    "\u0016" +
                    "\u0016" +
                    "\u0002";

                // This needs an undeleted item that has an undeleted sub-item. The guard above
                // ensures one exists, so rmcJobItem is not null for the fields below.
                var rmcJobItem = task.RMCJobItems.FirstOrDefault(a => !a.Deleted && a.RMCJobItemItems.Any(t => !t.Deleted));
                var sb = new StringBuilder();
                // Header line: "T002" plus the ticket number, ended by a carriage return like
                // every line of the body.
                sb.Append("T002" + task.TicketNo).Append('\r');

                // No carriage return follows "T007", so the first field's code is written directly
                // after it.
                sb.Append("T007");
                // Each AddField call writes code + value + "\r"; a field whose code GetField
                // returns empty for this Version is left out entirely, but an empty value still
                // writes its code.
                sb.Append(AddField(TransmissionDataFields.Transport, StringHelper.FormatLength("1", 2), run.Plant.Version));
                sb.Append(AddField(TransmissionDataFields.TicketNo, StringHelper.FormatLength(task.TicketNo, 8), run.Plant.Version));
                // Without a vehicle schedule the field is still sent, with an empty value.
                sb.Append(AddField(TransmissionDataFields.TruckId, task.VehicleSchedule != null ? task.VehicleSchedule.VehicleId.ToString() : "", run.Plant.Version));

                var mixScheduledItem = task.RMCJobItems.FirstOrDefault(a => !a.Deleted && a.RMCJobItemItems.Any(t => !t.Deleted));
                // The quantity is written with decimal ToString and no FormatLength, so its width
                // depends on the stored value's scale.
                sb.Append(AddField(TransmissionDataFields.Mix, mixScheduledItem != null ? (mixScheduledItem.Qty.ToString()) : "6", run.Plant.Version));
                sb.Append(AddField(TransmissionDataFields.RefBookMix, StringHelper.FormatLength(rmcJobItem.BatchBookRef, 12), run.Plant.Version));
                // Setting "rmcbatchplantuseproductasmixdesc" (false when absent or unreadable)
                // chooses the product description over BatchBookRef as the short code.
                var mixShortCode = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("rmcbatchplantuseproductasmixdesc", dc), false) ? rmcJobItem.Product.Description : rmcJobItem.BatchBookRef;
                sb.Append(AddField(TransmissionDataFields.MixShortCode, StringHelper.FormatLength(mixShortCode, 12), run.Plant.Version));

                var mixSlump = mixScheduledItem.SlumpValue != null ? mixScheduledItem.SlumpValue.ToString() : "";
                sb.Append(AddField(TransmissionDataFields.Slump, mixSlump, run.Plant.Version));
                
                // Sequence number comes from the job's position in its vehicle schedule.
                sb.Append(AddField(TransmissionDataFields.SequenceNo, task.VehicleScheduleOrder.ToString(), run.Plant.Version));
                var dateFormat = "dd-MMM-yy";
                // The schedule date is preferred over the job date; the format gives a two-digit
                // day, culture-dependent abbreviated month and two-digit year, and .Value throws
                // when the chosen date is null.
                sb.Append(AddField(TransmissionDataFields.Date, task.VehicleSchedule != null ? task.VehicleSchedule.Date.Value.ToString(dateFormat) : task.Date.Value.ToString(dateFormat), run.Plant.Version));
                // Time uses the current culture's short time format, from the same date that the
                // Date field used.
                sb.Append(AddField(TransmissionDataFields.Time, task.VehicleSchedule != null ? task.VehicleSchedule.Date.Value.ToShortTimeString() : task.Date.Value.ToShortTimeString(), run.Plant.Version));
                // All address-related fields are passed through FormatLength with 32; a missing
                // account sends an empty account number.
                sb.Append(AddField(TransmissionDataFields.AccountNumber, StringHelper.FormatLength(task.RMCOrder.Account != null ? task.RMCOrder.Account.AccountNo : "", 32), run.Plant.Version));
                sb.Append(AddField(TransmissionDataFields.AddressName, StringHelper.FormatLength(task.RMCOrder.DeliveryAddressName, 32), run.Plant.Version));
                sb.Append(AddField(TransmissionDataFields.AddressLine1, StringHelper.FormatLength(task.RMCOrder.DeliveryAddressLine1, 32), run.Plant.Version));
                sb.Append(AddField(TransmissionDataFields.AddressLine2, StringHelper.FormatLength(task.RMCOrder.DeliveryAddressLine2, 32), run.Plant.Version));
                sb.Append(AddField(TransmissionDataFields.AddressLine3, StringHelper.FormatLength(task.RMCOrder.DeliveryAddressLine3, 32), run.Plant.Version));
                sb.Append(AddField(TransmissionDataFields.AddressPostcode, StringHelper.FormatLength(task.RMCOrder.DeliveryAddressPostcode, 32), run.Plant.Version));
                // The designated-mix flag is always "0", while the designated mix id repeats
                // BatchBookRef.
                sb.Append(AddField(TransmissionDataFields.IsDesignatedMix, "0", run.Plant.Version));
                sb.Append(AddField(TransmissionDataFields.DesignatedMixId, StringHelper.FormatLength(rmcJobItem.BatchBookRef, 12), run.Plant.Version));

                // Setting "rmcbatchplantuseextendedproductlength" selects 32 instead of 8 as the
                // width for product codes in the quantity block.
                var productLength = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("rmcbatchplantuseextendedproductlength", dc), false) ? 32 : 8;

                // Only version "1.3" adds product lines; any other version sends the header
                // fields, then the trailer.
                switch (run.Plant.Version)
                {
                    case "1.3":
                        // Per-type counters pick the next free slot; each product of a type takes
                        // the next pair of override codes in enumeration order.
                        int agg = 0;
                        int cement = 0;
                        int water = 0;
                        int combined = 0;

                        // Deleted items, items without a product, zero or negative quantities and
                        // production-cost items are not sent.
                        foreach (var productItem in rmcJobItem.RMCJobItemItems.Where(a => !a.Deleted && a.Product != null && a.Qty > 0 && !a.IsProductionCost))
                        {
                            // The plant's own product code is preferred; the internal code is used
                            // only when PlantProductCode is empty.
                            var productCode = String.IsNullOrEmpty(productItem.Product.RMCProduct.PlantProductCode) ? productItem.Product.Code : productItem.Product.RMCProduct.PlantProductCode;

                            string primaryQty, secondaryQty, quartoryQty;
                            // Product types other than the four cases are skipped without taking a
                            // slot.
                            switch ((RMCProductType)productItem.Product.RMCProduct.Type)
                            {
                                case RMCProductType.Aggregate:
                                    // Rounded to a whole number with halves away from zero, e.g.
                                    // 1234.5 becomes 1235 and 1234.4 becomes 1234, then passed
                                    // through FormatLength with 4.
                                    primaryQty = productItem.Qty.HasValue ? StringHelper.FormatLength(Math.Round(productItem.Qty.Value, 0, MidpointRounding.AwayFromZero).ToString(), 4) : "";
                                    // Only five aggregate slots exist; a sixth aggregate still
                                    // increments agg but matches no case and is not sent.
                                    switch (agg)
                                    {
                                        case 0:
                                            sb.Append(AddField(TransmissionDataFields.Quantity, StringHelper.FormatLength(productCode, productLength), run.Plant.Version, "103")); //Agg 1 name
                                            sb.Append(AddField(TransmissionDataFields.Quantity, primaryQty, run.Plant.Version, "104")); // Agg 1
                                            break;

                                        case 1:
                                            sb.Append(AddField(TransmissionDataFields.Quantity, StringHelper.FormatLength(productCode, productLength), run.Plant.Version, "105")); //Agg 2 name
                                            sb.Append(AddField(TransmissionDataFields.Quantity, primaryQty, run.Plant.Version, "106")); // Agg 2
                                            break;

                                        case 2:
                                            sb.Append(AddField(TransmissionDataFields.Quantity, StringHelper.FormatLength(productCode, productLength), run.Plant.Version, "107")); //Agg 3 name
                                            sb.Append(AddField(TransmissionDataFields.Quantity, primaryQty, run.Plant.Version, "108")); // Agg 3
                                            break;

                                        case 3:
                                            sb.Append(AddField(TransmissionDataFields.Quantity, StringHelper.FormatLength(productCode, productLength), run.Plant.Version, "109")); //Agg 4 name
                                            sb.Append(AddField(TransmissionDataFields.Quantity, primaryQty, run.Plant.Version, "110")); // Agg 4
                                            break;

                                        case 4: //Agg 5
                                            sb.Append(AddField(TransmissionDataFields.Quantity, StringHelper.FormatLength(productCode, productLength), run.Plant.Version, "135")); //Agg 5 name
                                            sb.Append(AddField(TransmissionDataFields.Quantity, primaryQty, run.Plant.Version, "136")); // Agg 5
                                            break;
                                    }
                                    agg += 1;
                                    break;
                                // Three cement slots; their codes are not contiguous, since the
                                // third pair is 129/130.
                                case RMCProductType.Cement:
                                    secondaryQty = productItem.Qty.HasValue ? StringHelper.FormatLength(Math.Round(productItem.Qty.Value, 0, MidpointRounding.AwayFromZero).ToString(), 4) : "";
                                    switch (cement)
                                    {
                                        case 0: //Cement 1
                                            sb.Append(AddField(TransmissionDataFields.Quantity, StringHelper.FormatLength(productCode, productLength), run.Plant.Version, "111")); //Cement 1 name
                                            sb.Append(AddField(TransmissionDataFields.Quantity, secondaryQty, run.Plant.Version, "112")); // Cement 1
                                            break;

                                        case 1: //Cement 2
                                            sb.Append(AddField(TransmissionDataFields.Quantity, StringHelper.FormatLength(productCode, productLength), run.Plant.Version, "113")); //Cement 2 name
                                            sb.Append(AddField(TransmissionDataFields.Quantity, secondaryQty, run.Plant.Version, "114")); // Cement 2
                                            break;

                                        case 2: //Cement 3
                                            sb.Append(AddField(TransmissionDataFields.Quantity, StringHelper.FormatLength(productCode, productLength), run.Plant.Version, "129")); //Cement 3 name
                                            sb.Append(AddField(TransmissionDataFields.Quantity, secondaryQty, run.Plant.Version, "130")); // Cement 3
                                            break;
                                    }
                                    cement += 1;
                                    break;
                                // Two water slots, 115/116 and 131/132; further water products are
                                // not sent.
                                case RMCProductType.Water:
                                    quartoryQty = productItem.Qty.HasValue ? StringHelper.FormatLength(Math.Round(productItem.Qty.Value, 0, MidpointRounding.AwayFromZero).ToString(), 4) : "";
                                    switch (water)
                                    {
                                        case 0:
                                            sb.Append(AddField(TransmissionDataFields.Quantity, StringHelper.FormatLength(productCode, productLength), run.Plant.Version, "115")); //Water 1 name
                                            sb.Append(AddField(TransmissionDataFields.Quantity, quartoryQty, run.Plant.Version, "116")); // Water 1
                                            break;

                                        case 1:
                                            sb.Append(AddField(TransmissionDataFields.Quantity, StringHelper.FormatLength(productCode, productLength), run.Plant.Version, "131")); //Water 2 name
                                            sb.Append(AddField(TransmissionDataFields.Quantity, quartoryQty, run.Plant.Version, "132")); // Water 2
                                            break;
                                    }
                                    water += 1;
                                    break;
                                case RMCProductType.AddMix:
                                    // With no PlantUnitConversion the raw Qty is sent unrounded;
                                    // otherwise Qty times the conversion, e.g. Qty 2.5 and "1000"
                                    // gives 2500.0. Convert.ToDecimal reads the conversion with
                                    // the current culture.
                                    var combinedQty = String.IsNullOrEmpty(productItem.Product.RMCProduct.PlantUnitConversion) ? productItem.Qty.ToString() : ((productItem.Qty ?? 0) * Convert.ToDecimal(productItem.Product.RMCProduct.PlantUnitConversion)).ToString();
                                    // The computed admix quantity and the conversion text are
                                    // logged for each admix, whether or not a slot is left.
                                    LogHelper.Log(LogAction.Information, string.Format("Product {0}, Mix Qty {1}, conversion '{2}'", productItem.Product.Code, combinedQty, productItem.Product.RMCProduct.PlantUnitConversion), run.Job.AccountId, run.Job.AddressId, run.Job.TicketId.ToString(), Zalronia.Core.LogType.RMCBatchPlant, dc);
                                    // Six admix slots, codes 117 to 128 in pairs; a seventh admix
                                    // is not sent.
                                    switch (combined)
                                        {
                                                case 0:
                                                    sb.Append(AddField(TransmissionDataFields.Quantity, StringHelper.FormatLength(productCode, productLength), run.Plant.Version, "117")); //Admix 1 name
                                                    sb.Append(AddField(TransmissionDataFields.Quantity, combinedQty, run.Plant.Version, "118")); // Admix 1
                                                    break;

                                                case 1:
                                                    sb.Append(AddField(TransmissionDataFields.Quantity, StringHelper.FormatLength(productCode, productLength), run.Plant.Version, "119")); //Admix 2 name
                                                    sb.Append(AddField(TransmissionDataFields.Quantity, combinedQty, run.Plant.Version, "120")); // Admix 2
                                                    break;

                                                case 2:
                                                    sb.Append(AddField(TransmissionDataFields.Quantity, StringHelper.FormatLength(productCode, productLength), run.Plant.Version, "121")); //Admix 3 name
                                                    sb.Append(AddField(TransmissionDataFields.Quantity, combinedQty, run.Plant.Version, "122")); // Admix 3
                                                    break;

                                                case 3:
                                                    sb.Append(AddField(TransmissionDataFields.Quantity, StringHelper.FormatLength(productCode, productLength), run.Plant.Version, "123")); //Admix 4 name
                                                    sb.Append(AddField(TransmissionDataFields.Quantity, combinedQty, run.Plant.Version, "124")); // Admix 4
                                                    break;

                                                case 4:
                                                    sb.Append(AddField(TransmissionDataFields.Quantity, StringHelper.FormatLength(productCode, productLength), run.Plant.Version, "125")); //Admix 5 name
                                                    sb.Append(AddField(TransmissionDataFields.Quantity, combinedQty, run.Plant.Version, "126")); // Admix 5
                                                    break;

                                                case 5:
                                                    sb.Append(AddField(TransmissionDataFields.Quantity, StringHelper.FormatLength(productCode, productLength), run.Plant.Version, "127")); //Admix 6 name
                                                    sb.Append(AddField(TransmissionDataFields.Quantity, combinedQty, run.Plant.Version, "128")); // Admix 6
                                                    break;
                                        }

                                    combined += 1;
                                    break;
                            }
                        }
                        break;
                }

                // Trailer line "T003" plus the ticket number, matching the T002 header.
                sb.Append("T003" + task.TicketNo).Append('\r');
                packet += sb.ToString();
                // ETX and EOT close the frame, the same ending as the fixed T013, T015 and T006
                // frames.
                packet += "\u0003";
                packet += "\u0004";
                SendMessage(packet, run, dc, dcImage);
            }
        }

        /// <summary>
        /// Fixed frame asking for results; the plant's T014 reply is parsed by ProcessResult and
        /// ProcessExtendedMessage.
        /// </summary>
        public static void SendRequestExtendedResults(CallProperties run, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var packet =
                "\u0016" +
                "\u0016" +
                "\u0002" +
                "T013" +
                "\r" +
                "\u0003" +
                "\u0004";
            SendMessage(packet, run, dc, dcImage);
        }

        /// <summary>
        /// Four-argument overload, reached only from ProcessResult after a wake-up; sends the fixed
        /// T015 frame, and its T017 reply raises the purge notification.
        /// </summary>
        public static void SendPurgeResults(CallProperties run, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var packet =
                "\u0016" +
                "\u0016" +
                "\u0002" +
                "T015" +
                "\r" +
                "\u0003" +
                "\u0004";
            SendMessage(packet, run, dc, dcImage);
        }

        /// <summary>
        /// Shorthand for the four-argument overload with no override, so the code comes from the
        /// field table for the version.
        /// </summary>
        private static string AddField(TransmissionDataFields type, string value, string version)
        {
            return AddField(type, value, version, "");
        }

        /// <summary>
        /// An override code bypasses the field table, e.g. overrideType "104" and value "0012" give
        /// "1040012\r". Without one, the code for this field and version is looked up, and an empty
        /// code returns "" so the field is dropped.
        /// </summary>
        private static string AddField(TransmissionDataFields type, string value, string version, string overrideType)
        {
            var s = "";
            if (!String.IsNullOrEmpty(overrideType))
            {
                s += overrideType + value;
                s += "\r";
            }
            else
            {
                var code = TransmissionDataFieldsHelper.GetField(type, version);
                if (!string.IsNullOrEmpty(code))
                {
                    s += code + value;
                    s += "\r";
                }
            }

            return s;
        }

        /// <summary>
        /// Sends a delete frame directly, without a wake-up. The T017 reply marks the ticket
        /// deleted only if the caller set RunType to DeleteTicket.
        /// </summary>
        public static void SendDeleteJob(CallProperties run, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // Nothing is sent for an unknown job or one the plant has already completed; the job
            // is not marked as sent here.
            var task = dc.RMCJobs.FirstOrDefault(a => a.Id == run.Job.TicketId);
            if (task != null && !task.PlantCompleted.HasValue)
            {
                var packet =
                    "\u0016" +
                    "\u0016" +
                    "\u0002" +
                    "T006" + task.TicketNo;
                packet += "\r" + "\u0003" + "\u0004";
                SendMessage(packet, run, dc, dcImage);
            }
        }

        /// <summary>
        /// Each call opens its own connection, sends one frame, reads one reply and passes it to
        /// ProcessResult, which may call this method again, so one exchange is a chain of nested
        /// calls.
        /// </summary>
        private static void SendMessage(string message, CallProperties run, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            try
            {
                // The request is logged before connecting, with control characters shown through
                // DisplayControlChars.
                LogHelper.Log(LogAction.Request, String.Format("Server: {0}, Port {1}, Msg: {2}", run.Plant.Server, run.Plant.Port, DisplayControlChars(message)), run.Job.AccountId, run.Job.AddressId, run.Job.TicketId.ToString(), LogType.RMCBatchPlantCommSend, dc);
                // The TcpClient constructor connects immediately; failures there arrive as
                // SocketException and are logged below.
                var client = new TcpClient(run.Plant.Server, run.Plant.Port);
                LogHelper.Log(LogAction.Information, "Connected to server", run.Job.AccountId, run.Job.AddressId, run.Job.TicketId.ToString(), LogType.RMCBatchPlantComm, dc);
                // ASCII encoding turns each character outside the ASCII range into '?', so product
                // codes or addresses with such characters reach the plant altered.
                byte[] data = Encoding.ASCII.GetBytes(message.ToCharArray());
                NetworkStream stream = client.GetStream();
                stream.Write(data, 0, data.Length);

                string responseData = String.Empty;
                int bytes = 0;
                // Reading stops when the peer closes (0 bytes), when a read throws, when 4096
                // characters are collected, or when the last character received is a carriage
                // return; a reply ending in EOT alone waits for close or timeout.
                do
                {
                    byte[] buffer = new byte[1024];
                    // Ten-second timeout per read; a timeout throws, the catch breaks the loop,
                    // and whatever was read so far is still processed.
                    stream.ReadTimeout = 10000;
                    try
                    {
                        bytes = stream.Read(buffer, 0, 1024);
                    }
                    catch
                    {
                        break;
                    }
                    if (bytes > 0)
                    {
                        // The whole buffer is decoded and then cut to the bytes read; ASCII gives
                        // one character per byte, so the counts match.
                        responseData += Encoding.ASCII.GetString(buffer).Substring(0, bytes);
                    }

                } while ((bytes > 0) && (responseData.Length < 4096) && !(responseData.Last() == '\r'));

                stream.Close();
                client.Close();
                LogHelper.Log(LogAction.Reply, DisplayControlChars(responseData), run.Job.AccountId, run.Job.AddressId, run.Job.TicketId.ToString(), LogType.RMCBatchPlantComm, dc);
                // Runs after the connection is closed, so any follow-up frame sent from
                // ProcessResult uses a new connection.
                ProcessResult(responseData, run, dc, dcImage);
            }
            catch (ArgumentNullException e)
            {
                LogHelper.Log(LogAction.Error, string.Format("CommandSeries Error: {0}", e.Message), run.Job.AccountId, run.Job.AddressId, run.Job.TicketId.ToString(), LogType.RMCBatchPlantComm, dc);
            }
            catch (SocketException e)
            {
                LogHelper.Log(LogAction.Error, string.Format("CommandSeries Error: {0}", e.Message), run.Job.AccountId, run.Job.AddressId, run.Job.TicketId.ToString(), LogType.RMCBatchPlantComm, dc);
            }
        }

        /// <summary>
        /// Three reply shapes are handled in priority order: ACK or NAK status, then an STX-framed
        /// message, then anything else as unknown. An empty reply does nothing.
        /// </summary>
        private static void ProcessResult(string response, CallProperties run, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            if (!String.IsNullOrEmpty(response))
            {
                // FindChar returns the last occurrence of each control character, or -1 when it is
                // absent.
                var startIndex = FindChar(ControlCharType.ACK, response);
                var endIndex = FindChar(ControlCharType.NAK, response);
                var endOfTransmissionIndex = FindChar(ControlCharType.EOT, response);
                var startOfTextIndex = FindChar(ControlCharType.STX, response);
                var endOfTextIndex = FindChar(ControlCharType.ETX, response);

                // A reply with ACK or NAK is always treated as a status reply, even if it also
                // contains STX.
                if (endIndex != -1 || startIndex != -1)
                {
                    // The status text lies between the later of the last ACK and the last NAK and
                    // the last EOT. An EOT missing or placed before that marker makes the length
                    // negative and Substring throws.
                    var markerIndex = Math.Max(startIndex, endIndex);
                    var status = response.Substring(markerIndex + 1, endOfTransmissionIndex - (markerIndex + 1));
                    // Enum.Parse throws ArgumentException when the text is not a StatusCode
                    // member, and SendMessage does not catch it.
                    var e = (StatusCode)Enum.Parse(typeof(StatusCode), status);
                    // Parsing is case-sensitive, so A and a are different statuses; both count as
                    // acceptance.
                    if (e == StatusCode.A || e == StatusCode.a)
                    {
                        if (e == StatusCode.a)
                        {
                            // Appending puts the results request after actions already queued,
                            // e.g. [TicketBlock] becomes [TicketBlock, RequestExtendedResults] and
                            // TicketBlock is sent first.
                            run.Actions.Add(MessageType.RequestExtendedResults);
                        }
                        // With an empty queue an accepted status ends the exchange without sending
                        // anything.
                        if (run.Actions.Any())
                        {
                            // RunType is set before the next frame is sent so the reply to that
                            // frame is handled for the right request; the item is removed so it is
                            // not sent twice.
                            var nextAction = run.Actions.First();
                            run.RunType = nextAction;
                            run.Actions.RemoveAt(0);

                            // A dequeued action outside these three cases is consumed without
                            // sending anything. The rest of the queue is only dispatched by a
                            // later ACK or NAK reply handled with this run.
                            switch (nextAction)
                            {
                                case MessageType.TicketBlock:
                                    SendJob(run, dc, dcImage);
                                    break;

                                case MessageType.RequestExtendedResults:
                                    SendRequestExtendedResults(run, dc, dcImage);
                                    break;

                                case MessageType.ResultsPurgedByAccount:
                                    SendPurgeResults(run, dc, dcImage);
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Any other status is only logged; no job is marked and no notification is
                        // sent.
                        LogHelper.Log(LogAction.Reply, String.Format("Failed call: {0}, response: {1}", e, DisplayControlChars(response)), run.Job.AccountId, run.Job.AddressId, run.Job.TicketId.ToString(), LogType.RMCBatchPlantComm, dc);
                    }
                    return;
                }
                else if (!(startOfTextIndex == -1))
                {
                    // The message runs from after the last STX to before the last ETX; without an
                    // ETX the length is negative and Substring throws.
                    var message = response.Substring(startOfTextIndex + 1, endOfTextIndex - (startOfTextIndex + 1));
                    // The checks run in this order, so a message containing both T017 and T021
                    // counts as success.
                    if (message.Contains("T017")) //Success
                    {
                        // The outcome depends on the request being answered: acceptance for a
                        // ticket, deletion for DeleteTicket, a notification for a purge, and
                        // otherwise the job is marked successful.
                        switch (run.RunType)
                        {
                            case MessageType.TicketBlock:
                                RMCJobHelper.MarkAsAcceptedInBatchPlant(run.Job.TicketId, "BatchPlant", dc);
                                BatchPlantHelper.SendBatchPlantNotifications(run.Job.TicketId, "Batch Plant Accepted Ticket", true, dc);
                                break;

                            case MessageType.DeleteTicket:
                                RMCJobHelper.MarkAsDeleteAtBatchPlant(run.Job.TicketId, "BatchPlant", dc);
                                BatchPlantHelper.SendBatchPlantNotifications(run.Job.TicketId, "Batch Plant Deleted Ticket", true, dc);
                                break;

                            case MessageType.ResultsPurgedByAccount:
                                // The purge notification has no ticket id, since a purge is not
                                // tied to one job.
                                BatchPlantHelper.SendBatchPlantNotifications("", "Batch Plant Purge Completed", true, dc);
                                break;

                            default:
                                // Reached, for example, when a T017 answers RequestExtendedResults
                                // or Wakeup.
                                RMCJobHelper.MarkAsSuccesFromBatchPlant(run.Job.TicketId, "BatchPlant", dc, dcImage);
                                break;
                        }
                        LogHelper.Log(LogAction.Reply, String.Format("Success, status: T017, ticket: {0}", run.Job.TicketNo), run.Job.AccountId, run.Job.AddressId, run.Job.TicketId.ToString(), LogType.RMCBatchPlantComm, dc);
                        return;
                    }
                    else if (message.Contains("T021")) //Error
                    {
                        // Every "T021" is removed and the first remaining character is the status
                        // code, e.g. "T021a\r" gives "a"; a message that is only "T021" leaves an
                        // empty string and Substring throws.
                        var statuscode = message.Replace("T021", "");
                        var code = statuscode.Substring(0, 1);
                        var e = (StatusCode)Enum.Parse(typeof(StatusCode), code);

                        // The job stores both the parsed code and a text combining the letter and
                        // the code's string value; the same text is sent in the failure
                        // notification.
                        RMCJobHelper.MarkAsErrorSendingToBatchPlant(run.Job.TicketId, e, string.Format("{0} {1}", code, e.GetStringValue()), "BatchPlant", dc);
                        BatchPlantHelper.SendBatchPlantNotifications(run.Job.TicketId, string.Format("Error: {0} {1}", code,e.GetStringValue()), false, dc);
                        LogHelper.Log(LogAction.Reply, String.Format("Failed call, type: {0}, ticket: {1}, status: {2} {3}", run.RunType.GetStringValue(), run.Job.TicketNo, code, e.GetStringValue()), run.Job.AccountId, run.Job.AddressId, run.Job.TicketId.ToString(), LogType.RMCBatchPlantComm, dc);
                        return;
                    }
                    else if (message.Contains("T014")) //Extend data
                    {
                        // This log and the following T014 logs have no account, address or ticket
                        // reference, since the ticket is only known after parsing.
                        LogHelper.Log(LogAction.Reply, String.Format("Received T014 Processing data"), null, null, "", LogType.RMCBatchPlantComm, dc);

                        // A message such as "T014\r" splits into two parts, the command and an
                        // empty tail, which means the plant has no results yet.
                        var lines = message.Split('\r');
                        if (lines.Length == 2)
                        {
                            //No data yet
                            LogHelper.Log(LogAction.Reply, String.Format("T014 Processing: no data in string yet"), null, null, "", LogType.RMCBatchPlantComm, dc);
                        }
                        else
                        {
                            var updatedTicketId = ProcessExtendedMessage(message, run, dc);

                            if (updatedTicketId.HasValue)
                            {
                                var note = "Batch Plant Complete";

                                // The results-received and success marks, and the notification,
                                // use the ticket id found in the message, not the one the exchange
                                // started with.
                                RMCJobHelper.MarkAsResultsRecievedFromBatchPlant(updatedTicketId.Value, "BatchPlant", dc);
                                RMCJobHelper.MarkAsSuccesFromBatchPlant(updatedTicketId.Value, "BatchPlant", dc, dcImage);
                                BatchPlantHelper.SendBatchPlantNotifications(updatedTicketId.Value, note, true, dc);

                                LogHelper.Log(LogAction.Reply, note, null, null, updatedTicketId.Value.ToString(), LogType.RMCBatchPlantComm, dc);
                            }
                            else
                            {
                                // Covers fewer than 80 lines, a ticket number with no matching
                                // job, or a version other than "1.3".
                                var note = string.Format("Error receiveing and updating job from batch plant results");
                                LogHelper.Log(LogAction.Reply, note, null, null, "", LogType.RMCBatchPlantComm, dc);
                            }
                        }
                    }
                }
                else
                {
                    // A reply with none of ACK, NAK or STX is reported through both a notification
                    // and a log, with control characters shown.
                    var note = string.Format("Unknown response: {0}", DisplayControlChars(response));
                    BatchPlantHelper.SendBatchPlantNotifications(run.Job.TicketId, note, false, dc);
                    LogHelper.Log(LogAction.Reply, note, run.Job.AccountId, run.Job.AddressId, run.Job.TicketId.ToString(), LogType.RMCBatchPlantComm, dc);
                }
            }
        }

        /// <summary>
        /// Parses a version 1.3 results message by fixed line positions, writes measured quantities
        /// into the matching job and saves them. Returns the job id, or null when nothing was
        /// saved.
        /// </summary>
        private static long? ProcessExtendedMessage(string response, CallProperties run, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrEmpty(response))
            {
                switch (run.Plant.Version)
                {
                    case "1.3":
                        var lines = response.Split('\r');
                        // The highest index read is 78 (second water slot, 72 + 4 + 2), so at
                        // least 80 lines are required.
                        if (lines.Length < 80)
                        {
                            return null;
                        }
                        #region Version1.3
                        // Leading zeros are removed before the ticket number is compared with
                        // stored TicketNo values.
                        var ticketNo = StringHelper.RemovePreAppendingZeros(lines[1]);
                        // Index 5 holds the measured total quantity and index 6 the load time;
                        // either can be empty and is then left unchanged.
                        var actualDmd = lines[5];
                        var actualLoadTime = lines[6];
                        // Matched by ticket number, not by the id in run, so a reply can update a
                        // different job from the one requested.
                        var job = dc.RMCJobs.FirstOrDefault(a => a.TicketNo == ticketNo);
                        // Set before the lookup, so later logs show the plant's ticket number even
                        // when no job is found.
                        run.Job.TicketNo = ticketNo;
                        if (job != null)
                        {
                            LogHelper.Log(LogAction.Reply, String.Format("Procesing T014: {0}, message={1}", ticketNo, response), null, null, job.Id.ToString(), LogType.RMCBatchPlantComm, dc);

                            if (!string.IsNullOrEmpty(actualLoadTime)) { job.PlantLoadTime = actualLoadTime; }

                            // The run now refers to the reported job, and later marks and logs in
                            // ProcessResult use these ids.
                            run.Job.TicketId = job.Id;
                            run.Job.AccountId = job.RMCOrder.AccountId;
                            run.Job.AddressId = job.RMCOrder.AddressId;

                            // Like SendJob, only the first undeleted item with an undeleted
                            // sub-item receives results.
                            var rmcJobItem = job.RMCJobItems.FirstOrDefault(a => !a.Deleted && a.RMCJobItemItems.Any(t => !t.Deleted));
                            if (rmcJobItem != null)
                            {
                                if (!String.IsNullOrEmpty(actualDmd))
                                {
                                    // Convert.ToDecimal uses the current culture and throws on
                                    // text that is not a number; PlantQty then mirrors the
                                    // recorded total.
                                    rmcJobItem.QtyRecorded = Convert.ToDecimal(actualDmd);
                                    job.PlantQty = rmcJobItem.QtyRecorded;
                                }
                                // Each undeleted sub-item is compared with every slot of its
                                // product type; product types outside the four cases get no
                                // results.
                                foreach (var ti in rmcJobItem.RMCJobItemItems.Where(t => !t.Deleted))
                                {
                                    switch ((RMCProductType)ti.Product.RMCProduct.Type)
                                    {
                                        case RMCProductType.Aggregate:
                                            for (int i = 0; i < 5; i++)
                                            {
                                                var productCode = lines[11 + (5 * i)];
                                                var plantCode = ti.Product.RMCProduct.PlantProductCode;
                                                // The trimmed plant code may match either
                                                // PlantProductCode or the internal Code; when
                                                // several slots match, the last one overwrites the
                                                // earlier ones.
                                                if (!string.IsNullOrEmpty(productCode) && (plantCode == productCode.Trim() || ti.Product.Code == productCode.Trim()))
                                                {
                                                    ti.QtyRecorded = Convert.ToDecimal(lines[11 + (5 * i) + 2]);
                                                    // The per-unit value is the slot quantity divided by
                                                    // PlantQty; a zero PlantQty makes the decimal
                                                    // division throw.
                                                    ti.QtyRecordedUnit = ti.QtyRecorded / job.PlantQty;
                                                    LoggedDataHelper.LogValue(LogTableType.RMCJobItemItemResult, job.Id.ToString(), string.Format("Agg {0} {1}", i, productCode), "", ti.QtyRecorded.ToString(), dc, true);
                                                }
                                            }
                                            break;
                                        case RMCProductType.Cement:
                                            // Cement slots have codes at 36, 40, 44 and quantities
                                            // two lines later.
                                            for (int cem = 0; cem < 3; cem++)
                                            {
                                                var productCode = lines[36 + (4 * cem)];
                                                var plantCode = ti.Product.RMCProduct.PlantProductCode;
                                                if (!string.IsNullOrEmpty(productCode) && (plantCode == productCode.Trim() || ti.Product.Code == productCode.Trim()))
                                                {
                                                    ti.QtyRecorded = Convert.ToDecimal(lines[36 + (4 * cem) + 2]);
                                                    ti.QtyRecordedUnit = ti.QtyRecorded / job.PlantQty;
                                                    LoggedDataHelper.LogValue(LogTableType.RMCJobItemItemResult, job.Id.ToString(), string.Format("Cem {0} {1}", cem, productCode), "", ti.QtyRecorded.ToString(), dc, true);
                                                }
                                            }
                                            break;
                                        case RMCProductType.Water:
                                            // Water slots have codes at 72 and 76, quantities at
                                            // 74 and 78.
                                            for (int ww = 0; ww < 2; ww++)
                                            {
                                                var productCode = lines[72 + (4 * ww)];
                                                var plantCode = ti.Product.RMCProduct.PlantProductCode;
                                                if (!string.IsNullOrEmpty(productCode) && (plantCode == productCode.Trim() || ti.Product.Code == productCode.Trim()))
                                                {
                                                    ti.QtyRecorded = Convert.ToDecimal(lines[72 + (4 * ww) + 2]);
                                                    ti.QtyRecordedUnit = ti.QtyRecorded / job.PlantQty;
                                                    LoggedDataHelper.LogValue(LogTableType.RMCJobItemItemResult, job.Id.ToString(), string.Format("Water {0} {1}", ww, productCode), "", ti.QtyRecorded.ToString(), dc, true);
                                                }
                                            }
                                            break;
                                        case RMCProductType.AddMix:
                                            for (int ad = 0; ad < 6; ad++)
                                            {
                                                var productCode = lines[48 + (4 * ad)];
                                                var plantCode = ti.Product.RMCProduct.PlantProductCode;
                                                if (!string.IsNullOrEmpty(productCode) && (plantCode == productCode.Trim() || ti.Product.Code == productCode.Trim()))
                                                {
                                                    ti.QtyRecorded = Convert.ToDecimal(lines[48 + (4 * ad) + 2]);
                                                    ti.QtyRecordedUnit = ti.QtyRecorded / job.PlantQty;
                                                    // The plant reading is divided by the conversion
                                                    // that SendJob multiplied by, e.g. 2500 with "1000"
                                                    // and PlantQty 5 gives QtyRecorded 2.5 and
                                                    // QtyRecordedUnit 0.5.
                                                    if (ti.QtyRecorded > 0 && !string.IsNullOrEmpty(ti.Product.RMCProduct.PlantUnitConversion))
                                                    {
                                                        ti.QtyRecorded = ti.QtyRecorded / Convert.ToDecimal(ti.Product.RMCProduct.PlantUnitConversion);
                                                    }
                                                    if (ti.QtyRecordedUnit > 0 && !string.IsNullOrEmpty(ti.Product.RMCProduct.PlantUnitConversion))
                                                    {
                                                        ti.QtyRecordedUnit = ti.QtyRecordedUnit / Convert.ToDecimal(ti.Product.RMCProduct.PlantUnitConversion);
                                                    }
                                                    // Values are logged against the job id with a label
                                                    // holding the slot index and the reported code.
                                                    LoggedDataHelper.LogValue(LogTableType.RMCJobItemItemResult, job.Id.ToString(), string.Format("Water {0} {1}", ad, productCode), "", ti.QtyRecorded.ToString(), dc, true);
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                            // Local time is stamped along with a fixed modifier name.
                            job.LastModified = DateTime.Now;
                            job.LastModifiedBy = "AppService Batch Results";

                            // A single SubmitChanges saves the load time, quantities and
                            // modification stamp together.
                            dc.SubmitChanges();
                            return job.Id;
                        }
                        #endregion
                        // Reached when no job matches the ticket number; nothing is saved and null
                        // is returned.
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks only that a TCP connection can be opened; it never throws, because every
        /// exception becomes a message string.
        /// </summary>
        public static string TestServer(CallProperties run, ZalroniaDataContext dc)
        {
            try
            {
                var client = new TcpClient(run.Plant.Server, run.Plant.Port);
                if (client.Connected)
                {
                    client.Close();
                    return String.Format("Connected to {0} on port {1}", run.Plant.Server, run.Plant.Port);
                }
                return String.Format("Not Connected to {0} on port {1}", run.Plant.Server, run.Plant.Port);

            }
            catch (Exception ex)
            {
                return string.Format("Failed to connect to {0} on port {1}, error {2}", run.Plant.Server, run.Plant.Port, ex.Message);
            }
        }

        /// <summary>
        /// Maps a message's first four characters, compared without case, to a MessageType;
        /// unrecognised prefixes give Other.
        /// </summary>
        public MessageType GetMessageType(string text)
        {
            var type = MessageType.Other;
            var typeAsString = "";
            try
            {
                // Text shorter than four characters throws here and is logged as Other; null text
                // is not caught.
                typeAsString = text.Substring(0, 4);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                LogHelper.LogErrorTo4Net("GetMessageTypeFailed: " + ex.Message);
                return MessageType.Other;
            }
            switch (typeAsString.ToUpper())
            {
                case "T002":
                    type = MessageType.TicketBlock;
                    break;

                case "T006":
                    type = MessageType.DeleteTicket;
                    break;

                case "T011":
                    type = MessageType.DeleteJob;
                    break;

                case "T012":
                    type = MessageType.EditJob;
                    break;

                case "T013":
                    type = MessageType.RequestExtendedResults;
                    break;

                case "T014":
                    type = MessageType.ReceiveResults;
                    break;

                case "T015":
                    type = MessageType.ResultsPurgedByAccount;
                    break;

                case "T017":
                    type = MessageType.TransactionAcknowledged;
                    break;

                case "T019":
                    type = MessageType.CheckStatus;
                    break;

                case "T020":
                    type = MessageType.AreYouAlive;
                    break;

                case "T021":
                    type = MessageType.TransactionError;
                    break;

                case "W001":
                    type = MessageType.WakeUpReceived;
                    break;

                case "W017":
                    type = MessageType.WakeUpAcknowledged;
                    break;

                case "W021":
                    type = MessageType.WakeUpError;
                    break;
            }
            return type;
        }

        /// <summary>
        /// Scans from the end, so the index is that of the last occurrence, or -1 when the
        /// character is absent.
        /// </summary>
        public static int FindChar(ControlCharType CharToFind, string s)
        {
            var result = -1;
            for (var i = s.Length - 1; i >= 0; i--)
            {
                if (s[i] == (char)CharToFind)
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Makes frames readable in logs: each character below 32 is written as its ControlCharType
        /// name in angle brackets, and values without a member appear as their number.
        /// </summary>
        public static string DisplayControlChars(string StringToConvert)
        {
            var retVal = "";

            // Null and empty input both give an empty string.
            if (String.IsNullOrEmpty(StringToConvert))
            {
                return ("");
            }

            foreach (var c in StringToConvert)
            {
                if ((byte)c < 32)
                    retVal += "<" + ((ControlCharType)c) + ">";
                else
                    retVal += c;
            }
            return retVal;
        }
    }
}
