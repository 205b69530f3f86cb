/*
 * Finds open, template-based rounds in a date range and tops them up with bins that are scheduled
 * for them but not yet on them. GetUpdateRoundsVM supplies the default filter. GetData returns one
 * sorted, paged screen plus a total count. GetAllRoundIds returns every matching id from the same
 * filter. UpdateRound is then called once per round id and reports through a GenericResponse
 * rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia.Modules.Trade;
using FenbeNia.Messaging;

namespace FenbeNia.Modules.Trade.Rounds
{
    public class UpdateRoundsHelper
    {
        /// <summary>
        /// The default filter covers today through seven days ahead, sorted by date ascending, so a
        /// first load shows the coming week's rounds.
        /// </summary>
        public static UpdateRoundsVM GetUpdateRoundsVM()
        {
            UpdateRoundsVM vm = new UpdateRoundsVM();

            vm.FromDate = DateTime.Now.ToShortDateString();
            vm.ToDate = DateTime.Now.AddDays(7).ToShortDateString();
            vm.SortBy = "date";
            vm.SortDirection = "asc";

            return vm;
        }

        /// <summary>
        /// Every query here goes through this filter, so only rounds that are not completed and
        /// have a RoundTemplateId are ever listed or updated.
        /// </summary>
        static IQueryable<Round> GetRounds(RoundHelper.GetRoundsParams param, ZalroniaDataContext dc)
        {
            return RoundHelper.GetRounds(param, dc).Where(a => a.Completed == false && a.RoundTemplateId != null);
        }

        public static UpdateRoundsDataVM GetData(UpdateRoundsVM model, List<int> selectedRoundIds, int currentPage, int itemsPerPage, ZalroniaDataContext dc)
        {
            UpdateRoundsDataVM data = new UpdateRoundsDataVM();

            var param = new RoundHelper.GetRoundsParams
            {
                FromDate = model.FromDate.ToNullDateTime(),
                ToDate = model.ToDate.ToNullDateTime(),
                RoundIds = selectedRoundIds,
                VehicleId = VehicleHelper.GetVehicleIdFromCode(model.VehicleRegistration, dc),
                FreeText = model.FreeText,
            };

            var tempData = GetRounds(param, dc);

            // The count is taken before paging so that it holds the total number of matches, not
            // the size of one page.
            data.Count = tempData.Count();

            // Only "date" is handled; any other SortBy value leaves the query unsorted, and then
            // the paged rows are not in a set order.
            switch (model.SortBy)
            {
                case "date":
                    if (model.SortDirection == "asc")
                        tempData = tempData.OrderBy(a => a.Date).ThenBy(a => a.Description);
                    else
                        tempData = tempData.OrderByDescending(a => a.Date).ThenBy(a => a.Description);
                    break;
            }

            // Pages are zero-based: page 2 with 20 per page skips 40 rows and takes the next 20.
            // An itemsPerPage of zero or less returns every match.
            if (itemsPerPage > 0)
                tempData = tempData.Skip(currentPage * itemsPerPage).Take(itemsPerPage);

            data.Data = tempData.Select(a => new UpdateRoundsDataItemVM {
                    Id = a.Id,
                    Date = a.Date,
                    Description = a.Description,
                    VehicleRegistration = a.Vehicle != null ? a.Vehicle.Registration : ""
            }).ToArray();

            return data;

        }

        /// <summary>
        /// Builds the same filter as GetData but without RoundIds and paging, so it yields the ids
        /// of every match, for example to select all.
        /// </summary>
        public static List<int> GetAllRoundIds(UpdateRoundsVM model, ZalroniaDataContext dc)
        {
            var param = new RoundHelper.GetRoundsParams
            {
                FromDate = model.FromDate.ToNullDateTime(),
                ToDate = model.ToDate.ToNullDateTime(),
                VehicleId = VehicleHelper.GetVehicleIdFromCode(model.VehicleRegistration, dc),
                FreeText = model.FreeText,
            };

            var rounds = GetRounds(param, dc);

            return rounds.Select(a => a.Id).ToList();
        }

        /// <summary>
        /// A missing round id or a round with no missing bins still counts as success, with no
        /// message. Any exception is caught, logged and returned with Success false.
        /// </summary>
        public static GenericResponse UpdateRound(int roundId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            GenericResponse response = new GenericResponse();
            response.Success = true;
            try
            {
                var round = dc.Rounds.FirstOrDefault(a => a.Id == roundId);

                if (round != null)
                {
                    var binsOnSchedule = RoundHelper.GetBinsOnScheduleButNotOnRound(round.Id, dc);
                    var dateString = round.Date.HasValue == true ? round.Date.Value.ToShortDateString() : "";

                    foreach (var bin in binsOnSchedule)
                    {
                        // Each added bin is logged against its address as visited-bin history.
                        RoundHelper.AddBinToRound(bin.BinId, roundId, bin.TimeSlotId, user, dc, mc);
                        var addressId = BinHelper.GetAddressIdFromBinId(bin.BinId, dc);
                        LogHelper.Log(LogAction.Create, $"Update Rounds run for {dateString} {round.Description}, bin id {bin.BinId} added", type: LogType.VisitedBinHistory, dc: dc, accountId: addressId, lookupId: bin.BinId.ToString());
                    }

                    // only set a message if we have actually added any bins to the round.
                    if (binsOnSchedule.Count() > 0)
                        response.Message = $"Round {dateString} {round.Description}, added {binsOnSchedule.Count()} bins";
                }
            }
            catch (Exception e)
            {
                response.Success = false;
                response.Message = $"Error updating round id {roundId}, error: {e.Message}";
                LogHelper.LogErrorTo4Net($"Error in {nameof(UpdateRoundsHelper)}.{nameof(UpdateRound)}({roundId}), error: {e.Message} \r\n {e.StackTrace}");
            }
            return response;

        }
    }
}
