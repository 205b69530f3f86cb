// Stands for the geocoding library's Geocode type (not served on NuGet): a latitude/longitude
// pair, holding only what GeographyHelper uses.
namespace Geocoding
{
    /// <summary>
    /// A point on the earth: latitude and longitude in degrees.
    /// </summary>
    public class Geocode
    {
        public Geocode()
        {
        }

        public Geocode(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
