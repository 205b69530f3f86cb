using log4net;
using Newtonsoft.Json;
using System;
using Zalronia.Core;
using Zalronia.Core.Modules.Weighbridge;
using Zalronia.DataBase;
using Zalronia.DataBase.Shared;
using FenbeNia.Messaging;
using System.Linq;

using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using Zalronia.DataBase.Shared.Models;
using FenbeNia.Models;
using Zalronia.Wms.Core;
using Zalronia.Core.Nominal;

namespace FenbeNia
{
    public partial class WeighbridgeHelper
    {
        #region Compiled queries

        /// <summary>
        /// Counts outstanding material loads for one account at one yard. A job counts when it has
        /// a receive ticket but neither a sale nor a purchase ticket, and it is not a draft, not
        /// deleted, and its material is not a containment material. Every query in this region
        /// drops containment materials, drafts and deleted jobs in the same way.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, long, string, int> GetMaterialJobCount = System.Data.Linq.CompiledQuery.Compile(
            (ZalroniaDataContext dc, long accountId, string yardId) =>
                dc.WeighBridgeJobs
                    .Where(wb => wb.IsMaterialJob)
                    .Where(wb => wb.AccountId == accountId)
                    .Where(wb => wb.YardId == yardId)
                    .Where(wb => wb.IsDraft == false)
                    .Where(wb => wb.IsDeleted == false)
                    .Where(wb => wb.ReceiveTicketNo != null)
                    .Where(wb => wb.WeighBridgeJobMaterialType.Material.IsContainment == false)
                    .Where(wb => wb.SaleTicketNo == null && wb.PurchaseTicketNo == null)
                    .Count());

