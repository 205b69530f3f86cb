/*
 * Takes one inbound queue message, wraps its body to get the sending device's identifier and text,
 * registers that device, then picks a body type and handler by the message label and hands the
 * deserialised object on with the contexts it was given. For the skip, material and concrete job
 * labels that call a validation helper, the helper gets the same wrapper that is later returned,
 * and the handler runs only if the wrapper's Proceed flag is still true afterwards. The caller can
 * therefore read from the returned object whether such a message was acted on. Timing goes through
 * one stopwatch for the whole call plus separate stopwatches for four labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welrobex.Messaging.Common;
using Zalronia.DataBase;
using Zalronia.Core;
using FenbeNia.Messaging;
using MessageHelper = FenbeNia.Messaging.MessageHelper;
using FenbeNia.Messaging.DeviceFleet.FleetEye;
using FenbeNia.Messaging.Shared;

namespace Zalronia.MobileMessageServer.MessageProcessing
{
    /// <summary>
    /// No access modifier is given, so the class is internal to its assembly; ProcessMessage is its
    /// one method, called once per message with that message's own contexts.
    /// </summary>
    class MessageProcessor
    {
        /// <summary>
        /// Acting user name passed to the handlers that take one, so changes they record are made
        /// under this fixed name, not the device's operator.
        /// </summary>
        public static string User = "Zalronia";

        /// <summary>
        /// Routes one inbound device message to its handler by its queue label and returns the
        /// wrapper built from its body. The returned object carries the device identifier, the
        /// message text and the Proceed flag, which job validation may have cleared. Any exception
        /// from deserialising or from a handler leaves this method, so the final stopwatch stop and
        /// the return are skipped.
        /// </summary>
        public static InboundProcessedMessageOut ProcessMessage(IMessage message, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcStore,ZalroniaMessageContext mc, string ZalroniaInboundQueueName)
        {
            // The overall stopwatch is keyed by message id and label and given the main data
            // context, and it starts before the body is wrapped, so its time covers wrapping,
            // device registration, deserialising and the handler.
            FenbeNia.LogStopWatch SW = new FenbeNia.LogStopWatch(WelteBexLogHelper.Log, "ProcessMessage", "return InboundProcessedMessageOut ", DateTime.Now, message.Id, message.Label, "", dc);
            // The wrapper gets only the raw body, so its DeviceIdentifier and MessageString, which
            // every later step reads, come from that body and not from queue properties.
            InboundProcessedMessageOut processedMessage = new InboundProcessedMessageOut(message.Body);
            // Proceed starts true so that message types with no validation step always go ahead,
            // and the caller sees true for them on return, including unsupported labels.
            processedMessage.Proceed = true;
            // This checkpoint lets the log show how long wrapping the body took before
            // registration and dispatch begin.
            SW.CheckPoint("new InboundProcessedMessageOut(message.Body)");

            // The line is logged before registration, so a message with no device identifier still
            // produces it, with an empty or null identifier.
            WelteBexLogHelper.Log.InfoFormat("Processing '{0}' message from {1}.", message.Label, processedMessage.DeviceIdentifier);

            // The device is registered before the switch, so a device that sends any label, even
            // one that is not supported, is still recorded. A message without an identifier skips
            // this step and is still dispatched.
            if (!string.IsNullOrEmpty(processedMessage.DeviceIdentifier))
            {
                // Registration runs on the main data context before any handler, so by the time a
                // handler looks the device up by its identifier, the registration call for it has
                // already been made.
                bool IsNewDevice = MobileDeviceHelper.AddDevice(processedMessage.DeviceIdentifier, dc);
            }
            
            // The whole message text is written at debug level before it is deserialised, so a
            // body that then fails to parse or cast is still in the debug log for inspection.
            WelteBexLogHelper.Log.Debug(processedMessage.MessageString);
            // The label alone picks both the type the body is deserialised into and the handler. A
            // label whose body holds a different type makes the cast throw, so a new message type
            // needs its label, type and handler added together.
            switch (message.Label)
            {
                // Vehicle check results are passed to their own processor with no device
                // validation beyond the registration above.
                case "FleetEye_VehicleCheckCompleted":
                    // The fully qualified helper here and the MessageHelper used by the other
                    // cases are the same class, through the using alias at the top of the file.
                    FleetEye_VehicleCheckCompleted fleetEyeVehicleCheckCompleted =
                        (FleetEye_VehicleCheckCompleted)FenbeNia.Messaging.MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FleetEye_VehicleCheckCompleted));
                    // Only the main and message contexts go to this handler; the store context is
                    // not passed.
                    FleetEyeMessageProcessor.FleetEye_VehicleCheckCompleted(fleetEyeVehicleCheckCompleted, dc, mc);
                    break;

                // Photo save and delete pass "mobile" as the source name and use the store context
                // as well as the main one.
                case "Zalronia_Mobile_SavePhoto":
                    // The type given to typeof and the type in the cast must match, or the cast
                    // throws and the save handler is never reached.
                    Zalronia_Mobile_SavePhoto saveVehiclePhoto =
                        (Zalronia_Mobile_SavePhoto)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(Zalronia_Mobile_SavePhoto));
                    // Both data contexts are passed, so the handler can write to the store
                    // database as well as the main one, and the source name is the same literal
                    // for every message with this label.
                    PhotoMessageProcessor.Zalronia_Mobile_SavePhoto(saveVehiclePhoto, "mobile", dc, dcStore);
                    break;

                case "Zalronia_Mobile_DeletePhoto":
                    // Deletion takes the same arguments in the same order as saving, so the two
                    // photo labels differ only in body type and handler method.
                    Zalronia_Mobile_DeletePhoto del =
                        (Zalronia_Mobile_DeletePhoto)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(Zalronia_Mobile_DeletePhoto));
                    PhotoMessageProcessor.Zalronia_Mobile_DeletePhoto(del,"mobile", dc, dcStore);
                    break;

                case "Zalronia_Mobile_ErrorReport":
                    // Error reports get the same literal source name as the photo labels, but no
                    // store context and no message context.
                    Zalronia_Mobile_ErrorReport errorReport =
                        (Zalronia_Mobile_ErrorReport)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(Zalronia_Mobile_ErrorReport));
                    ErrorReportMessageProcessor.Zalronia_Mobile_ErrorReport(errorReport, "mobile", dc);
                    break;
                
                /////////////// Zalronia Site
                
                case "Zalronia_ZalroniaSite_DeviceInitRequest":
                    // The ZalroniaSite message namespace has no using directive at the top, so its
                    // body types are named in full in these site cases.
                    FenbeNia.Messaging.ZalroniaSite.Zalronia_ZalroniaSite_DeviceInitRequest siteDevInit =
                        (FenbeNia.Messaging.ZalroniaSite.Zalronia_ZalroniaSite_DeviceInitRequest)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaSite.Zalronia_ZalroniaSite_DeviceInitRequest));
                    // The literal false passed last is the same value the ZalroniaLive device init
                    // case passes to its own handler.
                    ZalroniaSite.ZalroniaSiteMessageProcessor.Zalronia_ZalroniaSite_DeviceInitRequest(siteDevInit, dc, mc, false);
                    break;
                
                case "Zalronia_ZalroniaSite_MaterialTicket":
                    FenbeNia.Messaging.ZalroniaSite.Zalronia_ZalroniaSite_MaterialTicket matTicket =
                        (FenbeNia.Messaging.ZalroniaSite.Zalronia_ZalroniaSite_MaterialTicket)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaSite.Zalronia_ZalroniaSite_MaterialTicket));
                    // Site material tickets do not go through the job validation used by the
                    // material job labels further down, so every one that deserialises reaches its
                    // handler.
                    ZalroniaSite.ZalroniaSiteMessageProcessor.Zalronia_ZalroniaSite_MaterialTicket(matTicket, dc, mc);
                    break;
                
                case "Zalronia_Mobile_MobileSiteTicket":
                    FenbeNia.Messaging.ZalroniaSite.Zalronia_Mobile_MobileSiteTicket zalroniaSiteMobileTicket =
                        (FenbeNia.Messaging.ZalroniaSite.Zalronia_Mobile_MobileSiteTicket)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaSite.Zalronia_Mobile_MobileSiteTicket));
                    // This label's handler is in a different processor class from the two site
                    // labels above, although its body type shares their namespace.
                    ZalroniaSite.Zalronia_Mobile_ZalroniaSiteTicketMessageProcessor.Zalronia_Mobile_MobileSiteTicket(zalroniaSiteMobileTicket, dc, mc);
                    break;

                case "Zalronia_ZalroniaLive_Mobile_DeviceInitRequest":
                    FenbeNia.Messaging.ZalroniaLive.Zalronia_ZalroniaLive_Mobile_DeviceInitRequest wgLiveMobileDeviceInit =
                        (FenbeNia.Messaging.ZalroniaLive.Zalronia_ZalroniaLive_Mobile_DeviceInitRequest)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.Zalronia_ZalroniaLive_Mobile_DeviceInitRequest));
                    // As with the site device init, false is passed last, and the store context is
                    // not given to this handler.
                    DeviceInitRequestMessageProcessor.Zalronia_ZalroniaLive_Mobile_DeviceInitRequest(wgLiveMobileDeviceInit, dc, mc, false);
                    break;
                
                case "Zalronia_ZalroniaLive_Mobile_Login":
                    FenbeNia.Messaging.ZalroniaLive.Zalronia_ZalroniaLive_Mobile_Login zalroniaLiveMobileLogin =
                        (FenbeNia.Messaging.ZalroniaLive.Zalronia_ZalroniaLive_Mobile_Login)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.Zalronia_ZalroniaLive_Mobile_Login));
                    // Login gets only the main and message contexts; the shared User name is not
                    // passed here.
                    ZalroniaLive.LoginMessageProcessor.Zalronia_ZalroniaLive_Mobile_Login(zalroniaLiveMobileLogin, dc, mc);
                    break;
                
                
                case "Zalronia_Mobile_WasteAnalysisComplete":
                    // This body type is in the general FenbeNia.Messaging namespace, not the skips
                    // one, so it is a different type from the skip waste analysis body further
                    // down, and sending one label's body under the other label makes the cast
                    // throw.
                    FenbeNia.Messaging.Zalronia_Mobile_WasteAnalysisComplete wMWasteAnalysisComplete =
                        (FenbeNia.Messaging.Zalronia_Mobile_WasteAnalysisComplete)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.Zalronia_Mobile_WasteAnalysisComplete));
                    // This handler is the only one that receives the device identifier directly
                    // from the processed message.
                    ZalroniaLive.ZalroniaMobileWasteAnalysisCompleteProcessor.ZalroniaMobileWasteAnalysisComplete(wMWasteAnalysisComplete, processedMessage.DeviceIdentifier, dc, mc);
                    break;
                
                case "Zalronia_ZalroniaLiveSkip_Mobile_RequestTickets":
                    FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_RequestTickets wgLiveSkipMobileRequestTickets =
                        (FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_RequestTickets)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_RequestTickets));
                    // Skip ticket requests are not checked against a job, unlike the six skip
                    // labels below that call IsThisSkipJobInboundMessageValid before their
                    // handlers.
                    ZalroniaLive.Skips.RequestTicketsMessageProcessor.Zalronia_ZalroniaLiveSkip_Mobile_RequestTickets(wgLiveSkipMobileRequestTickets, dc, mc);
                    break;
                // Each validated case follows the same steps: deserialise, pass the raw message,
                // body, logger, contexts and the wrapper to the validator, then branch on Proceed;
                // a new validated label needs all of these steps.
                case "Zalronia_ZalroniaLiveSkip_Mobile_SaveStatusData":
                    // This message type has its own stopwatch, stopped with "Processed Okay" or
                    // "rejected" so the log shows which way each one went.
                    FenbeNia.LogStopWatch swSS = new FenbeNia.LogStopWatch(WelteBexLogHelper.Log, "ProcessMessage_Zalronia_ZalroniaLiveSkip_Mobile_SaveStatusData", "", DateTime.Now, message.Id, processedMessage.DeviceIdentifier, "", dc);
                    // This stopwatch starts before deserialising, so its time covers parsing,
                    // validation and, when the message is accepted, the handler.
                    FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_SaveStatusData wgLiveSkipMobileSaveStatusData =
                        (FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_SaveStatusData)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_SaveStatusData));
                    
                    // test ticket info is valid before proceeding with changing status
                    InboundMessageValidationHelper.IsThisSkipJobInboundMessageValid(message, wgLiveSkipMobileSaveStatusData, WelteBexLogHelper.Log, dc, mc, processedMessage);
                    // Proceed was set true at construction, so only the validation call above can
                    // clear it; the status change runs only when the ticket in the message passed
                    // that check.
                    if (processedMessage.Proceed == true)
                    {
                        // The handler gets the fixed User name and both data contexts as well as
                        // the message context; the stopwatch is stopped only after this call
                        // returns, so a throw here leaves it unstopped.
                        ZalroniaLive.Skips.SaveStatusDataMessageProcessor.Zalronia_ZalroniaLiveSkip_Mobile_SaveStatusData(wgLiveSkipMobileSaveStatusData, User, dc, dcStore, mc);
                        swSS.Stop("Processed Okay");
                    }
                    else
                    {
                        // On rejection no handler runs, and the returned wrapper keeps the Proceed
                        // value that failed the check so the caller can see the message was not
                        // applied.
                        swSS.Stop("rejected");
                    }
                    
                    
                    break;
                // Skip ticket cancellation follows the validated steps without its own stopwatch,
                // so nothing in this case logs a rejection; the returned wrapper is the only sign
                // of it here.
                case "Zalronia_ZalroniaLiveSkip_Mobile_CancelTicket":
                    FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_CancelTicket wgLiveSkipMobileCancelTicket =
                        (FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_CancelTicket)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_CancelTicket));
                    // test ticket info is valid before proceeding with changing status
                    
                    InboundMessageValidationHelper.IsThisSkipJobInboundMessageValid(message, wgLiveSkipMobileCancelTicket, WelteBexLogHelper.Log, dc, mc, processedMessage);
                    if (processedMessage.Proceed == true)
                    {
                        // The cancel handler receives User but not the store context, unlike the
                        // skip status and completion handlers.
                        ZalroniaLive.Skips.CancelTicketMessageProcessor.Zalronia_ZalroniaLiveSkip_Mobile_CancelTicket(wgLiveSkipMobileCancelTicket, User, dc, mc);
                    }
                    break;

                case "Zalronia_ZalroniaLiveSkip_Mobile_CompleteTicket":
                    FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_CompleteTicket wgLiveSkipMobileCompleteTicket =
                        (FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_CompleteTicket)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_CompleteTicket));
                    // test ticket info is valid before proceeding with changing status
                    
                    InboundMessageValidationHelper.IsThisSkipJobInboundMessageValid(message, wgLiveSkipMobileCompleteTicket, WelteBexLogHelper.Log, dc, mc, processedMessage);
                    if (processedMessage.Proceed == true)
                    {
                        // Completion receives the store context as well as User, like the skip
                        // status save.
                        ZalroniaLive.Skips.CompleteTicketMessageProcessor.Zalronia_ZalroniaLiveSkip_Mobile_CompleteTicket(wgLiveSkipMobileCompleteTicket, User, dc, dcStore, mc);
                    }
                    break;
                
                case "Zalronia_ZalroniaLiveSkip_Mobile_WasteAnalysisComplete":
                    // The skips namespace type here is distinct from the general waste analysis
                    // type above, and this one is what the validator receives as the job message
                    // to check.
                    FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_WasteAnalysisComplete wgLiveSkipMobileWasteAnalysisComplete =
                        (FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_WasteAnalysisComplete)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_WasteAnalysisComplete));
                    // test ticket info is valid before proceeding with changing status
                    InboundMessageValidationHelper.IsThisSkipJobInboundMessageValid(message, wgLiveSkipMobileWasteAnalysisComplete, WelteBexLogHelper.Log, dc, mc, processedMessage);
                    
                    if (processedMessage.Proceed == true)
                    {
                    // Unlike the other five validated skip handlers, this one is not given User,
                    // and it gets no store context either.
                    ZalroniaLive.Skips.WasteAnalysisCompleteMessageProcessor.Zalronia_ZalroniaLiveSkip_Mobile_WasteAnalysisComplete(wgLiveSkipMobileWasteAnalysisComplete, dc, mc);
                    }
                    break;
                // Changing the disposal outlet is checked the same way as a status change, so an
                // outlet change for a ticket the validator rejects is dropped here.
                case "Zalronia_ZalroniaLiveSkip_Mobile_ChangeDisposalOutlet":
                    FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_ChangeDisposalOutlet wgLiveSkipMobileChangeDisposalOutlet =
                        (FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_ChangeDisposalOutlet)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_ChangeDisposalOutlet));
                    // test ticket info is valid before proceeding with changing status
                    
                    InboundMessageValidationHelper.IsThisSkipJobInboundMessageValid(message, wgLiveSkipMobileChangeDisposalOutlet, WelteBexLogHelper.Log, dc, mc, processedMessage);
                    if (processedMessage.Proceed == true)
                    {

                        // User and the main and message contexts are passed; there is no store
                        // context.
                        ZalroniaLive.Skips.ChangeDisposalOutletMessageProcessor.Zalronia_ZalroniaLiveSkip_Mobile_ChangeDisposalOutlet(wgLiveSkipMobileChangeDisposalOutlet, User, dc, mc);
                    }
                    break;
                // The skip disposal completion label is separate from the trade one further down;
                // the two bodies come from different namespaces and go to different handler
                // classes.
                case "Zalronia_ZalroniaLiveSkip_Mobile_DisposalComplete":
                    FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_DisposalComplete wgLiveSkipMobileDisposalComplete =
                        (FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_DisposalComplete)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.Skips.Zalronia_ZalroniaLiveSkip_Mobile_DisposalComplete));
                    // test ticket info is valid before proceeding with changing status
                    
                    InboundMessageValidationHelper.IsThisSkipJobInboundMessageValid(message, wgLiveSkipMobileDisposalComplete, WelteBexLogHelper.Log, dc, mc, processedMessage);
                    if (processedMessage.Proceed == true)
                    {

                        ZalroniaLive.Skips.DisposalCompleteMessageProcessor.Zalronia_ZalroniaLiveSkip_Mobile_DisposalComplete(wgLiveSkipMobileDisposalComplete, User, dc, mc);
                    }
                    break;

                        ///  Trade WAste  - 
                case "Zalronia_ZalroniaLiveTrade_Mobile_RequestRound":
                    // Trade waste messages are not validated here; every one that deserialises
                    // goes straight to its handler.
                    FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_RequestRound wgLiveTradeMobileRequestRound =
                        (FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_RequestRound)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_RequestRound));
                    
                                // The handler gets only the main and message contexts; the wrapper
                                // is not passed to it, so Proceed stays true on return whatever
                                // the handler does.
                                ZalroniaLive.Trade.RequestRoundMessageProcessor.Zalronia_ZalroniaLiveTrade_Mobile_RequestRound(wgLiveTradeMobileRequestRound, dc, mc);
                    
                    break;
                
                // The job completion stopwatch is keyed by message id and device identifier and
                // stopped with empty text once the handler returns.
                case "Zalronia_ZalroniaLiveTrade_Mobile_JobComplete":
                    // Only job completion among the trade waste messages is timed separately here.
                    FenbeNia.LogStopWatch swTPM = new FenbeNia.LogStopWatch(WelteBexLogHelper.Log, "ProcessMessage_Trade_Mobile_JobComplete", "", DateTime.Now, message.Id, processedMessage.DeviceIdentifier, "", dc);
                    FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_JobComplete wgLiveTradeMobileJobComplete =
                        (FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_JobComplete)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_JobComplete));
                    
                    // The handler gets User and both data contexts; no validator runs first, so
                    // every completion that deserialises reaches it.
                    ZalroniaLive.Trade.JobCompleteMessageProcessor.Zalronia_ZalroniaLiveTrade_Mobile_JobComplete(wgLiveTradeMobileJobComplete, User, dc, dcStore, mc);
                    swTPM.Stop("");
                    break;

                // Job cancellation reaches its handler without a validator, unlike skip ticket
                // cancellation above.
                case "Zalronia_ZalroniaLiveTrade_Mobile_JobCancelled":
                    FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_JobCancelled wgLiveTradeMobileJobCancelled =
                        (FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_JobCancelled)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_JobCancelled));

                    // User and both data contexts go to this handler, the same arguments job
                    // completion gets.
                    ZalroniaLive.Trade.JobCancelledMessageProcessor.Zalronia_ZalroniaLiveTrade_Mobile_JobCancelled(wgLiveTradeMobileJobCancelled, User, dc, dcStore, mc);
                    break;

                // Trade disposal completion differs from the skip label of the same kind in two
                // ways: there is no validation, and its body type comes from the TradeWaste
                // namespace.
                case "Zalronia_ZalroniaLiveTrade_Mobile_DisposalComplete":
                    FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_DisposalComplete wgLiveTradeMobileDisposalComplete =
                        (FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_DisposalComplete)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_DisposalComplete));
                    
                    ZalroniaLive.Trade.DisposalCompleteMessageProcessor.Zalronia_ZalroniaLiveTrade_Mobile_DisposalComplete(wgLiveTradeMobileDisposalComplete, User, dc, mc);
                    break;
                
                case "Zalronia_ZalroniaLiveTrade_Mobile_LiftRecorded":
                    FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_LiftRecorded wgLiveTradeMobileLiftRecorded =
                        (FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_LiftRecorded)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_LiftRecorded));
                    
                                // The lift recorded, allocated and deallocated handlers all take
                                // the same four arguments: body, User, main context and message
                                // context.
                                ZalroniaLive.Trade.LiftRecordedMessageProcessor.Zalronia_ZalroniaLiveTrade_Mobile_LiftRecorded(wgLiveTradeMobileLiftRecorded, User, dc, mc);
                    
                    break;
                
                case "Zalronia_ZalroniaLiveTrade_Mobile_LiftAllocated":
                    FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_LiftAllocated wgLiveTradeMobileLiftAllocated =
                        (FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_LiftAllocated)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_LiftAllocated));

                    ZalroniaLive.Trade.LiftAllocatedMessageProcessor.Zalronia_ZalroniaLiveTrade_Mobile_LiftAllocated(wgLiveTradeMobileLiftAllocated, User, dc, mc);
                    break;

                case "Zalronia_ZalroniaLiveTrade_Mobile_LiftDeallocated":
                    FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_LiftDeallocated wgLiveTradeMobileLiftDeallocated =
                        (FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_LiftDeallocated)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_LiftDeallocated));

                    ZalroniaLive.Trade.LiftDeallocatedMessageProcessor.Zalronia_ZalroniaLiveTrade_Mobile_LiftDeallocated(wgLiveTradeMobileLiftDeallocated, User, dc, mc);
                    break;
                
                ///  Material Jobs  - 
                    
                case "Zalronia_ZalroniaLiveMaterialJob_Mobile_RequestTickets":
                    FenbeNia.Messaging.ZalroniaLive.MaterialJobs.Zalronia_ZalroniaLiveMaterialJob_Mobile_RequestTickets wgLiveMaterialJobMobileRequestTickets =
                        (FenbeNia.Messaging.ZalroniaLive.MaterialJobs.Zalronia_ZalroniaLiveMaterialJob_Mobile_RequestTickets)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.MaterialJobs.Zalronia_ZalroniaLiveMaterialJob_Mobile_RequestTickets));

                    // Material ticket requests, like skip ones, are not validated, but unlike skip
                    // ones they also receive the store context.
                    ZalroniaLive.MaterialJobs.MaterialJobRequestTicketsMessageProcessor.Zalronia_ZalroniaLiveMaterialJob_Mobile_RequestTickets(wgLiveMaterialJobMobileRequestTickets, dc, dcStore, mc);

                    break;

                // The four validated material labels all use IsThisMaterialJobInboundMessageValid
                // rather than the skip validator.
                case "Zalronia_ZalroniaLiveMaterialJob_Mobile_SaveStatusData":
                    // This stopwatch is started before deserialising and keyed by message id and
                    // device identifier, like the skip status stopwatch.
                    FenbeNia.LogStopWatch swSSMV = new FenbeNia.LogStopWatch(WelteBexLogHelper.Log, "ProcessMessage_MaterialJob_Mobile_SaveStatusData", "", DateTime.Now, message.Id, processedMessage.DeviceIdentifier, "", dc);
                    FenbeNia.Messaging.ZalroniaLive.MaterialJobs.Zalronia_ZalroniaLiveMaterialJob_Mobile_SaveStatusData wgLiveMaterialJobMobileSaveStatusData =
                        (FenbeNia.Messaging.ZalroniaLive.MaterialJobs.Zalronia_ZalroniaLiveMaterialJob_Mobile_SaveStatusData)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.MaterialJobs.Zalronia_ZalroniaLiveMaterialJob_Mobile_SaveStatusData));


                    // test ticket info is valid before proceeding with changing status
                    InboundMessageValidationHelper.IsThisMaterialJobInboundMessageValid(message, wgLiveMaterialJobMobileSaveStatusData, WelteBexLogHelper.Log, dc, mc, processedMessage);

                    // A checkpoint is logged only on the valid path, so the log splits validation
                    // time from processing time for accepted messages.
                    if (processedMessage.Proceed == true)
                    {
                        swSSMV.CheckPoint("Was Valid");
                        // Unlike the skip status handler, this one gets no User; it does get both
                        // data contexts and the message context.
                        ZalroniaLive.MaterialJobs.MaterialJobSaveStatusDataMessageProcessor.Zalronia_ZalroniaLiveMaterialJob_Mobile_SaveStatusData(wgLiveMaterialJobMobileSaveStatusData, dc, dcStore, mc);
                        swSSMV.Stop("Processed Okay");
                    }
                    else
                    {
                        // A rejected material status save ends its stopwatch with Rejected in
                        // capitals, where the skip case uses lower case, so log searches must
                        // match each spelling.
                        swSSMV.Stop("Rejected");
                    }
                    
                    break;

                // Material ticket cancellation has no stopwatch; the validator and Proceed alone
                // decide whether the handler runs.
                case "Zalronia_ZalroniaLiveMaterialJob_Mobile_CancelTicket":
                    FenbeNia.Messaging.ZalroniaLive.MaterialJobs.Zalronia_ZalroniaLiveMaterialJob_Mobile_CancelTicket wgLiveMaterialJobMobileCancelTicket =
                        (FenbeNia.Messaging.ZalroniaLive.MaterialJobs.Zalronia_ZalroniaLiveMaterialJob_Mobile_CancelTicket)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.MaterialJobs.Zalronia_ZalroniaLiveMaterialJob_Mobile_CancelTicket));
                    // test ticket info is valid before proceeding with changing status

                    InboundMessageValidationHelper.IsThisMaterialJobInboundMessageValid(message, wgLiveMaterialJobMobileCancelTicket, WelteBexLogHelper.Log, dc, mc, processedMessage);

                    if (processedMessage.Proceed == true)
                    {
                    // The handler receives User with the main and message contexts, the same
                    // arguments skip ticket cancellation passes.
                    ZalroniaLive.MaterialJobs.MaterialJobCancelTicketMessageProcessor.Zalronia_ZalroniaLiveMaterialJob_Mobile_CancelTicket(wgLiveMaterialJobMobileCancelTicket, User, dc, mc);
                    }
                    
                
                    break;

                case "Zalronia_ZalroniaLiveMaterialJob_Mobile_Loaded":
                    // Loading is validated with the material job validator before its handler
                    // runs.
                    FenbeNia.Messaging.ZalroniaLive.MaterialJobs.Zalronia_ZalroniaLiveMaterialJob_Mobile_Loaded wgLiveMaterialJobMobileLoaded =
                        (FenbeNia.Messaging.ZalroniaLive.MaterialJobs.Zalronia_ZalroniaLiveMaterialJob_Mobile_Loaded)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.MaterialJobs.Zalronia_ZalroniaLiveMaterialJob_Mobile_Loaded));
                    // test ticket info is valid before proceeding with changing status

                    InboundMessageValidationHelper.IsThisMaterialJobInboundMessageValid(message, wgLiveMaterialJobMobileLoaded, WelteBexLogHelper.Log, dc, mc, processedMessage);

                    if (processedMessage.Proceed == true)
                    {
                        // The handler gets both data contexts and the message context but no User.
                        ZalroniaLive.MaterialJobs.MaterialJobLoadedMessageProcessor.Zalronia_ZalroniaLiveMaterialJob_Mobile_Loaded(wgLiveMaterialJobMobileLoaded, dc, dcStore, mc);

                    }
                    break;
                
                case "Zalronia_ZalroniaLiveMaterialJob_Mobile_Unloaded":
                    // This stopwatch starts before deserialising, so its first stop on the
                    // accepted path covers parsing plus validation.
                    FenbeNia.LogStopWatch swMaterialUl = new FenbeNia.LogStopWatch(WelteBexLogHelper.Log, "ProcessMessage_Trade_Mobile_JobComplete", "", DateTime.Now, message.Id, processedMessage.DeviceIdentifier, "", dc);
                    FenbeNia.Messaging.ZalroniaLive.MaterialJobs.Zalronia_ZalroniaLiveMaterialJob_Mobile_Unloaded wgLiveMaterialJobMobileUnloaded =
                        (FenbeNia.Messaging.ZalroniaLive.MaterialJobs.Zalronia_ZalroniaLiveMaterialJob_Mobile_Unloaded)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.MaterialJobs.Zalronia_ZalroniaLiveMaterialJob_Mobile_Unloaded));
                    // Unlike the other material job cases there is no comment here, but the same
                    // rule holds: the unload is processed only if validation leaves Proceed true.
                    InboundMessageValidationHelper.IsThisMaterialJobInboundMessageValid(message, wgLiveMaterialJobMobileUnloaded, WelteBexLogHelper.Log, dc, mc, processedMessage);

                    if (processedMessage.Proceed == true)
                    {
                        // On the accepted path Stop is called twice: here at the end of
                        // validation, then again after the handler with Processed Okay.
                        swMaterialUl.Stop("Validation Passed");
                        ZalroniaLive.MaterialJobs.MaterialJobUnloadedMessageProcessor.Zalronia_ZalroniaLiveMaterialJob_Mobile_Unloaded(wgLiveMaterialJobMobileUnloaded, dc, dcStore, mc);
                        swMaterialUl.Stop("Processed Okay");
                    }
                    else
                    {
                        // Rejected unloads stop with Validation Failed, a different text from the
                        // Rejected and rejected used by the material and skip status cases.
                        swMaterialUl.Stop("Validation Failed");
                    }
                    break;
                
                // Concrete ticket requests are not validated and get the store context, like
                // material ticket requests.
                case "Zalronia_ZalroniaLiveConcrete_Mobile_RequestTickets":
                    FenbeNia.Messaging.ZalroniaLive.Concrete.Zalronia_ZalroniaLiveConcrete_Mobile_RequestTickets wgLiveConcreteMobileRequestTickets =
                        (FenbeNia.Messaging.ZalroniaLive.Concrete.Zalronia_ZalroniaLiveConcrete_Mobile_RequestTickets)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.Concrete.Zalronia_ZalroniaLiveConcrete_Mobile_RequestTickets));

                    // The handler method's name says ConcreteJob where the label says Concrete, so
                    // a search for the label alone will not find this method.
                    ZalroniaLive.Concrete.ConcreteJobRequestTicketsMessageProcessor.Zalronia_ZalroniaLiveConcreteJob_Mobile_RequestTickets(wgLiveConcreteMobileRequestTickets, dc, dcStore, mc);
                    break;
                // Two of the three concrete labels, this one and CompleteJob, go through
                // IsThisConcreteJobInboundMessageValid before their handlers.
                case "Zalronia_ZalroniaLiveConcrete_Mobile_SaveStatusData":
                    FenbeNia.Messaging.ZalroniaLive.Concrete.Zalronia_ZalroniaLiveConcrete_Mobile_SaveStatusData wgLiveConcreteMobileSaveStatusData =
                        (FenbeNia.Messaging.ZalroniaLive.Concrete.Zalronia_ZalroniaLiveConcrete_Mobile_SaveStatusData)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.Concrete.Zalronia_ZalroniaLiveConcrete_Mobile_SaveStatusData));
                    
                    // test ticket info is valid before proceeding with changing status
                    InboundMessageValidationHelper.IsThisConcreteJobInboundMessageValid(message, wgLiveConcreteMobileSaveStatusData, WelteBexLogHelper.Log, dc, mc, processedMessage);
                    if (processedMessage.Proceed == true)
                    {

                        // A SaveStatusData label is handled by a method named StatusChange, which
                        // receives User and both data contexts.
                        ZalroniaLive.Concrete.ConcreteJobStatusChangeMessageProcessor.Zalronia_ZalroniaLiveConcreteJob_Mobile_StatusChange(wgLiveConcreteMobileSaveStatusData, User, dc, dcStore, mc);
                    }
                    break;

                        // Concrete completion is validated the same way and, if accepted, handled
                        // with User and both data contexts.
                        case "Zalronia_ZalroniaLiveConcrete_Mobile_CompleteJob":
                            FenbeNia.Messaging.ZalroniaLive.Concrete.Zalronia_ZalroniaLiveConcrete_Mobile_CompleteJob wgLiveConcreteMobileCompleteJob =
                                (FenbeNia.Messaging.ZalroniaLive.Concrete.Zalronia_ZalroniaLiveConcrete_Mobile_CompleteJob)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.Concrete.Zalronia_ZalroniaLiveConcrete_Mobile_CompleteJob));
                            // test ticket info is valid before proceeding with changing status
                            InboundMessageValidationHelper.IsThisConcreteJobInboundMessageValid(message, wgLiveConcreteMobileCompleteJob, WelteBexLogHelper.Log, dc, mc, processedMessage);
                            if (processedMessage.Proceed == true)
                            {

                                ZalroniaLive.Concrete.ConcreteJobCompleteMessageProcessor.Zalronia_ZalroniaLiveConcreteJob_Mobile_CompleteJob(wgLiveConcreteMobileCompleteJob, User, dc, dcStore, mc);
                            }
                            break;

                        // The raw queue message is passed along with the typed command, so the
                        // handler can use the message's own properties as well as its body.
                        case "Zalronia_Mobile_Command":
                            FenbeNia.Messaging.Shared.Zalronia_Mobile_Command zalroniaMobileCommand =
                                (FenbeNia.Messaging.Shared.Zalronia_Mobile_Command)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.Shared.Zalronia_Mobile_Command));
                            // This command is the only message here whose handler gets the raw
                            // message, both data contexts and the message context together.
                            Shared.MobileCommandMessageProcessor.Zalronia_Mobile_Command(message, zalroniaMobileCommand, dc, dcStore, mc);
                            break;
                        
                        // This trade label sits after the concrete cases, but case order has no
                        // effect: C# requires each case constant to be distinct and matches the
                        // label exactly and case-sensitively.
                        case "Zalronia_ZalroniaLiveTrade_Mobile_CollectionsReceived":
                            FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_CollectionsReceived collectionReceived =
                                (FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_CollectionsReceived)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_CollectionsReceived));
                            // The handler gets User and both data contexts, with no validation
                            // step before it.
                            ZalroniaLive.Trade.CollectionReceivedMessageProcessor.Zalronia_ZalroniaLiveTrade_Mobile_CollectionsReceived(collectionReceived, User, dc, dcStore, mc);
                            
                            break;

                        case "Zalronia_ZalroniaLiveTrade_Mobile_RoundFinished":
                            FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_RoundFinished roundFinished =
                                (FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_RoundFinished)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.TradeWaste.Zalronia_ZalroniaLiveTrade_Mobile_RoundFinished));
                            // Round completion gets only User and the main data context; like the
                            // photo and error report handlers, it has no message context.
                            ZalroniaLive.Trade.RoundFinishedMessageProcessor.Zalronia_ZalroniaLiveTrade_Mobile_RoundFinished(roundFinished, User, dc);
                            break;
                

                
                /////////////// Message Queue Builder
                case "MQBM_Server_Notification":
                    // Queue builder notification types come from Welrobex.Messaging.Common, which
                    // is imported at the top, yet they are named in full here.
                    Welrobex.Messaging.Common.MQBM_Server_Notification mqbmServerNotification =
                        (Welrobex.Messaging.Common.MQBM_Server_Notification)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(Welrobex.Messaging.Common.MQBM_Server_Notification));
                    // The server notification handler is reached through Shared while the client
                    // one is called unqualified; both get the raw message, body, main context and
                    // message context.
                    Shared.MQBM_Server_NotificationProcessor.MQBM_Server_Notification(message, mqbmServerNotification, dc, mc);
                    break;
                
                case "MQBM_Client_Notification":
                    Welrobex.Messaging.Common.MQBM_Client_Notification mqbmClientNotification =
                        (Welrobex.Messaging.Common.MQBM_Client_Notification)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(Welrobex.Messaging.Common.MQBM_Client_Notification));
                    MQBM_Client_NotificationProcessor.MQBM_Client_Notification(message, mqbmClientNotification, dc, mc);
                    break;


                ///////////// Banksman
                case "Zalronia_Banksman_Mobile_StockTransfer":
                    FenbeNia.Messaging.Zalronia_Banksman_Mobile_StockTransfer banksmanStockTransfer =
                        (FenbeNia.Messaging.Zalronia_Banksman_Mobile_StockTransfer)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.Zalronia_Banksman_Mobile_StockTransfer));
                    // Stock transfer uses a body type from the general FenbeNia.Messaging
                    // namespace, while the other Banksman labels below use the Banksman or
                    // ZalroniaLive.Banksman namespaces.
                    ZalroniaLive.BanksmanStockTransferProcessor.Zalronia_Banksman_Mobile_StockTransfer(message, banksmanStockTransfer, dc, mc);
                    break;

                case "Zalronia_RemoteNoticesAcknowledgement":
                    FenbeNia.Messaging.ZalroniaLive.Zalronia_RemoteNoticesAcknowledgement zalroniaRemoteNoticeAcknowledgement =
                        (FenbeNia.Messaging.ZalroniaLive.Zalronia_RemoteNoticesAcknowledgement)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.Zalronia_RemoteNoticesAcknowledgement));
                    // The label reads RemoteNoticesAcknowledgement while the handler method is
                    // Zalronia_RemoteNotices_Acknowledgement, with an extra underscore.
                    ZalroniaLive.RemoteNoticeAcknowledgementProcessor.Zalronia_RemoteNotices_Acknowledgement(message, zalroniaRemoteNoticeAcknowledgement, dc, mc);
                    break;
                
                
                ///////////// Zalronia Live
                case "Zalronia_ZalroniaLive_Mobile_Logout":
                    FenbeNia.Messaging.Zalronia_ZalroniaLive_Mobile_Logout zalroniaLiveMobileLogout =
                        (FenbeNia.Messaging.Zalronia_ZalroniaLive_Mobile_Logout)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.Zalronia_ZalroniaLive_Mobile_Logout));
                    // Logout takes its body type straight from FenbeNia.Messaging, not from the
                    // ZalroniaLive namespace that login uses, so the two are tied together only by
                    // their labels.
                    Zalronia_ZalroniaLive_Mobile_LogoutProcessor.Zalronia_ZalroniaLive_Mobile_Logout(message, zalroniaLiveMobileLogout, dc, mc);
                    break;
                
                ///////////// Banksman
                case "Zalronia_Banksman_Mobile_Logon":
                    FenbeNia.Messaging.Banksman.Zalronia_Banksman_Mobile_Logon banksmanLogon =
                        (FenbeNia.Messaging.Banksman.Zalronia_Banksman_Mobile_Logon)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.Banksman.Zalronia_Banksman_Mobile_Logon));
                    // Logon also gets the raw message, as does every handler from the queue
                    // builder cases down to the end of the switch.
                    Zalronia_Banksman_Mobile_LogonProcessor.Zalronia_Banksman_Mobile_Logon(message, banksmanLogon, dc, mc);
                    break;
                
                case "Zalronia_Banksman_Mobile_RequestTickets":
                    FenbeNia.Messaging.ZalroniaLive.Banksman.Zalronia_Banksman_Mobile_RequestTickets banksmanRequestTickets =
                        (FenbeNia.Messaging.ZalroniaLive.Banksman.Zalronia_Banksman_Mobile_RequestTickets)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.Banksman.Zalronia_Banksman_Mobile_RequestTickets));
                    // Banksman ticket requests are not validated, unlike the skip, material and
                    // concrete job labels, so each one that deserialises reaches this handler.
                    Zalronia_Banksman_Mobile_RequestTicketsProcessor.Zalronia_Banksman_Mobile_RequestTickets(message, banksmanRequestTickets, dc, mc);
                    break;

                case "Zalronia_Banksman_Mobile_LoadingTicketComplete":
                    FenbeNia.Messaging.ZalroniaLive.Banksman.Zalronia_Banksman_Mobile_LoadingTicketComplete banksmanLoadingTicketComplete =
                        (FenbeNia.Messaging.ZalroniaLive.Banksman.Zalronia_Banksman_Mobile_LoadingTicketComplete)MessageHelper.DeserialiseMessage(processedMessage.MessageString, typeof(FenbeNia.Messaging.ZalroniaLive.Banksman.Zalronia_Banksman_Mobile_LoadingTicketComplete));
                    // This label is the only one handled through a factory-style call that builds
                    // its processor before processing.
                    Zalronia_Banksman_Mobile_LoadingTicketCompleteProcessor.CreateProcessorAndProcessMessage(message, banksmanLoadingTicketComplete, dc, mc);
                    break;

                // Unknown labels are only logged; no exception is raised and Proceed stays true,
                // so the caller treats them as processed.
                default:
                    // Only the label is logged for an unknown type; the body was already written
                    // at debug level above, so the full message can be found there when debug
                    // logging is on.
                    WelteBexLogHelper.Log.WarnFormat("Unsupported message type: {0}", message.Label);
                    break;
            }
            // The overall stopwatch is stopped only on normal completion, so its log entry is
            // missing for messages whose handling threw.
            SW.Stop("");
            // The returned wrapper is the same instance given to any validator, so its Proceed
            // reflects that check; for every other label it still holds the true set at the start.
            return processedMessage;
        }
    }

}
