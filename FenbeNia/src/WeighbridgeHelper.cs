/*
 * Collapses a family of CreateUpdateJob overloads onto one widest form by filling in defaults for
 * whatever each caller leaves out. The shortest overloads forward to the form that takes an
 * override ticket number, signature names and a WeighbridgeJobType. That form in turn forwards,
 * with an empty consignment note number, to the form that takes every field. No method here reads
 * or changes state of its own: every argument, including the ZalroniaDataContext, passes straight
 * through, and the nullable long from the widest form is returned unchanged.
 */
using log4net;
using Newtonsoft.Json;
using System;
using Zalronia.Core;
using Zalronia.Core.Modules.Weighbridge;
using Zalronia.DataBase;
using FenbeNia.Messaging;
using System.Linq;

using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using FenbeNia.Models;

namespace FenbeNia
{
    public partial class WeighbridgeHelper
    {
        /// <summary>
        /// Shortest form, taking no consignment note number, override ticket number, signature
        /// names or job type. A caller that needs to set any of those must use a wider overload,
        /// since this path fixes them to defaults. All parameters are passed on by position and
        /// many neighbouring ones are strings, so a reordering in any signature must be matched in
        /// every forwarding call, or values land in the wrong fields without a compile error.
        /// </summary>
        public static long? CreateUpdateJob(
            long? weighBridgeJobId,
            long? jobId,
            OperationJobType type,
            JobStatusType status,
            string onSite,
            string offSite,
            string overrideDate,
            string reg,
            string driver,
            string haulier,
            string outlet,
            string accountNo,
            string addCode,
            string addName,
            string add1,
            string add2,
            string add3,
            string add4,
            string county,
            string postcode,
            string zone,
            string area,
            string carrierReg,
            string haulerRef,
            string contactName,
            string contactTel,
            string contactEmail,
            byte[] signOperator,
            byte[] signDriver,
            string customerOrderRef,
            bool ttbc,
            bool pcv,
            string notes,
            string notesPrivate,
            string batchTicketNo,
            string paymentOutType,
            DateTime? overrideDateTime,
            long? templateId,
            bool isNonFerrous,
            string ref1,
            string ref2,
            string ref3,
            string ref4,
            string ref5,
            string wasteInConfirmedItems,
            int? sicCodeId,
            string user,
            Direction direction,
            Messaging.LoadingListSendCommandData MaybeSendingALoadingList,
            ZalroniaDataContext dc)
        {
            // Forwards to the overload that takes overrideTicketNo and jobType, passing null for
            // the ticket number, empty strings for both signature names and
            // WeighbridgeJobType.General. For example, a call with sicCodeId 7 reaches that
            // overload with sicCodeId 7, overrideTicketNo null and jobType General. The next step
            // then adds an empty consignment note number before it reaches the widest form.
            return CreateUpdateJob(weighBridgeJobId, jobId, type, status, onSite, offSite, overrideDate, reg, driver, haulier, outlet,
                accountNo, addCode, addName, add1, add2, add3, add4, county, postcode, zone, area, carrierReg,
                haulerRef, contactName, contactTel, contactEmail, signOperator, signDriver, customerOrderRef, ttbc, pcv,
                notes, notesPrivate, batchTicketNo, paymentOutType, overrideDateTime, templateId, isNonFerrous, ref1, ref2,
                ref3, ref4, ref5, wasteInConfirmedItems, null, sicCodeId, user, "", "", WeighbridgeJobType.General, direction, MaybeSendingALoadingList, dc);
        }
        /// <summary>
        /// Adds a consignment note number, placed between area and carrierReg, plus the driver and
        /// operator signature names. It still takes no override ticket number or job type, so those
        /// come from the defaults supplied in its forwarding call.
        /// </summary>
        public static long? CreateUpdateJob(
            long? weighBridgeJobId,
            long? jobId,
            OperationJobType type,
            JobStatusType status,
            string onSite,
            string offSite,
            string overrideDate,
            string reg,
            string driver,
            string haulier,
            string outlet,
            string accountNo,
            string addCode,
            string addName,
            string add1,
            string add2,
            string add3,
            string add4,
            string county,
            string postcode,
            string zone,
            string area,
            string consignmentNoteNumber,
            string carrierReg,
            string haulerRef,
            string contactName,
            string contactTel,
            string contactEmail,
            byte[] signOperator,
            byte[] signDriver,
            string customerOrderRef,
            bool ttbc,
            bool pcv,
            string notes,
            string notesPrivate,
            string batchTicketNo,
            string paymentOutType,
            DateTime? overrideDateTime,
            long? templateId,
            bool isNonFerrous,
            string ref1,
            string ref2,
            string ref3,
            string ref4,
            string ref5,
            string wasteInConfirmedItems,
            int? sicCodeId,
            string user,
            string driverSignatureName,
            string operatorSignatureName,
            Direction direction,
            Messaging.LoadingListSendCommandData MaybeSendingALoadingList,
            ZalroniaDataContext dc)
        {
            // Goes straight to the widest overload rather than through the overload that takes
            // jobType. That overload always supplies an empty consignment note number and would
            // drop the value given here. The ticket number is passed as null and the job type as
            // General, matching the defaults the shorter paths use.
            return CreateUpdateJob(weighBridgeJobId, jobId, type, status, onSite, offSite, overrideDate, reg, driver, haulier, outlet,
                accountNo, addCode, addName, add1, add2, add3, add4, county, postcode, zone, area, consignmentNoteNumber, carrierReg,
                haulerRef, contactName, contactTel, contactEmail, signOperator, signDriver, customerOrderRef, ttbc, pcv,
                notes, notesPrivate, batchTicketNo, paymentOutType, overrideDateTime, templateId, isNonFerrous, ref1, ref2,
                ref3, ref4, ref5, wasteInConfirmedItems, null, sicCodeId, user, driverSignatureName, operatorSignatureName,
                WeighbridgeJobType.General, direction, MaybeSendingALoadingList, dc);
        }
        /// <summary>
        /// Same fields as the shortest form plus overrideTicketNo, which sits between
        /// wasteInConfirmedItems and sicCodeId. This lets a caller set the ticket number while
        /// keeping the default signature names and job type.
        /// </summary>
        public static long? CreateUpdateJob(
            long? weighBridgeJobId,
            long? jobId,
            OperationJobType type,
            JobStatusType status,
            string onSite,
            string offSite,
            string overrideDate,
            string reg,
            string driver,
            string haulier,
            string outlet,
            string accountNo,
            string addCode,
            string addName,
            string add1,
            string add2,
            string add3,
            string add4,
            string county,
            string postcode,
            string zone,
            string area,
            string carrierReg,
            string haulerRef,
            string contactName,
            string contactTel,
            string contactEmail,
            byte[] signOperator,
            byte[] signDriver,
            string customerOrderRef,
            bool ttbc,
            bool pcv,
            string notes,
            string notesPrivate,
            string batchTicketNo,
            string paymentOutType,
            DateTime? overrideDateTime,
            long? templateId,
            bool isNonFerrous,
            string ref1,
            string ref2,
            string ref3,
            string ref4,
            string ref5,
            string wasteInConfirmedItems,
            long? overrideTicketNo,
            int? sicCodeId,
            string user,
            Direction direction,
            Messaging.LoadingListSendCommandData MaybeSendingALoadingList,
            ZalroniaDataContext dc)
        {
            // Passes the caller's overrideTicketNo on unchanged. Only the signature names, as
            // empty strings, and the job type, as General, are filled in here before reaching the
            // overload that takes jobType.
            return CreateUpdateJob(weighBridgeJobId, jobId, type, status, onSite, offSite, overrideDate, reg, driver, haulier, outlet,
                    accountNo, addCode, addName, add1, add2, add3, add4, county, postcode, zone, area, carrierReg,
                    haulerRef, contactName, contactTel, contactEmail, signOperator, signDriver, customerOrderRef, ttbc, pcv,
                    notes, notesPrivate, batchTicketNo, paymentOutType, overrideDateTime, templateId, isNonFerrous, ref1, ref2,
                    ref3, ref4, ref5, wasteInConfirmedItems, overrideTicketNo, sicCodeId, user, "", "", WeighbridgeJobType.General, direction, MaybeSendingALoadingList, dc);
        }
        /// <summary>
        /// Widest form that still leaves out the consignment note number. Both the shortest
        /// overload and the one adding overrideTicketNo route through it, so their defaults for
        /// ticket number, signature names and job type all meet here before the last step.
        /// </summary>
        public static long? CreateUpdateJob(
            long? weighBridgeJobId,
            long? jobId,
            OperationJobType type,
            JobStatusType status,
            string onSite,
            string offSite,
            string overrideDate,
            string reg,
            string driver,
            string haulier,
            string outlet,
            string accountNo,
            string addCode,
            string addName,
            string add1,
            string add2,
            string add3,
            string add4,
            string county,
            string postcode,
            string zone,
            string area,
            string carrierReg,
            string haulerRef,
            string contactName,
            string contactTel,
            string contactEmail,
            byte[] signOperator,
            byte[] signDriver,
            string customerOrderRef,
            bool ttbc,
            bool pcv,
            string notes,
            string notesPrivate,
            string batchTicketNo,
            string paymentOutType,
            DateTime? overrideDateTime,
            long? templateId,
            bool isNonFerrous,
            string ref1,
            string ref2,
            string ref3,
            string ref4,
            string ref5,
            string wasteInConfirmedItems,
            long? overrideTicketNo,
            int? sicCodeId,
            string user,
            string driverSignatureName,
            string operatorSignatureName,
            WeighbridgeJobType jobType,
            Direction direction,
            Messaging.LoadingListSendCommandData MaybeSendingALoadingList,
            ZalroniaDataContext dc)
        {
            // Inserts an empty string as the consignment note number right after area. Every job
            // reaching the widest form along this path therefore has no consignment note, and only
            // the overload that takes consignmentNoteNumber can supply one. All other arguments,
            // including the loading list data and the data context, keep their order and pass
            // through unchanged.
            return CreateUpdateJob(weighBridgeJobId, jobId, type, status, onSite, offSite, overrideDate, reg, driver, haulier, outlet,
                                   accountNo, addCode, addName, add1, add2, add3, add4, county, postcode, zone, area, "",
                                   carrierReg, haulerRef, contactName, contactTel, contactEmail, signOperator, signDriver, customerOrderRef, ttbc, pcv,
                                   notes, notesPrivate, batchTicketNo, paymentOutType, overrideDateTime, templateId, isNonFerrous, ref1, ref2,
                                   ref3, ref4, ref5, wasteInConfirmedItems, overrideTicketNo, sicCodeId, user, driverSignatureName, operatorSignatureName,
                                   jobType, direction, MaybeSendingALoadingList, dc);
        }
    }
}