        /// <summary>
        /// Tonnes for the same outstanding set that GetMaterialJobCount counts. The Where clauses
        /// must stay identical, or the count and the tonnage will describe different jobs. Summing
        /// NetMass over no rows gives null, not 0.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, long, string, decimal?> GetMaterialJobTonnesSum = System.Data.Linq.CompiledQuery.Compile(
            (ZalroniaDataContext dc, long accountId, string yardId) =>
                dc.WeighBridgeJobs
                    .Where(wb => wb.IsMaterialJob)
                    .Where(wb => wb.AccountId == accountId)
                    .Where(wb => wb.YardId == yardId)
                    .Where(wb => wb.IsDraft == false)
                    .Where(wb => wb.IsDeleted == false)
                    .Where(wb => wb.ReceiveTicketNo != null)
                    .Where(wb => wb.WeighBridgeJobMaterialType.Material.IsContainment == false)
                    .Where(wb => wb.SaleTicketNo == null && wb.PurchaseTicketNo == null)
                    .Sum(wb => wb.NetMass));

        /// <summary>
        /// The count has one entry per weighbridge job that passes the filters. Projecting to the
        /// first GOODSOUT operation job does not change the count, but that projection is still
        /// part of the translated SQL, so it must stay translatable. The day, month and year checks
        /// use DateTime.Now inside the compiled expression. LINQ to SQL turns that into the
        /// database's current date, so "today" follows the server clock, not the caller's.
        /// Comparing the parts separately matches any time of day on the current calendar date.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, long, string, int> GetMaterialLoadsOrderedToday = System.Data.Linq.CompiledQuery.Compile(
            (ZalroniaDataContext dc, long accountId, string yardId) =>
                dc.WeighBridgeJobs
                      .Where(wb => wb.IsDraft == false)
                      .Where(wb => wb.IsMaterialJob)
                      .Where(wb => wb.IsDeleted == false)
                      .Where(wb => wb.AccountId == accountId)
                      .Where(wb => wb.YardId == yardId)
                      .Where(wb => wb.WeighBridgeJobMaterialType.Material.IsContainment == false)
                      .Where(wb => wb.LatestSchedule != null)
                      .Where(wb => wb.LatestSchedule.DateTime.Day == DateTime.Now.Day)
                      .Where(wb => wb.LatestSchedule.DateTime.Month == DateTime.Now.Month)
                      .Where(wb => wb.LatestSchedule.DateTime.Year == DateTime.Now.Year)
                      .Select(wb => wb.Jobs1.First(j => j.JobType == OperationJobType.GOODSOUT))
                      .Count());

        /// <summary>
        /// Tonnes for the jobs counted by GetMaterialLoadsOrderedToday, with one extra filter: the
        /// first GOODSOUT operation job must also have a LatestSchedule. So this total can cover
        /// fewer jobs than the matching load count. Sum returns null, not zero, when no rows match,
        /// which is why the result is decimal?; callers must coalesce before adding or displaying
        /// it.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, long, string, decimal?> GetMaterialTonnesOrderedToday = System.Data.Linq.CompiledQuery.Compile(
                (ZalroniaDataContext dc, long accountId, string yardId) =>
                    dc.WeighBridgeJobs
                          .Where(wb => wb.IsDraft == false)
                          .Where(wb => wb.IsMaterialJob)
                          .Where(wb => wb.IsDeleted == false)
                          .Where(wb => wb.AccountId == accountId)
                          .Where(wb => wb.YardId == yardId)
                          .Where(wb => wb.WeighBridgeJobMaterialType.Material.IsContainment == false)
                          .Where(wb => wb.LatestSchedule != null)
                          .Where(wb => wb.LatestSchedule.DateTime.Day == DateTime.Now.Day)
                          .Where(wb => wb.LatestSchedule.DateTime.Month == DateTime.Now.Month)
                          .Where(wb => wb.LatestSchedule.DateTime.Year == DateTime.Now.Year)
                          .Where(wb => wb.Jobs1.First(j => j.JobType == OperationJobType.GOODSOUT).LatestSchedule != null)
                          .Select(wb => wb.NetMass)
                          .Sum());

        /// <summary>
        /// Completed today means received today: the job has a receive ticket and its
        /// ReceiveDateTime falls on the server's current date. The null check on ReceiveDateTime
        /// comes before the reads of .Value. Unlike the outstanding queries, this one does not look
        /// at sale or purchase tickets, so a job received today counts even if it is already
        /// ticketed.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, long, string, int> GetMaterialLoadsCompleteToday = System.Data.Linq.CompiledQuery.Compile(
            (ZalroniaDataContext dc, long accountId, string yardId) =>
                dc.WeighBridgeJobs
                    .Where(wb => wb.IsDraft == false)
                    .Where(wb => wb.IsDeleted == false)
                    .Where(wb => wb.IsMaterialJob)
                    .Where(wb => wb.AccountId == accountId)
                    .Where(wb => wb.YardId == yardId)
                    .Where(wb => wb.WeighBridgeJobMaterialType.Material.IsContainment == false)
                    .Where(wb => wb.ReceiveTicketNo != null)
                    .Where(wb => wb.ReceiveDateTime != null)
                    .Where(wb => wb.ReceiveDateTime.Value.Day == DateTime.Now.Day)
                    .Where(wb => wb.ReceiveDateTime.Value.Month == DateTime.Now.Month)
                    .Where(wb => wb.ReceiveDateTime.Value.Year == DateTime.Now.Year)
                    .Count());

        /// <summary>
        /// Tonnage for the same received-today set as GetMaterialLoadsCompleteToday. The result is
        /// null when nothing matched.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, long, string, decimal?> GetMaterialTonnesCompleteToday = System.Data.Linq.CompiledQuery.Compile(
            (ZalroniaDataContext dc, long accountId, string yardId) =>
                dc.WeighBridgeJobs
                    .Where(wb => wb.IsDraft == false)
                    .Where(wb => wb.IsDeleted == false)
                    .Where(wb => wb.IsMaterialJob)
                    .Where(wb => wb.AccountId == accountId)
                    .Where(wb => wb.YardId == yardId)
                    .Where(wb => wb.WeighBridgeJobMaterialType.Material.IsContainment == false)
                    .Where(wb => wb.ReceiveTicketNo != null)
                    .Where(wb => wb.ReceiveDateTime != null)
                    .Where(wb => wb.ReceiveDateTime.Value.Day == DateTime.Now.Day)
                    .Where(wb => wb.ReceiveDateTime.Value.Month == DateTime.Now.Month)
                    .Where(wb => wb.ReceiveDateTime.Value.Year == DateTime.Now.Year)
                    .Select(wb => wb.NetMass)
                    .Sum());

        /// <summary>
        /// Item-level version of the ordered-today load count. It filters by the material type id
        /// instead of the yard, so it covers every yard for the account. Here the Contains check
        /// guarantees that each job has a GOODSOUT operation job before First picks one.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, long, long, int> GetMaterialLoadsOrderedTodayWithItemId = System.Data.Linq.CompiledQuery.Compile(
                (ZalroniaDataContext dc, long accountId, long itemId) =>
                    dc.WeighBridgeJobs
                          .Where(wb => wb.IsDraft == false)
                          .Where(wb => wb.IsMaterialJob)
                          .Where(wb => wb.AccountId == accountId)
                          .Where(wb => wb.IsDeleted == false)
                          .Where(wb => wb.WeighBridgeJobMaterialType.MaterialTypeId == itemId)
                          .Where(wb => wb.WeighBridgeJobMaterialType.Material.IsContainment == false)
                          .Where(wb => wb.Jobs1.Select(j => j.JobType).Contains(OperationJobType.GOODSOUT))
                          .Where(wb => wb.LatestSchedule != null)
                          .Where(wb => wb.LatestSchedule.DateTime.Day == DateTime.Now.Day)
                          .Where(wb => wb.LatestSchedule.DateTime.Month == DateTime.Now.Month)
                          .Where(wb => wb.LatestSchedule.DateTime.Year == DateTime.Now.Year)
                          .Select(wb => wb.Jobs1.First(j => j.JobType == OperationJobType.GOODSOUT))
                          .Count());

        /// <summary>
        /// Item-level tonnes ordered today. Like the yard version, it also needs the first GOODSOUT
        /// operation job to have a LatestSchedule, so it can cover fewer jobs than the matching
        /// load count. The result is null when no rows match.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, long, long, decimal?> GetMaterialTonnesOrderedTodayWithItemId = System.Data.Linq.CompiledQuery.Compile(
                (ZalroniaDataContext dc, long accountId, long itemId) =>
                    dc.WeighBridgeJobs
                          .Where(wb => wb.IsDraft == false)
                          .Where(wb => wb.IsMaterialJob)
                          .Where(wb => wb.AccountId == accountId)
                          .Where(wb => wb.IsDeleted == false)
                          .Where(wb => wb.WeighBridgeJobMaterialType.MaterialTypeId == itemId)
                          .Where(wb => wb.WeighBridgeJobMaterialType.Material.IsContainment == false)
                          .Where(wb => wb.Jobs1.Select(j => j.JobType).Contains(OperationJobType.GOODSOUT))
                          .Where(wb => wb.LatestSchedule != null)
                          .Where(wb => wb.LatestSchedule.DateTime.Day == DateTime.Now.Day)
                          .Where(wb => wb.LatestSchedule.DateTime.Month == DateTime.Now.Month)
                          .Where(wb => wb.LatestSchedule.DateTime.Year == DateTime.Now.Year)
                          .Where(wb => wb.Jobs1.First(j => j.JobType == OperationJobType.GOODSOUT).LatestSchedule != null)
                          .Select(wb => wb.NetMass)
                          .Sum());

        /// <summary>
        /// Item-level count of loads received today, across all yards for the account.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, long, long, int> GetMaterialLoadsCompleteTodayWithItemId = System.Data.Linq.CompiledQuery.Compile(
            (ZalroniaDataContext dc, long accountId, long itemId) =>
                dc.WeighBridgeJobs
                    .Where(wb => wb.IsDraft == false)
                    .Where(wb => wb.IsDeleted == false)
                    .Where(wb => wb.IsMaterialJob)
                    .Where(wb => wb.AccountId == accountId)
                    .Where(wb => wb.WeighBridgeJobMaterialType.MaterialTypeId == itemId)
                    .Where(wb => wb.WeighBridgeJobMaterialType.Material.IsContainment == false)
                    .Where(wb => wb.ReceiveTicketNo != null)
                    .Where(wb => wb.ReceiveDateTime != null)
                    .Where(wb => wb.ReceiveDateTime.Value.Day == DateTime.Now.Day)
                    .Where(wb => wb.ReceiveDateTime.Value.Month == DateTime.Now.Month)
                    .Where(wb => wb.ReceiveDateTime.Value.Year == DateTime.Now.Year)
                    .Count());

        /// <summary>
        /// Item-level tonnes received today, across all yards. The result is null when nothing
        /// matched.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, long, long, decimal?> GetMaterialTonnesCompleteTodayWithItemId = System.Data.Linq.CompiledQuery.Compile(
            (ZalroniaDataContext dc, long accountId, long itemId) =>
                dc.WeighBridgeJobs
                    .Where(wb => wb.IsDraft == false)
                    .Where(wb => wb.IsDeleted == false)
                    .Where(wb => wb.IsMaterialJob)
                    .Where(wb => wb.AccountId == accountId)
                    .Where(wb => wb.WeighBridgeJobMaterialType.MaterialTypeId == itemId)
                    .Where(wb => wb.WeighBridgeJobMaterialType.Material.IsContainment == false)
                    .Where(wb => wb.ReceiveTicketNo != null)
                    .Where(wb => wb.ReceiveDateTime != null)
                    .Where(wb => wb.ReceiveDateTime.Value.Day == DateTime.Now.Day)
                    .Where(wb => wb.ReceiveDateTime.Value.Month == DateTime.Now.Month)
                    .Where(wb => wb.ReceiveDateTime.Value.Year == DateTime.Now.Year)
                    .Select(wb => wb.NetMass)
                    .Sum());

        /// <summary>
        /// Item-level outstanding load count, using the same ticket rule as GetMaterialJobCount
        /// (receive ticket present, no sale or purchase ticket) but across all yards.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, long, long, int> GetMaterialJobCountWithItemId = System.Data.Linq.CompiledQuery.Compile(
            (ZalroniaDataContext dc, long accountId, long itemId) =>
                dc.WeighBridgeJobs
                    .Where(wb => wb.IsMaterialJob)
                    .Where(wb => wb.AccountId == accountId)
                    .Where(wb => wb.IsDraft == false)
                    .Where(wb => wb.WeighBridgeJobMaterialType.Material.IsContainment == false)
                    .Where(wb => wb.WeighBridgeJobMaterialType.MaterialTypeId == itemId)
                    .Where(wb => wb.IsDeleted == false)
                    .Where(wb => wb.ReceiveTicketNo != null)
                    .Where(wb => wb.SaleTicketNo == null && wb.PurchaseTicketNo == null)
                    .Count());

        /// <summary>
        /// Tonnes for the GetMaterialJobCountWithItemId set. Keep the filters in step with that
        /// query. The result is null when no rows match.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, long, long, decimal?> GetMaterialJobTonnesSumWithItemId = System.Data.Linq.CompiledQuery.Compile(
            (ZalroniaDataContext dc, long accountId, long itemId) =>
                dc.WeighBridgeJobs
                    .Where(wb => wb.IsMaterialJob)
                    .Where(wb => wb.AccountId == accountId)
                    .Where(wb => wb.IsDeleted == false)
                    .Where(wb => wb.IsDraft == false)
                    .Where(wb => wb.WeighBridgeJobMaterialType.Material.IsContainment == false)
                    .Where(wb => wb.WeighBridgeJobMaterialType.MaterialTypeId == itemId)
                    .Where(wb => wb.ReceiveTicketNo != null)
                    .Where(wb => wb.SaleTicketNo == null && wb.PurchaseTicketNo == null)
                    .Sum(wb => wb.NetMass));

        #endregion

        /// <summary>
        /// Shortest entry point for creating or updating a weighing job. It takes no consignment
        /// note number, ticket override, signature names or job type. Those are filled in when it
        /// forwards the call.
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
            // Forwards with overrideTicketNo set to null, both signature names set to empty
            // strings, and the job type fixed to InboundJob.
            return CreateUpdateJob(weighBridgeJobId, jobId, type, status, onSite, offSite, overrideDate, reg, driver, haulier, outlet,
                accountNo, addCode, addName, add1, add2, add3, add4, county, postcode, zone, area, carrierReg,
                haulerRef, contactName, contactTel, contactEmail, signOperator, signDriver, customerOrderRef, ttbc, pcv,
                notes, notesPrivate, batchTicketNo, paymentOutType, overrideDateTime, templateId, isNonFerrous, ref1, ref2,
                ref3, ref4, ref5, wasteInConfirmedItems, null, sicCodeId, user, "", "", WeighbridgeJobType.InboundJob, direction, MaybeSendingALoadingList, dc);
        }
        /// <summary>
        /// Like the first overload, but it also accepts a consignment note number and the driver
        /// and operator signature names.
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
            // The consignment note number goes straight after area and before carrierReg. The call
            // passes dozens of strings by position, so moving one still compiles but quietly
            // stores values in the wrong fields. This overload supplies a null ticket override and
            // the InboundJob type.
            return CreateUpdateJob(weighBridgeJobId, jobId, type, status, onSite, offSite, overrideDate, reg, driver, haulier, outlet,
                accountNo, addCode, addName, add1, add2, add3, add4, county, postcode, zone, area, consignmentNoteNumber, carrierReg,
                haulerRef, contactName, contactTel, contactEmail, signOperator, signDriver, customerOrderRef, ttbc, pcv,
                notes, notesPrivate, batchTicketNo, paymentOutType, overrideDateTime, templateId, isNonFerrous, ref1, ref2,
                ref3, ref4, ref5, wasteInConfirmedItems, null, sicCodeId, user, driverSignatureName, operatorSignatureName,
                WeighbridgeJobType.InboundJob, direction, MaybeSendingALoadingList, dc);
        }
        /// <summary>
        /// Like the first overload, but it also accepts overrideTicketNo.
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
            // Forwards the ticket override unchanged, with empty signature names and the
            // InboundJob type.
            return CreateUpdateJob(weighBridgeJobId, jobId, type, status, onSite, offSite, overrideDate, reg, driver, haulier, outlet,
                    accountNo, addCode, addName, add1, add2, add3, add4, county, postcode, zone, area, carrierReg,
                    haulerRef, contactName, contactTel, contactEmail, signOperator, signDriver, customerOrderRef, ttbc, pcv,
                    notes, notesPrivate, batchTicketNo, paymentOutType, overrideDateTime, templateId, isNonFerrous, ref1, ref2,
                    ref3, ref4, ref5, wasteInConfirmedItems, overrideTicketNo, sicCodeId, user, "", "", WeighbridgeJobType.InboundJob, direction, MaybeSendingALoadingList, dc);
        }
        /// <summary>
        /// The only overload here that lets the caller choose the WeighbridgeJobType. It does not
        /// take a consignment note number.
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
            // Passes an empty string for the consignment note number, in the slot after area.
            // Every other argument is forwarded in the same order, so the same positional care
            // applies.
            return CreateUpdateJob(weighBridgeJobId, jobId, type, status, onSite, offSite, overrideDate, reg, driver, haulier, outlet,
                                   accountNo, addCode, addName, add1, add2, add3, add4, county, postcode, zone, area, "",
                                   carrierReg, haulerRef, contactName, contactTel, contactEmail, signOperator, signDriver, customerOrderRef, ttbc, pcv,
                                   notes, notesPrivate, batchTicketNo, paymentOutType, overrideDateTime, templateId, isNonFerrous, ref1, ref2,
                                   ref3, ref4, ref5, wasteInConfirmedItems, overrideTicketNo, sicCodeId, user, driverSignatureName, operatorSignatureName,
                                   jobType, direction, MaybeSendingALoadingList, dc);
        }
    }
}
