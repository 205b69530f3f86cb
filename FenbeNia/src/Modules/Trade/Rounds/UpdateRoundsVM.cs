using System;

namespace FenbeNia.Modules.Trade.Rounds
{
    /// <summary>
    /// The filters and sort order of the Update Rounds screen; dates are short date strings.
    /// </summary>
    public class UpdateRoundsVM
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string VehicleRegistration { get; set; }
        public string FreeText { get; set; }
        public string SortBy { get; set; }
        public string SortDirection { get; set; }
    }

    /// <summary>
    /// One page of rounds; Count is the number of matches before paging.
    /// </summary>
    public class UpdateRoundsDataVM
    {
        public int Count { get; set; }
        public UpdateRoundsDataItemVM[] Data { get; set; }
    }

    public class UpdateRoundsDataItemVM
    {
        public int Id { get; set; }
        public DateTime? Date { get; set; }
        public string Description { get; set; }
        public string VehicleRegistration { get; set; }
    }
}
