namespace Zalronia.Core.Tracking
{
    /// <summary>
    /// A vehicle's last position as reported by the tracking service.
    /// </summary>
    public class TrackingServiceItem
    {
        public int? VehicleId { get; set; }
        public string Registration { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
