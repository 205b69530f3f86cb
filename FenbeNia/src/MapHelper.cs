/*
 * Plain data classes nested in MapHelper carry map data: positions of tracked items with status
 * and vehicle, marker details for jobs and suppliers with derived display text, and named
 * locations whose pin colour follows an activity code. The only logic sits in property accessors
 * and in the LocationResults constructor, which starts an empty list of LocationResult items.
 */
namespace FenbeNia
{
    using System;
    using System.Collections.Generic;
    using System.Web;
    using Newtonsoft.Json;
    using System.Data.SqlClient;
    using Zalronia.Core;
    public class MapHelper
    {
        public class MapDetails
        {
            /// <summary>
            /// Backing field for IsTracking, so a new MapDetails starts as not tracking.
            /// </summary>
            private bool _isTracking = false;
            public long Id { get; set; }
            /// <summary>
            /// Latitude and Longitude are nullable, so an item can exist with no position.
            /// </summary>
            public decimal? Latitude { get; set; }
            public decimal? Longitude { get; set; }
            public string Location { get; set; }
            public string Postcode { get; set; }
            public int TypeIdentifier { get; set; }
            public int Status { get; set; }
            public int StatusMobile { get; set; }
            public string Vehicle { get; set; }
            public int? OrderNo { get; set; }
            public string Colour { get; set; }

            public bool IsTracking
            {
                get { return _isTracking; }
                set { _isTracking = value; }
            }

            public string TicketNo { get; set; }

            /// <summary>
            /// This target point uses LocationResult, which holds its coordinates as strings rather
            /// than as the decimals used above.
            /// </summary>
            public LocationResult DestinationLocation { get; set; }
        }

        public class MapMarkerDetails
        {
            public long Id { get; set; }
            public string ProductCode { get; set; }
            public string Product { get; set; }
            public string WasteTypeCode { get; set; }
            public string WasteTypeDescription { get; set; }
            public int TypeIn { get; set; }
            public DateTime? DateIn { get; set; }
            public JobStatusType Status { get; set; }
            /// <summary>
            /// Worked out on each read by casting Status to int and passing it to
            /// JobHelper.GetStatusTypeText, so it follows later changes to Status.
            /// </summary>
            public string StatusString { get { return JobHelper.GetStatusTypeText((int)Status); } }
            public string TicketNo { get; set; }
            public string Driver { get; set; }
            public string AccountName { get; set; }
            public int? AddressId { get; set; }
            public string DeliveryAddressName { get; set; }
            public string DeliveryAddressLine1 { get; set; }
            public string DeliveryAddressPostcode { get; set; }
            
            public string Vehicle { get; set; }
            public string UnitOfSale { get; set; }
            public long SupplierId { get; set; }
            public string SupplierCode { get; set; }
            public string SupplierName { get; set; }
            public string Notes { get; set; }
            public decimal? Lat { get; set; }
            public decimal? Long { get; set; }

            /// <summary>
            /// Gives an empty string when DateIn is null, otherwise the date in the current
            /// culture's short date form with no time part.
            /// </summary>
            public string Date { get { return DateIn.HasValue ? DateIn.Value.ToShortDateString() : ""; } }
            /// <summary>
            /// Built on each read by passing TypeIn to SkipJobHelper.GetJobType and taking its text
            /// form.
            /// </summary>
            public string Type { get { return SkipJobHelper.GetJobType(TypeIn).ToString(); } }
            
            public IEnumerable<SupplierHelper.CurrentService> SupplierServices { get; set; }
            public string ContactName { get; set; }
            public string Telephone { get; set; }
            public string Url { get; set; }
            public string VirtualPricesFilePath { get; set; }

            public bool Live { get; set; }
            /// <summary>
            /// Distance is held as text, so any units or formatting come from whoever sets it.
            /// </summary>
            public string DistanceFromPostcode { get; set; }
        }

        public class LocationResult
        {
            public string Postcode { get; set; }
            /// <summary>
            /// Coordinates here are strings, unlike the nullable decimals on MapDetails.
            /// </summary>
            public string Latitude { get; set; }
            public string Longitude { get; set; }
            public string Name { get; set; }
            public string Code { get; set; }
            public string PinColor { get; set; }
            /// <summary>
            /// Write-only property: setting it only picks PinColor and the code itself is not
            /// stored. Matching ignores case and outer spaces, so " W " gives "#99cc00". Null,
            /// empty or unlisted codes leave PinColor as it was.
            /// </summary>
            public string ActivityCode
            {
                set
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        switch (value.ToLower().Trim())
                            {
                                case "w":
                                    PinColor = "#99cc00";
                                    break;
                                case "s":
                                    PinColor = "#cc33ff";
                                    break;
                                case "i":
                                    PinColor = "brown";
                                    break;
                                case "q":
                                    PinColor = "#89adcd";
                                    break;
                                case "b":
                                    PinColor = "#ff3f00";
                                    break;
                                case "k":
                                    PinColor = "#b88a00";
                                    break;
                            }
                    }
                }
            }
        }

        public class LocationResults
        {
            /// <summary>
            /// Starting with an empty list lets callers add locations straight away without a null
            /// check; the public setter can still replace it.
            /// </summary>
            public LocationResults()
            {
                Locations = new List<LocationResult>();
            }
            public List<LocationResult> Locations { get; set; }
        }
    }
}
